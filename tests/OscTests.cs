/*
 * Exercises the OSC packet readers on byte layouts written as strings: packet kind, bundle
 * elements, padded strings, message and bundle construction, big-endian argument reads and
 * exception text. Packets and elements are passed as small hand-built structs, a packet being a
 * data pointer and a size and an element a pointer to its size word, and results are read from
 * stack buffers at fixed offsets. Malformed input surfaces as an SEHException whose message is the
 * reader's text, which Read returns.
 */
using System.Runtime.InteropServices;
using Xunit;

public unsafe class OscTests
{
    // Bytes as OSC 1.0 lays them out, one char a byte.
    static byte[] B(string s)
    {
        var b = new byte[s.Length];
        for (int i = 0; i < s.Length; i++) b[i] = (byte)s[i];
        return b;
    }

    // Builds a message (bundle when `bundle`) from a packet; returns the fault's text or null.
    static string Read(string s, bool bundle = false, int size = -1)
    {
        fixed (byte* d = B(s))
        {
            int* packet = stackalloc int[2];
            packet[0] = (int)d;
            // A negative size means the whole string; a smaller size hands in a truncated packet.
            packet[1] = size < 0 ? s.Length : size;
            byte* o = stackalloc byte[16];
            try
            {
                if (bundle) Module1.ConstructReceivedBundle((osc.ReceivedBundle*)o, (osc.ReceivedPacket*)packet);
                else Module1.ConstructReceivedMessage((osc.ReceivedMessage*)o, (osc.ReceivedPacket*)packet);
                return null;
            }
            catch (SEHException e) { return e.Message; }
        }
    }

    /// <summary>
    /// 48 bytes: header and time tag 0x0102030405060708 (16), an 8-byte element holding message /ab
    /// with an empty type tag string, then a 16-byte element holding a nested bundle with time tag
    /// 9 and no elements.
    /// </summary>
    const string Bundle = "#bundle\0\u0001\u0002\u0003\u0004\u0005\u0006\u0007\u0008"
        + "\0\0\0\u0008/ab\0,\0\0\0" + "\0\0\0\u0010#bundle\0\0\0\0\0\0\0\0\u0009";

    [Fact]
    public void PacketKindElementsAndPadding()
    {
        fixed (byte* d = B(Bundle))
        {
            int* packet = stackalloc int[] { (int)d, 48 };
            Assert.True(Module1.PacketIsBundle((osc.ReceivedPacket*)packet));
            // Size 0 is not a bundle even though the bytes still begin with the header.
            packet[1] = 0;
            Assert.False(Module1.PacketIsBundle((osc.ReceivedPacket*)packet));
            // d + 20 is the /ab message inside the first element.
            packet[0] = (int)(d + 20);
            packet[1] = 8;
            Assert.False(Module1.PacketIsBundle((osc.ReceivedPacket*)packet));

            // The first element's size word sits at 16, its contents 4 bytes later, and the next
            // element at 16 + 4 + 8 = 28.
            sbyte* e = (sbyte*)d + 16;
            Assert.Equal(8, Module1.BundleElementSize((osc.ReceivedBundleElement*)&e));
            Assert.True(Module1.BundleElementContents((osc.ReceivedBundleElement*)&e) == d + 20);
            Assert.False(Module1.BundleElementIsBundle((osc.ReceivedBundleElement*)&e));
            e += 12;
            Assert.Equal(16, Module1.BundleElementSize((osc.ReceivedBundleElement*)&e));
            Assert.True(Module1.BundleElementIsBundle((osc.ReceivedBundleElement*)&e));
        }
        fixed (byte* d = B("abc\0abcd\0\0\0\0\0\0\0\0"))
        {
            sbyte* s = (sbyte*)d;
            // abc and its terminator fill 4 bytes; abcd puts its terminator at 8, padding to 12;
            // an empty string at 12 still takes 4.
            Assert.True(Module1.PaddedStringEnd(s) == s + 4);
            Assert.True(Module1.PaddedStringEnd(s + 4) == s + 12);
            Assert.True(Module1.PaddedStringEnd(s + 12) == s + 16);
            Assert.True(Module1.PaddedStringEnd(s + 4, s + 12) == s + 12);
            // With an end bound, a terminator beyond it or an empty range gives null.
            Assert.True(Module1.PaddedStringEnd(s + 4, s + 8) == null);
            Assert.True(Module1.PaddedStringEnd(s + 4, s + 4) == null);
        }
        Assert.Equal(new uint[] { 0, 4, 4, 8 }, new[] { Module1.RoundUpToMultipleOf4(0), Module1.RoundUpToMultipleOf4(1), Module1.RoundUpToMultipleOf4(4), Module1.RoundUpToMultipleOf4(5) });
    }

    [Fact]
    public void MessageWithEveryArgumentKind()
    {
        string m = "/foo\0\0\0\0,ifcrmhtdsSbTFNI\0\0\0\0" + new string('\u0007', 44)
            + "hello\0\0\0xyz\0\0\0\0\u0003abc\0";
        fixed (byte* d = B(m))
        {
            int* packet = stackalloc int[] { (int)d, m.Length };
            byte* o = stackalloc byte[16];
            Module1.ConstructReceivedMessage((osc.ReceivedMessage*)o, (osc.ReceivedPacket*)packet);
            // The message's first word holds the start of the packet.
            Assert.True(*(byte**)o == d);
            Assert.Equal(0x2F666F6Fu, Module1.AddressPatternAsUInt32((osc.ReceivedMessage*)o));
        }
        // A message with no type tag string is accepted.
        Assert.Null(Read("/a\0\0"));
    }

    [Fact]
    public void MalformedMessagesRaise()
    {
        // Size 0 and size 6 both fail this check.
        Assert.Equal("messages must be 4-byte aligned and not empty", Read("/a\0\0", size: 0));
        Assert.Equal("messages must be 4-byte aligned and not empty", Read("/a\0\0,\0"));
        Assert.Equal("unterminated address pattern", Read("/abc"));
        Assert.Equal("type tags must begin with ','", Read("/a\0\0i\0\0\0\0\0\0\u0001"));
        Assert.Equal("unterminated type tags", Read("/a\0\0,iii"));
        // Each tag needs its data: i needs 4 bytes and none remain; h needs 8 and only 4 remain.
        Assert.Equal("arguments exceed message size", Read("/a\0\0,i\0\0"));
        Assert.Equal("arguments exceed message size", Read("/a\0\0,h\0\0\0\0\0\u0001"));
        // The size-1 blob pads to 4, leaving abcd with no terminator for s.
        Assert.Equal("unterminated string argument", Read("/a\0\0,bs\0\0\0\0\u0001x\0\0\0abcd"));
        // A blob size of 5 overruns the 4 bytes left, and a missing size word fails the same way.
        Assert.Equal("blob argument exceeds message size", Read("/a\0\0,b\0\0\0\0\0\u0005abcd"));
        Assert.Equal("blob argument exceeds message size", Read("/a\0\0,b\0\0"));
        Assert.Equal("unknown type tag", Read("/a\0\0,z\0\0"));
    }

    [Fact]
    public void BundleTimeTagCountAndNestedElements()
    {
        fixed (byte* d = B(Bundle))
        {
            int* packet = stackalloc int[] { (int)d, 48 };
            byte* o = stackalloc byte[12];
            Module1.ConstructReceivedBundle((osc.ReceivedBundle*)o, (osc.ReceivedPacket*)packet);
            Assert.Equal(0x0102030405060708ul, Module1.BundleTimeTag((osc.ReceivedBundle*)o));
            // The element count at offset 8 covers the message and the nested bundle.
            Assert.Equal(2, *(int*)(o + 8));

            sbyte* e = (sbyte*)d + 16;
            byte* m = stackalloc byte[16];
            // Messages and bundles can also be built from an element rather than a packet.
            Module1.ConstructReceivedMessage((osc.ReceivedMessage*)m, (osc.ReceivedBundleElement*)&e);
            Assert.Equal(0x2F616200u, Module1.AddressPatternAsUInt32((osc.ReceivedMessage*)m));
            e += 12;
            Module1.ConstructReceivedBundle((osc.ReceivedBundle*)o, (osc.ReceivedBundleElement*)&e);
            Assert.Equal(9ul, Module1.BundleTimeTag((osc.ReceivedBundle*)o));
            Assert.Equal(0, *(int*)(o + 8));
        }
    }

    [Fact]
    public void MalformedBundlesRaise()
    {
        const string head = "#bundle\0\0\0\0\0\0\0\0\0";
        // The header is 16 bytes: 12 is too short, 18 is misaligned.
        Assert.Equal("bundles must be at least 16 bytes", Read(head.Substring(0, 12), true));
        Assert.Equal("bundles must be 4-byte aligned", Read(head + "\0\0", true));
        Assert.Equal("bundles must begin with \"#bundle\"", Read("#bundle!" + head.Substring(8), true));
        // An element size of 2 is misaligned; a size of 8 with only 4 bytes left overruns the
        // bundle.
        Assert.Equal("bundle element sizes must be 4-byte aligned", Read(head + "\0\0\0\u0002/\0\0\0", true));
        Assert.Equal("bundle element exceeds bundle size", Read(head + "\0\0\0\u0008/\0\0\0", true));
    }

    [Fact]
    public void ArgumentsAreBigEndian()
    {
        fixed (byte* d = B("\0\0\0A\u0011\u0022\u0033\u0044\u00FF\u00FF\u00FF\u00FF\u00FF\u00FF\u00FF\u00FE\0\0\0\u0003abc\0"))
        {
            byte* a = stackalloc byte[8];
            var arg = (osc.ReceivedMessageArgument*)a;
            *(byte**)(a + 4) = d;
            // A char comes from the last byte of a big-endian word.
            Assert.Equal((sbyte)'A', Module1.ArgumentAsChar(arg));
            *(byte**)(a + 4) = d + 4;
            Assert.Equal(0x11223344u, Module1.ArgumentAsRgbaColor(arg));
            Assert.Equal(0x11223344u, Module1.ArgumentAsMidiMessage(arg));
            *(byte**)(a + 4) = d + 8;
            // Seven FF bytes then FE read as -2 signed, and as the same bits for a time tag.
            Assert.Equal(-2L, Module1.ArgumentAsInt64(arg));
            Assert.Equal(0xFFFFFFFFFFFFFFFEul, Module1.ArgumentAsTimeTag(arg));
            *(byte**)(a + 4) = d + 16;
            void* data;
            uint size;
            // The blob's data begins after its 4-byte size word.
            Module1.ArgumentAsBlob(arg, &data, &size);
            Assert.Equal(3u, size);
            Assert.True(data == d + 20);
        }
    }

    [Fact]
    public void ExceptionWhatAndDestructors()
    {
        fixed (byte* text = B("bad\0"))
        {
            byte* x = stackalloc byte[16];
            *(byte**)(x + 12) = text;
            Assert.True(Module1.ExceptionWhat((osc.Exception*)x) == (sbyte*)text);
            Module1.DestroyMalformedMessageException((osc.MalformedMessageException*)x);
            Module1.DestroyMalformedBundleException((osc.MalformedBundleException*)x);
            Module1.DestroyWrongArgumentTypeException((osc.WrongArgumentTypeException*)x);
            Module1.DestroyMissingArgumentException((osc.MissingArgumentException*)x);
            Module1.DestroyExcessArgumentException((osc.ExcessArgumentException*)x);
            // Running every destructor leaves that pointer as it was.
            Assert.True(Module1.ExceptionWhat((osc.Exception*)x) == (sbyte*)text);
        }
    }
}
