using Microsoft.Win32;
using System;
using System.IO;
using System.Windows.Forms;

namespace CyraDex.Lib
{
    /// <summary>
    /// Referenced by the generator helpers to locate local and shared files.
    /// Složky instalace hostitele: lokální (data uživatele), sdílená (programy) a nápověda.
    /// Výchozí hodnoty lze přesměrovat proměnnými prostředí DMT_LOCAL, DMT_SHARED a DMT_HELP.
    /// </summary>
    public class DmtPath
    {
        /// <summary>
        /// Lokální složka, nebo v ní soubor či podsložka name (jméno ve stylu Windows, např. "WmsCache\\Capabilities\\").
        /// </summary>
        public static string GetLocalDmtPath(string name = "")
        {
            return Slozka("DMT_LOCAL", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "CyraDex"), name);
        }

        /// <summary>
        /// Sdílená složka s programy (GenDMT32.exe ...), výchozí je složka programu.
        /// </summary>
        public static string GetSharedDmtPath(string name = "")
        {
            return Slozka("DMT_SHARED", AppDomain.CurrentDomain.BaseDirectory, name);
        }

        /// <summary>
        /// Složka nápovědy, výchozí je podsložka help vedle programu.
        /// </summary>
        public static string GetHelpDmtPath(string name = "")
        {
            return Slozka("DMT_HELP", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "help"), name);
        }

        /// <summary>
        /// INI soubor nastavení DMT v lokální složce.
        /// </summary>
        public static string GetDmtIniName()
        {
            return GetLocalDmtPath("dmt.ini");
        }

        /// <summary>
        /// Podklíč registru programu (HKEY_CURRENT_USER).
        /// </summary>
        public static string RenmeRexRegName(string name)
        {
            return @"Software\RenmeRex\" + name;
        }

        private static string Slozka(string promenna, string vychozi, string name)
        {
            string dir = Environment.GetEnvironmentVariable(promenna);
            if (string.IsNullOrEmpty(dir))
                dir = vychozi;
            Directory.CreateDirectory(dir);
            string rel = (name ?? "").Replace('\\', Path.DirectorySeparatorChar);
            string path = Path.Combine(dir, rel);
            return rel.Length == 0 ? path.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar : path;
        }
    }
}
