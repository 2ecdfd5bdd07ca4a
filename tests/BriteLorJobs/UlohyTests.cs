/*
 * Covers assorted jobs. PythonRunner runs Python scripts with paths and arguments, AtlasLandXML
 * exports LandXML surfaces, and the tests also check FormLogger, the Pender waiting window, and
 * opening a spreadsheet through a native module. Several tests replace external programs with
 * small scripts in a temp directory, placed on PATH or under DMT_LOCAL, and then check what those
 * scripts received. The extern alias l2 exposes Module1 from the assembly referenced under that
 * alias.
 */
extern alias l2;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using BriteLor;
using Xunit;

namespace Tests.BriteLorJobs
{
    public class UlohyTests
    {
        [Fact]
        public void PythonSkriptyZapisouVystupALog()
        {
            using (var t = new TempDir())
            {
                // The bounding box is given by two corners: 20 10 and 40 30.
                File.WriteAllText(t.File("bbox.txt"), "20 10\n40 30\n");
                PythonRunner.ExecuteWPS(t.File("bbox.txt"), t.File("srazky.csv"), "N2");
                PythonRunner.ExecuteWFS(t.File("bbox.txt"), t.File("bpej.json"), "/usr/bin");
                // One CSV row per corner with the requested period N2 and an empty total;
                // coordinates are written with one decimal.
                Assert.Equal("x;y;Nx;uhrn\n20.0;10.0;N2;\n40.0;30.0;N2;\n", File.ReadAllText(t.File("srazky.csv")));
                Assert.Contains("periodicita N2", File.ReadAllText(t.File("WmsCache/wps_rain.log")));
                Assert.Contains("\"bbox\": [20.0, 10.0, 40.0, 30.0]", File.ReadAllText(t.File("bpej.json")));
                // Both scripts also write a log under WmsCache, and the test checks that the
                // parameters appear there.
                Assert.Contains("BBOX=20.0,10.0,40.0,30.0", File.ReadAllText(t.File("WmsCache/wfs_bpej.log")));
            }
        }

        [Fact]
        public void LandXmlNaBodyAHrany()
        {
            using (var t = new TempDir())
            {
                File.WriteAllText(t.File("t.xml"), "<LandXML xmlns=\"http://www.landxml.org/schema/LandXML-1.2\"><Surfaces>" +
                    "<Surface name=\"Teren\"><Definition><Pnts><P id=\"1\">1000 2000 300</P><P id=\"2\">1000 2010 301.5</P>" +
                    "<P id=\"3\">1010 2000 302</P></Pnts><Faces><F>1 2 3</F><F i=\"1\">3 2 1</F></Faces></Definition></Surface>" +
                    "</Surfaces></LandXML>");
                var x = new AtlasLandXML(t.File("t.xml"));
                Assert.Equal(new[] { "Teren" }, x.GetSurfacesNames());
                Assert.True(x.WriteSurface("Teren", t.File("t"), new List<int> { 2 }));
                // Each point is written as its id, then its second coordinate, then its first
                // coordinate negated, then its height; for example, 1000 2000 300 becomes 1 2000
                // -1000 300.
                Assert.Equal("1 2000 -1000 300\n2 2010 -1000 301.5\n3 2000 -1010 302\n", File.ReadAllText(t.File("t.pbd")));
                // The three edges of triangle 1-2-3 are each listed once as a .p block. The second
                // face, over the same points, adds no further edges to the expected output.
                Assert.Equal(".p\n1\n2\n.p\n2\n3\n.p\n3\n1\n", File.ReadAllText(t.File("t.psp")));
            }
        }

        [Fact]
        public void LogovaciOknoAPrubeh()
        {
            using (var f = new FormLogger())
            {
                f.Show();
                f.SetTitle("Import");
                f.SetMaxProgress(12);
                f.Log("první");
                f.Log("druhý");
                f.SetProgress(3);
                Assert.Equal("Import", f.Text);
                Assert.EndsWith("první" + System.Environment.NewLine + "druhý", f.Controls.Find("logger", true)[0].Text);
                // Progress is shown as a percentage of the maximum: 3 of 12 gives 25.
                Assert.Equal(25, ((ProgressBar)f.Controls.Find("progress", true)[0]).Value);
            }
        }

        [Fact]
        public void PenderCekaNaPraciVOkne()
        {
            int hotovo = 0;
            bool okno = false;
            // With no caller form open, the work must still run exactly once before Exec returns.
            Pender.Exec(() => { Thread.Sleep(300); hotovo++; }, "Komprimuji");
            using (var volajici = new Form())
            {
                // ShowDialog zakazuje okno volajícího pomalu, okno čekání se ukáže až po chvíli
                volajici.EnabledChanged += (s, e) => Thread.Sleep(300);
                volajici.Show();
                // práce, která skončí hned, běží až v zobrazeném okně, a okno se pak samo zavře
                Pender.Exec(() => okno = Application.OpenForms.OfType<Pending>().Any(f => f.Visible), "Rychlá práce");
            }
            Assert.Equal(1, hotovo);
            Assert.True(okno);
            // Once both calls have returned, no Pending window may remain open.
            Assert.Empty(Application.OpenForms.OfType<Pending>());
        }

        [Fact]
        public unsafe void TabulkuOtevreXdgOpen()
        {
            using (var t = new TempDir())
            using (new Dialogy())
            {
                string xls = t.File("protokol.xlsx"), zaznam = t.File("otevreno.txt"), path = Environment.GetEnvironmentVariable("PATH");
                File.WriteAllText(xls, "");
                // náhrada xdg-open zapíše svůj argument
                File.WriteAllText(t.File("xdg-open"), "#!/bin/sh\necho \"$1\" > '" + zaznam + "'\n");
                Process.Start("chmod", "+x " + t.File("xdg-open")).WaitForExit();
                Environment.SetEnvironmentVariable("PATH", t.Path + ":" + path);
                try
                {
                    // Passes an ANSI copy of the path as a native char pointer.
                    l2::Module1.ffn((sbyte*)Marshal.StringToHGlobalAnsi(xls));
                    Dialogy.Cekej(() => File.Exists(zaznam) && File.ReadAllText(zaznam).Length > 0, 5000);
                }
                finally { Environment.SetEnvironmentVariable("PATH", path); }
                // echo adds a newline, so the stub's record is the full path followed by "\n".
                Assert.Equal(xls + "\n", File.ReadAllText(zaznam));
            }
        }

        [Fact]
        public void PenderPredaChybuPraceVolajicimu()
        {
            // The exception thrown inside the work must reach the caller as the same type, and the
            // waiting window must already be closed.
            Assert.Throws<IOException>(() => Pender.Exec(() => { throw new IOException("Disk je plný."); }, "Komprimuji"));
            Assert.Empty(Application.OpenForms.OfType<Pending>());
        }

        [Fact]
        public void PythonSkriptyDostanouCestyAJmenoSMezerouCele()
        {
            using (var t = new TempDir())
            {
                // lokální složka s mezerou; náhrady skriptů v DMRCuzk vypíšou své argumenty
                Environment.SetEnvironmentVariable("DMT_LOCAL", t.File("data dmt"));
                Directory.CreateDirectory(t.File("data dmt/DMRCuzk"));
                File.WriteAllText(t.File("data dmt/DMRCuzk/vocativ.py"), "import sys\nprint('|'.join(sys.argv[1:]))\n");
                File.WriteAllText(t.File("data dmt/DMRCuzk/getKU.py"), "import sys\nprint('!'.join(sys.argv[1:]), end='')\n");
                foreach (string s in new[] { "addcolumn", "deletecolumn" })
                    File.WriteAllText(t.File("data dmt/DMRCuzk/" + s + ".py"), "import sys\nopen(sys.argv[1] + '." + s + "', 'w').write('|'.join(sys.argv[2:]))\n");
                string pol = t.File("data dmt/ku pol.shp"), db = t.File("data dmt/a.sqlite");

                // The stub joins its arguments with |, so an unchanged name shows that "Jan Novák"
                // arrived as one argument; print's newline is not part of the result.
                Assert.Equal("Jan Novák", PythonRunner.Vocativ("Jan Novák"));
                // The expected result is the stub's two arguments, the gpkg under DMRCuzk and the
                // polygon path, each intact despite the spaces.
                Assert.Equal(new[] { t.File("data dmt/DMRCuzk/mapovelisty.gpkg"), pol }, PythonRunner.GetKuByPol(pol));
                PythonRunner.AddColumn2Sqlite(db, "parcely", "nazev ku", "TEXT");
                PythonRunner.DeleteColumnFromSqlite(db, "parcely", "nazev ku");
                Assert.Equal("parcely|nazev ku|TEXT", File.ReadAllText(db + ".addcolumn"));
                Assert.Equal("parcely|nazev ku", File.ReadAllText(db + ".deletecolumn"));
            }
        }
    }
}
