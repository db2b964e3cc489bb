/*
 * Exercises native string, vector, iterator and string-stream routines on objects in native
 * memory: strings are 32-byte blocks from new, constructed, filled through StringAssign and
 * released by DestroyString then delete. Results are read through the API where it offers them and
 * through fixed offsets otherwise, such as the capacity at byte 24. Failures surface as
 * SEHException, whose message is compared with the expected text; the checks cover range and
 * length errors, failed allocation, move and self assignment, capacity growth and trimming,
 * iterator distance and stream underflow.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;

public unsafe class StringsTests
{
    static std.String* Str(string text = "")
    {
        var p = (std.String*)Module1.@new(32);
        Module1.ConstructString(p);
        Set(p, text);
        return p;
    }

    static void Set(std.String* p, string text)
    {
        // Chars are narrowed to bytes and a terminator appended, since StringAssign takes a C
        // string.
        fixed (byte* b = Array.ConvertAll((text + "\0").ToCharArray(), c => (byte)c))
            Module1.StringAssign(p, (sbyte*)b);
    }

    static string Text(std.String* p) => new string(Module1.StringCStr(p));
    /// <summary>
    /// Reads the uint at byte 24, which the tests compare with capacities such as 15 and 31.
    /// </summary>
    static uint Cap(void* p) => *(uint*)((byte*)p + 24);

    static void Free(std.String* p)
    {
        Module1.DestroyString(p);
        Module1.delete(p);
    }

    static void Throws(string what, Action a) => Assert.Equal(what, Assert.Throws<SEHException>(a).Message);

    [Fact]
    public void NarrowStringAssignsInsertsAndErases()
    {
        std.String* p = Str("hello world"), q = Str();
        Assert.Equal(11u, Module1.StringSize(p));
        Assert.False(Module1.StringEmpty(p));
        Assert.True(Module1.StringEmpty(q));
        Assert.Equal("", Text(q));
        // A C string that lies inside the string itself.
        Module1.StringAssign(p, Module1.StringCStr(p) + 6);
        Assert.Equal("world", Text(p));
        Module1.StringCopyAssign(q, p);
        Assert.Equal("world", Text(q));
        Assert.Equal("world", Text(p));
        Module1.StringAssignRange(q, p, 1, 3);
        Assert.Equal("orl", Text(q));
        // Position 6 is past the size of 5.
        Throws("invalid string position", () => Module1.StringAssignRange(q, p, 6, 1));
        Set(p, "abc");
        Module1.StringInsert(p, 1, 2, (sbyte)'x');
        Assert.Equal("axxbc", Text(p));
        // Adding uint.MaxValue - 5 chars to five runs past the largest size.
        Throws("string too long", () => Module1.StringInsert(p, 0, uint.MaxValue - 5, (sbyte)'x'));
        Throws("invalid string position", () => Module1.StringInsert(p, 6, 1, (sbyte)'x'));
        // A count beyond the end is cut at the end.
        Module1.StringErase(p, 3, 100);
        Assert.Equal("axx", Text(p));
        Throws("invalid string position", () => Module1.StringErase(p, 4, 1));
        Free(p);
        Free(q);
    }

    [Fact]
    public void NewRaisesBadAllocationAndLeavesStringAndVectorUnchanged()
    {
        var p = Str("0123456789");
        // The size fits but the allocation fails, and the text stays as it was.
        Throws("bad allocation", () => Module1.StringInsert(p, 0, 0xF0000000, (sbyte)'x'));
        Assert.Equal("0123456789", Text(p));
        Free(p);
        std.UIntVector _v; std.UIntVector* v = &_v;
        Module1.ConstructUIntVector(v);
        uint one = 7;
        Module1.UIntVectorPushBack(v, &one);
        // Reserve fails likewise; the size and the first element, read through the data pointer at
        // byte 4, are kept.
        Throws("bad allocation", () => Module1.UIntVectorReserve(v, 0x7FFFFFFF));
        Assert.Equal(1U, Module1.UIntVectorSize(v));
        Assert.Equal(7U, **(uint**)((byte*)v + 4));
        Module1.DestroyUIntVector(v);
    }

    [Fact]
    public void MoveAssignTakesTheTextAndLeavesTheSourceEmpty()
    {
        std.String* p = Str("longer than fifteen chars"), q = Str("old");
        sbyte* heap = Module1.StringCStr(p);
        // This overload moves: q takes p's heap buffer itself, and p is left empty with the inline
        // capacity 15.
        Module1.StringAssign(q, p);
        Assert.Equal("longer than fifteen chars", Text(q));
        Assert.True(heap == Module1.StringCStr(q));
        Assert.True(Module1.StringEmpty(p));
        Assert.Equal(15u, Cap(p));
        Assert.Equal("", Text(p));
        Set(p, "short");
        // A short source is copied into q's inline buffer, so q's capacity drops back to 15.
        Module1.StringAssign(q, p);
        Assert.Equal("short", Text(q));
        Assert.Equal(15u, Cap(q));
        Assert.Equal("", Text(p));
        // Moving a string onto itself keeps its text.
        Module1.StringAssign(q, q);
        Assert.Equal("short", Text(q));
        Free(p);
        Free(q);
    }

    [Fact]
    public void NarrowGrowMovesToTheHeapKeepingTheTextAndTrimsBack()
    {
        var p = Str("0123456789");
        // New capacity is the larger of the request with its low four bits set and the old
        // capacity plus half: 16 gives 31, 32 gives 47 over 46, 48 gives 70 over 63.
        Assert.True(Module1.StringGrow(p, 16, false));
        Assert.Equal(31u, Cap(p));
        // The text has left the inline buffer at byte 4.
        Assert.True(Module1.StringCStr(p) != (sbyte*)((byte*)p + 4));
        Assert.Equal("0123456789", Text(p));
        Module1.StringGrow(p, 32, false);
        Assert.Equal(47u, Cap(p));
        Module1.StringGrow(p, 48, false);
        Assert.Equal(70u, Cap(p));
        Assert.Equal("0123456789", Text(p));
        // With trim, a small request moves the text back inline, cut to the requested length.
        Assert.True(Module1.StringGrow(p, 4, true));
        Assert.Equal(15u, Cap(p));
        Assert.Equal("0123", Text(p));
        // A zero size returns false and empties the string.
        Assert.False(Module1.StringGrow(p, 0, false));
        Assert.True(Module1.StringEmpty(p));
        Throws("string too long", () => Module1.StringGrow(p, uint.MaxValue, false));
        Free(p);
    }

    [Fact]
    public void StringIteratorsMoveAndSubtract()
    {
        std.String* p = Str("abcdef"), q = Str("x");
        byte* a = stackalloc byte[12], b = stackalloc byte[12], c = stackalloc byte[12];
        Module1.ConstructStringIterator((std.StringIterator*)a, Module1.StringCStr(p), (std._Container_base12*)p);
        Module1.ConstructStringIterator((std.StringIterator*)b, Module1.StringCStr(p), (std._Container_base12*)p);
        Module1.ConstructStringIterator((std.StringIterator*)c, Module1.StringCStr(q), (std._Container_base12*)q);
        // b moves 4 chars on, so the distance b − a is 4 and b points at e.
        Module1.StringIteratorAdvance((std.StringIterator*)b, 4);
        Assert.Equal(4, Module1.StringConstIteratorDistance((std.StringConstIterator*)b, (std.StringConstIterator*)a));
        Assert.Equal((sbyte)'e', **(sbyte**)(b + 8));
        // Iterators over different strings cannot be subtracted.
        Assert.Throws<SEHException>(() => Module1.StringConstIteratorDistance((std.StringConstIterator*)c, (std.StringConstIterator*)a));
        Module1.DestroyStringIterator((std.StringIterator*)a);
        Module1.DestroyStringIterator((std.StringIterator*)b);
        Module1.DestroyStringIterator((std.StringIterator*)c);
        Free(p);
        Free(q);
    }

    static std.WideString* Wide(string text)
    {
        var p = (std.WideString*)Module1.@new(32);
        Module1.ConstructWideString(p);
        // Filled by growing, writing through the pointer, then setting the size.
        Module1.WideStringGrow(p, (uint)text.Length, false);
        for (int i = 0; i < text.Length; i++)
            Module1.WideStringPtr(p)[i] = text[i];
        Module1.WideStringSetSize(p, (uint)text.Length);
        return p;
    }

    static string WText(std.WideString* p) => new string(Module1.WideStringConstPtr(p), 0, (int)Module1.WideStringSize(p));

    [Fact]
    public void WideStringAssignsRangesErasesAndGrows()
    {
        std.WideString* src = Wide("abcdefghij"), p = Wide("");
        Module1.WideStringAssignRange(p, src, 2, 5);
        Assert.Equal("cdefg", WText(p));
        Assert.Equal(5u, Module1.WideStringSize(p));
        Assert.Equal(7u, Cap(p));
        Throws("invalid string position", () => Module1.WideStringAssignRange(p, src, 11, 1));
        Module1.WideStringAssignRange(p, p, 1, 3);
        Assert.Equal("def", WText(p));
        Module1.WideStringErase(p, 1, 100);
        Assert.Equal("d", WText(p));
        Throws("invalid string position", () => Module1.WideStringErase(p, 2, 1));
        Module1.WideStringAssignRange(p, src, 0, 8);
        // Wide inline capacity is 7, and growth uses the low three bits: 8 gives 15, 16 gives 23
        // over 22, 24 gives 34 (23 + 11) over 31.
        Assert.Equal(15u, Cap(p));
        Module1.WideStringGrow(p, 16, false);
        Assert.Equal(23u, Cap(p));
        Module1.WideStringGrow(p, 24, false);
        Assert.Equal(34u, Cap(p));
        Assert.Equal("abcdefgh", WText(p));
        // Growing keeps a terminator right after the text.
        Assert.Equal(0, Module1.WideStringConstPtr(p)[8]);
        Module1.WideStringGrow(p, 3, true);
        Assert.Equal(7u, Cap(p));
        Assert.Equal("abc", WText(p));
        Throws("string too long", () => Module1.WideStringGrow(p, 0x7FFFFFFF, false));
        foreach (var w in new[] { src, p })
        {
            Module1.DestroyWideString(w);
            Module1.delete(w);
        }
    }

    static std.StringStream* Stream(std.String* text, int mode)
    {
        // 76 bytes per stream; its buffer starts at byte 4, which Next and the area setters use.
        var s = (std.StringStream*)Module1.@new(76);
        Module1.ConstructStringStream(s, text, mode);
        return s;
    }

    /// <summary>
    /// Returns the next char as an unsigned value, or -1 when nothing is left.
    /// </summary>
    static int Next(std.StringStream* s) => Module1.StringBufUnderflow((std.StringBuf*)((byte*)s + 4));

    [Fact]
    public void StringStreamSetsItsTextAndUnderflowReadsIt()
    {
        std.String* abc = Str("abc"), xyz = Str("x\u00ffz"), none = Str();
        std.StringStream* s = Stream(abc, 3), outOnly = Stream(abc, 2), empty = Stream(none, 3);
        Assert.Equal('a', Next(s));
        // SetString replaces the text and restarts reading at its start.
        Module1.StringStreamSetString(s, xyz);
        Assert.Equal('x', Next(s));
        var ex = (std.StreamBuf*)((byte*)s + 4);
        sbyte* f = Module1.StreamBufGetFirst(ex);
        // Read to the end with nothing written past it.
        Module1.StreamBufSetGetArea(ex, f, f + 3, f + 3);
        Assert.Equal(-1, Next(s));
        // Chars written past the get area's end and past the high-water mark become readable.
        Module1.StreamBufSetGetArea(ex, f, f + 1, f + 1);
        Module1.StreamBufSetPutArea(ex, f, f + 2, f + 3);
        *(int*)((byte*)s + 64) = (int)(f + 1);
        // 0xFF rather than -1 shows the char comes back unsigned; the get end and the mark both
        // move up to f + 2, the put area's next position.
        Assert.Equal(0xFF, Next(s));
        Assert.True(Module1.StreamBufGetEnd(ex) == f + 2);
        Assert.Equal((int)(f + 2), *(int*)((byte*)s + 64));
        // Mode 2 reads nothing before or after SetString, and an empty text reads nothing in mode
        // 3.
        Assert.Equal(-1, Next(outOnly));
        Module1.StringStreamSetString(outOnly, xyz);
        Assert.Equal(-1, Next(outOnly));
        Assert.Equal(-1, Next(empty));
        var pos = stackalloc long[3];
        // The position keeps all 64 bits of the offset, including the part above 32 bits.
        Module1.StreamPositionInit((std.StreamPosition*)pos, 0x100000005L);
        Assert.Equal(0x100000005L, Module1.StreamPositionOffset((std.StreamPosition*)pos));
        foreach (var t in new[] { s, outOnly, empty })
        {
            Module1.DestroyStringStream(t);
            Module1.delete(t);
        }
        Free(abc);
        Free(xyz);
        Free(none);
    }
}
