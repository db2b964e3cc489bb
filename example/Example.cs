/*
 * Parses a port and an optional number of seconds, binds a UDP socket to the loopback address, and
 * prints every OSC packet that arrives until SIGINT or the timeout. Main builds two listener
 * objects by hand, each with a one-slot vtable whose slot 0 points at ProcessPacket or
 * TimerExpired. It attaches them to a multiplexer and blocks in RunUntilSigInt. The static
 * multiplexer pointer is the only state shared with TimerExpired, and it addresses a local in
 * Main, so it is usable only while Run is active. Teardown order is multiplexer, socket, then the
 * listener blocks.
 */
using System;
using System.Runtime.InteropServices;

// example PORT [SECONDS]: print the OSC packets that arrive on 127.0.0.1:PORT until Ctrl+C or SECONDS.
internal static unsafe class Example
{
    /// <summary>
    /// Set before Run starts and read by TimerExpired; it points at Main's stack local mux.
    /// </summary>
    static SocketReceiveMultiplexer* multiplexer;

    static int Main(string[] args)
    {
        int port = 0, seconds = 0;
        // The port must parse and lie in 1..65535. SECONDS, if given, must be at least 1, so
        // seconds stays 0 when it is absent. For example, "9000 0" is rejected and "9000" is
        // accepted.
        if (args.Length < 1 || args.Length > 2 || !int.TryParse(args[0], out port) || port < 1 || port > 65535
            || (args.Length == 2 && (!int.TryParse(args[1], out seconds) || seconds < 1)))
        {
            Console.Error.WriteLine("usage: example PORT [SECONDS]");
            // Exit codes are 2 for bad arguments, 1 when binding fails and 0 after a normal stop.
            return 2;
        }

        UdpSocket socket = default;
        IpEndpointName local = default;
        Module1.ConstructUdpSocket(&socket);
        try
        {
            Module1.ConstructIpEndpointName(&local, 0x7F000001u, port);
            Module1.Bind(&socket, &local);
        }
        catch (SEHException e)
        {
            Console.Error.WriteLine(e.Message);
            // The socket was constructed before the try, so it must be destroyed on this
            // early-return path too.
            Module1.DestroyUdpSocket(&socket);
            return 1;
        }

        // Listener objects: +0 points at a one-slot vtable.
        PacketListener* packetListener = (PacketListener*)NewListener(
            (nint)(delegate*<PacketListener*, sbyte*, int, IpEndpointName*, void>)&ProcessPacket);
        // NewListener wraps each function pointer in a vtable and an object, which is the shape
        // Run dereferences to call slot 0.
        TimerListener* timerListener = (TimerListener*)NewListener(
            (nint)(delegate*<TimerListener*, void>)&TimerExpired);

        SocketReceiveMultiplexer mux = default;
        multiplexer = &mux;
        Module1.ConstructMultiplexer(&mux);
        Module1.AttachSocketListener(&mux, &socket, packetListener);
        // With SECONDS = 5 the period is 5000 ms, and the first firing breaks the run. With no
        // SECONDS, no timer is attached.
        if (seconds > 0)
            Module1.AttachPeriodicTimerListener(&mux, seconds * 1000, timerListener);
        Console.WriteLine($"listening on 127.0.0.1:{port}");
        Console.Out.Flush();

        // Blocks until TimerExpired breaks the loop or SIGINT arrives.
        Module1.RunUntilSigInt(&mux);

        Module1.DestroyMultiplexer(&mux);
        Module1.DestroyUdpSocket(&socket);
        // Listener blocks are freed only after the multiplexer that calls them has been destroyed.
        FreeListener(packetListener);
        FreeListener(timerListener);
        Console.WriteLine("stopped");
        return 0;
    }

    /// <summary>
    /// Allocates two 4-byte blocks: a one-slot vtable holding the function pointer, and the object
    /// whose first word points at that vtable. Run reaches slot 0 by dereferencing the object
    /// twice. The 4-byte sizes assume 32-bit pointers.
    /// </summary>
    static void* NewListener(nint slot0)
    {
        nint* vtable = (nint*)Module1.@new(4);
        vtable[0] = slot0;
        nint* listener = (nint*)Module1.@new(4);
        listener[0] = (nint)vtable;
        return listener;
    }

    /// <summary>
    /// Frees the vtable, reached through the object's first word, before freeing the object itself.
    /// </summary>
    static void FreeListener(void* listener)
    {
        Module1.delete(*(void**)listener);
        Module1.delete(listener);
    }

    static void TimerExpired(TimerListener* self)
    {
        // Only sets the break flag. This runs on Run's own thread, so Run stops once this callback
        // returns and no pipe wakeup is needed.
        Module1.Break(multiplexer);
    }

    static void ProcessPacket(PacketListener* self, sbyte* data, int size, IpEndpointName* from)
    {
        // The endpoint holds the IPv4 address as a host-order uint at +0 and the port as an int at
        // +4. For example, 0x7F000001 prints as 127.0.0.1.
        uint a = *(uint*)from;
        Console.WriteLine($"from {a >> 24}.{(a >> 16) & 255}.{(a >> 8) & 255}.{a & 255}:{*(int*)((nint)from + 4)}");
        // The packet view is filled by hand, with the data pointer at +0 and the size at +4. It
        // points into Run's reused receive buffer, so nothing built from it may outlive this call.
        osc.ReceivedPacket packet = default;
        *(sbyte**)&packet = data;
        *(int*)((byte*)&packet + 4) = size;
        // Parse errors surface as SEHException and are printed as malformed without stopping the
        // run.
        try
        {
            if (Module1.PacketIsBundle(&packet))
            {
                osc.ReceivedBundle bundle = default;
                Module1.ConstructReceivedBundle(&bundle, &packet);
                PrintBundle(&bundle, data, "");
            }
            else
            {
                osc.ReceivedMessage message = default;
                Module1.ConstructReceivedMessage(&message, &packet);
                // The message view's first word is read as a NUL-terminated string and printed.
                Console.WriteLine("message " + new string(*(sbyte**)&message));
            }
        }
        catch (SEHException e)
        {
            Console.WriteLine("malformed: " + e.Message);
        }
        // Flushes each packet's lines before Run goes back to waiting.
        Console.Out.Flush();
    }

    // Prints a bundle's time tag, its element count and each element, walking from contents + 16.
    static void PrintBundle(osc.ReceivedBundle* bundle, sbyte* contents, string indent)
    {
        // The element count is read from the bundle view at +8.
        int count = *(int*)((nint)bundle + 8);
        Console.WriteLine($"{indent}bundle time {Module1.BundleTimeTag(bundle)} elements {count}");
        // Under the OSC bundle format, the first 16 bytes are the "#bundle" string and the 8-byte
        // time tag, so the elements start at +16.
        sbyte* p = contents + 16;
        for (int i = 0; i < count; i++)
        {
            // Only the element's first word, its position in the packet, is set before the helpers
            // read it.
            osc.ReceivedBundleElement element = default;
            *(sbyte**)&element = p;
            if (Module1.BundleElementIsBundle(&element))
            {
                osc.ReceivedBundle inner = default;
                Module1.ConstructReceivedBundle(&inner, &element);
                // Nested bundles recurse with two more spaces of indent, and their contents
                // pointer comes from the element rather than from +16 of the outer packet.
                PrintBundle(&inner, Module1.BundleElementContents(&element), indent + "  ");
            }
            else
            {
                osc.ReceivedMessage message = default;
                Module1.ConstructReceivedMessage(&message, &element);
                Console.WriteLine($"{indent}  element " + new string(*(sbyte**)&message));
            }
            // Each element is a 4-byte size followed by that many bytes. For example, a 20-byte
            // element advances p by 24.
            p += 4 + Module1.BundleElementSize(&element);
        }
    }
}
