/*
 * These static entry points are called from native code. Most of them turn incoming
 * null-terminated sbyte* strings into managed strings and then open a WinForms dialog, call a
 * file, SQLite or spreadsheet helper, or hand paths to PythonRunner. Most helpers catch exceptions
 * and show the message (usually with its stack trace) in a MessageBox, returning a neutral value
 * instead of throwing. The spreadsheet and file-copy helpers set the thread culture to en-US
 * around their work and restore the saved culture on both the success and error paths. The methods
 * share no state, so they can be called in any order.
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

internal partial class Module1
{
    /// <summary>
    /// Maps an OGR field type to a .NET type: Integer to Int32, Real to Double, String to String,
    /// Binary to Byte[] and DateTime to DateTime. Every other field type yields null, so callers
    /// must handle a null type.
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
        // The negated test makes DateTime the last mapped case, and every type not listed above
        // returns null here.
        if (type != OGRFieldType.OFTDateTime)
        {
            return null;
        }
        return Type.GetType("System.DateTime");
    }

    internal static unsafe UnmanagedCallToManaged.MessageBox4optResult fdy(sbyte* text)
    {
        return MessageBox4opt.Show(new string(text));
    }

    internal static void fdz()
    {
        new AboutEroze().ShowDialog();
    }

    /// <summary>
    /// Shows the tolerance dialog modally and returns the form's toler field as it stands after
    /// closing. The DialogResult is not checked, so the caller gets whatever value the form left in
    /// toler.
    /// </summary>
    internal static double fea(double toler, double user_toler)
    {
        FormUnionToler formUnionToler = new FormUnionToler(toler, user_toler);
        formUnionToler.ShowDialog();
        return formUnionToler.toler;
    }

    internal static void fei()
    {
    }

    /// <summary>
    /// Returns url when the download succeeds. Returns "" when url is empty, after telling the user
    /// that no cadastral territory was found under the point, or when DownloadKu reports failure.
    /// The progress window is shown before the check and is closed on both returning paths.
    /// </summary>
    internal static unsafe string feq(string url, sbyte* dirpath, sbyte* kuname)
    {
        string directory = "";
        DownloadKUFromCUZK downloadKUFromCUZK = new DownloadKUFromCUZK((FormatTypes)1, url);
        string territoryName = new string(kuname);
        Pending pending = new Pending("Stahuji data - katastrální území: " + territoryName);
        pending.Show();
        // An empty url means the lookup found no territory, and the progress window is closed
        // before the message box is shown.
        if (url == "")
        {
            pending.Close();
            MessageBox.Show("Nebylo nalezeno katastrální uzemí pod zadaným bodem.");
            return "";
        }
        directory = new string(dirpath);
        // DownloadKu returning an empty string counts as failure, and that failure reaches the
        // caller as a cleared url.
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

    /// <summary>
    /// Passes the flag to the dialog together with the three option labels and returns the dialog's
    /// choice field as read after ShowDialog. What each number means is set by ChoiceOneOrTwo.
    /// </summary>
    internal static int fez([MarshalAs(UnmanagedType.U1)] bool polygonem)
    {
        string information = "Jakým způsobem vybrat katastrálním území,\nbodem do výkresu nebo výběrem podle názvu KU?\n(Pokud je v půdorysu vybrán polygon, lze poté stáhnout všechna katastrální území ležící pod ním)";
        ChoiceOneOrTwo choiceOneOrTwo = new ChoiceOneOrTwo("Bodem", "Výběrem KU", "Vybraným polygonem", information, polygonem, "");
        choiceOneOrTwo.ShowDialog();
        return choiceOneOrTwo.choice;
    }

    internal static unsafe void ffa(sbyte* inputFile, sbyte* tableName, sbyte* columnName)
    {
        string fileName = new string(inputFile);
        string table = new string(tableName);
        string column = new string(columnName);
        SQLiteTools.SetColumnForName(fileName, table, column);
    }

    /// <summary>
    /// firstFill has to be set before ShowDialog so the form can use it while it is open. Always
    /// returns 0, even when an exception was caught and shown.
    /// </summary>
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
        return 0;
    }

    /// <summary>
    /// Same pattern as ffd: the name is prefilled before the modal dialog opens and the return is
    /// always 0.
    /// </summary>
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
        return 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ffj()
    {
        // Any exception becomes false, so the native caller sees it the same way as a plain
        // failure.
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

    /// <summary>
    /// Copies the new file to the old path only when the old path does not exist yet. An existing
    /// file is left untouched and the method still returns true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ffm(sbyte* FileNameNew, sbyte* FileNameOld)
    {
        CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
        try
        {
            // en-US is set for the file work and switched back afterwards, after an error too.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            string newFile = new string(FileNameNew);
            string oldFile = new string(FileNameOld);
            if (!System.IO.File.Exists(oldFile))
            {
                // Overwrite is false, so if the target appears between the Exists check and the
                // copy, Copy throws and the catch returns false.
                System.IO.File.Copy(newFile, oldFile, false);
            }
            Thread.CurrentThread.CurrentCulture = currentCulture;
            return true;
        }
        catch (Exception ex)
        {
            Thread.CurrentThread.CurrentCulture = currentCulture;
            MessageBox.Show(ex.Message + "\n\n" + ex.StackTrace);
            return false;
        }
    }

    /// <summary>
    /// Errors are only shown to the user, and the caller gets no result.
    /// </summary>
    internal static unsafe void ffn(sbyte* xlsName)
    {
        CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
        try
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            XlsTools.OpenXls(new string(xlsName));
            Thread.CurrentThread.CurrentCulture = currentCulture;
        }
        catch (Exception ex)
        {
            Thread.CurrentThread.CurrentCulture = currentCulture;
            MessageBox.Show(ex.Message + "\n\n" + ex.StackTrace);
        }
    }

    /// <summary>
    /// There is no try block here, unlike the neighbouring helpers, so an exception from OpenCheck
    /// propagates to the caller.
    /// </summary>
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
        CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
        try
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            string xlsName2 = new string(xlsName);
            string newSheet2 = new string(newSheet);
            string templateSheet2 = new string(templateSheet);
            XlsTools.AddSheet(xlsName2, newSheet2, templateSheet2);
            Thread.CurrentThread.CurrentCulture = currentCulture;
        }
        catch (Exception ex)
        {
            Thread.CurrentThread.CurrentCulture = currentCulture;
            MessageBox.Show(ex.Message + "\n\n" + ex.StackTrace);
        }
    }

    /// <summary>
    /// Returns false as soon as any character is in Path.GetInvalidFileNameChars, and true
    /// otherwise, including for an empty string. For example, "a/b" fails on '/' while "a_b"
    /// passes.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ffr(sbyte* str)
    {
        string text = new string(str);
        char[] invalidFileNameChars = System.IO.Path.GetInvalidFileNameChars();
        char[] chars = text.ToCharArray();
        int index = 0;
        int length = chars.Length;
        // The guarded do-while pairs act as nested for loops, and the guards skip the work for
        // empty input.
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

    /// <summary>
    /// Copies the .grb, .gri and .dmi files from the source base name to the target base name. The
    /// target's extension is removed first, so "C:\d\povodi.tif" becomes "C:\d\povodi" before
    /// ".grb" is appended. The source name gets the extensions appended as given.
    /// </summary>
    internal static unsafe void ffv(std.ce* name, std.ce* destName)
    {
        try
        {
            string sourceName = new string(dbp(name));
            string targetName = new string(dbp(destName));
            targetName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(targetName), System.IO.Path.GetFileNameWithoutExtension(targetName));
            // The user is asked only when the target .grb exists, and any answer but Yes,
            // including Cancel, returns without copying. The .gri and .dmi files are not checked.
            if (System.IO.File.Exists(targetName + ".grb") && MessageBox.Show("Rastr povodí už existuje, přepsat?", "", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            // Overwrite is true, since the user has already agreed to replace the files or none
            // existed. Errors show only the message, without the stack trace.
            System.IO.File.Copy(sourceName + ".grb", targetName + ".grb", true);
            System.IO.File.Copy(sourceName + ".gri", targetName + ".gri", true);
            System.IO.File.Copy(sourceName + ".dmi", targetName + ".dmi", true);
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
        }
    }

    /// <summary>
    /// The three strings go to PythonRunner unchanged, and nothing here catches its exceptions.
    /// </summary>
    internal static unsafe void fga(sbyte* @in, sbyte* @out, sbyte* Nx)
    {
        PythonRunner.ExecuteWPS(new string(@in), new string(@out), new string(Nx));
    }

    /// <summary>
    /// Same as fga, but the third argument is passed as gdlbin to ExecuteWFS.
    /// </summary>
    internal static unsafe void fgb(sbyte* @in, sbyte* @out, sbyte* gdlbin)
    {
        PythonRunner.ExecuteWFS(new string(@in), new string(@out), new string(gdlbin));
    }

}
