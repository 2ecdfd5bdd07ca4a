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

internal partial class Module1
{
    /// <summary>
    /// Maps an OGR field type to the .NET column type. Any type not listed here, such as dates
    /// without time or list types, gives null, so callers must handle a missing column type.
    /// </summary>
    internal static Type fcq(OGRFieldType type)
    {
        if (type == OGRFieldType.OFTInteger)
        {
            return Type.GetType("System.Int32");
        }
        if (type == OGRFieldType.OFTReal)
        {
            return Type.GetType("System.Double");
        }
        if (type == OGRFieldType.OFTString)
        {
            return Type.GetType("System.String");
        }
        if (type == OGRFieldType.OFTBinary)
        {
            return Type.GetType("System.Byte[]");
        }
        if (type != OGRFieldType.OFTDateTime)
        {
            return null;
        }
        return Type.GetType("System.DateTime");
    }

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

    internal static unsafe UnmanagedCallToManaged.MessageBox4optResult fdy(sbyte* text)
    {
        return MessageBox4opt.Show(new string(text));
    }

    internal static void fdz()
    {
        new AboutEroze().ShowDialog();
    }

    internal static double fea(double toler, double user_toler)
    {
        FormUnionToler formUnionToler = new FormUnionToler(toler, user_toler);
        formUnionToler.ShowDialog();
        // Returns whatever the form holds after it closes, with no check of the dialog result.
        return formUnionToler.toler;
    }

    internal static void fei()
    {
    }

    internal static unsafe void fek(LegendItem* a)
    {
        fhy((std.ms*)a);
    }

    internal static unsafe string feq(string url, sbyte* dirpath, sbyte* kuname)
    {
        string directory = "";
        DownloadKUFromCUZK downloadKUFromCUZK = new DownloadKUFromCUZK((FormatTypes)1, url);
        string territoryName = new string(kuname);
        Pending pending = new Pending("Stahuji data - katastrální území: " + territoryName);
        pending.Show();
        // An empty URL means no territory lies under the chosen point. The pending window is
        // closed before the message so the message is not hidden behind it.
        if (url == "")
        {
            pending.Close();
            MessageBox.Show("Nebylo nalezeno katastrální uzemí pod zadaným bodem.");
            return "";
        }
        directory = new string(dirpath);
        // An empty result from DownloadKu marks failure. The caller then gets "" instead of the
        // URL.
        if (downloadKUFromCUZK.DownloadKu(directory) == "")
        {
            url = "";
        }
        pending.Close();
        return url;
    }

    internal static unsafe void feu(sbyte* tabtext, sbyte* delimiter)
    {
        string tableText = new string(tabtext);
        string delimiterText = new string(delimiter);
        FormGenerateLetter formGenerateLetter = new FormGenerateLetter();
        formGenerateLetter.SetTableText(tableText, delimiterText);
        formGenerateLetter.ShowDialog();
    }

    internal static unsafe void few(sbyte* path)
    {
        DownloadKUFromCUZK.DeleteFilesFromKatMapDir(new string(path));
    }

    internal static int fez([MarshalAs(UnmanagedType.U1)] bool polygonem)
    {
        string information = "Jakým způsobem vybrat katastrálním území,\nbodem do výkresu nebo výběrem podle názvu KU?\n(Pokud je v půdorysu vybrán polygon, lze poté stáhnout všechna katastrální území ležící pod ním)";
        ChoiceOneOrTwo choiceOneOrTwo = new ChoiceOneOrTwo("Bodem", "Výběrem KU", "Vybraným polygonem", information, polygonem, "");
        choiceOneOrTwo.ShowDialog();
        // The returned number is the button chosen in ChoiceOneOrTwo. The polygon option's
        // availability depends on polygonem.
        return choiceOneOrTwo.choice;
    }

    internal static unsafe void ffa(sbyte* inputFile, sbyte* tableName, sbyte* columnName)
    {
        string fileName = new string(inputFile);
        string table = new string(tableName);
        string column = new string(columnName);
        SQLiteTools.SetColumnForName(fileName, table, column);
    }

    internal static unsafe int ffd(sbyte* modelName)
    {
        try
        {
            string firstFill = new string(modelName);
            FormRovina formRovina = new FormRovina();
            formRovina.firstFill = firstFill;
            formRovina.ShowDialog();
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message + "\n\n" + ex.StackTrace);
        }
        // Always returns 0, whether the dialog ran or an exception was shown.
        return 0;
    }

    internal static unsafe int ffg(sbyte* modelName)
    {
        try
        {
            string firstFill = new string(modelName);
            FormFilterOutlier formFilterOutlier = new FormFilterOutlier();
            formFilterOutlier.firstFill = firstFill;
            formFilterOutlier.ShowDialog();
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message + "\n\n" + ex.StackTrace);
        }
        // Always returns 0, whether the dialog ran or an exception was shown.
        return 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ffj()
    {
        try
        {
            return Eroze.ShowImportShpDb();
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message + "\n\n" + ex.StackTrace);
            return false;
        }
    }

    internal static void ffl(int instalVer)
    {
        Verze.Verze.Down(instalVer);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ffm(sbyte* FileNameNew, sbyte* FileNameOld)
    {
        try
        {
            CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
            // en-US is set for the file work and switched back afterwards. The switch back happens
            // only when nothing throws.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            string newFile = new string(FileNameNew);
            string oldFile = new string(FileNameOld);
            // Copies only when the target is missing, so an existing file is never overwritten,
            // and the method returns true in both cases.
            if (!System.IO.File.Exists(oldFile))
            {
                System.IO.File.Copy(newFile, oldFile, false);
            }
            Thread.CurrentThread.CurrentCulture = currentCulture;
            return true;
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message + "\n\n" + ex.StackTrace);
            return false;
        }
    }

    internal static unsafe void ffn(sbyte* xlsName)
    {
        try
        {
            CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
            // Runs the spreadsheet call under en-US so number and date formats do not follow the
            // user's locale.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            XlsTools.OpenXls(new string(xlsName));
            Thread.CurrentThread.CurrentCulture = currentCulture;
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message + "\n\n" + ex.StackTrace);
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ffo(sbyte* xlsName)
    {
        CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
        Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
        bool result = XlsTools.OpenCheck(new string(xlsName));
        Thread.CurrentThread.CurrentCulture = currentCulture;
        return result;
    }

    internal static unsafe void ffp(sbyte* xlsName, sbyte* newSheet, sbyte* templateSheet)
    {
        try
        {
            CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
            // Runs the sheet copy under en-US, with the same culture switch and restore as the
            // other spreadsheet calls.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            string xlsName2 = new string(xlsName);
            string newSheet2 = new string(newSheet);
            string templateSheet2 = new string(templateSheet);
            XlsTools.AddSheet(xlsName2, newSheet2, templateSheet2);
            Thread.CurrentThread.CurrentCulture = currentCulture;
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message + "\n\n" + ex.StackTrace);
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ffr(sbyte* str)
    {
        string text = new string(str);
        // Returns false at the first character found in the invalid file-name set. An empty string
        // has nothing to reject and returns true.
        char[] invalidFileNameChars = System.IO.Path.GetInvalidFileNameChars();
        char[] chars = text.ToCharArray();
        int index = 0;
        int length = chars.Length;
        // The do-while loops need this length check, because otherwise an empty string would read
        // chars[0].
        if (0 < length)
        {
            int invalidCount = invalidFileNameChars.Length;
            do
            {
                int invalidIndex = 0;
                if (0 < invalidCount)
                {
                    char c = chars[index];
                    do
                    {
                        if (c == invalidFileNameChars[invalidIndex])
                        {
                            return false;
                        }
                        invalidIndex++;
                    }
                    while (invalidIndex < invalidCount);
                }
                index++;
            }
            while (index < length);
        }
        return true;
    }

    internal static unsafe void ffv(std.ce* name, std.ce* destName)
    {
        try
        {
            string sourceName = new string(dbp(name));
            string targetName = new string(dbp(destName));
            // Strips the extension so the three raster files share one base path, e.g.
            // "C:\w\basin.grb" becomes "C:\w\basin".
            targetName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(targetName), System.IO.Path.GetFileNameWithoutExtension(targetName));
            // Only the .grb file is checked for an existing copy. Both No and Cancel return
            // without copying anything.
            if (System.IO.File.Exists(targetName + ".grb") && MessageBox.Show("Rastr povodí už existuje, přepsat?", "", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            // The three files are copied in order, overwriting any that exist. If one copy throws,
            // the earlier ones stay in place and the error is only shown to the user.
            System.IO.File.Copy(sourceName + ".grb", targetName + ".grb", true);
            System.IO.File.Copy(sourceName + ".gri", targetName + ".gri", true);
            System.IO.File.Copy(sourceName + ".dmi", targetName + ".dmi", true);
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
        }
    }

    internal static unsafe void fga(sbyte* @in, sbyte* @out, sbyte* Nx)
    {
        PythonRunner.ExecuteWPS(new string(@in), new string(@out), new string(Nx));
    }

    internal static unsafe void fgb(sbyte* @in, sbyte* @out, sbyte* gdlbin)
    {
        PythonRunner.ExecuteWFS(new string(@in), new string(@out), new string(gdlbin));
    }

    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal unsafe static tb* fgg(tb* a)
    {
        *(long*)a = (long)GCHandle.ToIntPtr(GCHandle.Alloc(null));
        return a;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void fgh(tb* a)
    {
        ((GCHandle)new IntPtr(*(long*)a)).Free();
        *(long*)a = 0L;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static tb* fgi(tb* a, ProgressBars t)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(long*)a);
        // A normal handle keeps the ProgressBars object alive until fgh frees it.
        handle.Target = t;
        return a;
    }

    [SecuritySafeCritical]
    internal unsafe static ProgressBars fgj(tb* a)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(long*)a);
        // The cast returns null for an empty target and throws InvalidCastException if some other
        // type was stored.
        return (ProgressBars)handle.Target;
    }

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

    internal unsafe static void fhj(std.tl* a)
    {
        void* ptr = *(void**)a;
        // Deletes only when the stored pointer is non-null. The slot itself is not cleared here.
        if (ptr != null)
        {
            delete(ptr);
        }
    }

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

    [SecuritySafeCritical]
    internal unsafe static DataTable fhq(ts* a)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(long*)a);
        return (DataTable)handle.Target;
    }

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

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool fin(std.ue* a, int* _Left, int* _Right)
    {
        // Strict less-than, so equal values compare false, as an ordering predicate needs.
        return *_Left < *_Right;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool fit(std.ss* a, std.ss* _Right)
    {
        // Iterators are equal when their first 8 bytes, the node pointer, match.
        return *(long*)a == *(long*)_Right;
    }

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

    internal unsafe static std.ss* fkr(std.ss* a)
    {
        // Advances in place and returns the same iterator, so calls can be chained.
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
        // Frees the held pointer only when it is set. The slot keeps its old value afterwards.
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

    internal unsafe static byte* fmi(byte* _First, byte* _Mid, byte* _Last)
    {
        if (_First != _Mid && _Mid != _Last)
        {
            fml(_First, _Mid, _Last, 0L, 0L);
            // Returns where the old first element ends up after the rotation. For example,
            // First=100, Mid=104 and Last=110 give 106. When either range is empty nothing moves
            // and First is returned unchanged.
            _First = (byte*)((long)_Last - (long)_Mid + (long)_First);
        }
        return _First;
    }

    internal unsafe static void fmj(std.up* _Alval, std.tm* _Pdest, std.tm* _Src)
    {
        std.tm* target = _Pdest;
        bool constructed = false;
        try
        {
            // A null destination counts as constructed, so the finally block never tries to delete
            // it.
            if (_Pdest == null)
            {
                constructed = true;
                return;
            }
            // Moves ownership. The source slot is zeroed before the pointer is written to the
            // destination, so only one slot ever holds it.
            IWrappedDataTableImporter* ptr = *(IWrappedDataTableImporter**)_Src;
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

    internal unsafe static void fmk(std.uq* _Alval, std.tq* _Pdest, std.tq* _Src)
    {
        std.tq* target = _Pdest;
        bool constructed = false;
        try
        {
            // A null destination is treated as already constructed, so the cleanup in the finally
            // block is skipped.
            if (_Pdest == null)
            {
                constructed = true;
                return;
            }
            // Same move as in fmj: the source gives up the exporter pointer and the destination
            // takes it.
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

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool fms(TELLETIA.bk* str1, sbyte* psz2)
    {
        // A null second string goes to dcm before any comparison is made.
        if (psz2 == null)
        {
            dcm(-2147467259);
        }
        int value;
        // The result is true when the bytes differ, so this answers "not equal" rather than
        // "equal".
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

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool fol()
    {
        int value;
        // 4294967295u is uint.MaxValue. When the DLL-main reason still holds it, this returns true
        // at once.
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
        // A vcclrit reason other than uint.MaxValue also returns true.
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
        // Only a DLL-main reason of 0 or 1 gives false.
        if (Module1.__native_dllmain_reason == 1u || Module1.__native_dllmain_reason == 0u)
        {
            return false;
        }
        return true;
    }

    internal static void fom(Exception innerException, Exception nestedException)
    {
        throw new g.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }

    internal static void fon(string errorMessage)
    {
        throw new g.ModuleLoadException(errorMessage);
    }

    internal static void fon(string errorMessage, Exception innerException)
    {
        throw new g.ModuleLoadException(errorMessage, innerException);
    }

    internal static void foo(EventHandler handler)
    {
        g.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

    [SecuritySafeCritical]
    internal unsafe static int fot(void* cookie)
    {
        // Always returns 0. The cookie is not read.
        GC.KeepAlive(int.MaxValue);
        return 0;
    }

    [SecuritySafeCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool fow()
    {
        int value;
        // Yields false only when both checks fail. The first fails if fou() is false or cwr is
        // set. The second fails if fov() is false, cwu is set or the startup state is nonzero.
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
