// Stand-in for the Windows multimedia call timeGetTime, which has no Linux library: milliseconds
// from the runtime's monotonic clock, as a 32-bit count that wraps.
partial class Module1
{
    internal static uint timeGetTime()
    {
        return (uint)System.Environment.TickCount;
    }
}
