/*
 * Implements the storage side of the narrow and wide strings over their 32-byte layouts. Chars sit
 * inline at +4 while small and in a heap block otherwise, with the size at +20 and the capacity at
 * +24 kept in step by SetSize and the Reallocate methods. Reallocation copies the live chars
 * before the tidy step frees the old block, and move-assignment hands a heap block from one string
 * to another without copying it. Construction builds the container proxy first and then empties
 * the string; destruction frees the chars first and then the proxy.
 */
using System.Runtime.InteropServices;

// Narrow and wide strings, their char helpers, the string buffer's get and put areas, and the
// constructs and destroys of the string, wide string, string buffer and string stream.
unsafe partial class Module1
{
    /// <summary>
    /// memmove also handles overlapping ranges, so Copy and Move behave alike.
    /// </summary>
    internal static unsafe sbyte* CharTraitsCopy(sbyte* _First1, sbyte* _First2, uint _Count)
    {
        memmove(_First1, _First2, _Count);
        return _First1;
    }

    internal static unsafe sbyte* CharTraitsMove(sbyte* _First1, sbyte* _First2, uint _Count)
    {
        memmove(_First1, _First2, _Count);
        return _First1;
    }

    /// <summary>
    /// _Count is in chars of 2 bytes each, so 5 chars move 10 bytes.
    /// </summary>
    internal static unsafe char* WideCharTraitsCopy(char* _First1, char* _First2, uint _Count)
    {
        memmove(_First1, _First2, _Count * 2U);
        return _First1;
    }

    internal static unsafe char* WideCharTraitsMove(char* _First1, char* _First2, uint _Count)
    {
        memmove(_First1, _First2, _Count * 2U);
        return _First1;
    }

    internal static unsafe int CharToInt(sbyte* _Ch)
    {
        // The char is read as unsigned, so byte 0xE9 gives 233 rather than -23. This keeps every
        // char apart from the -1 of CharTraitsEof.
        return *(byte*)_Ch;
    }

    internal static int CharTraitsEof()
    {
        return -1;
    }

    /// <summary>
    /// Writes the size and a nul just past it; the buffer must already hold _Newsize + 1 chars.
    /// </summary>
    internal static unsafe void StringSetSize(std.String* p, uint _Newsize)
    {
        *(int*)((nint)p + 20) = (int)_Newsize;
        *(sbyte*)((nint)StringPtr(p) + (int)_Newsize) = 0;
    }

    internal static unsafe void WideStringSetSize(std.WideString* p, uint _Newsize)
    {
        *(int*)((nint)p + 20) = (int)_Newsize;
        *(char*)((nint)WideStringPtr(p) + (int)(_Newsize * 2U)) = '\0';
    }

    internal static unsafe void StringThrowInvalidPosition(std.String* p)
    {
        throw new SEHException("invalid string position");
    }

    internal static unsafe void WideStringThrowInvalidPosition(std.WideString* p)
    {
        throw new SEHException("invalid string position");
    }

    internal static unsafe void StringThrowTooLong(std.String* p)
    {
        throw new SEHException("string too long");
    }

    internal static unsafe void WideStringThrowTooLong(std.WideString* p)
    {
        throw new SEHException("string too long");
    }

    internal static unsafe void StringFill(std.String* p, uint _Off, uint _Count, sbyte _Ch)
    {
        // Only sets bytes; the size and terminator are left to the caller.
        memset((void*)((nint)StringPtr(p) + (int)_Off), (byte)_Ch, _Count);
    }

    /// <summary>
    /// Moves the first `_Oldlen` chars into a new heap block of capacity `_Newsize | 15`, or 1.5x
    /// the old capacity when larger, at most `StringMaxSize`. The old block is freed after the copy.
    /// </summary>
    internal static unsafe void StringReallocate(std.String* p, uint _Newsize, uint _Oldlen)
    {
        // StringMaxSize is read before anything changes, so the capacity below can be held to it.
        uint max = StringMaxSize(p);
        uint old = (uint)(*(int*)((nint)p + 24));
        uint cap = _Newsize | 15U;
        // Comparing max - old/2 with old tests whether old + old/2 would pass max, without
        // computing the sum. With old 40 and _Newsize 41, cap is 47 and grown 60, so 60 is used;
        // with old 15 and _Newsize 20 they are 31 and 22, so 31 is used.
        uint grown = max - old / 2U < old ? max : old + old / 2U;
        if (cap < grown)
            cap = grown;
        if (max < cap)
            cap = max;
        // One extra char is requested to hold the terminator.
        sbyte* ptr = CharAllocatorAllocate((std.CharAllocator*)((nint)p + 28), cap + 1U);
        // The chars are copied out before StringTidy frees the old block; only then are the new
        // pointer and capacity stored.
        if (0U < _Oldlen)
            CharTraitsCopy(ptr, StringPtr(p), _Oldlen);
        StringTidy(p, true, 0U);
        *(int*)((nint)p + 4) = (int)ptr;
        *(int*)((nint)p + 24) = (int)cap;
        StringSetSize(p, _Oldlen);
    }

    internal static unsafe void WideStringReallocate(std.WideString* p, uint _Newsize, uint _Oldlen)
    {
        uint max = WideStringMaxSize(p);
        uint old = (uint)(*(int*)((nint)p + 24));
        // Rounds up to one below a multiple of 8 instead of 16; the growth and clamping match
        // StringReallocate.
        uint cap = _Newsize | 7U;
        uint grown = max - old / 2U < old ? max : old + old / 2U;
        if (cap < grown)
            cap = grown;
        if (max < cap)
            cap = max;
        char* ptr = WideCharAllocatorAllocate((std.WideCharAllocator*)((nint)p + 28), cap + 1U);
        if (0U < _Oldlen)
            WideCharTraitsCopy(ptr, WideStringPtr(p), _Oldlen);
        WideStringTidy(p, true, 0U);
        *(int*)((nint)p + 4) = (int)ptr;
        *(int*)((nint)p + 24) = (int)cap;
        WideStringSetSize(p, _Oldlen);
    }

    /// <summary>
    /// Move-assignment: takes `_Right`'s chars or heap block and leaves `_Right` empty. Copies
    /// instead when the allocators differ.
    /// </summary>
    internal static unsafe std.String* StringAssignContents(std.String* p, std.String* _Right)
    {
        // Assigning a string to itself leaves it unchanged.
        if (p != _Right)
        {
            std.CharAllocator left, right;
            if (CharAllocatorsDiffer(StringGetAllocator(p, &left), StringGetAllocator(_Right, &right)))
            {
                StringAssignFrom(p, _Right);
            }
            else
            {
                StringTidy(p, true, 0U);
                // A capacity under 16 means the chars are inline, so size + 1 bytes are copied
                // along with the terminator; otherwise only the heap pointer is taken.
                if ((uint)(*(int*)((nint)_Right + 24)) < 16U)
                    CharTraitsCopy((sbyte*)((nint)p + 4), (sbyte*)((nint)_Right + 4), (uint)(*(int*)((nint)_Right + 20) + 1));
                else
                    *(int*)((nint)p + 4) = *(int*)((nint)_Right + 4);
                *(int*)((nint)p + 20) = *(int*)((nint)_Right + 20);
                *(int*)((nint)p + 24) = *(int*)((nint)_Right + 24);
                // Passing false keeps the block, which now belongs to p, from being freed while
                // _Right is reset.
                StringTidy(_Right, false, 0U);
            }
        }
        return p;
    }

    /// <summary>
    /// Assigns a C string. Text that lies inside this string is assigned as a substring of it.
    /// </summary>
    internal static unsafe std.String* StringAssignContents(std.String* p, sbyte* _Ptr)
    {
        uint count = 0U;
        // Counts up to the nul, so _Ptr must be nul-terminated.
        while (_Ptr[count] != 0)
            count++;
        // Text inside this string goes through StringAssignRange, so it is read from p before p's
        // buffer can change.
        if (StringInside(p, _Ptr))
            return StringAssignRange(p, p, (uint)(_Ptr - StringConstPtr(p)), count);
        // The chars are copied only when StringGrow returns true.
        if (StringGrow(p, count, false))
        {
            CharTraitsCopy(StringPtr(p), _Ptr, count);
            StringSetSize(p, count);
        }
        return p;
    }

    internal static unsafe sbyte* NewChars(uint _Count, int _Hint)
    {
        // Chars are 1 byte, so _Count is already the byte count and needs no overflow check; _Hint
        // is ignored.
        return (sbyte*)@new(_Count);
    }

    internal static unsafe char* NewWideChars(uint _Count, void* _Hint)
    {
        // Checks that _Count * 2 fits in a uint: 0x80000000 chars would wrap to 0 bytes.
        if (_Count > uint.MaxValue / 2U)
            throw new SEHException("bad allocation");
        return (char*)@new(_Count * 2U);
    }

    // Stream buffer areas: +4 get first, +8 get next, +12 get end, +16 put first, +20 put next,
    // +24 put end.
    internal static unsafe sbyte* StreamBufGetFirst(std.StreamBuf* p)
    {
        return (sbyte*)*(int*)((nint)p + 4);
    }

    internal static unsafe sbyte* StreamBufGetNext(std.StreamBuf* p)
    {
        return (sbyte*)*(int*)((nint)p + 8);
    }

    internal static unsafe sbyte* StreamBufGetEnd(std.StreamBuf* p)
    {
        return (sbyte*)*(int*)((nint)p + 12);
    }

    internal static unsafe sbyte* StreamBufPutNext(std.StreamBuf* p)
    {
        return (sbyte*)*(int*)((nint)p + 20);
    }

    internal static unsafe sbyte* StreamBufPutEnd(std.StreamBuf* p)
    {
        return (sbyte*)*(int*)((nint)p + 24);
    }

    internal static unsafe void StreamBufSetGetArea(std.StreamBuf* p, sbyte* _First, sbyte* _Next, sbyte* _Last)
    {
        *(int*)((nint)p + 4) = (int)_First;
        *(int*)((nint)p + 8) = (int)_Next;
        *(int*)((nint)p + 12) = (int)_Last;
    }

    internal static unsafe void StreamBufSetPutArea(std.StreamBuf* p, sbyte* _First, sbyte* _Last)
    {
        // The put area starts empty, with next at first.
        StreamBufSetPutArea(p, _First, _First, _Last);
    }

    internal static unsafe void StreamBufSetPutArea(std.StreamBuf* p, sbyte* _First, sbyte* _Next, sbyte* _Last)
    {
        *(int*)((nint)p + 16) = (int)_First;
        *(int*)((nint)p + 20) = (int)_Next;
        *(int*)((nint)p + 24) = (int)_Last;
    }

    internal static unsafe void ConstructString(std.String* p)
    {
        std.ProxyAllocator al;
        // ConstructContainer builds the proxy with the allocator at +28 wrapped as a proxy
        // allocator; StringTidy then sets the empty state.
        ConstructContainer((std._Container_base12*)p, WrapCharAllocator(&al, (std.CharAllocator*)((nint)p + 28)));
        StringTidy(p, false, 0U);
    }

    internal static unsafe void DestroyString(std.String* p)
    {
        // The char block is freed first, then the proxy, after any remaining iterators are
        // orphaned.
        StringTidy(p, true, 0U);
        std.ProxyAllocator al;
        DestroyContainer((std._Container_base12*)p, WrapCharAllocator(&al, (std.CharAllocator*)((nint)p + 28)));
    }

    internal static unsafe void ConstructWideString(std.WideString* p)
    {
        std.ProxyAllocator al;
        ConstructContainer((std._Container_base12*)p, WrapWideCharAllocator(&al, (std.WideCharAllocator*)((nint)p + 28)));
        WideStringTidy(p, false, 0U);
    }

    internal static unsafe void DestroyWideString(std.WideString* p)
    {
        WideStringTidy(p, true, 0U);
        std.ProxyAllocator al;
        DestroyContainer((std._Container_base12*)p, WrapWideCharAllocator(&al, (std.WideCharAllocator*)((nint)p + 28)));
    }

    /// <summary>
    /// `_Mode` is ios openmode bits: 1 in, 2 out, 4 ate, 8 app.
    /// </summary>
    internal static unsafe void ConstructStringBuf(std.StringBuf* p, std.String* _Str, int _Mode)
    {
        // Zeroing first leaves every area pointer null. StringBufInit then fills them from _Str's
        // chars and size and from the state that StringBufModeToState derives from _Mode.
        memset(p, 0, (uint)sizeof(std.StringBuf));
        StringBufInit(p, StringCStr(_Str), StringSize(_Str), StringBufModeToState(p, _Mode));
    }

    internal static unsafe void DestroyStringBuf(std.StringBuf* p)
    {
        StringBufTidy(p);
    }

    internal static unsafe void ConstructStringStream(std.StringStream* p, std.String* _Str, int _Mode)
    {
        *(int*)p = 0;
        ConstructStringBuf((std.StringBuf*)((nint)p + 4), _Str, _Mode);
    }

    internal static unsafe void DestroyStringStream(std.StringStream* p)
    {
        DestroyStringBuf((std.StringBuf*)((nint)p + 4));
    }
}
