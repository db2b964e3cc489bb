/*
 * Drives a SocketReceiveMultiplexer over loopback UDP sockets, with listener objects built by hand
 * in native memory whose callbacks append to a shared log. Log calls Break once the log reaches
 * stopAt entries, and every multiplexer also gets a 3000 ms id-0 timer that logs and breaks, so a
 * Run that never reaches its count still returns. The callbacks read the static mux and own, so
 * each test sets them before Run. The tests cover delivery order, detaching from inside callbacks,
 * timer order and how Run and RunUntilSigInt end.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using Xunit;

public unsafe class MultiplexerTests
{
    /// <summary>
    /// Sends signal 2 (SIGINT) to this process from timer 9's callback.
    /// </summary>
    [DllImport("libc")] static extern int raise(int sig);

    static SocketReceiveMultiplexer* mux;
    static readonly List<string> log = new List<string>();
    static int stopAt;
    static UdpSocket* own;

    // A listener: +0 points at its one-slot vtable (+4), +8 an id for the log.
    static void* Listener(int id, nint slot0)
    {
        // Twelve bytes: p[0] holds the address of p[1], so p[1] serves as a one-slot vtable, and
        // p[2] is the id the callbacks read at +8.
        nint* p = (nint*)Module1.@new(12);
        p[0] = (nint)(p + 1);
        p[1] = slot0;
        p[2] = id;
        return p;
    }

    static PacketListener* Packets(int id) => (PacketListener*)Listener(id, (nint)(delegate*<PacketListener*, sbyte*, int, IpEndpointName*, void>)&ProcessPacket);
    static TimerListener* Timer(int id) => (TimerListener*)Listener(id, (nint)(delegate*<TimerListener*, void>)&TimerExpired);

    // Id 5 detaches its own pair.
    static void ProcessPacket(PacketListener* self, sbyte* data, int size, IpEndpointName* from)
    {
        if (*(int*)((nint)self + 8) == 5)
            Module1.DetachSocketListener(mux, own, self);
        // Each entry is id:payload:sender port, the port read from offset 4 of the endpoint so it
        // can be compared with the sending socket's port.
        Log($"{*(int*)((nint)self + 8)}:{new string(data, 0, size)}:{*(int*)((nint)from + 4)}");
    }

    // Id 0 is the safety timer (logs and breaks); id 4 detaches itself; id 9 raises SIGINT.
    static void TimerExpired(TimerListener* self)
    {
        int id = *(int*)((nint)self + 8);
        if (id == 4)
            Module1.DetachPeriodicTimerListener(mux, self);
        if (id == 9)
            raise(2);
        Log(id.ToString());
        if (id == 0)
            Module1.Break(mux);
    }

    static void Log(string entry)
    {
        log.Add(entry);
        // With stopAt 0 this never fires, since the count is at least 1 after Add, leaving only
        // timers or other breaks to end Run.
        if (log.Count == stopAt)
            Module1.Break(mux);
    }

    static SocketReceiveMultiplexer* NewMultiplexer(int stopAfter)
    {
        log.Clear();
        stopAt = stopAfter;
        mux = (SocketReceiveMultiplexer*)Module1.@new(4);
        Module1.ConstructMultiplexer(mux);
        Module1.AttachPeriodicTimerListener(mux, 3000, Timer(0));
        return mux;
    }

    // A socket bound to loopback and a port of the system's choosing.
    static UdpSocket* Bound(out int port)
    {
        UdpSocket* s = UdpTests.Open();
        port = UdpTests.Port(s);
        return s;
    }

    static void Close(params nint[] sockets)
    {
        foreach (nint s in sockets)
            UdpTests.Close((UdpSocket*)s);
    }

    [Fact]
    public void RunHandsEachSocketsPacketsToItsListenerUntilThatPairIsDetached()
    {
        int pa, pb, pc, ps;
        UdpSocket* a = Bound(out pa), b = Bound(out pb), c = Bound(out pc), s = Bound(out ps);
        PacketListener* l1 = Packets(1), l2 = Packets(2);
        var m = NewMultiplexer(2);
        Module1.AttachSocketListener(m, a, l1);
        Module1.AttachSocketListener(m, b, l2);
        Module1.AttachSocketListener(m, c, Packets(3));
        // l1 was never attached to b, then l2's pair is removed, so the "b" datagram reaches no
        // listener and is absent from the log.
        Module1.DetachSocketListener(m, b, l1);
        Module1.DetachSocketListener(m, b, l2);
        UdpTests.SendTo(s, pa, "apple");
        UdpTests.SendTo(s, pb, "b");
        UdpTests.SendTo(s, pc, "cherry");
        Module1.Run(m);
        Assert.Equal(new[] { $"1:apple:{ps}", $"3:cherry:{ps}" }, log);

        // Break inside a listener ends Run after that call; the other packet waits for the next Run.
        UdpTests.SendTo(s, pc, "c2");
        UdpTests.SendTo(s, pa, "a2");
        stopAt = 3;
        Module1.Run(m);
        // c2 was sent before a2, yet a2 is logged first: in this pass a's listener ran before c's.
        Assert.Equal($"1:a2:{ps}", log[2]);
        Assert.Equal(3, log.Count);
        stopAt = 4;
        Module1.Run(m);
        Assert.Equal(new[] { $"1:apple:{ps}", $"3:cherry:{ps}", $"1:a2:{ps}", $"3:c2:{ps}" }, log);
        Module1.DestroyMultiplexer(m);
        Close((nint)a, (nint)b, (nint)c, (nint)s);
    }

    [Fact]
    public void RunReadsASharedSocketOnceAndNeitherSpinsOnASocketErrorNorReadsADetachedSocket()
    {
        int pa, pd, pf, ps;
        UdpSocket* a = Bound(out pa), s = Bound(out ps), e = Bound(out _), f = Bound(out pf);
        own = Bound(out pd);
        // f's port now has no receiver, so e's one-byte send to it is refused and the error
        // surfaces on e.
        UdpTests.Close(f);
        // Eight bytes that hold the endpoint and also serve as the one byte sent.
        var to = stackalloc byte[8];
        Module1.Connect(e, Module1.ConstructIpEndpointName((IpEndpointName*)to, 0x7F000001u, pf));
        Module1.Send(e, (sbyte*)to, 1);
        var m = NewMultiplexer(0);
        // This 200 ms id-0 timer ends the Run, because NewMultiplexer(0) never stops on count.
        Module1.AttachPeriodicTimerListener(m, 200, Timer(0));
        Module1.AttachSocketListener(m, a, Packets(1));
        // Two listeners share a, yet only listener 1 appears for x in the expected log.
        Module1.AttachSocketListener(m, a, Packets(2));
        Module1.AttachSocketListener(m, own, Packets(5));
        Module1.AttachSocketListener(m, e, Packets(6));
        UdpTests.SendTo(s, pa, "x");
        UdpTests.SendTo(s, pd, "d1");
        UdpTests.SendTo(s, pd, "d2");
        // y is sent about 1000 ms in, after the 200 ms break, so it must not be logged.
        var late = new Thread(() => { Thread.Sleep(1000); UdpTests.SendTo(s, pa, "y"); });
        late.Start();
        Module1.Run(m);
        late.Join();
        // No entry for 6 means e's error gave no callback, and d2 never reached listener 5 after
        // it detached itself.
        Assert.Equal(new[] { $"1:x:{ps}", $"5:d1:{ps}", "0" }, log);

        // The refused send's error was read off e, and d2 waits in the detached socket.
        UdpSocket* g = UdpTests.Open(0);
        // g takes the closed f's port, so z arrives from the address e is connected to; e
        // receiving it shows e still works after its error was read.
        Module1.Bind(g, Module1.ConstructIpEndpointName((IpEndpointName*)to, 0x7F000001u, pf));
        UdpTests.SendTo(g, UdpTests.Port(e), "z");
        UdpTests.SendTo(s, pd, "d3");
        UdpTests.Receive(e, "z", pf);
        // d2 is still the next datagram in own, ahead of d3.
        UdpTests.Receive(own, "d2", ps);
        Module1.DestroyMultiplexer(m);
        Close((nint)a, (nint)s, (nint)e, (nint)g, (nint)own);
    }

    [Fact]
    public void TimersFireInDueOrderEveryPeriodUntilBreakAndDetachedOnesNever()
    {
        var m = NewMultiplexer(7);
        TimerListener* detached = Timer(3);
        Module1.AttachPeriodicTimerListener(m, 30, Timer(1));
        // The three-argument form takes a first delay then a period: (5, 20) is detached before
        // Run, (10, 45) is due at 10, 55, 100, (40, 10) fires at 40 then detaches itself, and
        // Timer(1) with 30 alone is due at 30, 60, 90.
        Module1.AttachPeriodicTimerListener(m, 5, 20, detached);
        Module1.AttachPeriodicTimerListener(m, 10, 45, Timer(2));
        Module1.AttachPeriodicTimerListener(m, 40, 10, Timer(4));
        Module1.DetachPeriodicTimerListener(m, detached);
        var clock = Stopwatch.StartNew();
        Module1.Run(m);
        // Due at 10, 30, 40, 55, 60, 90, 100; the 7th call breaks, so nothing fires after it.
        Assert.Equal(new[] { "2", "1", "4", "2", "1", "1", "2" }, log);
        // The last firing is due at 100 ms; the upper bound stays below the 3000 ms safety timer.
        Assert.InRange(clock.ElapsedMilliseconds, 95, 2500);
        Module1.DestroyMultiplexer(m);
    }

    [Fact]
    public void AsynchronousBreakOrSigIntEndsRunUntilSigIntWhichRestoresTheDefault()
    {
        int pa;
        UdpSocket* a = Bound(out pa);
        var m = NewMultiplexer(0);
        Module1.AttachSocketListener(m, a, Packets(1));
        // Breaks from another thread while RunUntilSigInt waits with no traffic.
        var breaker = new Thread(() => { Thread.Sleep(50); Module1.AsynchronousBreak(m); });
        breaker.Start();
        var clock = Stopwatch.StartNew();
        Module1.RunUntilSigInt(m);
        breaker.Join();
        Assert.Empty(log);
        Assert.InRange(clock.ElapsedMilliseconds, 40, 2500);
        // signal returns the previous handler; 0 shows SIGINT is back to the default after
        // RunUntilSigInt returns.
        Assert.Equal((nint)0, Module1.signal(2, 0));

        // Due at 20 ms, it raises SIGINT inside its callback and still logs 9 afterwards, and Run
        // ends before a second firing.
        Module1.AttachPeriodicTimerListener(m, 20, 1000, Timer(9));
        Module1.RunUntilSigInt(m);
        Assert.Equal(new[] { "9" }, log);
        // After the SIGINT path the static multiplexer pointer is cleared, and the next line shows
        // the default handler restored again.
        Assert.True(Module1.multiplexerInstanceToAbortWithSigInt_ == null);
        Assert.Equal((nint)0, Module1.signal(2, 0));
        Module1.DestroyMultiplexer(m);
        Close((nint)a);
    }
}
