internal partial class Module1
{
	/// <summary>
	/// Returns the magnitude of _X through Math.Abs, so -2.5 gives 2.5 and a NaN input stays NaN.
	/// </summary>
	internal static double AbsoluteValue(double _X)
	{
		return System.Math.Abs(_X);
	}

	internal unsafe static sbyte* FindChar(sbyte* _Str, int _Ch)
	{
		return FindCharacter(_Str, _Ch);
	}

	/// <summary>
	/// Copies the exception_ptr in _Rhs into a through __ExceptionPtrCopy and returns a, so
	/// assignments can be chained as with an assignment operator.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static std._Exception_ptr* AssignExceptionPtr(std._Exception_ptr* a, std._Exception_ptr* _Rhs)
	{
		__ExceptionPtrCopy(a, _Rhs);
		return a;
	}

	/// <summary>
	/// Placement form: nothing is allocated and the size argument is ignored; the caller's storage
	/// at _Where is handed back unchanged for construction in place.
	/// </summary>
	internal unsafe static void* PlacementNew(uint __unnamed000, void* _Where)
	{
		return _Where;
	}

	internal unsafe static void delete(void* a, void* b)
	{
	}

	/// <summary>
	/// _N counts wide characters, so it is shifted left by one to get bytes for memmove; 5
	/// characters become 10 bytes, and memmove copes with overlapping ranges.
	/// </summary>
	internal unsafe static char* wmemmove(char* _S1, char* _S2, uint _N)
	{
		return (char*)memmove(_S1, _S2, _N << 1);
	}

	/// <summary>
	/// Same conversion as wmemmove: _Count characters become _Count &lt;&lt; 1 bytes, and the
	/// destination pointer is returned.
	/// </summary>
	internal unsafe static char* CopyWideChars(char* _First1, char* _First2, uint _Count)
	{
		return (char*)memmove(_First1, _First2, _Count << 1);
	}

	internal unsafe static void AssignWideChar(char* _Left, char* _Right)
	{
		*(short*)_Left = *(short*)_Right;
	}

	internal unsafe static sbyte* MoveBytes(sbyte* _First1, sbyte* _First2, uint _Count)
	{
		return (sbyte*)memmove((void*)_First1, (void*)_First2, _Count);
	}

	internal unsafe static void AssignByte(sbyte* _Left, sbyte* _Right)
	{
		*_Left = *_Right;
	}

	internal unsafe static void InitIteratorBase(std._Iterator_base0* a, void* b)
	{
	}

	/// <summary>
	/// The destination's two fields are zeroed first so AdoptIterator starts from a detached
	/// iterator before it takes over the state of _Right.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static std._Iterator_base12* AssignIterator(std._Iterator_base12* a, std._Iterator_base12* _Right)
	{
		*(int*)a = 0;
		*(int*)((nint)a + 4) = 0;
		AdoptIterator(a, _Right);
		return a;
	}

	internal unsafe static void DestroyIterator(std._Iterator_base12* a)
	{
	}

	/// <summary>
	/// Nothing is copied from b; the destination is returned as it was.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static std.EnumeratorState* AssignEnumerator(std.EnumeratorState* a, std.EnumeratorState* b)
	{
		return a;
	}

	internal unsafe static void DestroyRuntimeError(std.runtime_error* a)
	{
		DestroyException((std.exception*)a);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static std.locale* AssignLocale(std.locale* a, std.locale* _Right)
	{
		int num = *(int*)_Right;
		*(int*)a = num;
		// The copy shares the facet, so its reference count (_Refs, right after the vtable) is raised.
		InterlockedIncrement((int*)(num + 4));
		return a;
	}

	internal unsafe static void DestroySystemError(std.system_error* a)
	{
		DestroyException((std.exception*)a);
	}

	internal unsafe static void DestroyIosFailure(std.ios_base.failure* a)
	{
		DestroyException((std.exception*)a);
	}

	internal unsafe static uint GetPrivateProfileString(sbyte* lpAppName, sbyte* lpKeyName, sbyte* lpDefault, sbyte* lpReturnedString, uint nSize, sbyte* lpFileName)
	{
		return GetPrivateProfileStringA(lpAppName, lpKeyName, lpDefault, lpReturnedString, nSize, lpFileName);
	}

	/// <summary>
	/// Maps a Win32 error code to an HRESULT in the manner of the standard macro.
	/// </summary>
	internal static int HRESULT_FROM_WIN32(uint x)
	{
		uint result;
		// Read as signed, so zero and any value with the top bit set (already an HRESULT or
		// failure code) pass through unchanged.
		if ((int)x <= 0)
		{
			result = x;
		}
		else
		{
			// Keeps the low 16 bits and sets the failure bit and the Win32 facility; code 5
			// becomes 0x80070005, and 0x12345 becomes 0x80072345 because the upper bits are
			// dropped.
			result = (x & 0xffff) | 0x80070000u;
		}
		return (int)result;
	}

	internal unsafe static int MessageBox(HWND__* hWnd, sbyte* lpText, sbyte* lpCaption, uint uType)
	{
		return MessageBoxA(hWnd, lpText, lpCaption, uType);
	}

	internal unsafe static long GetTime64(long* _Time)
	{
		return _time64(_Time);
	}

	internal static uint GetConstantThree()
	{
		return 3u;
	}

	internal unsafe static TELLETIA.CTelletiaException* SetExceptionHResult(TELLETIA.CTelletiaException* a, int hr)
	{
		*(int*)a = hr;
		return a;
	}

	/// <summary>
	/// Returns 1 for any non-null pointer and 0 for null; the string's contents are not read and
	/// nMaxLength has no effect.
	/// </summary>
	internal unsafe static int IsNonNullString(sbyte* psz, uint nMaxLength)
	{
		int result;
		if (psz == null)
		{
			result = 0;
		}
		else
		{
			result = 1;
		}
		return result;
	}

	internal unsafe static int DeleteCriticalSectionWrapper(TELLETIA.CComCriticalSection* a)
	{
		DeleteCriticalSection((_RTL_CRITICAL_SECTION*)a);
		return 0;
	}

	/// <summary>
	/// String resources are stored in blocks of 16, so the block to look up is id / 16 + 1, and the
	/// id is passed on to locate the string inside that block.
	/// </summary>
	internal unsafe static TELLETIA.ATLSTRINGRESOURCEIMAGE* LoadStringResource(HINSTANCE__* hInstance, uint id)
	{
		// Example: id 35 gives (35 >> 4) + 1 = 3, the block holding ids 32 to 47; a missing block
		// makes the method return null without reading anything.
		HRSRC__* ptr = FindResourceW(hInstance, unchecked((ushort)((id >> 4) + 1)), 6);
		if (ptr == null)
		{
			return null;
		}
		return GetStringResourceImage(hInstance, ptr, id);
	}

	internal unsafe static TELLETIA.ATLSTRINGRESOURCEIMAGE* LoadStringResourceWithLanguage(HINSTANCE__* hInstance, uint id, ushort wLanguage)
	{
		// Same block arithmetic as LoadStringResource, but the lookup is limited to the resource
		// in language wLanguage.
		HRSRC__* hResInfo = FindResourceExW(hInstance, 6, unchecked((ushort)((id >> 4) + 1)), wLanguage);
		if (hResInfo == null)
		{
			return null;
		}
		return GetStringResourceImage(hInstance, hResInfo, id);
	}

	/// <summary>
	/// Replaces the destination's string pointer with a fresh copy of the source, keeping the exact
	/// byte length so embedded zeros survive.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static TELLETIA.CComBSTR* AssignBstr(TELLETIA.CComBSTR* a, TELLETIA.CComBSTR* src)
	{
		uint num = *(uint*)src;
		char* ptr;
		// A null source string gives a null destination and no allocation.
		if (num == 0)
		{
			ptr = null;
		}
		else if (num != 0)
		{
			// SysStringByteLen supplies the stored byte length, so a copy of a 6-byte string is
			// allocated with exactly 6 bytes.
			ptr = SysAllocStringByteLen(*(sbyte**)src, SysStringByteLen((uint)(*(int*)src)));
		}
		else
		{
			ptr = SysAllocStringByteLen(null, 0u);
		}
		*(char**)a = ptr;
		// The destination is written before this check, so on an allocation failure it already
		// holds null when the exception is raised; a null source never throws.
		if (*(int*)src != 0 && ptr == null)
		{
			ThrowTelletiaException(-2147024882);
		}
		return a;
	}

	/// <summary>
	/// Returns a new allocation that the caller owns; the object's own string is left untouched,
	/// and a null string gives null.
	/// </summary>
	internal unsafe static char* CopyBstrToWide(TELLETIA.CComBSTR* a)
	{
		uint num = *(uint*)a;
		if (num == 0)
		{
			return null;
		}
		if (num != 0)
		{
			return SysAllocStringByteLen(*(sbyte**)a, SysStringByteLen((uint)(*(int*)a)));
		}
		return SysAllocStringByteLen(null, 0u);
	}

	/// <summary>
	/// Only a null pointer counts as empty; an allocated string of length zero has a non-null
	/// pointer and returns false.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool IsBstrEmpty(TELLETIA.CComBSTR* a)
	{
		return ((*(int*)a == 0) ? 1u : 0u) != 0;
	}

	/// <summary>
	/// The type field is set to 0 first so VariantCopy treats the destination as empty and does not
	/// try to clear whatever stale contents it held.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static TELLETIA.CComVariant* AssignVariant(TELLETIA.CComVariant* a, TELLETIA.CComVariant* varSrc)
	{
		*(short*)a = 0;
		int num = VariantCopy((tagVARIANT*)a, (tagVARIANT*)varSrc);
		// On failure the destination is marked with type code 10 and the failing HRESULT is stored
		// at offset 8 before the exception is thrown, so the object is left holding the error.
		if (num < 0)
		{
			*(short*)a = 10;
			*(int*)((nint)a + 8) = num;
			ThrowTelletiaException(num);
		}
		return a;
	}

	/// <summary>
	/// Unlike AssignVariant and SetVariantFrom, the HRESULT is returned to the caller and a failure
	/// does not throw.
	/// </summary>
	internal unsafe static int CopyVariantFrom(TELLETIA.CComVariant* a, tagVARIANT* pSrc)
	{
		return VariantCopy((tagVARIANT*)a, pSrc);
	}

	/// <summary>
	/// Same failure handling as AssignVariant, but nothing is returned and the destination's type
	/// is not reset before the copy.
	/// </summary>
	internal unsafe static void SetVariantFrom(TELLETIA.CComVariant* a, tagVARIANT* pSrc)
	{
		int num = VariantCopy((tagVARIANT*)a, pSrc);
		if (num < 0)
		{
			*(short*)a = 10;
			*(int*)((nint)a + 8) = num;
			ThrowTelletiaException(num);
		}
	}

	/// <summary>
	/// Moves the handle: the source is zeroed, so only the destination holds it afterwards.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static TELLETIA.CHandle* AssignHandle(TELLETIA.CHandle* a, TELLETIA.CHandle* h)
	{
		void* ptr = *(void**)h;
		*(int*)h = 0;
		*(void**)a = ptr;
		return a;
	}

	/// <summary>
	/// Stores h without touching any handle a held before.
	/// </summary>
	internal unsafe static void AttachHandle(TELLETIA.CHandle* a, void* h)
	{
		*(void**)a = h;
	}

	/// <summary>
	/// Returns the held handle and clears the field, so the object no longer refers to it.
	/// </summary>
	internal unsafe static void* DetachHandle(TELLETIA.CHandle* a)
	{
		int result = *(int*)a;
		*(int*)a = 0;
		return (void*)result;
	}

	internal unsafe static TELLETIA.CTelletiaReleaseManagedClassFactories* ReturnClassFactoryReleaser(TELLETIA.CTelletiaReleaseManagedClassFactories* a)
	{
		return a;
	}

	/// <summary>
	/// Registers ReleaseClassFactoriesAtExit to be run by the runtime's exit-time handler list.
	/// </summary>
	internal unsafe static void RegisterExitHandler()
	{
		_atexit_m((delegate*<void>)(&ReleaseClassFactoriesAtExit));
	}

	/// <summary>
	/// Moves the key handle from key to a; both objects end with their second and third fields
	/// zeroed, and key is left with no handle.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static TELLETIA.CRegKey* AssignRegKey(TELLETIA.CRegKey* a, TELLETIA.CRegKey* key)
	{
		HKEY__* ptr = *(HKEY__**)key;
		*(int*)key = 0;
		*(int*)((nint)key + 4) = 0;
		*(int*)((nint)key + 8) = 0;
		*(void**)a = ptr;
		*(int*)((nint)a + 4) = 0;
		*(int*)((nint)a + 8) = 0;
		return a;
	}

	/// <summary>
	/// Hands the key handle back to the caller and zeroes all three fields, leaving the object
	/// empty.
	/// </summary>
	internal unsafe static HKEY__* DetachRegKey(TELLETIA.CRegKey* a)
	{
		int result = *(int*)a;
		*(int*)a = 0;
		*(int*)((nint)a + 4) = 0;
		*(int*)((nint)a + 8) = 0;
		return (HKEY__*)result;
	}

	/// <summary>
	/// Takes hKey as is and zeroes the two fields after the handle.
	/// </summary>
	internal unsafe static void AttachRegKey(TELLETIA.CRegKey* a, HKEY__* hKey)
	{
		*(HKEY__**)a = hKey;
		*(int*)((nint)a + 4) = 0;
		*(int*)((nint)a + 8) = 0;
	}

	/// <summary>
	/// The character data begins 16 bytes after the start of the header block.
	/// </summary>
	internal unsafe static void* GetStringDataBuffer(TELLETIA.CStringData* a)
	{
		return (void*)((nint)a + 16);
	}

	/// <summary>
	/// The reference count is the int at offset 12 and is raised atomically, so threads sharing the
	/// block cannot lose an increment.
	/// </summary>
	internal unsafe static void AddStringDataReference(TELLETIA.CStringData* a)
	{
		InterlockedIncrement((int*)((nint)a + 12));
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool IsStringDataLocked(TELLETIA.CStringData* a)
	{
		// A negative reference count marks the block as locked.
		return ((*(int*)((nint)a + 12) < 0) ? 1u : 0u) != 0;
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool IsStringDataShared(TELLETIA.CStringData* a)
	{
		// A count above 1 means more than one string refers to this block, so writing to it needs
		// a private copy first.
		return ((*(int*)((nint)a + 12) > 1) ? 1u : 0u) != 0;
	}

	/// <summary>
	/// Fills tab with bytes 0 to 255 in order, ends it with a zero at index 256 (257 bytes in all)
	/// and then uppercases it in place, so tab[c] becomes the uppercase form of c.
	/// </summary>
	internal unsafe static void BuildUpperAnsiTable(CTabVelkaMala* a, byte* tab)
	{
		int num = 0;
		do
		{
			*(sbyte*)(tab + num) = (sbyte)num;
			num++;
		}
		while (num <= 255);
		*(sbyte*)(tab + 256) = 0;
		// Conversion starts at index 1 because the zero at index 0 would end the string at once;
		// entry 0 stays 0.
		CharUpperA((sbyte*)(tab + 1));
	}

	/// <summary>
	/// Lowercase counterpart of BuildUpperAnsiTable, with the same 257-byte layout.
	/// </summary>
	internal unsafe static void BuildLowerAnsiTable(CTabVelkaMala* a, byte* tab)
	{
		int num = 0;
		do
		{
			*(sbyte*)(tab + num) = (sbyte)num;
			num++;
		}
		while (num <= 255);
		*(sbyte*)(tab + 256) = 0;
		CharLowerA((sbyte*)(tab + 1));
	}

	/// <summary>
	/// Wide version: 65536 two-byte entries followed by a zero at byte offset 131072, which is
	/// index 65536.
	/// </summary>
	internal unsafe static void BuildUpperWideTable(CTabVelkaMala* a, char* tab)
	{
		int num = 0;
		do
		{
			*(short*)((byte*)tab + num * 2) = (short)num;
			num++;
		}
		while (num <= 65535);
		*(short*)((byte*)tab + 131072) = 0;
		// As in the ANSI table, conversion starts at index 1 so the zero in entry 0 does not stop
		// it.
		CharUpperW((char*)((byte*)tab + 2));
	}

	internal unsafe static void BuildLowerWideTable(CTabVelkaMala* a, char* tab)
	{
		int num = 0;
		do
		{
			*(short*)((byte*)tab + num * 2) = (short)num;
			num++;
		}
		while (num <= 65535);
		*(short*)((byte*)tab + 131072) = 0;
		CharLowerW((char*)((byte*)tab + 2));
	}

	/// <summary>
	/// Classifies bytes 0 to 255: 0 for letters, 1 for characters that are alphanumeric but not
	/// letters (digits), and -1 for the rest; no terminator is written.
	/// </summary>
	internal unsafe static void BuildAlphaAnsiTable(CTabVelkaMala* a, byte* tab)
	{
		short num = 0;
		do
		{
			int num2 = num;
			// The short counter runs from 0 to 255, and each value is narrowed to sbyte before the
			// classification call.
			if (IsCharAlphaNumericA(unchecked((sbyte)num2)) != 0)
			{
				if (IsCharAlphaA(unchecked((sbyte)num2)) != 0)
				{
					*(sbyte*)((nint)tab + num2) = 0;
				}
				else
				{
					*(sbyte*)((nint)tab + num2) = 1;
				}
			}
			else
			{
				*(sbyte*)((nint)tab + num2) = -1;
			}
			num = (short)(num + 1);
		}
		while (num <= 255);
	}

	/// <summary>
	/// Same classification as the ANSI table over all 65536 wide characters, with one two-byte
	/// entry each.
	/// </summary>
	internal unsafe static void BuildAlphaWideTable(CTabVelkaMala* a, char* tab)
	{
		int num = 0;
		do
		{
			ushort num2 = (ushort)num;
			if (IsCharAlphaNumericW((char)num2) != 0)
			{
				if (IsCharAlphaW((char)num2) != 0)
				{
					*(short*)((byte*)tab + num * 2) = 0;
				}
				else
				{
					*(short*)((byte*)tab + num * 2) = 1;
				}
			}
			else
			{
				*(short*)((byte*)tab + num * 2) = -1;
			}
			num++;
		}
		while (num <= 65535);
	}

	/// <summary>
	/// Reads the pointer stored at offset 8 of the structure.
	/// </summary>
	internal unsafe static char* GetWordTableChars(SWtab2* a)
	{
		return *(char**)((nint)a + 8);
	}

	/// <summary>
	/// Reads the pointer stored at offset 12 of the structure.
	/// </summary>
	internal unsafe static byte* GetWordTableBytes(SWtab2* a)
	{
		return *(byte**)((nint)a + 12);
	}

	/// <summary>
	/// Counts bytes up to the first zero; "abc" gives 3 and an empty string gives 0.
	/// </summary>
	internal unsafe static int MeasureAnsiLength(sbyte* s)
	{
		sbyte* ptr = s;
		if (*s != 0)
		{
			do
			{
				ptr = (sbyte*)((nint)ptr + 1);
			}
			while (*ptr != 0);
		}
		return (int)(ptr - s);
	}

	/// <summary>
	/// Counts two-byte characters up to the first zero character.
	/// </summary>
	internal unsafe static int MeasureWideLength(char* s)
	{
		char* ptr = s;
		if (*(short*)s != 0)
		{
			do
			{
				ptr = (char*)((nint)ptr + 2);
			}
			while (*(short*)ptr != 0);
		}
		// The distance is in bytes, so it is halved: a 3-character string spans 6 bytes and gives
		// 3.
		return (int)((byte*)ptr - (byte*)s) >> 1;
	}

	/// <summary>
	/// Vector layout is first, last and end pointers at offsets 0, 4 and 8; an empty vector (first
	/// is null) skips the cleanup and is only zeroed.
	/// </summary>
	internal unsafe static void ClearPointerVector(PointerVector* a)
	{
		if (*(int*)a != 0)
		{
			DestroyContainerBase((std._Container_base0*)a);
			std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
			// Elements in [first, last) are destroyed through the allocator at offset 12 before
			// the block is freed.
			DestroyTelletiaRange(*(CStringHandle**)a, *(CStringHandle**)((nint)a + 4), (std.CStringAllocator*)((nint)a + 12), tag);
			delete(*(void**)a);
		}
		*(int*)a = 0;
		*(int*)((nint)a + 4) = 0;
		*(int*)((nint)a + 8) = 0;
	}

	/// <summary>
	/// Copies the source's character pointer into a through AssignBstrFromChars.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static MVBstr* AssignMvBstr(MVBstr* a, MVBstr* tx)
	{
		AssignBstrFromChars(a, *(char**)tx);
		return a;
	}

	/// <summary>
	/// The string pointer points 16 bytes past its header, so subtracting 16 reaches the shared
	/// data block; CloneStringData supplies the block a will use, and a points 16 bytes into it.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static CStringNoCase* AssignNoCaseString(CStringNoCase* a, CStringNoCase* stringSrc)
	{
		TELLETIA.CStringData* cStringData = CloneStringData((TELLETIA.CStringData*)(*(int*)stringSrc - 16));
		*(sbyte**)a = (sbyte*)((nint)cStringData + 16);
		return a;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static CStringLoc* AssignLocString(CStringLoc* a, CStringLoc* stringSrc)
	{
		TELLETIA.CStringData* cStringData = CloneStringData((TELLETIA.CStringData*)(*(int*)stringSrc - 16));
		*(sbyte**)a = (sbyte*)((nint)cStringData + 16);
		return a;
	}

	/// <summary>
	/// The numeric value is truncated toward zero by the cast: 3.9 becomes 3 and -3.9 becomes -3.
	/// </summary>
	internal unsafe static int ReadFromIniInt(sbyte* FName, sbyte* SectName, sbyte* ItemName, double DefVal, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool WriteDefault, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool test)
	{
		return (int)ReadFromIniNum(FName, SectName, ItemName, DefVal, WriteDefault, test);
	}

	internal unsafe static int WriteToIniDouble(sbyte* FName, sbyte* SectName, sbyte* ItemName, double value, int deci)
	{
		return WriteToIniReal(FName, SectName, ItemName, value, deci);
	}

	/// <summary>
	/// Passing null as the value to WritePrivateProfileStringA removes ItemName from sectname.
	/// </summary>
	internal unsafe static int DeleteFromIni(sbyte* FName, sbyte* sectname, sbyte* ItemName)
	{
		return WritePrivateProfileStringA(sectname, ItemName, null, FName);
	}

	/// <summary>
	/// Same pattern as ClearPointerVector without per-element destruction: free the block if there
	/// is one, then zero all three pointers.
	/// </summary>
	internal unsafe static void ClearIntVector(IntVector* a)
	{
		if (*(int*)a != 0)
		{
			DestroyContainerBase((std._Container_base0*)a);
			delete(*(void**)a);
		}
		*(int*)a = 0;
		*(int*)((nint)a + 4) = 0;
		*(int*)((nint)a + 8) = 0;
	}

	internal unsafe static void ClearLongVector(LongVector* a)
	{
		if (*(int*)a != 0)
		{
			DestroyContainerBase((std._Container_base0*)a);
			delete(*(void**)a);
		}
		*(int*)a = 0;
		*(int*)((nint)a + 4) = 0;
		*(int*)((nint)a + 8) = 0;
	}

	internal unsafe static void ClearOffsetVector(OffsetVector* a)
	{
		if (*(int*)a != 0)
		{
			DestroyContainerBase((std._Container_base0*)a);
			delete(*(void**)a);
		}
		*(int*)a = 0;
		*(int*)((nint)a + 4) = 0;
		*(int*)((nint)a + 8) = 0;
	}

	internal unsafe static void ClearModelVector(ModelVector* a)
	{
		DestroyModelArray((std.ModelArray*)a);
	}

	/// <summary>
	/// Returns the address of the double as a byte pointer, so it points at the value's first byte
	/// in memory.
	/// </summary>
	internal unsafe static byte* Byt0Doub(double* d)
	{
		return (byte*)d;
	}

	/// <summary>
	/// Splits c into its low three bytes: bits 0-7, 8-15 and 16-23; for c = 0x302010 these are
	/// 0x10, 0x20 and 0x30, each written into the first byte of x, y and z, and the rest of each
	/// double is left as it was.
	/// </summary>
	internal unsafe static void ColToXYZ(uint c, double* x, double* y, double* z)
	{
		*(sbyte*)x = (sbyte)c;
		*(sbyte*)y = (sbyte)(ushort)(c >> 8);
		*(sbyte*)z = (sbyte)(c >> 16);
	}

	/// <summary>
	/// Sets the destination to an empty string in its inline buffer (capacity 15, length 0, leading
	/// zero) before copying all of _Right.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static std.AnsiString* AssignStringBuffer(std.AnsiString* a, std.AnsiString* _Right)
	{
		*(int*)((nint)a + 20) = 15;
		*(int*)((nint)a + 16) = 0;
		*(sbyte*)a = 0;
		// Position 0 with count uint.MaxValue selects the whole of _Right.
		AssignStringRange(a, _Right, 0u, uint.MaxValue);
		return a;
	}

	/// <summary>
	/// A capacity of 16 or more means the characters are in a heap block, which is freed before the
	/// string returns to the empty inline state.
	/// </summary>
	internal unsafe static void ResetStringBuffer(std.AnsiString* a)
	{
		if (16u <= *(uint*)((nint)a + 20))
		{
			delete(*(void**)a);
		}
		*(int*)((nint)a + 20) = 15;
		*(int*)((nint)a + 16) = 0;
		*(sbyte*)a = 0;
	}

	internal unsafe static uint GetStringBufferLength(std.AnsiString* a)
	{
		return *(uint*)((nint)a + 16);
	}

	/// <summary>
	/// Wide counterpart of AssignStringBuffer; the inline buffer holds 7 characters plus a
	/// terminator.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static std.WideString* AssignShortStringBuffer(std.WideString* a, std.WideString* _Right)
	{
		*(int*)((nint)a + 20) = 7;
		*(int*)((nint)a + 16) = 0;
		*(short*)a = 0;
		AssignWideStringRange(a, _Right, 0u, uint.MaxValue);
		return a;
	}

	internal unsafe static void ResetShortStringBuffer(std.WideString* a)
	{
		// Capacity of 8 or more means the characters are in a heap block, which is freed.
		if (8u <= *(uint*)((nint)a + 20))
		{
			delete(*(void**)a);
		}
		*(int*)((nint)a + 20) = 7;
		*(int*)((nint)a + 16) = 0;
		*(short*)a = 0;
	}

	internal unsafe static uint GetShortStringBufferLength(std.WideString* a)
	{
		return *(uint*)((nint)a + 16);
	}

	internal unsafe static void ClearFloatVector(std.FloatVector* a)
	{
		if (*(int*)a != 0)
		{
			DestroyContainerBase((std._Container_base0*)a);
			delete(*(void**)a);
		}
		*(int*)a = 0;
		*(int*)((nint)a + 4) = 0;
		*(int*)((nint)a + 8) = 0;
	}

	/// <summary>
	/// (last - first) in bytes, divided by 4 for four-byte elements: 12 bytes give 3.
	/// </summary>
	internal unsafe static uint GetFloatVectorCount(std.FloatVector* a)
	{
		return (uint)(*(int*)((nint)a + 4) - *(int*)a >> 2);
	}

	/// <summary>
	/// Stores a new allocation of _size bytes; FreeBuffer releases it, unless DetachBufferPointer
	/// has first handed it to the caller.
	/// </summary>
	internal unsafe static msclr.interop.details.CharBuffer* AllocateBuffer(msclr.interop.details.CharBuffer* a, uint _size)
	{
		*(void**)a = AllocateMemory(_size);
		return a;
	}

	internal unsafe static void FreeBuffer(msclr.interop.details.CharBuffer* a)
	{
		FreeBlock(*(void**)a);
	}

	internal unsafe static sbyte* GetBufferPointer(msclr.interop.details.CharBuffer* a)
	{
		return *(sbyte**)a;
	}

	/// <summary>
	/// Returns the buffer pointer and clears it, so ownership of the allocation moves to the
	/// caller.
	/// </summary>
	internal unsafe static sbyte* DetachBufferPointer(msclr.interop.details.CharBuffer* a)
	{
		int result = *(int*)a;
		*(int*)a = 0;
		return (sbyte*)result;
	}

	/// <summary>
	/// Clones the source's shared data block, found 16 bytes before its character pointer, and
	/// points the destination at the clone's data.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static CStringHandle* AssignCStringFromString(CStringHandle* a, CStringHandle* strSrc)
	{
		TELLETIA.CStringData* cStringData = CloneStringData((TELLETIA.CStringData*)(*(int*)strSrc - 16));
		*(void**)a = (void*)((nint)cStringData + 16);
		return a;
	}

	internal unsafe static CStringHandle* AssignCStringCopy(CStringHandle* a, CStringHandle* strSrc)
	{
		AssignStringSlot((CStringSlot*)a, (CStringSlot*)strSrc);
		return a;
	}

	/// <summary>
	/// A null pointer is treated as an empty string of length 0; otherwise the length is counted up
	/// to the terminator.
	/// </summary>
	internal unsafe static CStringHandle* AssignCStringFromPointer(CStringHandle* a, sbyte* pszSrc)
	{
		int num;
		if (pszSrc == null)
		{
			num = 0;
		}
		else
		{
			sbyte* ptr = pszSrc;
			if (*pszSrc != 0)
			{
				do
				{
					ptr = (sbyte*)((nint)ptr + 1);
				}
				while (*ptr != 0);
			}
			num = (int)(ptr - pszSrc);
		}
		SetStringFromChars((CStringSlot*)a, pszSrc, num);
		return a;
	}

	/// <summary>
	/// Same length rule as AssignCStringFromPointer, but the characters are appended rather than
	/// replacing the contents.
	/// </summary>
	internal unsafe static CStringHandle* AppendCStringFromPointer(CStringHandle* a, sbyte* pszSrc)
	{
		int num;
		if (pszSrc == null)
		{
			num = 0;
		}
		else
		{
			sbyte* ptr = pszSrc;
			if (*pszSrc != 0)
			{
				do
				{
					ptr = (sbyte*)((nint)ptr + 1);
				}
				while (*ptr != 0);
			}
			num = (int)(ptr - pszSrc);
		}
		AppendChars((CStringSlot*)a, pszSrc, num);
		return a;
	}

	/// <summary>
	/// Null psz raises an exception instead of comparing; otherwise the result is a
	/// case-insensitive multibyte comparison (negative, zero or positive).
	/// </summary>
	internal unsafe static int CompareCStringToPointer(CStringHandle* a, sbyte* psz)
	{
		if (psz == null)
		{
			ThrowTelletiaException(-2147467259);
		}
		return _mbsicmp((byte*)(*(sbyte**)a), (byte*)psz);
	}

	/// <summary>
	/// Gives the zero-based index of the last occurrence of ch, or -1 if there is none; for "a/b/c"
	/// and '/' the result is 3.
	/// </summary>
	internal unsafe static int FindLastCharIndex(CStringHandle* a, sbyte ch)
	{
		sbyte* ptr = (sbyte*)_mbsrchr((byte*)(*(sbyte**)a), (byte)ch);
		nint result;
		if (ptr == null)
		{
			result = -1;
		}
		else
		{
			result = (nint)(ptr - *(sbyte**)a);
		}
		return (int)result;
	}

	internal unsafe static sbyte* GetStringBuffer(CStringSlot* a)
	{
		return *(sbyte**)a;
	}

	internal unsafe static void SetStringFromPointer(CStringSlot* a, sbyte* pszSrc)
	{
		int num;
		if (pszSrc == null)
		{
			num = 0;
		}
		else
		{
			sbyte* ptr = pszSrc;
			if (*pszSrc != 0)
			{
				do
				{
					ptr = (sbyte*)((nint)ptr + 1);
				}
				while (*ptr != 0);
			}
			num = (int)(ptr - pszSrc);
		}
		SetStringFromChars(a, pszSrc, num);
	}

	/// <summary>
	/// When more than one string shares the data block (count at offset 12 above 1), ForkStringData
	/// is called with the current length at offset 4 before the pointer is returned for writing.
	/// </summary>
	internal unsafe static sbyte* PrepareStringForWrite(CStringSlot* a)
	{
		TELLETIA.CStringData* ptr = (TELLETIA.CStringData*)(*(int*)a - 16);
		if ((*(int*)((nint)ptr + 12) > 1) ? true : false)
		{
			ForkStringData(a, *(int*)((nint)ptr + 4));
		}
		return *(sbyte**)a;
	}

	/// <summary>
	/// A negative requested length throws before the buffer is examined.
	/// </summary>
	internal unsafe static sbyte* EnsureStringCapacity(CStringSlot* a, int nMinBufferLength)
	{
		if (nMinBufferLength < 0)
		{
			ThrowTelletiaException(-2147024809);
		}
		TELLETIA.CStringData* ptr = (TELLETIA.CStringData*)(*(int*)a - 16);
		// The OR is negative when the block is shared or too small: refs 1 and capacity 10 with 20
		// wanted gives 0 | -10, so it grows; refs 2 and capacity 50 gives -1 | 30, which also
		// grows.
		if (((1 - *(int*)((nint)ptr + 12) | (*(int*)((nint)ptr + 8) - nMinBufferLength)) < 0) ? true : false)
		{
			GrowStringBuffer(a, nMinBufferLength);
		}
		return *(sbyte**)a;
	}

	/// <summary>
	/// Writes 17 into the first byte and 19 at offset 42; CheckGuardedBlockA compares these bytes
	/// later.
	/// </summary>
	internal unsafe static GuardedBlockA* InitGuardedBlockA(GuardedBlockA* a)
	{
		*(sbyte*)a = 17;
		*(sbyte*)((nint)a + 42) = 19;
		return a;
	}

	internal unsafe static void CheckGuardedBlockA(GuardedBlockA* a)
	{
		// If either marker byte has changed, the shared guardCorrupted flag is set; the flag is
		// not cleared here.
		if ((*(sbyte*)a != 17 || *(sbyte*)((nint)a + 42) != 19) ? true : false)
		{
			guardCorrupted = 1;
		}
	}

	/// <summary>
	/// Same scheme as InitGuardedBlockA with the end marker at offset 23.
	/// </summary>
	internal unsafe static GuardedBlockB* InitGuardedBlockB(GuardedBlockB* a)
	{
		*(sbyte*)a = 17;
		*(sbyte*)((nint)a + 23) = 19;
		return a;
	}

	internal unsafe static void CheckGuardedBlockB(GuardedBlockB* a)
	{
		if ((*(sbyte*)a != 17 || *(sbyte*)((nint)a + 23) != 19) ? true : false)
		{
			guardCorrupted = 1;
		}
	}

	/// <summary>
	/// Produces an empty vector: first, last and end pointers all null.
	/// </summary>
	internal unsafe static PointerVector* InitPointerVector(PointerVector* a)
	{
		*(int*)a = 0;
		*(int*)((nint)a + 4) = 0;
		*(int*)((nint)a + 8) = 0;
		return a;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static PointerVector* AssignPointerVector(PointerVector* a, PointerVector* _X)
	{
		AssignNodeVector((std.NodeVector*)a, (std.NodeVector*)_X);
		return a;
	}

	internal unsafe static void ClearNodeVector(std.NodeVector* a)
	{
		if (*(int*)a != 0)
		{
			DestroyContainerBase((std._Container_base0*)a);
			std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
			DestroyTelletiaRange(*(CStringHandle**)a, *(CStringHandle**)((nint)a + 4), (std.CStringAllocator*)((nint)a + 12), tag);
			delete(*(void**)a);
		}
		*(int*)a = 0;
		*(int*)((nint)a + 4) = 0;
		*(int*)((nint)a + 8) = 0;
	}

	/// <summary>
	/// Four-byte elements, so the byte span is shifted right by 2.
	/// </summary>
	internal unsafe static uint GetNodeVectorCount(std.NodeVector* a)
	{
		return (uint)(*(int*)((nint)a + 4) - *(int*)a >> 2);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static IntVector* AssignIntVector(IntVector* a, IntVector* _X)
	{
		AssignFloatVectorData((std.FloatVector*)a, (std.FloatVector*)_X);
		return a;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static PairVector* AssignPairVector(PairVector* a, PairVector* _X)
	{
		AssignPairArrayData((std.PairArray*)a, (std.PairArray*)_X);
		return a;
	}

	internal unsafe static void ClearPairVector(std.PairArray* a)
	{
		if (*(int*)a != 0)
		{
			DestroyContainerBase((std._Container_base0*)a);
			delete(*(void**)a);
		}
		*(int*)a = 0;
		*(int*)((nint)a + 4) = 0;
		*(int*)((nint)a + 8) = 0;
	}

	internal unsafe static uint GetPairVectorCount(std.PairArray* a)
	{
		// Elements are 16 bytes, so the byte span is shifted right by 4; 64 bytes give 4.
		return (uint)(*(int*)((nint)a + 4) - *(int*)a >> 4);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static LongVector* AssignLongVector(LongVector* a, LongVector* _X)
	{
		AssignLongArrayData((std.LongArray*)a, (std.LongArray*)_X);
		return a;
	}

	internal unsafe static void ClearLongArray(std.LongArray* a)
	{
		if (*(int*)a != 0)
		{
			DestroyContainerBase((std._Container_base0*)a);
			delete(*(void**)a);
		}
		*(int*)a = 0;
		*(int*)((nint)a + 4) = 0;
		*(int*)((nint)a + 8) = 0;
	}

	internal unsafe static uint GetLongArrayCount(std.LongArray* a)
	{
		return (uint)(*(int*)((nint)a + 4) - *(int*)a >> 2);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static OffsetVector* AssignOffsetVector(OffsetVector* a, OffsetVector* _X)
	{
		AssignOffsetArrayData((std.OffsetArray*)a, (std.OffsetArray*)_X);
		return a;
	}

	internal unsafe static void ClearOffsetArray(std.OffsetArray* a)
	{
		if (*(int*)a != 0)
		{
			DestroyContainerBase((std._Container_base0*)a);
			delete(*(void**)a);
		}
		*(int*)a = 0;
		*(int*)((nint)a + 4) = 0;
		*(int*)((nint)a + 8) = 0;
	}

	internal unsafe static uint GetOffsetArrayCount(std.OffsetArray* a)
	{
		// Elements are 24 bytes: a span of 48 bytes gives 2.
		return (uint)(*(int*)((nint)a + 4) - *(int*)a) / 24u;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static ModelVector* AssignModelVector(ModelVector* a, ModelVector* _X)
	{
		AssignModelArrayData((std.ModelArray*)a, (std.ModelArray*)_X);
		return a;
	}

	internal unsafe static void ClearModelArray(std.ModelArray* a)
	{
		DestroyModelArray(a);
	}

	internal unsafe static uint GetModelArrayCount(std.ModelArray* a)
	{
		// Elements are 52 bytes: a span of 104 bytes gives 2.
		return (uint)(*(int*)((nint)a + 4) - *(int*)a) / 52u;
	}

	internal unsafe static uint GetRecordArrayCount(std.RecordArray* a)
	{
		// Elements are 80 bytes: a span of 160 bytes gives 2.
		return (uint)(*(int*)((nint)a + 4) - *(int*)a) / 80u;
	}

	internal unsafe static void ResetEngine(StdString* a)
	{
		DestroyStringStorage((StringStorage*)a);
	}

	internal unsafe static void ClearIndexVector(IndexVector* a)
	{
		if (*(int*)a != 0)
		{
			DestroyContainerBase((std._Container_base0*)a);
			delete(*(void**)a);
		}
		*(int*)a = 0;
		*(int*)((nint)a + 4) = 0;
		*(int*)((nint)a + 8) = 0;
	}

	internal unsafe static void ResetPointerTable(PointerTable* a)
	{
		DestroyTableBase((std.TableBase*)a);
	}

	internal unsafe static void ResetTable(std.Table* a)
	{
		DestroyTableBase((std.TableBase*)a);
	}

	/// <summary>
	/// Allocator construction, destruction and assignment below hold no state, so they only return
	/// the destination or do nothing.
	/// </summary>
	internal unsafe static std.NodeAllocator* InitAllocatorFromAlloc(std.NodeAllocator* a, std.NodeValueAllocator* _Al)
	{
		return a;
	}

	internal unsafe static void DestroyAllocator(std.NodeAllocator* a)
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static std.NodeValueAllocator* AssignAllocator(std.NodeValueAllocator* a, std.NodeValueAllocator* b)
	{
		return a;
	}

	internal unsafe static std.PairNodeAllocator* InitAllocatorFromOther(std.PairNodeAllocator* a, std.PairValueAllocator* _Al)
	{
		return a;
	}

	internal unsafe static void DestroyAllocatorNa(std.PairNodeAllocator* a)
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static std.PairValueAllocator* AssignAllocatorMp(std.PairValueAllocator* a, std.PairValueAllocator* b)
	{
		return a;
	}

	internal unsafe static void ClearFloatBuffer(std.FloatVector* a)
	{
		if (*(int*)a != 0)
		{
			DestroyContainerBase((std._Container_base0*)a);
			delete(*(void**)a);
		}
		*(int*)a = 0;
		*(int*)((nint)a + 4) = 0;
		*(int*)((nint)a + 8) = 0;
	}

	/// <summary>
	/// Zeroes the first three fields; nothing is taken from _Al.
	/// </summary>
	internal unsafe static std.BufferHolder* InitBufferFromAlloc(std.BufferHolder* a, std.BufferAllocator* _Al)
	{
		*(int*)a = 0;
		*(int*)((nint)a + 4) = 0;
		*(int*)((nint)a + 8) = 0;
		return a;
	}

	internal unsafe static void DestroyBuffer(std.BufferHolder* a)
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static std.BufferAllocator* AssignBufferAlloc(std.BufferAllocator* a, std.BufferAllocator* b)
	{
		return a;
	}

	/// <summary>
	/// Builds the string from nLength characters at pch using pStringMgr.
	/// </summary>
	internal unsafe static CStringHandle* AssignStringWithManager(CStringHandle* a, sbyte* pch, int nLength, TELLETIA.ITelletiaStringMgr* pStringMgr)
	{
		InitStringFromChars((CStringSlot*)a, pch, nLength, pStringMgr);
		return a;
	}

	/// <summary>
	/// Returns true when pv is a resource id rather than a string pointer, and false otherwise.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool LoadStringFromResource(CStringHandle* a, void* pv)
	{
		bool result = false;
		HINSTANCE__* ptr;
		// A non-null value with its upper 16 bits clear is read as an id; pv = 0x7B gives id 123.
		if (pv != null && ((nint)pv & -65536) == 0)
		{
			uint num = (ushort)(nint)pv;
			ptr = FindStringResourceInstance(num, 0);
			if (ptr != null)
			{
				LoadStringFromInstance(a, ptr, num);
			}
			// The result is true even when no module holding the id was found, in which case the
			// string is not loaded.
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Same cloning as AssignCStringFromString: the header is 16 bytes before the character
	/// pointer, and a points into the clone's data.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static CStringSlot* AssignStringBufferCopy(CStringSlot* a, CStringSlot* strSrc)
	{
		TELLETIA.CStringData* cStringData = (TELLETIA.CStringData*)(*(int*)strSrc - 16);
		TELLETIA.CStringData* cStringData2 = CloneStringData(cStringData);
		*(sbyte**)a = (sbyte*)((nint)cStringData2 + 16);
		return a;
	}

	/// <summary>
	/// Null is treated as an empty string; otherwise the length is counted to the terminator and
	/// the characters replace the current contents.
	/// </summary>
	internal unsafe static CStringSlot* AssignStringBufferFromPointer(CStringSlot* a, sbyte* pszSrc)
	{
		int num;
		if (pszSrc == null)
		{
			num = 0;
		}
		else
		{
			sbyte* ptr = pszSrc;
			if (*pszSrc != 0)
			{
				do
				{
					ptr = (sbyte*)((nint)ptr + 1);
				}
				while (*ptr != 0);
			}
			num = (int)(ptr - pszSrc);
		}
		SetStringFromChars(a, pszSrc, num);
		return a;
	}
}
