partial class Module1
{
	internal unsafe static void auc(std.StringBuf* p, sbyte* _Ptr, uint _Count, int _State)
	{
		*(int*)((byte*)p + 60) = 0;
		*(int*)((byte*)p + 64) = _State;
		if (_Count != 0 && (*(int*)((byte*)p + 64) & 6) != 6)
		{
			sbyte* s = CharAllocatorAllocate((std.CharAllocator*)((byte*)p + 68), _Count);
			alb(s, _Ptr, _Count);
			*(int*)((byte*)p + 60) = (int)(s + _Count);
			if ((*(int*)((byte*)p + 64) & 4) == 0)
			{
				btk((std.StreamBuf*)p, s, s, s + _Count);
			}
			if ((*(int*)((byte*)p + 64) & 2) == 0)
			{
				sbyte* t;
				if ((*(int*)((byte*)p + 64) & 0x10) != 0)
				{
					t = s + _Count;
				}
				else
				{
					t = s;
				}
				btn((std.StreamBuf*)p, s, t, s + _Count);
				if (btf((std.StreamBuf*)p) == null)
				{
					btk((std.StreamBuf*)p, s, null, s);
				}
			}
			*(int*)((byte*)p + 64) |= 1;
		}
	}
	internal unsafe static int aud(std.StringBuf* p, int _Mode)
	{
		int result = 0;
		if ((_Mode & 1) == 0)
		{
			result |= 4;
		}
		if ((_Mode & 2) == 0)
		{
			result |= 2;
		}
		if ((_Mode & 8) != 0)
		{
			result |= 8;
		}
		if ((_Mode & 4) != 0)
		{
			result |= 0x10;
		}
		int num = result;
		return num;
	}
	internal unsafe static uint auf(std.ApiVector* p)
	{
		uint result = (uint)((*(int*)((byte*)p + 12) - *(int*)((byte*)p + 4)) >> 2);
		return result;
	}
	internal unsafe static uint auh(std.ApiVector* p)
	{
		uint result = avk((std.ApiAllocator*)((byte*)p + 16));
		return result;
	}
	internal unsafe static void aui(std.ApiVector* p, RtAudio.Api* _First, RtAudio.Api* _Last)
	{
		axl(_First, _Last, (std.ApiAllocator*)((byte*)p + 16));
	}
	internal unsafe static uint auj(std.ApiVector* p, uint _Count)
	{
		uint num = auf(p);
		int num2 = ((auh(p) - num / 2 >= num) ? ((int)(num + num / 2)) : 0);
		num = (uint)num2;
		if (num < _Count)
		{
			num = _Count;
		}
		uint num3 = num;
		return num3;
	}
	internal unsafe static void aul(std.ApiAllocator* p, RtAudio.Api* _Ptr, uint __unnamed001)
	{
		delete((void*)_Ptr);
	}
	internal unsafe static std.StringIterator* aum(std.StringIterator* p, sbyte* _Parg, std._Container_base12* _Pstring)
	{
		apw((std.StringConstIterator*)p, _Parg, _Pstring);
		return p;
	}
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool auq(std.UIntVectorConstIterator* p, std.UIntVectorConstIterator* _Right)
	{
		int num = (!avn(p, _Right) ? 1 : 0);
		bool result = num != 0;
		return result;
	}
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool aur(std.UIntVectorConstIterator* p, std.UIntVectorConstIterator* _Right)
	{
		avo(p, _Right);
		int num = (((uint)(*(int*)((byte*)p + 8)) < (uint)(*(int*)((byte*)_Right + 8))) ? 1 : 0);
		bool result = num != 0;
		return result;
	}
	internal unsafe static std.UIntVectorIterator* asw(std.UIntVectorIterator* p, uint* _Parg, std._Container_base12* _Pvector)
	{
		aqa((std.UIntVectorConstIterator*)p, _Parg, _Pvector);
		return p;
	}
	internal unsafe static std.IntVectorIterator* asx(std.IntVectorIterator* p, int* _Parg, std._Container_base12* _Pvector)
	{
		aqc((std.IntVectorConstIterator*)p, _Parg, _Pvector);
		return p;
	}
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool aus(std.IntVectorConstIterator* p, std.IntVectorConstIterator* _Right)
	{
		int num = (!avp(p, _Right) ? 1 : 0);
		bool result = num != 0;
		return result;
	}
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool aut(std.IntVectorConstIterator* p, std.IntVectorConstIterator* _Right)
	{
		avq(p, _Right);
		int num = (((uint)(*(int*)((byte*)p + 8)) < (uint)(*(int*)((byte*)_Right + 8))) ? 1 : 0);
		bool result = num != 0;
		return result;
	}
	internal unsafe static std.ApiVectorIterator* asy(std.ApiVectorIterator* p, RtAudio.Api* _Parg, std._Container_base12* _Pvector)
	{
		aqh((std.ApiVectorConstIterator*)p, _Parg, _Pvector);
		return p;
	}
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool auu(std.ApiVectorConstIterator* p, std.ApiVectorConstIterator* _Right)
	{
		int num = (!avr(p, _Right) ? 1 : 0);
		bool result = num != 0;
		return result;
	}
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool auv(std.ApiVectorConstIterator* p, std.ApiVectorConstIterator* _Right)
	{
		avs(p, _Right);
		int num = (((uint)(*(int*)((byte*)p + 8)) < (uint)(*(int*)((byte*)_Right + 8))) ? 1 : 0);
		bool result = num != 0;
		return result;
	}
	internal unsafe static void auw(std.ProxyAllocator* p, std._Container_proxy* _Ptr, uint __unnamed001)
	{
		delete((void*)_Ptr);
	}
	internal unsafe static std._Container_proxy* aux(std.ProxyAllocator* p, uint _Count)
	{
		std._Container_proxy* result = axm(_Count, null);
		return result;
	}
	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static std.StringIterator* aum(std.StringIterator* p, std.StringIterator* s)
	{
		apw((std.StringConstIterator*)p, (std.StringConstIterator*)s);
		return p;
	}
	internal unsafe static std.UIntVectorIteratorBase* aqm(std.UIntVectorIteratorBase* p)
	{
		all((std._Iterator_base12*)p);
		return p;
	}
	internal unsafe static uint auy(std.String* p)
	{
		uint num = avt((std.CharAllocator*)((byte*)p + 28));
		int num2 = ((num <= 1) ? 1 : ((int)num - 1));
		uint result = (uint)num2;
		return result;
	}
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool avb(std.String* p, sbyte* _Ptr)
	{
		return _Ptr != null && (nuint)_Ptr >= (nuint)StringConstPtr(p) && (nuint)(StringConstPtr(p) + *(int*)((byte*)p + 20)) > (nuint)_Ptr;
	}
	internal unsafe static uint avd(std.WideString* p)
	{
		uint num = avv((std.WideCharAllocator*)((byte*)p + 28));
		int num2 = ((num <= 1) ? 1 : ((int)num - 1));
		uint result = (uint)num2;
		return result;
	}
	internal unsafe static uint avg(std.UIntAllocator* p)
	{
		uint num = 1073741823u;
		uint num2 = ((0 < num) ? num : 1u);
		uint result = num2;
		return result;
	}
	internal unsafe static int* avh(std.IntAllocator* p, uint _Count)
	{
		int* result = axn(_Count, null);
		return result;
	}
	internal unsafe static uint avi(std.IntAllocator* p)
	{
		uint num = 1073741823u;
		uint num2 = ((0 < num) ? num : 1u);
		uint result = num2;
		return result;
	}
	internal unsafe static RtAudio.Api* avj(std.ApiAllocator* p, uint _Count)
	{
		RtAudio.Api* result = axo(_Count, null);
		return result;
	}
	internal unsafe static uint avk(std.ApiAllocator* p)
	{
		uint num = 1073741823u;
		uint num2 = ((0 < num) ? num : 1u);
		uint result = num2;
		return result;
	}
	internal unsafe static std.StringIterator* avl(std.StringIterator* p, int _Off)
	{
		avw((std.StringConstIterator*)p, _Off);
		std.StringIterator* result = p;
		return result;
	}
	internal unsafe static int avm(std.StringConstIterator* p, std.StringConstIterator* _Right)
	{
		avx(p, _Right);
		int result = *(int*)((byte*)p + 8) - *(int*)((byte*)_Right + 8);
		return result;
	}
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool avn(std.UIntVectorConstIterator* p, std.UIntVectorConstIterator* _Right)
	{
		avo(p, _Right);
		int num = ((*(int*)((byte*)p + 8) == *(int*)((byte*)_Right + 8)) ? 1 : 0);
		bool result = num != 0;
		return result;
	}
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool avp(std.IntVectorConstIterator* p, std.IntVectorConstIterator* _Right)
	{
		avq(p, _Right);
		int num = ((*(int*)((byte*)p + 8) == *(int*)((byte*)_Right + 8)) ? 1 : 0);
		bool result = num != 0;
		return result;
	}
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool avr(std.ApiVectorConstIterator* p, std.ApiVectorConstIterator* _Right)
	{
		avs(p, _Right);
		int num = ((*(int*)((byte*)p + 8) == *(int*)((byte*)_Right + 8)) ? 1 : 0);
		bool result = num != 0;
		return result;
	}
	internal unsafe static std.StringIteratorBase* aqj(std.StringIteratorBase* p)
	{
		all((std._Iterator_base12*)p);
		return p;
	}
	internal unsafe static std.IntVectorIteratorBase* aqn(std.IntVectorIteratorBase* p)
	{
		all((std._Iterator_base12*)p);
		return p;
	}
	internal unsafe static std.ApiVectorIteratorBase* aqp(std.ApiVectorIteratorBase* p)
	{
		all((std._Iterator_base12*)p);
		return p;
	}
	internal unsafe static uint avt(std.CharAllocator* p)
	{
		uint num = uint.MaxValue;
		uint num2 = ((0 < num) ? num : 1u);
		uint result = num2;
		return result;
	}
	internal unsafe static char* avu(std.WideCharAllocator* p, uint _Count)
	{
		char* result = axp(_Count, null);
		return result;
	}
	internal unsafe static uint avv(std.WideCharAllocator* p)
	{
		uint num = 2147483647u;
		uint num2 = ((0 < num) ? num : 1u);
		uint result = num2;
		return result;
	}
	internal unsafe static std.CharAllocator* awa(std.CharAllocator* _Arg)
	{
		std.CharAllocator* result = _Arg;
		return result;
	}
	internal unsafe static std.String* awb(std.String* _Arg)
	{
		std.String* result = _Arg;
		return result;
	}
	internal unsafe static uint* awe(uint* _Val)
	{
		uint* result = _Val;
		return result;
	}
	internal unsafe static uint* awf(uint* _Arg)
	{
		uint* result = _Arg;
		return result;
	}
	internal unsafe static void awg(std.UIntAllocator* _Alval, uint* _Pdest, uint* _Src)
	{
		axq(_Alval, _Pdest, awf(_Src));
	}
	internal unsafe static uint* awh(uint* _Val)
	{
		uint* result = _Val;
		return result;
	}
	internal unsafe static void awi(std.UIntAllocator* _Alval, uint* _Pdest, uint* _Src)
	{
		axq(_Alval, _Pdest, axw(_Src));
	}
	internal unsafe static void awj(std.UIntAllocator* _Alval, uint* _Pdest, uint* _Src)
	{
		axq(_Alval, _Pdest, axy(_Src));
	}
	internal unsafe static int* awk(int* _Val)
	{
		int* result = _Val;
		return result;
	}
	internal unsafe static int* awl(int* _Arg)
	{
		int* result = _Arg;
		return result;
	}
	internal unsafe static void awm(std.IntAllocator* _Alval, int* _Pdest, int* _Src)
	{
		axr(_Alval, _Pdest, awl(_Src));
	}
	internal unsafe static int* awn(int* _Val)
	{
		int* result = _Val;
		return result;
	}
	internal unsafe static void awo(std.IntAllocator* _Alval, int* _Pdest, int* _Src)
	{
		axr(_Alval, _Pdest, axz(_Src));
	}
	internal unsafe static void awp(std.IntAllocator* _Alval, int* _Pdest, int* _Src)
	{
		axr(_Alval, _Pdest, ayb(_Src));
	}
	internal unsafe static RtAudio.Api* awq(RtAudio.Api* _Val)
	{
		RtAudio.Api* result = _Val;
		return result;
	}
	internal unsafe static RtAudio.Api* awr(RtAudio.Api* _Arg)
	{
		RtAudio.Api* result = _Arg;
		return result;
	}
	internal unsafe static void aws(std.ApiAllocator* _Alval, RtAudio.Api* _Pdest, RtAudio.Api* _Src)
	{
		axs(_Alval, _Pdest, awr(_Src));
	}
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool awt(std.CharAllocator* _Left, std.CharAllocator* _Right)
	{
		int num = (!ayc(_Left, _Right) ? 1 : 0);
		bool result = num != 0;
		return result;
	}
	internal unsafe static std.ProxyAllocator* awu(std.ProxyAllocator* p, std.CharAllocator* s)
	{
		return p;
	}
	internal unsafe static void awv(std.ProxyAllocator* _Alval, std._Container_proxy* _Pdest, std._Container_proxy* _Src)
	{
		axt(_Alval, _Pdest, ayd(_Src));
	}
	internal unsafe static void aww(std.ProxyAllocator* _Alval, std._Container_proxy* _Pdest)
	{
		axu(_Alval, _Pdest);
	}
	internal unsafe static std.ProxyAllocator* awy(std.ProxyAllocator* p, std.WideCharAllocator* s)
	{
		return p;
	}
	internal unsafe static uint* awz(uint* _First, uint* _Last, uint* _Dest)
	{
		uint* result = awz(_First, _Last, _Dest, aye(_First, _Dest));
		return result;
	}
	internal unsafe static std.ProxyAllocator* axa(std.ProxyAllocator* p, std.UIntAllocator* s)
	{
		return p;
	}
	internal unsafe static int* axb(int* _First, int* _Last, int* _Dest)
	{
		int* result = axb(_First, _Last, _Dest, ayf(_First, _Dest));
		return result;
	}
	internal unsafe static std.ProxyAllocator* axc(std.ProxyAllocator* p, std.IntAllocator* s)
	{
		return p;
	}
	internal unsafe static RtAudio.Api* axd(RtAudio.Api* _First, RtAudio.Api* _Last, RtAudio.Api* _Dest)
	{
		RtAudio.Api* result = axd(_First, _Last, _Dest, ayg(_First, _Dest));
		return result;
	}
	internal unsafe static std.ProxyAllocator* axe(std.ProxyAllocator* p, std.ApiAllocator* s)
	{
		return p;
	}
	internal unsafe static uint* axf(std.UIntVector* p, uint* _First, uint* _Last, uint* _Ptr)
	{
		uint* result = ayh(_First, _Last, _Ptr, (std.UIntAllocator*)((byte*)p + 16));
		return result;
	}
	internal unsafe static void axg(uint* _First, uint* _Last, std.UIntAllocator* _Al)
	{
		axg(_First, _Last, _Al, aye(_First, _Last));
	}
	internal unsafe static int* axi(std.IntVector* p, int* _First, int* _Last, int* _Ptr)
	{
		int* result = ayi(_First, _Last, _Ptr, (std.IntAllocator*)((byte*)p + 16));
		return result;
	}
	internal unsafe static void axj(int* _First, int* _Last, std.IntAllocator* _Al)
	{
		axj(_First, _Last, _Al, ayf(_First, _Last));
	}
	internal unsafe static RtAudio.Api* axk(std.ApiVector* p, RtAudio.Api* _First, RtAudio.Api* _Last, RtAudio.Api* _Ptr)
	{
		RtAudio.Api* result = ayj(_First, _Last, _Ptr, (std.ApiAllocator*)((byte*)p + 16));
		return result;
	}
	internal unsafe static void axl(RtAudio.Api* _First, RtAudio.Api* _Last, std.ApiAllocator* _Al)
	{
		axl(_First, _Last, _Al, ayg(_First, _Last));
	}
	internal unsafe static void axq(std.UIntAllocator* p, uint* _Ptr, uint* _Val)
	{
		ayk(_Ptr, _Val);
	}
	internal unsafe static void axr(std.IntAllocator* p, int* _Ptr, int* _Val)
	{
		ayl(_Ptr, _Val);
	}
	internal unsafe static void axu(std.ProxyAllocator* p, std._Container_proxy* _Ptr)
	{
		aym(_Ptr);
	}
	internal unsafe static uint* axw(uint* _Arg)
	{
		uint* result = _Arg;
		return result;
	}
	internal unsafe static uint* axy(uint* _Arg)
	{
		uint* result = _Arg;
		return result;
	}
	internal unsafe static int* axz(int* _Arg)
	{
		int* result = _Arg;
		return result;
	}
	internal unsafe static int* ayb(int* _Arg)
	{
		int* result = _Arg;
		return result;
	}
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool ayc(std.CharAllocator* p, std.CharAllocator* s)
	{
		return true;
	}
	internal unsafe static std._Container_proxy* ayd(std._Container_proxy* _Arg)
	{
		std._Container_proxy* result = _Arg;
		return result;
	}
	internal unsafe static std._Scalar_ptr_iterator_tag aye(uint* p, uint* s)
	{
		std._Scalar_ptr_iterator_tag result = default(std._Scalar_ptr_iterator_tag);
		return result;
	}
	internal unsafe static uint* awz(uint* _First, uint* _Last, uint* _Dest, std._Scalar_ptr_iterator_tag __unnamed003)
	{
		int count = (int)(((nint)_Last - (nint)_First) >> 2);
		memmove(_Dest, _First, (uint)(count * 4));
		uint* result = (uint*)((byte*)_Dest + count * 4);
		return result;
	}
	internal unsafe static std._Scalar_ptr_iterator_tag ayf(int* p, int* s)
	{
		std._Scalar_ptr_iterator_tag result = default(std._Scalar_ptr_iterator_tag);
		return result;
	}
	internal unsafe static int* axb(int* _First, int* _Last, int* _Dest, std._Scalar_ptr_iterator_tag __unnamed003)
	{
		int count = (int)(((nint)_Last - (nint)_First) >> 2);
		memmove(_Dest, _First, (uint)(count * 4));
		int* result = (int*)((byte*)_Dest + count * 4);
		return result;
	}
	internal unsafe static std._Scalar_ptr_iterator_tag ayg(RtAudio.Api* p, RtAudio.Api* s)
	{
		std._Scalar_ptr_iterator_tag result = default(std._Scalar_ptr_iterator_tag);
		return result;
	}
	internal unsafe static RtAudio.Api* axd(RtAudio.Api* _First, RtAudio.Api* _Last, RtAudio.Api* _Dest, std._Scalar_ptr_iterator_tag __unnamed003)
	{
		int count = (int)(((nint)_Last - (nint)_First) >> 2);
		memmove(_Dest, _First, (uint)(count * 4));
		RtAudio.Api* result = (RtAudio.Api*)((byte*)_Dest + count * 4);
		return result;
	}
	internal unsafe static uint* ayh(uint* _First, uint* _Last, uint* _Dest, std.UIntAllocator* _Al)
	{
		uint* result = ayq(_First, _Last, _Dest, _Al, ayp(_First), aye(_First, _Dest));
		return result;
	}
	internal unsafe static void axg(uint* _First, uint* _Last, std.UIntAllocator* _Al, std._Scalar_ptr_iterator_tag __unnamed003)
	{
	}
	internal unsafe static int* ayi(int* _First, int* _Last, int* _Dest, std.IntAllocator* _Al)
	{
		int* result = ays(_First, _Last, _Dest, _Al, ayr(_First), ayf(_First, _Dest));
		return result;
	}
	internal unsafe static void axj(int* _First, int* _Last, std.IntAllocator* _Al, std._Scalar_ptr_iterator_tag __unnamed003)
	{
	}
	internal unsafe static RtAudio.Api* ayj(RtAudio.Api* _First, RtAudio.Api* _Last, RtAudio.Api* _Dest, std.ApiAllocator* _Al)
	{
		RtAudio.Api* result = ayu(_First, _Last, _Dest, _Al, ayt(_First), ayg(_First, _Dest));
		return result;
	}
	internal unsafe static void axl(RtAudio.Api* _First, RtAudio.Api* _Last, std.ApiAllocator* _Al, std._Scalar_ptr_iterator_tag __unnamed003)
	{
	}
	internal unsafe static void aym(std._Container_proxy* _Ptr)
	{
	}
	internal unsafe static std._Nonscalar_ptr_iterator_tag ayn(std.UIntVectorConstIterator* p, uint** s)
	{
		std._Nonscalar_ptr_iterator_tag result = default(std._Nonscalar_ptr_iterator_tag);
		return result;
	}
	internal unsafe static uint* ayp(uint* p)
	{
		uint* result = null;
		return result;
	}
	internal unsafe static int* ayr(int* p)
	{
		int* result = null;
		return result;
	}
	internal unsafe static RtAudio.Api* ayt(RtAudio.Api* p)
	{
		RtAudio.Api* result = null;
		return result;
	}
	internal unsafe static void ayz(std.UIntAllocator* _Alval, uint* _Pdest)
	{
		azf(_Alval, _Pdest);
	}
	internal unsafe static void azf(std.UIntAllocator* p, uint* _Ptr)
	{
		azo(_Ptr);
	}
	internal unsafe static void azo(uint* _Ptr)
	{
	}
	internal unsafe static void azp(std.UIntVectorConstIterator* p, char* s, uint t)
	{
	}
	internal unsafe static sbyte* azs(osc.Exception* p)
	{
		sbyte* result = *(sbyte**)((byte*)p + 12);
		return result;
	}
	internal unsafe static void azw(osc.MalformedMessageException* p)
	{
		azr((osc.Exception*)p);
	}
	internal unsafe static void azz(osc.MalformedBundleException* p)
	{
		azr((osc.Exception*)p);
	}
	internal unsafe static void bac(osc.WrongArgumentTypeException* p)
	{
		azr((osc.Exception*)p);
	}
	internal unsafe static void baf(osc.MissingArgumentException* p)
	{
		azr((osc.Exception*)p);
	}
	internal unsafe static void bah(osc.ExcessArgumentException* p)
	{
		azr((osc.Exception*)p);
	}
	internal unsafe static int bai(osc.ReceivedPacket* p)
	{
		int result = *(int*)((byte*)p + 4);
		return result;
	}
	internal unsafe static sbyte* baj(osc.ReceivedPacket* p)
	{
		sbyte* result = *(sbyte**)p;
		return result;
	}
	internal unsafe static sbyte* bak(osc.ReceivedBundleElement* p)
	{
		sbyte* result = *(sbyte**)p + 4;
		return result;
	}
	internal unsafe static sbyte* bam(sbyte* p)
	{
		sbyte* result;
		if (*p == 0)
		{
			result = p + 4;
		}
		else
		{
			p += 3;
			while (*p != 0)
			{
				p += 4;
			}
			result = p + 1;
		}
		return result;
	}
	internal unsafe static sbyte* bam(sbyte* p, sbyte* end)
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
			end--;
			while (p < end && *p != 0)
			{
				p += 4;
			}
			result = ((*p != 0) ? null : (p + 1));
		}
		return result;
	}
	internal static uint ban(uint x)
	{
		uint result = ((x % 4 == 0) ? x : (x + (4 - x % 4)));
		return result;
	}
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool bas(osc.ReceivedPacket* p)
	{
		int num = ((bai(p) > 0 && *baj(p) == 35) ? 1 : 0);
		bool result = num != 0;
		return result;
	}
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool bat(osc.ReceivedBundleElement* p)
	{
		int num = ((bau(p) > 0 && *bak(p) == 35) ? 1 : 0);
		bool result = num != 0;
		return result;
	}
	internal unsafe static int bau(osc.ReceivedBundleElement* p)
	{
		int result = (int)bap(*(sbyte**)p);
		return result;
	}
	internal unsafe static sbyte bbc(osc.ReceivedMessageArgument* p)
	{
		sbyte result = (sbyte)bao(*(sbyte**)((byte*)p + 4));
		return result;
	}
	internal unsafe static uint bbe(osc.ReceivedMessageArgument* p)
	{
		uint result = bap(*(sbyte**)((byte*)p + 4));
		return result;
	}
	internal unsafe static uint bbg(osc.ReceivedMessageArgument* p)
	{
		uint result = bap(*(sbyte**)((byte*)p + 4));
		return result;
	}
	internal unsafe static long bbi(osc.ReceivedMessageArgument* p)
	{
		long result = baq(*(sbyte**)((byte*)p + 4));
		return result;
	}
	internal unsafe static ulong bbk(osc.ReceivedMessageArgument* p)
	{
		ulong result = bar(*(sbyte**)((byte*)p + 4));
		return result;
	}
	internal unsafe static void bbq(osc.ReceivedMessageArgument* p, void** data, uint* size)
	{
		*(int*)size = (int)bap(*(sbyte**)((byte*)p + 4));
		*(int*)data = *(int*)((byte*)p + 4) + 4;
	}
	internal unsafe static osc.ReceivedMessage* bbs(osc.ReceivedMessage* p, osc.ReceivedPacket* packet)
	{
		*(sbyte**)p = baj(packet);
		bbv(p, baj(packet), (uint)bai(packet));
		return p;
	}
	internal unsafe static osc.ReceivedMessage* bbs(osc.ReceivedMessage* p, osc.ReceivedBundleElement* bundleElement)
	{
		*(sbyte**)p = bak(bundleElement);
		bbv(p, bak(bundleElement), (uint)bau(bundleElement));
		return p;
	}
	internal unsafe static uint bbu(osc.ReceivedMessage* p)
	{
		uint result = bap(*(sbyte**)p);
		return result;
	}
	internal unsafe static osc.ReceivedBundle* bbw(osc.ReceivedBundle* p, osc.ReceivedPacket* packet)
	{
		*(int*)((byte*)p + 8) = 0;
		bbx(p, baj(packet), (uint)bai(packet));
		return p;
	}
	internal unsafe static osc.ReceivedBundle* bbw(osc.ReceivedBundle* p, osc.ReceivedBundleElement* bundleElement)
	{
		*(int*)((byte*)p + 8) = 0;
		bbx(p, bak(bundleElement), (uint)bau(bundleElement));
		return p;
	}
	internal unsafe static ulong bby(osc.ReceivedBundle* p)
	{
		ulong result = bar(*(sbyte**)p);
		return result;
	}
	internal unsafe static IpEndpointName* bbz(IpEndpointName* p)
	{
		*(int*)p = -1;
		*(int*)((byte*)p + 4) = -1;
		return p;
	}
	internal unsafe static IpEndpointName* bbz(IpEndpointName* p, uint ipAddress_, int port_)
	{
		*(int*)p = (int)ipAddress_;
		*(int*)((byte*)p + 4) = port_;
		return p;
	}
	internal unsafe static void bca(sockaddr_in* sockAddr, IpEndpointName* endpoint)
	{
		memset(sockAddr, 0, 16u);
		*(short*)sockAddr = 2;
		*(uint*)((byte*)sockAddr + 4) = ((*(int*)endpoint == -1) ? 0u : htonl((uint)(*(int*)endpoint)));
		*(short*)((byte*)sockAddr + 2) = (short)((*(int*)((byte*)endpoint + 4) == -1) ? 0 : htons((ushort)(*(int*)((byte*)endpoint + 4))));
	}
	internal unsafe static IpEndpointName* bcb(IpEndpointName* p, sockaddr_in* sockAddr)
	{
		uint ipAddress_ = ((*(int*)((byte*)sockAddr + 4) == 0) ? uint.MaxValue : ntohl((uint)(*(int*)((byte*)sockAddr + 4))));
		int port_ = ((*(ushort*)((byte*)sockAddr + 2) != 0) ? ntohs(*(ushort*)((byte*)sockAddr + 2)) : (-1));
		bbz(p, ipAddress_, port_);
		IpEndpointName* result = p;
		return result;
	}
	internal unsafe static void bch(UdpSocket.Implementation* p, IpEndpointName* remoteEndpoint, sbyte* data, int size)
	{
		*(uint*)((byte*)p + 28) = htonl((uint)(*(int*)remoteEndpoint));
		*(ushort*)((byte*)p + 26) = htons((ushort)(*(int*)((byte*)remoteEndpoint + 4)));
		sendto(*(uint*)((byte*)p + 4), data, size, 0, (sockaddr*)((byte*)p + 24), 16);
	}
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool bcj(UdpSocket.Implementation* p)
	{
		bool result = *(byte*)((byte*)p + 1) != 0;
		return result;
	}
	internal unsafe static uint* bcl(UdpSocket.Implementation* p)
	{
		uint* result = (uint*)((byte*)p + 4);
		return result;
	}
	internal unsafe static void* bcp(UdpSocket.Implementation* p, uint s)
	{
		bcd(p);
		if ((s & 1) != 0)
		{
			delete(p);
		}
		void* result = p;
		return result;
	}
	internal unsafe static IpEndpointName* bcq(UdpSocket* p, IpEndpointName* s, IpEndpointName* remoteEndpoint)
	{
		bce(*(UdpSocket.Implementation**)((byte*)p + 4), s, remoteEndpoint);
		IpEndpointName* result = s;
		return result;
	}
	internal unsafe static void bcr(UdpSocket* p, IpEndpointName* remoteEndpoint)
	{
		bcf(*(UdpSocket.Implementation**)((byte*)p + 4), remoteEndpoint);
	}
	internal unsafe static void bcs(UdpSocket* p, sbyte* data, int size)
	{
		bcg(*(UdpSocket.Implementation**)((byte*)p + 4), data, size);
	}
	internal unsafe static void bct(UdpSocket* p, IpEndpointName* remoteEndpoint, sbyte* data, int size)
	{
		bch(*(UdpSocket.Implementation**)((byte*)p + 4), remoteEndpoint, data, size);
	}
	internal unsafe static void bcu(UdpSocket* p, IpEndpointName* localEndpoint)
	{
		bci(*(UdpSocket.Implementation**)((byte*)p + 4), localEndpoint);
	}
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool bcv(UdpSocket* p)
	{
		bool result = bcj(*(UdpSocket.Implementation**)((byte*)p + 4));
		return result;
	}
	internal unsafe static int bcw(UdpSocket* p, IpEndpointName* remoteEndpoint, sbyte* data, int size)
	{
		int result = bck(*(UdpSocket.Implementation**)((byte*)p + 4), remoteEndpoint, data, size);
		return result;
	}
	internal unsafe static AttachedTimerListener* bcx(AttachedTimerListener* s, int id, int p, TimerListener* tl)
	{
		*(int*)s = id;
		*(int*)((byte*)s + 4) = p;
		*(TimerListener**)((byte*)s + 8) = tl;
		return s;
	}
}
