using System.Runtime.InteropServices;

unsafe partial class Module1
{
    [DllImport("libc", SetLastError = true)] internal static extern uint socket(int domain, int type, int protocol);
    [DllImport("libc", SetLastError = true)] internal static extern int bind(uint s, sockaddr* addr, int addrlen);
    [DllImport("libc", SetLastError = true)] internal static extern int connect(uint s, sockaddr* addr, int addrlen);
    [DllImport("libc", SetLastError = true)] internal static extern int send(uint s, sbyte* buf, int len, int flags);
    [DllImport("libc", SetLastError = true)] internal static extern int recvfrom(uint s, sbyte* buf, int len, int flags, sockaddr* from, int* fromlen);
    [DllImport("libc", SetLastError = true)] internal static extern int getsockname(uint s, sockaddr* addr, int* addrlen);
    [DllImport("libc", SetLastError = true)] internal static extern int close(uint fd);

    /// <summary>
    /// UdpSocket.Implementation: +1 bound flag, +2 connected flag, +4 socket, +8 connected address,
    /// +24 send-to address (both sockaddr_in).
    /// </summary>
    internal static unsafe void ConstructUdpSocket(UdpSocket* p)
    {
        UdpSocket.Implementation* impl = (UdpSocket.Implementation*)@new((uint)sizeof(UdpSocket.Implementation));
        memset(impl, 0, (uint)sizeof(UdpSocket.Implementation));
        *(uint*)((nint)impl + 4) = socket(2, 2, 0);
        if (*(int*)((nint)impl + 4) == -1)
        {
            delete(impl);
            throw new SEHException("unable to create udp socket");
        }
        *(short*)((nint)impl + 24) = 2;
        *(UdpSocket.Implementation**)((nint)p + 4) = impl;
    }

    internal static unsafe void DestroyUdpSocket(UdpSocket* p)
    {
        DeleteImplementation(*(UdpSocket.Implementation**)((nint)p + 4), 1);
    }

    internal static unsafe void DestroyUdpSocket(UdpSocket.Implementation* p)
    {
        if (*(int*)((nint)p + 4) != -1)
            close(*(uint*)((nint)p + 4));
    }

    /// <summary>
    /// LocalEndpointFor. The socket itself is not connected to remote: a temporary connect would
    /// drop other senders' packets meanwhile, and undoing it (AF_UNSPEC) releases a port bound as 0.
    /// The address is the socket's own (set once bound to one address or connected), else the
    /// route's source address from a scratch socket connected to remote; the port is the socket's
    /// own (any, -1, while it has none).
    /// </summary>
    internal static unsafe void LocalEndpointFor(UdpSocket.Implementation* p, IpEndpointName* result, IpEndpointName* remoteEndpoint)
    {
        sockaddr_in* own = stackalloc sockaddr_in[1];
        sockaddr_in* route = stackalloc sockaddr_in[1];
        int size = 16;
        getsockname(*(uint*)((nint)p + 4), (sockaddr*)own, &size);
        if (*(int*)((nint)own + 4) == 0)
        {
            uint s = socket(2, 2, 0);
            SockAddrFromEndpoint(route, remoteEndpoint);
            connect(s, (sockaddr*)route, 16);
            size = 16;
            getsockname(s, (sockaddr*)route, &size);
            close(s);
            *(int*)((nint)own + 4) = *(int*)((nint)route + 4);
        }
        EndpointFromSockAddr(result, own);
    }

    internal static unsafe void Connect(UdpSocket.Implementation* p, IpEndpointName* remoteEndpoint)
    {
        SockAddrFromEndpoint((sockaddr_in*)((nint)p + 8), remoteEndpoint);
        if (connect(*(uint*)((nint)p + 4), (sockaddr*)((nint)p + 8), 16) < 0)
            throw new SEHException("unable to connect udp socket");
        *(byte*)((nint)p + 2) = 1;
    }

    internal static unsafe void Send(UdpSocket.Implementation* p, sbyte* data, int size)
    {
        send(*(uint*)((nint)p + 4), data, size, 0);
    }

    internal static unsafe void Bind(UdpSocket.Implementation* p, IpEndpointName* localEndpoint)
    {
        sockaddr_in* addr = stackalloc sockaddr_in[1];
        SockAddrFromEndpoint(addr, localEndpoint);
        if (bind(*(uint*)((nint)p + 4), (sockaddr*)addr, 16) < 0)
            throw new SEHException("unable to bind udp socket");
        *(byte*)((nint)p + 1) = 1;
    }

    /// <summary>
    /// Bytes read (0 on error); the sender goes into remoteEndpoint.
    /// </summary>
    internal static unsafe int ReceiveFrom(UdpSocket.Implementation* p, IpEndpointName* remoteEndpoint, sbyte* data, int size)
    {
        sockaddr_in* from = stackalloc sockaddr_in[1];
        int fromSize = 16;
        int n = recvfrom(*(uint*)((nint)p + 4), data, size, 0, (sockaddr*)from, &fromSize);
        if (n < 0)
            return 0;
        EndpointFromSockAddr(remoteEndpoint, from);
        return n;
    }
}
