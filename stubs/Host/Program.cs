// Náhrada: CAD hostitel (nativní program, který se nesestavuje). Vezme jméno úlohy a argumenty
// z příkazové řádky, udělá z nich řetězce C (ANSI) a zavolá funkci hostované části, jak ji volal hostitel.
extern alias l2;
extern alias part;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using BriteLor;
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
            // 008 BriteLor: objekty, které hostitel držel (Module1.Nativni.cs fgm…fgz), a LandXML přes ITelletiaLandXML
            case "SQLiteConnecter": // <db.sqlite> <nová kn_def> <filtr kn_def> <nová kn_p> <filtr kn_p> [tabulka.csv ...]
            {
                var db = new SQLiteConnecter(p[0]);
                bool ok = true;
                foreach (string csv in p.Skip(5))
                {
                    // tabulka = jméno souboru; první řádek jsou sloupce, oddělovač ;
                    string[] radky = File.ReadAllLines(csv);
                    string tab = Path.GetFileNameWithoutExtension(csv);
                    List<string> sloupce = radky[0].Split(';').ToList();
                    db.TryDeleteTable(tab);
                    ok &= db.CreateTable(tab, sloupce);
                    db.StartTransaction();
                    foreach (string radek in radky.Skip(1))
                        ok &= db.InsertIntoTableWithoutCommit(tab, sloupce, radek.Split(';').ToList());
                    db.EndTransaction();
                }
                db.TryDeleteTable(p[1]);
                List<string> def = db.GetTables(p[2]);
                ok = ok && db.CreateNewTableWithSchema(p[1], def[0]) && db.Parcely_kn_def_Join_Tables(def, p[1]);
                db.TryDeleteTable(p[3]);
                List<string> par = db.GetTables(p[4]);
                ok = ok && db.CreateNewTableWithSchema(p[3], par[0]) && db.Parcely_kn_p_Join_Tables(par, p[3], p[1]);
                r = ok + " (" + string.Join(", ", db.GetTables(null)) + ")";
                break;
            }
            case "XlsWriterNet": // <xlsx> <list> [řádek sloupec hodnota ...]
            {
                var w = new XlsWriterNet(p[0], p[1]);
                for (int i = 2; i + 2 < p.Length; i += 3)
                    w.Write(int.Parse(p[i]), int.Parse(p[i + 1]), double.TryParse(p[i + 2], NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? (object)d : p[i + 2]);
                w.Close();
                break;
            }
            case "FormLogger": // <titulek> <max> [řádek ...]: okno zůstane, dokud ho uživatel nezavře
            {
                var f = new FormLogger();
                f.Show();
                f.SetTitle(p[0]);
                f.SetMaxProgress(int.Parse(p[1]));
                for (int i = 2; i < p.Length; i++)
                {
                    f.Log(p[i]);
                    f.SetProgress(i - 1);
                }
                System.Windows.Forms.Application.Run(f);
                break;
            }
            case "Geminiclient": // <typ dotazu> <položka [Context]> <titulek okna> [značka]: adresa a klíč z aiSettings.ini
            {
                var g = new Geminiclient(p[0]);
                g.SetContext(g.LoadContextFromIni(p[1]));
                g.SetSplitMark2Context(p.Length > 3 ? p[3] : "");
                r = g.GetResponse(g.GetQueryFromGui(p[2]));
                // dotaz s odpovědí zapíše NaDisk do DMRCuzk/RestAPIData/<N>.txt lokální složky
                g.SendData();
                break;
            }
            case "AtlasLandXML": // <soubor.xml> <povrch> <výstup bez přípony> [operace 1|2|3 ...]
            {
                ITelletiaLandXML x = new AtlasLandXML(p[0]);
                r = x.IsOpen();
                if ((bool)r)
                {
                    Console.WriteLine(string.Join("\n", x.GetSurfacesNames()));
                    r = x.WriteSurface(p[1], p[2], p.Skip(3).Select(int.Parse).ToList());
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
