using System.Runtime.InteropServices;

// The native types of the 32-bit C++ build: opaque blocks of the sizes its offsets use.
namespace std
{
    [StructLayout(LayoutKind.Sequential, Size = 32)] internal struct ee { }
    [StructLayout(LayoutKind.Sequential, Size = 32)] internal struct ep { }
    [StructLayout(LayoutKind.Sequential, Size = 20)] internal struct et { }
    [StructLayout(LayoutKind.Sequential, Size = 76)] internal struct eu { }
    [StructLayout(LayoutKind.Sequential, Size = 60)] internal struct ex { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct fn { }
    [StructLayout(LayoutKind.Sequential, Size = 20)] internal struct fp { }
    [StructLayout(LayoutKind.Sequential, Size = 20)] internal struct fq { }
    [StructLayout(LayoutKind.Sequential, Size = 72)] internal struct fr { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct fs { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct fv { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct fw { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct fx { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct ga { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct gd { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct ge { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct gf { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct gi { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct gj { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct gk { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct gn { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct go { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct gp { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct gq { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct gr { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct gs { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct gy { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct kt { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct ku { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct kv { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct kw { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct kx { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct ky { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct kz { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct la { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct lb { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct lc { }
    [StructLayout(LayoutKind.Sequential, Size = 20)] internal struct ld { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct le { }
    [StructLayout(LayoutKind.Sequential, Size = 20)] internal struct lf { }
    [StructLayout(LayoutKind.Sequential, Size = 20)] internal struct lg { }
    [StructLayout(LayoutKind.Sequential, Size = 20)] internal struct lh { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct li { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct ll { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct lo { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct lr { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct ly { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct lz { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct _Container_base12 { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct _Container_proxy { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct _Iterator_base12 { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct _Scalar_ptr_iterator_tag { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct _Nonscalar_ptr_iterator_tag { }
}

namespace osc
{
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct Exception { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct MalformedMessageException { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct MalformedBundleException { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct WrongArgumentTypeException { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct MissingArgumentException { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct ExcessArgumentException { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ReceivedPacket { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ReceivedBundleElement { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct ReceivedMessage { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ReceivedMessageArgument { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct ReceivedBundle { }
}

[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct IpEndpointName { }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct sockaddr_in { }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct sockaddr { }
[StructLayout(LayoutKind.Sequential, Size = 12)] internal struct AttachedTimerListener { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct PacketListener { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct TimerListener { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct RtApi { }

internal struct RtAudio
{
    internal enum Api { }
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct UdpSocket
{
    [StructLayout(LayoutKind.Sequential, Size = 40)] internal struct Implementation { }
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct SocketReceiveMultiplexer
{
    // +0, +20 the socket-listener and timer-listener vectors, +40 the break flag, +44 and +48 the
    // read and write ends of the pipe that wakes a waiting Run.
    [StructLayout(LayoutKind.Sequential, Size = 52)] internal struct Implementation { }
}

unsafe partial class Module1
{
    internal static uint yv = uint.MaxValue;
    internal static uint yx = uint.MaxValue;
    internal static int yt;
    internal static SocketReceiveMultiplexer* multiplexerInstanceToAbortWithSigInt_;

    [DllImport("libc")] internal static extern void* malloc(uint size);
    [DllImport("libc")] internal static extern void free(void* ptr);
    [DllImport("libc")] internal static extern void* memmove(void* dest, void* src, uint count);
    [DllImport("libc")] internal static extern void* memset(void* dest, int c, uint count);
    [DllImport("libc")] internal static extern uint htonl(uint hostlong);
    [DllImport("libc")] internal static extern ushort htons(ushort hostshort);
    [DllImport("libc")] internal static extern uint ntohl(uint netlong);
    [DllImport("libc")] internal static extern ushort ntohs(ushort netshort);
    [DllImport("libc")] internal static extern nint signal(int signum, nint handler);
    [DllImport("libc", SetLastError = true)] internal static extern int sendto(uint s, sbyte* buf, int len, int flags, sockaddr* to, int tolen);

    /// <summary>
    /// The C++ `new` and `delete`, on the C library's heap. `new` raises "bad allocation" when the
    /// heap gives no block.
    /// </summary>
    internal static void* @new(uint size)
    {
        void* ptr = malloc(size);
        if (ptr == null)
            throw new SEHException("bad allocation");
        return ptr;
    }

    internal static void delete(void* ptr)
    {
        free(ptr);
    }
}
