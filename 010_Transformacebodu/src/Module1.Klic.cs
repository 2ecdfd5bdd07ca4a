// Jádro modulu Transformace bodů: klíč (AffineMatrix), jeho inverze a generátor náhodné chyby.
// Funkce jsou přenesené z dekompilovaných souborů Module1*.cs, které zůstávají mimo sestavení (README).
using System;
using System.Runtime.InteropServices;
using std.tr1;

/// <summary>
/// Transformační klíč: matice 4x4 po řádcích (sloty 0-15), pak sigmy náhodné chyby X, Y, Z (16-18).
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 152)]
public struct AffineMatrix
{
    [FieldOffset(0)] public double A00;
    [FieldOffset(8)] public double A01;
    /// <summary>
    /// B0 is slot 3, the last column of row 0; slot 2 has no named field.
    /// </summary>
    [FieldOffset(24)] public double B0;
    [FieldOffset(32)] public double A10;
    [FieldOffset(40)] public double A11;
    /// <summary>
    /// B1 is slot 7, the last column of row 1. Slots 8-15 and the sigmas at bytes 128-144 are
    /// reached only through pointers.
    /// </summary>
    [FieldOffset(56)] public double B1;
}

namespace std.tr1
{
    /// <summary>std::tr1::mt19937: čtecí index, 1248 slov stavu, maska na bajtu 4996.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 5000)]
    internal struct MersenneTwisterEngine { }

    /// <summary>std::tr1::normal_distribution&lt;double&gt;: střed, sigma, příznak a uschovaná hodnota.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    internal struct NormalDistribution { }
}

internal partial class Module1
{
    /// <summary>
    /// Sets the key in place through SetIdentityMatrix and returns the same pointer.
    /// </summary>
    internal unsafe static AffineMatrix* atp(AffineMatrix* a)
    {
        SetIdentityMatrix(a);
        return a;
    }

    /// <summary>
    /// Slots 0, 5 and 10 get 1.0; the other 13 matrix slots, slot 15 included, and the three sigmas
    /// get 0.0.
    /// </summary>
    internal unsafe static void SetIdentityMatrix(AffineMatrix* a)
    {
        *(double*)a = 1.0;
        *(double*)((nint)a + 8) = 0.0;
        *(double*)((nint)a + 16) = 0.0;
        *(double*)((nint)a + 24) = 0.0;
        *(double*)((nint)a + 32) = 0.0;
        *(double*)((nint)a + 40) = 1.0;
        *(double*)((nint)a + 48) = 0.0;
        *(double*)((nint)a + 56) = 0.0;
        *(double*)((nint)a + 64) = 0.0;
        *(double*)((nint)a + 72) = 0.0;
        *(double*)((nint)a + 80) = 1.0;
        *(double*)((nint)a + 88) = 0.0;
        *(double*)((nint)a + 96) = 0.0;
        *(double*)((nint)a + 104) = 0.0;
        *(double*)((nint)a + 112) = 0.0;
        *(double*)((nint)a + 120) = 0.0;
        *(double*)((nint)a + 144) = 0.0;
        *(double*)((nint)a + 136) = 0.0;
        *(double*)((nint)a + 128) = 0.0;
    }

    /// <summary>
    /// Inverts the n×n row-major matrix in place by LU factorisation with partial pivoting and
    /// returns 0. It returns -1 as soon as a pivot is at most 1e-15 times the largest pivot so far,
    /// leaving the matrix partly overwritten. The first loop stores L (unit diagonal, below the
    /// diagonal) and U (above it, with reciprocal diagonal). The later loops invert both factors,
    /// multiply the inverses, and undo the row swaps.
    /// </summary>
    internal static unsafe int InvertMatrixLU(AffineMatrix* self, double* matrix, int n)
    {
        int* pivots = (int*)malloc((uint)(n << 2));
        double* column = (double*)malloc((uint)(n * 8));
        double maxPivot = 0.0;

        for (int j = 0; j < n; j++)
        {
            if (j > 0)
            {
                // Column j is reduced by the L multipliers found so far: entry i subtracts
                // L(i,k)·column(k) for each k below both i and j. This gives the U entries above
                // the diagonal and unscaled L entries below it.
                for (int i = 0; i < n; i++)
                {
                    column[i] = matrix[i * n + j];
                }
                for (int i = 1; i < n; i++)
                {
                    int kmax = i < j ? i : j;
                    double sum = 0.0;
                    for (int k = 0; k < kmax; k++)
                    {
                        sum += matrix[i * n + k] * column[k];
                    }
                    column[i] -= sum;
                }
                for (int i = 0; i < n; i++)
                {
                    matrix[i * n + j] = column[i];
                }
            }

            int pivotRow = j;
            double pivot = Math.Abs(matrix[j * n + j]);
            for (int i = j + 1; i < n; i++)
            {
                double candidate = Math.Abs(matrix[i * n + j]);
                if (candidate > pivot)
                {
                    pivot = candidate;
                    pivotRow = i;
                }
            }
            if (pivot > maxPivot)
            {
                maxPivot = pivot;
            }
            // The test is relative to the largest pivot seen, so scaling the whole matrix does not
            // change the outcome. An all-zero first column gives pivot 0 ≤ 0 and fails at once.
            if (pivot <= maxPivot * 1e-15)
            {
                free(pivots);
                free(column);
                return -1;
            }

            pivots[j] = pivotRow;
            // Whole rows are swapped, including L multipliers already stored to the left, and each
            // swap is recorded for the final column swaps.
            if (pivotRow != j)
            {
                for (int k = 0; k < n; k++)
                {
                    double temp = matrix[j * n + k];
                    matrix[j * n + k] = matrix[pivotRow * n + k];
                    matrix[pivotRow * n + k] = temp;
                }
            }

            // Entries below the diagonal become L multipliers, and the diagonal keeps the
            // reciprocal. For [[a,b],[c,d]] with |a| ≥ |c|, column 0 becomes 1/a and c/a, and the
            // (1,1) entry later holds a/D, where D = ad - bc.
            double reciprocal = 1.0 / matrix[j * n + j];
            for (int i = j + 1; i < n; i++)
            {
                matrix[i * n + j] *= reciprocal;
            }
            matrix[j * n + j] = reciprocal;
        }

        // Scales each above-diagonal entry by its column's diagonal reciprocal; in the 2×2
        // example, entry (0,1) changes from b to ab/D.
        for (int i = 1; i < n; i++)
        {
            double diagonal = matrix[i * n + i];
            for (int r = 0; r < i; r++)
            {
                matrix[r * n + i] *= diagonal;
            }
        }

        // Turns the upper triangle into the inverse of U, one column at a time; in the 2×2
        // example, entry (0,1) becomes -(1/a)(ab/D) = -b/D.
        for (int i = 1; i < n; i++)
        {
            for (int r = 0; r < i; r++)
            {
                column[r] = matrix[r * n + i];
            }
            for (int r = 0; r < i; r++)
            {
                double sum = 0.0;
                for (int c = r; c < i; c++)
                {
                    sum -= matrix[r * n + c] * column[c];
                }
                column[r] = sum;
            }
            for (int r = 0; r < i; r++)
            {
                matrix[r * n + i] = column[r];
            }
        }

        // Replaces the strict lower triangle with the inverse of the unit lower factor L. It works
        // from the rightmost column leftward, and each entry uses the columns already inverted to
        // its right; in the 2×2 example, c/a becomes -c/a.
        for (int m = n - 2; m >= 0; m--)
        {
            int count = n - m - 1;
            for (int k = 0; k < count; k++)
            {
                column[k] = matrix[(m + 1 + k) * n + m];
            }
            for (int r = n - 1; r > m; r--)
            {
                double sum = -matrix[r * n + m];
                for (int c = m + 1; c < r; c++)
                {
                    sum -= matrix[r * n + c] * column[c - m - 1];
                }
                column[r - m - 1] = sum;
            }
            for (int k = 0; k < count; k++)
            {
                matrix[(m + 1 + k) * n + m] = column[k];
            }
        }

        // Multiplies inverse(U) by inverse(L) column by column, giving the inverse of the
        // row-swapped matrix. The last column is skipped because inverse(L) there is a unit
        // vector, so that column already equals inverse(U)'s. The 2×2 example ends as [[d/D,
        // -b/D], [-c/D, a/D]].
        for (int x = 0; x < n - 1; x++)
        {
            for (int r = 0; r < n; r++)
            {
                column[r] = matrix[r * n + x];
            }
            for (int m = 0; m < n; m++)
            {
                double sum;
                int k;
                if (m > x)
                {
                    sum = 0.0;
                    k = m;
                }
                else
                {
                    sum = column[m];
                    k = x + 1;
                }
                for (; k < n; k++)
                {
                    sum += column[k] * matrix[m * n + k];
                }
                column[m] = sum;
            }
            for (int r = 0; r < n; r++)
            {
                matrix[r * n + x] = column[r];
            }
        }

        // Row swaps on the input become column swaps on the inverse, applied in reverse order.
        // Column n-1 is skipped because its pivot is always itself.
        for (int j = n - 2; j >= 0; j--)
        {
            int swapColumn = pivots[j];
            for (int r = 0; r < n; r++)
            {
                double temp = matrix[r * n + j];
                matrix[r * n + j] = matrix[r * n + swapColumn];
                matrix[r * n + swapColumn] = temp;
            }
        }

        free(pivots);
        free(column);
        return 0;
    }

    /// <summary>
    /// Computes result = left × right, where left is n×m, right is m×l and result is n×l, all
    /// row-major. Column j of right is copied into a buffer so that each sum walks a row of left
    /// contiguously.
    /// </summary>
    internal static unsafe void MultiplyMatrixVectors(AffineMatrix* self, double* result, double* left, double* right, int n, int m, int l)
    {
        double* column = (double*)calloc((uint)m, 8u);
        for (int j = 0; j < l; j++)
        {
            for (int k = 0; k < m; k++)
            {
                column[k] = right[k * l + j];
            }
            double* row = left;
            for (int i = 0; i < n; i++)
            {
                double sum = 0.0;
                for (int k = 0; k < m; k++)
                {
                    sum += column[k] * *row;
                    row++;
                }
                result[i * l + j] = sum;
            }
        }
        free(column);
    }

    /// <summary>
    /// Klíč nahradí inverzním (celá matice 4x4, sigmy zůstanou). Singulární klíč zůstane, jak byl.
    /// </summary>
    internal static unsafe void Inverse(AffineMatrix* klic)
    {
        // Only the 16 matrix slots are copied and written back, so the sigmas stay unchanged. A
        // failed inversion only spoils this stack copy, so the key stays unchanged.
        double* m = stackalloc double[16];
        for (int i = 0; i < 16; i++) m[i] = ((double*)klic)[i];
        if (InvertMatrixLU(klic, m, 4) == 0)
            for (int i = 0; i < 16; i++) ((double*)klic)[i] = m[i];
    }

    /// <summary>
    /// Stores _Dxarg as the mask word at byte 4996 and _X0 as state word 0. Words 1-623 are then
    /// filled as word i = i + (w ^ w &gt;&gt; 30)·_Fxarg, where w is word i-1, wrapping at 32 bits;
    /// for _X0 = 0, word 1 is 1 and word 2 is 2 + _Fxarg. Setting the read index to 624 makes the
    /// first draw generate the second half of the 1248-word buffer.
    /// </summary>
    internal unsafe static MersenneTwisterEngine* SeedMersenneTwister(MersenneTwisterEngine* a, uint _X0, uint _Dxarg, uint _Fxarg)
    {
        *(int*)((nint)a + 4996) = (int)_Dxarg;
        *(int*)((nint)a + 4) = (int)_X0;
        uint num = _X0;
        int num2 = 1;
        MersenneTwisterEngine* ptr = (MersenneTwisterEngine*)((nint)a + 8);
        do
        {
            int num3 = num2 + (int)((num >> 30) ^ num) * (int)_Fxarg;
            *(int*)ptr = num3;
            num = (uint)num3;
            num2++;
            ptr = (MersenneTwisterEngine*)((nint)ptr + 4);
        }
        while (num2 < 624);
        *(int*)a = 624;
        return a;
    }

    /// <summary>
    /// Stores the mean at byte 0 and sigma at byte 8, and clears the cache flag at byte 16 so the
    /// first NextGaussian call draws fresh values.
    /// </summary>
    internal unsafe static NormalDistribution* InitNormalDistribution(NormalDistribution* a, double _Mean0, double _Sigma0)
    {
        *(double*)a = _Mean0;
        *(double*)((nint)a + 8) = _Sigma0;
        *(sbyte*)((nint)a + 16) = 0;
        *(double*)((nint)a + 24) = 0.0;
        return a;
    }

    /// <summary>
    /// The state is read by index from two 624-word halves. At index 624 the second half is
    /// generated from the first; at 1248 or more the first half is regenerated from the second and
    /// the index returns to 0.
    /// </summary>
    internal static unsafe uint NextEngineValue(std.tr1.MersenneTwisterEngine* engine)
    {
        uint position = *(uint*)engine;
        if (position == 624u)
        {
            GenerateEngineBlockB(engine);
        }
        else if (position >= 1248u)
        {
            GenerateEngineBlockA(engine);
        }

        uint index = *(uint*)engine;
        uint value = *(uint*)((byte*)engine + (int)(index * 4u) + 4);
        *(uint*)engine = index + 1u;
        // Tempering: the word is XORed with the stored mask ANDed with its right shift by 11, then
        // with two masked left shifts by 7 and 15, then with its own right shift by 18.
        value ^= *(uint*)((byte*)engine + 4996) & value >> 11;
        value ^= (value & 4282013869u) << 7;
        value ^= (value & 4294958988u) << 15;
        return value >> 18 ^ value;
    }

    /// <summary>
    /// Regenerates words 0-623 from the second half and resets the read index to 0. Each new word
    /// takes the top bit of one word and the low 31 bits of the next, shifts right by one, XORs a
    /// fixed constant when odd, and XORs the word 397 places further on. Words 0-226 use old words
    /// 624+i and 1021+i; words 227-622 use new words 0-395; word 623 pairs old word 1247 with new
    /// word 0.
    /// </summary>
    internal static unsafe void GenerateEngineBlockA(std.tr1.MersenneTwisterEngine* engine)
    {
        byte* current = (byte*)engine + 2500;
        uint remaining = 227u;
        do
        {
            byte* next = current + 4;
            uint mixed = (uint)((*(int*)next ^ *(int*)current) & int.MaxValue ^ *(int*)current);
            int magic = ((mixed & 1u) == 0u) ? 0 : -1727483681;
            *(int*)(current - 2496) = *(int*)(current + 1588) ^ (int)(mixed >> 1) ^ magic;
            current = next;
            remaining--;
        }
        while (remaining > 0u);

        current = (byte*)engine + 3408;
        remaining = 396u;
        do
        {
            byte* next = current + 4;
            uint mixed = (uint)((*(int*)current ^ *(int*)next) & int.MaxValue ^ *(int*)current);
            int magic = ((mixed & 1u) == 0u) ? 0 : -1727483681;
            *(int*)(current - 2496) = *(int*)(current - 3404) ^ (int)(mixed >> 1) ^ magic;
            current = next;
            remaining--;
        }
        while (remaining > 0u);

        uint last = (uint)((*(int*)((byte*)engine + 4992) ^ *(int*)((byte*)engine + 4)) & int.MaxValue ^ *(int*)((byte*)engine + 4992));
        int lastMagic = ((last & 1u) == 0u) ? 0 : -1727483681;
        *(int*)((byte*)engine + 2496) = *(int*)((byte*)engine + 1588) ^ (int)(last >> 1) ^ lastMagic;
        *(int*)engine = 0;
    }

    /// <summary>
    /// Fills words 624-1247, six per pass over 104 passes. New word 624+i takes the top bit of word
    /// i and the low 31 bits of word i+1, shifts right by one, XORs a fixed constant when odd, and
    /// XORs word 397+i. From i = 227 on, that last word was already written in this call. The read
    /// index stays at 624.
    /// </summary>
    internal static unsafe void GenerateEngineBlockB(std.tr1.MersenneTwisterEngine* engine)
    {
        byte* current = (byte*)engine + 1592;
        uint remaining = 104u;
        do
        {
            uint word1 = *(uint*)(current - 1584);
            uint mixed = (*(uint*)(current - 1588) ^ word1) & 2147483647u ^ *(uint*)(current - 1588);
            int magic = ((mixed & 1u) == 0u) ? 0 : -1727483681;
            *(int*)(current + 908) = (int)(mixed >> 1) ^ *(int*)current ^ magic;

            uint word2 = *(uint*)(current - 1580);
            mixed = (word2 ^ word1) & 2147483647u ^ word1;
            magic = ((mixed & 1u) == 0u) ? 0 : -1727483681;
            *(int*)(current + 912) = *(int*)(current + 4) ^ (int)(mixed >> 1) ^ magic;

            uint word3 = *(uint*)(current - 1576);
            mixed = (word3 ^ word2) & 2147483647u ^ word2;
            magic = ((mixed & 1u) == 0u) ? 0 : -1727483681;
            *(int*)(current + 916) = *(int*)(current + 8) ^ (int)(mixed >> 1) ^ magic;

            uint word4 = *(uint*)(current - 1572);
            mixed = (word4 ^ word3) & 2147483647u ^ word3;
            magic = ((mixed & 1u) == 0u) ? 0 : -1727483681;
            *(int*)(current + 920) = *(int*)(current + 12) ^ (int)(mixed >> 1) ^ magic;

            uint word5 = *(uint*)(current - 1568);
            mixed = (word5 ^ word4) & 2147483647u ^ word4;
            magic = ((mixed & 1u) == 0u) ? 0 : -1727483681;
            *(int*)(current + 924) = *(int*)(current + 16) ^ (int)(mixed >> 1) ^ magic;

            mixed = (*(uint*)(current - 1564) ^ word5) & 2147483647u ^ word5;
            magic = ((mixed & 1u) == 0u) ? 0 : -1727483681;
            *(int*)(current + 928) = *(int*)(current + 20) ^ (int)(mixed >> 1) ^ magic;

            current += 24;
            remaining--;
        }
        while (remaining > 0u);
    }

    /// <summary>
    /// Polar method: two engine words scaled into [-1, 1) are redrawn until their squared radius r²
    /// is below 1. The factor sqrt(-2 ln r² / r²) turns them into two standard normal values. One
    /// is returned now; the other is cached at byte 24 with the flag at byte 16 set, so the next
    /// call returns it without using the engine. The result is sigma·value + mean.
    /// </summary>
    internal static unsafe double NextGaussian(std.tr1.NormalDistribution* self, std.tr1.MersenneTwisterEngine* _Eng)
    {
        double value;
        if (*(byte*)((nint)self + 16) != 0)
        {
            value = *(double*)((nint)self + 24);
            *(sbyte*)((nint)self + 16) = 0;
        }
        else
        {
            // range is 4294967295 + 1 = 2^32, so a word w maps to w/2^32·2 - 1: w = 0 gives -1 and
            // w = 2^31 gives 0.
            double range = 4.29496729500000012E+09 - 0.0 + 1.0;
            double radiusSquared, factor, second, first;

            do
            {
                first = NextEngineValue(_Eng) / range * 2.0 - 1.0;
                second = NextEngineValue(_Eng) / range * 2.0 - 1.0;
                radiusSquared = second * second + first * first;
            } while (!(radiusSquared < 1.0));
            factor = Math.Sqrt(Math.Log(radiusSquared) * -2.0 / radiusSquared);
            *(double*)((nint)self + 24) = factor * second;
            *(sbyte*)((nint)self + 16) = 1;
            value = factor * first;
        }

        return *(double*)((nint)self + 8) * value + *(double*)self;
    }
}
