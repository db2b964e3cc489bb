using System.Runtime.InteropServices;

// The socket receive multiplexer and its containers: std.ld socket-listener pairs, std.lf
// AttachedTimerListeners, and in Run a std.lh timer queue and a std.lg of the handles waited on.
// Listener vtables, slot 0: PacketListener ProcessPacket delegate*<PacketListener*, sbyte*, int, IpEndpointName*, void>; TimerListener TimerExpired delegate*<TimerListener*, void>.
unsafe partial class Module1
{
    [DllImport("libc", SetLastError = true)] internal static extern int poll(void* fds, uint nfds, int timeout);
    [DllImport("libc", SetLastError = true)] internal static extern int pipe(int* fds);
    [DllImport("libc", SetLastError = true)] internal static extern int read(int fd, void* buf, uint count);
    [DllImport("libc", SetLastError = true)] internal static extern int write(int fd, void* buf, uint count);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    internal delegate void SignalHandler(int signalNumber);

    // Kept alive for as long as SIGINT may reach it.
    static readonly SignalHandler interruptSignalHandler = InterruptSignalHandler;

    // The const_iterators from (element, container) or copied from another.
    internal static unsafe void bdk(std.kv* p, std.le* _Parg, std._Container_base12* _Pvector)
    {
        ConstructSocketIteratorBase((std.kz*)p);
        all((std._Iterator_base12*)p, (std._Iterator_base12*)_Pvector);
        *(int*)((nint)p + 8) = (int)_Parg;
    }

    internal static unsafe void bdk(std.kv* p, std.kv* _Right)
    {
        AssignSocketIteratorBase((std.kz*)p, (std.kz*)_Right);
        *(int*)((nint)p + 8) = *(int*)((nint)_Right + 8);
    }

    internal static unsafe void bdn(std.kx* p, AttachedTimerListener* _Parg, std._Container_base12* _Pvector)
    {
        ConstructTimerListenerIteratorBase((std.la*)p);
        all((std._Iterator_base12*)p, (std._Iterator_base12*)_Pvector);
        *(int*)((nint)p + 8) = (int)_Parg;
    }

    internal static unsafe void bdy(std.lb* p, std.kt* _Parg, std._Container_base12* _Pvector)
    {
        ConstructTimerQueueIteratorBase((std.lc*)p);
        all((std._Iterator_base12*)p, (std._Iterator_base12*)_Pvector);
        *(int*)((nint)p + 8) = (int)_Parg;
    }

    internal static unsafe void bdy(std.lb* p, std.lb* _Right)
    {
        AssignTimerQueueIteratorBase((std.lc*)p, (std.lc*)_Right);
        *(int*)((nint)p + 8) = *(int*)((nint)_Right + 8);
    }

    // Orphan the iterators whose element lies in [_First, _Last].
    internal static unsafe void bfz(std.ld* p, std.le* _First, std.le* _Last)
    {
        arp((std.fp*)p, (uint*)_First, (uint*)_Last);
    }

    internal static unsafe void bgi(std.lf* p, AttachedTimerListener* _First, AttachedTimerListener* _Last)
    {
        arp((std.fp*)p, (uint*)_First, (uint*)_Last);
    }

    internal static unsafe void bhc(std.lh* p, std.kt* _First, std.kt* _Last)
    {
        arp((std.fp*)p, (uint*)_First, (uint*)_Last);
    }

    internal static unsafe void bgn(std.kv* p)
    {
        *(int*)((nint)p + 8) = *(int*)((nint)p + 8) + 8;
    }

    internal static unsafe void bgr(std.kx* p)
    {
        *(int*)((nint)p + 8) = *(int*)((nint)p + 8) + 12;
    }

    internal static unsafe void bhh(std.lb* p)
    {
        *(int*)((nint)p + 8) = *(int*)((nint)p + 8) + 24;
    }

    // Two iterators must be on the same container.
    internal static unsafe void bgo(std.kv* p, std.kv* _Right)
    {
        avo((std.gd*)p, (std.gd*)_Right);
    }

    internal static unsafe void bhx(std.kx* p, std.kx* _Right)
    {
        avo((std.gd*)p, (std.gd*)_Right);
    }

    internal static unsafe void bil(std.lb* p, std.lb* _Right)
    {
        avo((std.gd*)p, (std.gd*)_Right);
    }

    internal static unsafe AttachedTimerListener* bgq(std.kx* p)
    {
        return *(AttachedTimerListener**)((nint)p + 8);
    }

    internal static unsafe std.le* bhw(std.kv* p)
    {
        return *(std.le**)((nint)p + 8);
    }

    internal static unsafe std.kt* bik(std.lb* p)
    {
        return *(std.kt**)((nint)p + 8);
    }

    // Reallocate to _Count elements: move them over, free the old block, orphan every iterator.
    internal static unsafe void bhj(std.ld* p, uint _Count)
    {
        std.le* ptr = AllocateSocketListeners((std.li*)((nint)p + 16), _Count);
        UninitializedMoveSocketListeners(p, *(std.le**)((nint)p + 4), *(std.le**)((nint)p + 8), ptr);
        uint size = SocketListenerCount(p);
        if (*(int*)((nint)p + 4) != 0)
        {
            DestroySocketListenerRange(p, *(std.le**)((nint)p + 4), *(std.le**)((nint)p + 8));
            DeallocateSocketListeners((std.li*)((nint)p + 16), *(std.le**)((nint)p + 4), SocketListenerCapacity(p));
        }
        bsr((std._Container_base12*)p);
        *(int*)((nint)p + 12) = (int)(ptr + _Count);
        *(int*)((nint)p + 8) = (int)(ptr + size);
        *(int*)((nint)p + 4) = (int)ptr;
    }

    internal static unsafe void bhp(std.lf* p, uint _Count)
    {
        AttachedTimerListener* ptr = AllocateTimerListeners((std.ll*)((nint)p + 16), _Count);
        UninitializedMoveTimerListeners(p, *(AttachedTimerListener**)((nint)p + 4), *(AttachedTimerListener**)((nint)p + 8), ptr);
        uint size = TimerListenerCount(p);
        if (*(int*)((nint)p + 4) != 0)
        {
            DestroyTimerListenerRange(p, *(AttachedTimerListener**)((nint)p + 4), *(AttachedTimerListener**)((nint)p + 8));
            DeallocateTimerListeners((std.ll*)((nint)p + 16), *(AttachedTimerListener**)((nint)p + 4), TimerListenerCapacity(p));
        }
        bsr((std._Container_base12*)p);
        *(int*)((nint)p + 12) = (int)(ptr + _Count);
        *(int*)((nint)p + 8) = (int)(ptr + size);
        *(int*)((nint)p + 4) = (int)ptr;
    }

    internal static unsafe void bic(std.lh* p, uint _Count)
    {
        std.kt* ptr = AllocateTimerQueueEntries((std.lr*)((nint)p + 16), _Count);
        UninitializedMoveTimerQueueEntries(p, *(std.kt**)((nint)p + 4), *(std.kt**)((nint)p + 8), ptr);
        uint size = TimerQueueCount(p);
        if (*(int*)((nint)p + 4) != 0)
        {
            DestroyTimerQueueRange(p, *(std.kt**)((nint)p + 4), *(std.kt**)((nint)p + 8));
            DeallocateTimerQueueEntries((std.lr*)((nint)p + 16), *(std.kt**)((nint)p + 4), TimerQueueCapacity(p));
        }
        bsr((std._Container_base12*)p);
        *(int*)((nint)p + 12) = (int)(ptr + _Count);
        *(int*)((nint)p + 8) = (int)(ptr + size);
        *(int*)((nint)p + 4) = (int)ptr;
    }

    internal static unsafe void bhn(std.ld* p)
    {
        throw new SEHException("vector<T> too long");
    }

    internal static unsafe void bhu(std.lf* p)
    {
        throw new SEHException("vector<T> too long");
    }

    internal static unsafe void bii(std.lh* p)
    {
        throw new SEHException("vector<T> too long");
    }

    internal static unsafe void bir(std.lg* p)
    {
        throw new SEHException("vector<T> too long");
    }

    // Copy [_First, _Last) to _Dest front to back; return the end of the copy.
    internal static unsafe std.le* bjd(std.le* _First, std.le* _Last, std.le* _Dest, std._Nonscalar_ptr_iterator_tag __unnamed003)
    {
        for (; _First != _Last; _First++, _Dest++)
        {
            *(int*)_Dest = *(int*)_First;
            *(int*)((nint)_Dest + 4) = *(int*)((nint)_First + 4);
        }
        return _Dest;
    }

    internal static unsafe AttachedTimerListener* bjh(AttachedTimerListener* _First, AttachedTimerListener* _Last, AttachedTimerListener* _Dest, std._Nonscalar_ptr_iterator_tag __unnamed003)
    {
        for (; _First != _Last; _First++, _Dest++)
            bkd(null, _Dest, _First);
        return _Dest;
    }

    // Destroying these elements releases nothing.
    internal static unsafe void bjm(std.le* _First, std.le* _Last, std.li* _Al, std._Nonscalar_ptr_iterator_tag __unnamed003)
    {
    }

    internal static unsafe void bjo(AttachedTimerListener* _First, AttachedTimerListener* _Last, std.ll* _Al, std._Nonscalar_ptr_iterator_tag __unnamed003)
    {
    }

    internal static unsafe void bju(void** _First, void** _Last, std.lo* _Al, std._Scalar_ptr_iterator_tag __unnamed003)
    {
    }

    internal static unsafe void bjx(std.kt* _First, std.kt* _Last, std.lr* _Al, std._Nonscalar_ptr_iterator_tag __unnamed003)
    {
    }

    internal static unsafe std.le* bjy(uint _Count, int __unnamed001)
    {
        if (_Count > uint.MaxValue / 8U)
            throw new SEHException("bad allocation");
        return (std.le*)@new(_Count * 8U);
    }

    internal static unsafe AttachedTimerListener* bjz(uint _Count, int __unnamed001)
    {
        if (_Count > uint.MaxValue / 12U)
            throw new SEHException("bad allocation");
        return (AttachedTimerListener*)@new(_Count * 12U);
    }

    internal static unsafe void** bka(uint _Count, int __unnamed001)
    {
        if (_Count > uint.MaxValue / 4U)
            throw new SEHException("bad allocation");
        return (void**)@new(_Count * 4U);
    }

    internal static unsafe std.kt* bkb(uint _Count, int __unnamed001)
    {
        if (_Count > uint.MaxValue / 24U)
            throw new SEHException("bad allocation");
        return (std.kt*)@new(_Count * 24U);
    }

    internal static unsafe void bkc(std.li* p, std.le* _Ptr, std.le* _Val)
    {
        CopySocketListenerPair(_Ptr, _Val);
    }

    internal static unsafe void bkd(std.ll* p, AttachedTimerListener* _Ptr, AttachedTimerListener* _Val)
    {
        *(int*)_Ptr = *(int*)_Val;
        *(int*)((nint)_Ptr + 4) = *(int*)((nint)_Val + 4);
        *(int*)((nint)_Ptr + 8) = *(int*)((nint)_Val + 8);
    }

    internal static unsafe void bke(std.lr* p, std.kt* _Ptr, std.kt* _Val)
    {
        CopyTimerQueueEntry(_Ptr, _Val);
    }

    internal static unsafe std._Nonscalar_ptr_iterator_tag bky(AttachedTimerListener* p, AttachedTimerListener* s)
    {
        return default(std._Nonscalar_ptr_iterator_tag);
    }

    internal static unsafe std._Nonscalar_ptr_iterator_tag blf(std.kt* p, std.kt* s)
    {
        return default(std._Nonscalar_ptr_iterator_tag);
    }

    internal static unsafe std._Scalar_ptr_iterator_tag blb(void** p, void** s)
    {
        return default(std._Scalar_ptr_iterator_tag);
    }

    internal static unsafe void** blc(void** p)
    {
        return null;
    }

    internal static unsafe void bld(void** _First, uint _Count, void** _Pval, std.lo* _Al, void** __unnamed001, std._Scalar_ptr_iterator_tag __unnamed002)
    {
        for (uint i = 0; i < _Count; i++)
            _First[i] = *_Pval;
    }

    // Move [_First, _Last) into raw storage at _Dest; return the end.
    internal static unsafe std.le* bkz(std.le* _First, std.le* _Last, std.le* _Dest, std.li* _Al)
    {
        for (; _First != _Last; _First++, _Dest++)
            ConstructSocketListener(_Al, _Dest, _First);
        return _Dest;
    }

    internal static unsafe AttachedTimerListener* bla(AttachedTimerListener* _First, AttachedTimerListener* _Last, AttachedTimerListener* _Dest, std.ll* _Al)
    {
        for (; _First != _Last; _First++, _Dest++)
            ConstructTimerListener(_Al, _Dest, _First);
        return _Dest;
    }

    internal static unsafe std.kt* ble(std.kt* _First, std.kt* _Last, std.kt* _Dest, std.lr* _Al)
    {
        for (; _First != _Last; _First++, _Dest++)
            ConstructTimerQueueEntryAt(_Al, _Dest, _First);
        return _Dest;
    }

    // A timer-queue entry's due time (+0) and AttachedTimerListener (+8).
    internal static unsafe void bls(std.ly* p, double* _Val1, AttachedTimerListener* _Val2)
    {
        *(double*)p = *_Val1;
        bkd(null, (AttachedTimerListener*)((nint)p + 8), _Val2);
    }

    // A socket-listener pair's listener (+0) and socket (+4).
    internal static unsafe void blm(std.lz* p, PacketListener** _Val1, UdpSocket** _Val2)
    {
        *(int*)p = (int)*_Val1;
        *(int*)((nint)p + 4) = (int)*_Val2;
    }

    internal static unsafe std.ku* blh(std.ku* p, std.le* _Ptr)
    {
        *(int*)((nint)p + 8) = (int)_Ptr;
        return p;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool blr(std.le* _Left, std.le* _Right)
    {
        return *(int*)_Left == *(int*)_Right && *(int*)((nint)_Left + 4) == *(int*)((nint)_Right + 4);
    }

    internal static unsafe void ConstructSocketListenerVector(std.ld* p)
    {
        std.gy al;
        ConstructContainer((std._Container_base12*)p, WrapSocketListenerAllocator(&al, (std.li*)((nint)p + 16)));
    }

    internal static unsafe void DestroySocketListenerVector(std.ld* p)
    {
        TidySocketListeners(p);
        std.gy al;
        DestroyContainer((std._Container_base12*)p, WrapSocketListenerAllocator(&al, (std.li*)((nint)p + 16)));
    }

    internal static unsafe void ConstructTimerListenerVector(std.lf* p)
    {
        std.gy al;
        ConstructContainer((std._Container_base12*)p, WrapTimerListenerAllocator(&al, (std.ll*)((nint)p + 16)));
    }

    internal static unsafe void DestroyTimerListenerVector(std.lf* p)
    {
        TidyTimerListeners(p);
        std.gy al;
        DestroyContainer((std._Container_base12*)p, WrapTimerListenerAllocator(&al, (std.ll*)((nint)p + 16)));
    }

    internal static unsafe void ConstructPointerVector(std.lg* p)
    {
        std.gy al;
        ConstructContainer((std._Container_base12*)p, WrapPointerAllocator(&al, (std.lo*)((nint)p + 16)));
    }

    internal static unsafe void DestroyPointerVector(std.lg* p)
    {
        TidyPointerVector(p);
        std.gy al;
        DestroyContainer((std._Container_base12*)p, WrapPointerAllocator(&al, (std.lo*)((nint)p + 16)));
    }

    internal static unsafe void ConstructTimerQueue(std.lh* p)
    {
        std.gy al;
        ConstructContainer((std._Container_base12*)p, WrapTimerQueueAllocator(&al, (std.lr*)((nint)p + 16)));
    }

    internal static unsafe void DestroyTimerQueue(std.lh* p)
    {
        TidyTimerQueue(p);
        std.gy al;
        DestroyContainer((std._Container_base12*)p, WrapTimerQueueAllocator(&al, (std.lr*)((nint)p + 16)));
    }

    /// <summary>
    /// Implementation (52 bytes): +0 std.ld socket listeners, +20 std.lf timer listeners, +40 break
    /// flag, +44 / +48 read / write end of the pipe that wakes a waiting Run.
    /// </summary>
    internal static unsafe void ConstructMultiplexer(SocketReceiveMultiplexer* multiplexer)
    {
        SocketReceiveMultiplexer.Implementation* p = (SocketReceiveMultiplexer.Implementation*)@new(52);
        ConstructSocketListenerVector((std.ld*)p);
        ConstructTimerListenerVector((std.lf*)((nint)p + 20));
        *(int*)((nint)p + 40) = 0;
        pipe((int*)((nint)p + 44));
        *(SocketReceiveMultiplexer.Implementation**)multiplexer = p;
    }

    internal static unsafe void bdb(SocketReceiveMultiplexer.Implementation* p)
    {
        DestroySocketListenerVector((std.ld*)p);
        DestroyTimerListenerVector((std.lf*)((nint)p + 20));
        close(*(uint*)((nint)p + 44));
        close(*(uint*)((nint)p + 48));
    }

    internal static unsafe void bdc(SocketReceiveMultiplexer.Implementation* p, UdpSocket* socket, PacketListener* listener)
    {
        byte* pairBytes = stackalloc byte[8];
        std.le* pair = (std.le*)pairBytes;
        ConstructSocketListenerPair(pair, &listener, &socket);
        PushBackSocketListener((std.ld*)p, pair);
    }

    // Erase that pair: shift the tail down over it and destroy the last element.
    internal static unsafe void bdd(SocketReceiveMultiplexer.Implementation* p, UdpSocket* socket, PacketListener* listener)
    {
        byte* pairBytes = stackalloc byte[8];
        std.le* pair = (std.le*)pairBytes;
        ConstructSocketListenerPair(pair, &listener, &socket);
        std.le* last = *(std.le**)((nint)p + 8);
        std.le* found = FindSocketListener(*(std.le**)((nint)p + 4), last, pair);
        if (found != last)
        {
            bfz((std.ld*)p, found, last);
            std.le* end = CopySocketListenerRange(found + 1, last, found);
            DestroySocketListenerRange((std.ld*)p, end, last);
            *(std.le**)((nint)p + 8) = end;
        }
    }

    internal static unsafe void bde(SocketReceiveMultiplexer.Implementation* p, int periodMilliseconds, TimerListener* listener)
    {
        bde(p, periodMilliseconds, periodMilliseconds, listener);
    }

    internal static unsafe void bde(SocketReceiveMultiplexer.Implementation* p, int initialDelayMilliseconds, int periodMilliseconds, TimerListener* listener)
    {
        byte* attachedBytes = stackalloc byte[12];
        AttachedTimerListener* attached = (AttachedTimerListener*)attachedBytes;
        bcx(attached, initialDelayMilliseconds, periodMilliseconds, listener);
        PushBackTimerListener((std.lf*)((nint)p + 20), attached);
    }

    internal static unsafe void bdf(SocketReceiveMultiplexer.Implementation* p, TimerListener* listener)
    {
        std.lf* timers = (std.lf*)((nint)p + 20);
        AttachedTimerListener* last = *(AttachedTimerListener**)((nint)timers + 8);
        AttachedTimerListener* found = FindTimerListener(timers, listener);
        if (found != last)
        {
            bgi(timers, found, last);
            AttachedTimerListener* end = CopyTimerListenerRange(found + 1, last, found);
            DestroyTimerListenerRange(timers, end, last);
            *(AttachedTimerListener**)((nint)timers + 8) = end;
        }
    }

    // The first AttachedTimerListener of `listener`, or last.
    static unsafe AttachedTimerListener* FindTimerListener(std.lf* timers, TimerListener* listener)
    {
        AttachedTimerListener* it = *(AttachedTimerListener**)((nint)timers + 4);
        AttachedTimerListener* last = *(AttachedTimerListener**)((nint)timers + 8);
        while (it != last && *(TimerListener**)((nint)it + 8) != listener)
            it++;
        return it;
    }

    // Move the queue's last entry back past every later-due one (equal times keep their order).
    static unsafe void OrderLastTimerQueueEntry(std.lh* queue)
    {
        std.kt* first = *(std.kt**)((nint)queue + 4);
        long* e = (long*)(*(std.kt**)((nint)queue + 8) - 1);
        while (e != (long*)first && TimerQueueEntryLess((std.kt*)e, (std.kt*)(e - 3)))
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
    internal static unsafe void bdg(SocketReceiveMultiplexer.Implementation* p)
    {
        *(int*)((nint)p + 40) = 0;
        std.ld* sockets = (std.ld*)p;
        std.lf* timers = (std.lf*)((nint)p + 20);
        byte* queueBytes = stackalloc byte[20];
        std.lh* queue = (std.lh*)queueBytes;
        byte* handlesBytes = stackalloc byte[20];
        std.lg* handles = (std.lg*)handlesBytes;
        byte* entryBytes = stackalloc byte[24];
        std.kt* entry = (std.kt*)entryBytes;
        byte* remoteBytes = stackalloc byte[8];
        IpEndpointName* remote = (IpEndpointName*)remoteBytes;
        const int bufferSize = 65536;
        uint count = SocketListenerCount(sockets);
        uint n = count + 1;
        ConstructTimerQueue(queue);
        ConstructPointerVector(handles);
        sbyte* data = (sbyte*)@new(bufferSize);
        std.le* pairs = (std.le*)@new(count * 8);
        byte* fds = (byte*)@new(n * 8);
        try
        {
            double now = GetCurrentTimeMilliseconds(p);
            for (AttachedTimerListener* t = *(AttachedTimerListener**)((nint)timers + 4); t != *(AttachedTimerListener**)((nint)timers + 8); t++)
            {
                double due = now + *(int*)t;
                ConstructTimerQueueEntry(entry, &due, t);
                PushBackTimerQueueEntry(queue, entry);
                OrderLastTimerQueueEntry(queue);
            }

            CopySocketListenerRange(*(std.le**)((nint)p + 4), *(std.le**)((nint)p + 8), pairs);
            void* none = null;
            BuyPointerVector(handles, n);
            void** h = *(void***)((nint)handles + 4);
            *(void***)((nint)handles + 8) = FillPointerVector(handles, h, n, &none);
            for (uint i = 0; i < count; i++)
            {
                UdpSocket* socket = *(UdpSocket**)((nint)(pairs + i) + 4);
                h[i] = bcl(*(UdpSocket.Implementation**)((nint)socket + 4));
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
                    double wait = *(double*)*(std.kt**)((nint)queue + 4) - GetCurrentTimeMilliseconds(p);
                    timeout = wait > 0 ? (int)wait : 0;
                }
                if (poll(fds, n, timeout) < 0)
                {
                    if (Marshal.GetLastWin32Error() == 4)
                        continue;
                    throw new SEHException("poll failed");
                }
                if ((*(short*)(fds + count * 8 + 6) & 1) != 0)
                    read(*(int*)((nint)p + 44), data, 64);

                for (uint i = 0; i < count && *(int*)((nint)p + 40) == 0; i++)
                {
                    // Readable, or an error (POLLERR 8) that only a read clears, or closed (POLLNVAL 0x20).
                    if ((*(short*)(fds + i * 8 + 6) & 0x29) == 0)
                        continue;
                    std.le* pair = pairs + i;
                    std.le* last = *(std.le**)((nint)p + 8);
                    // A detached pair's socket is waited on no more: its packets stay in it.
                    if (FindSocketListener(*(std.le**)((nint)p + 4), last, pair) == last)
                    {
                        *(int*)(fds + i * 8) = -1;
                        continue;
                    }
                    // One read a round from a socket attached more than once: a second would block.
                    for (uint j = i + 1; j < count; j++)
                        if (*(int*)(fds + j * 8) == *(int*)(fds + i * 8))
                            *(short*)(fds + j * 8 + 6) = 0;
                    int size = bcw(*(UdpSocket**)((nint)pair + 4), remote, data, bufferSize);
                    if (size > 0)
                    {
                        PacketListener* listener = *(PacketListener**)pair;
                        var processPacket = (delegate*<PacketListener*, sbyte*, int, IpEndpointName*, void>)**(nint**)listener;
                        processPacket(listener, data, size, remote);
                    }
                }

                // At most one firing per queued entry a round, so a zero period cannot spin here.
                now = GetCurrentTimeMilliseconds(p);
                for (uint k = TimerQueueCount(queue); k > 0 && *(int*)((nint)p + 40) == 0; k--)
                {
                    std.kt* first = *(std.kt**)((nint)queue + 4);
                    std.kt* last = *(std.kt**)((nint)queue + 8);
                    if (*(double*)first > now)
                        break;
                    CopyTimerQueueEntry(entry, first);
                    bhc(queue, first, last);
                    memmove(first, first + 1, (uint)((last - first - 1) * 24));
                    *(std.kt**)((nint)queue + 8) = last - 1;
                    TimerListener* listener = *(TimerListener**)((nint)entry + 16);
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
            DestroyTimerQueue(queue);
            DestroyPointerVector(handles);
            delete(data);
            delete(pairs);
            delete(fds);
        }
    }

    internal static unsafe void bdh(SocketReceiveMultiplexer.Implementation* p)
    {
        *(int*)((nint)p + 40) = 1;
    }

    internal static unsafe void bdi(SocketReceiveMultiplexer.Implementation* p)
    {
        *(int*)((nint)p + 40) = 1;
        byte b = 0;
        write(*(int*)((nint)p + 48), &b, 1);
    }

    internal static unsafe void RunUntilSigInt(SocketReceiveMultiplexer* multiplexer)
    {
        multiplexerInstanceToAbortWithSigInt_ = multiplexer;
        signal(2, Marshal.GetFunctionPointerForDelegate(interruptSignalHandler));
        try
        {
            Run(multiplexer);
        }
        finally
        {
            signal(2, 0);
            multiplexerInstanceToAbortWithSigInt_ = null;
        }
    }
}
