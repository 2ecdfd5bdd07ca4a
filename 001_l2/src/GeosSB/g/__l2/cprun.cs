/*
 * Describes a 24-byte sequential record of three ints, with a static reset that releases prun when
 * it is nonzero and then zeroes every field.
 */
namespace GeosSB.g.__l2
{
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Size = 24)]
    internal unsafe struct cprun
    {
        public int prun;

        public int změna;

        public int vlákno;

        public static void cpn(cprun* a)
        {
            if (a->prun != 0)
            {
                Module1.cih((std._Container_base0*)a);
                Module1.delete(a->prun);
            }
            // Zeroing always runs, so a repeated call finds prun zero and skips the release.
            a->prun = 0;
            a->změna = 0;
            a->vlákno = 0;
        }
    }
}
