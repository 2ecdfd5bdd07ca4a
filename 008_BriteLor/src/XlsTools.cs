/*
 * Helpers for Excel workbooks built on EPPlus's ExcelPackage. XlsTools opens a file in the
 * system's default application and replaces a sheet with a copy of a template. It also checks
 * whether a workbook can be written by loading and saving it, and offers a retry while the file is
 * locked. XlsWriterNet keeps one package and sheet open across many Write calls. Nothing reaches
 * the file until Close recalculates the formulas, saves, and disposes the package.
 */
using System;
using OfficeOpenXml;
using System.Windows.Forms;
using System.Diagnostics;
using CyraDex.Lib;
using System.IO;

namespace BriteLor
{
    public static class XlsTools
    {
        public static void OpenXls(string xlsName)
        {
            try
            {
                // On non-Windows platforms the file is handed to xdg-open with its path quoted. On
                // Windows the path itself is started, relying on the file-type association.
                if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                    Process.Start("xdg-open", "\"" + xlsName + "\"");
                else
                    Process.Start(xlsName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }
        public static void AddSheet(string xlsName, string newSheet, string templateSheet)
        {
            try
            {
                FileInfo newFile = new FileInfo(xlsName);
                using (ExcelPackage pck = new ExcelPackage(newFile))
                {
                    // Removes an existing sheet with the target name so that the copy below does
                    // not clash. The break leaves the foreach immediately after changing the
                    // collection it is iterating.
                    foreach (ExcelWorksheet workSheet in pck.Workbook.Worksheets) // delete sheet with the same name
                    {
                        if (workSheet.Name == newSheet)
                        {
                            pck.Workbook.Worksheets.Delete(workSheet);
                            break;
                        }
                    }
                    pck.Workbook.Worksheets.Copy(templateSheet, newSheet);
                    pck.Save();
                }


            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\n\n");
            }
        }
        public static bool OpenCheck(string xlsName)
        {
            try
            {
                // A file that does not exist yet counts as writable.
                if (!File.Exists(xlsName)) return true;
                FileInfo newFile = new FileInfo(xlsName);
                using (ExcelPackage pck = new ExcelPackage(newFile))
                {
                    // Saving rewrites the file, which raises an IOException while another program
                    // holds it open.
                    pck.Save();
                }
                return true;
            }
            catch (IOException ex)
            {
                if (MessageBox.Show("Do protokolu není možné zapisovat. Pokud je otevřen, zavřete ho a zvolte 'opakovat'.", "",
                   MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) == DialogResult.Retry)
                {
                    // Retries recursively until the save succeeds or the user picks Cancel.
                    return OpenCheck(xlsName);
                }
                else return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\n\n");
            }
            // Other errors are reported and treated as not writable.
            return false;
        }

    }
    public class XlsWriterNet
    {
        ExcelPackage pck;
        ExcelWorksheet ws;
        public XlsWriterNet(string xlsName, string sheetName)
        {
            FileInfo newFile = new FileInfo(xlsName);
            pck = new ExcelPackage(newFile);
            ws = pck.Workbook.Worksheets[sheetName];
            // A missing sheet comes back as null, so it is added and then looked up again.
            if (ws == null)
            {
                pck.Workbook.Worksheets.Add(sheetName);
                ws = pck.Workbook.Worksheets[sheetName];
            }
        }
        public void Write(int posRow, int posCol, object val)
        {
            try
            {
                // EPPlus cell indices start at 1, so (1, 1) is cell A1.
                ws.Cells[posRow, posCol].Value = val;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        public void Close()
        {
            // Calculate stores computed formula results in the file. After Dispose the writer must
            // not be used again.
            pck.Workbook.Calculate();
            pck.Save();
            pck.Dispose();
        }
    }



}
