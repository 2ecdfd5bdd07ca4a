/*
 * Reads a KMZ archive named in kml.ini and takes the coordinates of the first polygon's outer
 * ring, or else of the first line string. It transforms those points with the external cs2cs tool
 * and writes their bounding rectangle to the kos file. Run drives Import, which calls
 * ExtractZipFile to unpack the archive into its own folder and parses the KML with XPath. Import
 * writes longitude/latitude pairs to a temp file for cs2cs, whose output file is read back and
 * then overwritten with four corners. Success or failure ends as a status value in an ini file.
 */
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;
using CyraDex.Lib;
using CyraDex.Lib.Text;
using BriteLor;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.IO;
using System.Xml;
using System.Threading;

namespace Kml
{
    class ImportClass
    {
        /// <summary>
        /// Supplies the ini path used by Run and the directory prefixed to the cs2cs executable
        /// name.
        /// </summary>
        private EnvData envData;
        public ImportClass()
        {
            envData = new EnvData();
        }

        /// <summary>
        /// The status is written after Import returns: 0 on success, 1 after a failure.
        /// </summary>
        public void Run()
        {
            // Import reports failure through its return value instead of throwing, so the status
            // write below is reached after both outcomes.
            bool ok = Import();

            String iniPath = envData.Ini;
            Ini.WriteToIniInt(iniPath, "Settings", "status", ok ? 0 : 1);
        }

        /// <summary>
        /// Returns true only when every step completes, from reading kml.ini to rewriting the kos
        /// file; any exception shows an error box, writes status 1 to kml.ini and returns false.
        /// </summary>
        private bool Import()
        {
            try
            {
                // Culture-dependent number formatting and parsing on this thread then use a period
                // as the decimal separator.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US"); 

                String kosName = "";
                String tempName = "";
                String kmzName = "";

                string iniPath = DmtPath.GetLocalDmtPath("kml.ini");
                Ini.ReadFromIni(iniPath, "kos", "kosName", ref kosName); 
                Ini.ReadFromIni(iniPath, "kos", "kmzName", ref kmzName); 

                tempName = Path.GetTempFileName();

                // Deleting the old output first means a cs2cs run that writes nothing cannot leave
                // an earlier result to be read back as new.
                if (File.Exists(kosName))
                {
                    File.Delete(kosName);
                }

                string zipFileName = kmzName;
                string folderName = Path.GetDirectoryName(zipFileName);

                // files[0] below is the first file entry in archive order, whatever its name; an
                // archive with no file entries fails there with an index exception.
                string[] files = ExtractZipFile(zipFileName, "", folderName);

                XmlDocument doc = new XmlDocument();
                // A null resolver keeps external resources referenced by the document from being
                // fetched during Load.
                doc.XmlResolver = null;
                doc.Load(files[0]);

                XmlNode node = doc.DocumentElement;
                // Each step keeps only the first matching child, matched by local name so any KML
                // namespace prefix is accepted; only the first Placemark is ever read.
                if (node != null) node = node.SelectSingleNode("*[local-name()='Document']");
                if (node != null) node = node.SelectSingleNode("*[local-name()='Placemark']");
                if (node != null) node = node.SelectSingleNode("*[local-name()='Polygon']");
                if (node != null) node = node.SelectSingleNode("*[local-name()='outerBoundaryIs']");
                if (node != null) node = node.SelectSingleNode("*[local-name()='LinearRing']");
                if (node != null) node = node.SelectSingleNode("*[local-name()='coordinates']");

                // Fallback for a Placemark that holds a LineString instead of a Polygon.
                if (node == null)
                {
                    node = doc.DocumentElement;
                    if (node != null) node = node.SelectSingleNode("*[local-name()='Document']");
                    if (node != null) node = node.SelectSingleNode("*[local-name()='Placemark']");
                    if (node != null) node = node.SelectSingleNode("*[local-name()='LineString']");
                    if (node != null) node = node.SelectSingleNode("*[local-name()='coordinates']");
                }

                if (node == null)
                {
                    throw new Exception("Chyba: Je v KMZ opravdu cesta nebo mnohoúhelník?");
                }

                List<double> gxList = new List<double>();
                List<double> gyList = new List<double>();

                // Coordinate tuples are split on any whitespace (spaces, newlines, tabs).
                var lines = node.InnerText.Split(); 
                foreach (var line in lines)
                {
                    var pts = line.Split(','); 
                    // KML tuples are longitude,latitude[,altitude]; the empty strings that Split()
                    // yields between consecutive whitespace have no comma and are skipped, and any
                    // altitude is ignored.
                    if (pts.Length > 1)
                    {
                        gxList.Add(Tool.InvariantParse(pts[0]));
                        gyList.Add(Tool.InvariantParse(pts[1]));
                    }
                }

                // One "x y" line per point, longitude first, matching the longlat source
                // definition given to cs2cs.
                using (StreamWriter writer = new StreamWriter(tempName))
                {
                    for (int i = 0; i < gxList.Count; i++)
                    {
                        writer.WriteLine(gxList[i].ToStringEn() + " " + gyList[i].ToStringEn());
                    }
                }


                // Quoted because the path is concatenated into a command line and may contain
                // spaces.
                string source_file = "\"" + tempName + "\"";
                String destination_file = kosName; 

                // Source is WGS84 geographic, target Krovak on the Bessel ellipsoid with a datum
                // shift; the trailing space separates it from the file name appended next.
                string wgs84_krovak = "+proj=longlat +ellps=WGS84 +datum=WGS84 +no_defs +to +proj=krovak +lat_0=49.5 +lon_0=24.83333333333333 +alpha=30.28813975277777778 +k=0.9999 +x_0=0 +y_0=0 +ellps=bessel +units=m +towgs84=570.8,85.7,462.8,4.998,1.587,5.261,3.56 +no_defs ";

                // The kos file passed here is what the next block reads as the transformed points.
                Tools.RunProcess(envData.DirCall + "cs2cs", wgs84_krovak + source_file, kosName);

                List<double> dbList = new List<double>();
                List<double> pbList = new List<double>();

                using (StreamReader reader = new StreamReader(destination_file))
                {
                    string line2;
                    while ((line2 = reader.ReadLine()) != null)
                    {
                        // Only the first two fields are used; a line with fewer fields throws and
                        // the whole import fails.
                        string[] parts = Tool.SplitEmpty(line2);
                        double db = Tool.InvariantParse(parts[0]);
                        double pb = Tool.InvariantParse(parts[1]);
                        dbList.Add(-db);
                        pbList.Add(-pb);
                    }
                }

                // Replaces the points with their bounding box corners in the order (maxX,maxY),
                // (minX,maxY), (minX,minY), (maxX,minY). For example, db values 700 and 710 with
                // pb values 1100 and 1120 give "710 1120", "700 1120", "700 1100", "710 1100".
                // With no lines read, Max throws and the import fails.
                using (StreamWriter writer = new StreamWriter(destination_file))
                {
                    writer.WriteLine(dbList.Max().ToStringEn() + " " + pbList.Max().ToStringEn());
                    writer.WriteLine(dbList.Min().ToStringEn() + " " + pbList.Max().ToStringEn());
                    writer.WriteLine(dbList.Min().ToStringEn() + " " + pbList.Min().ToStringEn());
                    writer.WriteLine(dbList.Max().ToStringEn() + " " + pbList.Min().ToStringEn());
                }
                return true;
            }
            catch (Exception exc)
            {
                BriteLor.CodeProject.Dialog.ErrBox.Show("Převod z KMZ se nezdařil. \n\n" + exc.Message);
                // This writes to kml.ini, while Run writes to the EnvData ini path, so on failure
                // both files may receive status 1.
                string iniPath = DmtPath.GetLocalDmtPath("kml.ini");
                Ini.WriteToIniInt(iniPath, "Settings", "status", 1);
                return false;
            }
        }

        /// <summary>
        /// Extracts every file entry under outFolder and returns their paths in archive order. An
        /// entry resolving outside the folder aborts with InvalidDataException, and files already
        /// written stay on disk.
        /// </summary>
        private string[] ExtractZipFile(string archiveFilenameIn, string password, string outFolder)
        {
            List<string> files = new List<string>(); 
            ZipFile zf = null;
            try
            {
                FileStream fs = File.OpenRead(archiveFilenameIn);
                zf = new ZipFile(fs);
                if (!String.IsNullOrEmpty(password))
                {
                    zf.Password = password;
                }
                // The trailing separator makes the prefix check exact, so a base of "C:\data" does
                // not accept "C:\data2\x".
                string baseFolder = Path.GetFullPath(String.IsNullOrEmpty(outFolder) ? "." : outFolder);
                if (!baseFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    baseFolder += Path.DirectorySeparatorChar;
                }
                foreach (ZipEntry zipEntry in zf)
                {
                    if (!zipEntry.IsFile)
                    {
                        continue; // Ignore directories
                    }
                    String entryFileName = zipEntry.Name;
                    byte[] buffer = new byte[4096];
                    Stream zipStream = zf.GetInputStream(zipEntry);
                    // Create the file on disk
                    String fullZipToPath = Path.Combine(outFolder, entryFileName);
                    // Comparing full paths rejects entry names whose ".." segments climb out of
                    // the base folder.
                    if (!Path.GetFullPath(fullZipToPath).StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase))
                    {
                        throw new InvalidDataException("Neplatná cesta v archivu: " + entryFileName);
                    }
                    files.Add(fullZipToPath);
                    string directoryName = Path.GetDirectoryName(fullZipToPath);
                    if (directoryName.Length > 0)
                        Directory.CreateDirectory(directoryName);
                    using (FileStream streamWriter = File.Create(fullZipToPath))
                    {
                        StreamUtils.Copy(zipStream, streamWriter, buffer);
                    }
                }

                return files.ToArray(); 
            }
            finally
            {
                if (zf != null)
                {
                    zf.IsStreamOwner = true; // Makes close also shut the underlying stream
                    zf.Close();
                }
            }
        }
    }
}
