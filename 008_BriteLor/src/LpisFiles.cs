/*
 * Lists files directly in one folder, not subfolders, whose names end with the given extension.
 * Pass the extension with its dot, e.g. ".shp". A missing folder yields an empty list.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BriteLor
{
    public class LpisFiles
    {
        public static List<string> GetFiles(string folderPath,string extension)
        {
            List<string> Files = new List<string>();
            if (Directory.Exists(folderPath))
            {
                Files = Directory.GetFiles(folderPath, "*" + extension).ToList();
            }
            return Files;
        }
    }
}
