using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace CyraDex.Lib
{
    /// <summary>
    /// Čtení z INI a zápis celých sekcí (druhá část třídy Ini).
    /// </summary>
    public partial class Ini
    {
        private const uint VELIKOST_BUFFERU = 65536;

        /// <summary>
        /// Přečte hodnotu do dest ("" když chybí). Vrací počet přečtených znaků.
        /// </summary>
        public static unsafe int ReadFromIni(string fname, string sektName, string item, ref string dest)
        {
            IntPtr ppName = Marshal.StringToHGlobalAnsi(fname);
            IntPtr ppSektName = Marshal.StringToHGlobalAnsi(sektName);
            IntPtr ppItem = Marshal.StringToHGlobalAnsi(item);
            IntPtr buff = Marshal.AllocHGlobal((int)VELIKOST_BUFFERU);
            try
            {
                int i = Module1.GetPrivateProfileStringA((sbyte*)ppSektName.ToPointer(), (sbyte*)ppItem.ToPointer(),
                    null, (sbyte*)buff.ToPointer(), VELIKOST_BUFFERU, (sbyte*)ppName.ToPointer());
                dest = Marshal.PtrToStringAnsi(buff);
                return i;
            }
            finally
            {
                Marshal.FreeHGlobal(ppName);
                Marshal.FreeHGlobal(ppSektName);
                Marshal.FreeHGlobal(ppItem);
                Marshal.FreeHGlobal(buff);
            }
        }

        /// <summary>
        /// Vrací hodnotu, a když chybí nebo je prázdná, defVal (s writeDefault ji i zapíše).
        /// </summary>
        public static string ReadFromIni(string fname, string sektName, string item, string defVal = "", bool writeDefault = false)
        {
            string dest = null;
            ReadFromIni(fname, sektName, item, ref dest);
            if (string.IsNullOrEmpty(dest))
            {
                if (writeDefault)
                    WriteToIni(fname, sektName, item, defVal);
                return defVal;
            }
            return dest;
        }

        public static bool ReadFromIniBool(string fname, string sektName, string item, bool defVal = false)
        {
            return ReadFromIniBool(fname, sektName, item, defVal, false);
        }

        public static int ReadFromIniInt(string fname, string sektName, string item, int defVal)
        {
            return ReadFromIniInt(fname, sektName, item, defVal, false);
        }

        /// <summary>
        /// Načte sekci v pořadí souboru: do keys klíče a do values (je-li) hodnoty.
        /// Prázdná sekce "" dá do keys jména všech sekcí. Vrací počet položek.
        /// </summary>
        public static unsafe int ReadSectFromIni(string fname, string sektName, IList keys, IList values = null)
        {
            IntPtr ppName = Marshal.StringToHGlobalAnsi(fname);
            IntPtr ppSektName = Marshal.StringToHGlobalAnsi(sektName);
            IntPtr buff = Marshal.AllocHGlobal((int)VELIKOST_BUFFERU);
            try
            {
                int n = sektName == ""
                    ? Module1.GetPrivateProfileStringA(null, null, null, (sbyte*)buff.ToPointer(), VELIKOST_BUFFERU, (sbyte*)ppName.ToPointer())
                    : Module1.GetPrivateProfileSectionA((sbyte*)ppSektName.ToPointer(), (sbyte*)buff.ToPointer(), VELIKOST_BUFFERU, (sbyte*)ppName.ToPointer());
                int pocet = 0;
                for (IntPtr p = buff; Marshal.ReadByte(p) != 0; pocet++)
                {
                    string radek = Marshal.PtrToStringAnsi(p);
                    p = IntPtr.Add(p, System.Text.Encoding.Default.GetByteCount(radek) + 1);
                    int rov = sektName == "" ? -1 : radek.IndexOf('=');
                    keys.Add(rov < 0 ? radek : radek.Substring(0, rov));
                    if (values != null)
                        values.Add(rov < 0 ? "" : radek.Substring(rov + 1));
                }
                return pocet;
            }
            finally
            {
                Marshal.FreeHGlobal(ppName);
                Marshal.FreeHGlobal(ppSektName);
                Marshal.FreeHGlobal(buff);
            }
        }

        /// <summary>
        /// Nahradí sekci klíči keys s hodnotami values v daném pořadí.
        /// </summary>
        public static int WriteSectToIni(string fname, string sektName, IList keys, IList values)
        {
            DeleteSectFromIni(fname, sektName);
            for (int i = 0; i < keys.Count; i++)
                WriteToIni(fname, sektName, keys[i].ToString(), values[i].ToString());
            return keys.Count;
        }

        /// <summary>
        /// Číslo hardwarového klíče (HASP) jako text.
        /// </summary>
        public static string GetHaspIdi()
        {
            return Module1.GetHaspId().ToString();
        }
    }
}
