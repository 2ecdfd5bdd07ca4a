/*
 * Runs the external GenDMT32.exe from the shared folder with different argument sets and waits for
 * each run to finish. Before a run, GenerRun and Gentol copy a template .dmi file next to the
 * model under the model's name; Gentol and HoblRun also pass ZU1.ini from the local folder. Each
 * method catches every exception and shows its message in a message box, so callers get no error
 * back.
 */
using System;
using Microsoft.Win32;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;

namespace CyraDex.Lib
{
    public class Generace
    {
        /// <summary>
        /// Wraps a value in double quotes so a path with spaces stays a single argument.
        /// </summary>
        private static string Quote(string s)
        {
            return "\"" + s + "\"";
        }
        public static void GenerRun(string newModelName, string pbdFile, string dmiFile)
        {

            try
            {
                if (!File.Exists(dmiFile))
                {
                    throw new Exception("Soubor " + dmiFile + " nenalezen.");
                }
                else
                {
                    string dmi = newModelName + ".dmi";
                    // File.Copy cannot overwrite a read-only target, so its attributes are reset
                    // first.
                    if (File.Exists(dmi))
                        File.SetAttributes(dmi, FileAttributes.Normal);

                    File.Copy(dmiFile, dmi, true);

                    Process key = new Process();
                    string dmtPath = DmtPath.GetSharedDmtPath("GenDMT32.exe");
                    key.StartInfo.UseShellExecute = false;
                    key.StartInfo.FileName = dmtPath;
                    // The /r /m switches are followed by the quoted model name and source file,
                    // e.g. /r /m "C:\m\teren" "C:\m\teren.pbd".
                    key.StartInfo.Arguments = "/r /m " + Quote(newModelName) + " " + Quote(pbdFile);
                    key.Start();
                    key.WaitForExit();
                    key.Dispose();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }
        public static void GenerRun(string pbdFile)
        {
            // The model gets the source file's name without its extension, in the same folder, and
            // the GenNet1.dmi template from the local folder is used.
            string newModelName = Tool.GetName(pbdFile);
            string dmiFile = DmtPath.GetLocalDmtPath("GenNet1.dmi");
            GenerRun(newModelName, pbdFile, dmiFile);
        }
        public static void Gentol(string modelName)
        {

            try
            {
                string dmiFile = DmtPath.GetLocalDmtPath("JenTridSpi.dmi");


                String ini = DmtPath.GetLocalDmtPath("ZU1.ini");
                String newName = modelName + ".dmi";
                if (File.Exists(newName))
                    File.SetAttributes(newName, FileAttributes.Normal);

                File.Copy(dmiFile, newName, true);

                Process key = new Process();
                string dmtPath = DmtPath.GetSharedDmtPath("GenDMT32.exe");
                key.StartInfo.FileName = dmtPath;

                // The same Process is started twice in order: first a plain /r run on the model,
                // then the /gentol run with ZU1.ini. The second run starts only after the first
                // has exited.
                key.StartInfo.Arguments = "/r " + Quote(modelName);
                key.Start();
                key.WaitForExit();

                key.StartInfo.Arguments = "/gentol /r /sn /cn /ini " + Quote(ini) + " " + Quote(modelName);
                key.Start();
                key.WaitForExit();
                key.Dispose();

            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }

        }
        public static void HoblRun(String srcModelName, String dstModelName, int cyklu)
        {
            try
            {
                string ini = DmtPath.GetLocalDmtPath("ZU1.ini");

                // The cycle count is written to section Wohobluj of ZU1.ini before the /hobl run
                // that is given that file.
                Ini.WriteToIni(ini, "Wohobluj", "Pocyklu", cyklu.ToString());
                if (File.Exists(ini))
                {
                    Process key = new Process();
                    string dmtPath = DmtPath.GetSharedDmtPath("GenDMT32.exe");
                    key.StartInfo.FileName = dmtPath;

                    String blank = " ";//znak

                    key.StartInfo.Arguments = "/hobl /r /ini " + Quote(ini)
                        + blank + Quote(srcModelName) + blank + Quote(dstModelName);
                    key.Start();
                    key.WaitForExit();
                    key.Dispose();
                }
                else
                    throw new Exception("ZU1.ini neexistuje.");
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }
    }
}
