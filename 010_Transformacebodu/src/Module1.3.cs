/*
 * Keeps two growable arrays in raw memory and provides their low-level storage helpers. One array
 * holds doubles in 8-byte slots and the other holds 16-byte PointArray records. Each array is
 * described by three 32-bit address words at offsets 0, 4 and 8 (begin, end of used data, end of
 * capacity), and the element helpers pass on an allocator area at offset 12. Size and capacity
 * come from subtracting those words and shifting by the slot width, and growth, release and
 * indexing all work on the same words. Ranges are copied with memmove for bytes, chars and
 * doubles, and one record at a time through cag for PointArray records.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

partial class Module1
{
    /// <summary>
    /// Copies the first 32-bit word at _Val1 into offset 0 of self and the one at _Val2 into offset
    /// 4, so the pair holds two addresses side by side; self is returned so the call can be
    /// chained.
    /// </summary>
    internal static unsafe BytePointerPair* ConstructBytePointerPair(BytePointerPair* self, byte** _Val1, byte** _Val2)
    {
        *(int*)self = *(int*)_Val1;
        *(int*)((nint)self + 4) = *(int*)_Val2;
        return self;
    }

    /// <summary>
    /// Copies the bytes [_First, _Last) so that they end just before _Dest and returns their new
    /// start; a 5-byte range with _Dest at 0x100 lands at 0xFB..0xFF and 0xFB is returned.
    /// </summary>
    internal static unsafe byte* CopyBackwardBytes(byte* _First, byte* _Last, byte* _Dest)
    {
        byte* result;
        // The checked conversion throws OverflowException when the distance does not fit in an
        // int, before any memory is written.
        int byteCount = checked((int)((nint)_Last - (nint)_First));
        result = _Dest - byteCount;
        // memmove keeps the result correct even when the source and target ranges overlap.
        memmove(result, _First, (uint)byteCount);
        return result;
    }

    /// <summary>
    /// Exchanges the two 16-bit code units through a temporary, reading them as ushort so that no
    /// char conversion takes place.
    /// </summary>
    internal static unsafe void SwapChars2(char* _Left, char* _Right)
    {
        ushort temp = ((ushort*)_Left)[0];
        ((ushort*)_Left)[0] = ((ushort*)_Right)[0];
        ((ushort*)_Right)[0] = temp;
    }

    /// <summary>
    /// Returns its argument unchanged; the other Unwrap helpers below behave the same way for their
    /// pointer types.
    /// </summary>
    internal static unsafe char** UnwrapCharPointerPointer(char** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Same layout as ConstructBytePointerPair: the first word of each source goes into offsets 0
    /// and 4.
    /// </summary>
    internal static unsafe CharPointerPair* ConstructCharPointerPair(CharPointerPair* self, char** _Val1, char** _Val2)
    {
        *(int*)self = *(int*)_Val1;
        *(int*)((nint)self + 4) = *(int*)_Val2;
        return self;
    }

    internal static unsafe char* UnwrapCharPointer(char* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Char form of CopyBackwardBytes: the byte distance is halved to a char count and doubled
    /// back, so an odd distance drops its last byte. For example, 7 bytes apart gives 3 chars and 6
    /// bytes, placed to end at _Dest.
    /// </summary>
    internal static unsafe char* CopyBackwardChars(char* _First, char* _Last, char* _Dest)
    {
        // Every stage is checked, so a negative or oversized distance throws before memmove runs.
        uint byteCount = checked((uint)unchecked((int)(checked(((long)unchecked((nint)_Last) - (long)unchecked((nint)_First)) >> 1) * 2)));
        char* result = (char*)((nint)_Dest - (int)byteCount);
        memmove(result, _First, byteCount);
        return result;
    }

    /// <summary>
    /// Empty body, so any pointer, null included, can be passed with no effect; DiscardIntPointer
    /// below is the same.
    /// </summary>
    internal static unsafe void DiscardUIntPointer(uint* _Ptr)
    {
    }

    internal static unsafe void DiscardIntPointer(int* _Ptr)
    {
    }

    /// <summary>
    /// Same work as CopyBackwardBytes; the tag parameter only selects this overload and is never
    /// read.
    /// </summary>
    internal static unsafe byte* CopyBackwardBytesScalar(byte* _First, byte* _Last, byte* _Dest, std._Scalar_ptr_iterator_tag tag)
    {
        byte* result;
        int byteCount = checked((int)((nint)_Last - (nint)_First));
        result = _Dest - byteCount;
        memmove(result, _First, (uint)byteCount);
        return result;
    }

    /// <summary>
    /// Both pointers are ignored, so the default tag depends only on the parameter types.
    /// </summary>
    internal static unsafe std._Scalar_ptr_iterator_tag GetScalarIteratorTag(char* first, char* last)
    {
        std._Scalar_ptr_iterator_tag result = default(std._Scalar_ptr_iterator_tag);
        return result;
    }

    /// <summary>
    /// Same computation as CopyBackwardChars, with an unread tag parameter.
    /// </summary>
    internal static unsafe char* CopyBackwardCharsScalar(char* _First, char* _Last, char* _Dest, std._Scalar_ptr_iterator_tag tag)
    {
        uint byteCount = checked((uint)unchecked((int)(checked(((long)unchecked((nint)_Last) - (long)unchecked((nint)_First)) >> 1) * 2)));
        char* result = (char*)((nint)_Dest - (int)byteCount);
        memmove(result, _First, byteCount);
        return result;
    }

    internal static unsafe CStringNoCase* UnwrapCaseInsensitiveText(CStringNoCase* _Arg)
    {
        return _Arg;
    }

    internal static unsafe CStringNoCase* UnwrapCaseInsensitiveTextRef(CStringNoCase* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void ZeroDouble(double* value)
    {
        *(double*)value = 0.0;
    }

    /// <summary>
    /// Size in doubles is (end - begin) &gt;&gt; 3; begin 0x2000 and end 0x2018 give 24 bytes, so
    /// 3. A vector whose words are all zero reports 0.
    /// </summary>
    internal static unsafe uint GetDoubleVectorSize(DoubleVector* self)
    {
        return (uint)(*(int*)((nint)self + 4) - *(int*)self >> 3);
    }

    /// <summary>
    /// The same calculation with 16-byte records, so the shift is 4; ends 0x40 bytes apart give 4.
    /// </summary>
    internal static unsafe uint GetElementVectorSize(ElementVector* self)
    {
        return (uint)(*(int*)((nint)self + 4) - *(int*)self >> 4);
    }

    /// <summary>
    /// Returns the address of slot pos, enlarging the vector first when pos is not below the
    /// current size. With size 3 and pos 5, bwr is asked for size 6 with fill 0.0, after which slot
    /// 5 exists. The PointArray is read through the DoubleVector layout.
    /// </summary>
    internal static unsafe double* GetElementOrGrow(PointArray* self, uint pos)
    {
        if ((uint)(*(int*)((nint)self + 4) - *(int*)self >> 3) <= pos)
        {
            bwr((DoubleVector*)self, pos + 1u, 0.0);
        }
        // The begin word is read only after the possible bwr call, so whatever buffer bwr leaves
        // in place is the one indexed.
        return (double*)((int)(pos * 8u) + *(int*)self);
    }

    /// <summary>
    /// Frees the buffer when begin is nonzero, then zeroes all three words. The vector then reads
    /// as empty, and a repeated call skips the free because begin is 0.
    /// </summary>
    internal static unsafe void ReleasePointerVector(PointArray* self)
    {
        if (*(int*)self != 0)
        {
            cdw((std._Container_base0*)self);
            delete((void*)*(int*)self);
        }
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
    }

    /// <summary>
    /// Identical steps to ReleasePointerVector, and ClearDoubleVector below does the same again.
    /// </summary>
    internal static unsafe void ReleaseDoubleVector(DoubleVector* self)
    {
        if (*(int*)self != 0)
        {
            cdw((std._Container_base0*)self);
            delete((void*)*(int*)self);
        }
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
    }

    /// <summary>
    /// No bounds test: the result is begin + _Pos*8, so _Pos 2 gives begin+16, and the caller must
    /// keep _Pos below GetDoubleVectorSize.
    /// </summary>
    internal static unsafe double* GetDoubleAt(DoubleVector* self, uint _Pos)
    {
        return (double*)((int)(_Pos * 8u) + *(int*)self);
    }

    /// <summary>
    /// Same unchecked access with a 16-byte stride; _Pos 3 gives begin+48.
    /// </summary>
    internal static unsafe PointArray* GetElementAt(ElementVector* self, uint _Pos)
    {
        return (PointArray*)((int)(_Pos * 16u) + *(int*)self);
    }

    /// <summary>
    /// Setting all three words to 0 makes size and capacity read as 0 and makes a later release
    /// skip the free.
    /// </summary>
    internal static unsafe PointArray* InitPointerVector(PointArray* self)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        return self;
    }

    /// <summary>
    /// Assignment delegates to bww with both sides viewed as DoubleVector; self is returned so
    /// assignments can chain.
    /// </summary>
    [SpecialName]
    internal static unsafe PointArray* AssignPointerVector(PointArray* self, PointArray* _X)
    {
        bww((DoubleVector*)self, (DoubleVector*)_X);
        return self;
    }

    internal static unsafe DoubleVector* InitDoubleVector(DoubleVector* self)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        return self;
    }

    /// <summary>
    /// The begin iterator copies word 0 and the end iterator (next method) copies word 4, so their
    /// byte distance divided by 8 equals the size.
    /// </summary>
    internal static unsafe DoubleIterator* GetDoubleVectorBegin(DoubleVector* self, DoubleIterator* result)
    {
        *(int*)result = *(int*)self;
        return result;
    }

    internal static unsafe DoubleIterator* GetDoubleVectorEnd(DoubleVector* self, DoubleIterator* result)
    {
        *(int*)result = *(int*)((nint)self + 4);
        return result;
    }

    internal static unsafe void ClearDoubleVector(DoubleVector* self)
    {
        if (*(int*)self != 0)
        {
            cdw((std._Container_base0*)self);
            delete((void*)*(int*)self);
        }
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
    }

    internal static unsafe void ResetDoubleVectorBase(DoubleVectorBase* self)
    {
    }

    /// <summary>
    /// Element iterators follow the same pattern, copying words 0 and 4 of the element vector.
    /// </summary>
    internal static unsafe ElementIterator* GetElementVectorBegin(ElementVector* self, ElementIterator* result)
    {
        *(int*)result = *(int*)self;
        return result;
    }

    internal static unsafe ElementIterator* GetElementVectorEnd(ElementVector* self, ElementIterator* result)
    {
        *(int*)result = *(int*)((nint)self + 4);
        return result;
    }

    /// <summary>
    /// Capacity counts slots up to the word at offset 8, the end of the allocation, rather than the
    /// end of used data.
    /// </summary>
    internal static unsafe uint GetDoubleVectorCapacity(DoubleVector* self)
    {
        return (uint)(*(int*)((nint)self + 8) - *(int*)self >> 3);
    }

    internal static unsafe DoubleConstIterator* GetDoubleVectorBeginConst(DoubleVector* self, DoubleConstIterator* result)
    {
        *(int*)result = *(int*)self;
        return result;
    }

    internal static unsafe DoubleConstIterator* GetDoubleVectorEndConst(DoubleVector* self, DoubleConstIterator* result)
    {
        *(int*)result = *(int*)((nint)self + 4);
        return result;
    }

    /// <summary>
    /// 536870911 is the largest count whose byte size still fits in 32 bits: 536870911 × 8 =
    /// 4294967288.
    /// </summary>
    internal static unsafe uint GetMaxDoubleCount(DoubleVector* self)
    {
        return 536870911u;
    }

    internal static unsafe void CheckDoubleRange(DoubleVector* self, double* _First, double* _Last)
    {
    }

    /// <summary>
    /// Picks a new capacity of current capacity plus half of it, but at least _Count. With capacity
    /// 10, half is 5 and the candidate is 15, so a request of 12 gets 15 and a request of 20 gets
    /// 20. If adding half would exceed GetMaxDoubleCount, the candidate becomes 0 and the result
    /// falls back to _Count.
    /// </summary>
    internal static unsafe uint CalculateDoubleGrowth(DoubleVector* self, uint _Count)
    {
        uint result;
        uint capacity = (uint)(*(int*)((nint)self + 8) - *(int*)self >> 3);
        uint half = capacity >> 1;
        // Written as max - half < capacity so that the test itself cannot wrap around uint, as
        // half + capacity could.
        if (536870911u - half < capacity)
        {
            result = 0u;
        }
        else
        {
            result = half + capacity;
        }
        uint grown = result;
        if (result < _Count)
        {
            grown = _Count;
        }
        return grown;
    }

    /// <summary>
    /// Writes *_Pval into _Count consecutive slots from _Ptr and returns _Ptr advanced by _Count
    /// slots; with _Count 0 nothing is written and _Ptr is returned.
    /// </summary>
    internal static unsafe double* UninitFillDoubles(DoubleVector* self, double* _Ptr, uint _Count, double* _Pval)
    {
        double* current;
        uint remaining = _Count;
        current = _Ptr;
        // The guard is needed because a do-while with _Count 0 would write once and then wrap
        // remaining below zero.
        if (0u < _Count)
        {
            do
            {
                *current = *_Pval;
                remaining--;
                current++;
            }
            while (remaining > 0);
        }
        return (double*)((int)(_Count * 8u) + (nint)_Ptr);
    }

    internal static unsafe void ReleaseDoubleRange(DoubleVector* self, double* first, double* last)
    {
    }

    /// <summary>
    /// The allocator argument is not read; only the three words are zeroed.
    /// </summary>
    internal static unsafe DoubleVectorBase* InitDoubleVectorBase(DoubleVectorBase* self, DoubleAllocator* _Al)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        return self;
    }

    internal static unsafe DoubleAllocator* GetDoubleAllocator(DoubleAllocator* self)
    {
        return self;
    }

    /// <summary>
    /// Copies nothing from other and returns self.
    /// </summary>
    [SpecialName]
    internal static unsafe DoubleAllocator* AssignDoubleAllocator(DoubleAllocator* self, DoubleAllocator* other)
    {
        return self;
    }

    /// <summary>
    /// The count is not used: the buffer is passed to delete whatever its size.
    /// </summary>
    internal static unsafe void DeallocateDoubles(DoubleAllocator* self, double* _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    internal static unsafe double* AllocateDoubles(DoubleAllocator* self, uint _Count)
    {
        return bzn(_Count, null);
    }

    /// <summary>
    /// Element capacity is the distance to the word at offset 8, shifted by 4 for 16-byte records.
    /// </summary>
    internal static unsafe uint GetElementVectorCapacity(ElementVector* self)
    {
        return (uint)(*(int*)((nint)self + 8) - *(int*)self >> 4);
    }

    internal static unsafe uint GetMaxElementCount(ElementVector* self)
    {
        // 268435455 × 16 = 4294967280, the largest element count whose byte size fits in 32 bits.
        return 268435455u;
    }

    internal static unsafe void DestroyElementRange(ElementVector* self, PointArray* _First, PointArray* _Last)
    {
        std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
        // The allocator area at offset 12 of the vector is passed to bzo along with the range.
        bzo(_First, _Last, (ElementAllocator*)((nint)self + 12), tag);
    }

    /// <summary>
    /// Same rule as CalculateDoubleGrowth with the element limit; capacity 4 gives 6, and a request
    /// of 9 gets 9.
    /// </summary>
    internal static unsafe uint CalculateElementGrowth(ElementVector* self, uint _Count)
    {
        uint result;
        uint capacity = (uint)(*(int*)((nint)self + 8) - *(int*)self >> 4);
        uint half = capacity >> 1;
        if (268435455u - half < capacity)
        {
            result = 0u;
        }
        else
        {
            result = half + capacity;
        }
        uint grown = result;
        if (result < _Count)
        {
            grown = _Count;
        }
        return grown;
    }

    internal static unsafe PointArray* UninitFillElements(ElementVector* self, PointArray* _Ptr, uint _Count, PointArray* _Pval)
    {
        std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
        // cae receives the allocator area at offset 12; the return value is then computed from
        // _Count alone, so 3 records from 0x100 yield 0x130.
        cae(_Ptr, _Count, _Pval, (ElementAllocator*)((nint)self + 12), null, tag);
        return (PointArray*)((int)(_Count * 16u) + (nint)_Ptr);
    }

    internal static unsafe void ReleaseElementRange(ElementVector* self, PointArray* first, PointArray* last)
    {
    }

    internal static unsafe void DeallocateElements(ElementAllocator* self, PointArray* _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    internal static unsafe PointArray* AllocateElements(ElementAllocator* self, uint _Count)
    {
        return bzq(_Count, null);
    }

    /// <summary>
    /// Stores _Parg as a 32-bit word; _Pvector is not read.
    /// </summary>
    internal static unsafe DoubleIterator* ConstructDoubleIterator(DoubleIterator* self, double* _Parg, std._Container_base0* _Pvector)
    {
        *(int*)self = (int)_Parg;
        return self;
    }

    /// <summary>
    /// _Off &lt;&lt; 3 converts a slot count to bytes, so +2 moves 16 bytes forward and -2 moves 16
    /// bytes back.
    /// </summary>
    internal static unsafe DoubleIterator* AdvanceDoubleIterator(DoubleIterator* self, int _Off)
    {
        *(int*)self = *(int*)self + (_Off << 3);
        return self;
    }

    /// <summary>
    /// Returns true when the two stored addresses differ and false when they match, the reverse of
    /// IsDoubleConstIteratorEqual.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEqualDoubleConstIterator(DoubleConstIterator* self, DoubleConstIterator* _Right)
    {
        if (*(int*)self != *(int*)_Right)
        {
            return true;
        }
        return false;
    }

    internal static unsafe ElementIterator* ConstructElementIterator(ElementIterator* self, PointArray* _Parg, std._Container_base0* _Pvector)
    {
        *(int*)self = (int)_Parg;
        return self;
    }

    /// <summary>
    /// The stride is 16 bytes, so _Off 3 moves the stored address 48 bytes.
    /// </summary>
    internal static unsafe ElementIterator* AdvanceElementIterator(ElementIterator* self, int _Off)
    {
        *(int*)self = *(int*)self + _Off * 16;
        return self;
    }

    /// <summary>
    /// Like IsEqualDoubleConstIterator, this returns true only when the stored addresses differ.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEqualElementConstIterator(ElementConstIterator* self, ElementConstIterator* _Right)
    {
        if (*(int*)self != *(int*)_Right)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// These limits match GetMaxDoubleCount and GetMaxElementCount.
    /// </summary>
    internal static unsafe uint GetMaxDoubleAllocCount(DoubleAllocator* self)
    {
        return 536870911u;
    }

    internal static unsafe uint GetMaxElementAllocCount(ElementAllocator* self)
    {
        return 268435455u;
    }

    internal static unsafe DoubleConstIterator* ConstructDoubleConstIterator(DoubleConstIterator* self, double* _Parg, std._Container_base0* _Pvector)
    {
        *(int*)self = (int)_Parg;
        return self;
    }

    internal static unsafe DoubleConstIterator* AdvanceDoubleConstIterator(DoubleConstIterator* self, int _Off)
    {
        *(int*)self = *(int*)self + (_Off << 3);
        return self;
    }

    /// <summary>
    /// Returns true only when both iterators hold the same address.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDoubleConstIteratorEqual(DoubleConstIterator* self, DoubleConstIterator* _Right)
    {
        if (*(int*)self == *(int*)_Right)
        {
            return true;
        }
        return false;
    }

    internal static unsafe ElementConstIterator* ConstructElementConstIterator(ElementConstIterator* self, PointArray* _Parg, std._Container_base0* _Pvector)
    {
        *(int*)self = (int)_Parg;
        return self;
    }

    internal static unsafe ElementConstIterator* AdvanceElementConstIterator(ElementConstIterator* self, int _Off)
    {
        *(int*)self = *(int*)self + _Off * 16;
        return self;
    }

    /// <summary>
    /// Returns true only when both element iterators hold the same address.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CompareElementConstIterators(ElementConstIterator* self, ElementConstIterator* _Right)
    {
        if (*(int*)self == *(int*)_Right)
        {
            return true;
        }
        return false;
    }

    internal static unsafe void NoOpDoubleConstIterator(DoubleConstIterator* first, DoubleConstIterator* last)
    {
    }

    internal static unsafe void NoOpElementConstIterator(ElementConstIterator* first, ElementConstIterator* last)
    {
    }

    internal static unsafe void NoOpNullVectorElement(MVVectorNulDef* self, PointArray* element)
    {
    }

    /// <summary>
    /// Writes 0.0 into the slot given by element.
    /// </summary>
    internal static unsafe void ZeroNullVectorElement(MVVectorNulDef* self, double* element)
    {
        *(double*)element = 0.0;
    }

    /// <summary>
    /// The by-value iterators are copied into locals and forwarded to caj with the allocator area
    /// at offset 12; caj's result is returned as is.
    /// </summary>
    internal static unsafe double* CopyDoubleRange(DoubleVector* self, DoubleConstIterator _First, DoubleConstIterator _Last, double* _Ptr)
    {
        std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
        DoubleConstIterator last = _Last;
        DoubleConstIterator first = _First;
        return caj(first, last, _Ptr, (DoubleAllocator*)((nint)self + 12), tag);
    }

    /// <summary>
    /// Copies forward, not backward: the bytes land starting at _Dest and the return is one past
    /// the last written, so 4 doubles copied to 0x300 return 0x320.
    /// </summary>
    internal static unsafe double* CopyBackwardDoubles(double* _First, double* _Last, double* _Dest)
    {
        // The distance is shifted right by 3 to whole doubles and multiplied back by 8, with
        // checked stages throwing on a negative or oversized span.
        uint byteCount = checked((uint)unchecked((int)checked(((long)unchecked((nint)_Last) - (long)unchecked((nint)_First) >> 3) * 8L)));
        memmove((void*)_Dest, (void*)_First, byteCount);
        return (double*)((nint)byteCount + (nint)_Dest);
    }

    internal static unsafe double* UnwrapDoublePointer(double* _Val)
    {
        return _Val;
    }

    internal static unsafe double* MoveDoubleRange(DoubleVector* self, double* _First, double* _Last, double* _Ptr)
    {
        uint byteCount = checked((uint)unchecked((int)checked(((long)unchecked((nint)_Last) - (long)unchecked((nint)_First) >> 3) * 8L)));
        // memmove returns its destination, so adding byteCount to it gives the end of the copied
        // block.
        return (double*)((nint)memmove((void*)_Ptr, (void*)_First, byteCount) + (nint)byteCount);
    }

    internal static unsafe double* UnwrapDoublePointerConst(double* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Assigns *_Val to every slot in [_First, _Last) and returns at once on an empty range; _Last
    /// must be reachable from _First in 8-byte steps or the loop does not end.
    /// </summary>
    internal static unsafe void FillDoubleRange(double* _First, double* _Last, double* _Val)
    {
        double* current;
        current = _First;
        if (current == _Last)
        {
            return;
        }
        do
        {
            *current = *_Val;
            current++;
        }
        while (current != _Last);
    }

    /// <summary>
    /// Places the doubles so they end just before _Dest and returns their new start; 3 doubles with
    /// _Dest 0x400 return 0x3E8.
    /// </summary>
    internal static unsafe double* CopyBackwardDoubleRange(double* _First, double* _Last, double* _Dest)
    {
        double* result;
        uint byteCount = checked((uint)unchecked((int)checked(((long)unchecked((nint)_Last) - (long)unchecked((nint)_First) >> 3) * 8L)));
        result = (double*)((nint)_Dest - (int)byteCount);
        memmove((void*)result, (void*)_First, byteCount);
        return result;
    }

    /// <summary>
    /// Copies one record at a time through cag on DoubleVector views, 16 bytes apart, front to
    /// back, and returns one past the last record written; an empty range returns _Dest.
    /// </summary>
    internal static unsafe PointArray* CopyElementRange(PointArray* _First, PointArray* _Last, PointArray* _Dest)
    {
        PointArray* source;
        PointArray* target;
        target = _Dest;
        source = _First;
        if (source == _Last)
        {
            return target;
        }
        do
        {
            cag((DoubleVector*)target, (DoubleVector*)source);
            target = (PointArray*)((nint)target + 16);
            source = (PointArray*)((nint)source + 16);
        }
        while (source != _Last);
        return target;
    }

    internal static unsafe PointArray* UnwrapElementPointer(PointArray* _Val)
    {
        return _Val;
    }

    internal static unsafe PointArray* MoveElementRange(ElementVector* self, PointArray* _First, PointArray* _Last, PointArray* _Ptr)
    {
        std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
        return cam(_First, _Last, _Ptr, (ElementAllocator*)((nint)self + 12), null, tag);
    }

    internal static unsafe PointArray* UnwrapElementPointerConst(PointArray* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Every record in the range is assigned from _Val through cag; an empty range does nothing.
    /// </summary>
    internal static unsafe void FillElementRange(PointArray* _First, PointArray* _Last, PointArray* _Val)
    {
        PointArray* current;
        current = _First;
        if (current == _Last)
        {
            return;
        }
        do
        {
            cag((DoubleVector*)current, (DoubleVector*)_Val);
            current = (PointArray*)((nint)current + 16);
        }
        while (current != _Last);
    }

    /// <summary>
    /// Both pointers step back 16 bytes before each cag, so the last record is copied first. This
    /// keeps the data intact when the target overlaps the source from above. The first record
    /// written is returned; two records with _Dest 0x540 return 0x520.
    /// </summary>
    internal static unsafe PointArray* CopyBackwardElementRange(PointArray* _First, PointArray* _Last, PointArray* _Dest)
    {
        PointArray* result;
        PointArray* source;
        result = _Dest;
        source = _Last;
        if (_First == _Last)
        {
            return result;
        }
        do
        {
            source = (PointArray*)((nint)source - 16);
            result = (PointArray*)((nint)result - 16);
            cag((DoubleVector*)result, (DoubleVector*)source);
        }
        while (source != _First);
        return result;
    }

    internal static unsafe void DestroyDoubleRange(double* _First, double* _Last, DoubleAllocator* _Al)
    {
    }

    /// <summary>
    /// Same fill loop as UninitFillDoubles, but the allocator is unread and nothing is returned.
    /// </summary>
    internal static unsafe void UninitFillDoubleRange(double* _First, uint _Count, double* _Pval, DoubleAllocator* _Al)
    {
        double* current;
        uint remaining = _Count;
        current = _First;
        if (0u < _Count)
        {
            do
            {
                *current = *_Pval;
                remaining--;
                current++;
            }
            while (remaining > 0);
        }
    }

    internal static unsafe void DestroyElementRangeAlloc(PointArray* _First, PointArray* _Last, ElementAllocator* _Al)
    {
        std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
        // Passes the caller's allocator straight to bzo instead of one taken from a vector.
        bzo(_First, _Last, _Al, tag);
    }

    internal static unsafe void FillElementsAlloc(PointArray* _First, uint _Count, PointArray* _Pval, ElementAllocator* _Al)
    {
        std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
        cae(_First, _Count, _Pval, _Al, null, tag);
    }

    internal static unsafe void DestroyElement(PointArray* element)
    {
    }

    /// <summary>
    /// Same forwarding to caj as CopyDoubleRange, with the allocator supplied by the caller.
    /// </summary>
    internal static unsafe double* CopyDoubleRangeAlloc(DoubleConstIterator _First, DoubleConstIterator _Last, double* _Dest, DoubleAllocator* _Al)
    {
        std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
        return caj(_First, _Last, _Dest, _Al, tag);
    }

    internal static unsafe std._Scalar_ptr_iterator_tag GetScalarIteratorTagDouble(double* first, double* last)
    {
        std._Scalar_ptr_iterator_tag result = default(std._Scalar_ptr_iterator_tag);
        return result;
    }

    /// <summary>
    /// Same forward copy as CopyBackwardDoubles; the tag is unread.
    /// </summary>
    internal static unsafe double* CopyBackwardDoublesScalar(double* _First, double* _Last, double* _Dest, std._Scalar_ptr_iterator_tag tag)
    {
        uint byteCount = checked((uint)unchecked((int)checked(((long)unchecked((nint)_Last) - (long)unchecked((nint)_First) >> 3) * 8L)));
        memmove((void*)_Dest, (void*)_First, byteCount);
        return (double*)((nint)byteCount + (nint)_Dest);
    }

    internal static unsafe double* MoveDoubleRangeAlloc(double* _First, double* _Last, double* _Dest, DoubleAllocator* _Al)
    {
        uint byteCount = checked((uint)unchecked((int)checked(((long)unchecked((nint)_Last) - (long)unchecked((nint)_First) >> 3) * 8L)));
        return (double*)((nint)memmove((void*)_Dest, (void*)_First, byteCount) + (nint)byteCount);
    }

    internal static unsafe double* UnwrapDoubleSource(double* _Src)
    {
        return _Src;
    }

    /// <summary>
    /// Same fill as FillDoubleRange, advancing the _First parameter itself.
    /// </summary>
    internal static unsafe void FillDoubleRangeRaw(double* _First, double* _Last, double* _Val)
    {
        if (_First != _Last)
        {
            do
            {
                *_First = *_Val;
                _First++;
            }
            while (_First != _Last);
        }
    }

    internal static unsafe double* CopyBackwardDoubleRangeScalar(double* _First, double* _Last, double* _Dest, std._Scalar_ptr_iterator_tag tag)
    {
        double* result;
        uint byteCount = checked((uint)unchecked((int)checked(((long)unchecked((nint)_Last) - (long)unchecked((nint)_First) >> 3) * 8L)));
        result = (double*)((nint)_Dest - (int)byteCount);
        memmove((void*)result, (void*)_First, byteCount);
        return result;
    }

    internal static unsafe std._Nonscalar_ptr_iterator_tag GetNonScalarIteratorTag(PointArray* first, PointArray* last)
    {
        std._Nonscalar_ptr_iterator_tag result = default(std._Nonscalar_ptr_iterator_tag);
        return result;
    }

    /// <summary>
    /// Same front-to-back record copy as CopyElementRange, returning the advanced _Dest.
    /// </summary>
    internal static unsafe PointArray* CopyElementRangeNonScalar(PointArray* _First, PointArray* _Last, PointArray* _Dest, std._Nonscalar_ptr_iterator_tag tag)
    {
        if (_First != _Last)
        {
            do
            {
                cag((DoubleVector*)_Dest, (DoubleVector*)_First);
                _Dest = (PointArray*)((nint)_Dest + 16);
                _First = (PointArray*)((nint)_First + 16);
            }
            while (_First != _Last);
        }
        return _Dest;
    }

    internal static unsafe PointArray* MoveElementRangeAlloc(PointArray* _First, PointArray* _Last, PointArray* _Dest, ElementAllocator* _Al)
    {
        std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
        return cam(_First, _Last, _Dest, _Al, null, tag);
    }

    internal static unsafe PointArray* UnwrapElementSource(PointArray* _Src)
    {
        return _Src;
    }

    internal static unsafe void FillElementRangeRaw(PointArray* _First, PointArray* _Last, PointArray* _Val)
    {
        if (_First != _Last)
        {
            do
            {
                cag((DoubleVector*)_First, (DoubleVector*)_Val);
                _First = (PointArray*)((nint)_First + 16);
            }
            while (_First != _Last);
        }
    }

    /// <summary>
    /// Same back-to-front record copy as CopyBackwardElementRange, stepping the parameters
    /// themselves.
    /// </summary>
    internal static unsafe PointArray* CopyBackwardElementRangeNonScalar(PointArray* _First, PointArray* _Last, PointArray* _Dest, std._Nonscalar_ptr_iterator_tag tag)
    {
        if (_First != _Last)
        {
            do
            {
                _Last = (PointArray*)((nint)_Last - 16);
                _Dest = (PointArray*)((nint)_Dest - 16);
                cag((DoubleVector*)_Dest, (DoubleVector*)_Last);
            }
            while (_Last != _First);
        }
        return _Dest;
    }

    internal static unsafe void DestroyDoubleRangeScalar(double* _First, double* _Last, DoubleAllocator* _Al, std._Scalar_ptr_iterator_tag tag)
    {
    }

    /// <summary>
    /// Returns null whatever pointer is passed.
    /// </summary>
    internal static unsafe double* GetNullDoublePointer(double* pointer)
    {
        return null;
    }

    /// <summary>
    /// Same fill as UninitFillDoubleRange; allocator, valueType and tag are never read.
    /// </summary>
    internal static unsafe void UninitFillDoubleRangeScalar(double* _First, uint _Count, double* _Pval, DoubleAllocator* allocator, double* valueType, std._Scalar_ptr_iterator_tag tag)
    {
        double* current;
        uint remaining = _Count;
        current = _First;
        if (0u < _Count)
        {
            do
            {
                *current = *_Pval;
                remaining--;
                current++;
            }
            while (remaining > 0);
        }
    }
}
