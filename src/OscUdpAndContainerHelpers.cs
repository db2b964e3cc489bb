partial class Module1
{
	/// <summary>
	/// Sets up a character stream buffer from a copy of _Count bytes at _Ptr. The end field at
	/// offset 60 is zeroed and _State is stored at 64 first. An empty source, or a state with both
	/// bits 2 and 4 set, therefore leaves the buffer with no storage. State bit 1 is set only on
	/// the path that allocated a copy.
	/// </summary>
	internal unsafe static void StringBufInit(std.StringBuf* p, sbyte* _Ptr, uint _Count, int _State)
	{
		*(int*)((byte*)p + 60) = 0;
		*(int*)((byte*)p + 64) = _State;
		// Bit 4 suppresses the get area and bit 2 the put area. With both set there is nothing
		// that could point into a copy, so no allocation is made.
		if (_Count != 0 && (*(int*)((byte*)p + 64) & 6) != 6)
		{
			// The copy lives in memory from the char allocator at offset 68, not in the caller's
			// buffer, so _Ptr is no longer referenced once this returns.
			sbyte* s = CharAllocatorAllocate((std.CharAllocator*)((byte*)p + 68), _Count);
			CharTraitsCopy(s, _Ptr, _Count);
			*(int*)((byte*)p + 60) = (int)(s + _Count);
			if ((*(int*)((byte*)p + 64) & 4) == 0)
			{
				// The readable range is the whole copy, with the read position at its start.
				StreamBufSetGetArea((std.StreamBuf*)p, s, s, s + _Count);
			}
			if ((*(int*)((byte*)p + 64) & 2) == 0)
			{
				sbyte* t;
				// State bit 0x10 puts the write position after the copied text, so new output
				// appends; otherwise writing starts at s and overwrites the copy.
				if ((*(int*)((byte*)p + 64) & 0x10) != 0)
				{
					t = s + _Count;
				}
				else
				{
					t = s;
				}
				StreamBufSetPutArea((std.StreamBuf*)p, s, t, s + _Count);
				// When bit 4 left no get area, the get area is set to base s, a null next pointer
				// and end s.
				if (StreamBufGetNext((std.StreamBuf*)p) == null)
				{
					StreamBufSetGetArea((std.StreamBuf*)p, s, null, s);
				}
			}
			*(int*)((byte*)p + 64) |= 1;
		}
	}
	/// <summary>
	/// Translates open-mode bits into the state bits that StringBufInit reads. For _Mode 2 alone,
	/// mode bit 1 is missing, giving state 4, so only a put area is made. For _Mode 7, no bits are
	/// missing and bit 4 is present, giving 0x10, so writing starts after the copied text.
	/// </summary>
	internal unsafe static int StringBufModeToState(std.StringBuf* p, int _Mode)
	{
		int result = 0;
		// A missing mode bit 1 means no get area, which StringBufInit tests as state bit 4.
		if ((_Mode & 1) == 0)
		{
			result |= 4;
		}
		// A missing mode bit 2 means no put area, which becomes state bit 2.
		if ((_Mode & 2) == 0)
		{
			result |= 2;
		}
		// Mode bit 8 passes through with the same value; StringBufInit does not test it.
		if ((_Mode & 8) != 0)
		{
			result |= 8;
		}
		if ((_Mode & 4) != 0)
		{
			result |= 0x10;
		}
		return result;
	}
	/// <summary>
	/// Capacity in elements is the end-of-storage pointer at offset 12 minus the first-element
	/// pointer at offset 4, shifted right by 2 for 4-byte elements. For example, 40 bytes of
	/// storage gives 10.
	/// </summary>
	internal unsafe static uint ApiVectorCapacity(std.ApiVector* p)
	{
		uint result = (uint)((*(int*)((byte*)p + 12) - *(int*)((byte*)p + 4)) >> 2);
		return result;
	}
	/// <summary>
	/// The limit comes from the allocator stored at offset 16, which is 1073741823.
	/// </summary>
	internal unsafe static uint ApiVectorMaxSize(std.ApiVector* p)
	{
		uint result = ApiAllocatorMaxSize((std.ApiAllocator*)((byte*)p + 16));
		return result;
	}
	/// <summary>
	/// Uses the vector's allocator at offset 16; for these scalar elements the chain ends in an
	/// empty overload.
	/// </summary>
	internal unsafe static void ApiVectorDestroy(std.ApiVector* p, RtAudio.Api* _First, RtAudio.Api* _Last)
	{
		DestroyApiElements(_First, _Last, (std.ApiAllocator*)((byte*)p + 16));
	}
	/// <summary>
	/// Picks a new capacity that can hold _Count elements, growing by half when room allows. With
	/// capacity 10 and _Count 12, 10 + 5 = 15 is returned; with _Count 20, 15 is too small, so 20
	/// is returned.
	/// </summary>
	internal unsafe static uint ApiVectorGrowTo(std.ApiVector* p, uint _Count)
	{
		uint num = ApiVectorCapacity(p);
		// Comparing the maximum minus half the capacity against the capacity asks whether capacity
		// * 1.5 stays within the maximum, without forming a sum that could wrap. If it does not
		// fit, the candidate becomes 0 and _Count wins below.
		int num2 = ((ApiVectorMaxSize(p) - num / 2 >= num) ? ((int)(num + num / 2)) : 0);
		num = (uint)num2;
		if (num < _Count)
		{
			num = _Count;
		}
		return num;
	}
	/// <summary>
	/// _Count is ignored; the whole pointer goes to delete.
	/// </summary>
	internal unsafe static void ApiAllocatorDeallocate(std.ApiAllocator* p, RtAudio.Api* _Ptr, uint _Count)
	{
		delete((void*)_Ptr);
	}
	internal unsafe static std.StringIterator* ConstructStringIterator(std.StringIterator* p, sbyte* _Parg, std._Container_base12* _Pstring)
	{
		ConstructStringConstIterator((std.StringConstIterator*)p, _Parg, _Pstring);
		return p;
	}
	/// <summary>
	/// Inverse of UIntVectorIteratorsEqual, so the compatibility check still runs first.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool UIntVectorIteratorsDiffer(std.UIntVectorConstIterator* p, std.UIntVectorConstIterator* _Right)
	{
		return !UIntVectorIteratorsEqual(p, _Right);
	}
	/// <summary>
	/// Orders iterators by the element pointer at offset 8, compared as unsigned so addresses at or
	/// above 2^31 still order correctly. CheckUIntVectorIteratorsCompatible runs before the
	/// comparison.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool UIntVectorIteratorLess(std.UIntVectorConstIterator* p, std.UIntVectorConstIterator* _Right)
	{
		CheckUIntVectorIteratorsCompatible(p, _Right);
		return (uint)(*(int*)((byte*)p + 8)) < (uint)(*(int*)((byte*)_Right + 8));
	}
	internal unsafe static std.UIntVectorIterator* ConstructUIntVectorIterator(std.UIntVectorIterator* p, uint* _Parg, std._Container_base12* _Pvector)
	{
		ConstructUIntVectorConstIterator((std.UIntVectorConstIterator*)p, _Parg, _Pvector);
		return p;
	}
	internal unsafe static std.IntVectorIterator* ConstructIntVectorIterator(std.IntVectorIterator* p, int* _Parg, std._Container_base12* _Pvector)
	{
		ConstructIntVectorConstIterator((std.IntVectorConstIterator*)p, _Parg, _Pvector);
		return p;
	}
	/// <summary>
	/// Inverse of IntVectorIteratorsEqual, including its compatibility check.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool IntVectorIteratorsDiffer(std.IntVectorConstIterator* p, std.IntVectorConstIterator* _Right)
	{
		return !IntVectorIteratorsEqual(p, _Right);
	}
	/// <summary>
	/// Same unsigned address ordering at offset 8 as the uint version, after
	/// CheckIntVectorIteratorsCompatible.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool IntVectorIteratorLess(std.IntVectorConstIterator* p, std.IntVectorConstIterator* _Right)
	{
		CheckIntVectorIteratorsCompatible(p, _Right);
		return (uint)(*(int*)((byte*)p + 8)) < (uint)(*(int*)((byte*)_Right + 8));
	}
	internal unsafe static std.ApiVectorIterator* ConstructApiVectorIterator(std.ApiVectorIterator* p, RtAudio.Api* _Parg, std._Container_base12* _Pvector)
	{
		ConstructApiVectorConstIterator((std.ApiVectorConstIterator*)p, _Parg, _Pvector);
		return p;
	}
	/// <summary>
	/// Inverse of ApiVectorIteratorsEqual, including its compatibility check.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool ApiVectorIteratorsDiffer(std.ApiVectorConstIterator* p, std.ApiVectorConstIterator* _Right)
	{
		return !ApiVectorIteratorsEqual(p, _Right);
	}
	/// <summary>
	/// Same unsigned address ordering at offset 8, after CheckApiVectorIteratorsCompatible.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool ApiVectorIteratorLess(std.ApiVectorConstIterator* p, std.ApiVectorConstIterator* _Right)
	{
		CheckApiVectorIteratorsCompatible(p, _Right);
		return (uint)(*(int*)((byte*)p + 8)) < (uint)(*(int*)((byte*)_Right + 8));
	}
	/// <summary>
	/// _Count is ignored; the pointer is passed straight to delete.
	/// </summary>
	internal unsafe static void ProxyAllocatorDeallocate(std.ProxyAllocator* p, std._Container_proxy* _Ptr, uint _Count)
	{
		delete((void*)_Ptr);
	}
	/// <summary>
	/// Obtains _Count proxies from NewProxies with a null second argument.
	/// </summary>
	internal unsafe static std._Container_proxy* ProxyAllocatorAllocate(std.ProxyAllocator* p, uint _Count)
	{
		std._Container_proxy* result = NewProxies(_Count, null);
		return result;
	}
	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static std.StringIterator* ConstructStringIterator(std.StringIterator* p, std.StringIterator* s)
	{
		ConstructStringConstIterator((std.StringConstIterator*)p, (std.StringConstIterator*)s);
		return p;
	}
	internal unsafe static std.UIntVectorIteratorBase* ConstructUIntVectorIteratorBase(std.UIntVectorIteratorBase* p)
	{
		SetIteratorBase((std._Iterator_base12*)p);
		return p;
	}
	/// <summary>
	/// Returns the char allocator's limit less one, never going below 1. CharAllocatorMaxSize
	/// returns uint.MaxValue, so (int)num is -1, -1 - 1 is -2, and casting back gives 4294967294.
	/// </summary>
	internal unsafe static uint StringMaxSize(std.String* p)
	{
		uint num = CharAllocatorMaxSize((std.CharAllocator*)((byte*)p + 28));
		int num2 = ((num <= 1) ? 1 : ((int)num - 1));
		uint result = (uint)num2;
		return result;
	}
	/// <summary>
	/// True only for a non-null pointer in the range from StringConstPtr up to that start plus the
	/// length at offset 20. A pointer exactly at the end counts as outside.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool StringInside(std.String* p, sbyte* _Ptr)
	{
		return _Ptr != null && (nuint)_Ptr >= (nuint)StringConstPtr(p) && (nuint)(StringConstPtr(p) + *(int*)((byte*)p + 20)) > (nuint)_Ptr;
	}
	/// <summary>
	/// Same rule as StringMaxSize; with the wide limit of 2147483647 the result is 2147483646.
	/// </summary>
	internal unsafe static uint WideStringMaxSize(std.WideString* p)
	{
		uint num = WideCharAllocatorMaxSize((std.WideCharAllocator*)((byte*)p + 28));
		int num2 = ((num <= 1) ? 1 : ((int)num - 1));
		uint result = (uint)num2;
		return result;
	}
	/// <summary>
	/// 1073741823 is the largest element count whose byte size at 4 bytes each, 4294967292, fits in
	/// a 32-bit unsigned value. The conditional keeps the result at least 1.
	/// </summary>
	internal unsafe static uint UIntAllocatorMaxSize(std.UIntAllocator* p)
	{
		uint num = 1073741823u;
		return 0 < num ? num : 1u;
	}
	internal unsafe static int* IntAllocatorAllocate(std.IntAllocator* p, uint _Count)
	{
		int* result = NewInts(_Count, null);
		return result;
	}
	/// <summary>
	/// Same 4-byte limit as UIntAllocatorMaxSize.
	/// </summary>
	internal unsafe static uint IntAllocatorMaxSize(std.IntAllocator* p)
	{
		uint num = 1073741823u;
		return 0 < num ? num : 1u;
	}
	internal unsafe static RtAudio.Api* ApiAllocatorAllocate(std.ApiAllocator* p, uint _Count)
	{
		RtAudio.Api* result = NewApis(_Count, null);
		return result;
	}
	/// <summary>
	/// Same 4-byte limit; ApiVectorGrowTo compares against it.
	/// </summary>
	internal unsafe static uint ApiAllocatorMaxSize(std.ApiAllocator* p)
	{
		uint num = 1073741823u;
		return 0 < num ? num : 1u;
	}
	/// <summary>
	/// Advances in place through the const iterator and returns the same pointer, so calls can
	/// chain.
	/// </summary>
	internal unsafe static std.StringIterator* StringIteratorAdvance(std.StringIterator* p, int _Off)
	{
		StringConstIteratorAdvance((std.StringConstIterator*)p, _Off);
		std.StringIterator* result = p;
		return result;
	}
	/// <summary>
	/// Distance is the difference of the pointers at offset 8. For one-byte characters the byte
	/// difference equals the element count: positions 7 and 3 give 4, and reversed they give -4.
	/// </summary>
	internal unsafe static int StringConstIteratorDistance(std.StringConstIterator* p, std.StringConstIterator* _Right)
	{
		CheckStringIteratorsCompatible(p, _Right);
		int result = *(int*)((byte*)p + 8) - *(int*)((byte*)_Right + 8);
		return result;
	}
	/// <summary>
	/// Two iterators are equal when they hold the same element pointer at offset 8; the
	/// compatibility check runs first.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool UIntVectorIteratorsEqual(std.UIntVectorConstIterator* p, std.UIntVectorConstIterator* _Right)
	{
		CheckUIntVectorIteratorsCompatible(p, _Right);
		return *(int*)((byte*)p + 8) == *(int*)((byte*)_Right + 8);
	}
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool IntVectorIteratorsEqual(std.IntVectorConstIterator* p, std.IntVectorConstIterator* _Right)
	{
		CheckIntVectorIteratorsCompatible(p, _Right);
		return *(int*)((byte*)p + 8) == *(int*)((byte*)_Right + 8);
	}
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool ApiVectorIteratorsEqual(std.ApiVectorConstIterator* p, std.ApiVectorConstIterator* _Right)
	{
		CheckApiVectorIteratorsCompatible(p, _Right);
		return *(int*)((byte*)p + 8) == *(int*)((byte*)_Right + 8);
	}
	/// <summary>
	/// Iterator base constructors only reset the shared base through SetIteratorBase and return the
	/// same pointer.
	/// </summary>
	internal unsafe static std.StringIteratorBase* ConstructStringIteratorBase(std.StringIteratorBase* p)
	{
		SetIteratorBase((std._Iterator_base12*)p);
		return p;
	}
	internal unsafe static std.IntVectorIteratorBase* ConstructIntVectorIteratorBase(std.IntVectorIteratorBase* p)
	{
		SetIteratorBase((std._Iterator_base12*)p);
		return p;
	}
	internal unsafe static std.ApiVectorIteratorBase* ConstructApiVectorIteratorBase(std.ApiVectorIteratorBase* p)
	{
		SetIteratorBase((std._Iterator_base12*)p);
		return p;
	}
	/// <summary>
	/// Char elements are one byte, so the full 32-bit range is allowed.
	/// </summary>
	internal unsafe static uint CharAllocatorMaxSize(std.CharAllocator* p)
	{
		uint num = uint.MaxValue;
		return 0 < num ? num : 1u;
	}
	internal unsafe static char* WideCharAllocatorAllocate(std.WideCharAllocator* p, uint _Count)
	{
		char* result = NewWideChars(_Count, null);
		return result;
	}
	/// <summary>
	/// 2147483647 two-byte elements is the most whose byte size, 4294967294, fits in 32 bits.
	/// </summary>
	internal unsafe static uint WideCharAllocatorMaxSize(std.WideCharAllocator* p)
	{
		uint num = 2147483647u;
		return 0 < num ? num : 1u;
	}
	/// <summary>
	/// Returns its argument unchanged, as do the other Forward and AddressOf helpers below.
	/// </summary>
	internal unsafe static std.CharAllocator* ForwardCharAllocator(std.CharAllocator* _Arg)
	{
		std.CharAllocator* result = _Arg;
		return result;
	}
	internal unsafe static std.String* ForwardString(std.String* _Arg)
	{
		std.String* result = _Arg;
		return result;
	}
	internal unsafe static uint* AddressOfUInt(uint* _Val)
	{
		uint* result = _Val;
		return result;
	}
	internal unsafe static uint* ForwardUInt(uint* _Arg)
	{
		uint* result = _Arg;
		return result;
	}
	/// <summary>
	/// Builds *_Pdest from *_Src through the allocator's construct step, which ends in
	/// ConstructUIntObject.
	/// </summary>
	internal unsafe static void ConstructUInt(std.UIntAllocator* _Alval, uint* _Pdest, uint* _Src)
	{
		AllocatorConstructUInt(_Alval, _Pdest, ForwardUInt(_Src));
	}
	internal unsafe static int* AddressOfInt(int* _Val)
	{
		int* result = _Val;
		return result;
	}
	internal unsafe static int* ForwardInt(int* _Arg)
	{
		int* result = _Arg;
		return result;
	}
	internal unsafe static void ConstructInt(std.IntAllocator* _Alval, int* _Pdest, int* _Src)
	{
		AllocatorConstructInt(_Alval, _Pdest, ForwardInt(_Src));
	}
	internal unsafe static RtAudio.Api* AddressOfApi(RtAudio.Api* _Val)
	{
		RtAudio.Api* result = _Val;
		return result;
	}
	internal unsafe static RtAudio.Api* ForwardApi(RtAudio.Api* _Arg)
	{
		RtAudio.Api* result = _Arg;
		return result;
	}
	internal unsafe static void ConstructApi(std.ApiAllocator* _Alval, RtAudio.Api* _Pdest, RtAudio.Api* _Src)
	{
		AllocatorConstructApi(_Alval, _Pdest, ForwardApi(_Src));
	}
	/// <summary>
	/// Always false, since CharAllocatorsEqual reports every pair as equal.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool CharAllocatorsDiffer(std.CharAllocator* _Left, std.CharAllocator* _Right)
	{
		return !CharAllocatorsEqual(_Left, _Right);
	}
	/// <summary>
	/// Returns p unchanged and never reads s; the other Wrap helpers below do the same.
	/// </summary>
	internal unsafe static std.ProxyAllocator* WrapCharAllocator(std.ProxyAllocator* p, std.CharAllocator* s)
	{
		return p;
	}
	internal unsafe static void ConstructProxy(std.ProxyAllocator* _Alval, std._Container_proxy* _Pdest, std._Container_proxy* _Src)
	{
		AllocatorConstructProxy(_Alval, _Pdest, ForwardProxy(_Src));
	}
	internal unsafe static void DestroyProxy(std.ProxyAllocator* _Alval, std._Container_proxy* _Pdest)
	{
		AllocatorDestroyProxy(_Alval, _Pdest);
	}
	internal unsafe static std.ProxyAllocator* WrapWideCharAllocator(std.ProxyAllocator* p, std.WideCharAllocator* s)
	{
		return p;
	}
	/// <summary>
	/// Passing the empty tag from UIntPointerCategory selects the four-argument overload, which
	/// copies with memmove.
	/// </summary>
	internal unsafe static uint* MoveUInts(uint* _First, uint* _Last, uint* _Dest)
	{
		uint* result = MoveUInts(_First, _Last, _Dest, UIntPointerCategory(_First, _Dest));
		return result;
	}
	internal unsafe static std.ProxyAllocator* WrapUIntAllocator(std.ProxyAllocator* p, std.UIntAllocator* s)
	{
		return p;
	}
	internal unsafe static int* MoveInts(int* _First, int* _Last, int* _Dest)
	{
		int* result = MoveInts(_First, _Last, _Dest, IntPointerCategory(_First, _Dest));
		return result;
	}
	internal unsafe static std.ProxyAllocator* WrapIntAllocator(std.ProxyAllocator* p, std.IntAllocator* s)
	{
		return p;
	}
	internal unsafe static RtAudio.Api* MoveApis(RtAudio.Api* _First, RtAudio.Api* _Last, RtAudio.Api* _Dest)
	{
		RtAudio.Api* result = MoveApis(_First, _Last, _Dest, ApiPointerCategory(_First, _Dest));
		return result;
	}
	internal unsafe static std.ProxyAllocator* WrapApiAllocator(std.ProxyAllocator* p, std.ApiAllocator* s)
	{
		return p;
	}
	/// <summary>
	/// Moves into uninitialized storage using the vector's allocator at offset 16.
	/// </summary>
	internal unsafe static uint* UninitializedMoveUInts(std.UIntVector* p, uint* _First, uint* _Last, uint* _Ptr)
	{
		uint* result = UninitializedMoveUInts(_First, _Last, _Ptr, (std.UIntAllocator*)((byte*)p + 16));
		return result;
	}
	/// <summary>
	/// The scalar tag selects the empty overload, so nothing is destroyed per element.
	/// </summary>
	internal unsafe static void DestroyUIntElements(uint* _First, uint* _Last, std.UIntAllocator* _Al)
	{
		DestroyUIntElements(_First, _Last, _Al, UIntPointerCategory(_First, _Last));
	}
	internal unsafe static int* UninitializedMoveInts(std.IntVector* p, int* _First, int* _Last, int* _Ptr)
	{
		int* result = UninitializedMoveInts(_First, _Last, _Ptr, (std.IntAllocator*)((byte*)p + 16));
		return result;
	}
	internal unsafe static void DestroyIntElements(int* _First, int* _Last, std.IntAllocator* _Al)
	{
		DestroyIntElements(_First, _Last, _Al, IntPointerCategory(_First, _Last));
	}
	internal unsafe static RtAudio.Api* UninitializedMoveApis(std.ApiVector* p, RtAudio.Api* _First, RtAudio.Api* _Last, RtAudio.Api* _Ptr)
	{
		RtAudio.Api* result = UninitializedMoveApis(_First, _Last, _Ptr, (std.ApiAllocator*)((byte*)p + 16));
		return result;
	}
	internal unsafe static void DestroyApiElements(RtAudio.Api* _First, RtAudio.Api* _Last, std.ApiAllocator* _Al)
	{
		DestroyApiElements(_First, _Last, _Al, ApiPointerCategory(_First, _Last));
	}
	internal unsafe static void AllocatorConstructUInt(std.UIntAllocator* p, uint* _Ptr, uint* _Val)
	{
		ConstructUIntObject(_Ptr, _Val);
	}
	internal unsafe static void AllocatorConstructInt(std.IntAllocator* p, int* _Ptr, int* _Val)
	{
		ConstructIntObject(_Ptr, _Val);
	}
	internal unsafe static void AllocatorDestroyProxy(std.ProxyAllocator* p, std._Container_proxy* _Ptr)
	{
		DestroyProxyObject(_Ptr);
	}
	/// <summary>
	/// Every pair of char allocators compares equal.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool CharAllocatorsEqual(std.CharAllocator* p, std.CharAllocator* s)
	{
		return true;
	}
	internal unsafe static std._Container_proxy* ForwardProxy(std._Container_proxy* _Arg)
	{
		std._Container_proxy* result = _Arg;
		return result;
	}
	/// <summary>
	/// The returned tag carries no data; only its type chooses the overload.
	/// </summary>
	internal unsafe static std._Scalar_ptr_iterator_tag UIntPointerCategory(uint* p, uint* s)
	{
		std._Scalar_ptr_iterator_tag result = default(std._Scalar_ptr_iterator_tag);
		return result;
	}
	/// <summary>
	/// Copies the range [_First, _Last) to _Dest with memmove, which allows the ranges to overlap,
	/// and returns the end of the written range. For 12 bytes, count is 3 and the result is _Dest +
	/// 3 elements.
	/// </summary>
	internal unsafe static uint* MoveUInts(uint* _First, uint* _Last, uint* _Dest, std._Scalar_ptr_iterator_tag _Category)
	{
		int count = (int)(((nint)_Last - (nint)_First) >> 2);
		memmove(_Dest, _First, (uint)(count * 4));
		uint* result = (uint*)((byte*)_Dest + count * 4);
		return result;
	}
	internal unsafe static std._Scalar_ptr_iterator_tag IntPointerCategory(int* p, int* s)
	{
		std._Scalar_ptr_iterator_tag result = default(std._Scalar_ptr_iterator_tag);
		return result;
	}
	internal unsafe static int* MoveInts(int* _First, int* _Last, int* _Dest, std._Scalar_ptr_iterator_tag _Category)
	{
		int count = (int)(((nint)_Last - (nint)_First) >> 2);
		memmove(_Dest, _First, (uint)(count * 4));
		int* result = (int*)((byte*)_Dest + count * 4);
		return result;
	}
	internal unsafe static std._Scalar_ptr_iterator_tag ApiPointerCategory(RtAudio.Api* p, RtAudio.Api* s)
	{
		std._Scalar_ptr_iterator_tag result = default(std._Scalar_ptr_iterator_tag);
		return result;
	}
	internal unsafe static RtAudio.Api* MoveApis(RtAudio.Api* _First, RtAudio.Api* _Last, RtAudio.Api* _Dest, std._Scalar_ptr_iterator_tag _Category)
	{
		// Api elements are copied 4 bytes each, the same size ApiVectorCapacity assumes.
		int count = (int)(((nint)_Last - (nint)_First) >> 2);
		memmove(_Dest, _First, (uint)(count * 4));
		RtAudio.Api* result = (RtAudio.Api*)((byte*)_Dest + count * 4);
		return result;
	}
	/// <summary>
	/// Passes a null value-type marker and a scalar tag, so the chosen overload gets type
	/// information only.
	/// </summary>
	internal unsafe static uint* UninitializedMoveUInts(uint* _First, uint* _Last, uint* _Dest, std.UIntAllocator* _Al)
	{
		uint* result = UninitializedMoveUInts(_First, _Last, _Dest, _Al, UIntValueType(_First), UIntPointerCategory(_First, _Dest));
		return result;
	}
	/// <summary>
	/// The body is empty; there is nothing to destroy per element.
	/// </summary>
	internal unsafe static void DestroyUIntElements(uint* _First, uint* _Last, std.UIntAllocator* _Al, std._Scalar_ptr_iterator_tag _Category)
	{
	}
	internal unsafe static int* UninitializedMoveInts(int* _First, int* _Last, int* _Dest, std.IntAllocator* _Al)
	{
		int* result = UninitializedMoveInts(_First, _Last, _Dest, _Al, IntValueType(_First), IntPointerCategory(_First, _Dest));
		return result;
	}
	internal unsafe static void DestroyIntElements(int* _First, int* _Last, std.IntAllocator* _Al, std._Scalar_ptr_iterator_tag _Category)
	{
	}
	internal unsafe static RtAudio.Api* UninitializedMoveApis(RtAudio.Api* _First, RtAudio.Api* _Last, RtAudio.Api* _Dest, std.ApiAllocator* _Al)
	{
		RtAudio.Api* result = UninitializedMoveApis(_First, _Last, _Dest, _Al, ApiValueType(_First), ApiPointerCategory(_First, _Dest));
		return result;
	}
	internal unsafe static void DestroyApiElements(RtAudio.Api* _First, RtAudio.Api* _Last, std.ApiAllocator* _Al, std._Scalar_ptr_iterator_tag _Category)
	{
	}
	/// <summary>
	/// The body is empty, so destroying a proxy runs no code here.
	/// </summary>
	internal unsafe static void DestroyProxyObject(std._Container_proxy* _Ptr)
	{
	}
	/// <summary>
	/// Returns an empty tag that marks const vector iterators as the non-scalar kind.
	/// </summary>
	internal unsafe static std._Nonscalar_ptr_iterator_tag UIntIteratorPointerCategory(std.UIntVectorConstIterator* p, uint** s)
	{
		std._Nonscalar_ptr_iterator_tag result = default(std._Nonscalar_ptr_iterator_tag);
		return result;
	}
	/// <summary>
	/// Returns null; callers use the pointer's type, not its value.
	/// </summary>
	internal unsafe static uint* UIntValueType(uint* p)
	{
		uint* result = null;
		return result;
	}
	internal unsafe static int* IntValueType(int* p)
	{
		int* result = null;
		return result;
	}
	internal unsafe static RtAudio.Api* ApiValueType(RtAudio.Api* p)
	{
		RtAudio.Api* result = null;
		return result;
	}
	/// <summary>
	/// Goes through the allocator's destroy step, which ends in the empty DestroyUIntObject.
	/// </summary>
	internal unsafe static void DestroyUInt(std.UIntAllocator* _Alval, uint* _Pdest)
	{
		AllocatorDestroyUInt(_Alval, _Pdest);
	}
	internal unsafe static void AllocatorDestroyUInt(std.UIntAllocator* p, uint* _Ptr)
	{
		DestroyUIntObject(_Ptr);
	}
	internal unsafe static void DestroyUIntObject(uint* _Ptr)
	{
	}
	internal unsafe static void azp(std.UIntVectorConstIterator* p, char* s, uint t)
	{
	}
	/// <summary>
	/// The message text of an OSC exception is the pointer stored at offset 12.
	/// </summary>
	internal unsafe static sbyte* ExceptionWhat(osc.Exception* p)
	{
		sbyte* result = *(sbyte**)((byte*)p + 12);
		return result;
	}
	/// <summary>
	/// Each derived exception is torn down by the base DestroyException, with no cleanup of its own
	/// here.
	/// </summary>
	internal unsafe static void DestroyMalformedMessageException(osc.MalformedMessageException* p)
	{
		DestroyException((osc.Exception*)p);
	}
	internal unsafe static void DestroyMalformedBundleException(osc.MalformedBundleException* p)
	{
		DestroyException((osc.Exception*)p);
	}
	internal unsafe static void DestroyWrongArgumentTypeException(osc.WrongArgumentTypeException* p)
	{
		DestroyException((osc.Exception*)p);
	}
	internal unsafe static void DestroyMissingArgumentException(osc.MissingArgumentException* p)
	{
		DestroyException((osc.Exception*)p);
	}
	internal unsafe static void DestroyExcessArgumentException(osc.ExcessArgumentException* p)
	{
		DestroyException((osc.Exception*)p);
	}
	/// <summary>
	/// A received packet holds its contents pointer at offset 0 and its size at offset 4.
	/// </summary>
	internal unsafe static int PacketSize(osc.ReceivedPacket* p)
	{
		int result = *(int*)((byte*)p + 4);
		return result;
	}
	internal unsafe static sbyte* PacketContents(osc.ReceivedPacket* p)
	{
		sbyte* result = *(sbyte**)p;
		return result;
	}
	/// <summary>
	/// The element pointer at offset 0 addresses a 4-byte size field; the element data starts just
	/// after that field.
	/// </summary>
	internal unsafe static sbyte* BundleElementContents(osc.ReceivedBundleElement* p)
	{
		sbyte* result = *(sbyte**)p + 4;
		return result;
	}
	/// <summary>
	/// Finds the end of a zero-terminated string padded with zeros to a multiple of 4 bytes,
	/// testing only the last byte of each 4-byte group. "abc" stored as abc plus a zero has zero at
	/// byte 3, so the result is p + 4. "abcd" needs 8 bytes; byte 3 is nonzero and byte 7 is zero,
	/// so the result is p + 8.
	/// </summary>
	internal unsafe static sbyte* PaddedStringEnd(sbyte* p)
	{
		sbyte* result;
		// An empty string still takes one full 4-byte group.
		if (*p == 0)
		{
			result = p + 4;
		}
		else
		{
			// A string's terminator and padding always end on the last byte of a group, so only
			// bytes 3, 7, 11 and so on need testing.
			p += 3;
			while (*p != 0)
			{
				p += 4;
			}
			// The result points one past the last padding byte, where the next field starts.
			result = p + 1;
		}
		return result;
	}
	/// <summary>
	/// Bounded form of PaddedStringEnd: it returns null when p is already at or past end, or when
	/// no zero is found at the stopping point.
	/// </summary>
	internal unsafe static sbyte* PaddedStringEnd(sbyte* p, sbyte* end)
	{
		sbyte* result;
		if (p >= end)
		{
			result = null;
		}
		else if (*p == 0)
		{
			result = p + 4;
		}
		else
		{
			p += 3;
			// end now names the last byte of the buffer, which is where the loop stops.
			end--;
			while (p < end && *p != 0)
			{
				p += 4;
			}
			// A zero at the stopping point is a valid terminator; otherwise the string was
			// unterminated and null is returned.
			result = ((*p != 0) ? null : (p + 1));
		}
		return result;
	}
	/// <summary>
	/// Examples: 5 gives 8, while 8 and 0 stay unchanged.
	/// </summary>
	internal static uint RoundUpToMultipleOf4(uint x)
	{
		uint result = ((x % 4 == 0) ? x : (x + (4 - x % 4)));
		return result;
	}
	/// <summary>
	/// A packet is a bundle when its size is positive and its first byte is 35; an empty packet is
	/// never read.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool PacketIsBundle(osc.ReceivedPacket* p)
	{
		return PacketSize(p) > 0 && *PacketContents(p) == 35;
	}
	/// <summary>
	/// Same test as PacketIsBundle, using the size read from the element's 4-byte header.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool BundleElementIsBundle(osc.ReceivedBundleElement* p)
	{
		return BundleElementSize(p) > 0 && *BundleElementContents(p) == 35;
	}
	internal unsafe static int BundleElementSize(osc.ReceivedBundleElement* p)
	{
		int result = (int)ReadUInt32(*(sbyte**)p);
		return result;
	}
	/// <summary>
	/// The argument's data pointer sits at offset 4. A char argument is read as a 32-bit int and
	/// truncated to its low 8 bits.
	/// </summary>
	internal unsafe static sbyte ArgumentAsChar(osc.ReceivedMessageArgument* p)
	{
		sbyte result = (sbyte)ReadInt32(*(sbyte**)((byte*)p + 4));
		return result;
	}
	/// <summary>
	/// Reads the 4 data bytes as a 32-bit unsigned value.
	/// </summary>
	internal unsafe static uint ArgumentAsRgbaColor(osc.ReceivedMessageArgument* p)
	{
		uint result = ReadUInt32(*(sbyte**)((byte*)p + 4));
		return result;
	}
	internal unsafe static uint ArgumentAsMidiMessage(osc.ReceivedMessageArgument* p)
	{
		uint result = ReadUInt32(*(sbyte**)((byte*)p + 4));
		return result;
	}
	/// <summary>
	/// Reads 8 data bytes as a signed 64-bit value; ArgumentAsTimeTag reads the same width
	/// unsigned.
	/// </summary>
	internal unsafe static long ArgumentAsInt64(osc.ReceivedMessageArgument* p)
	{
		long result = ReadInt64(*(sbyte**)((byte*)p + 4));
		return result;
	}
	internal unsafe static ulong ArgumentAsTimeTag(osc.ReceivedMessageArgument* p)
	{
		ulong result = ReadUInt64(*(sbyte**)((byte*)p + 4));
		return result;
	}
	/// <summary>
	/// The blob begins with its 32-bit size; the data location is set 4 bytes past the start of
	/// that size field.
	/// </summary>
	internal unsafe static void ArgumentAsBlob(osc.ReceivedMessageArgument* p, void** data, uint* size)
	{
		*(int*)size = (int)ReadUInt32(*(sbyte**)((byte*)p + 4));
		*(int*)data = *(int*)((byte*)p + 4) + 4;
	}
	/// <summary>
	/// Stores the contents pointer before validating, and ValidateMessage checks the full packet
	/// size. AddressPatternAsUInt32 later reads from this stored pointer.
	/// </summary>
	internal unsafe static osc.ReceivedMessage* ConstructReceivedMessage(osc.ReceivedMessage* p, osc.ReceivedPacket* packet)
	{
		*(sbyte**)p = PacketContents(packet);
		ValidateMessage(p, PacketContents(packet), (uint)PacketSize(packet));
		return p;
	}
	/// <summary>
	/// The size passed is the one read from the element's header, and it covers only the data after
	/// that header.
	/// </summary>
	internal unsafe static osc.ReceivedMessage* ConstructReceivedMessage(osc.ReceivedMessage* p, osc.ReceivedBundleElement* bundleElement)
	{
		*(sbyte**)p = BundleElementContents(bundleElement);
		ValidateMessage(p, BundleElementContents(bundleElement), (uint)BundleElementSize(bundleElement));
		return p;
	}
	internal unsafe static uint AddressPatternAsUInt32(osc.ReceivedMessage* p)
	{
		uint result = ReadUInt32(*(sbyte**)p);
		return result;
	}
	/// <summary>
	/// Clears the field at offset 8 before ValidateBundle checks the packet bytes.
	/// </summary>
	internal unsafe static osc.ReceivedBundle* ConstructReceivedBundle(osc.ReceivedBundle* p, osc.ReceivedPacket* packet)
	{
		*(int*)((byte*)p + 8) = 0;
		ValidateBundle(p, PacketContents(packet), (uint)PacketSize(packet));
		return p;
	}
	/// <summary>
	/// Same order as the packet form: clear offset 8, then validate the element's data and size.
	/// </summary>
	internal unsafe static osc.ReceivedBundle* ConstructReceivedBundle(osc.ReceivedBundle* p, osc.ReceivedBundleElement* bundleElement)
	{
		*(int*)((byte*)p + 8) = 0;
		ValidateBundle(p, BundleElementContents(bundleElement), (uint)BundleElementSize(bundleElement));
		return p;
	}
	/// <summary>
	/// The time tag is a 64-bit read at the pointer stored at offset 0.
	/// </summary>
	internal unsafe static ulong BundleTimeTag(osc.ReceivedBundle* p)
	{
		ulong result = ReadUInt64(*(sbyte**)p);
		return result;
	}
	/// <summary>
	/// -1 in both fields marks an unspecified address and port; SockAddrFromEndpoint writes these
	/// as 0.
	/// </summary>
	internal unsafe static IpEndpointName* ConstructIpEndpointName(IpEndpointName* p)
	{
		*(int*)p = -1;
		*(int*)((byte*)p + 4) = -1;
		return p;
	}
	internal unsafe static IpEndpointName* ConstructIpEndpointName(IpEndpointName* p, uint ipAddress_, int port_)
	{
		*(int*)p = (int)ipAddress_;
		*(int*)((byte*)p + 4) = port_;
		return p;
	}
	/// <summary>
	/// Fills a 16-byte socket address: it is zeroed, the family is set to 2, and the address and
	/// port go through htonl and htons. A -1 marker becomes 0, so port 8000 becomes htons(8000)
	/// while port -1 becomes 0.
	/// </summary>
	internal unsafe static void SockAddrFromEndpoint(sockaddr_in* sockAddr, IpEndpointName* endpoint)
	{
		memset(sockAddr, 0, 16u);
		*(short*)sockAddr = 2;
		*(uint*)((byte*)sockAddr + 4) = ((*(int*)endpoint == -1) ? 0u : htonl((uint)(*(int*)endpoint)));
		*(short*)((byte*)sockAddr + 2) = (short)((*(int*)((byte*)endpoint + 4) == -1) ? 0 : htons((ushort)(*(int*)((byte*)endpoint + 4))));
	}
	/// <summary>
	/// Inverse of SockAddrFromEndpoint: address 0 becomes uint.MaxValue, which is -1 in the int
	/// field, and port 0 becomes -1. A round trip therefore keeps the markers.
	/// </summary>
	internal unsafe static IpEndpointName* EndpointFromSockAddr(IpEndpointName* p, sockaddr_in* sockAddr)
	{
		uint ipAddress_ = ((*(int*)((byte*)sockAddr + 4) == 0) ? uint.MaxValue : ntohl((uint)(*(int*)((byte*)sockAddr + 4))));
		int port_ = ((*(ushort*)((byte*)sockAddr + 2) != 0) ? ntohs(*(ushort*)((byte*)sockAddr + 2)) : (-1));
		ConstructIpEndpointName(p, ipAddress_, port_);
		IpEndpointName* result = p;
		return result;
	}
	/// <summary>
	/// Reuses the socket address stored at offset 24, overwriting its port at offset 26 and its
	/// address at offset 28 in network order. It then calls sendto on the handle at offset 4 with
	/// an address length of 16.
	/// </summary>
	internal unsafe static void SendTo(UdpSocket.Implementation* p, IpEndpointName* remoteEndpoint, sbyte* data, int size)
	{
		*(uint*)((byte*)p + 28) = htonl((uint)(*(int*)remoteEndpoint));
		*(ushort*)((byte*)p + 26) = htons((ushort)(*(int*)((byte*)remoteEndpoint + 4)));
		sendto(*(uint*)((byte*)p + 4), data, size, 0, (sockaddr*)((byte*)p + 24), 16);
	}
	/// <summary>
	/// The bound flag is the byte at offset 1 of the implementation.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool IsBound(UdpSocket.Implementation* p)
	{
		return *(byte*)((byte*)p + 1) != 0;
	}
	/// <summary>
	/// Returns the address of the handle field rather than a copy.
	/// </summary>
	internal unsafe static uint* SocketHandle(UdpSocket.Implementation* p)
	{
		uint* result = (uint*)((byte*)p + 4);
		return result;
	}
	/// <summary>
	/// Runs DestroyUdpSocket and frees the memory only when flag bit 1 is set; p is returned either
	/// way.
	/// </summary>
	internal unsafe static void* DeleteImplementation(UdpSocket.Implementation* p, uint flags)
	{
		DestroyUdpSocket(p);
		if ((flags & 1) != 0)
		{
			delete(p);
		}
		void* result = p;
		return result;
	}
	/// <summary>
	/// UdpSocket members forward to the implementation pointer at offset 4. This one returns
	/// endpoint, which is the same buffer passed to the implementation call.
	/// </summary>
	internal unsafe static IpEndpointName* LocalEndpointFor(UdpSocket* p, IpEndpointName* endpoint, IpEndpointName* remoteEndpoint)
	{
		LocalEndpointFor(*(UdpSocket.Implementation**)((byte*)p + 4), endpoint, remoteEndpoint);
		IpEndpointName* result = endpoint;
		return result;
	}
	internal unsafe static void Connect(UdpSocket* p, IpEndpointName* remoteEndpoint)
	{
		Connect(*(UdpSocket.Implementation**)((byte*)p + 4), remoteEndpoint);
	}
	internal unsafe static void Send(UdpSocket* p, sbyte* data, int size)
	{
		Send(*(UdpSocket.Implementation**)((byte*)p + 4), data, size);
	}
	internal unsafe static void SendTo(UdpSocket* p, IpEndpointName* remoteEndpoint, sbyte* data, int size)
	{
		SendTo(*(UdpSocket.Implementation**)((byte*)p + 4), remoteEndpoint, data, size);
	}
	internal unsafe static void Bind(UdpSocket* p, IpEndpointName* localEndpoint)
	{
		Bind(*(UdpSocket.Implementation**)((byte*)p + 4), localEndpoint);
	}
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool IsBound(UdpSocket* p)
	{
		return IsBound(*(UdpSocket.Implementation**)((byte*)p + 4));
	}
	/// <summary>
	/// Returns the implementation's ReceiveFrom result unchanged.
	/// </summary>
	internal unsafe static int ReceiveFrom(UdpSocket* p, IpEndpointName* remoteEndpoint, sbyte* data, int size)
	{
		int result = ReceiveFrom(*(UdpSocket.Implementation**)((byte*)p + 4), remoteEndpoint, data, size);
		return result;
	}
	/// <summary>
	/// Stores the initial delay and the period, both in milliseconds, and the listener at offsets
	/// 0, 4 and 8.
	/// </summary>
	internal unsafe static AttachedTimerListener* ConstructAttachedTimerListener(AttachedTimerListener* attached, int initialDelayMilliseconds, int periodMilliseconds, TimerListener* listener)
	{
		*(int*)attached = initialDelayMilliseconds;
		*(int*)((byte*)attached + 4) = periodMilliseconds;
		*(TimerListener**)((byte*)attached + 8) = listener;
		return attached;
	}
}
