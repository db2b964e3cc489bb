/*
 * Calls ByteSwapBuffer on a 16-byte buffer and checks that it reverses the bytes of each sample in
 * place, for just the given sample count, per format flag, and leaves the buffer alone for 0x1 or
 * two combined flags.
 */
using Xunit;

public unsafe class ByteSwapTests
{
    [Fact]
    public void ReversesEachSampleForItsFormatAndLeavesOtherFormatsAlone()
    {
        byte[] source = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16 };
        void Check(uint format, uint samples, byte[] expected)
        {
            // Each case swaps its own copy, so source stays the expected result for the untouched
            // cases.
            byte[] buffer = (byte[])source.Clone();
            fixed (byte* b = buffer)
                Module1.ByteSwapBuffer(null, (sbyte*)b, samples, format);
            Assert.Equal(expected, buffer);
        }
        Check(0x2, 2, new byte[] { 2, 1, 4, 3, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16 });
        Check(0x4, 1, new byte[] { 4, 3, 2, 1, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16 });
        Check(0x8, 2, new byte[] { 4, 3, 2, 1, 8, 7, 6, 5, 9, 10, 11, 12, 13, 14, 15, 16 });
        Check(0x10, 1, new byte[] { 4, 3, 2, 1, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16 });
        Check(0x20, 2, new byte[] { 8, 7, 6, 5, 4, 3, 2, 1, 16, 15, 14, 13, 12, 11, 10, 9 });
        Check(0x1, 2, source);
        Check(0x2 | 0x8, 2, source);
    }
}
