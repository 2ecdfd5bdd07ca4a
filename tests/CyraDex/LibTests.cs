/*
 * Checks the CyraDex.Lib helpers: Ini reading and writing, DmtPath mapping Windows-style relative
 * names under the local data directory, Tool parsing, and copying and deleting models with Files.
 * The Ini test builds one client.ini step by step, and later steps read what earlier ones wrote,
 * so their order matters.
 */
using System.Collections.Generic;
using System.IO;
using CyraDex.Lib;
using Xunit;

namespace Tests.CyraDex
{
    public class LibTests
    {
        [Fact]
        public void IniZapisCteniSekceVychoziAMazani()
        {
            using (var t = new TempDir())
            {
                string f = t.File("client.ini");
                Ini.WriteToIni(f, "SRVList", "b", "http://b");
                Ini.WriteToIni(f, "SRVList", "a", "http://a");
                Ini.WriteToIniBool(f, "SRV\\a", "WMTS", true);
                Ini.WriteToIniInt(f, "SRV\\a", "Level", 4);
                Ini.WriteToIniDouble(f, "SRV\\a", "Scale", 2.5, 2);

                string s = null;
                Assert.Equal(8, Ini.ReadFromIni(f, "srvlist", "B", ref s));
                Assert.Equal("http://b", s);
                bool wmts;
                Ini.ReadFromIniBool(f, "SRV\\a", "WMTS", out wmts);
                Assert.True(wmts);
                Assert.True(Ini.ReadFromIniBool(f, "SRV\\a", "WMTS"));
                Assert.Equal(4, Ini.ReadFromIniInt(f, "SRV\\a", "Level", 0));
                Assert.Equal(2.5, Ini.ReadFromIniDouble(f, "SRV\\a", "Scale", 0.0, false));
                // The decimal count of 2 stores 2.5 as 2.50.
                Assert.Contains("Scale=2.50", File.ReadAllText(f));

                // výchozí hodnota, zapsaná jen na požádání
                Assert.Equal("x", Ini.ReadFromIni(f, "Settings", "Chybi", "x"));
                Assert.Equal("", Ini.ReadFromIni(f, "Settings", "Chybi"));
                Assert.Equal(7, Ini.ReadFromIniInt(f, "Settings", "Cislo", 7, true));
                Assert.Equal("7", Ini.ReadFromIni(f, "Settings", "Cislo"));

                // sekce v pořadí souboru a seznam sekcí
                var jmena = new List<string>(); var adresy = new List<string>();
                // Keys come back in file order, b before a, not sorted.
                Ini.ReadSectFromIni(f, "SRVList", jmena, adresy);
                Assert.Equal(new[] { "b", "a" }, jmena);
                Assert.Equal(new[] { "http://b", "http://a" }, adresy);
                var sekce = new System.Collections.ArrayList();
                // An empty section name lists the sections in file order, including Settings,
                // which the default write created.
                Ini.ReadSectFromIni(f, "", sekce);
                Assert.Equal(new object[] { "SRVList", "SRV\\a", "Settings" }, sekce.ToArray());
                // Writing a section replaces its whole contents, so only c remains.
                Ini.WriteSectToIni(f, "SRVList", new List<string> { "c" }, new List<string> { "http://c" });
                jmena.Clear();
                Ini.ReadSectFromIni(f, "SRVList", jmena);
                Assert.Equal(new[] { "c" }, jmena);

                // mazání klíče a sekce
                Ini.DeleteFromIni(f, "SRV\\a", "Level");
                Assert.Equal(-1, Ini.ReadFromIniInt(f, "SRV\\a", "Level", -1));
                Ini.DeleteSectFromIni(f, "SRV\\a");
                // After the section is deleted the flag reads false, while the other sections keep
                // their keys.
                Assert.False(Ini.ReadFromIniBool(f, "SRV\\a", "WMTS"));
                Assert.Equal("http://c", Ini.ReadFromIni(f, "SRVList", "c"));
            }
        }

        [Fact]
        public void DmtPathPrevadiJmenoWindowsNaCestuZde()
        {
            using (var t = new TempDir())
            {
                string dir = DmtPath.GetLocalDmtPath("WmsCache\\Capabilities\\");
                // Backslashes become the platform separator under t.Path, and a trailing backslash
                // becomes a trailing separator.
                Assert.Equal(Path.Combine(t.Path, "WmsCache", "Capabilities") + Path.DirectorySeparatorChar, dir);
                Assert.Equal(Path.Combine(t.Path, "client.ini"), DmtPath.GetLocalDmtPath("client.ini"));
                Assert.Equal(t.Path + Path.DirectorySeparatorChar, DmtPath.GetLocalDmtPath());
            }
        }

        [Fact]
        public void InvariantParseASplitEmpty()
        {
            // Comma and dot are both accepted as the decimal separator; text that cannot be parsed
            // gives 0.
            Assert.Equal(1.5, Tool.InvariantParse("1,5"));
            Assert.Equal(1.5, Tool.InvariantParse("1.5"));
            Assert.Equal(0, Tool.InvariantParse("abc"));
            int i;
            Assert.True(Tool.InvariantParse("42", out i));
            Assert.Equal(42, i);
            // The input has three fields, and the expected result has three entries with null
            // last.
            Assert.Equal(new[] { "a", "b", null }, Tool.SplitEmpty("a,,b"));
        }

        [Fact]
        public void KopieAMazaniModelu()
        {
            using (var t = new TempDir())
            {
                File.WriteAllText(t.File("m.bod"), "b");
                File.WriteAllText(t.File("m.dmi"), "d");
                File.WriteAllText(t.File("jiny.bod"), "j");
                // Every file sharing the base name m is copied to base n; jiny.bod, with another
                // base, is neither copied nor deleted.
                Files.CopyModel(t.File("m"), t.File("n"), false);
                Assert.Equal("b", File.ReadAllText(t.File("n.bod")));
                Assert.Equal("d", File.ReadAllText(t.File("n.dmi")));
                Files.DeleteModel(t.File("m"));
                Assert.False(File.Exists(t.File("m.bod")));
                Assert.False(File.Exists(t.File("m.dmi")));
                Assert.True(File.Exists(t.File("jiny.bod")));
                Assert.True(File.Exists(t.File("n.bod")));
            }
        }
    }
}
