// Náhrada: CAD hostitel (nativní program, který se nesestavuje). Vezme jméno úlohy a argumenty
// z příkazové řádky, udělá z nich řetězce C (ANSI) a zavolá funkci hostované části, jak ji volal hostitel.
extern alias l2;
extern alias part;
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using M = l2::Module1;

static unsafe partial class Program
{
    static sbyte* C(string s) => (sbyte*)Marshal.StringToHGlobalAnsi(s);

    [STAThread]
    static int Main(string[] a)
    {
        if (a.Length == 0)
        {
            Console.WriteLine("Použití: Host <úloha> [argumenty...]  (úlohy viz README)");
            return 1;
        }
        // tar je jako ve Windows bsdtar (rozbalí i zip): složka bsdtar vedle programu jde v PATH první.
        Environment.SetEnvironmentVariable("PATH", System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bsdtar") + System.IO.Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
        string[] p = new string[a.Length - 1];
        Array.Copy(a, 1, p, 0, p.Length);
        object r = null;
        bool found = true;
        switch (a[0])
        {
            // 001 l2: funkce, které hostitel volal s řetězci C
            case "fcq": r = M.fcq((l2::OGRFieldType)Enum.Parse(typeof(l2::OGRFieldType), p[0])) ?? (object)"null"; break; // <OFTReal ...>
            case "fdy": r = M.fdy(C(p[0])); break;                           // <text>
            case "fdz": M.fdz(); break;
            case "fea": r = M.fea(double.Parse(p[0], CultureInfo.InvariantCulture), double.Parse(p[1], CultureInfo.InvariantCulture)); break; // <toler> <user_toler>
            case "fei": M.fei(); break;
            case "feq": r = "\"" + M.feq(p[0], C(p[1]), C(p[2])) + "\""; break;    // <"x;kód KU;název KU"> <složka> <název KU>
            case "feu": M.feu(C(p[0]), C(p[1])); break;                      // <text tabulky> <oddělovač>
            case "few": M.few(C(p[0])); break;                               // <složka>
            case "fez": r = M.fez(bool.Parse(p[0])); break;                  // <polygonem true|false>
            case "ffa": M.ffa(C(p[0]), C(p[1]), C(p[2])); break;             // <soubor.sqlite> <tabulka> <sloupec>
            case "ffd": r = M.ffd(C(p[0])); break;                           // <model>
            case "ffg": r = M.ffg(C(p[0])); break;                           // <model>
            case "ffj": r = M.ffj(); break;
            case "ffl":                                                      // <instalovaná verze> [sekundy běhu hostitele]
                M.ffl(int.Parse(p[0]));
                // Hostitel běží dál: kontrola verze doběhne na pozadí.
                System.Threading.Thread.Sleep(p.Length > 1 ? int.Parse(p[1]) * 1000 : 0);
                break;
            case "ffm": r = M.ffm(C(p[0]), C(p[1])); break;                  // <nový> <starý>
            case "ffn": M.ffn(C(p[0])); break;                               // <xlsx>
            case "ffo": r = M.ffo(C(p[0])); break;                           // <xlsx>
            case "ffp": M.ffp(C(p[0]), C(p[1]), C(p[2])); break;             // <xlsx> <nový list> <list předlohy>
            case "ffr": r = M.ffr(C(p[0])); break;                           // <text>
            case "ffv":                                                      // <rastr povodí bez přípony> <cíl>
            {
                l2::std.ce name = new l2::std.ce { text = C(p[0]) }, dest = new l2::std.ce { text = C(p[1]) };
                M.ffv(&name, &dest);
                break;
            }
            case "fga": M.fga(C(p[0]), C(p[1]), C(p[2])); break;             // <vstup> <výstup> <Nx>
            case "fgb": M.fgb(C(p[0]), C(p[1]), C(p[2])); break;             // <vstup> <výstup> <gdal bin>
            // 002: čtečky SQL Serveru
            case "DbReaderNet": // <connection string> <tabulka> [SELECT]
            {
                var db = new part::DbReaderNet(p[0]);
                r = db.GetTableRowCount(p[1]);
                if (p.Length > 2)
                {
                    var radky = new System.Collections.Generic.List<string>();
                    int nCol = 0;
                    if (db.GetDataNet(p[2], radky, ref nCol) == 0) Console.WriteLine(string.Join("\n", radky));
                }
                break;
            }
            case "ManSqlDataReader": // <server> <soubor.mdf> <SELECT> <počet sloupců>
            {
                part::Module1.uSqlServer = C(p[0]);
                var rd = new part::ManSqlDataReader();
                r = rd.Open(C(p[1]), C(p[2]));
                if ((bool)r)
                {
                    sbyte* buf = stackalloc sbyte[256];
                    while (rd.Read())
                        for (int i = 0; i < int.Parse(p[3]); i++)
                            Console.Write((rd.GetString(i, buf, 256) ? new string(buf) : "NULL") + (i + 1 < int.Parse(p[3]) ? "\t" : "\n"));
                    rd.Close();
                }
                break;
            }
            case "SqlReaderManaged": // <connection string> <SELECT> <počet sloupců> [EXTERNALHYDROGEOLOGIE]
            {
                var rd = new part::SqlReaderManaged();
                rd.Initialize(C(p[0]), C(p[1]), p.Length > 3 ? (part::ISqlReader.eTableType)Enum.Parse(typeof(part::ISqlReader.eTableType), p[3]) : part::ISqlReader.eTableType.CONNECTEDDATABAZE);
                r = rd.Open();
                if ((bool)r)
                {
                    sbyte* buf = stackalloc sbyte[256];
                    while (rd.Read())
                        for (int i = 0; i < int.Parse(p[2]); i++)
                        {
                            rd.GetString(i, buf, 256);
                            Console.Write(new string(buf) + (i + 1 < int.Parse(p[2]) ? "\t" : "\n"));
                        }
                    rd.Close();
                }
                break;
            }
            default:
                found = false;
                JineUlohy(a[0], p, ref r, ref found);
                break;
        }
        if (!found)
        {
            Console.WriteLine("Neznámá úloha: " + a[0]);
            return 1;
        }
        Console.WriteLine(a[0] + " -> " + (r ?? "hotovo"));
        return 0;
    }

    /// <summary>Úlohy dalších hostovaných částí (každá ve svém souboru vedle, např. l2 a Transformace bodu).</summary>
    static partial void JineUlohy(string job, string[] p, ref object r, ref bool found);
}
