/*
 * Fixes a 16-byte layout: int row at offset 0, int col at 4, double value at 8.
 */
using System;
using System.Runtime.InteropServices;

namespace CyraDex.Eroze
{
    [StructLayout(LayoutKind.Explicit, Pack = 1)]
    public class SBExcelM : Object
    {
        [FieldOffset(0)]
        public int row;

        [FieldOffset(4)]
        public int col;

        [FieldOffset(8)]
        public double value;
    }
}
