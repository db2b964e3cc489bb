/*
 * Implements a single-threaded poll loop over UDP sockets and periodic timers, together with the
 * hand-built vector containers that store them. The containers share one 20-byte layout: a
 * container and iterator base at +0, first, last and end pointers at +4, +8 and +12, and an
 * allocator at +16. Pointers are stored as 32-bit ints throughout, and iterators keep their
 * element pointer at +8. Attach and Detach edit the socket-pair and timer-listener vectors. Run
 * snapshots the socket pairs, builds a timer queue sorted by due time, and repeats poll, socket
 * dispatch and timer firing until the break flag at +40 is set. Break and AsynchronousBreak set
 * that flag, and AsynchronousBreak also writes the pipe so that a blocked poll returns.
 */
using System.Runtime.InteropServices;

// The socket receive multiplexer and its containers: std.SocketListenerVector, std.TimerListenerVector,
// and in Run a std.TimerQueue and a std.PointerVector of the handles waited on.
// Listener vtables, slot 0: PacketListener ProcessPacket delegate*<PacketListener*, sbyte*, int, IpEndpointName*, void>; TimerListener TimerExpired delegate*<TimerListener*, void>.
unsafe partial class Module1
{
    /// <summary>
    /// SetLastError lets Run read errno through Marshal.GetLastWin32Error after poll fails.
    /// </summary>
    [DllImport("libc", SetLastError = true)] internal static extern int poll(void* fds, uint nfds, int timeout);
    [DllImport("libc", SetLastError = true)] internal static extern int pipe(int* fds);
    [DllImport("libc", SetLastError = true)] internal static extern int read(int fd, void* buf, uint count);
    [DllImport("libc", SetLastError = true)] internal static extern int write(int fd, void* buf, uint count);

    /// <summary>
    /// Cdecl matches the C calling convention expected of a handler passed to signal as a function
    /// pointer.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    internal delegate void SignalHandler(int signalNumber);

    // Kept alive for as long as SIGINT may reach it.
    static readonly SignalHandler interruptSignalHandler = InterruptSignalHandler;

    // The const_iterators from (element, container) or copied from another.
    internal static unsafe void ConstructSocketConstIterator(std.SocketListenerConstIterator* p, std.SocketListenerPair* _Parg, std._Container_base12* _Pvector)
    {
        // The base is constructed first and then registered with the container, so that a later
        // orphan pass can find it; +8 then receives the element pointer.
        ConstructSocketIteratorBase((std.SocketListenerIteratorBase*)p);
        SetIteratorBase((std._Iterator_base12*)p, (std._Iterator_base12*)_Pvector);
        *(int*)((nint)p + 8) = (int)_Parg;
    }

    internal static unsafe void ConstructSocketConstIterator(std.SocketListenerConstIterator* p, std.SocketListenerConstIterator* _Right)
    {
        // A copy takes both the container registration and the element pointer from _Right.
        AssignSocketIteratorBase((std.SocketListenerIteratorBase*)p, (std.SocketListenerIteratorBase*)_Right);
        *(int*)((nint)p + 8) = *(int*)((nint)_Right + 8);
    }

    internal static unsafe void ConstructTimerListenerConstIterator(std.TimerListenerConstIterator* p, AttachedTimerListener* _Parg, std._Container_base12* _Pvector)
    {
        ConstructTimerListenerIteratorBase((std.TimerListenerIteratorBase*)p);
        SetIteratorBase((std._Iterator_base12*)p, (std._Iterator_base12*)_Pvector);
        *(int*)((nint)p + 8) = (int)_Parg;
    }

    internal static unsafe void ConstructTimerQueueConstIterator(std.TimerQueueConstIterator* p, std.TimerQueueEntry* _Parg, std._Container_base12* _Pvector)
    {
        ConstructTimerQueueIteratorBase((std.TimerQueueIteratorBase*)p);
        SetIteratorBase((std._Iterator_base12*)p, (std._Iterator_base12*)_Pvector);
        *(int*)((nint)p + 8) = (int)_Parg;
    }

    internal static unsafe void ConstructTimerQueueConstIterator(std.TimerQueueConstIterator* p, std.TimerQueueConstIterator* _Right)
    {
        AssignTimerQueueIteratorBase((std.TimerQueueIteratorBase*)p, (std.TimerQueueIteratorBase*)_Right);
        *(int*)((nint)p + 8) = *(int*)((nint)_Right + 8);
    }

    // Orphan the iterators whose element lies in [_First, _Last].
    internal static unsafe void OrphanSocketListenerRange(std.SocketListenerVector* p, std.SocketListenerPair* _First, std.SocketListenerPair* _Last)
    {
        // All three element types are reinterpreted as uint ranges so they can share one orphaning
        // routine.
        OrphanUIntRange((std.UIntVector*)p, (uint*)_First, (uint*)_Last);
    }

    internal static unsafe void OrphanTimerListenerRange(std.TimerListenerVector* p, AttachedTimerListener* _First, AttachedTimerListener* _Last)
    {
        OrphanUIntRange((std.UIntVector*)p, (uint*)_First, (uint*)_Last);
    }

    internal static unsafe void OrphanTimerQueueRange(std.TimerQueue* p, std.TimerQueueEntry* _First, std.TimerQueueEntry* _Last)
    {
        OrphanUIntRange((std.UIntVector*)p, (uint*)_First, (uint*)_Last);
    }

    /// <summary>
    /// Each increment advances by the element size in bytes: 8 for a socket pair, 12 for an
    /// attached timer and 24 for a queue entry.
    /// </summary>
    internal static unsafe void IncrementSocketConstIterator(std.SocketListenerConstIterator* p)
    {
        *(int*)((nint)p + 8) = *(int*)((nint)p + 8) + 8;
    }

    internal static unsafe void IncrementTimerListenerConstIterator(std.TimerListenerConstIterator* p)
    {
        *(int*)((nint)p + 8) = *(int*)((nint)p + 8) + 12;
    }

    internal static unsafe void IncrementTimerQueueConstIterator(std.TimerQueueConstIterator* p)
    {
        *(int*)((nint)p + 8) = *(int*)((nint)p + 8) + 24;
    }

    // Two iterators must be on the same container.
    internal static unsafe void CheckSocketIteratorsCompatible(std.SocketListenerConstIterator* p, std.SocketListenerConstIterator* _Right)
    {
        CheckUIntVectorIteratorsCompatible((std.UIntVectorConstIterator*)p, (std.UIntVectorConstIterator*)_Right);
    }

    internal static unsafe void CheckTimerListenerIteratorsCompatible(std.TimerListenerConstIterator* p, std.TimerListenerConstIterator* _Right)
    {
        CheckUIntVectorIteratorsCompatible((std.UIntVectorConstIterator*)p, (std.UIntVectorConstIterator*)_Right);
    }

    internal static unsafe void CheckTimerQueueIteratorsCompatible(std.TimerQueueConstIterator* p, std.TimerQueueConstIterator* _Right)
    {
        CheckUIntVectorIteratorsCompatible((std.UIntVectorConstIterator*)p, (std.UIntVectorConstIterator*)_Right);
    }

    internal static unsafe AttachedTimerListener* TimerListenerConstIteratorPointer(std.TimerListenerConstIterator* p)
    {
        return *(AttachedTimerListener**)((nint)p + 8);
    }

    internal static unsafe std.SocketListenerPair* SocketConstIteratorPointer(std.SocketListenerConstIterator* p)
    {
        return *(std.SocketListenerPair**)((nint)p + 8);
    }

    internal static unsafe std.TimerQueueEntry* TimerQueueConstIteratorPointer(std.TimerQueueConstIterator* p)
    {
        return *(std.TimerQueueEntry**)((nint)p + 8);
    }

    // Reallocate to _Count elements: move them over, free the old block, orphan every iterator.
    internal static unsafe void ReallocateSocketListeners(std.SocketListenerVector* p, uint _Count)
    {
        // Allocating first means a throw here leaves the old storage and the iterators untouched.
        std.SocketListenerPair* ptr = AllocateSocketListeners((std.SocketListenerAllocator*)((nint)p + 16), _Count);
        UninitializedMoveSocketListeners(p, *(std.SocketListenerPair**)((nint)p + 4), *(std.SocketListenerPair**)((nint)p + 8), ptr);
        // The size must be read before +4 and +8 are overwritten. For example, moving 3 elements
        // into _Count 6 gives last = ptr + 3 and end = ptr + 6.
        uint size = SocketListenerCount(p);
        // A vector that was never allocated has first equal to 0, so there is nothing to destroy
        // or free.
        if (*(int*)((nint)p + 4) != 0)
        {
            DestroySocketListenerRange(p, *(std.SocketListenerPair**)((nint)p + 4), *(std.SocketListenerPair**)((nint)p + 8));
            DeallocateSocketListeners((std.SocketListenerAllocator*)((nint)p + 16), *(std.SocketListenerPair**)((nint)p + 4), SocketListenerCapacity(p));
        }
        // Every iterator is orphaned because every element has moved.
        OrphanAll((std._Container_base12*)p);
        *(int*)((nint)p + 12) = (int)(ptr + _Count);
        *(int*)((nint)p + 8) = (int)(ptr + size);
        *(int*)((nint)p + 4) = (int)ptr;
    }

    internal static unsafe void ReallocateTimerListeners(std.TimerListenerVector* p, uint _Count)
    {
        // Same sequence as ReallocateSocketListeners, with 12-byte elements.
        AttachedTimerListener* ptr = AllocateTimerListeners((std.TimerListenerAllocator*)((nint)p + 16), _Count);
        UninitializedMoveTimerListeners(p, *(AttachedTimerListener**)((nint)p + 4), *(AttachedTimerListener**)((nint)p + 8), ptr);
        uint size = TimerListenerCount(p);
        if (*(int*)((nint)p + 4) != 0)
        {
            DestroyTimerListenerRange(p, *(AttachedTimerListener**)((nint)p + 4), *(AttachedTimerListener**)((nint)p + 8));
            DeallocateTimerListeners((std.TimerListenerAllocator*)((nint)p + 16), *(AttachedTimerListener**)((nint)p + 4), TimerListenerCapacity(p));
        }
        OrphanAll((std._Container_base12*)p);
        *(int*)((nint)p + 12) = (int)(ptr + _Count);
        *(int*)((nint)p + 8) = (int)(ptr + size);
        *(int*)((nint)p + 4) = (int)ptr;
    }

    internal static unsafe void ReallocateTimerQueue(std.TimerQueue* p, uint _Count)
    {
        // Same sequence again, with 24-byte queue entries.
        std.TimerQueueEntry* ptr = AllocateTimerQueueEntries((std.TimerQueueAllocator*)((nint)p + 16), _Count);
        UninitializedMoveTimerQueueEntries(p, *(std.TimerQueueEntry**)((nint)p + 4), *(std.TimerQueueEntry**)((nint)p + 8), ptr);
        uint size = TimerQueueCount(p);
        if (*(int*)((nint)p + 4) != 0)
        {
            DestroyTimerQueueRange(p, *(std.TimerQueueEntry**)((nint)p + 4), *(std.TimerQueueEntry**)((nint)p + 8));
            DeallocateTimerQueueEntries((std.TimerQueueAllocator*)((nint)p + 16), *(std.TimerQueueEntry**)((nint)p + 4), TimerQueueCapacity(p));
        }
        OrphanAll((std._Container_base12*)p);
        *(int*)((nint)p + 12) = (int)(ptr + _Count);
        *(int*)((nint)p + 8) = (int)(ptr + size);
        *(int*)((nint)p + 4) = (int)ptr;
    }

    internal static unsafe void ThrowSocketListenersTooLong(std.SocketListenerVector* p)
    {
        // Length errors are thrown as SEHException, the type Example catches for bind and parse
        // failures.
        throw new SEHException("vector<T> too long");
    }

    internal static unsafe void ThrowTimerListenersTooLong(std.TimerListenerVector* p)
    {
        throw new SEHException("vector<T> too long");
    }

    internal static unsafe void ThrowTimerQueueTooLong(std.TimerQueue* p)
    {
        throw new SEHException("vector<T> too long");
    }

    internal static unsafe void ThrowPointerVectorTooLong(std.PointerVector* p)
    {
        throw new SEHException("vector<T> too long");
    }

    // Copy [_First, _Last) to _Dest front to back; return the end of the copy.
    internal static unsafe std.SocketListenerPair* CopySocketListenerRange(std.SocketListenerPair* _First, std.SocketListenerPair* _Last, std.SocketListenerPair* _Dest, std._Nonscalar_ptr_iterator_tag _Category)
    {
        // Overlapping ranges copy correctly when _Dest lies below _First, which is how the detach
        // methods shift the tail down by one.
        for (; _First != _Last; _First++, _Dest++)
        {
            *(int*)_Dest = *(int*)_First;
            *(int*)((nint)_Dest + 4) = *(int*)((nint)_First + 4);
        }
        return _Dest;
    }

    internal static unsafe AttachedTimerListener* CopyTimerListenerRange(AttachedTimerListener* _First, AttachedTimerListener* _Last, AttachedTimerListener* _Dest, std._Nonscalar_ptr_iterator_tag _Category)
    {
        // Each 12-byte record is copied field by field. The allocator argument is not used by
        // AllocatorConstructTimerListener, so null is passed.
        for (; _First != _Last; _First++, _Dest++)
            AllocatorConstructTimerListener(null, _Dest, _First);
        return _Dest;
    }

    // Destroying these elements releases nothing.
    internal static unsafe void DestroySocketListenerElements(std.SocketListenerPair* _First, std.SocketListenerPair* _Last, std.SocketListenerAllocator* _Al, std._Nonscalar_ptr_iterator_tag _Category)
    {
    }

    internal static unsafe void DestroyTimerListenerElements(AttachedTimerListener* _First, AttachedTimerListener* _Last, std.TimerListenerAllocator* _Al, std._Nonscalar_ptr_iterator_tag _Category)
    {
    }

    internal static unsafe void DestroyPointerElements(void** _First, void** _Last, std.PointerAllocator* _Al, std._Scalar_ptr_iterator_tag _Category)
    {
    }

    internal static unsafe void DestroyTimerQueueElements(std.TimerQueueEntry* _First, std.TimerQueueEntry* _Last, std.TimerQueueAllocator* _Al, std._Nonscalar_ptr_iterator_tag _Category)
    {
    }

    internal static unsafe std.SocketListenerPair* NewSocketListenerPairs(uint _Count, int _Hint)
    {
        // Guards the byte-count multiplication. 0x20000000 pairs would need 2^32 bytes, which
        // wraps to 0 as a uint, so any count above uint.MaxValue / 8 is refused. The three
        // functions below apply the same check for 12-, 4- and 24-byte elements.
        if (_Count > uint.MaxValue / 8U)
            throw new SEHException("bad allocation");
        return (std.SocketListenerPair*)@new(_Count * 8U);
    }

    internal static unsafe AttachedTimerListener* NewAttachedTimerListeners(uint _Count, int _Hint)
    {
        if (_Count > uint.MaxValue / 12U)
            throw new SEHException("bad allocation");
        return (AttachedTimerListener*)@new(_Count * 12U);
    }

    internal static unsafe void** NewPointers(uint _Count, int _Hint)
    {
        if (_Count > uint.MaxValue / 4U)
            throw new SEHException("bad allocation");
        return (void**)@new(_Count * 4U);
    }

    internal static unsafe std.TimerQueueEntry* NewTimerQueueEntries(uint _Count, int _Hint)
    {
        if (_Count > uint.MaxValue / 24U)
            throw new SEHException("bad allocation");
        return (std.TimerQueueEntry*)@new(_Count * 24U);
    }

    internal static unsafe void AllocatorConstructSocketListener(std.SocketListenerAllocator* p, std.SocketListenerPair* _Ptr, std.SocketListenerPair* _Val)
    {
        CopySocketListenerPair(_Ptr, _Val);
    }

    /// <summary>
    /// An AttachedTimerListener is three words: the initial delay at +0, the period at +4 and the
    /// listener at +8, as Run reads them.
    /// </summary>
    internal static unsafe void AllocatorConstructTimerListener(std.TimerListenerAllocator* p, AttachedTimerListener* _Ptr, AttachedTimerListener* _Val)
    {
        *(int*)_Ptr = *(int*)_Val;
        *(int*)((nint)_Ptr + 4) = *(int*)((nint)_Val + 4);
        *(int*)((nint)_Ptr + 8) = *(int*)((nint)_Val + 8);
    }

    internal static unsafe void AllocatorConstructTimerQueueEntry(std.TimerQueueAllocator* p, std.TimerQueueEntry* _Ptr, std.TimerQueueEntry* _Val)
    {
        CopyTimerQueueEntry(_Ptr, _Val);
    }

    internal static unsafe std._Nonscalar_ptr_iterator_tag TimerListenerPointerCategory(AttachedTimerListener* p, AttachedTimerListener* s)
    {
        // Returns an empty tag whose type alone selects the nonscalar or scalar overloads.
        return default(std._Nonscalar_ptr_iterator_tag);
    }

    internal static unsafe std._Nonscalar_ptr_iterator_tag TimerQueuePointerCategory(std.TimerQueueEntry* p, std.TimerQueueEntry* s)
    {
        return default(std._Nonscalar_ptr_iterator_tag);
    }

    internal static unsafe std._Scalar_ptr_iterator_tag PointerElementCategory(void** p, void** s)
    {
        return default(std._Scalar_ptr_iterator_tag);
    }

    /// <summary>
    /// Returns null, because only its pointer type matters as the value-type argument of
    /// UninitializedFillPointers.
    /// </summary>
    internal static unsafe void** PointerValueType(void** p)
    {
        return null;
    }

    internal static unsafe void UninitializedFillPointers(void** _First, uint _Count, void** _Pval, std.PointerAllocator* _Al, void** _ValueType, std._Scalar_ptr_iterator_tag _Category)
    {
        // Stores *_Pval in each of the _Count slots, so a _Count of 0 writes nothing.
        for (uint i = 0; i < _Count; i++)
            _First[i] = *_Pval;
    }

    // Move [_First, _Last) into raw storage at _Dest; return the end.
    internal static unsafe std.SocketListenerPair* UninitializedMoveSocketListeners(std.SocketListenerPair* _First, std.SocketListenerPair* _Last, std.SocketListenerPair* _Dest, std.SocketListenerAllocator* _Al)
    {
        // Constructs each destination from its source in order and leaves the sources for the
        // caller to destroy.
        for (; _First != _Last; _First++, _Dest++)
            ConstructSocketListener(_Al, _Dest, _First);
        return _Dest;
    }

    internal static unsafe AttachedTimerListener* UninitializedMoveTimerListeners(AttachedTimerListener* _First, AttachedTimerListener* _Last, AttachedTimerListener* _Dest, std.TimerListenerAllocator* _Al)
    {
        for (; _First != _Last; _First++, _Dest++)
            ConstructTimerListener(_Al, _Dest, _First);
        return _Dest;
    }

    internal static unsafe std.TimerQueueEntry* UninitializedMoveTimerQueueEntries(std.TimerQueueEntry* _First, std.TimerQueueEntry* _Last, std.TimerQueueEntry* _Dest, std.TimerQueueAllocator* _Al)
    {
        for (; _First != _Last; _First++, _Dest++)
            ConstructTimerQueueEntryAt(_Al, _Dest, _First);
        return _Dest;
    }

    // A timer-queue entry's due time (+0) and AttachedTimerListener (+8).
    internal static unsafe void ConstructTimerQueueEntryBase(std.TimerQueueEntryBase* p, double* _Val1, AttachedTimerListener* _Val2)
    {
        *(double*)p = *_Val1;
        // The listener record is copied into the entry at +8, so each queue entry carries its own
        // copy, and Run reads the period at +12 and the listener at +16.
        AllocatorConstructTimerListener(null, (AttachedTimerListener*)((nint)p + 8), _Val2);
    }

    // A socket-listener pair's listener (+0) and socket (+4).
    internal static unsafe void ConstructSocketListenerPairBase(std.SocketListenerPairBase* p, PacketListener** _Val1, UdpSocket** _Val2)
    {
        *(int*)p = (int)*_Val1;
        *(int*)((nint)p + 4) = (int)*_Val2;
    }

    /// <summary>
    /// Returns p so the call can be chained.
    /// </summary>
    internal static unsafe std.SocketListenerIterator* SetSocketIteratorPointer(std.SocketListenerIterator* p, std.SocketListenerPair* _Ptr)
    {
        *(int*)((nint)p + 8) = (int)_Ptr;
        return p;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SocketListenerPairsEqual(std.SocketListenerPair* _Left, std.SocketListenerPair* _Right)
    {
        // A pair matches only when both the listener and the socket match, so one listener on two
        // sockets forms two pairs. The U1 attribute marshals the bool as one byte.
        return *(int*)_Left == *(int*)_Right && *(int*)((nint)_Left + 4) == *(int*)((nint)_Right + 4);
    }

    internal static unsafe void ConstructSocketListenerVector(std.SocketListenerVector* p)
    {
        std.ProxyAllocator al;
        // The container base is built with a stack-temporary proxy allocator that wraps the
        // element allocator at +16.
        ConstructContainer((std._Container_base12*)p, WrapSocketListenerAllocator(&al, (std.SocketListenerAllocator*)((nint)p + 16)));
    }

    internal static unsafe void DestroySocketListenerVector(std.SocketListenerVector* p)
    {
        // Elements and storage are released before the container base is torn down.
        TidySocketListeners(p);
        std.ProxyAllocator al;
        DestroyContainer((std._Container_base12*)p, WrapSocketListenerAllocator(&al, (std.SocketListenerAllocator*)((nint)p + 16)));
    }

    internal static unsafe void ConstructTimerListenerVector(std.TimerListenerVector* p)
    {
        std.ProxyAllocator al;
        ConstructContainer((std._Container_base12*)p, WrapTimerListenerAllocator(&al, (std.TimerListenerAllocator*)((nint)p + 16)));
    }

    internal static unsafe void DestroyTimerListenerVector(std.TimerListenerVector* p)
    {
        TidyTimerListeners(p);
        std.ProxyAllocator al;
        DestroyContainer((std._Container_base12*)p, WrapTimerListenerAllocator(&al, (std.TimerListenerAllocator*)((nint)p + 16)));
    }

    internal static unsafe void ConstructPointerVector(std.PointerVector* p)
    {
        std.ProxyAllocator al;
        ConstructContainer((std._Container_base12*)p, WrapPointerAllocator(&al, (std.PointerAllocator*)((nint)p + 16)));
    }

    internal static unsafe void DestroyPointerVector(std.PointerVector* p)
    {
        TidyPointerVector(p);
        std.ProxyAllocator al;
        DestroyContainer((std._Container_base12*)p, WrapPointerAllocator(&al, (std.PointerAllocator*)((nint)p + 16)));
    }

    internal static unsafe void ConstructTimerQueue(std.TimerQueue* p)
    {
        std.ProxyAllocator al;
        ConstructContainer((std._Container_base12*)p, WrapTimerQueueAllocator(&al, (std.TimerQueueAllocator*)((nint)p + 16)));
    }

    internal static unsafe void DestroyTimerQueue(std.TimerQueue* p)
    {
        TidyTimerQueue(p);
        std.ProxyAllocator al;
        DestroyContainer((std._Container_base12*)p, WrapTimerQueueAllocator(&al, (std.TimerQueueAllocator*)((nint)p + 16)));
    }

    /// <summary>
    /// Implementation (52 bytes): +0 std.SocketListenerVector, +20 std.TimerListenerVector, +40 break flag,
    /// +44 / +48 read / write end of the pipe that wakes a waiting Run.
    /// </summary>
    internal static unsafe void ConstructMultiplexer(SocketReceiveMultiplexer* multiplexer)
    {
        // The Implementation is heap-allocated and its pointer is stored in the multiplexer's
        // first word. This must run before any Attach call or Run.
        SocketReceiveMultiplexer.Implementation* p = (SocketReceiveMultiplexer.Implementation*)@new((uint)sizeof(SocketReceiveMultiplexer.Implementation));
        ConstructSocketListenerVector((std.SocketListenerVector*)p);
        // The timer vector sits at +20, directly after the 20-byte socket vector.
        ConstructTimerListenerVector((std.TimerListenerVector*)((nint)p + 20));
        *(int*)((nint)p + 40) = 0;
        // pipe writes the read end to +44 and the write end to +48.
        pipe((int*)((nint)p + 44));
        *(SocketReceiveMultiplexer.Implementation**)multiplexer = p;
    }

    internal static unsafe void DestroyMultiplexer(SocketReceiveMultiplexer.Implementation* p)
    {
        DestroySocketListenerVector((std.SocketListenerVector*)p);
        DestroyTimerListenerVector((std.TimerListenerVector*)((nint)p + 20));
        // Both pipe ends are closed after the vectors are released.
        close(*(uint*)((nint)p + 44));
        close(*(uint*)((nint)p + 48));
    }

    internal static unsafe void AttachSocketListener(SocketReceiveMultiplexer.Implementation* p, UdpSocket* socket, PacketListener* listener)
    {
        // The pair is built on the stack and copied in by PushBackSocketListener, so nothing here
        // needs freeing.
        std.SocketListenerPair* pair = stackalloc std.SocketListenerPair[1];
        ConstructSocketListenerPair(pair, &listener, &socket);
        // Duplicates are appended rather than merged, and Run later limits such sockets to one
        // read per round.
        PushBackSocketListener((std.SocketListenerVector*)p, pair);
    }

    // Erase that pair: shift the tail down over it and destroy the last element.
    internal static unsafe void DetachSocketListener(SocketReceiveMultiplexer.Implementation* p, UdpSocket* socket, PacketListener* listener)
    {
        std.SocketListenerPair* pair = stackalloc std.SocketListenerPair[1];
        ConstructSocketListenerPair(pair, &listener, &socket);
        std.SocketListenerPair* last = *(std.SocketListenerPair**)((nint)p + 8);
        // Only the first pair equal in both listener and socket is removed, and no match leaves
        // the vector untouched. For example, detaching B from [A, B, C] copies C over B and moves
        // last back by one.
        std.SocketListenerPair* found = FindSocketListener(*(std.SocketListenerPair**)((nint)p + 4), last, pair);
        if (found != last)
        {
            // Iterators from the removed element to the end are invalidated before the tail
            // shifts.
            OrphanSocketListenerRange((std.SocketListenerVector*)p, found, last);
            std.SocketListenerPair* end = CopySocketListenerRange(found + 1, last, found);
            DestroySocketListenerRange((std.SocketListenerVector*)p, end, last);
            *(std.SocketListenerPair**)((nint)p + 8) = end;
        }
    }

    internal static unsafe void AttachPeriodicTimerListener(SocketReceiveMultiplexer.Implementation* p, int periodMilliseconds, TimerListener* listener)
    {
        // The first firing waits one full period. For example, a 5000 ms period first fires 5 s
        // after Run queues it.
        AttachPeriodicTimerListener(p, periodMilliseconds, periodMilliseconds, listener);
    }

    internal static unsafe void AttachPeriodicTimerListener(SocketReceiveMultiplexer.Implementation* p, int initialDelayMilliseconds, int periodMilliseconds, TimerListener* listener)
    {
        AttachedTimerListener* attached = stackalloc AttachedTimerListener[1];
        // The record is copied into the vector. Run reads the initial delay at +0 and carries the
        // period and listener into each queue entry.
        ConstructAttachedTimerListener(attached, initialDelayMilliseconds, periodMilliseconds, listener);
        PushBackTimerListener((std.TimerListenerVector*)((nint)p + 20), attached);
    }

    internal static unsafe void DetachPeriodicTimerListener(SocketReceiveMultiplexer.Implementation* p, TimerListener* listener)
    {
        std.TimerListenerVector* timers = (std.TimerListenerVector*)((nint)p + 20);
        AttachedTimerListener* last = *(AttachedTimerListener**)((nint)timers + 8);
        // Matching uses the listener alone, read at +8 of each record, so only its first
        // attachment is removed.
        AttachedTimerListener* found = FindTimerListener(timers, listener);
        if (found != last)
        {
            OrphanTimerListenerRange(timers, found, last);
            // Shifts the tail down over the removed record, as DetachSocketListener does.
            AttachedTimerListener* end = CopyTimerListenerRange(found + 1, last, found);
            DestroyTimerListenerRange(timers, end, last);
            *(AttachedTimerListener**)((nint)timers + 8) = end;
        }
    }

    // The first AttachedTimerListener of `listener`, or last.
    static unsafe AttachedTimerListener* FindTimerListener(std.TimerListenerVector* timers, TimerListener* listener)
    {
        AttachedTimerListener* it = *(AttachedTimerListener**)((nint)timers + 4);
        AttachedTimerListener* last = *(AttachedTimerListener**)((nint)timers + 8);
        // A linear scan, which Run repeats for every due timer.
        while (it != last && *(TimerListener**)((nint)it + 8) != listener)
            it++;
        return it;
    }

    // Move the queue's last entry back past every later-due one (equal times keep their order).
    static unsafe void OrderLastTimerQueueEntry(std.TimerQueue* queue)
    {
        std.TimerQueueEntry* first = *(std.TimerQueueEntry**)((nint)queue + 4);
        long* e = (long*)(*(std.TimerQueueEntry**)((nint)queue + 8) - 1);
        // Each entry is three longs (24 bytes), so e - 3 is the previous entry, and the swap is
        // done word by word. For example, due times [10, 30, 20] become [10, 20, 30] after one
        // swap.
        while (e != (long*)first && TimerQueueEntryLess((std.TimerQueueEntry*)e, (std.TimerQueueEntry*)(e - 3)))
        {
            for (int i = 0; i < 3; i++)
            {
                long t = e[i];
                e[i] = e[i - 3];
                e[i - 3] = t;
            }
            e -= 3;
        }
    }

    /// <summary>
    /// Run: waits (poll) on the sockets attached when Run starts and the break pipe, up to the first
    /// due timer; hands each ready socket's packet to its pair's listener while the pair is still
    /// attached; fires each due timer still attached and queues it one period later. A Break stops
    /// it after the current call.
    /// </summary>
    internal static unsafe void Run(SocketReceiveMultiplexer.Implementation* p)
    {
        *(int*)((nint)p + 40) = 0;
        // The break flag has just been cleared, so a Break issued before Run began has no effect,
        // and only breaks during this run count.
        std.SocketListenerVector* sockets = (std.SocketListenerVector*)p;
        std.TimerListenerVector* timers = (std.TimerListenerVector*)((nint)p + 20);
        std.TimerQueue* queue = stackalloc std.TimerQueue[1];
        std.PointerVector* handles = stackalloc std.PointerVector[1];
        std.TimerQueueEntry* entry = stackalloc std.TimerQueueEntry[1];
        IpEndpointName* remote = stackalloc IpEndpointName[1];
        const int bufferSize = 65536;
        // The socket count is fixed here, so pairs attached after Run starts are never polled. The
        // extra slot in n = count + 1 holds the wake pipe.
        uint count = SocketListenerCount(sockets);
        uint n = count + 1;
        ConstructTimerQueue(queue);
        ConstructPointerVector(handles);
        // One 64 KiB buffer is reused for every receive, so a listener's data pointer is
        // overwritten by the next packet and freed when Run ends.
        sbyte* data = (sbyte*)@new(bufferSize);
        std.SocketListenerPair* pairs = (std.SocketListenerPair*)@new(count * 8);
        byte* fds = (byte*)@new(n * 8);
        try
        {
            // Each attached timer is queued at now plus its initial delay, and the queue is kept
            // sorted after every push. Timers attached after this point are never queued.
            double now = GetCurrentTimeMilliseconds(p);
            for (AttachedTimerListener* t = *(AttachedTimerListener**)((nint)timers + 4); t != *(AttachedTimerListener**)((nint)timers + 8); t++)
            {
                double due = now + *(int*)t;
                ConstructTimerQueueEntry(entry, &due, t);
                PushBackTimerQueueEntry(queue, entry);
                OrderLastTimerQueueEntry(queue);
            }

            // The snapshot lets Run keep indexing pairs by slot while listeners detach pairs from
            // the live vector.
            CopySocketListenerRange(*(std.SocketListenerPair**)((nint)p + 4), *(std.SocketListenerPair**)((nint)p + 8), pairs);
            void* none = null;
            // handles is sized to n and filled with nulls before the real values are written.
            BuyPointerVector(handles, n);
            void** h = *(void***)((nint)handles + 4);
            *(void***)((nint)handles + 8) = FillPointerVector(handles, h, n, &none);
            for (uint i = 0; i < count; i++)
            {
                UdpSocket* socket = *(UdpSocket**)((nint)(pairs + i) + 4);
                // Each handle is later read as a pointer to an int descriptor, which is why the
                // pipe slot stores the address of the read end at +44 rather than its value.
                h[i] = SocketHandle(*(UdpSocket.Implementation**)((nint)socket + 4));
            }
            h[count] = (void*)((nint)p + 44);
            // pollfd: +0 fd, +4 events (POLLIN 1), +6 revents.
            for (uint i = 0; i < n; i++)
            {
                *(int*)(fds + i * 8) = *(int*)h[i];
                *(short*)(fds + i * 8 + 4) = 1;
            }

            while (*(int*)((nint)p + 40) == 0)
            {
                int timeout = -1;
                if (!IsTimerQueueEmpty(queue))
                {
                    // The timeout is the earliest due time minus now, truncated to whole
                    // milliseconds and clamped at 0. For example, due 1500.7 with now 1000.2 gives
                    // 500. With no timers it stays -1, and poll waits indefinitely.
                    double wait = *(double*)*(std.TimerQueueEntry**)((nint)queue + 4) - GetCurrentTimeMilliseconds(p);
                    timeout = wait > 0 ? (int)wait : 0;
                }
                if (poll(fds, n, timeout) < 0)
                {
                    // Error 4 is EINTR, meaning a signal such as SIGINT interrupted poll, so the
                    // loop re-checks the break flag before waiting again.
                    if (Marshal.GetLastWin32Error() == 4)
                        continue;
                    throw new SEHException("poll failed");
                }
                // Draining up to 64 wake bytes stops the pipe from reporting readable on later
                // polls.
                if ((*(short*)(fds + count * 8 + 6) & 1) != 0)
                    read(*(int*)((nint)p + 44), data, 64);

                // Dispatch stops as soon as a listener breaks the run.
                for (uint i = 0; i < count && *(int*)((nint)p + 40) == 0; i++)
                {
                    // Readable, or an error (POLLERR 8) that only a read clears, or closed (POLLNVAL 0x20).
                    if ((*(short*)(fds + i * 8 + 6) & 0x29) == 0)
                        continue;
                    std.SocketListenerPair* pair = pairs + i;
                    // last is reread on each pass because an earlier callback may have detached
                    // pairs.
                    std.SocketListenerPair* last = *(std.SocketListenerPair**)((nint)p + 8);
                    // A detached pair's socket is waited on no more: its packets stay in it.
                    if (FindSocketListener(*(std.SocketListenerPair**)((nint)p + 4), last, pair) == last)
                    {
                        *(int*)(fds + i * 8) = -1;
                        continue;
                    }
                    // One read a round from a socket attached more than once: a second would block.
                    for (uint j = i + 1; j < count; j++)
                        if (*(int*)(fds + j * 8) == *(int*)(fds + i * 8))
                            *(short*)(fds + j * 8 + 6) = 0;
                    // ReceiveFrom fills remote with the sender's endpoint. A size of 0 or less
                    // dispatches nothing.
                    int size = ReceiveFrom(*(UdpSocket**)((nint)pair + 4), remote, data, bufferSize);
                    if (size > 0)
                    {
                        PacketListener* listener = *(PacketListener**)pair;
                        // Slot 0 of the listener's vtable, reached through the object's first
                        // word, is called directly.
                        var processPacket = (delegate*<PacketListener*, sbyte*, int, IpEndpointName*, void>)**(nint**)listener;
                        processPacket(listener, data, size, remote);
                    }
                }

                // At most one firing per queued entry a round, so a zero period cannot spin here.
                now = GetCurrentTimeMilliseconds(p);
                // Because the queue is sorted, the first entry that is not yet due ends the loop.
                for (uint k = TimerQueueCount(queue); k > 0 && *(int*)((nint)p + 40) == 0; k--)
                {
                    std.TimerQueueEntry* first = *(std.TimerQueueEntry**)((nint)queue + 4);
                    std.TimerQueueEntry* last = *(std.TimerQueueEntry**)((nint)queue + 8);
                    if (*(double*)first > now)
                        break;
                    // The front entry is copied out and the remaining entries are shifted down by
                    // one 24-byte entry, which pops the front.
                    CopyTimerQueueEntry(entry, first);
                    OrphanTimerQueueRange(queue, first, last);
                    memmove(first, first + 1, (uint)((last - first - 1) * 24));
                    *(std.TimerQueueEntry**)((nint)queue + 8) = last - 1;
                    TimerListener* listener = *(TimerListener**)((nint)entry + 16);
                    // A timer detached since Run began is dropped, because its entry is not
                    // requeued.
                    if (FindTimerListener(timers, listener) == *(AttachedTimerListener**)((nint)timers + 8))
                        continue;
                    var timerExpired = (delegate*<TimerListener*, void>)**(nint**)listener;
                    timerExpired(listener);
                    *(double*)entry = *(double*)entry + *(int*)((nint)entry + 12);
                    PushBackTimerQueueEntry(queue, entry);
                    OrderLastTimerQueueEntry(queue);
                }
            }
        }
        finally
        {
            // Cleanup runs both after a break and after any exception from poll or a listener, and
            // the attached vectors are left as they were.
            DestroyTimerQueue(queue);
            DestroyPointerVector(handles);
            delete(data);
            delete(pairs);
            delete(fds);
        }
    }

    /// <summary>
    /// Sets the flag without waking poll. Called from inside a listener, it makes Run stop once
    /// that callback returns.
    /// </summary>
    internal static unsafe void Break(SocketReceiveMultiplexer.Implementation* p)
    {
        *(int*)((nint)p + 40) = 1;
    }

    internal static unsafe void AsynchronousBreak(SocketReceiveMultiplexer.Implementation* p)
    {
        *(int*)((nint)p + 40) = 1;
        byte b = 0;
        // The byte written to the write end at +48 makes the pipe slot readable, so a blocked poll
        // returns and the loop sees the flag.
        write(*(int*)((nint)p + 48), &b, 1);
    }

    internal static unsafe void RunUntilSigInt(SocketReceiveMultiplexer* multiplexer)
    {
        // The SIGINT handler works on this static instance, which is cleared in finally.
        multiplexerInstanceToAbortWithSigInt_ = multiplexer;
        // Signal 2 is SIGINT. The handler comes from the static readonly delegate, so the function
        // pointer stays valid while the signal can fire.
        signal(2, Marshal.GetFunctionPointerForDelegate(interruptSignalHandler));
        try
        {
            Run(multiplexer);
        }
        finally
        {
            // 0 is SIG_DFL, which restores default SIGINT handling whether Run returns or throws.
            signal(2, 0);
            multiplexerInstanceToAbortWithSigInt_ = null;
        }
    }
}
