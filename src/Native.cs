/*
 * Gives each native type used across Module1 a fixed byte size and no fields, so that sizeof,
 * stackalloc and pointer arithmetic match the layouts that other methods reach only through byte
 * offsets such as +4 or +20. The shared part of Module1 adds process-wide values, the libc entry
 * points the other files call, and heap allocation as new and delete, which the allocator-backed
 * blocks in the program reach through their allocate and deallocate helpers.
 */
using System.Runtime.InteropServices;

// The native types of the 32-bit C++ build: opaque blocks of the sizes its offsets use.
namespace std
{
    /// <summary>
    /// A narrow string is 32 bytes: the container proxy at +0, inline chars or a heap pointer at
    /// +4, the size at +20, the capacity at +24 and the allocator at +28. StringAssignContents
    /// treats the chars as inline while the capacity is below 16.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 32)] internal struct String { }
    [StructLayout(LayoutKind.Sequential, Size = 32)] internal struct WideString { }
    /// <summary>
    /// The 20-byte vectors hold the proxy at +0, the first, last and end element pointers at +4, +8
    /// and +12, and the allocator at +16, as the reallocate and construct methods in Vectors.cs
    /// write them.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 20)] internal struct ApiVector { }
    /// <summary>
    /// 76 bytes are one int at +0, which ConstructStringStream zeroes, followed by the 72-byte
    /// string buffer at +4.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 76)] internal struct StringStream { }
    [StructLayout(LayoutKind.Sequential, Size = 60)] internal struct StreamBuf { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct StreamPosition { }
    [StructLayout(LayoutKind.Sequential, Size = 20)] internal struct UIntVector { }
    [StructLayout(LayoutKind.Sequential, Size = 20)] internal struct IntVector { }
    [StructLayout(LayoutKind.Sequential, Size = 72)] internal struct StringBuf { }
    /// <summary>
    /// Allocators carry no data. Size 1 keeps them addressable, since the methods pass them by
    /// pointer at a fixed offset inside their container.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct CharAllocator { }
    /// <summary>
    /// Each 12-byte iterator is an 8-byte iterator base (proxy, next iterator) followed by the
    /// element pointer at +8.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct StringIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct StringConstIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct WideCharAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct UIntAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct UIntVectorConstIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct UIntVectorIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct IntAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct IntVectorIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct IntVectorConstIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct ApiAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct ApiVectorIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct ApiVectorConstIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct StringIteratorBase { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct UIntVectorIteratorBase { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct IntVectorIteratorBase { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ApiVectorIteratorBase { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct ProxyAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct TimerQueueEntry { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct SocketListenerIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct SocketListenerConstIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct TimerListenerIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct TimerListenerConstIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct TimerQueueIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct SocketListenerIteratorBase { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct TimerListenerIteratorBase { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct TimerQueueConstIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct TimerQueueIteratorBase { }
    [StructLayout(LayoutKind.Sequential, Size = 20)] internal struct SocketListenerVector { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct SocketListenerPair { }
    [StructLayout(LayoutKind.Sequential, Size = 20)] internal struct TimerListenerVector { }
    [StructLayout(LayoutKind.Sequential, Size = 20)] internal struct PointerVector { }
    [StructLayout(LayoutKind.Sequential, Size = 20)] internal struct TimerQueue { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct SocketListenerAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct TimerListenerAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct PointerAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct TimerQueueAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct TimerQueueEntryBase { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct SocketListenerPairBase { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct _Container_base12 { }
    /// <summary>
    /// A proxy is two words: the owning container and the head of its iterator list. These are the
    /// two ints that AllocatorConstructProxy copies.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct _Container_proxy { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct _Iterator_base12 { }
    /// <summary>
    /// These tags carry no data and select an overload by type only; the uninitialized-move methods
    /// take the scalar one.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct _Scalar_ptr_iterator_tag { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct _Nonscalar_ptr_iterator_tag { }
}

namespace osc
{
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct Exception { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct MalformedMessageException { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct MalformedBundleException { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct WrongArgumentTypeException { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct MissingArgumentException { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct ExcessArgumentException { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ReceivedPacket { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ReceivedBundleElement { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct ReceivedMessage { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ReceivedMessageArgument { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct ReceivedBundle { }
}

[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct IpEndpointName { }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct sockaddr_in { }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct sockaddr { }
[StructLayout(LayoutKind.Sequential, Size = 12)] internal struct AttachedTimerListener { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct PacketListener { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct TimerListener { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct RtApi { }

internal struct RtAudio
{
    internal enum Api { }
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct UdpSocket
{
    [StructLayout(LayoutKind.Sequential, Size = 40)] internal struct Implementation { }
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct SocketReceiveMultiplexer
{
    // +0, +20 the socket-listener and timer-listener vectors, +40 the break flag, +44 and +48 the
    // read and write ends of the pipe that wakes a waiting Run.
    [StructLayout(LayoutKind.Sequential, Size = 52)] internal struct Implementation { }
}

unsafe partial class Module1
{
    /// <summary>
    /// Holds uint.MaxValue, the largest 32-bit size; the wide string's value is the same because
    /// both measure sizes in 32 bits.
    /// </summary>
    internal static uint StringNpos = uint.MaxValue;
    internal static uint WideStringNpos = uint.MaxValue;
    internal static int InitialConversionState;
    /// <summary>
    /// A static pointer, so it starts null until something stores a multiplexer in it.
    /// </summary>
    internal static SocketReceiveMultiplexer* multiplexerInstanceToAbortWithSigInt_;

    /// <summary>
    /// Sizes and counts are uint to match the 32-bit size_t of the native layouts.
    /// </summary>
    [DllImport("libc")] internal static extern void* malloc(uint size);
    [DllImport("libc")] internal static extern void free(void* ptr);
    [DllImport("libc")] internal static extern void* memmove(void* dest, void* src, uint count);
    [DllImport("libc")] internal static extern void* memset(void* dest, int c, uint count);
    [DllImport("libc")] internal static extern uint htonl(uint hostlong);
    [DllImport("libc")] internal static extern ushort htons(ushort hostshort);
    [DllImport("libc")] internal static extern uint ntohl(uint netlong);
    [DllImport("libc")] internal static extern ushort ntohs(ushort netshort);
    /// <summary>
    /// Handlers are passed and returned as nint function pointers; the C signal call returns the
    /// handler that was installed before.
    /// </summary>
    [DllImport("libc")] internal static extern nint signal(int signum, nint handler);
    /// <summary>
    /// SetLastError keeps errno after a failed sendto, so the caller can read it through Marshal.
    /// </summary>
    [DllImport("libc", SetLastError = true)] internal static extern int sendto(uint s, sbyte* buf, int len, int flags, sockaddr* to, int tolen);

    /// <summary>
    /// The C++ `new` and `delete`, on the C library's heap. `new` raises "bad allocation" when the
    /// heap gives no block.
    /// </summary>
    internal static void* @new(uint size)
    {
        // A size of 0 is passed on unchanged. malloc may answer that with null, which then raises
        // here like any failed allocation.
        void* ptr = malloc(size);
        if (ptr == null)
            throw new SEHException("bad allocation");
        return ptr;
    }

    /// <summary>
    /// free ignores a null pointer, so deleting a null block is allowed.
    /// </summary>
    internal static void delete(void* ptr)
    {
        free(ptr);
    }
}
