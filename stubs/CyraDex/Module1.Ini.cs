// Náhrada nativní vrstvy (stand-in): INI funkce Windows (kernel32 WritePrivateProfileStringA,
// GetPrivateProfileStringA, GetPrivateProfileSectionA) a INI funkce hostitele, které knihovna
// CyraDex volala jako Module1.*. Pracuje se soubory INI ve stylu Windows: sekce a klíče tak,
// jak jsou zapsány, klíče a sekce bez ohledu na velikost písmen, null klíč nebo hodnota maže.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

internal static unsafe partial class Module1
{
    /// <summary>Jedna sekce souboru INI: jméno a řádky (klíč null = řádek bez klíče).</summary>
    private class Sekce
    {
        public string Jmeno;
        public List<KeyValuePair<string, string>> Radky = new List<KeyValuePair<string, string>>();
        public int Najdi(string klic)
        {
            for (int i = 0; i < Radky.Count; i++)
                if (Radky[i].Key != null && string.Equals(Radky[i].Key, klic, StringComparison.OrdinalIgnoreCase))
                    return i;
            return -1;
        }
    }

    private static readonly object zamek = new object();

    private static string Str(sbyte* p)
    {
        return p == null ? null : Marshal.PtrToStringAnsi((IntPtr)p);
    }

    private static List<Sekce> Nacti(string soubor)
    {
        var sekce = new List<Sekce>();
        Sekce akt = new Sekce { Jmeno = null };
        sekce.Add(akt);
        // A file name without a directory is resolved against the process's current directory in
        // this stub, whereas the Windows profile functions look for such a file in the Windows
        // directory.
        if (soubor == null || !File.Exists(soubor))
            return sekce;
        foreach (string radek in File.ReadAllLines(soubor, Encoding.Default))
        {
            string r = radek.Trim();
            if (r.StartsWith("[") && r.EndsWith("]"))
            {
                akt = new Sekce { Jmeno = r.Substring(1, r.Length - 2).Trim() };
                sekce.Add(akt);
                continue;
            }
            int rov = r.IndexOf('=');
            if (rov > 0 && !r.StartsWith(";"))
                akt.Radky.Add(new KeyValuePair<string, string>(r.Substring(0, rov).Trim(), r.Substring(rov + 1).Trim()));
            else if (r.Length > 0)
                akt.Radky.Add(new KeyValuePair<string, string>(null, radek));
        }
        return sekce;
    }

    private static void Uloz(string soubor, List<Sekce> sekce)
    {
        var sb = new StringBuilder();
        foreach (Sekce s in sekce)
        {
            if (s.Jmeno != null)
                sb.Append('[').Append(s.Jmeno).Append("]\r\n");
            foreach (var kv in s.Radky)
                sb.Append(kv.Key == null ? kv.Value : kv.Key + "=" + kv.Value).Append("\r\n");
        }
        // A relative name is likewise written under the current directory, whereas
        // WritePrivateProfileString puts a file named without a path in the Windows directory.
        string dir = Path.GetDirectoryName(Path.GetFullPath(soubor));
        if (!Directory.Exists(dir))
            Directory.CreateDirectory(dir);
        File.WriteAllBytes(soubor, Encoding.Default.GetBytes(sb.ToString()));
    }

    private static Sekce NajdiSekci(List<Sekce> sekce, string jmeno)
    {
        foreach (Sekce s in sekce)
            if (s.Jmeno != null && string.Equals(s.Jmeno, jmeno, StringComparison.OrdinalIgnoreCase))
                return s;
        return null;
    }

    /// <summary>Hodnota klíče, nebo null, když klíč nebo sekce chybí.</summary>
    internal static string Cti(string soubor, string sekce, string klic)
    {
        lock (zamek)
        {
            Sekce s = NajdiSekci(Nacti(soubor), sekce);
            int i = s == null ? -1 : s.Najdi(klic);
            return i < 0 ? null : s.Radky[i].Value;
        }
    }

    /// <summary>Zápis jako WritePrivateProfileString: klíč null maže sekci, hodnota null klíč.</summary>
    internal static bool Zapis(string soubor, string sekce, string klic, string hodnota)
    {
        if (soubor == null || sekce == null)
            return false;
        lock (zamek)
        {
            List<Sekce> vse = Nacti(soubor);
            Sekce s = NajdiSekci(vse, sekce);
            if (klic == null)
            {
                if (s != null)
                    vse.Remove(s);
            }
            else
            {
                int i = s == null ? -1 : s.Najdi(klic);
                if (hodnota == null)
                {
                    if (i >= 0)
                        s.Radky.RemoveAt(i);
                }
                else
                {
                    if (s == null)
                    {
                        s = new Sekce { Jmeno = sekce };
                        vse.Add(s);
                    }
                    if (i >= 0)
                        s.Radky[i] = new KeyValuePair<string, string>(s.Radky[i].Key, hodnota);
                    else
                        s.Radky.Add(new KeyValuePair<string, string>(klic, hodnota));
                }
            }
            Uloz(soubor, vse);
            return true;
        }
    }

    private static int DoBufferu(string text, sbyte* buf, uint size)
    {
        if (buf == null || size == 0)
            return 0;
        byte[] b = Encoding.Default.GetBytes(text);
        int n = (int)Math.Min((uint)b.Length, size - 1);
        Marshal.Copy(b, 0, (IntPtr)buf, n);
        buf[n] = 0;
        if (text.EndsWith("\0") && n > 0)
            buf[n - 1] = 0;
        return text.EndsWith("\0") ? n - 1 : n;
    }

    /// <summary>
    /// GetPrivateProfileStringA: sekce null dá jména sekcí, klíč null klíče sekce (oddělené nulou,
    /// na konci dvě nuly); jinak hodnotu nebo def. Vrací počet zapsaných znaků.
    /// </summary>
    internal static int GetPrivateProfileStringA(sbyte* sect, sbyte* key, sbyte* def, sbyte* buf, uint size, sbyte* file)
    {
        string sekce = Str(sect), klic = Str(key), soubor = Str(file);
        List<Sekce> vse;
        lock (zamek)
            vse = Nacti(soubor);
        if (sekce == null || klic == null)
        {
            var sb = new StringBuilder();
            if (sekce == null)
            {
                foreach (Sekce s in vse)
                    if (s.Jmeno != null)
                        sb.Append(s.Jmeno).Append('\0');
            }
            else
            {
                Sekce s = NajdiSekci(vse, sekce);
                if (s != null)
                    foreach (var kv in s.Radky)
                        if (kv.Key != null)
                            sb.Append(kv.Key).Append('\0');
            }
            sb.Append('\0');
            return DoBufferu(sb.ToString(), buf, size);
        }
        Sekce se = NajdiSekci(vse, sekce);
        int i = se == null ? -1 : se.Najdi(klic);
        // The stored value comes back unchanged here, whereas GetPrivateProfileStringA drops
        // enclosing single or double quotation marks from the value and trailing blanks from the
        // default.
        return DoBufferu(i < 0 ? (Str(def) ?? "") : se.Radky[i].Value, buf, size);
    }

    /// <summary>GetPrivateProfileSectionA: řádky klic=hodnota sekce v pořadí souboru, oddělené nulou.</summary>
    internal static int GetPrivateProfileSectionA(sbyte* sect, sbyte* buf, uint size, sbyte* file)
    {
        List<Sekce> vse;
        lock (zamek)
            vse = Nacti(Str(file));
        var sb = new StringBuilder();
        Sekce s = NajdiSekci(vse, Str(sect));
        if (s != null)
            foreach (var kv in s.Radky)
                if (kv.Key != null)
                    sb.Append(kv.Key).Append('=').Append(kv.Value).Append('\0');
        sb.Append('\0');
        return DoBufferu(sb.ToString(), buf, size);
    }

    internal static int WritePrivateProfileStringA(sbyte* sect, sbyte* key, sbyte* val, sbyte* file)
    {
        return Zapis(Str(file), Str(sect), Str(key), Str(val)) ? 1 : 0;
    }

    /// <summary>Čte ano/ne hostitele: "yes" nebo "1" je pravda; chybí-li, vrací def (a zapíše ho).</summary>
    internal static bool ReadFromIniBool(sbyte* file, sbyte* sect, sbyte* key, bool def, bool writeDef)
    {
        string v = Cti(Str(file), Str(sect), Str(key));
        if (string.IsNullOrEmpty(v))
        {
            if (writeDef)
                WriteToIniBool(file, sect, key, def ? 1 : 0);
            return def;
        }
        return string.Equals(v, "yes", StringComparison.OrdinalIgnoreCase) || v == "1";
    }

    /// <summary>Čte číslo (invariantně); chybí-li nebo nejde-li přečíst, vrací def (a zapíše ho).</summary>
    internal static double ReadFromIniNum(sbyte* file, sbyte* sect, sbyte* key, double def, bool writeDef)
    {
        string v = Cti(Str(file), Str(sect), Str(key));
        double d;
        if (v != null && double.TryParse(v.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
            return d;
        if (writeDef)
            Zapis(Str(file), Str(sect), Str(key), def.ToString(CultureInfo.InvariantCulture));
        return def;
    }

    internal static int WriteToIniBool(sbyte* file, sbyte* sect, sbyte* key, int val)
    {
        return Zapis(Str(file), Str(sect), Str(key), val != 0 ? "yes" : "no") ? 1 : 0;
    }

    internal static int WriteToIniInt(sbyte* file, sbyte* sect, sbyte* key, int val)
    {
        return Zapis(Str(file), Str(sect), Str(key), val.ToString(CultureInfo.InvariantCulture)) ? 1 : 0;
    }

    internal static int WriteToIniReal(sbyte* file, sbyte* sect, sbyte* key, double val, int deci)
    {
        return Zapis(Str(file), Str(sect), Str(key), val.ToString("F" + Math.Max(0, deci), CultureInfo.InvariantCulture)) ? 1 : 0;
    }

    /// <summary>Zkopíruje sekci sect1 souboru file1 do sekce sect2 souboru file2; clear ji předem vyprázdní.</summary>
    internal static int CopySectIni(sbyte* file1, sbyte* sect1, sbyte* file2, sbyte* sect2, bool clear)
    {
        string f2 = Str(file2), s2 = Str(sect2);
        List<Sekce> zdroj;
        lock (zamek)
            zdroj = Nacti(Str(file1));
        Sekce s = NajdiSekci(zdroj, Str(sect1));
        if (s == null)
            return 0;
        if (clear)
            Zapis(f2, s2, null, null);
        foreach (var kv in s.Radky)
            if (kv.Key != null)
                Zapis(f2, s2, kv.Key, kv.Value);
        return 1;
    }

    /// <summary>Jazyk hostitele: 0 = čeština.</summary>
    internal static int GetTelletiaCountryI()
    {
        return 0;
    }

    /// <summary>Hardwarový klíč (HASP) je zařízení: náhrada hlásí, že žádný klíč není připojen (0).</summary>
    internal static int GetHaspId()
    {
        return 0;
    }
}
