/*
 * Provides the container plumbing behind a socket receive multiplexer: growable arrays of
 * socket/listener pairs, attached timer listeners, timed queue entries and raw pointers, plus
 * checked iterators over them. It also has thin wrappers that forward multiplexer calls to the
 * implementation object whose pointer sits at offset 0 of each multiplexer. Each array is read
 * through raw offsets: the container base at 0 (used to orphan iterators), the first, last and end
 * element pointers at 4, 8 and 12, and the allocator at 16, so count is last minus first and
 * capacity is end minus first. Appending a pair, listener or queue entry reserves room, orphans
 * iterators at the end slot, constructs the element there and then advances last. Tidying reverses
 * this and leaves all three pointers null.
 */
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    /// <summary>
    /// Orders two queue entries by the double stored at offset 0 of each entry, the same slot
    /// CopyTimerQueueEntry reads as the time value. The order is strict: entries with equal values
    /// compare false both ways, so equal times are not considered ordered.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TimerQueueEntryLess(std.TimerQueueEntry* lhs, std.TimerQueueEntry* rhs)
    {
        return *(double*)lhs < *(double*)rhs;
    }
    /// <summary>
    /// Runs as a signal handler, so it only reaches the multiplexer through the static field
    /// multiplexerInstanceToAbortWithSigInt_ rather than through an argument. The asynchronous
    /// break variant is used here instead of Break because the handler is entered from outside the
    /// multiplexer's own loop.
    /// </summary>
    internal static unsafe void InterruptSignalHandler(int signalNumber)
    {
        AsynchronousBreak(multiplexerInstanceToAbortWithSigInt_);
        // The handler is changed only after the break has been requested, so the pending break is
        // in place before any later signal can be handled differently.
        signal(2, 0);
    }
    /// <summary>
    /// Reads the Windows multimedia timer, which counts milliseconds as an unsigned 32-bit value,
    /// and widens it to double so it can be compared directly with the double stored at the front
    /// of each timer queue entry. The implementation argument is not read.
    /// </summary>
    internal static unsafe double GetCurrentTimeMilliseconds(SocketReceiveMultiplexer.Implementation* implementation)
    {
        double milliseconds = timeGetTime();
        return milliseconds;
    }
    /// <summary>
    /// Iterator teardown runs as a chain: the mutable iterator is treated as its const form, the
    /// const form as its base, and only the base releases its registration with the container.
    /// DestroyTimerListenerIterator and DestroyTimerQueueIterator below follow the same chain for
    /// their element types.
    /// </summary>
    internal static unsafe void DestroySocketIterator(std.SocketListenerIterator* iterator)
    {
        DestroySocketConstIterator((std.SocketListenerConstIterator*)iterator);
    }
    internal static unsafe void DestroySocketConstIterator(std.SocketListenerConstIterator* iterator)
    {
        DestroySocketIteratorBase((std.SocketListenerIteratorBase*)iterator);
    }
    internal static unsafe void DestroyTimerListenerIterator(std.TimerListenerIterator* iterator)
    {
        DestroyTimerListenerConstIterator((std.TimerListenerConstIterator*)iterator);
    }
    internal static unsafe void DestroyTimerListenerConstIterator(std.TimerListenerConstIterator* iterator)
    {
        DestroyTimerListenerIteratorBase((std.TimerListenerIteratorBase*)iterator);
    }
    internal static unsafe void DestroyTimerQueueIterator(std.TimerQueueIterator* iterator)
    {
        DestroyTimerQueueConstIterator((std.TimerQueueConstIterator*)iterator);
    }
    /// <summary>
    /// Copy-assignment of a mutable iterator is done by copy-constructing the const iterator in
    /// place over the destination, then returning the destination so calls can be chained.
    /// </summary>
    internal static unsafe std.SocketListenerIterator* AssignSocketIterator(std.SocketListenerIterator* iterator, std.SocketListenerIterator* source)
    {
        ConstructSocketConstIterator((std.SocketListenerConstIterator*)iterator, (std.SocketListenerConstIterator*)source);
        return iterator;
    }
    /// <summary>
    /// Assigning an iterator base hands both bases to SetIteratorBase, which links the destination
    /// to the same container registration as the source. The timer listener and timer queue
    /// variants below do the same for their types.
    /// </summary>
    internal static unsafe std.SocketListenerIteratorBase* AssignSocketIteratorBase(std.SocketListenerIteratorBase* iterator, std.SocketListenerIteratorBase* source)
    {
        SetIteratorBase((std._Iterator_base12*)iterator, (std._Iterator_base12*)source);
        return iterator;
    }
    internal static unsafe void DestroySocketIteratorBase(std.SocketListenerIteratorBase* iterator)
    {
        ReleaseIteratorBase((std._Iterator_base12*)iterator);
    }
    internal static unsafe std.TimerListenerIteratorBase* AssignTimerListenerIteratorBase(std.TimerListenerIteratorBase* iterator, std.TimerListenerIteratorBase* source)
    {
        SetIteratorBase((std._Iterator_base12*)iterator, (std._Iterator_base12*)source);
        return iterator;
    }
    internal static unsafe void DestroyTimerListenerIteratorBase(std.TimerListenerIteratorBase* iterator)
    {
        ReleaseIteratorBase((std._Iterator_base12*)iterator);
    }
    internal static unsafe void DestroyTimerQueueConstIterator(std.TimerQueueConstIterator* iterator)
    {
        DestroyTimerQueueIteratorBase((std.TimerQueueIteratorBase*)iterator);
    }
    internal static unsafe std.TimerQueueIterator* AssignTimerQueueIterator(std.TimerQueueIterator* iterator, std.TimerQueueIterator* source)
    {
        ConstructTimerQueueConstIterator((std.TimerQueueConstIterator*)iterator, (std.TimerQueueConstIterator*)source);
        return iterator;
    }
    internal static unsafe void DestroyTimerQueueIteratorBase(std.TimerQueueIteratorBase* iterator)
    {
        ReleaseIteratorBase((std._Iterator_base12*)iterator);
    }
    internal static unsafe std.TimerQueueIteratorBase* AssignTimerQueueIteratorBase(std.TimerQueueIteratorBase* iterator, std.TimerQueueIteratorBase* source)
    {
        SetIteratorBase((std._Iterator_base12*)iterator, (std._Iterator_base12*)source);
        return iterator;
    }
    /// <summary>
    /// The multiplexer holds only a pointer to its implementation at offset 0. When that pointer is
    /// null nothing is freed. Otherwise DeleteImplementation is called with flag bit 0 set, so the
    /// implementation is both torn down and released.
    /// </summary>
    internal static unsafe void DestroyMultiplexer(SocketReceiveMultiplexer* multiplexer)
    {
        SocketReceiveMultiplexer.Implementation* implementation = *(SocketReceiveMultiplexer.Implementation**)multiplexer;
        if (implementation != null)
        {
            DeleteImplementation(implementation, 1u);
        }
    }
    /// <summary>
    /// Runs the implementation's own teardown overload first, then releases its memory only when
    /// bit 0 of flags is set. With flags 0 the object is destroyed in place and its storage is left
    /// to the caller. The same pointer is returned in both cases.
    /// </summary>
    internal static unsafe void* DeleteImplementation(SocketReceiveMultiplexer.Implementation* implementation, uint flags)
    {
        DestroyMultiplexer(implementation);
        if ((flags & 1u) != 0u)
        {
            delete((void*)implementation);
        }
        void* result = (void*)implementation;
        return result;
    }
    /// <summary>
    /// Each public multiplexer operation from here to AsynchronousBreak reads the implementation
    /// pointer at offset 0 and passes the call on unchanged. The work is done by the overloads that
    /// take the implementation, so a multiplexer whose implementation pointer is null cannot be
    /// used with them.
    /// </summary>
    internal static unsafe void AttachSocketListener(SocketReceiveMultiplexer* multiplexer, UdpSocket* socket, PacketListener* listener)
    {
        AttachSocketListener(*(SocketReceiveMultiplexer.Implementation**)multiplexer, socket, listener);
    }
    internal static unsafe void DetachSocketListener(SocketReceiveMultiplexer* multiplexer, UdpSocket* socket, PacketListener* listener)
    {
        DetachSocketListener(*(SocketReceiveMultiplexer.Implementation**)multiplexer, socket, listener);
    }
    internal static unsafe void AttachPeriodicTimerListener(SocketReceiveMultiplexer* multiplexer, int periodMilliseconds, TimerListener* listener)
    {
        AttachPeriodicTimerListener(*(SocketReceiveMultiplexer.Implementation**)multiplexer, periodMilliseconds, listener);
    }
    /// <summary>
    /// This overload adds an initial delay before the first firing; the two-argument form above
    /// takes only the period.
    /// </summary>
    internal static unsafe void AttachPeriodicTimerListener(SocketReceiveMultiplexer* multiplexer, int initialDelayMilliseconds, int periodMilliseconds, TimerListener* listener)
    {
        AttachPeriodicTimerListener(*(SocketReceiveMultiplexer.Implementation**)multiplexer, initialDelayMilliseconds, periodMilliseconds, listener);
    }
    internal static unsafe void DetachPeriodicTimerListener(SocketReceiveMultiplexer* multiplexer, TimerListener* listener)
    {
        DetachPeriodicTimerListener(*(SocketReceiveMultiplexer.Implementation**)multiplexer, listener);
    }
    internal static unsafe void Run(SocketReceiveMultiplexer* multiplexer)
    {
        Run(*(SocketReceiveMultiplexer.Implementation**)multiplexer);
    }
    internal static unsafe void Break(SocketReceiveMultiplexer* multiplexer)
    {
        Break(*(SocketReceiveMultiplexer.Implementation**)multiplexer);
    }
    internal static unsafe void AsynchronousBreak(SocketReceiveMultiplexer* multiplexer)
    {
        AsynchronousBreak(*(SocketReceiveMultiplexer.Implementation**)multiplexer);
    }
    /// <summary>
    /// Appends a copy of _Val at the end of the socket listener array. The first branch covers a
    /// value that already lives inside the array. Its position is saved as an index before
    /// reserving, because ReserveSocketListeners may move the whole block and leave _Val dangling.
    /// The element is then read back from the new block as *first + index. For example, with 8-byte
    /// pairs, first at 0x1000 and _Val at 0x1010, the index is 2.
    /// </summary>
    internal static unsafe void PushBackSocketListener(std.SocketListenerVector* vector, std.SocketListenerPair* _Val)
    {
        std.SocketListenerPair** first = (std.SocketListenerPair**)((nint)vector + 4);
        std.SocketListenerPair** last = (std.SocketListenerPair**)((nint)vector + 8);
        std.SocketListenerPair** end = (std.SocketListenerPair**)((nint)vector + 12);
        std.SocketListenerAllocator* allocator = (std.SocketListenerAllocator*)((nint)vector + 16);
        if (IsInsideSocketListeners(vector, AddressOfSocketListener(_Val)))
        {
            uint index = (uint)(AddressOfSocketListener(_Val) - *first);
            // Storage is grown only when the array is full, meaning last has reached end. Asking
            // for one more slot lets GrowSocketListenerCapacity choose the actual new size.
            if (*last == *end)
            {
                ReserveSocketListeners(vector, 1u);
            }
            // Orphaning the empty range at last invalidates any checked iterator that points at
            // the end position, since that slot is about to hold an element.
            OrphanSocketListenerRange(vector, *last, *last);
            ConstructSocketListener(allocator, *last, ForwardSocketListener(*first + index));
            *last = *last + 1;
        }
        else
        {
            // A value from outside the array cannot be moved by reallocation, so it is copied
            // straight from _Val.
            if (*last == *end)
            {
                ReserveSocketListeners(vector, 1u);
            }
            OrphanSocketListenerRange(vector, *last, *last);
            ConstructSocketListener(allocator, *last, ForwardSocketListener(_Val));
            *last = *last + 1;
        }
    }
    /// <summary>
    /// Pointer subtraction gives elements, not bytes: with 8-byte pairs and pointers 0x1000 and
    /// 0x1018 the count is 3. An empty or never-allocated array gives 0.
    /// </summary>
    internal static unsafe uint SocketListenerCount(std.SocketListenerVector* vector)
    {
        uint count = (uint)(*(std.SocketListenerPair**)((nint)vector + 8) - *(std.SocketListenerPair**)((nint)vector + 4));
        return count;
    }
    /// <summary>
    /// Same append logic as PushBackSocketListener, applied to attached timer listeners. The index
    /// is saved before ReserveTimerListeners may move the block, and the element is re-read from
    /// the new block when _Val came from inside the array.
    /// </summary>
    internal static unsafe void PushBackTimerListener(std.TimerListenerVector* vector, AttachedTimerListener* _Val)
    {
        AttachedTimerListener** first = (AttachedTimerListener**)((nint)vector + 4);
        AttachedTimerListener** last = (AttachedTimerListener**)((nint)vector + 8);
        AttachedTimerListener** end = (AttachedTimerListener**)((nint)vector + 12);
        std.TimerListenerAllocator* allocator = (std.TimerListenerAllocator*)((nint)vector + 16);
        if (IsInsideTimerListeners(vector, AddressOfTimerListener(_Val)))
        {
            uint index = (uint)(AddressOfTimerListener(_Val) - *first);
            if (*last == *end)
            {
                ReserveTimerListeners(vector, 1u);
            }
            OrphanTimerListenerRange(vector, *last, *last);
            ConstructTimerListener(allocator, *last, ForwardTimerListener(*first + index));
            *last = *last + 1;
        }
        else
        {
            if (*last == *end)
            {
                ReserveTimerListeners(vector, 1u);
            }
            OrphanTimerListenerRange(vector, *last, *last);
            ConstructTimerListener(allocator, *last, ForwardTimerListener(_Val));
            *last = *last + 1;
        }
    }
    /// <summary>
    /// Dereferencing returns the element pointer held by the iterator; it goes through
    /// SocketIteratorPointer, which reads it through the const iterator.
    /// </summary>
    internal static unsafe std.SocketListenerPair* DereferenceSocketIterator(std.SocketListenerIterator* iterator)
    {
        std.SocketListenerPair* element = SocketIteratorPointer(iterator);
        return element;
    }
    /// <summary>
    /// Pre-increment: the const iterator advances in place and the same iterator is returned, not a
    /// copy.
    /// </summary>
    internal static unsafe std.SocketListenerIterator* IncrementSocketIterator(std.SocketListenerIterator* iterator)
    {
        IncrementSocketConstIterator((std.SocketListenerConstIterator*)iterator);
        std.SocketListenerIterator* result = iterator;
        return result;
    }
    /// <summary>
    /// The compatibility check runs before the comparison. The comparison itself looks only at the
    /// element pointer each iterator holds at offset 8, so two iterators at the same slot are
    /// equal.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SocketIteratorsEqual(std.SocketListenerConstIterator* iterator, std.SocketListenerConstIterator* _Right)
    {
        CheckSocketIteratorsCompatible(iterator, _Right);
        return *(void**)((nint)iterator + 8) == *(void**)((nint)_Right + 8);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SocketIteratorsDiffer(std.SocketListenerConstIterator* iterator, std.SocketListenerConstIterator* _Right)
    {
        return !SocketIteratorsEqual(iterator, _Right);
    }
    /// <summary>
    /// Reads the element pointer through the const form of the iterator, as with socket iterators.
    /// </summary>
    internal static unsafe AttachedTimerListener* TimerListenerIteratorPointer(std.TimerListenerIterator* iterator)
    {
        AttachedTimerListener* element = TimerListenerConstIteratorPointer((std.TimerListenerConstIterator*)iterator);
        return element;
    }
    internal static unsafe AttachedTimerListener* DereferenceTimerListenerIterator(std.TimerListenerIterator* iterator)
    {
        AttachedTimerListener* element = TimerListenerIteratorPointer(iterator);
        return element;
    }
    internal static unsafe std.TimerListenerIterator* IncrementTimerListenerIterator(std.TimerListenerIterator* iterator)
    {
        IncrementTimerListenerConstIterator((std.TimerListenerConstIterator*)iterator);
        std.TimerListenerIterator* result = iterator;
        return result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TimerListenerIteratorsDiffer(std.TimerListenerConstIterator* iterator, std.TimerListenerConstIterator* _Right)
    {
        return !TimerListenerIteratorsEqual(iterator, _Right);
    }
    /// <summary>
    /// Same append logic as PushBackSocketListener, applied to timer queue entries. An entry from
    /// inside the queue is re-read by index after ReserveTimerQueue, because reserving may move the
    /// block.
    /// </summary>
    internal static unsafe void PushBackTimerQueueEntry(std.TimerQueue* vector, std.TimerQueueEntry* _Val)
    {
        std.TimerQueueEntry** first = (std.TimerQueueEntry**)((nint)vector + 4);
        std.TimerQueueEntry** last = (std.TimerQueueEntry**)((nint)vector + 8);
        std.TimerQueueEntry** end = (std.TimerQueueEntry**)((nint)vector + 12);
        std.TimerQueueAllocator* allocator = (std.TimerQueueAllocator*)((nint)vector + 16);
        if (IsInsideTimerQueue(vector, AddressOfTimerQueueEntry(_Val)))
        {
            uint index = (uint)(AddressOfTimerQueueEntry(_Val) - *first);
            if (*last == *end)
            {
                ReserveTimerQueue(vector, 1u);
            }
            OrphanTimerQueueRange(vector, *last, *last);
            ConstructTimerQueueEntryAt(allocator, *last, ForwardTimerQueueEntry(*first + index));
            *last = *last + 1;
        }
        else
        {
            if (*last == *end)
            {
                ReserveTimerQueue(vector, 1u);
            }
            OrphanTimerQueueRange(vector, *last, *last);
            ConstructTimerQueueEntryAt(allocator, *last, ForwardTimerQueueEntry(_Val));
            *last = *last + 1;
        }
    }
    /// <summary>
    /// Empty means first equals last. This also holds for a queue that never allocated, where both
    /// pointers are null.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsTimerQueueEmpty(std.TimerQueue* vector)
    {
        return *(std.TimerQueueEntry**)((nint)vector + 4) == *(std.TimerQueueEntry**)((nint)vector + 8);
    }
    internal static unsafe std.TimerQueueEntry* DereferenceTimerQueueIterator(std.TimerQueueIterator* iterator)
    {
        std.TimerQueueEntry* element = TimerQueueIteratorPointer(iterator);
        return element;
    }
    internal static unsafe std.TimerQueueIterator* IncrementTimerQueueIterator(std.TimerQueueIterator* iterator)
    {
        IncrementTimerQueueConstIterator((std.TimerQueueConstIterator*)iterator);
        std.TimerQueueIterator* result = iterator;
        return result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TimerQueueIteratorsDiffer(std.TimerQueueConstIterator* iterator, std.TimerQueueConstIterator* _Right)
    {
        return !TimerQueueIteratorsEqual(iterator, _Right);
    }
    /// <summary>
    /// Destroys the elements in [_First, _Last) with the array's allocator, found at offset 16. The
    /// storage itself is not freed.
    /// </summary>
    internal static unsafe void DestroySocketListenerRange(std.SocketListenerVector* vector, std.SocketListenerPair* _First, std.SocketListenerPair* _Last)
    {
        DestroySocketListenerElements(_First, _Last, (std.SocketListenerAllocator*)((nint)vector + 16));
    }
    /// <summary>
    /// True only when first &lt;= _Ptr &lt; last. This is what PushBackSocketListener uses to
    /// detect a value that would move with the array. An empty array has first equal to last, so
    /// the result is always false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsInsideSocketListeners(std.SocketListenerVector* vector, std.SocketListenerPair* _Ptr)
    {
        std.SocketListenerPair* first = *(std.SocketListenerPair**)((nint)vector + 4);
        std.SocketListenerPair* last = *(std.SocketListenerPair**)((nint)vector + 8);
        return !(_Ptr >= last) && !(first > _Ptr);
    }
    /// <summary>
    /// Makes room for _Count more elements. The test is written as max - _Count &lt; size instead
    /// of size + _Count &gt; max so that the sum is never formed when it could pass the limit. For
    /// example, with max 100, _Count 1 and size 100 it gives 99 &lt; 100 and throws. When the limit
    /// allows, the block is reallocated only if the new size exceeds the current capacity.
    /// </summary>
    internal static unsafe void ReserveSocketListeners(std.SocketListenerVector* vector, uint _Count)
    {
        uint size = SocketListenerCount(vector);
        if (SocketListenerMaxSize(vector) - _Count < size)
        {
            ThrowSocketListenersTooLong(vector);
        }
        else
        {
            size = size + _Count;
            if (size > SocketListenerCapacity(vector))
            {
                ReallocateSocketListeners(vector, GrowSocketListenerCapacity(vector, size));
            }
        }
    }
    /// <summary>
    /// Returns the array to its empty state. When storage exists, iterators are orphaned first so
    /// none points into freed memory, then the elements are destroyed, and the block is released
    /// with its full capacity, end minus first. The three pointers are nulled in every case, so
    /// tidying twice does no harm.
    /// </summary>
    internal static unsafe void TidySocketListeners(std.SocketListenerVector* vector)
    {
        std.SocketListenerPair** first = (std.SocketListenerPair**)((nint)vector + 4);
        std.SocketListenerPair** last = (std.SocketListenerPair**)((nint)vector + 8);
        std.SocketListenerPair** end = (std.SocketListenerPair**)((nint)vector + 12);
        if (*first != null)
        {
            OrphanAll((std._Container_base12*)vector);
            DestroySocketListenerRange(vector, *first, *last);
            DeallocateSocketListeners((std.SocketListenerAllocator*)((nint)vector + 16), *first, (uint)(*end - *first));
        }
        *first = null;
        *last = null;
        *end = null;
    }
    /// <summary>
    /// The allocator holds no data, so there is nothing to construct or copy. These functions
    /// return the destination so calls can be chained; the timer listener, pointer and timer queue
    /// allocators below work the same way.
    /// </summary>
    internal static unsafe std.SocketListenerAllocator* ConstructSocketListenerAllocator(std.SocketListenerAllocator* allocator)
    {
        return allocator;
    }
    internal static unsafe std.SocketListenerAllocator* CopySocketListenerAllocator(std.SocketListenerAllocator* allocator, std.SocketListenerAllocator* source)
    {
        return allocator;
    }
    /// <summary>
    /// Destroys [_First, _Last) with the allocator at offset 16, as DestroySocketListenerRange does
    /// for pairs.
    /// </summary>
    internal static unsafe void DestroyTimerListenerRange(std.TimerListenerVector* vector, AttachedTimerListener* _First, AttachedTimerListener* _Last)
    {
        DestroyTimerListenerElements(_First, _Last, (std.TimerListenerAllocator*)((nint)vector + 16));
    }
    /// <summary>
    /// Same half-open bounds test as IsInsideSocketListeners, used to detect a timer listener that
    /// lives in the array's own block.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsInsideTimerListeners(std.TimerListenerVector* vector, AttachedTimerListener* _Ptr)
    {
        AttachedTimerListener* first = *(AttachedTimerListener**)((nint)vector + 4);
        AttachedTimerListener* last = *(AttachedTimerListener**)((nint)vector + 8);
        return !(_Ptr >= last) && !(first > _Ptr);
    }
    /// <summary>
    /// Same overflow-safe reserve as ReserveSocketListeners, bounded by TimerListenerMaxSize.
    /// </summary>
    internal static unsafe void ReserveTimerListeners(std.TimerListenerVector* vector, uint _Count)
    {
        uint size = TimerListenerCount(vector);
        if (TimerListenerMaxSize(vector) - _Count < size)
        {
            ThrowTimerListenersTooLong(vector);
        }
        else
        {
            size = size + _Count;
            if (size > TimerListenerCapacity(vector))
            {
                ReallocateTimerListeners(vector, GrowTimerListenerCapacity(vector, size));
            }
        }
    }
    /// <summary>
    /// Same teardown order as TidySocketListeners: orphan iterators, destroy, deallocate by
    /// capacity, then null first, last and end.
    /// </summary>
    internal static unsafe void TidyTimerListeners(std.TimerListenerVector* vector)
    {
        AttachedTimerListener** first = (AttachedTimerListener**)((nint)vector + 4);
        AttachedTimerListener** last = (AttachedTimerListener**)((nint)vector + 8);
        AttachedTimerListener** end = (AttachedTimerListener**)((nint)vector + 12);
        if (*first != null)
        {
            OrphanAll((std._Container_base12*)vector);
            DestroyTimerListenerRange(vector, *first, *last);
            DeallocateTimerListeners((std.TimerListenerAllocator*)((nint)vector + 16), *first, (uint)(*end - *first));
        }
        *first = null;
        *last = null;
        *end = null;
    }
    internal static unsafe std.TimerListenerAllocator* ConstructTimerListenerAllocator(std.TimerListenerAllocator* allocator)
    {
        return allocator;
    }
    internal static unsafe std.TimerListenerAllocator* CopyTimerListenerAllocator(std.TimerListenerAllocator* allocator, std.TimerListenerAllocator* source)
    {
        return allocator;
    }
    /// <summary>
    /// Builds a mutable iterator by constructing its const form over element _Parg. The iterator is
    /// registered with the container passed in _Pvector, which the compatibility checks later
    /// compare.
    /// </summary>
    internal static unsafe std.SocketListenerIterator* ConstructSocketIterator(std.SocketListenerIterator* iterator, std.SocketListenerPair* _Parg, std._Container_base12* _Pvector)
    {
        ConstructSocketConstIterator((std.SocketListenerConstIterator*)iterator, _Parg, _Pvector);
        return iterator;
    }
    internal static unsafe std.SocketListenerPair* SocketIteratorPointer(std.SocketListenerIterator* iterator)
    {
        std.SocketListenerPair* element = SocketConstIteratorPointer((std.SocketListenerConstIterator*)iterator);
        return element;
    }
    internal static unsafe std.TimerListenerIterator* ConstructTimerListenerIterator(std.TimerListenerIterator* iterator, AttachedTimerListener* _Parg, std._Container_base12* _Pvector)
    {
        ConstructTimerListenerConstIterator((std.TimerListenerConstIterator*)iterator, _Parg, _Pvector);
        return iterator;
    }
    /// <summary>
    /// Checks compatibility first, then compares the element pointers at offset 8, as in
    /// SocketIteratorsEqual.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TimerListenerIteratorsEqual(std.TimerListenerConstIterator* iterator, std.TimerListenerConstIterator* _Right)
    {
        CheckTimerListenerIteratorsCompatible(iterator, _Right);
        return *(void**)((nint)iterator + 8) == *(void**)((nint)_Right + 8);
    }
    /// <summary>
    /// Element count of the pointer array; each element is one pointer, so the byte distance is
    /// divided by the pointer size.
    /// </summary>
    internal static unsafe uint PointerVectorCount(std.PointerVector* vector)
    {
        uint count = (uint)(*(void***)((nint)vector + 8) - *(void***)((nint)vector + 4));
        return count;
    }
    /// <summary>
    /// Same teardown order as the other tidy methods, applied to the array of raw pointers.
    /// </summary>
    internal static unsafe void TidyPointerVector(std.PointerVector* vector)
    {
        void*** first = (void***)((nint)vector + 4);
        void*** last = (void***)((nint)vector + 8);
        void*** end = (void***)((nint)vector + 12);
        if (*first != null)
        {
            OrphanAll((std._Container_base12*)vector);
            DestroyPointerVectorRange(vector, *first, *last);
            DeallocatePointers((std.PointerAllocator*)((nint)vector + 16), *first, (uint)(*end - *first));
        }
        *first = null;
        *last = null;
        *end = null;
    }
    internal static unsafe std.PointerAllocator* ConstructPointerAllocator(std.PointerAllocator* allocator)
    {
        return allocator;
    }
    internal static unsafe std.PointerAllocator* CopyPointerAllocator(std.PointerAllocator* allocator, std.PointerAllocator* source)
    {
        return allocator;
    }
    /// <summary>
    /// Same half-open bounds test as IsInsideSocketListeners, used for queue entries.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsInsideTimerQueue(std.TimerQueue* vector, std.TimerQueueEntry* _Ptr)
    {
        std.TimerQueueEntry* first = *(std.TimerQueueEntry**)((nint)vector + 4);
        std.TimerQueueEntry* last = *(std.TimerQueueEntry**)((nint)vector + 8);
        return !(_Ptr >= last) && !(first > _Ptr);
    }
    /// <summary>
    /// Same overflow-safe reserve as ReserveSocketListeners, bounded by TimerQueueMaxSize.
    /// </summary>
    internal static unsafe void ReserveTimerQueue(std.TimerQueue* vector, uint _Count)
    {
        uint size = TimerQueueCount(vector);
        if (TimerQueueMaxSize(vector) - _Count < size)
        {
            ThrowTimerQueueTooLong(vector);
        }
        else
        {
            size = size + _Count;
            if (size > TimerQueueCapacity(vector))
            {
                ReallocateTimerQueue(vector, GrowTimerQueueCapacity(vector, size));
            }
        }
    }
    /// <summary>
    /// Same teardown order as the other tidy methods, applied to the timer queue.
    /// </summary>
    internal static unsafe void TidyTimerQueue(std.TimerQueue* vector)
    {
        std.TimerQueueEntry** first = (std.TimerQueueEntry**)((nint)vector + 4);
        std.TimerQueueEntry** last = (std.TimerQueueEntry**)((nint)vector + 8);
        std.TimerQueueEntry** end = (std.TimerQueueEntry**)((nint)vector + 12);
        if (*first != null)
        {
            OrphanAll((std._Container_base12*)vector);
            DestroyTimerQueueRange(vector, *first, *last);
            DeallocateTimerQueueEntries((std.TimerQueueAllocator*)((nint)vector + 16), *first, (uint)(*end - *first));
        }
        *first = null;
        *last = null;
        *end = null;
    }
    internal static unsafe std.TimerQueueAllocator* ConstructTimerQueueAllocator(std.TimerQueueAllocator* allocator)
    {
        return allocator;
    }
    internal static unsafe std.TimerQueueAllocator* CopyTimerQueueAllocator(std.TimerQueueAllocator* allocator, std.TimerQueueAllocator* source)
    {
        return allocator;
    }
    /// <summary>
    /// Builds a mutable queue iterator over _Parg by constructing its const form, registered with
    /// _Pvector.
    /// </summary>
    internal static unsafe std.TimerQueueIterator* ConstructTimerQueueIterator(std.TimerQueueIterator* iterator, std.TimerQueueEntry* _Parg, std._Container_base12* _Pvector)
    {
        ConstructTimerQueueConstIterator((std.TimerQueueConstIterator*)iterator, _Parg, _Pvector);
        return iterator;
    }
    internal static unsafe std.TimerQueueEntry* TimerQueueIteratorPointer(std.TimerQueueIterator* iterator)
    {
        std.TimerQueueEntry* element = TimerQueueConstIteratorPointer((std.TimerQueueConstIterator*)iterator);
        return element;
    }
    /// <summary>
    /// Checks compatibility first, then compares the element pointers at offset 8 of each queue
    /// iterator.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TimerQueueIteratorsEqual(std.TimerQueueConstIterator* iterator, std.TimerQueueConstIterator* _Right)
    {
        CheckTimerQueueIteratorsCompatible(iterator, _Right);
        return *(void**)((nint)iterator + 8) == *(void**)((nint)_Right + 8);
    }
    /// <summary>
    /// Capacity counts slots allocated, end minus first, in elements. It is at least the count and
    /// is 0 before any allocation.
    /// </summary>
    internal static unsafe uint SocketListenerCapacity(std.SocketListenerVector* vector)
    {
        uint capacity = (uint)(*(std.SocketListenerPair**)((nint)vector + 12) - *(std.SocketListenerPair**)((nint)vector + 4));
        return capacity;
    }
    internal static unsafe uint SocketListenerMaxSize(std.SocketListenerVector* vector)
    {
        uint maxSize = SocketListenerAllocatorMaxSize((std.SocketListenerAllocator*)((nint)vector + 16));
        return maxSize;
    }
    /// <summary>
    /// Grows capacity by half, rounded down: 4 becomes 6, 1 stays 1 and 0 stays 0. If adding half
    /// would pass the maximum size, grown is set to 0 so the requested count wins. The requested
    /// count is used whenever it is larger, so capacity 1 with a request of 2 yields 2, and an
    /// empty array asked for 1 yields 1.
    /// </summary>
    internal static unsafe uint GrowSocketListenerCapacity(std.SocketListenerVector* vector, uint _Count)
    {
        uint capacity = SocketListenerCapacity(vector);
        int grown;
        if (SocketListenerMaxSize(vector) - capacity / 2u < capacity)
        {
            grown = 0;
        }
        else
        {
            grown = (int)(capacity + capacity / 2u);
        }
        capacity = (uint)grown;
        if (capacity < _Count)
        {
            capacity = _Count;
        }
        return capacity;
    }
    /// <summary>
    /// The block is released with delete alone; count is accepted but not needed to free it.
    /// </summary>
    internal static unsafe void DeallocateSocketListeners(std.SocketListenerAllocator* allocator, std.SocketListenerPair* _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }
    internal static unsafe uint TimerListenerCapacity(std.TimerListenerVector* vector)
    {
        uint capacity = (uint)(*(AttachedTimerListener**)((nint)vector + 12) - *(AttachedTimerListener**)((nint)vector + 4));
        return capacity;
    }
    internal static unsafe uint TimerListenerCount(std.TimerListenerVector* vector)
    {
        uint count = (uint)(*(AttachedTimerListener**)((nint)vector + 8) - *(AttachedTimerListener**)((nint)vector + 4));
        return count;
    }
    internal static unsafe uint TimerListenerMaxSize(std.TimerListenerVector* vector)
    {
        uint maxSize = TimerListenerAllocatorMaxSize((std.TimerListenerAllocator*)((nint)vector + 16));
        return maxSize;
    }
    /// <summary>
    /// Same growth rule as GrowSocketListenerCapacity: add half the current capacity, fall back to
    /// _Count when that would pass the maximum or is still too small.
    /// </summary>
    internal static unsafe uint GrowTimerListenerCapacity(std.TimerListenerVector* vector, uint _Count)
    {
        uint capacity = TimerListenerCapacity(vector);
        int grown;
        if (TimerListenerMaxSize(vector) - capacity / 2u < capacity)
        {
            grown = 0;
        }
        else
        {
            grown = (int)(capacity + capacity / 2u);
        }
        capacity = (uint)grown;
        if (capacity < _Count)
        {
            capacity = _Count;
        }
        return capacity;
    }
    internal static unsafe void DeallocateTimerListeners(std.TimerListenerAllocator* allocator, AttachedTimerListener* _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }
    /// <summary>
    /// Allocates an empty pointer array with room for _Capacity elements. The pointers are cleared
    /// first, so a request for zero capacity leaves a valid empty array and returns false without
    /// allocating. A capacity above PointerVectorMaxSize is rejected through
    /// ThrowPointerVectorTooLong. On success last equals first, so the count is 0, and end sits
    /// _Capacity slots past first.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool BuyPointerVector(std.PointerVector* vector, uint _Capacity)
    {
        void*** first = (void***)((nint)vector + 4);
        void*** last = (void***)((nint)vector + 8);
        void*** end = (void***)((nint)vector + 12);
        *first = null;
        *last = null;
        *end = null;
        bool result;
        if (_Capacity == 0u)
        {
            result = false;
        }
        else
        {
            if (PointerVectorMaxSize(vector) < _Capacity)
            {
                ThrowPointerVectorTooLong(vector);
            }
            else
            {
                *first = AllocatePointers((std.PointerAllocator*)((nint)vector + 16), _Capacity);
                *last = *first;
                *end = *first + _Capacity;
            }
            result = true;
        }
        return result;
    }
    /// <summary>
    /// Destroys pointer elements in [_First, _Last) using the allocator at offset 16.
    /// </summary>
    internal static unsafe void DestroyPointerVectorRange(std.PointerVector* vector, void** _First, void** _Last)
    {
        DestroyPointerElements(_First, _Last, (std.PointerAllocator*)((nint)vector + 16));
    }
    /// <summary>
    /// Writes _Count copies of the value at _Pval into raw storage starting at _Ptr. It returns the
    /// slot just past the last one written, for example _Ptr + 3 when _Count is 3, which callers
    /// can store as the new last.
    /// </summary>
    internal static unsafe void** FillPointerVector(std.PointerVector* vector, void** _Ptr, uint _Count, void** _Pval)
    {
        UninitializedFillPointers(_Ptr, _Count, _Pval, (std.PointerAllocator*)((nint)vector + 16));
        void** result = _Ptr + _Count;
        return result;
    }
    internal static unsafe void DeallocatePointers(std.PointerAllocator* allocator, void** _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }
    internal static unsafe uint TimerQueueCapacity(std.TimerQueue* vector)
    {
        uint capacity = (uint)(*(std.TimerQueueEntry**)((nint)vector + 12) - *(std.TimerQueueEntry**)((nint)vector + 4));
        return capacity;
    }
    internal static unsafe uint TimerQueueCount(std.TimerQueue* vector)
    {
        uint count = (uint)(*(std.TimerQueueEntry**)((nint)vector + 8) - *(std.TimerQueueEntry**)((nint)vector + 4));
        return count;
    }
    internal static unsafe uint TimerQueueMaxSize(std.TimerQueue* vector)
    {
        uint maxSize = TimerQueueAllocatorMaxSize((std.TimerQueueAllocator*)((nint)vector + 16));
        return maxSize;
    }
    internal static unsafe void DestroyTimerQueueRange(std.TimerQueue* vector, std.TimerQueueEntry* _First, std.TimerQueueEntry* _Last)
    {
        DestroyTimerQueueElements(_First, _Last, (std.TimerQueueAllocator*)((nint)vector + 16));
    }
    /// <summary>
    /// Same growth rule as GrowSocketListenerCapacity: capacity plus half of it, or _Count when
    /// that is larger or when adding half would pass the maximum.
    /// </summary>
    internal static unsafe uint GrowTimerQueueCapacity(std.TimerQueue* vector, uint _Count)
    {
        uint capacity = TimerQueueCapacity(vector);
        int grown;
        if (TimerQueueMaxSize(vector) - capacity / 2u < capacity)
        {
            grown = 0;
        }
        else
        {
            grown = (int)(capacity + capacity / 2u);
        }
        capacity = (uint)grown;
        if (capacity < _Count)
        {
            capacity = _Count;
        }
        return capacity;
    }
    internal static unsafe void DeallocateTimerQueueEntries(std.TimerQueueAllocator* allocator, std.TimerQueueEntry* _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }
    /// <summary>
    /// Construction of each iterator base registers nothing with a container yet; SetIteratorBase
    /// is called with the iterator alone.
    /// </summary>
    internal static unsafe std.SocketListenerIteratorBase* ConstructSocketIteratorBase(std.SocketListenerIteratorBase* iterator)
    {
        SetIteratorBase((std._Iterator_base12*)iterator);
        return iterator;
    }
    internal static unsafe std.TimerListenerIteratorBase* ConstructTimerListenerIteratorBase(std.TimerListenerIteratorBase* iterator)
    {
        SetIteratorBase((std._Iterator_base12*)iterator);
        return iterator;
    }
    internal static unsafe std.TimerQueueIteratorBase* ConstructTimerQueueIteratorBase(std.TimerQueueIteratorBase* iterator)
    {
        SetIteratorBase((std._Iterator_base12*)iterator);
        return iterator;
    }
    /// <summary>
    /// Allocates raw storage for _Count pairs and constructs no elements. Constructing the elements
    /// is left to ConstructSocketListener.
    /// </summary>
    internal static unsafe std.SocketListenerPair* AllocateSocketListeners(std.SocketListenerAllocator* allocator, uint _Count)
    {
        std.SocketListenerPair* memory = NewSocketListenerPairs(_Count, 0);
        return memory;
    }
    /// <summary>
    /// Returns the fixed element limit for this allocator. The branch ensures the result is never
    /// 0, so the reserve checks always have a bound of at least one. The other allocator limits
    /// below use the same pattern with their own constants.
    /// </summary>
    internal static unsafe uint SocketListenerAllocatorMaxSize(std.SocketListenerAllocator* allocator)
    {
        uint count = 536870911u;
        uint result;
        if (0u < count)
        {
            result = count;
        }
        else
        {
            result = 1u;
        }
        return result;
    }
    internal static unsafe AttachedTimerListener* AllocateTimerListeners(std.TimerListenerAllocator* allocator, uint _Count)
    {
        AttachedTimerListener* memory = NewAttachedTimerListeners(_Count, 0);
        return memory;
    }
    internal static unsafe uint TimerListenerAllocatorMaxSize(std.TimerListenerAllocator* allocator)
    {
        uint count = 357913941u;
        uint result;
        if (0u < count)
        {
            result = count;
        }
        else
        {
            result = 1u;
        }
        return result;
    }
    /// <summary>
    /// Reads the limit from the pointer allocator at offset 16, as the other max-size accessors do.
    /// </summary>
    internal static unsafe uint PointerVectorMaxSize(std.PointerVector* vector)
    {
        uint maxSize = PointerAllocatorMaxSize((std.PointerAllocator*)((nint)vector + 16));
        return maxSize;
    }
    internal static unsafe void** AllocatePointers(std.PointerAllocator* allocator, uint _Count)
    {
        void** memory = NewPointers(_Count, 0);
        return memory;
    }
    internal static unsafe std.TimerQueueEntry* AllocateTimerQueueEntries(std.TimerQueueAllocator* allocator, uint _Count)
    {
        std.TimerQueueEntry* memory = NewTimerQueueEntries(_Count, 0);
        return memory;
    }
    internal static unsafe uint TimerQueueAllocatorMaxSize(std.TimerQueueAllocator* allocator)
    {
        uint count = 178956970u;
        uint result;
        if (0u < count)
        {
            result = count;
        }
        else
        {
            result = 1u;
        }
        return result;
    }
    internal static unsafe uint PointerAllocatorMaxSize(std.PointerAllocator* allocator)
    {
        uint count = 1073741823u;
        uint result;
        if (0u < count)
        {
            result = count;
        }
        else
        {
            result = 1u;
        }
        return result;
    }
    /// <summary>
    /// Builds a pair from a listener and a socket. CopySocketListenerPair shows the resulting
    /// layout: listener at offset 0, socket at offset 4.
    /// </summary>
    internal static unsafe std.SocketListenerPair* ConstructSocketListenerPair(std.SocketListenerPair* pair, PacketListener** _Val1, UdpSocket** _Val2)
    {
        InitializeSocketListenerPair(pair, ForwardPacketListener(_Val1), ForwardUdpSocket(_Val2));
        std.SocketListenerPair* result = pair;
        return result;
    }
    /// <summary>
    /// AddressOf and Forward helpers return their argument unchanged. They exist so the append and
    /// construct paths can pass element pointers through a uniform call shape.
    /// </summary>
    internal static unsafe std.SocketListenerPair* AddressOfSocketListener(std.SocketListenerPair* _Val)
    {
        std.SocketListenerPair* address = _Val;
        return address;
    }
    internal static unsafe std.SocketListenerPair* ForwardSocketListener(std.SocketListenerPair* _Arg)
    {
        std.SocketListenerPair* forwarded = _Arg;
        return forwarded;
    }
    /// <summary>
    /// Copy-constructs _Src into the uninitialized slot _Pdest through the allocator; nothing is
    /// destroyed at _Pdest first.
    /// </summary>
    internal static unsafe void ConstructSocketListener(std.SocketListenerAllocator* _Alval, std.SocketListenerPair* _Pdest, std.SocketListenerPair* _Src)
    {
        AllocatorConstructSocketListener(_Alval, _Pdest, ForwardSocketListener(_Src));
    }
    /// <summary>
    /// Picks the iterator category from the pointer types, then dispatches to the overload that
    /// takes it, copying [_First, _Last) to _Dest and returning the end of the destination range.
    /// </summary>
    internal static unsafe std.SocketListenerPair* CopySocketListenerRange(std.SocketListenerPair* _First, std.SocketListenerPair* _Last, std.SocketListenerPair* _Dest)
    {
        std.SocketListenerPair* result;
        std._Nonscalar_ptr_iterator_tag category = SocketListenerPointerCategory(_First, _Dest);
        result = CopySocketListenerRange(_First, _Last, _Dest, category);
        return result;
    }
    internal static unsafe AttachedTimerListener* AddressOfTimerListener(AttachedTimerListener* _Val)
    {
        AttachedTimerListener* address = _Val;
        return address;
    }
    internal static unsafe AttachedTimerListener* ForwardTimerListener(AttachedTimerListener* _Arg)
    {
        AttachedTimerListener* forwarded = _Arg;
        return forwarded;
    }
    internal static unsafe void ConstructTimerListener(std.TimerListenerAllocator* _Alval, AttachedTimerListener* _Pdest, AttachedTimerListener* _Src)
    {
        AllocatorConstructTimerListener(_Alval, _Pdest, ForwardTimerListener(_Src));
    }
    /// <summary>
    /// Same category dispatch as CopySocketListenerRange, for attached timer listeners.
    /// </summary>
    internal static unsafe AttachedTimerListener* CopyTimerListenerRange(AttachedTimerListener* _First, AttachedTimerListener* _Last, AttachedTimerListener* _Dest)
    {
        AttachedTimerListener* result;
        std._Nonscalar_ptr_iterator_tag category = TimerListenerPointerCategory(_First, _Dest);
        result = CopyTimerListenerRange(_First, _Last, _Dest, category);
        return result;
    }
    internal static unsafe void** ForwardPointer(void** _Val)
    {
        void** forwarded = _Val;
        return forwarded;
    }
    internal static unsafe std.TimerQueueEntry* AddressOfTimerQueueEntry(std.TimerQueueEntry* _Val)
    {
        std.TimerQueueEntry* address = _Val;
        return address;
    }
    internal static unsafe std.TimerQueueEntry* ForwardTimerQueueEntry(std.TimerQueueEntry* _Arg)
    {
        std.TimerQueueEntry* forwarded = _Arg;
        return forwarded;
    }
    /// <summary>
    /// Copy-constructs queue entry _Src into uninitialized slot _Pdest through the allocator.
    /// </summary>
    internal static unsafe void ConstructTimerQueueEntryAt(std.TimerQueueAllocator* _Alval, std.TimerQueueEntry* _Pdest, std.TimerQueueEntry* _Src)
    {
        AllocatorConstructTimerQueueEntry(_Alval, _Pdest, ForwardTimerQueueEntry(_Src));
    }
    /// <summary>
    /// Range destruction picks the iterator category from the two pointers and calls the overload
    /// that takes it; only the tag's type matters, not its value.
    /// </summary>
    internal static unsafe void DestroySocketListenerElements(std.SocketListenerPair* _First, std.SocketListenerPair* _Last, std.SocketListenerAllocator* _Al)
    {
        std._Nonscalar_ptr_iterator_tag category = SocketListenerPointerCategory(_First, _Last);
        DestroySocketListenerElements(_First, _Last, _Al, category);
    }
    /// <summary>
    /// The proxy wrapper needs nothing from the allocator, so each wrap function returns the
    /// wrapper untouched.
    /// </summary>
    internal static unsafe std.ProxyAllocator* WrapSocketListenerAllocator(std.ProxyAllocator* wrapper, std.SocketListenerAllocator* allocator)
    {
        return wrapper;
    }
    internal static unsafe void DestroyTimerListenerElements(AttachedTimerListener* _First, AttachedTimerListener* _Last, std.TimerListenerAllocator* _Al)
    {
        std._Nonscalar_ptr_iterator_tag category = TimerListenerPointerCategory(_First, _Last);
        DestroyTimerListenerElements(_First, _Last, _Al, category);
    }
    internal static unsafe std.ProxyAllocator* WrapTimerListenerAllocator(std.ProxyAllocator* wrapper, std.TimerListenerAllocator* allocator)
    {
        return wrapper;
    }
    internal static unsafe std.ProxyAllocator* WrapPointerAllocator(std.ProxyAllocator* wrapper, std.PointerAllocator* allocator)
    {
        return wrapper;
    }
    internal static unsafe std.ProxyAllocator* WrapTimerQueueAllocator(std.ProxyAllocator* wrapper, std.TimerQueueAllocator* allocator)
    {
        return wrapper;
    }
    /// <summary>
    /// Moves [_First, _Last) into uninitialized storage at _Ptr using the array's allocator, which
    /// is read from offset 16. It returns the end of the destination range.
    /// </summary>
    internal static unsafe std.SocketListenerPair* UninitializedMoveSocketListeners(std.SocketListenerVector* vector, std.SocketListenerPair* _First, std.SocketListenerPair* _Last, std.SocketListenerPair* _Ptr)
    {
        std.SocketListenerPair* result = UninitializedMoveSocketListeners(_First, _Last, _Ptr, (std.SocketListenerAllocator*)((nint)vector + 16));
        return result;
    }
    internal static unsafe AttachedTimerListener* UninitializedMoveTimerListeners(std.TimerListenerVector* vector, AttachedTimerListener* _First, AttachedTimerListener* _Last, AttachedTimerListener* _Ptr)
    {
        AttachedTimerListener* result = UninitializedMoveTimerListeners(_First, _Last, _Ptr, (std.TimerListenerAllocator*)((nint)vector + 16));
        return result;
    }
    /// <summary>
    /// Pointer elements use the scalar tag, while pairs, listeners and queue entries use the
    /// non-scalar tag, so destruction can dispatch to a different overload for plain pointers.
    /// </summary>
    internal static unsafe void DestroyPointerElements(void** _First, void** _Last, std.PointerAllocator* _Al)
    {
        std._Scalar_ptr_iterator_tag category = PointerElementCategory(_First, _Last);
        DestroyPointerElements(_First, _Last, _Al, category);
    }
    internal static unsafe void UninitializedFillPointers(void** _First, uint _Count, void** _Pval, std.PointerAllocator* _Al)
    {
        // Both arguments are _First because only the element type decides the tag.
        std._Scalar_ptr_iterator_tag category = PointerElementCategory(_First, _First);
        UninitializedFillPointers(_First, _Count, _Pval, _Al, PointerValueType(_First), category);
    }
    internal static unsafe std.TimerQueueEntry* UninitializedMoveTimerQueueEntries(std.TimerQueue* vector, std.TimerQueueEntry* _First, std.TimerQueueEntry* _Last, std.TimerQueueEntry* _Ptr)
    {
        std.TimerQueueEntry* result = UninitializedMoveTimerQueueEntries(_First, _Last, _Ptr, (std.TimerQueueAllocator*)((nint)vector + 16));
        return result;
    }
    internal static unsafe void DestroyTimerQueueElements(std.TimerQueueEntry* _First, std.TimerQueueEntry* _Last, std.TimerQueueAllocator* _Al)
    {
        std._Nonscalar_ptr_iterator_tag category = TimerQueuePointerCategory(_First, _Last);
        DestroyTimerQueueElements(_First, _Last, _Al, category);
    }
    /// <summary>
    /// Signed distance in elements between two queue iterators: positive when the left iterator is
    /// past the right one. For example, with left at slot 5 and right at slot 2 the result is 3.
    /// Compatibility is checked before the element pointers at offset 8 are subtracted.
    /// </summary>
    internal static unsafe int TimerQueueIteratorDistance(std.TimerQueueIterator* iterator, std.TimerQueueConstIterator* _Right)
    {
        int distance = TimerQueueConstIteratorDistance((std.TimerQueueConstIterator*)iterator, _Right);
        return distance;
    }
    internal static unsafe int TimerQueueConstIteratorDistance(std.TimerQueueConstIterator* iterator, std.TimerQueueConstIterator* _Right)
    {
        CheckTimerQueueIteratorsCompatible(iterator, _Right);
        int distance = (int)(*(std.TimerQueueEntry**)((nint)iterator + 8) - *(std.TimerQueueEntry**)((nint)_Right + 8));
        return distance;
    }
    internal static unsafe PacketListener** ForwardPacketListener(PacketListener** _Arg)
    {
        PacketListener** forwarded = _Arg;
        return forwarded;
    }
    internal static unsafe UdpSocket** ForwardUdpSocket(UdpSocket** _Arg)
    {
        UdpSocket** forwarded = _Arg;
        return forwarded;
    }
    internal static unsafe std.SocketListenerPair* InitializeSocketListenerPair(std.SocketListenerPair* pair, PacketListener** _Val1, UdpSocket** _Val2)
    {
        ConstructSocketListenerPairBase((std.SocketListenerPairBase*)pair, ForwardPacketListener(_Val1), ForwardUdpSocket(_Val2));
        return pair;
    }
    /// <summary>
    /// Copies a pair field by field: the listener read from offset 0 of _Right and the socket from
    /// offset 4.
    /// </summary>
    internal static unsafe std.SocketListenerPair* CopySocketListenerPair(std.SocketListenerPair* pair, std.SocketListenerPair* _Right)
    {
        ConstructSocketListenerPairBase((std.SocketListenerPairBase*)pair, ForwardPacketListener((PacketListener**)_Right), ForwardUdpSocket((UdpSocket**)((nint)_Right + 4)));
        return pair;
    }
    /// <summary>
    /// Linear search from _First. It stops at the first pair equal to _Val and returns _Last when
    /// none matches; an empty range returns _First, which equals _Last.
    /// </summary>
    internal static unsafe std.SocketListenerPair* FindSocketListener(std.SocketListenerPair* _First, std.SocketListenerPair* _Last, std.SocketListenerPair* _Val)
    {
        while (_First != _Last && !SocketListenerPairsEqual(_First, _Val))
        {
            _First = _First + 1;
        }
        std.SocketListenerPair* found = _First;
        return found;
    }
    /// <summary>
    /// Points an existing iterator at element _Right and returns the iterator, used to turn a raw
    /// position found by a search back into an iterator.
    /// </summary>
    internal static unsafe std.SocketListenerIterator* RewrapSocketIterator(std.SocketListenerIterator* _Iter, std.SocketListenerPair* _Right)
    {
        std.SocketListenerIterator* result = SetSocketIteratorPointer(_Iter, _Right);
        return result;
    }
    internal static unsafe double* ForwardTime(double* _Arg)
    {
        double* forwarded = _Arg;
        return forwarded;
    }
    internal static unsafe AttachedTimerListener* ForwardTimerListenerValue(AttachedTimerListener* _Arg)
    {
        AttachedTimerListener* forwarded = _Arg;
        return forwarded;
    }
    /// <summary>
    /// Builds a queue entry from a time value and a timer listener. CopyTimerQueueEntry shows the
    /// layout: the double at offset 0, which TimerQueueEntryLess orders by, and the listener at
    /// offset 8.
    /// </summary>
    internal static unsafe std.TimerQueueEntry* ConstructTimerQueueEntry(std.TimerQueueEntry* entry, double* _Val1, AttachedTimerListener* _Val2)
    {
        ConstructTimerQueueEntryBase((std.TimerQueueEntryBase*)entry, ForwardTime(_Val1), ForwardTimerListenerValue(_Val2));
        return entry;
    }
    internal static unsafe std.TimerQueueEntry* CopyTimerQueueEntry(std.TimerQueueEntry* entry, std.TimerQueueEntry* _Right)
    {
        ConstructTimerQueueEntryBase((std.TimerQueueEntryBase*)entry, ForwardTime((double*)_Right), ForwardTimerListener((AttachedTimerListener*)((nint)_Right + 8)));
        return entry;
    }
    /// <summary>
    /// Returns an empty tag; callers use only its type to pick the non-scalar overloads for pair
    /// ranges.
    /// </summary>
    internal static unsafe std._Nonscalar_ptr_iterator_tag SocketListenerPointerCategory(std.SocketListenerPair* _First, std.SocketListenerPair* _Last)
    {
        std._Nonscalar_ptr_iterator_tag category = default(std._Nonscalar_ptr_iterator_tag);
        return category;
    }
}
