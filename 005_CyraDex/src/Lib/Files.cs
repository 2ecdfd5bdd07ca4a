/*
 * Copies, deletes or renames all files of a model. These are the files in the model's folder whose
 * name before the extension equals the model's name, whatever their extension.
 */
using System;
using System.IO;

namespace CyraDex.Lib
{
    public class Files
    {
        public static void CopyModel(string inModelName, string outModelName, bool prepsat)
        {
            bool _prepsat = true;

            try
            {
                // For C:\m\teren.bpr the pattern is teren.* in C:\m, so teren.trj matches but
                // teren2.trj does not.
                string[] files = Directory.GetFiles(Path.GetDirectoryName(inModelName),
                    Path.GetFileNameWithoutExtension(inModelName) + ".*");
                for (int i = 0; i < files.Length; i++)
                {
                    // outModelName is a path without extension and each source extension is
                    // appended to it; teren.trj copied to D:\x\novy gives D:\x\novy.trj.
                    string newExtFile = outModelName + Path.GetExtension(files[i]);
                    // An existing target is overwritten only when prepsat is true; otherwise it is
                    // kept.
                    if (!File.Exists(newExtFile) || prepsat == _prepsat)
                        File.Copy(files[i], newExtFile, true);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public static void DeleteModel(string inModelName)
        {
            string[] files = Directory.GetFiles(Path.GetDirectoryName(inModelName),
                Path.GetFileNameWithoutExtension(inModelName) + ".*");
            for (int i = 0; i < files.Length; i++)
            {
                File.Delete(files[i]);
            }
        }
        public static void RenameModel(string inModelName, string outModelName)
        {
            string[] files = Directory.GetFiles(Path.GetDirectoryName(inModelName),
                Path.GetFileNameWithoutExtension(inModelName) + ".*");
            for (int i = 0; i < files.Length; i++)
            {
                string newExtFile = outModelName + Path.GetExtension(files[i]);
                // File.Move does not overwrite, so an existing target is deleted first.
                if (File.Exists(newExtFile)) File.Delete(newExtFile);
                File.Move(files[i], newExtFile);
            }
        }
        public static void DeleteDmi(string gridName)
        {
            string dmiFile = gridName + ".dmi";
            if (File.Exists(dmiFile))
                File.Delete(dmiFile);
        }
    }
}
