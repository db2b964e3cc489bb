using System;
using System.Runtime.InteropServices;
using Xunit;

public unsafe class VectorsTests
{
    const string VI = "vector iterators incompatible", TL = "vector<T> too long";
    static void Raises(string what, Action a) => Assert.Equal(what, Assert.Throws<SEHException>(a).Message);
    static T* First<T>(void* v) where T : unmanaged => (T*)*(int*)((nint)v + 4);
    static std._Container_base12* C(void* v) => (std._Container_base12*)v;

    [Fact]
    public void UIntPushBackGrowsByHalfRereadsOwnElementsAndTidies()
    {
        std.fp _p; std.fp* p = &_p;
        Module1.ConstructUIntVector(p);
        uint[] caps = new uint[8];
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
        Assert.Equal(new uint[] { 10, 11, 10, 11, 14, 15, 16, 17 }, got);
        Module1.UIntVectorReserve(p, 1);
        Assert.Equal(9U, Module1.UIntVectorCapacity(p));
        Module1.UIntVectorTidy(p); Module1.UIntVectorTidy(p);
        Assert.Equal(0U, Module1.UIntVectorSize(p) + Module1.UIntVectorCapacity(p));
        Assert.True(Module1.UIntVectorBuy(p, 5));
        Assert.Equal(5U, Module1.UIntVectorCapacity(p));
        Module1.UIntVectorTidy(p);
        Raises(TL, () => Module1.UIntVectorBuy(p, 0x40000000));
        uint one = 1;
        Module1.UIntVectorPushBack(p, &one);
        Raises(TL, () => Module1.UIntVectorReserve(p, 0x3FFFFFFF));
        Module1.DestroyUIntVector(p);
    }

    [Fact]
    public void IntAndApiPushBackRereadOwnElementsAcrossGrowthAndRaiseTooLong()
    {
        std.fq _q; std.fq* q = &_q;
        Module1.ConstructIntVector(q);
        int a = -3, b = -4;
        Module1.IntVectorPushBack(q, &a);
        Module1.IntVectorPushBackMove(q, &b);
        Module1.IntVectorPushBackMove(q, First<int>(q) + 1);
        Module1.IntVectorPushBack(q, First<int>(q));
        int* g = First<int>(q);
        Assert.Equal(new[] { -3, -4, -4, -3 }, new[] { g[0], g[1], g[2], g[3] });
        Assert.Equal(4U, Module1.IntVectorCapacity(q));
        Raises(TL, () => Module1.IntVectorReserve(q, 0x3FFFFFFF));
        Module1.DestroyIntVector(q);

        std.et _e; std.et* e = &_e;
        Module1.ConstructApiVector(e);
        RtAudio.Api x = (RtAudio.Api)2, y = (RtAudio.Api)5;
        Module1.ApiVectorPushBack(e, &x);
        Module1.ApiVectorPushBack(e, &y);
        Module1.ApiVectorPushBack(e, First<RtAudio.Api>(e));
        Assert.Equal(3U, Module1.ApiVectorSize(e));
        Assert.Equal((RtAudio.Api)2, First<RtAudio.Api>(e)[2]);
        Raises(TL, () => Module1.ApiVectorReserve(e, 0x3FFFFFFF));
        Module1.DestroyApiVector(e);
    }

    [Fact]
    public void UIntIteratorsCompareWithinOneVectorAndAreOrphanedByPushAndGrowth()
    {
        std.fp _v, _w; std.fp* v = &_v, w = &_w;
        Module1.ConstructUIntVector(v); Module1.ConstructUIntVector(w);
        Module1.UIntVectorReserve(v, 4);
        uint n = 1;
        Module1.UIntVectorPushBack(v, &n); Module1.UIntVectorPushBack(v, &n); Module1.UIntVectorPushBack(w, &n);
        std.ge _a, _b, _c; std.ge* a = &_a, b = &_b, c = &_c;
        std.ge _d, _end; std.ge* d = &_d, end = &_end;
        Module1.asw(a, First<uint>(v), C(v));
        Module1.asw(b, First<uint>(v) + 1, C(v));
        Module1.asw(end, First<uint>(v) + 2, C(v));
        Module1.asw(c, First<uint>(w), C(w));
        Assert.True(Module1.auq((std.gd*)a, (std.gd*)b));
        Assert.True(Module1.aur((std.gd*)a, (std.gd*)b));
        Module1.AssignVectorIteratorA(b, a);
        Assert.False(Module1.auq((std.gd*)a, (std.gd*)b));
        Raises(VI, () => Module1.aur((std.gd*)a, (std.gd*)c));
        // A push without growth orphans only the iterator at the old end.
        Module1.UIntVectorPushBack(v, &n);
        Assert.False(Module1.auq((std.gd*)a, (std.gd*)b));
        Raises(VI, () => Module1.auq((std.gd*)end, (std.gd*)a));
        // b moves to w, then is destroyed: orphaning v (growth) or w must not write into it.
        Module1.AssignVectorIteratorA(b, c);
        Assert.False(Module1.auq((std.gd*)b, (std.gd*)c));
        Module1.DestroyVectorIteratorA(b);
        *(int*)b = 0x55;
        Module1.UIntVectorPushBack(v, &n); Module1.UIntVectorPushBack(v, &n);
        Module1.asw(d, First<uint>(v), C(v));
        Raises(VI, () => Module1.auq((std.gd*)a, (std.gd*)d));
        Module1.DestroyVectorIteratorA(a); Module1.DestroyVectorIteratorA(c);
        Module1.DestroyVectorIteratorA(d); Module1.DestroyVectorIteratorA(end);
        Module1.DestroyUIntVector(v); Module1.DestroyUIntVector(w);
        Assert.Equal(0x55, *(int*)b);
    }

    [Fact]
    public void IntApiAndStringIteratorsOfTwoContainersRaiseUntilAssigned()
    {
        std.fq _q, _r; std.fq* q = &_q, r = &_r;
        std.et _e, _f; std.et* e = &_e, f = &_f;
        std.ee _s, _t; std.ee* s = &_s, t = &_t;
        Module1.ConstructIntVector(q); Module1.ConstructIntVector(r); Module1.ConstructApiVector(e); Module1.ConstructApiVector(f);
        Module1.ConstructString(s); Module1.ConstructString(t);
        std.gi _i1, _i2; std.gi* i1 = &_i1, i2 = &_i2;
        std.gn _n1, _n2; std.gn* n1 = &_n1, n2 = &_n2;
        std.fv _s1, _s2, _s3; std.fv* s1 = &_s1, s2 = &_s2, s3 = &_s3;
        Module1.asx(i1, null, C(q));
        Module1.asx(i2, null, C(r));
        Raises(VI, () => Module1.aut((std.gj*)i1, (std.gj*)i2));
        Module1.AssignVectorIteratorB(i1, i2);
        Assert.False(Module1.aus((std.gj*)i1, (std.gj*)i2));
        Module1.asy(n1, null, C(e));
        Module1.asy(n2, null, C(f));
        Raises(VI, () => Module1.auv((std.go*)n1, (std.go*)n2));
        Module1.AssignVectorIteratorC(n1, n2);
        Assert.False(Module1.auu((std.go*)n1, (std.go*)n2));
        sbyte* chars = Module1.StringCStr(s);
        Module1.aum(s1, chars, C(s));
        Module1.aum(s2, chars, C(s));
        Module1.avl(s2, 3);
        Assert.Equal(3, Module1.avm((std.fw*)s2, (std.fw*)s1));
        Module1.aum(s3, Module1.StringCStr(t), C(t));
        Raises("string iterators incompatible", () => Module1.avm((std.fw*)s1, (std.fw*)s3));
        Module1.aum(s3, s2);
        Assert.Equal(3, Module1.avm((std.fw*)s3, (std.fw*)s1));
        Module1.DestroyVectorIteratorB(i1); Module1.DestroyVectorIteratorB(i2);
        Module1.DestroyVectorIteratorC(n1); Module1.DestroyVectorIteratorC(n2);
        Module1.DestroyStringIterator(s1); Module1.DestroyStringIterator(s2); Module1.DestroyStringIterator(s3);
        Module1.DestroyIntVector(q); Module1.DestroyIntVector(r);
        Module1.DestroyApiVector(e); Module1.DestroyApiVector(f);
        Module1.DestroyString(s); Module1.DestroyString(t);
    }
}
