/*
 * Lets native structures hold and release managed objects, free and move native buffers, and
 * answer start-up questions for the module. Each managed type used from native code gets a group
 * of four functions over one eight-byte slot at the start of a native structure. One stores a new
 * empty GCHandle there, one sets its target, one reads the target back with a cast, and one frees
 * the handle and zeroes the slot. They must run in that order: allocate first, free last. The rest
 * forward casts, delete stored pointers, move pointer ownership, read start-up state and reset
 * counters.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Security;
using System.Threading;
using System.Globalization;
using BriteLor;


// Mimo sestavení (README): nativní běhové zázemí C++/CLI modulu (destruktory, gcroot, STL, start modulu).
// Potřebuje asi šedesát nativních typů hostitele a nic ho nevolá.
internal partial class Module1
{
    /// <summary>
    /// Reinterprets the block as the type fif expects and forwards to it; fde, fdw, fdx and fek do
    /// the same with fih or fhy.
    /// </summary>
    internal static unsafe void fdb(NativeBlockNovember* a)
    {
        fif((std.tj*)a);
    }

    internal static unsafe void fde(NativeBlockOscar* a)
    {
        fih((std.tn*)a);
    }

    internal static unsafe void fdw(WrappedDataTableImporter* a)
    {
        fih((std.tn*)a);
    }

    internal static unsafe void fdx(WrappedDataTableExporter* a)
    {
        fif((std.tj*)a);
    }

    internal static unsafe void fek(LegendItem* a)
    {
        fhy((std.ms*)a);
    }

    /// <summary>
    /// Stores a new Normal GCHandle with no target as a 64-bit value in the first eight bytes at a,
    /// and returns a so the call can be chained. A Normal handle keeps any target it is later given
    /// from being collected until the handle is freed.
    /// </summary>
    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal unsafe static tb* fgg(tb* a)
    {
        *(long*)a = (long)GCHandle.ToIntPtr(GCHandle.Alloc(null));
        return a;
    }

    /// <summary>
    /// Frees the handle and writes zero so the slot no longer names a released handle; a later set
    /// or get on this slot converts IntPtr.Zero to GCHandle, which throws
    /// InvalidOperationException.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void fgh(tb* a)
    {
        ((GCHandle)new IntPtr(*(long*)a)).Free();
        *(long*)a = 0L;
    }

    /// <summary>
    /// Replaces the target of the existing handle without allocating a new one, so fgg must already
    /// have run on this slot.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static tb* fgi(tb* a, ProgressBars t)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(long*)a);
        handle.Target = t;
        return a;
    }

    /// <summary>
    /// Returns the current target cast to ProgressBars; a slot whose handle has no target yet
    /// yields null, and a target of another type fails the cast.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static ProgressBars fgj(tb* a)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(long*)a);
        return (ProgressBars)handle.Target;
    }

    /// <summary>
    /// Same allocate, free, set and get sequence as the ProgressBars group, here for
    /// SQLiteConnecter; the following groups repeat it for FormLogger, XlsWriterNet, Geminiclient,
    /// DataColumn, DataRow and DataTable, each over its own slot type.
    /// </summary>
    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal unsafe static tc* fgk(tc* a)
    {
        *(long*)a = (long)GCHandle.ToIntPtr(GCHandle.Alloc(null));
        return a;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void fgl(tc* a)
    {
        ((GCHandle)new IntPtr(*(long*)a)).Free();
        *(long*)a = 0L;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static tc* fgm(tc* a, SQLiteConnecter t)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(long*)a);
        handle.Target = t;
        return a;
    }

    [SecuritySafeCritical]
    internal unsafe static SQLiteConnecter fgn(tc* a)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(long*)a);
        return (SQLiteConnecter)handle.Target;
    }

    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal unsafe static td* fgo(td* a)
    {
        *(long*)a = (long)GCHandle.ToIntPtr(GCHandle.Alloc(null));
        return a;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void fgp(td* a)
    {
        ((GCHandle)new IntPtr(*(long*)a)).Free();
        *(long*)a = 0L;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static td* fgq(td* a, FormLogger t)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(long*)a);
        handle.Target = t;
        return a;
    }

    [SecuritySafeCritical]
    internal unsafe static FormLogger fgr(td* a)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(long*)a);
        return (FormLogger)handle.Target;
    }

    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal unsafe static te* fgs(te* a)
    {
        *(long*)a = (long)GCHandle.ToIntPtr(GCHandle.Alloc(null));
        return a;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void fgt(te* a)
    {
        ((GCHandle)new IntPtr(*(long*)a)).Free();
        *(long*)a = 0L;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static te* fgu(te* a, XlsWriterNet t)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(long*)a);
        handle.Target = t;
        return a;
    }

    [SecuritySafeCritical]
    internal unsafe static XlsWriterNet fgv(te* a)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(long*)a);
        return (XlsWriterNet)handle.Target;
    }

    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal unsafe static tf* fgw(tf* a)
    {
        *(long*)a = (long)GCHandle.ToIntPtr(GCHandle.Alloc(null));
        return a;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void fgx(tf* a)
    {
        ((GCHandle)new IntPtr(*(long*)a)).Free();
        *(long*)a = 0L;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static tf* fgy(tf* a, Geminiclient t)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(long*)a);
        handle.Target = t;
        return a;
    }

    [SecuritySafeCritical]
    internal unsafe static Geminiclient fgz(tf* a)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(long*)a);
        return (Geminiclient)handle.Target;
    }

    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal unsafe static tg* fhb(tg* a)
    {
        *(long*)a = (long)GCHandle.ToIntPtr(GCHandle.Alloc(null));
        return a;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void fhc(tg* a)
    {
        ((GCHandle)new IntPtr(*(long*)a)).Free();
        *(long*)a = 0L;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static tg* fhd(tg* a, DataColumn t)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(long*)a);
        handle.Target = t;
        return a;
    }

    [SecuritySafeCritical]
    internal unsafe static DataColumn fhe(tg* a)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(long*)a);
        return (DataColumn)handle.Target;
    }

    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal unsafe static th* fhf(th* a)
    {
        *(long*)a = (long)GCHandle.ToIntPtr(GCHandle.Alloc(null));
        return a;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void fhg(th* a)
    {
        ((GCHandle)new IntPtr(*(long*)a)).Free();
        *(long*)a = 0L;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static th* fhh(th* a, DataRow t)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(long*)a);
        handle.Target = t;
        return a;
    }

    [SecuritySafeCritical]
    internal unsafe static DataRow fhi(th* a)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(long*)a);
        return (DataRow)handle.Target;
    }

    /// <summary>
    /// Deletes the pointer held in the first eight bytes at a and does nothing when that pointer is
    /// null; the slot itself keeps its old value.
    /// </summary>
    internal unsafe static void fhj(std.tl* a)
    {
        void* ptr = *(void**)a;
        if (ptr != null)
        {
            delete(ptr);
        }
    }

    /// <summary>
    /// Passes a and the stored pointer to fjf only when the pointer is non-null; fhl and flx follow
    /// the same rule.
    /// </summary>
    internal unsafe static void fhk(std.tp* a)
    {
        void* ptr = *(void**)a;
        if (ptr != null)
        {
            fjf((sr*)a, ptr);
        }
    }

    internal unsafe static void fhl(std.tr* a)
    {
        void* ptr = *(void**)a;
        if (ptr != null)
        {
            fjf((sr*)a, ptr);
        }
    }

    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal unsafe static ts* fhm(ts* a)
    {
        *(long*)a = (long)GCHandle.ToIntPtr(GCHandle.Alloc(null));
        return a;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void fhn(ts* a)
    {
        ((GCHandle)new IntPtr(*(long*)a)).Free();
        *(long*)a = 0L;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static ts* fho(ts* a, DataTable t)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(long*)a);
        handle.Target = t;
        return a;
    }

    [SecuritySafeCritical]
    internal unsafe static DataTable fhp(ts* a)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(long*)a);
        return (DataTable)handle.Target;
    }

    /// <summary>
    /// Reads the same slot as fhp and casts its target to DataTable in the same way.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static DataTable fhq(ts* a)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(long*)a);
        return (DataTable)handle.Target;
    }

    /// <summary>
    /// Has an empty body, so calling it leaves the structure as it was; fie, fig and fii are the
    /// same.
    /// </summary>
    internal unsafe static void fhw(std.tw* a)
    {
    }

    internal unsafe static void fie(std.ty* a)
    {
    }

    internal unsafe static void fig(std.tz* a)
    {
    }

    internal unsafe static void fii(std.ua* a)
    {
    }

    /// <summary>
    /// Orders two ints by strict less-than, so equal values compare false both ways, as ordered
    /// containers require.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool fin(std.ue* a, int* _Left, int* _Right)
    {
        return *_Left < *_Right;
    }

    /// <summary>
    /// Two positions are equal when their first eight bytes, read as 64-bit values, match; fiv does
    /// the same for the other position type.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool fit(std.ss* a, std.ss* _Right)
    {
        return *(long*)a == *(long*)_Right;
    }

    /// <summary>
    /// Reads the first eight bytes at a as a node pointer; fiw does the same for the other node
    /// type.
    /// </summary>
    internal unsafe static std.uc._Node* fiu(std.ul* a)
    {
        return (std.uc._Node*)*(long*)a;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool fiv(std.st* a, std.st* _Right)
    {
        return *(long*)a == *(long*)_Right;
    }

    internal unsafe static std.ug._Node* fiw(std.un* a)
    {
        return (std.ug._Node*)*(long*)a;
    }

    /// <summary>
    /// Releases the whole buffer with one delete whatever count holds; fjb, fjd, fje, fjl, fjr and
    /// fob do the same for their element types.
    /// </summary>
    internal unsafe static void fix(std.jq* a, byte* _Ptr, ulong count)
    {
        delete((void*)_Ptr);
    }

    internal unsafe static void fjb(std.uo* a, OGRFieldType* _Ptr, ulong count)
    {
        delete((void*)_Ptr);
    }

    internal unsafe static void fjd(std.up* a, std.tm* _Ptr, ulong count)
    {
        delete((void*)_Ptr);
    }

    internal unsafe static void fje(std.uq* a, std.tq* _Ptr, ulong count)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Treats the node's own address as the address of its first pointer field; fjo does the same
    /// for the other node type.
    /// </summary>
    internal unsafe static std.uc._Node** fji(std.uc._Node* _Pnode)
    {
        return (std.uc._Node**)_Pnode;
    }

    internal unsafe static void fjl(std.ut* a, std.uc._Node* _Ptr, ulong count)
    {
        delete((void*)_Ptr);
    }

    internal unsafe static std.ug._Node** fjo(std.ug._Node* _Pnode)
    {
        return (std.ug._Node**)_Pnode;
    }

    internal unsafe static void fjr(std.uu* a, std.ug._Node* _Ptr, ulong count)
    {
        delete((void*)_Ptr);
    }

    internal unsafe static int* fkd(std.uj* _Val)
    {
        return (int*)_Val;
    }

    internal unsafe static std.ce* fkf(std.tv* _Val)
    {
        return (std.ce*)_Val;
    }

    /// <summary>
    /// Runs fld on the same memory and returns a for chaining; fks, fkt and fku pair with fle, flf
    /// and flg in the same way.
    /// </summary>
    internal unsafe static std.ss* fkr(std.ss* a)
    {
        fld((std.ul*)a);
        return a;
    }

    internal unsafe static std.ss* fks(std.ss* a)
    {
        fle((std.ul*)a);
        return a;
    }

    internal unsafe static std.st* fkt(std.st* a)
    {
        flf((std.un*)a);
        return a;
    }

    internal unsafe static std.st* fku(std.st* a)
    {
        flg((std.un*)a);
        return a;
    }

    /// <summary>
    /// Supplies a default forward_iterator_tag so that fma is called with the forward-iterator
    /// argument.
    /// </summary>
    internal unsafe static void fls(std.ir* a, std.gn _Where, byte* _First, byte* _Last)
    {
        std.forward_iterator_tag forward_iterator_tag = default(std.forward_iterator_tag);
        fma(a, _Where, _First, _Last, forward_iterator_tag);
    }

    internal unsafe static void flu(std.uw* _Alval, std.tv* _Pdest, std.tv* _Src)
    {
        flz(_Alval, _Pdest, _Src);
    }

    internal unsafe static void flw(std.up* _Alval, std.tm* _Pdest)
    {
        void* ptr = *(void**)_Pdest;
        if (ptr != null)
        {
            delete(ptr);
        }
    }

    internal unsafe static void flx(std.uq* _Alval, std.tq* _Pdest)
    {
        void* ptr = *(void**)_Pdest;
        if (ptr != null)
        {
            fjf((sr*)_Pdest, ptr);
        }
    }

    /// <summary>
    /// When both ranges are non-empty, calls fml and returns _First moved by the length of the
    /// second range: with _First 100, _Mid 103 and _Last 110 the result is 110 - 103 + 100 = 107.
    /// When _First equals _Mid or _Mid equals _Last, fml is not called and _First is returned as
    /// passed.
    /// </summary>
    internal unsafe static byte* fmi(byte* _First, byte* _Mid, byte* _Last)
    {
        if (_First != _Mid && _Mid != _Last)
        {
            fml(_First, _Mid, _Last, 0L, 0L);
            _First = (byte*)((long)_Last - (long)_Mid + (long)_First);
        }
        return _First;
    }

    /// <summary>
    /// Moves the pointer from _Src into _Pdest and zeroes _Src, so the object is owned by _Pdest
    /// alone afterwards; a null _Pdest makes it return with nothing moved.
    /// </summary>
    internal unsafe static void fmj(std.up* _Alval, std.tm* _Pdest, std.tm* _Src)
    {
        std.tm* target = _Pdest;
        bool constructed = false;
        try
        {
            if (_Pdest == null)
            {
                constructed = true;
                return;
            }
            IWrappedDataTableImporter* ptr = *(IWrappedDataTableImporter**)_Src;
            *(long*)_Src = 0L;
            *(long*)_Pdest = (long)ptr;
            constructed = true;
        }
        finally
        {
            // constructed is set on both normal paths, so this delete runs only when an exception
            // leaves the move unfinished.
            if (!constructed)
            {
                delete((void*)target, (void*)_Pdest);
            }
        }
    }

    /// <summary>
    /// Same ownership move as fmj, for the exporter pointer slots.
    /// </summary>
    internal unsafe static void fmk(std.uq* _Alval, std.tq* _Pdest, std.tq* _Src)
    {
        std.tq* target = _Pdest;
        bool constructed = false;
        try
        {
            if (_Pdest == null)
            {
                constructed = true;
                return;
            }
            IWrappedDataTableExporter* ptr = *(IWrappedDataTableExporter**)_Src;
            *(long*)_Src = 0L;
            *(long*)_Pdest = (long)ptr;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)target, (void*)_Pdest);
            }
        }
    }

    /// <summary>
    /// Returns true exactly when CompareBytes on the string pointer held at str1 and psz2 gives a
    /// nonzero result; a null psz2 first leads to a dcm call with a fixed code.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool fms(TELLETIA.bk* str1, sbyte* psz2)
    {
        if (psz2 == null)
        {
            dcm(-2147467259);
        }
        int value;
        if (CompareBytes((byte*)*(long*)str1, (byte*)psz2) != 0)
        {
            value = 1;
        }
        else
        {
            value = 0;
        }
        return value != 0;
    }

    internal unsafe static void fmz(RusUstaveni* a)
    {
    }

    /// <summary>
    /// Returns the fixed file type PROFILE; fnh and fno likewise return URBO and IMG.
    /// </summary>
    internal unsafe static eFILETYPE fna(RusUstaveni* a)
    {
        return eFILETYPE.PROFILE;
    }

    internal unsafe static eFILETYPE fnh(TfwUstaveni* a)
    {
        return eFILETYPE.URBO;
    }

    internal unsafe static eFILETYPE fno(TifUstaveni* a)
    {
        return eFILETYPE.IMG;
    }

    internal unsafe static void fob(std.vh* a, IUstaveni** _Ptr, ulong count)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Returns true when __native_dllmain_reason is 4294967295 (uint.MaxValue), or when
    /// __native_vcclrit_reason is anything other than that value; otherwise it returns false only
    /// for a dllmain reason of 0 or 1. Example: dllmain 1 with vcclrit 4294967295 gives false,
    /// while dllmain 2 with the same vcclrit gives true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool fol()
    {
        int value;
        if (Module1.__native_dllmain_reason == 4294967295u)
        {
            value = 0;
        }
        else
        {
            value = 1;
        }
        if (value == 0)
        {
            return true;
        }
        int value2;
        if (Module1.__native_vcclrit_reason == 4294967295u)
        {
            value2 = 0;
        }
        else
        {
            value2 = 1;
        }
        if (value2 != 0)
        {
            return true;
        }
        if (Module1.__native_dllmain_reason == 1u || Module1.__native_dllmain_reason == 0u)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Always throws and never returns; the exception keeps both the first failure and the nested
    /// one.
    /// </summary>
    internal static void fom(Exception innerException, Exception nestedException)
    {
        throw new g.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }

    /// <summary>
    /// Always throws a ModuleLoadException carrying errorMessage; the overload below also keeps the
    /// inner exception.
    /// </summary>
    internal static void fon(string errorMessage)
    {
        throw new g.ModuleLoadException(errorMessage);
    }

    internal static void fon(string errorMessage, Exception innerException)
    {
        throw new g.ModuleLoadException(errorMessage, innerException);
    }

    /// <summary>
    /// Adds handler to the list kept by the module uninitializer.
    /// </summary>
    internal static void foo(EventHandler handler)
    {
        g.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

    /// <summary>
    /// Returns 0 whatever cookie holds.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static int fot(void* cookie)
    {
        GC.KeepAlive(int.MaxValue);
        return 0;
    }

    /// <summary>
    /// Returns true when fou() holds and cwr is false, or when fov() holds, cwu is false and
    /// __native_startup_state is 0. Because of short-circuiting, fov is evaluated only when the
    /// first of these tests fails.
    /// </summary>
    [SecuritySafeCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool fow()
    {
        int value;
        if ((!fou() || cwr) && (!fov() || cwu || __native_startup_state != 0))
        {
            value = 0;
        }
        else
        {
            value = 1;
        }
        return value != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool fox()
    {
        return cwt;
    }

    /// <summary>
    /// Each of these reset functions puts one counter, flag or progress state back to its starting
    /// value and changes nothing else.
    /// </summary>
    internal static void foz()
    {
        CounterB = 0;
    }

    internal static void fpa()
    {
        CounterA = 0;
    }

    internal static void fpb()
    {
        ProgressFlag = false;
    }

    internal static void fpc()
    {
        ProgressStateA = g.Progress.State.Initial;
    }

    internal static void fpd()
    {
        ProgressStateC = g.Progress.State.Initial;
    }

    internal static void fpe()
    {
        ProgressStateD = g.Progress.State.Initial;
    }

    internal static void fpf()
    {
        ProgressStateB = g.Progress.State.Initial;
    }
}
