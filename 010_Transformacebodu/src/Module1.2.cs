/*
 * Supplies low-level helpers that container and string code calls on raw unmanaged memory. They
 * construct, copy, fill and destroy elements in place, step iterators by fixed element sizes, and
 * copy wide and narrow strings through optional translation tables. Others do checked int addition
 * and draw normal and uniform values from a random engine. Range copies choose their element loop
 * by passing a default iterator tag to a tagged overload. The single-element construct helpers
 * share one pattern: write only into a non-null slot and call delete on it if the copy throws.
 * Iterators, handles and pointer pairs hold 32-bit addresses, so every stride and offset here is a
 * byte count in that layout.
 */
using System;
using System.Runtime.InteropServices;

#pragma warning disable 626
#pragma warning disable 169
#pragma warning disable 109

// Module1
internal partial class Module1
{
    /// <summary>
    /// Releases the string's storage through DestroyStringStorage; the allocator argument is not
    /// read, and the memory of the string object itself stays allocated.
    /// </summary>
    internal static unsafe void DestroyStringBuffer(std.StringAllocator* allocator, std.StdString* _Ptr)
    {
        DestroyStringStorage((std.StringStorage*)_Ptr);
    }

    /// <summary>
    /// Copies one int into a slot. A null _Ptr writes nothing but still counts as done. If the copy
    /// throws, the finally block sees the flag still false and calls delete on the slot before the
    /// exception continues.
    /// </summary>
    internal static unsafe void ConstructIntCopy(std.IntAllocator* allocator, int* _Ptr, int* _Val)
    {
        bool constructed = false;
        try
        {
            if (_Ptr != null)
                *_Ptr = *_Val;
            constructed = true;
        }
        finally
        {
            if (!constructed)
                delete((void*)_Ptr, (void*)_Ptr);
        }
    }

    /// <summary>
    /// Returns how many characters the format and argument list would produce, as reported by
    /// _vscprintf, without writing anything; this count excludes the terminating zero, so a buffer
    /// for FormatToBuffer needs one more.
    /// </summary>
    internal static unsafe int CountFormattedLength(sbyte* pszFormat, sbyte* args)
    {
        return _vscprintf(pszFormat, args);
    }

    /// <summary>
    /// Formats into pszBuffer through vsprintf_s, whose size limit nlength includes the terminating
    /// zero; CountFormattedLength plus one is a fitting value.
    /// </summary>
    internal static unsafe int FormatToBuffer(sbyte* pszBuffer, uint nlength, sbyte* pszFormat, sbyte* args)
    {
        return vsprintf_s(pszBuffer, nlength, pszFormat, args);
    }

    /// <summary>
    /// Returns its argument unchanged; the pointed-to bytes are neither read nor copied.
    /// </summary>
    internal static unsafe byte* PassBytePtr(byte* _Src)
    {
        return _Src;
    }

    internal static unsafe char* PassCharPtr(char* _Src)
    {
        return _Src;
    }

    /// <summary>
    /// Copies at most num 16-bit units from src to dest, translating each through tab when tab is
    /// non-null, and returns the original dest. The copy stops right after a zero is written, and
    /// the test looks at the translated value, so a table entry of zero ends the string early.
    /// </summary>
    internal static unsafe char* CopyWideStringMapped(char* dest, char* src, int num, [MarshalAs(UnmanagedType.U1)] bool end0, sbyte* tab)
    {
        char* start = dest;
        if (num != 0)
        {
            // Byte distance from dest to src, computed once so only dest has to move: with dest at
            // 0x2000 and src at 0x1000 it is -0x1000, and each read at dest plus offset lands on
            // the matching source unit.
            int offset = (int)((byte*)src - (byte*)dest);
            do
            {
                // The table is indexed by the whole 16-bit source unit, so it needs an entry for
                // every unit that can occur; its entries are signed bytes, so an entry of -1 is
                // stored as 0xFFFF after the cast.
                if (tab != null)
                    *(ushort*)dest = (ushort)tab[*(ushort*)((byte*)dest + offset)];
                else
                    *(ushort*)dest = *(ushort*)((byte*)dest + offset);
                if (*(ushort*)dest == 0)
                    return start;
                dest++;
                num--;
            }
            while (num != 0);
        }
        // Reached only when num units were copied without meeting a zero; the terminator then goes
        // one past them, so dest needs room for num + 1 units. With num 2, source "abc" and end0
        // true, dest becomes 'a', 'b', 0.
        if (end0)
            *(short*)dest = 0;
        return start;
    }

    /// <summary>
    /// Same walk as CopyWideStringMapped, but the table holds unsigned bytes, so each translated
    /// unit lies between 0 and 255.
    /// </summary>
    internal static unsafe char* CopyWideStringNarrowTable(char* dest, char* src, int num, [MarshalAs(UnmanagedType.U1)] bool end0, byte* tab)
    {
        char* start = dest;
        if (num != 0)
        {
            int offset = (int)((byte*)src - (byte*)dest);
            do
            {
                if (tab != null)
                    *(short*)dest = tab[*(ushort*)((byte*)dest + offset)];
                else
                    *(ushort*)dest = *(ushort*)((byte*)dest + offset);
                if (*(ushort*)dest == 0)
                    return start;
                dest++;
                num--;
            }
            while (num != 0);
        }
        if (end0)
            *(short*)dest = 0;
        return start;
    }

    /// <summary>
    /// Widens bytes to 16-bit units: each source byte is looked up in the char table, which needs
    /// 256 entries, or zero-extended, so 0xE9 becomes 0x00E9. Here src and dest advance separately
    /// because their elements differ in size. A zero result ends the copy early, and end0 adds a
    /// terminator only when all num bytes were used.
    /// </summary>
    internal static unsafe char* WidenNarrowString(char* dest, byte* src, int num, [MarshalAs(UnmanagedType.U1)] bool end0, char* tab)
    {
        char* start = dest;
        if (num != 0)
        {
            do
            {
                if (tab != null)
                    *(ushort*)dest = tab[*src];
                else
                    *(short*)dest = *src;
                if (*(ushort*)dest == 0)
                    return start;
                src++;
                dest++;
                num--;
            }
            while (num != 0);
        }
        if (end0)
            *(short*)dest = 0;
        return start;
    }

    internal static unsafe byte* PassByteArgPtr(byte* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Draws one normal value with the polar method. Two uniform values in [-1, 1) are drawn until
    /// the point falls inside the unit circle, and factor times each coordinate is then a standard
    /// normal value. When _Keep is true, the second one is cached in the distribution (a flag byte
    /// at offset 16, a double at offset 24) for the next call.
    /// </summary>
    internal static unsafe double NextNormalSample(std.tr1.NormalDistribution* distribution, std.tr1.MersenneTwisterEngine* _Eng, std.tr1.NormalDistribution.param_type* _Par0, [MarshalAs(UnmanagedType.U1)] bool _Keep)
    {
        double sumSquares;
        double second;
        double first;
        double factor;
        double range;
        double sample;
        // The cache is used only when the caller asks to keep values and the flag is set; taking
        // the value clears the flag, so each cached value is returned once.
        if (_Keep && *((byte*)distribution + 16) != 0)
        {
            sample = *(double*)((byte*)distribution + 24);
            *((sbyte*)distribution + 16) = 0;
        }
        else
        {
            // Engine range max - min + 1, with max uint.MaxValue and min 0 as MaxEngineValue and
            // MinEngineValue return, giving 4294967296.
            range = 4.294967295E+09 - 0.0 + 1.0;
            do
            {
                // Maps an engine output v to [-1, 1): v = 0 gives -1, v = 2147483648 gives 0, and
                // the largest output gives just under 1.
                first = NextEngineValue(_Eng) / range * 2.0 - 1.0;
                second = NextEngineValue(_Eng) / range * 2.0 - 1.0;
                sumSquares = second * second + first * first;
            }
            while (!(sumSquares < 1.0));
            // Polar scale sqrt(-2 ln s / s): with s = 0.25 it is sqrt(2.7726 / 0.25), about 3.33;
            // s between 0 and 1 makes ln s negative, so the root's argument is positive.
            factor = Math.Sqrt(Math.Log(sumSquares) * -2.0 / sumSquares);
            // Without _Keep, the second value is dropped and the cache flag is left as it was.
            if (_Keep)
            {
                *(double*)((byte*)distribution + 24) = factor * second;
                *((sbyte*)distribution + 16) = 1;
            }
            sample = factor * first;
        }
        // Moves the standard value to the requested distribution by multiplying it by the
        // parameter double at offset 8 and adding the one at offset 0; 0.5 with parameters 10 and
        // 2 gives 11.
        return *(double*)((byte*)_Par0 + 8) * sample + *(double*)_Par0;
    }

    /// <summary>
    /// Adds two ints and writes the sum only when it fits. It returns 0 on success and a nonzero
    /// error code otherwise, and the result is left untouched on failure. Example: int.MaxValue - 1
    /// plus 2 fails, and so does int.MinValue + 1 plus -2; the limit is taken on tRight's side.
    /// </summary>
    internal static unsafe int TryAddInts(int* ptResult, int tLeft, int tRight)
    {
        // Neither bound can wrap: for tRight > 0, int.MaxValue - tRight stays in range, and for
        // tRight <= 0 so does int.MinValue - tRight. With tRight = 0 the test is tLeft <
        // int.MinValue, which never holds, so adding zero always succeeds.
        if (tRight > 0 ? tLeft > int.MaxValue - tRight : tLeft < int.MinValue - tRight)
        {
            return -2147024362;
        }
        *ptResult = tLeft + tRight;
        return 0;
    }

    /// <summary>
    /// Has an empty body: the handle is neither read nor released.
    /// </summary>
    internal static unsafe void NoOpCStringDestroy(TELLETIA.CStringHandle* c)
    {
    }

    /// <summary>
    /// Tag getters like this ignore both pointers and return a default tag; only the tag's type
    /// matters, selecting the scalar or nonscalar overload where it is passed.
    /// </summary>
    internal static unsafe std._Nonscalar_ptr_iterator_tag GetElement16IterTag(Element16* first, Element16* last)
    {
        return default(std._Nonscalar_ptr_iterator_tag);
    }

    internal static unsafe std._Scalar_ptr_iterator_tag GetIntScalarIterTag(int* first, int* last)
    {
        return default(std._Scalar_ptr_iterator_tag);
    }

    internal static unsafe std._Nonscalar_ptr_iterator_tag GetPlgPoiIterTag(CKrPlgPoi* first, CKrPlgPoi* last)
    {
        return default(std._Nonscalar_ptr_iterator_tag);
    }

    /// <summary>
    /// Forwards to CopyUIntRangeTagged with a default nonscalar tag, passing the allocator on
    /// untouched; CopyCStringRange, CopyElement16Range and the other Copy...Range forwarders below
    /// have the same shape.
    /// </summary>
    internal static unsafe uint* CopyUIntRange(std.UIntIterator _First, std.UIntIterator _Last, uint* _Dest, std.UIntAllocator* _Al)
    {
        std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
        return CopyUIntRangeTagged(_First, _Last, _Dest, _Al, tag);
    }

    internal static unsafe uint* PassUIntPtr(uint* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std._Scalar_ptr_iterator_tag GetUIntScalarIterTag(uint* first, uint* last)
    {
        return default(std._Scalar_ptr_iterator_tag);
    }

    internal static unsafe TELLETIA.CStringHandle* CopyCStringRange(std.CStringIterator _First, std.CStringIterator _Last, TELLETIA.CStringHandle* _Dest, std.CStringAllocator* _Al)
    {
        std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
        return CopyCStringRangeTagged(_First, _Last, _Dest, _Al, tag);
    }

    internal static unsafe TELLETIA.CStringHandle* PassCStringArgPtr(TELLETIA.CStringHandle* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std._Nonscalar_ptr_iterator_tag GetCStringIterTag(TELLETIA.CStringHandle* first, TELLETIA.CStringHandle* last)
    {
        return default(std._Nonscalar_ptr_iterator_tag);
    }

    /// <summary>
    /// Copy-constructs each 4-byte handle of [_First, _Last) into consecutive slots from _Dest and
    /// returns the slot after the last one written. Three source handles give _Dest + 12; an empty
    /// range returns _Dest unchanged.
    /// </summary>
    internal static unsafe TELLETIA.CStringHandle* CopyCStringsForward(TELLETIA.CStringHandle* _First, TELLETIA.CStringHandle* _Last, TELLETIA.CStringHandle* _Dest, std._Nonscalar_ptr_iterator_tag __unnamed003)
    {
        if ((IntPtr)_First != (IntPtr)_Last)
        {
            do
            {
                ConstructCStringCopy((TELLETIA.CStringSlot*)_Dest, (TELLETIA.CStringSlot*)_First);
                _Dest = (TELLETIA.CStringHandle*)((IntPtr)_Dest + 4);
                _First = (TELLETIA.CStringHandle*)((IntPtr)_First + 4);
            }
            while ((IntPtr)_First != (IntPtr)_Last);
        }
        return _Dest;
    }

    internal static unsafe Element16* CopyElement16Range(std.Element16Iterator _First, std.Element16Iterator _Last, Element16* _Dest, std.Element16Allocator* _Al)
    {
        std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
        return CopyElement16RangeTagged(_First, _Last, _Dest, _Al, tag);
    }

    internal static unsafe Element16* PassElement16Ptr(Element16* _Arg)
    {
        return _Arg;
    }

    internal static unsafe int* CopyIntRange(std.IntIterator _First, std.IntIterator _Last, int* _Dest, std.IntAllocator* _Al)
    {
        std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
        return CopyIntRangeTagged(_First, _Last, _Dest, _Al, tag);
    }

    internal static unsafe int* PassIntPtr(int* _Arg)
    {
        return _Arg;
    }

    internal static unsafe Element24* CopyElement24Range(std.Element24Iterator _First, std.Element24Iterator _Last, Element24* _Dest, std.Element24Allocator* _Al)
    {
        std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
        return CopyElement24RangeTagged(_First, _Last, _Dest, _Al, tag);
    }

    internal static unsafe CKrPlgPoi* CopyPlgPoiRange(std.PlgPoiIterator _First, std.PlgPoiIterator _Last, CKrPlgPoi* _Dest, std.PlgPoiAllocator* _Al)
    {
        std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
        return CopyPlgPoiRangeTagged(_First, _Last, _Dest, _Al, tag);
    }

    internal static unsafe std._Nonscalar_ptr_iterator_tag GetDownSampPn2IterTag(TDownSampPn2* first, TDownSampPn2* last)
    {
        return default(std._Nonscalar_ptr_iterator_tag);
    }

    internal static unsafe std._Nonscalar_ptr_iterator_tag GetDownSampPnIterTag(TDownSampPn* first, TDownSampPn* last)
    {
        return default(std._Nonscalar_ptr_iterator_tag);
    }

    internal static unsafe std._Nonscalar_ptr_iterator_tag GetDownSampPnDRgbIterTag(TDownSampPnDRgb* first, TDownSampPnDRgb* last)
    {
        return default(std._Nonscalar_ptr_iterator_tag);
    }

    internal static unsafe std._Scalar_ptr_iterator_tag GetBytePtrScalarIterTag(byte* first, byte* last)
    {
        return default(std._Scalar_ptr_iterator_tag);
    }

    internal static unsafe void FreeUIntRange(uint* _First, uint* _Last, std.UIntAllocator* _Al, std._Scalar_ptr_iterator_tag __unnamed003)
    {
    }

    /// <summary>
    /// Passes a literal 0 as the extra argument CopyCStringRangeChecked takes, together with a
    /// default nonscalar tag.
    /// </summary>
    internal static unsafe TELLETIA.CStringHandle* CopyCStringRangeUnchecked(TELLETIA.CStringHandle* _First, TELLETIA.CStringHandle* _Last, TELLETIA.CStringHandle* _Dest, std.CStringAllocator* _Al)
    {
        std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
        return CopyCStringRangeChecked(_First, _Last, _Dest, _Al, 0, tag);
    }

    internal static unsafe TELLETIA.CStringHandle* PassCStringSrcPtr(TELLETIA.CStringHandle* _Src)
    {
        return _Src;
    }

    /// <summary>
    /// Copy-constructs the one handle at _Val into every 4-byte slot of [_First, _Last); an empty
    /// range writes nothing.
    /// </summary>
    internal static unsafe void FillCStrings(TELLETIA.CStringHandle* _First, TELLETIA.CStringHandle* _Last, TELLETIA.CStringHandle* _Val)
    {
        if ((IntPtr)_First != (IntPtr)_Last)
        {
            do
            {
                ConstructCStringCopy((TELLETIA.CStringSlot*)_First, (TELLETIA.CStringSlot*)_Val);
                _First = (TELLETIA.CStringHandle*)((IntPtr)_First + 4);
            }
            while ((IntPtr)_First != (IntPtr)_Last);
        }
    }

    /// <summary>
    /// Both _Last and _Dest step down 4 bytes before each copy, so _Dest marks the end of the
    /// destination and the returned pointer is its first written slot. Reading from the end first
    /// means a destination overlapping the source further along is read before it is overwritten.
    /// </summary>
    internal static unsafe TELLETIA.CStringHandle* CopyCStringsBackward(TELLETIA.CStringHandle* _First, TELLETIA.CStringHandle* _Last, TELLETIA.CStringHandle* _Dest, std._Nonscalar_ptr_iterator_tag __unnamed003)
    {
        if ((IntPtr)_First != (IntPtr)_Last)
        {
            do
            {
                _Last = (TELLETIA.CStringHandle*)((IntPtr)_Last - 4);
                _Dest = (TELLETIA.CStringHandle*)((IntPtr)_Dest - 4);
                ConstructCStringCopy((TELLETIA.CStringSlot*)_Dest, (TELLETIA.CStringSlot*)_Last);
            }
            while ((IntPtr)_Last != (IntPtr)_First);
        }
        return _Dest;
    }

    /// <summary>
    /// Empty body, so the elements and the allocator stay as they are; FreeIntRange,
    /// FreeElement24Range and the DownSamp range frees below are also empty.
    /// </summary>
    internal static unsafe void FreeElement16Range(Element16* _First, Element16* _Last, std.Element16Allocator* _Al, std._Nonscalar_ptr_iterator_tag __unnamed003)
    {
    }

    internal static unsafe void FreeIntRange(int* _First, int* _Last, std.IntAllocator* _Al, std._Scalar_ptr_iterator_tag __unnamed003)
    {
    }

    internal static unsafe std._Nonscalar_ptr_iterator_tag GetElement24IterTag(Element24* first, Element24* last)
    {
        return default(std._Nonscalar_ptr_iterator_tag);
    }

    internal static unsafe void FreeElement24Range(Element24* _First, Element24* _Last, std.Element24Allocator* _Al, std._Nonscalar_ptr_iterator_tag __unnamed003)
    {
    }

    /// <summary>
    /// Runs DestroyPlgPoiObject on each element in 52-byte steps, the stride AdvancePlgPoiIter also
    /// uses; _Last must lie a whole number of 52-byte steps after _First for the loop to meet it.
    /// </summary>
    internal static unsafe void DestroyPlgPoiRange(CKrPlgPoi* _First, CKrPlgPoi* _Last, std.PlgPoiAllocator* _Al, std._Nonscalar_ptr_iterator_tag __unnamed003)
    {
        if ((IntPtr)_First != (IntPtr)_Last)
        {
            do
            {
                DestroyPlgPoiObject(_First);
                _First = (CKrPlgPoi*)((IntPtr)_First + 52);
            }
            while ((IntPtr)_First != (IntPtr)_Last);
        }
    }

    internal static unsafe TDownSampPn2* CopyDownSampPn2Range(std.DownSampPn2Iterator _First, std.DownSampPn2Iterator _Last, TDownSampPn2* _Dest, std.DownSampPn2Allocator* _Al)
    {
        std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
        return CopyDownSampPn2RangeTagged(_First, _Last, _Dest, _Al, tag);
    }

    /// <summary>
    /// Ignores its argument and returns null; NullBytePtr, NullIntPtrFromByte, NullIntPtrFromChar
    /// and NullCharPtr do the same for their types.
    /// </summary>
    internal static unsafe TELLETIA.CStringHandle* NullCStringPtr(TELLETIA.CStringHandle* ptr)
    {
        return null;
    }

    internal static unsafe void FreeDownSampPn2Range(TDownSampPn2* _First, TDownSampPn2* _Last, std.DownSampPn2Allocator* _Al, std._Nonscalar_ptr_iterator_tag __unnamed003)
    {
    }

    internal static unsafe TDownSampPn* CopyDownSampPnRange(std.DownSampPnIterator _First, std.DownSampPnIterator _Last, TDownSampPn* _Dest, std.DownSampPnAllocator* _Al)
    {
        std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
        return CopyDownSampPnRangeTagged(_First, _Last, _Dest, _Al, tag);
    }

    internal static unsafe void FreeDownSampPnRange(TDownSampPn* _First, TDownSampPn* _Last, std.DownSampPnAllocator* _Al, std._Nonscalar_ptr_iterator_tag __unnamed003)
    {
    }

    internal static unsafe TDownSampPnDRgb* CopyDownSampPnDRgbRange(std.DownSampPnDRgbIterator _First, std.DownSampPnDRgbIterator _Last, TDownSampPnDRgb* _Dest, std.DownSampPnDRgbAllocator* _Al)
    {
        std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
        return CopyDownSampPnDRgbRangeTagged(_First, _Last, _Dest, _Al, tag);
    }

    internal static unsafe void FreeDownSampPnDRgbRange(TDownSampPnDRgb* _First, TDownSampPnDRgb* _Last, std.DownSampPnDRgbAllocator* _Al, std._Nonscalar_ptr_iterator_tag __unnamed003)
    {
    }

    internal static unsafe byte* NullBytePtr(byte* ptr)
    {
        return null;
    }

    internal static unsafe sbyte* PassSBytePtr(sbyte* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.StdString* PassStringPtr(std.StdString* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Guarded construction as in ConstructIntCopy: nothing is built for a null _Pdest, and delete
    /// is called on _Pdest if CopyConstructString throws. The source's words at offsets 0 and 4 are
    /// the two CStringNoCase arguments.
    /// </summary>
    internal static unsafe void ConstructStringFrom(std.StringAllocator* _Alval, std.StdString* _Pdest, std.StdString* _Src)
    {
        bool constructed = false;
        try
        {
            if (_Pdest != null)
                CopyConstructString((std.StringStorage*)_Pdest, (CStringNoCase*)_Src, (CStringNoCase*)((byte*)_Src + 4));
            constructed = true;
        }
        finally
        {
            if (!constructed)
                delete((void*)_Pdest, (void*)_Pdest);
        }
    }

    /// <summary>
    /// Copies the 32-bit pattern through an int view, which leaves the uint value unchanged.
    /// </summary>
    internal static unsafe void AssignUIntCopy(uint* _Ptr, uint* _Val)
    {
        bool constructed = false;
        try
        {
            if (_Ptr != null)
                *(int*)_Ptr = *(int*)_Val;
            constructed = true;
        }
        finally
        {
            if (!constructed)
                delete((void*)_Ptr, (void*)_Ptr);
        }
    }

    internal static unsafe TELLETIA.CStringHandle* PassCStringPtr(TELLETIA.CStringHandle* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// A handle holds an address 16 bytes past its data block, so the source is stepped back 16 for
    /// CloneStringData and the result stepped forward 16 before being stored. A handle holding
    /// 0x1010 passes 0x1000, and a clone at 0x2000 is stored as 0x2010.
    /// </summary>
    internal static unsafe void ConstructCStringFromData(std.CStringAllocator* _Alval, TELLETIA.CStringHandle* _Pdest, TELLETIA.CStringHandle* _Src)
    {
        bool constructed = false;
        try
        {
            if (_Pdest != null)
            {
                TELLETIA.CStringData* data = CloneStringData(*(int*)_Src - 16);
                *(int*)_Pdest = (int)data + 16;
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
                delete((void*)_Pdest, (void*)_Pdest);
        }
    }

    /// <summary>
    /// Same handle construction as ConstructCStringFromData, but without an allocator argument.
    /// </summary>
    internal static unsafe void AssignCStringPtr(TELLETIA.CStringHandle* _Ptr, TELLETIA.CStringHandle* _Val)
    {
        bool constructed = false;
        try
        {
            if (_Ptr != null)
            {
                TELLETIA.CStringData* data = CloneStringData(*(int*)_Val - 16);
                *(int*)_Ptr = (int)data + 16;
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
                delete((void*)_Ptr, (void*)_Ptr);
        }
    }

    internal static unsafe void DestroyStringPtr(std.StdString* _Ptr)
    {
        DestroyStringStorage((std.StringStorage*)_Ptr);
    }

    internal static unsafe void ConstructIntCopyAlt(int* _Ptr, int* _Val)
    {
        bool constructed = false;
        try
        {
            if (_Ptr != null)
                *_Ptr = *_Val;
            constructed = true;
        }
        finally
        {
            if (!constructed)
                delete((void*)_Ptr, (void*)_Ptr);
        }
    }

    /// <summary>
    /// Bit 0 of flags decides whether the object's own memory is freed after its storage; the
    /// pointer is returned either way, so after a free it must not be dereferenced.
    /// </summary>
    internal static unsafe void* DestroyStringAndFree(std.StdString* str, uint flags)
    {
        DestroyStringStorage((std.StringStorage*)str);
        if ((flags & 1u) != 0u)
            delete((void*)str);
        return (void*)str;
    }

    internal static unsafe void ConstructCStringPtr(std.CStringAllocator* allocator, TELLETIA.CStringHandle* _Ptr, TELLETIA.CStringHandle* _Val)
    {
        bool constructed = false;
        try
        {
            if (_Ptr != null)
            {
                TELLETIA.CStringData* data = CloneStringData(*(int*)_Val - 16);
                *(int*)_Ptr = (int)data + 16;
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
                delete((void*)_Ptr, (void*)_Ptr);
        }
    }

    /// <summary>
    /// Fixed lower bound of the engine's output; MaxEngineValue gives the upper one, and
    /// NextNormalSample uses both as constants.
    /// </summary>
    internal static unsafe uint MinEngineValue(std.tr1.MersenneTwisterEngine* engine)
    {
        return 0u;
    }

    /// <summary>
    /// Scales an engine output to a real: with _Emin 0 and _Inc 1 the divisor is 4294967296, so
    /// results lie in [0, 1) and 2147483648 gives 0.5; with _Inc 0 the largest output maps to
    /// exactly 1.
    /// </summary>
    internal static unsafe double NextUniformReal(std.tr1.MersenneTwisterEngine* _Eng, uint _Emin, double _Inc)
    {
        return (NextEngineValue(_Eng) - _Emin) / (4.294967295E+09 - _Emin + _Inc);
    }

    /// <summary>
    /// Empty body: nothing is written at _Pdest, so the slot keeps whatever bytes it held.
    /// </summary>
    internal static unsafe void ConstructElement16NoOp(std.Element16Allocator* _Alval, Element16* _Pdest)
    {
    }

    internal static unsafe void DestroyPlgPoi(std.PlgPoiAllocator* _Alval, CKrPlgPoi* _Pdest)
    {
        DestroyPlgPoiObject(_Pdest);
    }

    internal static unsafe std._Nonscalar_ptr_iterator_tag GetUIntPtrIterTag(std.UIntIterator* iterator, uint** ptr)
    {
        return default(std._Nonscalar_ptr_iterator_tag);
    }

    internal static unsafe std._Nonscalar_ptr_iterator_tag GetCStringPtrIterTag(std.CStringIterator* iterator, TELLETIA.CStringHandle** ptr)
    {
        return default(std._Nonscalar_ptr_iterator_tag);
    }

    internal static unsafe TELLETIA.CStringHandle* PassCStringRefPtr(TELLETIA.CStringHandle* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std._Nonscalar_ptr_iterator_tag GetElement16PtrIterTag(std.Element16Iterator* iterator, Element16** ptr)
    {
        return default(std._Nonscalar_ptr_iterator_tag);
    }

    internal static unsafe std._Nonscalar_ptr_iterator_tag GetIntPtrIterTag(std.IntIterator* iterator, int** ptr)
    {
        return default(std._Nonscalar_ptr_iterator_tag);
    }

    internal static unsafe std._Nonscalar_ptr_iterator_tag GetElement24PtrIterTag(std.Element24Iterator* iterator, Element24** ptr)
    {
        return default(std._Nonscalar_ptr_iterator_tag);
    }

    internal static unsafe std._Nonscalar_ptr_iterator_tag GetPlgPoiPtrIterTag(std.PlgPoiIterator* iterator, CKrPlgPoi** ptr)
    {
        return default(std._Nonscalar_ptr_iterator_tag);
    }

    internal static unsafe void ConstructDownSampPn2NoOp(std.DownSampPn2Allocator* _Alval, TDownSampPn2* _Pdest)
    {
    }

    internal static unsafe void ConstructDownSampPnNoOp(std.DownSampPnAllocator* _Alval, TDownSampPn* _Pdest)
    {
    }

    internal static unsafe void ConstructDownSampPnDRgbNoOp(std.DownSampPnDRgbAllocator* _Alval, TDownSampPnDRgb* _Pdest)
    {
    }

    internal static unsafe void ConstructElement24NoOp(std.Element24Allocator* _Alval, Element24* _Pdest)
    {
    }

    internal static unsafe std._Nonscalar_ptr_iterator_tag GetDownSampPn2PtrIterTag(std.DownSampPn2Iterator* iterator, TDownSampPn2** ptr)
    {
        return default(std._Nonscalar_ptr_iterator_tag);
    }

    /// <summary>
    /// Guarded copy as in ConstructIntCopy, using CopyConstructPlgPoi; a null _Pdest builds
    /// nothing.
    /// </summary>
    internal static unsafe void ConstructPlgPoiCopy(std.PlgPoiAllocator* _Alval, CKrPlgPoi* _Pdest, CKrPlgPoi* _Src)
    {
        bool constructed = false;
        try
        {
            if (_Pdest != null)
                CopyConstructPlgPoi(_Pdest, _Src);
            constructed = true;
        }
        finally
        {
            if (!constructed)
                delete((void*)_Pdest, (void*)_Pdest);
        }
    }

    internal static unsafe std._Nonscalar_ptr_iterator_tag GetDownSampPnPtrIterTag(std.DownSampPnIterator* iterator, TDownSampPn** ptr)
    {
        return default(std._Nonscalar_ptr_iterator_tag);
    }

    internal static unsafe std._Nonscalar_ptr_iterator_tag GetDownSampPnDRgbPtrIterTag(std.DownSampPnDRgbIterator* iterator, TDownSampPnDRgb** ptr)
    {
        return default(std._Nonscalar_ptr_iterator_tag);
    }

    internal static unsafe void ConstructStringFromRange(std.StringAllocator* allocator, std.StdString* _Ptr, std.StdString* _Val)
    {
        bool constructed = false;
        try
        {
            if (_Ptr != null)
                CopyConstructString((std.StringStorage*)_Ptr, (CStringNoCase*)_Val, (CStringNoCase*)((byte*)_Val + 4));
            constructed = true;
        }
        finally
        {
            if (!constructed)
                delete((void*)_Ptr, (void*)_Ptr);
        }
    }

    internal static unsafe void ConstructElement16Empty(std.Element16Allocator* allocator, Element16* _Ptr)
    {
    }

    internal static unsafe void ConstructElement24Empty(std.Element24Allocator* allocator, Element24* _Ptr)
    {
    }

    internal static unsafe void ReplacePlgPoi(std.PlgPoiAllocator* allocator, CKrPlgPoi* _Ptr, CKrPlgPoi* _Val)
    {
        bool constructed = false;
        try
        {
            if (_Ptr != null)
                CopyConstructPlgPoi(_Ptr, _Val);
            constructed = true;
        }
        finally
        {
            if (!constructed)
                delete((void*)_Ptr, (void*)_Ptr);
        }
    }

    internal static unsafe void DestroyPlgPoiPtr(std.PlgPoiAllocator* allocator, CKrPlgPoi* _Ptr)
    {
        DestroyPlgPoiObject(_Ptr);
    }

    internal static unsafe void DestroyDownSampPn2NoOp(std.DownSampPn2Allocator* allocator, TDownSampPn2* _Ptr)
    {
    }

    internal static unsafe uint MaxEngineValue(std.tr1.MersenneTwisterEngine* engine)
    {
        return uint.MaxValue;
    }

    /// <summary>
    /// The iterator's first 4 bytes hold an element address, and advancing adds the element size in
    /// bytes, here 4. The other Advance helpers add 4, 16, 52, 24, 80, 40 and 64 for their element
    /// types.
    /// </summary>
    internal static unsafe std.UIntIterator* AdvanceUIntIter(std.UIntIterator* iterator)
    {
        *(int*)iterator += 4;
        return iterator;
    }

    internal static unsafe std.CStringIterator* AdvanceCStringIter(std.CStringIterator* iterator)
    {
        *(int*)iterator += 4;
        return iterator;
    }

    internal static unsafe std.Element16Iterator* AdvanceElement16Iter(std.Element16Iterator* iterator)
    {
        *(int*)iterator += 16;
        return iterator;
    }

    internal static unsafe std.IntIterator* AdvanceIntIter(std.IntIterator* iterator)
    {
        *(int*)iterator += 4;
        return iterator;
    }

    /// <summary>
    /// Reads the address stored in the iterator and returns it as an element pointer without moving
    /// the iterator; the other Deref helpers work the same way.
    /// </summary>
    internal static unsafe CKrPlgPoi* DerefPlgPoiIter(std.PlgPoiIterator* iterator)
    {
        int current = *(int*)iterator;
        return (CKrPlgPoi*)current;
    }

    internal static unsafe std.PlgPoiIterator* AdvancePlgPoiIter(std.PlgPoiIterator* iterator)
    {
        *(int*)iterator += 52;
        return iterator;
    }

    internal static unsafe void ReleaseDownSampPnRef(std.DownSampPnAllocator* allocator, TDownSampPn* _Ptr)
    {
    }

    internal static unsafe void ReleaseDownSampPnDRgbRef(std.DownSampPnDRgbAllocator* allocator, TDownSampPnDRgb* _Ptr)
    {
    }

    internal static unsafe Element24* DerefElement24Iter(std.Element24Iterator* iterator)
    {
        int current = *(int*)iterator;
        return (Element24*)current;
    }

    internal static unsafe std.Element24Iterator* AdvanceElement24Iter(std.Element24Iterator* iterator)
    {
        *(int*)iterator += 24;
        return iterator;
    }

    internal static unsafe TDownSampPn2* DerefDownSampPn2Iter(std.DownSampPn2Iterator* iterator)
    {
        int current = *(int*)iterator;
        return (TDownSampPn2*)current;
    }

    internal static unsafe std.DownSampPn2Iterator* AdvanceDownSampPn2Iter(std.DownSampPn2Iterator* iterator)
    {
        *(int*)iterator += 80;
        return iterator;
    }

    internal static unsafe TDownSampPn* DerefDownSampPnIter(std.DownSampPnIterator* iterator)
    {
        int current = *(int*)iterator;
        return (TDownSampPn*)current;
    }

    internal static unsafe std.DownSampPnIterator* AdvanceDownSampPnIter(std.DownSampPnIterator* iterator)
    {
        *(int*)iterator += 40;
        return iterator;
    }

    internal static unsafe TDownSampPnDRgb* DerefDownSampPnDRgbIter(std.DownSampPnDRgbIterator* iterator)
    {
        int current = *(int*)iterator;
        return (TDownSampPnDRgb*)current;
    }

    internal static unsafe std.DownSampPnDRgbIterator* AdvanceDownSampPnDRgbIter(std.DownSampPnDRgbIterator* iterator)
    {
        *(int*)iterator += 64;
        return iterator;
    }

    /// <summary>
    /// Swaps through a temporary, so equal pointers leave the byte unchanged.
    /// </summary>
    internal static unsafe void SwapBytes2(byte* _Left, byte* _Right)
    {
        byte temp = *_Left;
        *_Left = *_Right;
        *_Right = temp;
    }

    /// <summary>
    /// Stores the two 32-bit pointer values at offsets 0 and 4 of the pair and returns the pair.
    /// </summary>
    internal static unsafe std.BytePtrPair* MakeBytePtrPair(std.BytePtrPair* pair, byte** _Val1, byte** _Val2)
    {
        *(int*)pair = *(int*)_Val1;
        *(int*)((byte*)pair + 4) = *(int*)_Val2;
        return pair;
    }

    internal static unsafe int* NullIntPtrFromByte(byte* ptr)
    {
        return null;
    }

    /// <summary>
    /// Swaps the two 16-bit characters through a temporary; equal pointers leave the character
    /// unchanged.
    /// </summary>
    internal static unsafe void SwapChars(char* _Left, char* _Right)
    {
        char temp = (char)(*(ushort*)_Left);
        *(ushort*)_Left = *(ushort*)_Right;
        *_Right = temp;
    }

    internal static unsafe std.CharPtrPair* MakeCharPtrPair(std.CharPtrPair* pair, char** _Val1, char** _Val2)
    {
        *(int*)pair = *(int*)_Val1;
        *(int*)((byte*)pair + 4) = *(int*)_Val2;
        return pair;
    }

    internal static unsafe int* NullIntPtrFromChar(char* ptr)
    {
        return null;
    }

    internal static unsafe char* NullCharPtr(char* ptr)
    {
        return null;
    }

    internal static unsafe void FreeUIntBlock(std.UIntAllocator* _Alval, uint* _Pdest)
    {
    }

    internal static unsafe void FreeIntBlock(std.IntAllocator* _Alval, int* _Pdest)
    {
    }

    internal static unsafe Element24* PassElement24Ptr(Element24* _Arg)
    {
        return _Arg;
    }

    internal static unsafe CKrPlgPoi* PassPlgPoiPtr(CKrPlgPoi* _Arg)
    {
        return _Arg;
    }

    internal static unsafe TDownSampPn2* PassDownSampPn2Ptr(TDownSampPn2* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Copy-constructs into str from _Right, passing the same two source words as
    /// ConstructStringFrom, and returns str.
    /// </summary>
    internal static unsafe std.StdString* AssignStringFrom(std.StdString* str, std.StdString* _Right)
    {
        CopyConstructString((std.StringStorage*)str, (CStringNoCase*)_Right, (CStringNoCase*)((byte*)_Right + 4));
        return str;
    }

    internal static unsafe TDownSampPn* PassDownSampPnPtr(TDownSampPn* _Arg)
    {
        return _Arg;
    }

    internal static unsafe TDownSampPnDRgb* PassDownSampPnDRgbPtr(TDownSampPnDRgb* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void DestroyElement16NoOp(Element16* _Ptr)
    {
    }

    internal static unsafe void DestroyElement24NoOp(Element24* _Ptr)
    {
    }

    /// <summary>
    /// Guarded copy as in ReplacePlgPoi, without the allocator argument.
    /// </summary>
    internal static unsafe void ReplacePlgPoiPtr(CKrPlgPoi* _Ptr, CKrPlgPoi* _Val)
    {
        bool constructed = false;
        try
        {
            if (_Ptr != null)
                CopyConstructPlgPoi(_Ptr, _Val);
            constructed = true;
        }
        finally
        {
            if (!constructed)
                delete((void*)_Ptr, (void*)_Ptr);
        }
    }

    internal static unsafe void DestroyPlgPoiAt(CKrPlgPoi* _Ptr)
    {
        DestroyPlgPoiObject(_Ptr);
    }

    internal static unsafe void DestroyDownSampPn2Ptr(TDownSampPn2* _Ptr)
    {
    }

    internal static unsafe void DestroyDownSampPnPtr(TDownSampPn* _Ptr)
    {
    }

    internal static unsafe void DestroyDownSampPnDRgbPtr(TDownSampPnDRgb* _Ptr)
    {
    }

    /// <summary>
    /// Destroys the point, frees its memory only when bit 0 of flags is set, and returns the
    /// pointer in both cases, as DestroyStringAndFree does for strings.
    /// </summary>
    internal static unsafe void* DestroyPlgPoiAndFree(CKrPlgPoi* point, uint flags)
    {
        DestroyPlgPoiObject(point);
        if ((flags & 1u) != 0u)
            delete((void*)point);
        return (void*)point;
    }

    /// <summary>
    /// Empty body, like ReleaseIntPtr below: neither the pointer nor the allocator is touched.
    /// </summary>
    internal static unsafe void ReleaseUIntPtr(std.UIntAllocator* allocator, uint* _Ptr)
    {
    }

    internal static unsafe void ReleaseIntPtr(std.IntAllocator* allocator, int* _Ptr)
    {
    }

    /// <summary>
    /// Returns its argument unchanged; neither pointer level is dereferenced.
    /// </summary>
    internal static unsafe byte** PassBytePtrPtr(byte** _Arg)
    {
        return _Arg;
    }

}
