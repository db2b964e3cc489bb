/*
 * Keeps the checked-iterator bookkeeping of the containers. A container's proxy heads a singly
 * linked list of its iterators; SetIteratorBase and ReleaseIteratorBase add and remove entries,
 * and OrphanAll or the Orphan range methods detach iterators by clearing their proxy. Iterators
 * are compared through their proxies, so iterators of different containers fail the compatibility
 * checks. The uint, int and Api vectors share one 20-byte layout and reuse the uint helpers
 * through pointer casts. Their Reallocate methods move the elements to a new block, free the old
 * one and orphan every iterator.
 */
using System.Runtime.InteropServices;

// Vectors of uint, int and Api, and the iterator machinery: an iterator base is +0 proxy, +4 next
// iterator; a container base is +0 proxy; a proxy is +0 container, +4 first iterator.
unsafe partial class Module1
{
    /// <summary>
    /// With proxy and next both zero, the iterator is on no container's list.
    /// </summary>
    internal static unsafe void SetIteratorBase(std._Iterator_base12* p)
    {
        *(int*)p = 0;
        *(int*)((nint)p + 4) = 0;
    }

    /// <summary>
    /// Takes `_Right`'s container: released when `_Right` has none, else moved to the head of the
    /// list of `_Right`'s proxy unless it is already on it.
    /// </summary>
    internal static unsafe void SetIteratorBase(std._Iterator_base12* p, std._Iterator_base12* _Right)
    {
        // Example: p is on no list and _Right is on proxy X, whose head is iterator A; p is linked
        // as X's new head, with next A.
        int proxy = *(int*)_Right;
        if (proxy == 0)
        {
            ReleaseIteratorBase(p);
        }
        else if (*(int*)p != proxy)
        {
            // p leaves any old list before it is linked in, so it is on at most one list.
            ReleaseIteratorBase(p);
            *(int*)((nint)p + 4) = *(int*)((nint)proxy + 4);
            *(int*)((nint)proxy + 4) = (int)p;
            *(int*)p = proxy;
        }
    }

    /// <summary>
    /// Unlinks the iterator from its proxy's list, if it has a proxy, and clears the proxy.
    /// </summary>
    internal static unsafe void ReleaseIteratorBase(std._Iterator_base12* p)
    {
        int proxy = *(int*)p;
        if (proxy != 0)
        {
            // The proxy's head slot at +4 sits where an iterator's next slot does, so one loop
            // walks both; next always points at the slot holding the following iterator.
            int* next = (int*)((nint)proxy + 4);
            while (*next != 0 && *next != (int)p)
                next = (int*)((nint)(*next) + 4);
            // A 0 here means p was not on the list. The list is left as it is, and the proxy is
            // still cleared below.
            if (*next != 0)
                *next = *(int*)((nint)p + 4);
            *(int*)p = 0;
        }
    }

    internal static unsafe void OrphanAll(std._Container_base12* p)
    {
        int proxy = *(int*)p;
        if (proxy != 0)
        {
            // Each iterator's proxy is cleared. Their next fields are left alone, because emptying
            // the head detaches the whole chain.
            for (int it = *(int*)((nint)proxy + 4); it != 0; it = *(int*)((nint)it + 4))
                *(int*)it = 0;
            *(int*)((nint)proxy + 4) = 0;
        }
    }

    // The const_iterators from (element, container): `SetIteratorBase` reads only +0, where a container base
    // holds its proxy as an iterator base does, so the container is passed to it as the source.
    internal static unsafe void ConstructStringConstIterator(std.StringConstIterator* p, sbyte* _Parg, std._Container_base12* _Pstring)
    {
        // The base is built empty and then attached at the head of the container's proxy list.
        ConstructStringIteratorBase((std.StringIteratorBase*)p);
        SetIteratorBase((std._Iterator_base12*)p, (std._Iterator_base12*)_Pstring);
        *(int*)((nint)p + 8) = (int)_Parg;
    }

    internal static unsafe void ConstructUIntVectorConstIterator(std.UIntVectorConstIterator* p, uint* _Parg, std._Container_base12* _Pvector)
    {
        ConstructUIntVectorIteratorBase((std.UIntVectorIteratorBase*)p);
        SetIteratorBase((std._Iterator_base12*)p, (std._Iterator_base12*)_Pvector);
        *(int*)((nint)p + 8) = (int)_Parg;
    }

    internal static unsafe void ConstructIntVectorConstIterator(std.IntVectorConstIterator* p, int* _Parg, std._Container_base12* _Pvector)
    {
        ConstructIntVectorIteratorBase((std.IntVectorIteratorBase*)p);
        SetIteratorBase((std._Iterator_base12*)p, (std._Iterator_base12*)_Pvector);
        *(int*)((nint)p + 8) = (int)_Parg;
    }

    internal static unsafe void ConstructApiVectorConstIterator(std.ApiVectorConstIterator* p, RtAudio.Api* _Parg, std._Container_base12* _Pvector)
    {
        ConstructApiVectorIteratorBase((std.ApiVectorIteratorBase*)p);
        SetIteratorBase((std._Iterator_base12*)p, (std._Iterator_base12*)_Pvector);
        *(int*)((nint)p + 8) = (int)_Parg;
    }

    // The const_iterator assignments: the base takes `_Right`'s container, then the element pointer.
    internal static unsafe void ConstructStringConstIterator(std.StringConstIterator* p, std.StringConstIterator* _Right)
    {
        // When _Right is orphaned (proxy 0), p is released from any list it was on.
        AssignStringIteratorBase((std.StringIteratorBase*)p, (std.StringIteratorBase*)_Right);
        *(int*)((nint)p + 8) = *(int*)((nint)_Right + 8);
    }

    internal static unsafe void ConstructUIntVectorConstIterator(std.UIntVectorConstIterator* p, std.UIntVectorConstIterator* _Right)
    {
        AssignUIntVectorIteratorBase((std.UIntVectorIteratorBase*)p, (std.UIntVectorIteratorBase*)_Right);
        *(int*)((nint)p + 8) = *(int*)((nint)_Right + 8);
    }

    internal static unsafe void ConstructIntVectorConstIterator(std.IntVectorConstIterator* p, std.IntVectorConstIterator* _Right)
    {
        AssignIntVectorIteratorBase((std.IntVectorIteratorBase*)p, (std.IntVectorIteratorBase*)_Right);
        *(int*)((nint)p + 8) = *(int*)((nint)_Right + 8);
    }

    internal static unsafe void ConstructApiVectorConstIterator(std.ApiVectorConstIterator* p, std.ApiVectorConstIterator* _Right)
    {
        AssignApiVectorIteratorBase((std.ApiVectorIteratorBase*)p, (std.ApiVectorIteratorBase*)_Right);
        *(int*)((nint)p + 8) = *(int*)((nint)_Right + 8);
    }

    /// <summary>
    /// Two iterators are compatible when they are on the same proxy.
    /// </summary>
    internal static unsafe void CheckUIntVectorIteratorsCompatible(std.UIntVectorConstIterator* p, std.UIntVectorConstIterator* _Right)
    {
        // Only the proxies are compared, so two orphaned iterators, both with proxy 0, pass.
        if (*(int*)p != *(int*)_Right)
            throw new SEHException("vector iterators incompatible");
    }

    internal static unsafe void CheckIntVectorIteratorsCompatible(std.IntVectorConstIterator* p, std.IntVectorConstIterator* _Right)
    {
        // Int and Api iterators keep their proxy at +0, as uint ones do.
        CheckUIntVectorIteratorsCompatible((std.UIntVectorConstIterator*)p, (std.UIntVectorConstIterator*)_Right);
    }

    internal static unsafe void CheckApiVectorIteratorsCompatible(std.ApiVectorConstIterator* p, std.ApiVectorConstIterator* _Right)
    {
        CheckUIntVectorIteratorsCompatible((std.UIntVectorConstIterator*)p, (std.UIntVectorConstIterator*)_Right);
    }

    internal static unsafe void CheckStringIteratorsCompatible(std.StringConstIterator* p, std.StringConstIterator* _Right)
    {
        if (*(int*)p != *(int*)_Right)
            throw new SEHException("string iterators incompatible");
    }

    /// <summary>
    /// _Off is added to the raw address, so it counts bytes, which for narrow chars are also chars:
    /// 0x1000 with _Off -1 gives 0x0FFF.
    /// </summary>
    internal static unsafe void StringConstIteratorAdvance(std.StringConstIterator* p, int _Off)
    {
        *(int*)((nint)p + 8) = *(int*)((nint)p + 8) + _Off;
    }

    /// <summary>
    /// Orphans the vector's iterators whose element pointer lies in [`_First`, `_Last`].
    /// </summary>
    internal static unsafe void OrphanUIntRange(std.UIntVector* p, uint* _First, uint* _Last)
    {
        // Reads p's proxy from +0 and then the slot at +4 that holds the first iterator, so the
        // vector must have a proxy.
        int* next = (int*)(*(int*)p + 4);
        while (*next != 0)
        {
            int it = *next;
            uint* ptr = (uint*)*(int*)((nint)it + 8);
            // The range is inclusive, so an iterator at _Last, such as one at the end, is orphaned
            // too.
            if (ptr < _First || _Last < ptr)
            {
                next = (int*)((nint)it + 4);
            }
            else
            {
                *(int*)it = 0;
                *next = *(int*)((nint)it + 4);
            }
        }
    }

    internal static unsafe void OrphanIntRange(std.IntVector* p, int* _First, int* _Last)
    {
        // int elements are 4 bytes like uint, so the same pointer comparisons apply.
        OrphanUIntRange((std.UIntVector*)p, (uint*)_First, (uint*)_Last);
    }

    internal static unsafe void OrphanApiRange(std.ApiVector* p, RtAudio.Api* _First, RtAudio.Api* _Last)
    {
        OrphanUIntRange((std.UIntVector*)p, (uint*)_First, (uint*)_Last);
    }

    /// <summary>
    /// Moves the elements into a new block of `_Count`, frees the old block and orphans every
    /// iterator.
    /// </summary>
    internal static unsafe void UIntVectorReallocate(std.UIntVector* p, uint _Count)
    {
        // Allocating first means a failed allocation throws with the vector unchanged.
        uint* ptr = UIntAllocatorAllocate((std.UIntAllocator*)((nint)p + 16), _Count);
        UninitializedMoveUInts(p, (uint*)*(int*)((nint)p + 4), (uint*)*(int*)((nint)p + 8), ptr);
        // The size is taken from the old first and last before they are replaced.
        uint size = UIntVectorSize(p);
        if (*(int*)((nint)p + 4) != 0)
        {
            UIntVectorDestroy(p, (uint*)*(int*)((nint)p + 4), (uint*)*(int*)((nint)p + 8));
            // The old capacity is still computed from the old +12 here, before the end pointer
            // moves.
            UIntAllocatorDeallocate((std.UIntAllocator*)((nint)p + 16), (uint*)*(int*)((nint)p + 4), UIntVectorCapacity(p));
        }
        // Every iterator is orphaned because all of them referred to the old block. Then +12, +8
        // and +4 receive end, last and first: 3 elements and _Count 6 give last = ptr + 3 and end
        // = ptr + 6.
        OrphanAll((std._Container_base12*)p);
        *(int*)((nint)p + 12) = (int)(ptr + _Count);
        *(int*)((nint)p + 8) = (int)(ptr + size);
        *(int*)((nint)p + 4) = (int)ptr;
    }

    internal static unsafe void IntVectorReallocate(std.IntVector* p, uint _Count)
    {
        // The same steps as UIntVectorReallocate, for int elements.
        int* ptr = IntAllocatorAllocate((std.IntAllocator*)((nint)p + 16), _Count);
        UninitializedMoveInts(p, (int*)*(int*)((nint)p + 4), (int*)*(int*)((nint)p + 8), ptr);
        uint size = IntVectorSize(p);
        if (*(int*)((nint)p + 4) != 0)
        {
            IntVectorDestroy(p, (int*)*(int*)((nint)p + 4), (int*)*(int*)((nint)p + 8));
            IntAllocatorDeallocate((std.IntAllocator*)((nint)p + 16), (int*)*(int*)((nint)p + 4), IntVectorCapacity(p));
        }
        OrphanAll((std._Container_base12*)p);
        *(int*)((nint)p + 12) = (int)(ptr + _Count);
        *(int*)((nint)p + 8) = (int)(ptr + size);
        *(int*)((nint)p + 4) = (int)ptr;
    }

    internal static unsafe void ApiVectorReallocate(std.ApiVector* p, uint _Count)
    {
        // The same steps again for Api elements, which are also 4 bytes.
        RtAudio.Api* ptr = ApiAllocatorAllocate((std.ApiAllocator*)((nint)p + 16), _Count);
        UninitializedMoveApis(p, (RtAudio.Api*)*(int*)((nint)p + 4), (RtAudio.Api*)*(int*)((nint)p + 8), ptr);
        uint size = ApiVectorSize(p);
        if (*(int*)((nint)p + 4) != 0)
        {
            ApiVectorDestroy(p, (RtAudio.Api*)*(int*)((nint)p + 4), (RtAudio.Api*)*(int*)((nint)p + 8));
            ApiAllocatorDeallocate((std.ApiAllocator*)((nint)p + 16), (RtAudio.Api*)*(int*)((nint)p + 4), ApiVectorCapacity(p));
        }
        OrphanAll((std._Container_base12*)p);
        *(int*)((nint)p + 12) = (int)(ptr + _Count);
        *(int*)((nint)p + 8) = (int)(ptr + size);
        *(int*)((nint)p + 4) = (int)ptr;
    }

    internal static unsafe void UIntVectorThrowTooLong(std.UIntVector* p)
    {
        throw new SEHException("vector<T> too long");
    }

    internal static unsafe void IntVectorThrowTooLong(std.IntVector* p)
    {
        throw new SEHException("vector<T> too long");
    }

    internal static unsafe void ApiVectorThrowTooLong(std.ApiVector* p)
    {
        throw new SEHException("vector<T> too long");
    }

    internal static unsafe uint* NewUInts(uint _Count, int _Hint)
    {
        // A _Count above a quarter of uint.MaxValue would wrap _Count * 4: 0x40000000 elements
        // would ask for 0 bytes. _Hint is ignored.
        if (_Count > uint.MaxValue / 4U)
            throw new SEHException("bad allocation");
        return (uint*)@new(_Count * 4U);
    }

    internal static unsafe std._Container_proxy* NewProxies(uint _Count, void* _Hint)
    {
        // Proxies are 8 bytes each, so the limit is an eighth.
        if (_Count > uint.MaxValue / 8U)
            throw new SEHException("bad allocation");
        return (std._Container_proxy*)@new(_Count * 8U);
    }

    internal static unsafe int* NewInts(uint _Count, void* _Hint)
    {
        if (_Count > uint.MaxValue / 4U)
            throw new SEHException("bad allocation");
        return (int*)@new(_Count * 4U);
    }

    internal static unsafe RtAudio.Api* NewApis(uint _Count, void* _Hint)
    {
        if (_Count > uint.MaxValue / 4U)
            throw new SEHException("bad allocation");
        return (RtAudio.Api*)@new(_Count * 4U);
    }

    /// <summary>
    /// Api values are plain 4-byte values and are copied as they are.
    /// </summary>
    internal static unsafe void AllocatorConstructApi(std.ApiAllocator* p, RtAudio.Api* _Ptr, RtAudio.Api* _Val)
    {
        *_Ptr = *_Val;
    }

    /// <summary>
    /// Copies both words, the container and the first iterator, into the new proxy.
    /// </summary>
    internal static unsafe void AllocatorConstructProxy(std.ProxyAllocator* p, std._Container_proxy* _Ptr, std._Container_proxy* _Val)
    {
        *(int*)_Ptr = *(int*)_Val;
        *(int*)((nint)_Ptr + 4) = *(int*)((nint)_Val + 4);
    }

    internal static unsafe void ConstructUIntObject(uint* _Ptr, uint* _Val)
    {
        *_Ptr = *_Val;
    }

    internal static unsafe void ConstructIntObject(int* _Ptr, int* _Val)
    {
        *_Ptr = *_Val;
    }

    /// <summary>
    /// The scalar tag selects a plain element copy; the allocator and value-type pointer are not
    /// read.
    /// </summary>
    internal static unsafe uint* UninitializedMoveUInts(uint* _First, uint* _Last, uint* _Dest, std.UIntAllocator* _Al, uint* _ValueType, std._Scalar_ptr_iterator_tag _Category)
    {
        return MoveUInts(_First, _Last, _Dest);
    }

    internal static unsafe int* UninitializedMoveInts(int* _First, int* _Last, int* _Dest, std.IntAllocator* _Al, int* _ValueType, std._Scalar_ptr_iterator_tag _Category)
    {
        return MoveInts(_First, _Last, _Dest);
    }

    internal static unsafe RtAudio.Api* UninitializedMoveApis(RtAudio.Api* _First, RtAudio.Api* _Last, RtAudio.Api* _Dest, std.ApiAllocator* _Al, RtAudio.Api* _ValueType, std._Scalar_ptr_iterator_tag _Category)
    {
        return MoveApis(_First, _Last, _Dest);
    }

    // An empty container: a proxy {container = p, no iterator} at +0, and +4, +8, +12 null (a vector
    // with no storage). Its destroy orphans the iterators and frees the proxy.
    internal static unsafe void ConstructContainer(std._Container_base12* p, std.ProxyAllocator* al)
    {
        // One proxy per container, filled from the stack pair {container, no iterator}.
        std._Container_proxy* proxy = ProxyAllocatorAllocate(al, 1U);
        int* value = stackalloc int[2];
        value[0] = (int)p;
        value[1] = 0;
        // After ConstructProxy, the proxy is stored at +0 and +4, +8 and +12 are zeroed. For a
        // string, StringTidy then sets those words to its own empty state.
        ConstructProxy(al, proxy, (std._Container_proxy*)value);
        *(int*)p = (int)proxy;
        *(int*)((nint)p + 4) = 0;
        *(int*)((nint)p + 8) = 0;
        *(int*)((nint)p + 12) = 0;
    }

    internal static unsafe void DestroyContainer(std._Container_base12* p, std.ProxyAllocator* al)
    {
        // Orphaning comes first so no iterator keeps pointing at the proxy once it is freed; +0 is
        // then set to 0.
        OrphanAll(p);
        std._Container_proxy* proxy = (std._Container_proxy*)*(int*)p;
        DestroyProxy(al, proxy);
        ProxyAllocatorDeallocate(al, proxy, 1U);
        *(int*)p = 0;
    }

    internal static unsafe void ConstructUIntVector(std.UIntVector* p)
    {
        std.ProxyAllocator al;
        // The allocator at +16 is wrapped as a proxy allocator for the proxy's own block.
        ConstructContainer((std._Container_base12*)p, WrapUIntAllocator(&al, (std.UIntAllocator*)((nint)p + 16)));
    }

    internal static unsafe void DestroyUIntVector(std.UIntVector* p)
    {
        // The elements and their block are released before the proxy.
        UIntVectorTidy(p);
        std.ProxyAllocator al;
        DestroyContainer((std._Container_base12*)p, WrapUIntAllocator(&al, (std.UIntAllocator*)((nint)p + 16)));
    }

    internal static unsafe void ConstructIntVector(std.IntVector* p)
    {
        std.ProxyAllocator al;
        ConstructContainer((std._Container_base12*)p, WrapIntAllocator(&al, (std.IntAllocator*)((nint)p + 16)));
    }

    internal static unsafe void DestroyIntVector(std.IntVector* p)
    {
        IntVectorTidy(p);
        std.ProxyAllocator al;
        DestroyContainer((std._Container_base12*)p, WrapIntAllocator(&al, (std.IntAllocator*)((nint)p + 16)));
    }

    internal static unsafe void ConstructApiVector(std.ApiVector* p)
    {
        std.ProxyAllocator al;
        ConstructContainer((std._Container_base12*)p, WrapApiAllocator(&al, (std.ApiAllocator*)((nint)p + 16)));
    }

    internal static unsafe void DestroyApiVector(std.ApiVector* p)
    {
        // As for the other vectors, the elements go first and the proxy last.
        ApiVectorTidy(p);
        std.ProxyAllocator al;
        DestroyContainer((std._Container_base12*)p, WrapApiAllocator(&al, (std.ApiAllocator*)((nint)p + 16)));
    }
}
