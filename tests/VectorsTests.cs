/*
 * Drives native vector and string containers through raw pointers to check growth, push_back of a
 * container's own elements, size limits and debug iterator checks. The containers are stack locals
 * that are built and torn down only through Module1 calls. First reads the element pointer
 * straight out of a vector object, and C reinterprets a container as the base its iterators
 * register with. Iterators are built against a container, then compared, assigned, advanced and
 * destroyed, while Raises asserts that an operation throws an SEHException carrying a given native
 * message. The tests destroy iterators before the containers they point into.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;

public unsafe class VectorsTests
{
    const string VI = "vector iterators incompatible", TL = "vector<T> too long";
    static void Raises(string what, Action a) => Assert.Equal(what, Assert.Throws<SEHException>(a).Message);
    /// <summary>
    /// Reads the 32-bit word at byte offset 4 of a vector object as the pointer to its first
    /// element.
    /// </summary>
    static T* First<T>(void* v) where T : unmanaged => (T*)*(int*)((nint)v + 4);
    /// <summary>
    /// The start of a container object is the base its iterators register with, so an iterator
    /// built with C(v) belongs to v.
    /// </summary>
    static std._Container_base12* C(void* v) => (std._Container_base12*)v;

    [Fact]
    public void UIntPushBackGrowsByHalfRereadsOwnElementsAndTidies()
    {
        std.UIntVector _p; std.UIntVector* p = &_p;
        Module1.ConstructUIntVector(p);
        uint[] caps = new uint[8];
        // Capacity grows by half of the old capacity, or to the new size when that is larger: 0→1,
        // 1→2, 2→3, 3→4, 4→6, 6→9. Pushes that fit leave it unchanged.
        for (uint i = 0; i < 8; i++)
        {
            uint x = 10 + i;
            // Pushes 2 and 3 take elements 0 and 1 of the full vector itself.
            if (i == 2) Module1.UIntVectorPushBack(p, First<uint>(p));
            else if (i == 3) Module1.UIntVectorPushBackMove(p, First<uint>(p) + 1);
            else if (i == 4) Module1.UIntVectorPushBackMove(p, &x);
            else Module1.UIntVectorPushBack(p, &x);
            caps[i] = Module1.UIntVectorCapacity(p);
        }
        Assert.Equal(new uint[] { 1, 2, 3, 4, 6, 6, 9, 9 }, caps);
        uint[] got = new uint[8];
        for (int i = 0; i < 8; i++) got[i] = First<uint>(p)[i];
        // Elements 2 and 3 hold 10 and 11 even though each of those pushes reallocated the storage
        // its argument pointed into; pushes from i = 4 on add 10 + i.
        Assert.Equal(new uint[] { 10, 11, 10, 11, 14, 15, 16, 17 }, got);
        // A reserve below the current capacity does not shrink it, so the capacity stays 9.
        Module1.UIntVectorReserve(p, 1);
        Assert.Equal(9U, Module1.UIntVectorCapacity(p));
        // Tidy frees the storage and empties the vector; a second call on the empty vector still
        // leaves size and capacity at 0.
        Module1.UIntVectorTidy(p); Module1.UIntVectorTidy(p);
        Assert.Equal(0U, Module1.UIntVectorSize(p) + Module1.UIntVectorCapacity(p));
        // On an empty vector Buy allocates exactly the requested capacity and reports success.
        Assert.True(Module1.UIntVectorBuy(p, 5));
        Assert.Equal(5U, Module1.UIntVectorCapacity(p));
        Module1.UIntVectorTidy(p);
        // An oversized Buy on an empty vector and an oversized Reserve on a one-element vector
        // both throw the too-long error rather than allocate.
        Raises(TL, () => Module1.UIntVectorBuy(p, 0x40000000));
        uint one = 1;
        Module1.UIntVectorPushBack(p, &one);
        Raises(TL, () => Module1.UIntVectorReserve(p, 0x3FFFFFFF));
        Module1.DestroyUIntVector(p);
    }

    [Fact]
    public void IntAndApiPushBackRereadOwnElementsAcrossGrowthAndRaiseTooLong()
    {
        std.IntVector _q; std.IntVector* q = &_q;
        Module1.ConstructIntVector(q);
        int a = -3, b = -4;
        Module1.IntVectorPushBack(q, &a);
        Module1.IntVectorPushBackMove(q, &b);
        // Each of these two pushes meets a full vector (capacity 2, then 3) and reads its argument
        // from the storage that growth replaces, so the vector ends at capacity 4.
        Module1.IntVectorPushBackMove(q, First<int>(q) + 1);
        Module1.IntVectorPushBack(q, First<int>(q));
        int* g = First<int>(q);
        Assert.Equal(new[] { -3, -4, -4, -3 }, new[] { g[0], g[1], g[2], g[3] });
        Assert.Equal(4U, Module1.IntVectorCapacity(q));
        Raises(TL, () => Module1.IntVectorReserve(q, 0x3FFFFFFF));
        Module1.DestroyIntVector(q);

        std.ApiVector _e; std.ApiVector* e = &_e;
        Module1.ConstructApiVector(e);
        RtAudio.Api x = (RtAudio.Api)2, y = (RtAudio.Api)5;
        Module1.ApiVectorPushBack(e, &x);
        Module1.ApiVectorPushBack(e, &y);
        // Element 0 is pushed while size and capacity are both 2, so index 2 must still hold the
        // first value after growth.
        Module1.ApiVectorPushBack(e, First<RtAudio.Api>(e));
        Assert.Equal(3U, Module1.ApiVectorSize(e));
        Assert.Equal((RtAudio.Api)2, First<RtAudio.Api>(e)[2]);
        Raises(TL, () => Module1.ApiVectorReserve(e, 0x3FFFFFFF));
        Module1.DestroyApiVector(e);
    }

    [Fact]
    public void UIntIteratorsCompareWithinOneVectorAndAreOrphanedByPushAndGrowth()
    {
        std.UIntVector _v, _w; std.UIntVector* v = &_v, w = &_w;
        Module1.ConstructUIntVector(v); Module1.ConstructUIntVector(w);
        // Capacity 4 lets v take two more pushes without reallocating.
        Module1.UIntVectorReserve(v, 4);
        uint n = 1;
        Module1.UIntVectorPushBack(v, &n); Module1.UIntVectorPushBack(v, &n); Module1.UIntVectorPushBack(w, &n);
        std.UIntVectorIterator _a, _b, _c; std.UIntVectorIterator* a = &_a, b = &_b, c = &_c;
        std.UIntVectorIterator _d, _end; std.UIntVectorIterator* d = &_d, end = &_end;
        // a and b point at v's two elements, end is one past them, and c is at w's only element.
        Module1.ConstructUIntVectorIterator(a, First<uint>(v), C(v));
        Module1.ConstructUIntVectorIterator(b, First<uint>(v) + 1, C(v));
        Module1.ConstructUIntVectorIterator(end, First<uint>(v) + 2, C(v));
        Module1.ConstructUIntVectorIterator(c, First<uint>(w), C(w));
        Assert.True(Module1.UIntVectorIteratorsDiffer((std.UIntVectorConstIterator*)a, (std.UIntVectorConstIterator*)b));
        Assert.True(Module1.UIntVectorIteratorLess((std.UIntVectorConstIterator*)a, (std.UIntVectorConstIterator*)b));
        // After assignment b names the same position as a, so the two no longer differ.
        Module1.AssignUIntVectorIterator(b, a);
        Assert.False(Module1.UIntVectorIteratorsDiffer((std.UIntVectorConstIterator*)a, (std.UIntVectorConstIterator*)b));
        Raises(VI, () => Module1.UIntVectorIteratorLess((std.UIntVectorConstIterator*)a, (std.UIntVectorConstIterator*)c));
        // A push without growth orphans only the iterator at the old end.
        Module1.UIntVectorPushBack(v, &n);
        Assert.False(Module1.UIntVectorIteratorsDiffer((std.UIntVectorConstIterator*)a, (std.UIntVectorConstIterator*)b));
        Raises(VI, () => Module1.UIntVectorIteratorsDiffer((std.UIntVectorConstIterator*)end, (std.UIntVectorConstIterator*)a));
        // b moves to w, then is destroyed: orphaning v (growth) or w must not write into it.
        Module1.AssignUIntVectorIterator(b, c);
        Assert.False(Module1.UIntVectorIteratorsDiffer((std.UIntVectorConstIterator*)b, (std.UIntVectorConstIterator*)c));
        Module1.DestroyUIntVectorIterator(b);
        *(int*)b = 0x55;
        // The first push fills capacity 4 and the second grows v, which orphans every iterator
        // still on v, so a no longer compares with the new iterator d.
        Module1.UIntVectorPushBack(v, &n); Module1.UIntVectorPushBack(v, &n);
        Module1.ConstructUIntVectorIterator(d, First<uint>(v), C(v));
        Raises(VI, () => Module1.UIntVectorIteratorsDiffer((std.UIntVectorConstIterator*)a, (std.UIntVectorConstIterator*)d));
        Module1.DestroyUIntVectorIterator(a); Module1.DestroyUIntVectorIterator(c);
        Module1.DestroyUIntVectorIterator(d); Module1.DestroyUIntVectorIterator(end);
        Module1.DestroyUIntVector(v); Module1.DestroyUIntVector(w);
        // The word written into b after its destruction is unchanged after v grew and both vectors
        // were destroyed.
        Assert.Equal(0x55, *(int*)b);
    }

    [Fact]
    public void IntApiAndStringIteratorsOfTwoContainersRaiseUntilAssigned()
    {
        std.IntVector _q, _r; std.IntVector* q = &_q, r = &_r;
        std.ApiVector _e, _f; std.ApiVector* e = &_e, f = &_f;
        std.String _s, _t; std.String* s = &_s, t = &_t;
        Module1.ConstructIntVector(q); Module1.ConstructIntVector(r); Module1.ConstructApiVector(e); Module1.ConstructApiVector(f);
        Module1.ConstructString(s); Module1.ConstructString(t);
        std.IntVectorIterator _i1, _i2; std.IntVectorIterator* i1 = &_i1, i2 = &_i2;
        std.ApiVectorIterator _n1, _n2; std.ApiVectorIterator* n1 = &_n1, n2 = &_n2;
        std.StringIterator _s1, _s2, _s3; std.StringIterator* s1 = &_s1, s2 = &_s2, s3 = &_s3;
        // Null positions are enough here because the checks compare owning containers: iterators
        // of q and r raise until i1 is assigned from i2.
        Module1.ConstructIntVectorIterator(i1, null, C(q));
        Module1.ConstructIntVectorIterator(i2, null, C(r));
        Raises(VI, () => Module1.IntVectorIteratorLess((std.IntVectorConstIterator*)i1, (std.IntVectorConstIterator*)i2));
        Module1.AssignIntVectorIterator(i1, i2);
        Assert.False(Module1.IntVectorIteratorsDiffer((std.IntVectorConstIterator*)i1, (std.IntVectorConstIterator*)i2));
        Module1.ConstructApiVectorIterator(n1, null, C(e));
        Module1.ConstructApiVectorIterator(n2, null, C(f));
        Raises(VI, () => Module1.ApiVectorIteratorLess((std.ApiVectorConstIterator*)n1, (std.ApiVectorConstIterator*)n2));
        Module1.AssignApiVectorIterator(n1, n2);
        Assert.False(Module1.ApiVectorIteratorsDiffer((std.ApiVectorConstIterator*)n1, (std.ApiVectorConstIterator*)n2));
        // s is empty, so s1 and s2 both start at its character buffer.
        sbyte* chars = Module1.StringCStr(s);
        Module1.ConstructStringIterator(s1, chars, C(s));
        Module1.ConstructStringIterator(s2, chars, C(s));
        // After this advance, s2 minus s1 is 3.
        Module1.StringIteratorAdvance(s2, 3);
        Assert.Equal(3, Module1.StringConstIteratorDistance((std.StringConstIterator*)s2, (std.StringConstIterator*)s1));
        Module1.ConstructStringIterator(s3, Module1.StringCStr(t), C(t));
        // s3 belongs to t, so measuring it against an iterator of s raises the string-specific
        // message.
        Raises("string iterators incompatible", () => Module1.StringConstIteratorDistance((std.StringConstIterator*)s1, (std.StringConstIterator*)s3));
        // This overload rebuilds s3 as a copy of s2, so it now belongs to s and lies 3 past s1.
        Module1.ConstructStringIterator(s3, s2);
        Assert.Equal(3, Module1.StringConstIteratorDistance((std.StringConstIterator*)s3, (std.StringConstIterator*)s1));
        // Iterators are destroyed before the containers they registered with.
        Module1.DestroyIntVectorIterator(i1); Module1.DestroyIntVectorIterator(i2);
        Module1.DestroyApiVectorIterator(n1); Module1.DestroyApiVectorIterator(n2);
        Module1.DestroyStringIterator(s1); Module1.DestroyStringIterator(s2); Module1.DestroyStringIterator(s3);
        Module1.DestroyIntVector(q); Module1.DestroyIntVector(r);
        Module1.DestroyApiVector(e); Module1.DestroyApiVector(f);
        Module1.DestroyString(s); Module1.DestroyString(t);
    }
}
