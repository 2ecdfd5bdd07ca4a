// Náhrada (stand-in) dat CAD hostitele pro Transformaci bodů: seznam identických bodů tak, jak ho
// hostitel předával ukazatelem (std::vector<std::vector<double>>, prvek x, y, x', y'), a paměť
// běhového prostředí C++ (operator new/delete, malloc/calloc/free). Prvek seznamu má dva ukazatele
// (začátek, konec) a 16 B, jak počítá FormIdenticke.PointCount.
using System;
using System.Runtime.InteropServices;

/// <summary>Seznam identických bodů hostitele: začátek a konec pole prvků PointArray.</summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct PointList { public PointArray* begin, end; }

/// <summary>Jeden prvek seznamu: vektor souřadnic (začátek, konec), 16 B.</summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
public unsafe struct PointArray { public double* begin, end; }

namespace std
{
    /// <summary>std::vector&lt;double&gt; se stejným rozložením jako PointArray.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    public unsafe struct DoubleVector { public double* begin, end; }
}

internal unsafe partial class Module1
{
    /// <summary>operator new</summary>
    internal static void* @new(uint size) { return (void*)Marshal.AllocHGlobal((int)size); }
    /// <summary>operator delete</summary>
    internal static void ceg(void* p) { free(p); }
    internal static void* malloc(uint size) { return @new(size); }
    internal static void* calloc(uint count, uint size)
    {
        byte* p = (byte*)@new(count * size);
        for (uint i = 0; i < count * size; i++) p[i] = 0;
        return p;
    }
    internal static void free(void* p) { if (p != null) Marshal.FreeHGlobal((IntPtr)p); }

    /// <summary>Prvek i seznamu (operator[]).</summary>
    internal static PointArray* bwm(PointList* list, int i) { return list->begin + i; }

    /// <summary>Změna délky vektoru na n (resize), nové prvky mají hodnotu v.</summary>
    internal static void bwr(std.DoubleVector* vec, uint n, double v)
    {
        uint old = (uint)(vec->end - vec->begin);
        double* nove = (double*)malloc(n * sizeof(double));
        for (uint i = 0; i < n; i++) nove[i] = i < old ? vec->begin[i] : v;
        free(vec->begin);
        vec->begin = nove;
        vec->end = nove + n;
    }
}
