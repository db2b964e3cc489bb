/*
 * Exercises a native UDP socket wrapper through raw pointers, checking endpoint conversion,
 * binding, sending, receiving and port release over loopback. Open allocates and constructs a
 * socket and may bind it; Close destroys and frees it, so every socket a test opens goes through
 * Close. Port asks a socket which local endpoint a packet to loopback would leave from. Receive
 * and SendTo pass ASCII text between sockets, and Receive also checks the sender's endpoint.
 * Endpoints are 8-byte blocks holding an int address followed by an int port.
 */
using System.Runtime.InteropServices;
using Xunit;

public unsafe class UdpTests
{
    const uint Loopback = 0x7F000001;

    /// <summary>
    /// An address of 0 leaves the socket unbound; any other address is bound with port 0 and the
    /// bind is asserted to have taken effect.
    /// </summary>
    internal static UdpSocket* Open(uint address = Loopback)
    {
        var s = (UdpSocket*)Module1.@new(8);
        Module1.ConstructUdpSocket(s);
        if (address != 0)
        {
            var e = stackalloc byte[8];
            Module1.Bind(s, Module1.ConstructIpEndpointName((IpEndpointName*)e, address, 0));
            Assert.True(Module1.IsBound(s));
        }
        return s;
    }

    internal static void Close(UdpSocket* s)
    {
        // Destroy runs before delete because it still works on the object's memory, which delete
        // then frees.
        Module1.DestroyUdpSocket(s);
        Module1.delete(s);
    }

    // The port a packet to loopback leaves from (LocalEndpointFor).
    internal static int Port(UdpSocket* s, int[] address = null)
    {
        var r = stackalloc byte[8];
        var e = stackalloc byte[8];
        Module1.LocalEndpointFor(s, (IpEndpointName*)r, Module1.ConstructIpEndpointName((IpEndpointName*)e, Loopback, 9));
        // Callers pass a one-element array to get the address field as well; the tests compare it
        // with Loopback.
        if (address != null) address[0] = *(int*)r;
        return *(int*)(r + 4);
    }

    /// <summary>
    /// The text must fit the 32-byte buffer; ReceiveFrom must return exactly its length, and the
    /// sender must be loopback at fromPort.
    /// </summary>
    internal static void Receive(UdpSocket* s, string text, int fromPort)
    {
        var buffer = stackalloc sbyte[32];
        var from = stackalloc int[2];
        Assert.Equal(text.Length, Module1.ReceiveFrom(s, (IpEndpointName*)from, buffer, 32));
        Assert.Equal(text, new string(buffer, 0, text.Length));
        Assert.Equal(new[] { (int)Loopback, fromPort }, new[] { from[0], from[1] });
    }

    internal static void SendTo(UdpSocket* s, int port, string text)
    {
        var e = stackalloc byte[8];
        // ASCII gives one byte per character, so text.Length is also the byte count; fixed pins
        // the array during the native call.
        fixed (byte* d = System.Text.Encoding.ASCII.GetBytes(text))
            Module1.SendTo(s, Module1.ConstructIpEndpointName((IpEndpointName*)e, Loopback, port), (sbyte*)d, text.Length);
    }

    [Fact]
    public void EndpointsDefaultToAnyAndConvertToNetworkOrderAndBack()
    {
        var e = stackalloc int[2];
        var a = stackalloc byte[16];
        Module1.ConstructIpEndpointName((IpEndpointName*)e);
        Assert.Equal(new[] { -1, -1 }, new[] { e[0], e[1] });
        // The default -1 fields convert to family 2 in the first two bytes, then a zero port and a
        // zero address.
        Module1.SockAddrFromEndpoint((sockaddr_in*)a, (IpEndpointName*)e);
        Assert.Equal(new byte[] { 2, 0, 0, 0, 0, 0, 0, 0 }, new[] { a[0], a[1], a[2], a[3], a[4], a[5], a[6], a[7] });
        // Converting back overwrites the preset 5, 5 with -1, so a zero address and port map to
        // the default.
        Module1.EndpointFromSockAddr(Module1.ConstructIpEndpointName((IpEndpointName*)e, 5, 5), (sockaddr_in*)a);
        Assert.Equal(new[] { -1, -1 }, new[] { e[0], e[1] });

        Module1.ConstructIpEndpointName((IpEndpointName*)e, Loopback, 0x2328);
        Assert.Equal(new[] { (int)Loopback, 0x2328 }, new[] { e[0], e[1] });
        Module1.SockAddrFromEndpoint((sockaddr_in*)a, (IpEndpointName*)e);
        // Port and address are written most significant byte first, as 23 28 and 7F 00 00 01,
        // while the family stays low byte first.
        Assert.Equal(new byte[] { 2, 0, 0x23, 0x28, 0x7F, 0, 0, 1 }, new[] { a[0], a[1], a[2], a[3], a[4], a[5], a[6], a[7] });
        Module1.EndpointFromSockAddr((IpEndpointName*)e, (sockaddr_in*)a);
        Assert.Equal(new[] { (int)Loopback, 0x2328 }, new[] { e[0], e[1] });
    }

    [Fact]
    public void BoundSocketGetsSendToWithSenderAndConnectedSendReachesPeer()
    {
        // c stays unbound so that Connect, not Bind, gives it its local port.
        UdpSocket* a = Open(), b = Open(), c = Open(0);
        int[] address = new int[1];
        int port = Port(a, address);
        Assert.Equal((int)Loopback, address[0]);
        Assert.NotEqual(-1, port);
        Assert.False(Module1.IsBound(c));

        SendTo(b, port, "hello");
        // The port Port(b) reports must match the source endpoint that ReceiveFrom reports.
        Receive(a, "hello", Port(b));

        var e = stackalloc byte[8];
        Module1.Connect(c, Module1.ConstructIpEndpointName((IpEndpointName*)e, Loopback, port));
        fixed (byte* d = new byte[] { (byte)'h', (byte)'i' })
            Module1.Send(c, (sbyte*)d, 2);
        Receive(a, "hi", Port(c));
        Close(a); Close(b); Close(c);
    }

    [Fact]
    public void LocalEndpointForKeepsAPortBoundAsAnyAndTheSocketReceiving()
    {
        // uint.MaxValue binds a to the wildcard address that a default endpoint holds.
        UdpSocket* a = Open(uint.MaxValue), b = Open();
        int[] address = new int[1];
        int port = Port(a, address);
        Assert.Equal((int)Loopback, address[0]);
        // Port still reports loopback as the source, returns the same port on a second call, and
        // leaves a able to receive.
        Assert.Equal(port, Port(a));
        SendTo(b, port, "still");
        Receive(a, "still", Port(b));
        Close(a); Close(b);
    }

    [Fact]
    public void BindingAHeldPortRaisesAndDestroyingReleasesIt()
    {
        UdpSocket* a = Open(), b = Open(0);
        int port = Port(a);
        var e = stackalloc byte[8];
        Module1.ConstructIpEndpointName((IpEndpointName*)e, Loopback, port);
        // Binding b to the port a holds throws an SEHException with the native message and leaves
        // b unbound.
        var x = Assert.Throws<SEHException>(() => Module1.Bind(b, (IpEndpointName*)e));
        Assert.Equal("unable to bind udp socket", x.Message);
        Assert.False(Module1.IsBound(b));
        Close(a);
        UdpSocket* c = Open(0);
        Module1.Connect(c, (IpEndpointName*)e);
        var d = stackalloc sbyte[4];
        Module1.Send(c, d, 4);
        Assert.Equal(0, Module1.ReceiveFrom(c, (IpEndpointName*)e, d, 4)); // refused: nobody holds the port
        Close(c);
        // With a closed, binding b to the same endpoint now succeeds and b reports that port.
        Module1.Bind(b, (IpEndpointName*)e);
        Assert.Equal(port, Port(b));
        Close(b);
    }
}
