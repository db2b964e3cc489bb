/*
 * Checks that an OSC message or bundle lies wholly within its byte buffer and, on success, records
 * in the ReceivedMessage or ReceivedBundle pointers to where its parts begin and end. The Read
 * methods decode the big-endian fields read along the way. Each check throws SEHException at the
 * first fault, before the final pointers of a message are written.
 */
using System.Runtime.InteropServices;

unsafe partial class Module1
{
    // Big-endian reads of OSC 32- and 64-bit values.
    internal static unsafe int ReadInt32(sbyte* p)
    {
        return (int)ReadUInt32(p);
    }

    internal static unsafe uint ReadUInt32(sbyte* p)
    {
        byte* b = (byte*)p;
        // Most significant byte first: bytes 00 00 01 02 give 258.
        return (uint)b[0] << 24 | (uint)b[1] << 16 | (uint)b[2] << 8 | b[3];
    }

    internal static unsafe long ReadInt64(sbyte* p)
    {
        // The cast keeps the bits, so a high word of 0xFFFFFFFF gives a negative long.
        return (long)ReadUInt64(p);
    }

    internal static unsafe ulong ReadUInt64(sbyte* p)
    {
        return (ulong)ReadUInt32(p) << 32 | ReadUInt32(p + 4);
    }

    /// <summary>
    /// Validates a message. ReceivedMessage: +0 address pattern (set by ConstructReceivedMessage), +4 type tags begin
    /// (after the ','), +8 type tags end, +12 arguments begin; all null when there are no type tags.
    /// </summary>
    internal static unsafe void ValidateMessage(osc.ReceivedMessage* p, sbyte* data, uint size)
    {
        // A size of 6, for example, is rejected before any byte is read.
        if (size == 0 || size % 4 != 0)
            throw new SEHException("messages must be 4-byte aligned and not empty");
        sbyte* end = data + size;
        // The tag fields are zeroed before the early return, so a message that stops after its
        // address pattern reports no type tags.
        sbyte* tags = PaddedStringEnd(data, end);
        if (tags == null)
            throw new SEHException("unterminated address pattern");
        *(int*)((nint)p + 4) = 0;
        *(int*)((nint)p + 8) = 0;
        *(int*)((nint)p + 12) = 0;
        if (tags == end)
            return;
        if (*tags != ',')
            throw new SEHException("type tags must begin with ','");
        sbyte* args = PaddedStringEnd(tags, end);
        if (args == null)
            throw new SEHException("unterminated type tags");
        sbyte* arg = args;
        sbyte* t = tags + 1;
        for (; *t != 0; ++t)
        {
            switch ((char)*t)
            {
                case 'i': case 'f': case 'c': case 'r': case 'm':
                    arg += 4;
                    break;
                case 'h': case 't': case 'd':
                    arg += 8;
                    break;
                case 's': case 'S':
                    arg = PaddedStringEnd(arg, end);
                    if (arg == null)
                        throw new SEHException("unterminated string argument");
                    break;
                case 'b':
                    // The first test keeps the 4-byte length readable, and the second keeps the
                    // blob within the bytes left after it. For example, a length of 8 with 8 bytes
                    // left passes.
                    if (arg + 4 > end || ReadUInt32(arg) > (uint)(end - arg - 4))
                        throw new SEHException("blob argument exceeds message size");
                    arg += 4 + RoundUpToMultipleOf4(ReadUInt32(arg));
                    break;
                case 'T': case 'F': case 'N': case 'I':
                    break;
                default:
                    throw new SEHException("unknown type tag");
            }
            // Fixed-width advances are not bounded before they happen; any advance that passes end
            // is caught here.
            if (arg > end)
                throw new SEHException("arguments exceed message size");
        }
        *(sbyte**)((nint)p + 4) = tags + 1;
        *(sbyte**)((nint)p + 8) = t;
        *(sbyte**)((nint)p + 12) = args;
    }

    /// <summary>
    /// Validates a bundle: +0 time tag pointer, +4 first element, +8 element count (zeroed by ConstructReceivedBundle).
    /// </summary>
    internal static unsafe void ValidateBundle(osc.ReceivedBundle* p, sbyte* data, uint size)
    {
        if (size < 16)
            throw new SEHException("bundles must be at least 16 bytes");
        if (size % 4 != 0)
            throw new SEHException("bundles must be 4-byte aligned");
        if (ReadUInt32(data) != 0x2362756E || ReadUInt32(data + 4) != 0x646C6500) // "#bun" "dle\0"
            throw new SEHException("bundles must begin with \"#bundle\"");
        *(sbyte**)p = data + 8;
        *(sbyte**)((nint)p + 4) = data + 16;
        sbyte* end = data + size;
        // Element sizes are multiples of 4 and so is the bundle, so while e < end at least 4 bytes
        // remain to read the next size. A 28-byte bundle with one 8-byte element checks 8 ≤ 28 -
        // 16 - 4 and ends with a count of 1.
        for (sbyte* e = data + 16; e < end; e += 4 + ReadUInt32(e))
        {
            if (ReadUInt32(e) % 4 != 0)
                throw new SEHException("bundle element sizes must be 4-byte aligned");
            if (ReadUInt32(e) > (uint)(end - e - 4))
                throw new SEHException("bundle element exceeds bundle size");
            *(int*)((nint)p + 8) += 1;
        }
    }

    /// <summary>
    /// Nothing in the exception block is released here.
    /// </summary>
    internal static unsafe void DestroyException(osc.Exception* p)
    {
    }
}
