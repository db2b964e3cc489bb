/*
 * Byte-swaps interleaved audio sample buffers in place and implements string, wide string, vector,
 * string-stream buffer, iterator and stream-position operations by reading and writing fields at
 * fixed byte offsets of raw structs. Pointer fields are stored and read as 32-bit ints. Strings
 * keep their chars inline at +4 while the capacity at +24 is below 16 (8 for wide strings), and
 * keep a heap pointer in that slot otherwise; the length is at +20. Vectors keep first, last and
 * end pointers at +4, +8 and +12, with an allocator at +16. Push-back goes through reserve,
 * grow-to and reallocate, assign-range goes through grow, copy and set-size, and the tidy routines
 * orphan iterators before destroying and freeing storage.
 */
using System;
using System.Runtime.InteropServices;

unsafe partial class Module1
{
    /// <summary>
    /// The format codes are tested by equality, not as a mask, so a value with two bits set matches
    /// no branch in `ByteSwapBuffer`. `FormatSInt24` takes the same 4-byte path as the 32-bit
    /// formats.
    /// </summary>
    private const uint FormatSInt16 = 0x2U;
    private const uint FormatSInt24 = 0x4U;
    private const uint FormatSInt32 = 0x8U;
    private const uint FormatFloat32 = 0x10U;
    private const uint FormatFloat64 = 0x20U;

    /// <summary>
    /// Reverses the byte order of every sample in place. `samples` is a count of samples, not
    /// bytes, so `buffer` must hold samples times the width: 2 bytes for `FormatSInt16`, 4 for
    /// `FormatSInt24`, `FormatSInt32` and `FormatFloat32`, and 8 for `FormatFloat64`. Any other
    /// format leaves the buffer untouched. Example: a 16-bit sample stored as bytes 34 12 becomes
    /// 12 34.
    /// </summary>
    internal static unsafe void ByteSwapBuffer(RtApi* p, sbyte* buffer, uint samples, uint format)
    {
        sbyte* s = buffer;
        sbyte t;
        if (format == FormatSInt16)
            for (uint i = 0U; i < samples; ++i)
            {
                // Swap 1st and 2nd bytes.
                t = *s;
                *s = *(s + 1);
                *(s + 1) = t;
                // Increment 2 bytes.
                s += 2;
            }
        else if ((format == FormatSInt32 || format == FormatFloat32) || format == FormatSInt24)
            for (uint ii = 0U; ii < samples; ++ii)
            {
                // Swap 1st and 4th bytes.
                t = *s;
                *s = *(s + 3);
                *(s + 3) = t;
                // Swap 2nd and 3rd bytes.
                ++s;
                // `s` now points at the original 2nd byte, so `s + 1` is the 3rd. The later `s +=
                // 3` brings the total advance to 4 bytes, one full sample.
                t = *s;
                *s = *(s + 1);
                *(s + 1) = t;
                // Increment 3 more bytes.
                s += 3;
            }
        else if (format == FormatFloat64)
            for (uint j = 0U; j < samples; ++j)
            {
                // Swap 1st and 8th bytes
                t = *s;
                *s = *(s + 7);
                *(s + 7) = t;
                // Swap 2nd and 7th bytes
                ++s;
                // The distance to the mirror byte falls by 2 at each step (+7, +5, +3, +1),
                // because `s` moves forward by one while its partner moves back by one. The final
                // `s += 5` completes the 8-byte stride.
                t = *s;
                *s = *(s + 5);
                *(s + 5) = t;
                // Swap 3rd and 6th bytes
                ++s;
                t = *s;
                *s = *(s + 3);
                *(s + 3) = t;
                // Swap 4th and 5th bytes
                ++s;
                t = *s;
                *s = *(s + 1);
                *(s + 1) = t;
                // Increment 5 more bytes.
                s += 5;
            }
    }

    /// <summary>
    /// Assigns the contents of `_Right` into `p` through `StringAssignContents` after passing
    /// `_Right` through `ForwardString`, then returns the string that call returns.
    /// </summary>
    internal static unsafe std.String* StringAssign(std.String* p, std.String* _Right)
    {
        std.String* s = StringAssignContents(p, ForwardString(_Right));
        return s;
    }

    /// <summary>
    /// Copy-assigns the whole of `_Right` by calling `StringAssignFrom`, which goes through
    /// `StringAssignRange` with offset 0.
    /// </summary>
    internal static unsafe std.String* StringCopyAssign(std.String* p, std.String* _Right)
    {
        std.String* s = StringAssignFrom(p, _Right);
        return s;
    }

    /// <summary>
    /// Overload that takes a char pointer instead of a string and hands it straight to
    /// `StringAssignContents`.
    /// </summary>
    internal static unsafe std.String* StringAssign(std.String* p, sbyte* _Ptr)
    {
        std.String* s = StringAssignContents(p, _Ptr);
        return s;
    }

    /// <summary>
    /// Returns the same pointer as `StringConstPtr`: the inline buffer for short strings, or the
    /// heap block otherwise.
    /// </summary>
    internal static unsafe sbyte* StringCStr(std.String* p)
    {
        sbyte* s = StringConstPtr(p);
        return s;
    }

    internal static unsafe uint StringSize(std.String* p)
    {
        // The length lives at +20, apart from the capacity at +24, so the size never depends on
        // where the chars are stored.
        uint s = (uint)(*(int*)((nint)p + 20));
        return s;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool StringEmpty(std.String* p)
    {
        // A string is empty exactly when the length field at +20 is zero. Capacity and storage
        // location play no part in the test.
        return *(int*)((nint)p + 20) == 0;
    }

    internal static unsafe uint WideStringSize(std.WideString* p)
    {
        // Wide strings use the same +20 length slot. The value is a count of 2-byte chars, not of
        // bytes.
        uint s = (uint)(*(int*)((nint)p + 20));
        return s;
    }

    internal static unsafe void UIntVectorPushBack(std.UIntVector* p, uint* _Val)
    {
        // When `_Val` points into this vector's own storage, the value must be recovered by index,
        // because `UIntVectorReserve` may reallocate and leave `_Val` pointing at freed memory.
        if (UIntVectorInside(p, AddressOfUInt(_Val)))
        {
            // Byte distance from `first` divided by 4 gives the element index. Example: `_Val` at
            // first + 8 gives index 2, which is read again from the new first + 8 after any
            // reallocation.
            uint num = (uint)(int)((nint)AddressOfUInt(_Val) - *(int*)((nint)p + 4) >> 2);
            // `last == end` means no free slot is left, so one more element is reserved before
            // writing.
            if (*(int*)((nint)p + 8) == *(int*)((nint)p + 12))
                UIntVectorReserve(p, 1U);
            // `OrphanUIntRange` is called with the empty range [last, last), the position about to
            // be filled, before the element is constructed there.
            OrphanUIntRange(p, (uint*)*(int*)((nint)p + 8), (uint*)*(int*)((nint)p + 8));
            ConstructUInt((std.UIntAllocator*)((nint)p + 16), (uint*)*(int*)((nint)p + 8), ForwardUInt((uint*)(*(int*)((nint)p + 4) + (int)(num * 4U))));
            *(int*)((nint)p + 8) = *(int*)((nint)p + 8) + 4;
        }
        else
        {
            if (*(int*)((nint)p + 8) == *(int*)((nint)p + 12))
                UIntVectorReserve(p, 1U);
            OrphanUIntRange(p, (uint*)*(int*)((nint)p + 8), (uint*)*(int*)((nint)p + 8));
            // The new element is constructed in the slot at `last`, and `last` then advances by
            // one 4-byte element.
            ConstructUInt((std.UIntAllocator*)((nint)p + 16), (uint*)*(int*)((nint)p + 8), ForwardUInt(_Val));
            *(int*)((nint)p + 8) = *(int*)((nint)p + 8) + 4;
        }
    }

    /// <summary>
    /// Same order as `UIntVectorPushBack`: the push_back that moves the element in.
    /// </summary>
    internal static unsafe void UIntVectorPushBackMove(std.UIntVector* p, uint* _Val)
    {
        if (UIntVectorInside(p, AddressOfUInt(_Val)))
        {
            uint num = (uint)(int)((nint)AddressOfUInt(_Val) - *(int*)((nint)p + 4) >> 2);
            if (*(int*)((nint)p + 8) == *(int*)((nint)p + 12))
                UIntVectorReserve(p, 1U);
            OrphanUIntRange(p, (uint*)*(int*)((nint)p + 8), (uint*)*(int*)((nint)p + 8));
            // Unlike `UIntVectorPushBack`, the source pointer is passed to `ConstructUInt`
            // directly, without `ForwardUInt`.
            ConstructUInt((std.UIntAllocator*)((nint)p + 16), (uint*)*(int*)((nint)p + 8), (uint*)(*(int*)((nint)p + 4) + (int)(num * 4U)));
            *(int*)((nint)p + 8) = *(int*)((nint)p + 8) + 4;
        }
        else
        {
            if (*(int*)((nint)p + 8) == *(int*)((nint)p + 12))
                UIntVectorReserve(p, 1U);
            OrphanUIntRange(p, (uint*)*(int*)((nint)p + 8), (uint*)*(int*)((nint)p + 8));
            ConstructUInt((std.UIntAllocator*)((nint)p + 16), (uint*)*(int*)((nint)p + 8), _Val);
            *(int*)((nint)p + 8) = *(int*)((nint)p + 8) + 4;
        }
    }

    /// <summary>
    /// Int version of `UIntVectorPushBack`, with the same index recovery for a source that lies
    /// inside the vector and the same reserve, orphan, construct and advance order.
    /// </summary>
    internal static unsafe void IntVectorPushBack(std.IntVector* p, int* _Val)
    {
        if (IntVectorInside(p, AddressOfInt(_Val)))
        {
            // The index is computed before `IntVectorReserve`, because a reallocation moves the
            // elements and invalidates `_Val`.
            uint num = (uint)(int)((nint)AddressOfInt(_Val) - *(int*)((nint)p + 4) >> 2);
            if (*(int*)((nint)p + 8) == *(int*)((nint)p + 12))
                IntVectorReserve(p, 1U);
            OrphanIntRange(p, (int*)*(int*)((nint)p + 8), (int*)*(int*)((nint)p + 8));
            ConstructInt((std.IntAllocator*)((nint)p + 16), (int*)*(int*)((nint)p + 8), ForwardInt((int*)(*(int*)((nint)p + 4) + (int)(num * 4U))));
            *(int*)((nint)p + 8) = *(int*)((nint)p + 8) + 4;
        }
        else
        {
            if (*(int*)((nint)p + 8) == *(int*)((nint)p + 12))
                IntVectorReserve(p, 1U);
            OrphanIntRange(p, (int*)*(int*)((nint)p + 8), (int*)*(int*)((nint)p + 8));
            ConstructInt((std.IntAllocator*)((nint)p + 16), (int*)*(int*)((nint)p + 8), ForwardInt(_Val));
            *(int*)((nint)p + 8) = *(int*)((nint)p + 8) + 4;
        }
    }

    /// <summary>
    /// Int version of `UIntVectorPushBackMove`. It passes the source pointer directly instead of
    /// through `ForwardInt`.
    /// </summary>
    internal static unsafe void IntVectorPushBackMove(std.IntVector* p, int* _Val)
    {
        if (IntVectorInside(p, AddressOfInt(_Val)))
        {
            uint num = (uint)(int)((nint)AddressOfInt(_Val) - *(int*)((nint)p + 4) >> 2);
            if (*(int*)((nint)p + 8) == *(int*)((nint)p + 12))
                IntVectorReserve(p, 1U);
            OrphanIntRange(p, (int*)*(int*)((nint)p + 8), (int*)*(int*)((nint)p + 8));
            ConstructInt((std.IntAllocator*)((nint)p + 16), (int*)*(int*)((nint)p + 8), (int*)(*(int*)((nint)p + 4) + (int)(num * 4U)));
            *(int*)((nint)p + 8) = *(int*)((nint)p + 8) + 4;
        }
        else
        {
            if (*(int*)((nint)p + 8) == *(int*)((nint)p + 12))
                IntVectorReserve(p, 1U);
            OrphanIntRange(p, (int*)*(int*)((nint)p + 8), (int*)*(int*)((nint)p + 8));
            ConstructInt((std.IntAllocator*)((nint)p + 16), (int*)*(int*)((nint)p + 8), _Val);
            *(int*)((nint)p + 8) = *(int*)((nint)p + 8) + 4;
        }
    }

    internal static unsafe void StringStreamSetString(std.StringStream* p, std.String* _Newstr)
    {
        // The string buffer is embedded at +4 inside the string stream, so setting the stream's
        // string only forwards to that buffer.
        StringBufSetString((std.StringBuf*)((nint)p + 4), _Newstr);
    }

    /// <summary>
    /// Returns the char at the get position without consuming it, or `CharTraitsEof` when nothing
    /// is readable. If the get area is used up, it may first extend the get area's end to the
    /// high-water mark at +60 to expose chars written through the put area.
    /// </summary>
    internal static unsafe int StringBufUnderflow(std.StringBuf* p)
    {
        int result;
        if (StreamBufGetNext((std.StreamBuf*)p) == null)
        {
            result = CharTraitsEof();
        }
        else if ((nuint)(nint)StreamBufGetNext((std.StreamBuf*)p) < (nuint)(nint)StreamBufGetEnd((std.StreamBuf*)p))
        {
            // The get area still has unread chars, so the current one is returned as an int.
            result = CharToInt(StreamBufGetNext((std.StreamBuf*)p));
        }
        else if ((*(int*)((nint)p + 64) & 4) != 0 || StreamBufPutNext((std.StreamBuf*)p) == null || (nuint)(nint)StreamBufPutNext((std.StreamBuf*)p) <= (nuint)(nint)StreamBufGetNext((std.StreamBuf*)p) && !((uint)(*(int*)((nint)p + 60)) > (nuint)(nint)StreamBufGetNext((std.StreamBuf*)p)))
        {
            // End of data: bit 4 of the mode word at +64 is set, or there is no put area, or
            // neither the put position nor the high-water mark is past the get position.
            result = CharTraitsEof();
        }
        else
        {
            // The high-water mark is raised to `StreamBufPutNext` first, so chars written since the last call
            // become readable.
            if (!((uint)(*(int*)((nint)p + 60)) >= (nuint)(nint)StreamBufPutNext((std.StreamBuf*)p)))
                *(int*)((nint)p + 60) = (int)StreamBufPutNext((std.StreamBuf*)p);
            // The get area keeps its start and current position but now ends at the high-water
            // mark. Example: with 3 chars read and 5 written, the end moves from 3 to 5, and the
            // 4th char is returned.
            StreamBufSetGetArea((std.StreamBuf*)p, StreamBufGetFirst((std.StreamBuf*)p), StreamBufGetNext((std.StreamBuf*)p), (sbyte*)*(int*)((nint)p + 60));
            result = CharToInt(StreamBufGetNext((std.StreamBuf*)p));
        }
        return result;
    }

    /// <summary>
    /// Same push-back pattern as `UIntVectorPushBack`, for 4-byte `RtAudio.Api` elements, using the
    /// Api reserve, orphan and construct helpers.
    /// </summary>
    internal static unsafe void ApiVectorPushBack(std.ApiVector* p, RtAudio.Api* _Val)
    {
        if (ApiVectorInside(p, AddressOfApi(_Val)))
        {
            // Index of the source element, kept so it can be read again after `ApiVectorReserve`
            // reallocates.
            uint num = (uint)(int)((nint)AddressOfApi(_Val) - *(int*)((nint)p + 4) >> 2);
            if (*(int*)((nint)p + 8) == *(int*)((nint)p + 12))
                ApiVectorReserve(p, 1U);
            OrphanApiRange(p, (RtAudio.Api*)*(int*)((nint)p + 8), (RtAudio.Api*)*(int*)((nint)p + 8));
            ConstructApi((std.ApiAllocator*)((nint)p + 16), (RtAudio.Api*)*(int*)((nint)p + 8), ForwardApi((RtAudio.Api*)(*(int*)((nint)p + 4) + (int)(num * 4U))));
            *(int*)((nint)p + 8) = *(int*)((nint)p + 8) + 4;
        }
        else
        {
            if (*(int*)((nint)p + 8) == *(int*)((nint)p + 12))
                ApiVectorReserve(p, 1U);
            OrphanApiRange(p, (RtAudio.Api*)*(int*)((nint)p + 8), (RtAudio.Api*)*(int*)((nint)p + 8));
            ConstructApi((std.ApiAllocator*)((nint)p + 16), (RtAudio.Api*)*(int*)((nint)p + 8), ForwardApi(_Val));
            *(int*)((nint)p + 8) = *(int*)((nint)p + 8) + 4;
        }
    }

    internal static unsafe uint ApiVectorSize(std.ApiVector* p)
    {
        // Bytes between first and last, divided by the 4-byte element size. Example: a 12-byte
        // span holds 3 elements.
        uint s = (uint)(*(int*)((nint)p + 8) - *(int*)((nint)p + 4) >> 2);
        return s;
    }

    /// <summary>
    /// Each iterator destroy walks down to its base, which `ReleaseIteratorBase` releases.
    /// </summary>
    internal static unsafe void DestroyStringIterator(std.StringIterator* p)
    {
        DestroyStringConstIterator((std.StringConstIterator*)p);
    }

    internal static unsafe void DestroyStringConstIterator(std.StringConstIterator* p)
    {
        // The const iterator adds no state of its own to release, so it only destroys the string
        // iterator base.
        DestroyStringIteratorBase((std.StringIteratorBase*)p);
    }

    internal static unsafe void DestroyUIntVectorConstIterator(std.UIntVectorConstIterator* p)
    {
        // Last step of the chain from `DestroyUIntVectorIterator` down to the shared base.
        DestroyUIntVectorIteratorBase((std.UIntVectorIteratorBase*)p);
    }

    internal static unsafe void DestroyUIntVectorIterator(std.UIntVectorIterator* p)
    {
        // A mutable iterator is destroyed through its const iterator, which in turn reaches the
        // base.
        DestroyUIntVectorConstIterator((std.UIntVectorConstIterator*)p);
    }

    internal static unsafe void DestroyIntVectorIterator(std.IntVectorIterator* p)
    {
        // Same two-step chain as the string and uint iterators: iterator, then const iterator,
        // then base.
        DestroyIntVectorConstIterator((std.IntVectorConstIterator*)p);
    }

    internal static unsafe void DestroyIntVectorConstIterator(std.IntVectorConstIterator* p)
    {
        DestroyIntVectorIteratorBase((std.IntVectorIteratorBase*)p);
    }

    internal static unsafe void DestroyApiVectorIterator(std.ApiVectorIterator* p)
    {
        // Api vector version of the iterator, const iterator and base destroy chain.
        DestroyApiVectorConstIterator((std.ApiVectorConstIterator*)p);
    }

    internal static unsafe void DestroyApiVectorConstIterator(std.ApiVectorConstIterator* p)
    {
        DestroyApiVectorIteratorBase((std.ApiVectorIteratorBase*)p);
    }

    /// <summary>
    /// Copies through the shared iterator base via `SetIteratorBase` and returns `p`, as an assignment operator
    /// does.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.StringIteratorBase* AssignStringIteratorBase(std.StringIteratorBase* p, std.StringIteratorBase* _Right)
    {
        SetIteratorBase((std._Iterator_base12*)p, (std._Iterator_base12*)_Right);
        return p;
    }

    internal static unsafe void DestroyStringIteratorBase(std.StringIteratorBase* p)
    {
        // Each typed iterator base is released by casting to the common `_Iterator_base12` and
        // calling `ReleaseIteratorBase`.
        ReleaseIteratorBase((std._Iterator_base12*)p);
    }

    internal static unsafe void DestroyUIntVectorIteratorBase(std.UIntVectorIteratorBase* p)
    {
        ReleaseIteratorBase((std._Iterator_base12*)p);
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.UIntVectorIteratorBase* AssignUIntVectorIteratorBase(std.UIntVectorIteratorBase* p, std.UIntVectorIteratorBase* _Right)
    {
        // Same pattern as `AssignStringIteratorBase`: copy through the common base, then return
        // the destination.
        SetIteratorBase((std._Iterator_base12*)p, (std._Iterator_base12*)_Right);
        return p;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.IntVectorIteratorBase* AssignIntVectorIteratorBase(std.IntVectorIteratorBase* p, std.IntVectorIteratorBase* _Right)
    {
        SetIteratorBase((std._Iterator_base12*)p, (std._Iterator_base12*)_Right);
        return p;
    }

    internal static unsafe void DestroyIntVectorIteratorBase(std.IntVectorIteratorBase* p)
    {
        ReleaseIteratorBase((std._Iterator_base12*)p);
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.ApiVectorIteratorBase* AssignApiVectorIteratorBase(std.ApiVectorIteratorBase* p, std.ApiVectorIteratorBase* _Right)
    {
        SetIteratorBase((std._Iterator_base12*)p, (std._Iterator_base12*)_Right);
        return p;
    }

    internal static unsafe void DestroyApiVectorIteratorBase(std.ApiVectorIteratorBase* p)
    {
        ReleaseIteratorBase((std._Iterator_base12*)p);
    }

    internal static unsafe std.String* StringAssignFrom(std.String* p, std.String* _Right)
    {
        // `StringNpos` as the count is clamped below to everything from offset 0 to the end of `_Right`.
        std.String* s = StringAssignRange(p, _Right, 0U, StringNpos);
        return s;
    }

    /// <summary>
    /// Copies at most `_Count` chars of `_Right`, starting at `_Roff`. `_Roff` past the end goes to
    /// `StringThrowInvalidPosition`. If `StringThrowInvalidPosition` returns, the subtraction below wraps.
    /// </summary>
    internal static unsafe std.String* StringAssignRange(std.String* p, std.String* _Right, uint _Roff, uint _Count)
    {
        if (StringSize(_Right) < _Roff)
        {
            StringThrowInvalidPosition(p);
        }
        uint num = StringSize(_Right) - _Roff;
        // The count is clamped to what remains after `_Roff`. Example: size 10, `_Roff` 3,
        // `_Count` 100 gives `num` 7.
        if (_Count < num)
        {
            num = _Count;
        }
        // Self-assignment is done by erasing in place. The tail is erased first, so `_Roff` still
        // refers to the same chars when the head is erased. The reverse order would shift those
        // positions.
        if (p == _Right)
        {
            StringErase(p, _Roff + num, StringNpos);
            StringErase(p, 0U, _Roff);
        }
        else if (StringGrow(p, num, false))
        {
            // Copies `num` chars starting `_Roff` bytes into `_Right`. `StringSetSize` then
            // records the new length in `p`.
            CharTraitsCopy(StringPtr(p), (sbyte*)((nint)StringConstPtr(_Right) + (int)_Roff), num);
            StringSetSize(p, num);
        }
        return p;
    }

    /// <summary>
    /// Returns a string to the inline state with capacity 15 and length `_Newsize`. When `_Built`
    /// is set and the chars are on the heap, the first `_Newsize` chars are moved back inline and
    /// the heap block is freed.
    /// </summary>
    internal static unsafe void StringTidy(std.String* p, [MarshalAs(UnmanagedType.U1)] bool _Built, uint _Newsize)
    {
        if (_Built && 16U <= (uint)(*(int*)((nint)p + 24)))
        {
            // The heap pointer is saved before the copy, because the copy overwrites the +4 slot
            // that holds it. `_Newsize` must fit in the 16-byte inline buffer.
            sbyte* ptr = (sbyte*)*(int*)((nint)p + 4);
            if (0U < _Newsize)
                CharTraitsCopy((sbyte*)((nint)p + 4), ptr, _Newsize);
            // The block size passed on is capacity + 1, which counts the terminator slot.
            CharAllocatorDeallocate((std.CharAllocator*)((nint)p + 28), ptr, (uint)(*(int*)((nint)p + 24) + 1));
        }
        *(int*)((nint)p + 24) = 15;
        StringSetSize(p, _Newsize);
    }

    internal static unsafe sbyte* StringConstPtr(std.String* p)
    {
        nint num;
        // A capacity of 16 or more means the chars are on the heap and +4 holds their address.
        // Below 16, the chars sit at +4 itself.
        if (16U <= (uint)(*(int*)((nint)p + 24)))
            num = *(int*)((nint)p + 4);
        else
            num = (nint)p + 4;
        sbyte* ptr = (sbyte*)num;
        return ptr;
    }

    internal static unsafe std.CharAllocator* CharAllocatorConstruct(std.CharAllocator* p)
    {
        // The allocator holds no state in this layout, so construction only hands back `p`.
        return p;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.CharAllocator* CharAllocatorConstruct(std.CharAllocator* p, std.CharAllocator* _Right)
    {
        return p;
    }

    internal static unsafe void CharAllocatorDeallocate(std.CharAllocator* p, sbyte* _Ptr, uint _Count)
    {
        // The block is released with `delete`, matching the allocation through `NewChars`.
        delete((void*)_Ptr);
    }

    internal static unsafe sbyte* CharAllocatorAllocate(std.CharAllocator* p, uint _Count)
    {
        // Allocates `_Count` chars through `NewChars`. `StringTidy` frees such blocks with
        // capacity + 1 as the count.
        sbyte* num = NewChars(_Count, 0);
        return num;
    }

    /// <summary>
    /// Wide-char version of `StringAssignRange`, with the same clamping, self-assignment erase
    /// order and grow-then-copy path.
    /// </summary>
    internal static unsafe std.WideString* WideStringAssignRange(std.WideString* p, std.WideString* _Right, uint _Roff, uint _Count)
    {
        if (WideStringSize(_Right) < _Roff)
        {
            WideStringThrowInvalidPosition(p);
        }
        uint num = WideStringSize(_Right) - _Roff;
        if (_Count < num)
        {
            num = _Count;
        }
        if (p == _Right)
        {
            WideStringErase(p, _Roff + num, WideStringNpos);
            WideStringErase(p, 0U, _Roff);
        }
        else if (WideStringGrow(p, num, false))
        {
            // `_Roff` counts 2-byte chars, so it is doubled into a byte offset. Example: `_Roff` 3
            // starts 6 bytes into `_Right`.
            WideCharTraitsCopy(WideStringPtr(p), (char*)((nint)WideStringConstPtr(_Right) + (int)(_Roff * 2U)), num);
            WideStringSetSize(p, num);
        }
        return p;
    }

    /// <summary>
    /// Wide version of `StringTidy`. The inline threshold is 8 and the reset capacity is 7, because
    /// 7 wide chars plus a terminator fill the same 16 bytes.
    /// </summary>
    internal static unsafe void WideStringTidy(std.WideString* p, [MarshalAs(UnmanagedType.U1)] bool _Built, uint _Newsize)
    {
        if (_Built && 8U <= (uint)(*(int*)((nint)p + 24)))
        {
            // The heap pointer is read before the copy overwrites the +4 slot that holds it.
            char* ptr = (char*)*(int*)((nint)p + 4);
            if (0U < _Newsize)
                WideCharTraitsCopy((char*)((nint)p + 4), ptr, _Newsize);
            WideCharAllocatorDeallocate((std.WideCharAllocator*)((nint)p + 28), ptr, (uint)(*(int*)((nint)p + 24) + 1));
        }
        *(int*)((nint)p + 24) = 7;
        WideStringSetSize(p, _Newsize);
    }

    internal static unsafe char* WideStringConstPtr(std.WideString* p)
    {
        nint num;
        // Heap storage is in use from capacity 8 up. Below that, the wide chars are inline at +4.
        if (8U <= (uint)(*(int*)((nint)p + 24)))
            num = *(int*)((nint)p + 4);
        else
            num = (nint)p + 4;
        char* ptr = (char*)num;
        return ptr;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.WideCharAllocator* WideCharAllocatorConstruct(std.WideCharAllocator* p, std.WideCharAllocator* _Right)
    {
        return p;
    }

    internal static unsafe uint UIntVectorSize(std.UIntVector* p)
    {
        // Element count of the uint vector, as in `ApiVectorSize`.
        uint s = (uint)(*(int*)((nint)p + 8) - *(int*)((nint)p + 4) >> 2);
        return s;
    }

    /// <summary>
    /// All three pointers are cleared first, so zero capacity leaves an empty vector and returns
    /// false. A capacity above the max size goes to `UIntVectorThrowTooLong`.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool UIntVectorBuy(std.UIntVector* p, uint _Capacity)
    {
        *(int*)((nint)p + 4) = 0;
        *(int*)((nint)p + 8) = 0;
        *(int*)((nint)p + 12) = 0;
        bool result;
        if (_Capacity == 0U)
        {
            result = false;
        }
        else
        {
            if (UIntVectorMaxSize(p) < _Capacity)
            {
                UIntVectorThrowTooLong(p);
            }
            else
            {
                *(int*)((nint)p + 4) = (int)UIntAllocatorAllocate((std.UIntAllocator*)((nint)p + 16), _Capacity);
                *(int*)((nint)p + 8) = *(int*)((nint)p + 4);
                *(int*)((nint)p + 12) = *(int*)((nint)p + 4) + (int)_Capacity * 4;
            }
            result = true;
        }
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool UIntVectorInside(std.UIntVector* p, uint* _Ptr)
    {
        // Half-open test on [first, last). An empty vector, with first equal to last, contains no
        // address, so push-back takes the plain path.
        return !((nuint)(nint)_Ptr >= (uint)(*(int*)((nint)p + 8))) && !((uint)(*(int*)((nint)p + 4)) > (nuint)(nint)_Ptr);
    }

    /// <summary>
    /// `_Count` is the number of extra elements needed, not a total. Push-back passes 1.
    /// </summary>
    internal static unsafe void UIntVectorReserve(std.UIntVector* p, uint _Count)
    {
        uint num = UIntVectorSize(p);
        // Written as a subtraction so that size + `_Count` cannot overflow before the check.
        if (UIntVectorMaxSize(p) - _Count < num)
        {
            UIntVectorThrowTooLong(p);
        }
        else
        {
            num = num + _Count;
            // Example: size 10 and `_Count` 1 give 11. With capacity 10, this reallocates to
            // `UIntVectorGrowTo(11)`, which is 15.
            if (num > UIntVectorCapacity(p))
            {
                UIntVectorReallocate(p, UIntVectorGrowTo(p, num));
            }
        }
    }

    internal static unsafe void UIntVectorTidy(std.UIntVector* p)
    {
        // A null `first` means no storage, so a second tidy only clears the pointers again.
        if (*(int*)((nint)p + 4) != 0)
        {
            // `OrphanAll` runs on the container base before the storage is destroyed and freed.
            OrphanAll((std._Container_base12*)p);
            UIntVectorDestroy(p, (uint*)*(int*)((nint)p + 4), (uint*)*(int*)((nint)p + 8));
            // The block size is passed in elements: (end − first) / 4.
            UIntAllocatorDeallocate((std.UIntAllocator*)((nint)p + 16), (uint*)*(int*)((nint)p + 4), (uint)(*(int*)((nint)p + 12) - *(int*)((nint)p + 4) >> 2));
        }
        *(int*)((nint)p + 4) = 0;
        *(int*)((nint)p + 8) = 0;
        *(int*)((nint)p + 12) = 0;
    }

    internal static unsafe std.UIntAllocator* UIntAllocatorConstruct(std.UIntAllocator* p)
    {
        return p;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.UIntAllocator* UIntAllocatorConstruct(std.UIntAllocator* p, std.UIntAllocator* _Right)
    {
        return p;
    }

    internal static unsafe uint IntVectorSize(std.IntVector* p)
    {
        uint s = (uint)(*(int*)((nint)p + 8) - *(int*)((nint)p + 4) >> 2);
        return s;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IntVectorInside(std.IntVector* p, int* _Ptr)
    {
        return !((nuint)(nint)_Ptr >= (uint)(*(int*)((nint)p + 8))) && !((uint)(*(int*)((nint)p + 4)) > (nuint)(nint)_Ptr);
    }

    /// <summary>
    /// Int version of `UIntVectorReserve`, with the same overflow-safe check and growth through
    /// `IntVectorGrowTo`.
    /// </summary>
    internal static unsafe void IntVectorReserve(std.IntVector* p, uint _Count)
    {
        uint num = IntVectorSize(p);
        if (IntVectorMaxSize(p) - _Count < num)
        {
            IntVectorThrowTooLong(p);
        }
        else
        {
            num = num + _Count;
            if (num > IntVectorCapacity(p))
            {
                IntVectorReallocate(p, IntVectorGrowTo(p, num));
            }
        }
    }

    /// <summary>
    /// Same order as `UIntVectorTidy`: orphan iterators, destroy elements, free the block, then
    /// zero all three pointers.
    /// </summary>
    internal static unsafe void IntVectorTidy(std.IntVector* p)
    {
        if (*(int*)((nint)p + 4) != 0)
        {
            OrphanAll((std._Container_base12*)p);
            IntVectorDestroy(p, (int*)*(int*)((nint)p + 4), (int*)*(int*)((nint)p + 8));
            IntAllocatorDeallocate((std.IntAllocator*)((nint)p + 16), (int*)*(int*)((nint)p + 4), (uint)(*(int*)((nint)p + 12) - *(int*)((nint)p + 4) >> 2));
        }
        *(int*)((nint)p + 4) = 0;
        *(int*)((nint)p + 8) = 0;
        *(int*)((nint)p + 12) = 0;
    }

    internal static unsafe std.IntAllocator* IntAllocatorConstruct(std.IntAllocator* p)
    {
        return p;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.IntAllocator* IntAllocatorConstruct(std.IntAllocator* p, std.IntAllocator* _Right)
    {
        return p;
    }

    /// <summary>
    /// The old buffer is released before `StringBufInit` builds the new one from `_Newstr` with the current
    /// mode word.
    /// </summary>
    internal static unsafe void StringBufSetString(std.StringBuf* p, std.String* _Newstr)
    {
        StringBufTidy(p);
        // The mode word at +64 is read after `StringBufTidy` has cleared its bit 1, so the new
        // buffer is built from the remaining mode bits.
        StringBufInit(p, StringCStr(_Newstr), StringSize(_Newstr), *(int*)((nint)p + 64));
    }

    /// <summary>
    /// Frees the buffer only when bit 1 of the mode word marks it as owned. It then clears both
    /// areas and the high-water mark at +60, and clears bit 1 so a second tidy frees nothing.
    /// </summary>
    internal static unsafe void StringBufTidy(std.StringBuf* p)
    {
        if ((*(int*)((nint)p + 64) & 1) != 0)
        {
            sbyte* end;
            // Frees up to `StreamBufPutEnd` when `StreamBufPutNext` is set, otherwise up to `StreamBufGetEnd`.
            if (StreamBufPutNext((std.StreamBuf*)p) != null)
                end = StreamBufPutEnd((std.StreamBuf*)p);
            else
                end = StreamBufGetEnd((std.StreamBuf*)p);
            // The byte span from the start of the buffer to the chosen end is passed as the count.
            CharAllocatorDeallocate((std.CharAllocator*)((nint)p + 68), StreamBufGetFirst((std.StreamBuf*)p), (uint)(int)((nint)end - (nint)StreamBufGetFirst((std.StreamBuf*)p)));
        }
        StreamBufSetGetArea((std.StreamBuf*)p, null, null, null);
        StreamBufSetPutArea((std.StreamBuf*)p, null, null);
        *(int*)((nint)p + 60) = 0;
        *(int*)((nint)p + 64) = *(int*)((nint)p + 64) & -2;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ApiVectorInside(std.ApiVector* p, RtAudio.Api* _Ptr)
    {
        return !((nuint)(nint)_Ptr >= (uint)(*(int*)((nint)p + 8))) && !((uint)(*(int*)((nint)p + 4)) > (nuint)(nint)_Ptr);
    }

    /// <summary>
    /// Api version of `UIntVectorReserve`, with the same overflow-safe check.
    /// </summary>
    internal static unsafe void ApiVectorReserve(std.ApiVector* p, uint _Count)
    {
        uint num = ApiVectorSize(p);
        if (ApiVectorMaxSize(p) - _Count < num)
        {
            ApiVectorThrowTooLong(p);
        }
        else
        {
            num = num + _Count;
            if (num > ApiVectorCapacity(p))
            {
                ApiVectorReallocate(p, ApiVectorGrowTo(p, num));
            }
        }
    }

    /// <summary>
    /// Api version of `UIntVectorTidy`, with the same orphan, destroy and free order before the
    /// pointers are zeroed.
    /// </summary>
    internal static unsafe void ApiVectorTidy(std.ApiVector* p)
    {
        if (*(int*)((nint)p + 4) != 0)
        {
            OrphanAll((std._Container_base12*)p);
            ApiVectorDestroy(p, (RtAudio.Api*)*(int*)((nint)p + 4), (RtAudio.Api*)*(int*)((nint)p + 8));
            ApiAllocatorDeallocate((std.ApiAllocator*)((nint)p + 16), (RtAudio.Api*)*(int*)((nint)p + 4), (uint)(*(int*)((nint)p + 12) - *(int*)((nint)p + 4) >> 2));
        }
        *(int*)((nint)p + 4) = 0;
        *(int*)((nint)p + 8) = 0;
        *(int*)((nint)p + 12) = 0;
    }

    internal static unsafe std.ApiAllocator* ApiAllocatorConstruct(std.ApiAllocator* p)
    {
        return p;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.ApiAllocator* ApiAllocatorConstruct(std.ApiAllocator* p, std.ApiAllocator* _Right)
    {
        return p;
    }

    /// <summary>
    /// Stores the offset and clears the second 64-bit field. The state word at +16 gets `InitialConversionState`.
    /// </summary>
    internal static unsafe std.StreamPosition* StreamPositionInit(std.StreamPosition* p, long _Off)
    {
        *(long*)p = _Off;
        *(long*)((nint)p + 8) = 0L;
        *(int*)((nint)p + 16) = InitialConversionState;
        return p;
    }

    internal static unsafe long StreamPositionOffset(std.StreamPosition* p)
    {
        // The second field is cut to 32 bits before it is added. Right after `StreamPositionInit`
        // it is 0, so the offset is just the first field. Example: 100 + 0 gives 100.
        long s = *(long*)p + (int)(*(long*)((nint)p + 8));
        return s;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.UIntVectorIterator* AssignUIntVectorIterator(std.UIntVectorIterator* p, std.UIntVectorIterator* _Right)
    {
        // The iterator has no extra state, so assignment copies it by constructing its const
        // iterator from `_Right`'s.
        ConstructUIntVectorConstIterator((std.UIntVectorConstIterator*)p, (std.UIntVectorConstIterator*)_Right);
        return p;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.IntVectorIterator* AssignIntVectorIterator(std.IntVectorIterator* p, std.IntVectorIterator* _Right)
    {
        ConstructIntVectorConstIterator((std.IntVectorConstIterator*)p, (std.IntVectorConstIterator*)_Right);
        return p;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.ApiVectorIterator* AssignApiVectorIterator(std.ApiVectorIterator* p, std.ApiVectorIterator* _Right)
    {
        ConstructApiVectorConstIterator((std.ApiVectorConstIterator*)p, (std.ApiVectorConstIterator*)_Right);
        return p;
    }

    /// <summary>
    /// Inserts `_Count` copies of `_Ch` at `_Off`. Example: "abc" with `_Off` 1, `_Count` 2 and 'x'
    /// becomes "axxbc".
    /// </summary>
    internal static unsafe std.String* StringInsert(std.String* p, uint _Off, uint _Count, sbyte _Ch)
    {
        uint size = (uint)(*(int*)((nint)p + 20));
        if (size < _Off)
        {
            StringThrowInvalidPosition(p);
        }
        // Sends a length of `StringNpos` or more to `StringThrowTooLong`, checked before adding to the size.
        if ((uint)((int)StringNpos - *(int*)((nint)p + 20)) <= _Count)
        {
            StringThrowTooLong(p);
        }
        if (0U < _Count)
        {
            uint newSize = (uint)(*(int*)((nint)p + 20)) + _Count;
            if (StringGrow(p, newSize, false))
            {
                sbyte* start = (sbyte*)((nint)StringPtr(p) + (int)_Off);
                // The tail is shifted right by `_Count` before the gap is filled. `CharTraitsMove` is used
                // here on overlapping ranges.
                CharTraitsMove((sbyte*)((nint)start + (int)_Count), start, (uint)(*(int*)((nint)p + 20)) - _Off);
                // `StringFill` writes `_Ch` into the gap opened at `_Off`, and `StringSetSize`
                // records the longer length afterwards.
                StringFill(p, _Off, _Count, _Ch);
                StringSetSize(p, newSize);
            }
        }
        return p;
    }

    /// <summary>
    /// Removes up to `_Count` chars at `_Off`, moving the tail left. Example: "abcdef" with `_Off`
    /// 1 and `_Count` 2 becomes "adef".
    /// </summary>
    internal static unsafe std.String* StringErase(std.String* p, uint _Off, uint _Count)
    {
        uint size = (uint)(*(int*)((nint)p + 20));
        if (size < _Off)
        {
            StringThrowInvalidPosition(p);
        }
        // An oversized count is clamped to the chars left. Example: size 10, `_Off` 3, `_Count`
        // 100 gives 7, a tail move of 0 chars and a new size of 3.
        if (size - _Off < _Count)
        {
            _Count = size - _Off;
        }
        if (0U < _Count)
        {
            sbyte* start = (sbyte*)((nint)StringPtr(p) + (int)_Off);
            CharTraitsMove(start, (sbyte*)((nint)start + (int)_Count), size - _Off - _Count);
            StringSetSize(p, size - _Count);
        }
        return p;
    }

    internal static unsafe std.CharAllocator* StringGetAllocator(std.String* p, std.CharAllocator* _Result)
    {
        // Copies the string's allocator at +28 into `_Result`.
        CharAllocatorConstruct(_Result, (std.CharAllocator*)((nint)p + 28));
        return _Result;
    }

    /// <summary>
    /// Makes room for `_Newsize` chars but does not set the length, which callers set after
    /// copying. The return value is true exactly when `_Newsize` is greater than 0, so callers skip
    /// the copy for an empty result.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool StringGrow(std.String* p, uint _Newsize, [MarshalAs(UnmanagedType.U1)] bool _Trim)
    {
        if (StringMaxSize(p) < _Newsize)
        {
            StringThrowTooLong(p);
        }
        uint size = (uint)(*(int*)((nint)p + 20));
        if ((uint)(*(int*)((nint)p + 24)) < _Newsize)
        {
            // `StringReallocate` receives the current size as well as the new size.
            StringReallocate(p, _Newsize, size);
        }
        else if (_Trim && _Newsize < 16U)
        {
            // With `_Trim` set and a target that fits inline, heap storage is given up and at most
            // the current size is kept.
            StringTidy(p, true, _Newsize < size ? _Newsize : size);
        }
        else if (_Newsize == 0U)
        {
            StringSetSize(p, 0U);
        }
        return 0U < _Newsize;
    }

    internal static unsafe sbyte* StringPtr(std.String* p)
    {
        nint num;
        if (16U <= (uint)(*(int*)((nint)p + 24)))
            num = *(int*)((nint)p + 4);
        else
            num = (nint)p + 4;
        sbyte* ptr = (sbyte*)num;
        return ptr;
    }

    internal static unsafe std.WideString* WideStringErase(std.WideString* p, uint _Off, uint _Count)
    {
        uint size = (uint)(*(int*)((nint)p + 20));
        if (size < _Off)
        {
            WideStringThrowInvalidPosition(p);
        }
        if (size - _Off < _Count)
        {
            _Count = size - _Off;
        }
        if (0U < _Count)
        {
            char* start = (char*)((nint)WideStringPtr(p) + (int)(_Off * 2U));
            WideCharTraitsMove(start, (char*)((nint)start + (int)(_Count * 2U)), size - _Off - _Count);
            WideStringSetSize(p, size - _Count);
        }
        return p;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool WideStringGrow(std.WideString* p, uint _Newsize, [MarshalAs(UnmanagedType.U1)] bool _Trim)
    {
        if (WideStringMaxSize(p) < _Newsize)
        {
            WideStringThrowTooLong(p);
        }
        uint size = (uint)(*(int*)((nint)p + 20));
        if ((uint)(*(int*)((nint)p + 24)) < _Newsize)
        {
            WideStringReallocate(p, _Newsize, size);
        }
        else if (_Trim && _Newsize < 8U)
        {
            WideStringTidy(p, true, _Newsize < size ? _Newsize : size);
        }
        else if (_Newsize == 0U)
        {
            WideStringSetSize(p, 0U);
        }
        return 0U < _Newsize;
    }

    /// <summary>
    /// Mutable counterpart of `WideStringConstPtr`, using the same 8-char inline threshold.
    /// </summary>
    internal static unsafe char* WideStringPtr(std.WideString* p)
    {
        nint num;
        if (8U <= (uint)(*(int*)((nint)p + 24)))
            num = *(int*)((nint)p + 4);
        else
            num = (nint)p + 4;
        char* ptr = (char*)num;
        return ptr;
    }

    internal static unsafe void WideCharAllocatorDeallocate(std.WideCharAllocator* p, char* _Ptr, uint _Count)
    {
        delete((void*)_Ptr);
    }

    internal static unsafe uint UIntVectorCapacity(std.UIntVector* p)
    {
        // Capacity in elements: (end − first) / 4.
        uint s = (uint)(*(int*)((nint)p + 12) - *(int*)((nint)p + 4) >> 2);
        return s;
    }

    internal static unsafe uint UIntVectorMaxSize(std.UIntVector* p)
    {
        uint s = UIntAllocatorMaxSize((std.UIntAllocator*)((nint)p + 16));
        return s;
    }

    internal static unsafe void UIntVectorDestroy(std.UIntVector* p, uint* _First, uint* _Last)
    {
        // Destroys the elements in [`_First`, `_Last`) through the vector's allocator at +16.
        DestroyUIntElements(_First, _Last, (std.UIntAllocator*)((nint)p + 16));
    }

    /// <summary>
    /// Grows by half again, and by at least `_Count`. Example: capacity 4 grows to 6, and a request
    /// for 7 gives 7. Capacity 0 gives 0, which is raised to `_Count`.
    /// </summary>
    internal static unsafe uint UIntVectorGrowTo(std.UIntVector* p, uint _Count)
    {
        uint capacity = UIntVectorCapacity(p);
        uint grown;
        // When growing by half would pass the max size, `grown` becomes 0, so the requested
        // `_Count` is used.
        if (UIntVectorMaxSize(p) - capacity / 2U < capacity)
            grown = 0U;
        else
            grown = capacity + capacity / 2U;
        if (grown < _Count)
            grown = _Count;
        return grown;
    }

    internal static unsafe void UIntAllocatorDeallocate(std.UIntAllocator* p, uint* _Ptr, uint _Count)
    {
        delete((void*)_Ptr);
    }

    internal static unsafe uint* UIntAllocatorAllocate(std.UIntAllocator* p, uint _Count)
    {
        // Allocates `_Count` elements through `NewUInts`. `UIntAllocatorDeallocate` frees the
        // block with `delete`.
        uint* num = NewUInts(_Count, 0);
        return num;
    }

    internal static unsafe uint IntVectorCapacity(std.IntVector* p)
    {
        uint s = (uint)(*(int*)((nint)p + 12) - *(int*)((nint)p + 4) >> 2);
        return s;
    }

    internal static unsafe uint IntVectorMaxSize(std.IntVector* p)
    {
        uint s = IntAllocatorMaxSize((std.IntAllocator*)((nint)p + 16));
        return s;
    }

    internal static unsafe void IntVectorDestroy(std.IntVector* p, int* _First, int* _Last)
    {
        DestroyIntElements(_First, _Last, (std.IntAllocator*)((nint)p + 16));
    }

    /// <summary>
    /// Int version of `UIntVectorGrowTo`, with the same growth by half or to `_Count`, whichever is
    /// larger.
    /// </summary>
    internal static unsafe uint IntVectorGrowTo(std.IntVector* p, uint _Count)
    {
        uint capacity = IntVectorCapacity(p);
        uint grown;
        if (IntVectorMaxSize(p) - capacity / 2U < capacity)
            grown = 0U;
        else
            grown = capacity + capacity / 2U;
        if (grown < _Count)
            grown = _Count;
        return grown;
    }

    internal static unsafe void IntAllocatorDeallocate(std.IntAllocator* p, int* _Ptr, uint _Count)
    {
        // Releases the int block with `delete`, as the uint and char allocators do.
        delete((void*)_Ptr);
    }
}
