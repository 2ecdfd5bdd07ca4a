using System.Linq;
using System.IO;
using CyraDex.Lib;

namespace BriteLor
{
    /*
     * When client is beeing offline, restAPI class must be changed for NaDisk(it is not a cool name) class. 
     * NaDisk class write request to JSON file. (basically writing our request to NaDisk, hence the name).
     */
    public class NaDisk
    {
        public static bool Get()
        {
            return true;
        }
        public static string GetPath()
        {
            return DmtPath.GetLocalDmtPath("DMRCuzk\\RestAPIData");
        }
        public static void CreateFolder()
        {
            string DmtFolder = GetPath();
            if (!Directory.Exists(DmtFolder))
            {
                Directory.CreateDirectory(DmtFolder);
            }
        }
        /// <summary>
        /// Names that are not whole numbers count as 0. An empty folder gives 1.txt, and 1.txt,
        /// 7.txt and a.txt give 8.txt.
        /// </summary>
        public static string GetFile()
        {
            // Predpokládejme, že soubory mají názvy jako "1.txt", "2.txt", ..., 
            // Najdeme nejvyšší číslo v názvu souboru a vrátíme další volný název.
            int nextFileIndex = Directory.GetFiles(GetPath(), "*.txt")
                .Select(f => Path.GetFileNameWithoutExtension(f))
                .Select(name => int.TryParse(name, out int num) ? num : 0)
                .DefaultIfEmpty(0)
                .Max() + 1;

            return Path.Combine(GetPath(), $"{nextFileIndex}.txt");

        }
        public static void Write(string json)
        {
            // The folder must exist before GetFile runs, because Directory.GetFiles throws on a
            // missing directory.
            CreateFolder();
            File.WriteAllText(GetFile(), json);
        }
    }
}
