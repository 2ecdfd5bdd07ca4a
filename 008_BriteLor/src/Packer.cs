/*
 * Builds and unpacks zip archives in two ways. Pack writes a list of files into a
 * System.IO.Packaging package, reopening the archive once per file and streaming each one in
 * through a bounded buffer. Compress and Decompress use Ionic.Zip to archive a whole folder tree
 * or to extract every entry of an archive.
 */
using System;
using System.IO;
using System.IO.Packaging;
using Ionic.Zip;


namespace BriteLor
{
    public class Packer
    {
        // Converted to long since  
        // System.IO.FileStream.Length returns a long value 
        const long BUFFER_SIZE = 4096;

        public static void Pack(string zipName, string[] files)
        {
            try
            {
                // Any archive already at zipName is deleted first, so the result holds only the
                // files listed in this call.
                if (File.Exists(zipName))
                {
                    File.Delete(zipName);
                }

                foreach (var file in files)
                {
                    AddFileToZip(zipName, file);
                }
            }
            catch
            {
                throw;
            }
        }

        private static void AddFileToZip(string zipFilename, string fileToAdd)
        {
            using (Package zip = System.IO.Packaging.Package.Open(zipFilename, FileMode.OpenOrCreate))
            {
                // The part name keeps only the file name, without its folder, so two inputs with
                // the same name map to one part; the earlier part is deleted and the later file
                // wins.
                String uriFileName = ".\\" + Path.GetFileName(fileToAdd);
                Uri partUri = PackUriHelper.CreatePartUri(new Uri(uriFileName, UriKind.Relative));
                if (zip.PartExists(partUri))
                {
                    zip.DeletePart(partUri);
                }
                PackagePart newPart = zip.CreatePart(partUri, "", CompressionOption.Normal);

                using (FileStream fileStream = new FileStream(fileToAdd, FileMode.Open, FileAccess.Read))
                {
                    using (Stream dest = newPart.GetStream())
                    {
                        CopyStream(fileStream, dest);
                    }
                }
            }
        }

        private static void CopyStream(FileStream inputStream, Stream outputStream)
        {
            // The buffer is at most 4096 bytes: a 1000-byte file gets a 1000-byte buffer, and a
            // 10000-byte file is copied in reads of 4096, 4096 and 1808 bytes.
            long bufferSize = inputStream.Length < BUFFER_SIZE ? inputStream.Length : BUFFER_SIZE;
            byte[] buffer = new byte[bufferSize];
            int bytesRead = 0;
            long bytesWritten = 0;
            while ((bytesRead = inputStream.Read(buffer, 0, buffer.Length)) != 0)
            {
                outputStream.Write(buffer, 0, bytesRead);
                bytesWritten += bufferSize;
            }
        }

        public static void Compress(string inDir, string outFile)
        {
            using (Ionic.Zip.ZipFile archive = new Ionic.Zip.ZipFile(outFile))
            {
                string[] files = Directory.GetFiles(inDir, "*.*", SearchOption.AllDirectories);
                // With inDir "C:\in", the file "C:\in\a\b.txt" becomes "\a\b.txt" after the prefix
                // is cut, and it is stored under the folder "\a".
                foreach (string file in files)
                {
                    // Each file keeps its folder relative to inDir.
                    archive.AddFile(file, Path.GetDirectoryName(file.Substring(inDir.Length)));
                }
                archive.Save();
            }
        }

        public static void Decompress(string zipToUnpack, string unpackDirectory)
        {
            try
            {
                using (ZipFile zip = Ionic.Zip.ZipFile.Read(zipToUnpack))
                {
                    foreach (ZipEntry e in zip)
                    {
                        // Files that already exist in unpackDirectory at an entry's path are
                        // replaced without prompting.
                        e.Extract(unpackDirectory, ExtractExistingFileAction.OverwriteSilently);
                    }
                }
            }
            catch
            {
                throw;
            }
        }
    }
}
