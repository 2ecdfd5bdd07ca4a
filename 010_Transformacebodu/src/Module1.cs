/*
 * Low-level helpers over raw memory. They cover container records kept as 32-bit words at fixed
 * byte offsets, digit formatting of numbers into caller buffers, wide-character and BSTR copying,
 * and checked int addition. FormatDoubleFixedInt and FormatDoubleFixedLong split a double into a
 * whole part and a fraction, then call FormatIntDigits or FormatLongDigits twice on the same
 * buffer, writing from its end backward and joining the parts with the separator. The construct
 * helpers copy one value into place inside try/finally and hand the place to delete if the copy
 * throws. PushBackTelletia grows its record through beh and copies a handle into the next free
 * slot. Many methods return a fixed value, return self, or do nothing.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

internal partial class Module1
{
  /// <summary>
  /// Returns a fixed bound instead of deriving it from the record; GetMaxCountRp returns the same
  /// number.
  /// </summary>
  internal static unsafe uint GetMaxCountOo(std.oo* self)
  {
    return 67108863u;
  }

  internal static unsafe void ReleaseRange(std.oo* self, TDownSampPnDRgb* _First, TDownSampPnDRgb* _Last)
  {
  }

  internal static unsafe void FreeAndReset(std.oo* self)
  {
    bool hasBuffer;
    // A zero at offset 0 means no buffer is held, so cdw and delete are skipped. The three words
    // are zeroed afterwards in both cases, so a second call finds offset 0 empty and deletes
    // nothing.
    hasBuffer = *(int*)self != 0;
    if (hasBuffer)
    {
      cdw((std._Container_base0*)self);
      delete(*(int*)self);
    }

    *(int*)self = 0;
    *(int*)((nint)self + 4) = 0;
    *(int*)((nint)self + 8) = 0;
  }

  internal static unsafe void EmptyDispose(std.rl* self)
  {
  }

  /// <summary>
  /// Stores the element address in the record's first 32-bit word; IteratorsMatch and
  /// IteratorsDiffer compare exactly that word.
  /// </summary>
  internal static unsafe std.dd* InitFromPointer(std.dd* self, Element24* _Parg, std._Container_base0* _Pvector)
  {
    *(int*)self = (int)_Parg;
    return self;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool IteratorsDiffer(std.dd* self, std.dd* _Right)
  {
    // Two positions differ when their stored addresses differ; no bounds check or container check
    // is made.
    return *(int*)self != *(int*)_Right;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool HandlesDiffer(std.dh* self, std.dh* _Right)
  {
    return *(int*)self != *(int*)_Right;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool IndexesDiffer(std.di* self, std.di* _Right)
  {
    return *(int*)self != *(int*)_Right;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool ProxiesDiffer(std.dj* self, std.dj* _Right)
  {
    return *(int*)self != *(int*)_Right;
  }

  internal static unsafe uint GetMaxSizeMn(std.mn* self)
  {
    return uint.MaxValue;
  }

  internal static unsafe char* AllocateChars(std.mp* self, uint _Count)
  {
    return boj(_Count, 0);
  }

  internal static unsafe uint GetMaxLengthMp(std.mp* self)
  {
    return 2147483647u;
  }

  internal static unsafe uint GetMaxCountMr(std.mr* self)
  {
    return 1073741823u;
  }

  internal static unsafe int ConvertWideToMultiByte(char* pszSource, int nLength)
  {
    int result;
    // With a null output buffer and an output size of 0, WideCharToMultiByte converts nothing and
    // returns the number of bytes the converted text would need, or 0 on failure.
    result = WideCharToMultiByte(3u, 0u, pszSource, nLength, 0, 0, 0, 0);
    return result;
  }

  internal static unsafe uint GetMaxCountOp(std.op* self)
  {
    return 1073741823u;
  }

  internal static unsafe uint GetSizeKq(std.kq* self)
  {
    // Reads the third 32-bit word of the record as the size instead of counting elements.
    return (uint)(*(int*)((nint)self + 8));
  }

  [System.Runtime.CompilerServices.SpecialName]
  internal static unsafe std.StringAllocator* AssignFrom(std.StringAllocator* self, std.StringAllocator* other)
  {
    return self;
  }

  internal static unsafe uint GetMaxCountPi(std.pi* self)
  {
    return 178956970u;
  }

  internal static unsafe uint GetMaxCountQr(std.qr* self)
  {
    return 53687091u;
  }

  internal static unsafe void NoOpExchangeCi(std.ci* self, std.ci* other)
  {
  }

  /// <summary>
  /// Moves the stored address by _Off four-byte steps, so _Off 3 adds 12 and _Off -1 subtracts 4.
  /// The record is changed in place and returned.
  /// </summary>
  internal static unsafe std.cm* AdvancePointer(std.cm* self, int _Off)
  {
    *(int*)self = *(int*)self + (_Off << 2);
    return self;
  }

  internal static unsafe void NoOpSwapCm(std.cm* self, std.cm* other)
  {
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool LocksDiffer(std.dl* self, std.dl* _Right)
  {
    return *(int*)self != *(int*)_Right;
  }

  internal static unsafe std.qn* InitFromNode(std.qn* self, std.no._Node* _Pnode, std.py* _Plist)
  {
    *(int*)self = (int)_Pnode;
    return self;
  }

  internal static unsafe void CopyCnNoop(std.cn* self, std.cn* other)
  {
  }

  internal static unsafe void CopyCsNoop(std.cs* self, std.cs* other)
  {
  }

  internal static unsafe void CopyCuNoop(std.cu* self, std.cu* other)
  {
  }

  /// <summary>
  /// Copies the word at offset 0 into result; CopyLastToDi does the same with offset 4, so together
  /// they give the two positions the record holds.
  /// </summary>
  internal static unsafe std.di* CopyFirstToDi(std.om* self, std.di* result)
  {
    *(int*)result = *(int*)self;
    return result;
  }

  internal static unsafe std.di* CopyLastToDi(std.om* self, std.di* result)
  {
    *(int*)result = *(int*)((nint)self + 4);
    return result;
  }

  internal static unsafe std.rk* ResetRk(std.rk* self, std.rn* _Al)
  {
    *(int*)self = 0;
    *(int*)((nint)self + 4) = 0;
    *(int*)((nint)self + 8) = 0;
    return self;
  }

  [System.Runtime.CompilerServices.SpecialName]
  internal static unsafe std.rn* AssignRn(std.rn* self, std.rn* other)
  {
    return self;
  }

  internal static unsafe void ReleaseRnBlock(std.rn* self, TDownSampPn* _Ptr, uint __unnamed001)
  {
    delete((void*)_Ptr);
  }

  internal static unsafe TDownSampPn* AllocateRnBlock(std.rn* self, uint _Count)
  {
    return bom(_Count, 0);
  }

  internal static unsafe uint GetMaxCountRn(std.rn* self)
  {
    return 107374182u;
  }

  internal static unsafe std.dj* CopyFirstToDj(std.oo* self, std.dj* result)
  {
    *(int*)result = *(int*)self;
    return result;
  }

  internal static unsafe std.dj* CopyLastToDj(std.oo* self, std.dj* result)
  {
    *(int*)result = *(int*)((nint)self + 4);
    return result;
  }

  internal static unsafe std.rl* ResetRl(std.rl* self, std.rp* _Al)
  {
    *(int*)self = 0;
    *(int*)((nint)self + 4) = 0;
    *(int*)((nint)self + 8) = 0;
    return self;
  }

  [System.Runtime.CompilerServices.SpecialName]
  internal static unsafe std.rp* AssignRp(std.rp* self, std.rp* other)
  {
    return self;
  }

  internal static unsafe void ReleaseRpBlock(std.rp* self, TDownSampPnDRgb* _Ptr, uint __unnamed001)
  {
    delete((void*)_Ptr);
  }

  internal static unsafe TDownSampPnDRgb* AllocateRpBlock(std.rp* self, uint _Count)
  {
    return bon(_Count, 0);
  }

  internal static unsafe uint GetMaxCountRp(std.rp* self)
  {
    return 67108863u;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool IteratorsMatch(std.dd* self, std.dd* _Right)
  {
    return *(int*)self == *(int*)_Right;
  }

  internal static unsafe std.dh* InitHandle(std.dh* self, TDownSampPn2* _Parg, std._Container_base0* _Pvector)
  {
    *(int*)self = (int)_Parg;
    return self;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool HandlesMatch(std.dh* self, std.dh* _Right)
  {
    return *(int*)self == *(int*)_Right;
  }

  internal static unsafe std.di* InitIndex(std.di* self, TDownSampPn* _Parg, std._Container_base0* _Pvector)
  {
    *(int*)self = (int)_Parg;
    return self;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool IndexesMatch(std.di* self, std.di* _Right)
  {
    return *(int*)self == *(int*)_Right;
  }

  internal static unsafe std.dj* InitProxy(std.dj* self, TDownSampPnDRgb* _Parg, std._Container_base0* _Pvector)
  {
    *(int*)self = (int)_Parg;
    return self;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool ProxiesMatch(std.dj* self, std.dj* _Right)
  {
    return *(int*)self == *(int*)_Right;
  }

  internal static unsafe std.dp* PassThroughDp(std.kq* self, std.dp* result)
  {
    return result;
  }

  internal static unsafe sbyte* GetNodeValuePtr(std.no._Node* _Pnode)
  {
    // The node's value begins 20 bytes into the node; the bytes before it are not touched here.
    return (sbyte*)((nint)_Pnode + 20);
  }

  internal static unsafe std.no* ConstructNoFrom(std.no* self, std.dp* _Parg, std.StringAllocator* _Al)
  {
    return self;
  }

  internal static unsafe std.no._Node* AllocateNodes(std.pz* self, uint _Count)
  {
    return bop(_Count, 0);
  }

  internal static unsafe std.dl* ClearDlProxy(std.dl* self)
  {
    bmh((std.qn*)self);
    return self;
  }

  internal static unsafe void NoOpCopyDd(std.dd* self, std.dd* other)
  {
  }

  internal static unsafe void NoOpCopyDh(std.dh* self, std.dh* other)
  {
  }

  internal static unsafe void NoOpCopyDi(std.di* self, std.di* other)
  {
  }

  internal static unsafe void NoOpCopyDj(std.dj* self, std.dj* other)
  {
  }

  internal static unsafe std.rt* InitRt(std.rt* self, std.dp _Parg)
  {
    return self;
  }

  /// <summary>
  /// Writes d into buf as fixed-point text with dec decimals and sepdec as the separator. When poc
  /// is not 0, the text is padded on the left to a total width of poc. buf holds size bytes and the
  /// text ends with a terminator at buf[size-1]. The returned pointer is where the text starts,
  /// which may lie well inside buf.
  /// </summary>
  internal static unsafe sbyte* FormatDoubleFixedInt(double d, int poc, int dec, sbyte sepdec, sbyte* buf, int size)
  {
    if (dec > 18)
    {
      dec = 18;
    }

    // The sign is kept apart from whole because whole truncates to 0 for values between -1 and 0.
    // For example, -0.5 with dec 1 gives whole 0 and fraction 5, and the text -0.5 still carries
    // the sign through minus.
    bool negative = d < 0.0;
    double roundOffset;
    if (dec != 0)
    {
      roundOffset = 0.0;
    }
    else
    {
      // With no decimals, the value is rounded half away from zero before the cast truncates it,
      // so -2.5 becomes -3.0 and then -3.
      roundOffset = negative ? -0.5 : 0.5;
    }

    int whole = (int)(roundOffset + d);
    int scale = 1;
    for (int i = dec; i > 0; i--)
    {
      scale *= 10;
    }

    double scaleValue = scale;
    // The remainder is made positive, scaled to dec digits and rounded half up. For example, 3.25
    // with dec 1 gives 0.25*10+0.5 = 3.0, so the text is 3.3. The sign is left to the whole part.
    double fraction = Math.Abs(d - whole) * scaleValue + 0.5;
    // Rounding the fraction can reach a full unit, as 100.1 >= 100 above; the unit is carried into
    // the whole part, giving 3 and a fraction of 0, so 3.00. With no decimals the whole part is
    // already rounded, so nothing is carried (2.5 stays 3).
    if (dec != 0 && fraction >= scaleValue)
    {
      fraction -= scaleValue;
      whole += negative ? -1 : 1;
    }

    int width;
    if (poc != 0)
    {
      // The integer field gets the total width minus the decimals and one place for the separator.
      // For example, poc 8 with dec 2 leaves 5, and 3.05 becomes four spaces followed by 3.05.
      width = poc - dec - 1;
    }
    else
    {
      width = 0;
    }

    // The whole part is given the first size-dec-1 bytes, so its terminator lands at
    // buf[size-dec-2], the byte that the separator overwrites below.
    sbyte* result = FormatIntDigits(whole, buf, size - dec - 1, width, false, negative);
    if (dec == 0)
    {
      return result;
    }

    // The fraction is given the last dec+1 bytes, with its terminator at buf[size-1].
    // FormatIntDigits drops leading zeros, so the gap between the separator and the first fraction
    // digit is filled with '0'; fraction 5 with dec 2 becomes .05.
    sbyte* separator = buf + size - dec - 1;
    sbyte* digit = FormatIntDigits((int)fraction, separator, dec + 1, 0, false, false);
    // Stepping back one byte reaches the whole part's terminator, which is replaced by sepdec so
    // the two parts read as one string.
    separator--;
    *separator = sepdec;
    digit--;
    while (digit > separator)
    {
      *digit = 48;
      digit--;
    }

    return result;
  }

  /// <summary>
  /// Same buffer layout, rounding and carry as FormatDoubleFixedInt, but the whole part and the
  /// scale are held in long. Whole parts beyond the int range are kept, and 10^18, the largest
  /// power of ten below long.MaxValue, fits at the 18-decimal cap.
  /// </summary>
  internal static unsafe sbyte* FormatDoubleFixedLong(double d, int poc, int dec, sbyte sepdec, sbyte* buf, int size)
  {
    if (dec > 18)
    {
      dec = 18;
    }

    bool negative = d < 0.0;
    double roundOffset;
    if (dec != 0)
    {
      roundOffset = 0.0;
    }
    else
    {
      roundOffset = negative ? -0.5 : 0.5;
    }

    // With dec above 0 the cast truncates toward zero, so -7.25 gives -7 and the remainder 0.25
    // goes to the fraction.
    long whole = (long)(roundOffset + d);
    long scale = 1L;
    long digits = dec;
    for (long i = 0L; i < digits; i++)
    {
      scale *= 10L;
    }

    double scaleValue = scale;
    double fraction = Math.Abs(d - whole) * scaleValue + 0.5;
    // For example, 9.9999 with dec 3 gives a fraction of about 1000.4, so the fraction drops to 0
    // and the text becomes 10.000.
    if (dec != 0 && fraction >= scaleValue)
    {
      fraction -= scaleValue;
      int carry = negative ? -1 : 1;
      whole += carry;
    }

    int width;
    if (poc != 0)
    {
      width = poc - dec - 1;
    }
    else
    {
      width = 0;
    }

    sbyte* result = FormatLongDigits(whole, buf, size - dec - 1, width, false, negative);
    if (dec == 0)
    {
      return result;
    }

    sbyte* separator = buf + size - dec - 1;
    sbyte* digit = FormatLongDigits((long)fraction, separator, dec + 1, 0, false, false);
    separator--;
    *separator = sepdec;
    digit--;
    while (digit > separator)
    {
      *digit = 48;
      digit--;
    }

    return result;
  }

  /// <summary>
  /// Writes i as decimal text ending with a terminator at buf[size-1], building it from the right,
  /// and returns the address of its first character. minnum is the minimum width including any
  /// sign. c0 selects '0' instead of ' ' as padding. minus forces a '-' even when i is not
  /// negative.
  /// </summary>
  internal static unsafe sbyte* FormatIntDigits(int i, sbyte* buf, int size, int minnum, [MarshalAs(UnmanagedType.U1)] bool c0, [MarshalAs(UnmanagedType.U1)] bool minus)
  {
    sbyte* pos = buf + size - 1;
    *pos = 0;
    sbyte* end = pos;
    if (i == 0)
    {
      pos--;
      *pos = 48;
    }
    else if (i < 0)
    {
      // Negative values are not negated, since -int.MinValue does not fit in an int; each digit is
      // taken as quotient*10 - i instead. For -47, quotient is -4 because division truncates
      // toward zero, so the digit is -40 + 47 = 7.
      minus = true;
      int quotient;
      do
      {
        quotient = i / 10;
        pos--;
        *pos = (sbyte)(quotient * 10 - i + 48);
        i = quotient;
      } while (quotient != 0);
    }
    else
    {
      int quotient;
      do
      {
        // Digits come out least significant first while pos moves left, so 305 is written as 5,
        // then 0, then 3.
        quotient = i / 10;
        pos--;
        *pos = (sbyte)(i - quotient * 10 + 48);
        i = quotient;
      } while (quotient != 0);
    }

    // The width is limited to size-1 because the terminator takes the last byte, so the padding
    // stops at buf at the latest.
    if (minnum >= size)
    {
      minnum = size - 1;
    }

    // Without zero fill, the sign sits right before the digits and spaces go to its left. With
    // zero fill, one place is held back for the sign, which goes left of the zeros. For -5 with
    // minnum 4, this gives "  -5" versus "-005".
    if (minus)
    {
      if (!c0)
      {
        pos--;
        *pos = 45;
      }
      else
      {
        minnum--;
      }
    }

    // Padding continues until the text, counted back from the terminator, is minnum characters
    // long; text that is already that long gets none.
    sbyte* limit = end - minnum;
    sbyte fill = c0 ? (sbyte)48 : (sbyte)32;
    while (pos > limit)
    {
      pos--;
      *pos = fill;
    }

    if (c0 && minus)
    {
      pos--;
      *pos = 45;
    }

    return pos;
  }

  internal static unsafe sbyte* FormatLongDigits(long i, sbyte* buf, int size, int minnum, [MarshalAs(UnmanagedType.U1)] bool c0, [MarshalAs(UnmanagedType.U1)] bool minus)
  {
    sbyte* pos = buf + size - 1;
    *pos = 0;
    sbyte* end = pos;
    if (i == 0L)
    {
      pos--;
      *pos = 48;
    }
    else if (i < 0L)
    {
      // Same digit rule as FormatIntDigits, so long.MinValue is written without being negated.
      minus = true;
      long quotient;
      do
      {
        quotient = i / 10L;
        pos--;
        *pos = (sbyte)(quotient * 10L - i + 48L);
        i = quotient;
      } while (quotient != 0L);
    }
    else
    {
      long quotient;
      do
      {
        quotient = i / 10L;
        pos--;
        *pos = (sbyte)(i - quotient * 10L + 48L);
        i = quotient;
      } while (quotient != 0L);
    }

    if (minnum >= size)
    {
      minnum = size - 1;
    }

    if (minus)
    {
      if (!c0)
      {
        pos--;
        *pos = 45;
      }
      else
      {
        minnum--;
      }
    }

    sbyte* limit = end - minnum;
    sbyte fill = c0 ? (sbyte)48 : (sbyte)32;
    while (pos > limit)
    {
      pos--;
      *pos = fill;
    }

    if (c0 && minus)
    {
      pos--;
      *pos = 45;
    }

    return pos;
  }

  /// <summary>
  /// Same layout and padding as FormatIntDigits, but i has no sign of its own, so a '-' appears
  /// only when the caller passes minus.
  /// </summary>
  internal static unsafe sbyte* FormatUintDigits(uint i, sbyte* buf, int size, int minnum, [MarshalAs(UnmanagedType.U1)] bool c0, [MarshalAs(UnmanagedType.U1)] bool minus)
  {
    sbyte* pos = buf + size - 1;
    *pos = 0;
    sbyte* end = pos;
    if (i == 0u)
    {
      pos--;
      *pos = 48;
    }
    else
    {
      uint quotient;
      do
      {
        quotient = i / 10u;
        pos--;
        *pos = (sbyte)((int)i - (int)quotient * 10 + 48);
        i = quotient;
      } while (quotient != 0u);
    }

    if (minnum >= size)
    {
      minnum = size - 1;
    }

    if (minus)
    {
      if (!c0)
      {
        pos--;
        *pos = 45;
      }
      else
      {
        minnum--;
      }
    }

    sbyte* limit = end - minnum;
    sbyte fill = c0 ? (sbyte)48 : (sbyte)32;
    while (pos > limit)
    {
      pos--;
      *pos = fill;
    }

    if (c0 && minus)
    {
      pos--;
      *pos = 45;
    }

    return pos;
  }

  /// <summary>
  /// Copies at most num chars from src to dest, stops after copying a zero char, and returns dest
  /// in every case. end0 writes a terminator at dest[num] only when num chars were copied without
  /// meeting one, so dest then needs room for num+1 chars. num 0 with end0 writes just the
  /// terminator.
  /// </summary>
  internal static unsafe char* CopyWideChars(char* dest, char* src, int num, [MarshalAs(UnmanagedType.U1)] bool end0)
  {
    char* target = dest;
    char* source = src;
    int remaining = num;
    while (remaining != 0)
    {
      char ch = *source;
      *target = ch;
      if (ch == 0)
      {
        return dest;
      }

      target++;
      source++;
      remaining--;
    }

    if (end0)
    {
      *target = '\0';
    }

    return dest;
  }

  /// <summary>
  /// Sets bstr to a new BSTR holding a copy of the zero-terminated text tx, or to 0 when tx is
  /// null. The length comes from scanning tx to its terminator, SysAllocStringLen reserves that
  /// many chars, and the copy loop includes the terminator.
  /// </summary>
  internal static unsafe void AssignBstrFromChars(MVBstr* bstr, char* tx)
  {
    *(int*)bstr = 0;
    if (tx != null)
    {
      char* end = tx;
      while (*end != 0)
      {
        end++;
      }

      uint length = (uint)(end - tx);
      char* text = SysAllocStringLen(0, length);
      *(int*)bstr = (int)text;
      text[length] = '\0';
      // remaining starts at -1 and only counts down, so the loop ends at the terminator copied
      // from tx rather than at a count.
      int remaining = -1;
      char* source = tx;
      char* target = (char*)(*(int*)bstr);
      do
      {
        char ch = *source;
        *target = ch;
        if (ch == 0)
        {
          break;
        }

        source++;
        target++;
        remaining--;
      } while (remaining != 0);
    }
    else
    {
      *(int*)bstr = 0;
    }
  }

  internal static unsafe void SwapBytes(byte* _Left, byte* _Right)
  {
    var v = *_Left;
    *_Left = *_Right;
    *_Right = v;
  }

  /// <summary>
  /// Adds two ints and reports overflow through atv with an error code instead of wrapping; the
  /// result is 0 in that case. The limit is taken on tRight's side, so neither subtraction can
  /// wrap, and sums below int.MinValue are caught too.
  /// </summary>
  internal static int CheckedAddInt(int tLeft, int tRight)
  {
    int result;
    // For example, tLeft 2147483000 with tRight 1000 gives a limit of 2147483647 - 1000 =
    // 2147482647; tLeft is above it, so the error path runs. For tRight -5, the limit is
    // int.MinValue + 5.
    if (tRight > 0 ? tLeft <= int.MaxValue - tRight : tLeft >= int.MinValue - tRight)
    {
      result = tLeft + tRight;
    }
    else
    {
      atv(-2147024362);
      result = 0;
    }

    return result;
  }

  internal static unsafe void NoOpVectorInit(MVVectorNulDef* self, TELLETIA.CStringHandle* c)
  {
  }

  internal static unsafe uint* CopyRangeUint(std.ig* self, std.ci _First, std.ci _Last, uint* _Ptr)
  {
    std._Nonscalar_ptr_iterator_tag tag = default;
    // Hands the range to brm along with the part of self that starts 12 bytes in, viewed as
    // std.mr, and a default iterator tag. The pointer brm returns is passed back unchanged.
    return brm(_First, _Last, _Ptr, (std.mr*)((nint)self + 12), tag);
  }

  /// <summary>
  /// Copies *_Src into the 4 bytes at _Pdest. A null _Pdest skips the copy but still counts as
  /// done. If the copy throws, constructed stays false, and finally passes the target to delete
  /// before the exception continues upward.
  /// </summary>
  internal static unsafe void ConstructUint(std.mr* _Alval, uint* _Pdest, uint* _Src)
  {
    uint* target;
    void* place = (void*)_Pdest;
    bool constructed;
    target = _Pdest;
    constructed = false;
    try
    {
      if (_Pdest != null)
      {
        *(int*)_Pdest = *(int*)_Src;
      }

      constructed = true;
    }
    finally
    {
      if (!constructed)
      {
        delete((void*)target, place);
      }
    }
  }

  internal static unsafe TELLETIA.CStringHandle* CopyRangeCm(std.kh* self, std.cm _First, std.cm _Last, TELLETIA.CStringHandle* _Ptr)
  {
    std._Nonscalar_ptr_iterator_tag tag = default;
    return bro(_First, _Last, _Ptr, (std.op*)((nint)self + 12), tag);
  }

  internal static unsafe TELLETIA.CStringHandle* AddressOfGa(TELLETIA.CStringHandle* _Val)
  {
    return _Val;
  }

  /// <summary>
  /// Uses the same construct-in-place steps as ConstructUint, but the stored value is the handle
  /// built through beb.
  /// </summary>
  internal static unsafe void ConstructTelletiaString(std.op* _Alval, TELLETIA.CStringHandle* _Pdest, TELLETIA.CStringHandle* _Src)
  {
    TELLETIA.CStringData* data;
    TELLETIA.CStringHandle* target;
    void* place = (void*)_Pdest;
    bool constructed;
    target = _Pdest;
    constructed = false;
    try
    {
      if (_Pdest != null)
      {
        // The copy shares the source's data block through beb, with the same 16-byte header offset
        // as in PushBackTelletia.
        data = beb(*(int*)_Src - 16);
        *(int*)_Pdest = (int)((nint)data + 16);
      }

      constructed = true;
    }
    finally
    {
      if (!constructed)
      {
        delete((void*)target, place);
      }
    }
  }

  /// <summary>
  /// Copies handles one 4-byte slot at a time through bbb, from _First up to _Last, and returns the
  /// slot after the last one written. An empty range writes nothing and returns _Dest.
  /// </summary>
  internal static unsafe TELLETIA.CStringHandle* CopyForwardTelletia(TELLETIA.CStringHandle* _First, TELLETIA.CStringHandle* _Last, TELLETIA.CStringHandle* _Dest)
  {
    TELLETIA.CStringHandle* source;
    TELLETIA.CStringHandle* target = _Dest;
    source = _First;
    if (_First != _Last)
    {
      do
      {
        bbb((TELLETIA.CStringSlot*)target, (TELLETIA.CStringSlot*)source);
        target = (TELLETIA.CStringHandle*)((nint)target + 4);
        source = (TELLETIA.CStringHandle*)((nint)source + 4);
      } while (source != _Last);
    }

    return target;
  }

  internal static unsafe std.StdString* AddressOfMt(std.StdString* _Val)
  {
    return _Val;
  }

  internal static unsafe void DestroyMt(std.StringAllocator* _Alval, std.StdString* _Pdest)
  {
    bac((std.StringStorage*)_Pdest);
  }

  internal static unsafe Element16* CopyRangeBz(std.kt* self, std.cn _First, std.cn _Last, Element16* _Ptr)
  {
    std._Nonscalar_ptr_iterator_tag tag = default;
    return brr(_First, _Last, _Ptr, (std.oy*)((nint)self + 12), tag);
  }

  internal static unsafe int* CopyRangeInt(std.lf* self, std.cs _First, std.cs _Last, int* _Ptr)
  {
    std._Nonscalar_ptr_iterator_tag tag = default;
    return brt(_First, _Last, _Ptr, (std.IntAllocator*)((nint)self + 12), tag);
  }

  internal static unsafe void ConstructInt(std.IntAllocator* _Alval, int* _Pdest, int* _Src)
  {
    int* target;
    void* place = (void*)_Pdest;
    bool constructed;
    target = _Pdest;
    constructed = false;
    try
    {
      if (_Pdest != null)
      {
        *_Pdest = *_Src;
      }

      constructed = true;
    }
    finally
    {
      if (!constructed)
      {
        delete((void*)target, place);
      }
    }
  }

  internal static unsafe Element24* CopyRangeCa(std.ll* self, std.dd _First, std.dd _Last, Element24* _Ptr)
  {
    std._Nonscalar_ptr_iterator_tag tag = default;
    return brv(_First, _Last, _Ptr, (std.pi*)((nint)self + 12), tag);
  }

  internal static unsafe CKrPlgPoi* CopyRangeCkrPlgPoi(std.lm* self, std.cu _First, std.cu _Last, CKrPlgPoi* _Ptr)
  {
    std._Nonscalar_ptr_iterator_tag tag = default;
    return brx(_First, _Last, _Ptr, (std.pk*)((nint)self + 12), tag);
  }

  internal static unsafe void NoOpDestroyUint(uint* _First, uint* _Last, std.mr* _Al)
  {
  }

  internal static unsafe void DestroyTelletiaRange(TELLETIA.CStringHandle* _First, TELLETIA.CStringHandle* _Last, std.op* _Al)
  {
    std._Nonscalar_ptr_iterator_tag tag = default;
    bnl(_First, _Last, _Al, tag);
  }

  internal static unsafe TELLETIA.CStringHandle* CopyRangeTelletiaStrings(std.kh* self, TELLETIA.CStringHandle* _First, TELLETIA.CStringHandle* _Last, TELLETIA.CStringHandle* _Ptr)
  {
    std._Nonscalar_ptr_iterator_tag tag = default;
    return bsc(_First, _Last, _Ptr, (std.op*)((nint)self + 12), 0, tag);
  }

  internal static unsafe TELLETIA.CStringHandle* AddressOfTelletia(TELLETIA.CStringHandle* _Val)
  {
    return _Val;
  }

  /// <summary>
  /// Applies bbb with the same _Val to each 4-byte slot in [_First, _Last); nothing happens when
  /// the range is empty.
  /// </summary>
  internal static unsafe void FillTelletiaRange(TELLETIA.CStringHandle* _First, TELLETIA.CStringHandle* _Last, TELLETIA.CStringHandle* _Val)
  {
    TELLETIA.CStringHandle* target = _First;
    if (_First != _Last)
    {
      do
      {
        bbb((TELLETIA.CStringSlot*)target, (TELLETIA.CStringSlot*)_Val);
        target = (TELLETIA.CStringHandle*)((nint)target + 4);
      } while (target != _Last);
    }
  }

  /// <summary>
  /// Walks both ranges from their ends toward the start. When the destination lies later in the
  /// same buffer than the source, each source slot is copied before the copy reaches it. Returns
  /// the first destination slot written, or _Dest for an empty range.
  /// </summary>
  internal static unsafe TELLETIA.CStringHandle* CopyBackwardTelletia(TELLETIA.CStringHandle* _First, TELLETIA.CStringHandle* _Last, TELLETIA.CStringHandle* _Dest)
  {
    TELLETIA.CStringHandle* source;
    TELLETIA.CStringHandle* target = _Dest;
    source = _Last;
    if (_First != _Last)
    {
      do
      {
        source = (TELLETIA.CStringHandle*)((nint)source - 4);
        target = (TELLETIA.CStringHandle*)((nint)target - 4);
        bbb((TELLETIA.CStringSlot*)target, (TELLETIA.CStringSlot*)source);
      } while (source != _First);
    }

    return target;
  }

  internal static unsafe void NoOpDestroyBz(Element16* _First, Element16* _Last, std.oy* _Al)
  {
  }

  internal static unsafe void NoOpDestroyInt(int* _First, int* _Last, std.IntAllocator* _Al)
  {
  }

  internal static unsafe void NoOpDestroyCa(Element24* _First, Element24* _Last, std.pi* _Al)
  {
  }

  /// <summary>
  /// Elements lie 52 bytes apart and axg runs on each one from _First up to _Last, so _Last must be
  /// a multiple of 52 bytes after _First.
  /// </summary>
  internal static unsafe void DestroyCkrRange(CKrPlgPoi* _First, CKrPlgPoi* _Last, std.pk* _Al)
  {
    CKrPlgPoi* current = _First;
    if (_First != _Last)
    {
      do
      {
        axg(current);
        current = (CKrPlgPoi*)((nint)current + 52);
      } while (current != _Last);
    }
  }

  internal static unsafe TDownSampPn2* CopyRangeDh(std.mj* self, std.dh _First, std.dh _Last, TDownSampPn2* _Ptr)
  {
    std._Nonscalar_ptr_iterator_tag tag = default;
    return bsf(_First, _Last, _Ptr, (std.qr*)((nint)self + 12), tag);
  }

  internal static unsafe void FillTelletiaCount(TELLETIA.CStringHandle* _First, uint _Count, TELLETIA.CStringHandle* _Pval, std.op* _Al)
  {
    std._Nonscalar_ptr_iterator_tag tag = default;
    bqk(_First, _Count, _Pval, _Al, 0, tag);
  }

  internal static unsafe void NoOpDestroyTDown2(TDownSampPn2* _First, TDownSampPn2* _Last, std.qr* _Al)
  {
  }

  internal static unsafe TDownSampPn* CopyRangeDi(std.om* self, std.di _First, std.di _Last, TDownSampPn* _Ptr)
  {
    std._Nonscalar_ptr_iterator_tag tag = default;
    return bsk(_First, _Last, _Ptr, (std.rn*)((nint)self + 12), tag);
  }

  internal static unsafe void NoOpDestroyPn(TDownSampPn* _First, TDownSampPn* _Last, std.rn* _Al)
  {
  }

  internal static unsafe TDownSampPnDRgb* CopyRangeDj(std.oo* self, std.dj _First, std.dj _Last, TDownSampPnDRgb* _Ptr)
  {
    std._Nonscalar_ptr_iterator_tag tag = default;
    return bsm(_First, _Last, _Ptr, (std.rp*)((nint)self + 12), tag);
  }

  internal static unsafe void NoOpDestroyPnDRgb(TDownSampPnDRgb* _First, TDownSampPnDRgb* _Last, std.rp* _Al)
  {
  }

  internal static unsafe void SwapSBytes(sbyte* _Left, sbyte* _Right)
  {
    var v = *_Left;
    *_Left = *_Right;
    *_Right = v;
  }

  internal static unsafe std.pz* AssignPz(std.pz* self, std.StringAllocator* other)
  {
    return self;
  }

  /// <summary>
  /// Same steps as ConstructUint, with _Ptr as the target and _Val as the source.
  /// </summary>
  internal static unsafe void ConstructUintAt(std.mr* self, uint* _Ptr, uint* _Val)
  {
    uint* target;
    void* place = (void*)_Ptr;
    bool constructed;
    target = _Ptr;
    constructed = false;
    try
    {
      if (_Ptr != null)
      {
        *(int*)_Ptr = *(int*)_Val;
      }

      constructed = true;
    }
    finally
    {
      if (!constructed)
      {
        delete((void*)target, place);
      }
    }
  }

  /// <summary>
  /// Appends a copy of the handle at _Val. The record's words at offsets 0, 4 and 8 hold the buffer
  /// start, the next free slot and the slot limit. When the next free slot equals the limit, beh is
  /// called with 1 first. Afterwards the word at offset 4 moves on by one 4-byte slot.
  /// </summary>
  internal static unsafe void PushBackTelletia(std.kh* self, TELLETIA.CStringHandle* _Val)
  {
    TELLETIA.CStringHandle* slot;
    uint end = (uint)(*(int*)((nint)self + 4));
    // _Val is tested against [start, end) because it may point at an element of this same buffer.
    // Such a value is kept as an index so it can be found again from the start address read after
    // beh.
    bool inside = (uint)_Val < end && (uint)(*(int*)self) <= (uint)_Val;

    if (inside)
    {
      // For example, start 4096, end 4108 and _Val 4104 give index (4104 - 4096) >> 2 = 2.
      nint index = ((nint)_Val - *(int*)self) >> 2;
      if ((int)end == *(int*)((nint)self + 8))
      {
        beh(self, 1u);
      }

      TELLETIA.CStringData* data;
      TELLETIA.CStringHandle* target;
      // The source address is rebuilt from the start word as it reads now, after any call to beh,
      // not taken from _Val.
      TELLETIA.CStringHandle* source = (TELLETIA.CStringHandle*)(index * 4 + *(int*)self);
      slot = (TELLETIA.CStringHandle*)(*(int*)((nint)self + 4));
      target = slot;
      bool constructed = false;
      try
      {
        if (slot != null)
        {
          // The handle points 16 bytes past the start of its data block; beb receives the block
          // start, and the new slot stores beb's result plus 16.
          data = beb(*(int*)source - 16);
          *(int*)slot = (int)((nint)data + 16);
        }

        constructed = true;
      }
      finally
      {
        if (!constructed)
        {
          delete((void*)target, (void*)slot);
        }
      }

      *(int*)((nint)self + 4) = *(int*)((nint)self + 4) + 4;
    }
    else
    {
      // A value outside the buffer is read through _Val itself after any call to beh.
      if ((int)end == *(int*)((nint)self + 8))
      {
        beh(self, 1u);
      }

      TELLETIA.CStringData* data;
      TELLETIA.CStringHandle* target;
      slot = (TELLETIA.CStringHandle*)(*(int*)((nint)self + 4));
      target = slot;
      bool constructed = false;
      try
      {
        if (slot != null)
        {
          data = beb(*(int*)_Val - 16);
          *(int*)slot = (int)((nint)data + 16);
        }

        constructed = true;
      }
      finally
      {
        if (!constructed)
        {
          delete((void*)target, (void*)slot);
        }
      }

      *(int*)((nint)self + 4) = *(int*)((nint)self + 4) + 4;
    }
  }

  /// <summary>
  /// Same construction as ConstructTelletiaString, with the target named _Ptr and the source _Val.
  /// </summary>
  internal static unsafe void ConstructTelletiaAt(std.op* self, TELLETIA.CStringHandle* _Ptr, TELLETIA.CStringHandle* _Val)
  {
    TELLETIA.CStringData* data;
    TELLETIA.CStringHandle* target;
    void* place = (void*)_Ptr;
    bool constructed;
    target = _Ptr;
    constructed = false;
    try
    {
      if (_Ptr != null)
      {
        data = beb(*(int*)_Val - 16);
        *(int*)_Ptr = (int)((nint)data + 16);
      }

      constructed = true;
    }
    finally
    {
      if (!constructed)
      {
        delete((void*)target, place);
      }
    }
  }
}
