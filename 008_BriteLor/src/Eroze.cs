/*
 * Static helpers that show the import and selection dialogs and prepare a model's output location.
 * Each dialog method shows its form modally and, once it closes, reads the user's choices from the
 * form's fields, passing them back through a return value or a ref parameter. CopyModel removes
 * earlier outputs that share the model's base name, copies the model into the output directory,
 * and rewrites outDir to the copied model's path. Errors are shown in a MessageBox and turned into
 * a default result. ShowVyberCombo is the exception: it rethrows.
 */
using System;
using System.IO;
using System.Windows.Forms;

using Ionic.Zip;
using CyraDex.Lib;
using CyraDex.DMT;
namespace BriteLor
{
    public partial class Eroze
    {
        public static int ShowVyberCombo(string popis, string[] coList, ref int icoList, string[] sloupce, ref int isloupce)
        {
            try
            {
                DialogResult res = DialogResult.None;
                FormVyberCombo ag = new FormVyberCombo(popis, coList, sloupce);
                res = ag.ShowDialog();
                // Only OK writes the two indices back. On any other result the ref arguments keep
                // their caller values and 0 is returned.
                if (res == DialogResult.OK)
                {
                    icoList = ag.selectedIndexCo;
                    isloupce = ag.selectedIndexSloupec;
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
            catch { throw; }
        }
        public static void ShowImportShpDbName(string[] sloupce, ref int isloupce, string tableN)
        {
            try
            {
                FormImportShpDbName ag = new FormImportShpDbName(sloupce, tableN);
                ag.ShowDialog();
                // Gives -1 when the checkbox is cleared, so callers can tell "no column chosen"
                // from index 0.
                isloupce = (ag.checkBoxSl.Checked) ? ag.sel : -1;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        public static bool ShowImportShpDb()
        {
            try
            {
                FormImportShpDb ag = new FormImportShpDb();
                ag.ShowDialog();
                return ag.checkDB.Checked;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            // Reached only when the dialog throws.
            return false;
        }

        public static int CopyModel(string modelPath, ref string outDir)
        {
            int result;
            try
            {
                // outN is concatenated straight onto outDir below, so outDir must already end with
                // a directory separator. For example, "vystup/" and "…/dem.tif" give "vystup/dem".
                string outN = Path.GetFileNameWithoutExtension(modelPath);
                Directory.CreateDirectory(outDir);
                DirectoryInfo d = new DirectoryInfo(outDir);
                // The pattern outN + "*" matches every file whose name starts with the base name.
                // Old outputs with any extension are deleted, and so are other files such as
                // "dem2.tif".
                FileInfo[] Files = d.GetFiles(outN + "*");
                foreach (FileInfo file in Files) file.Delete();
                CyraDex.Lib.Files.CopyModel(modelPath, outDir + outN, true);
                // On success the caller's outDir becomes the copy's path without extension. On
                // failure it is left unchanged.
                outDir = outDir + outN;
                result = 0;
            }
            catch (DirectoryNotFoundException ex)
            {
                result = 1;
                MessageBox.Show("Nepodařilo se vytvořit adresář.\n\n" + ex.Message + "\n\nZměňte, prosím, nastavení výstupů v dialogu Eroze > Vstupní parametry.");
            }
            catch (Exception ex)
            {
                result = 1;
                MessageBox.Show("Chyba. Zkontrolujte, prosím, nastavení výstupů v dialogu Eroze > Vstupní parametry" + "\n\n" + ex.Message);
            }
            return result;
        }
    }
}
