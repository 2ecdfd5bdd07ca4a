/*
 * Tests run the morphometry program on synthetic terrains. Model writes an 11×11 point grid at 10
 * m spacing and builds a .bod model with Generace.GenerRun. Run calls Program.Run at 10 m
 * resolution with slope, A and LS output grids, and Grid reads the data rows of an ESRI ASCII
 * file. The checks cover exact values on a tilted plane, flow gathering in a valley, a BPEJ
 * boundary cutting flow, a missing model, and Form1 picking up its paths and column choice from
 * INI files. EventsClass.ProgressChanged is static and shared across tests, so each handler is
 * detached afterwards.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CyraDex.Lib;
using NetTopologySuite.Features;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri;
using Xunit;

namespace Tests.Morfometrie
{
    public class MorfometrieTests
    {
        /// <summary>Model z bodů sítě 10 m na 0..100 m přes GenDMT32 (náhrada); vrací cestu k .bod.</summary>
        private static string Model(TempDir t, Func<double, double, double> z)
        {
            string pbd = t.File("teren.pbd");
            var radky = new List<string>();
            for (int y = 0; y <= 100; y += 10)
                for (int x = 0; x <= 100; x += 10)
                    radky.Add((radky.Count + 1) + " " + y + " " + x + " " + z(x, y).ToString(CultureInfo.InvariantCulture));
            File.WriteAllLines(pbd, radky);
            File.WriteAllText(t.File("GenNet1.dmi"), "");
            Generace.GenerRun(pbd);
            return t.File("teren.bod");
        }

        /// <summary>Řádky ESRI ASCII gridu bez hlavičky (první je nejsevernější).</summary>
        private static double[][] Grid(string asc)
        {
            // Skips six header lines, leaving one array per grid row.
            return File.ReadAllLines(asc).Skip(6)
                .Select(r => r.Split(' ').Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray()).ToArray();
        }

        /// <summary>BPEJ: dvě půdní jednotky, jižní a severní polovina území.</summary>
        private static string Bpej(TempDir t)
        {
            var gf = new GeometryFactory();
            // Builds a rectangle spanning x from -10 to 110 and y from y0 to y1, with attributes
            // BPEJ and PLOCHA.
            Func<double, double, string, Feature> plocha = (y0, y1, kod) => new Feature(
                gf.CreatePolygon(new[] { new Coordinate(-10, y0), new Coordinate(110, y0), new Coordinate(110, y1), new Coordinate(-10, y1), new Coordinate(-10, y0) }),
                new AttributesTable { { "BPEJ", kod }, { "PLOCHA", 60.5 } });
            string shp = t.File("bpej.shp");
            // The unit boundary lies at y = 50, with code 5.12.10 to the south and 3.47.00 to the
            // north.
            Shapefile.WriteAllFeatures(new[] { plocha(-10, 50, "5.12.10"), plocha(50, 110, "3.47.00") }, shp);
            return shp;
        }

        private static void Run(string model, TempDir t, params string[] dalsi)
        {
            // m and n are the exponents of the LS formula checked in the first test.
            global::Morfometrie.Program.Run(new[] { "inModel=" + model, "inRes=10", "outSlp=" + t.File("s.asc"),
                "outA=" + t.File("a.asc"), "outLS=" + t.File("ls.asc"), "m=0.6", "n=1.3" }.Concat(dalsi).ToArray());
        }

        [Fact]
        public void NaklonenaRovinaMaStalySklonAZnamyLS()
        {
            using (var t = new TempDir())
            {
                var postup = new List<int>();
                // Every reported percentage is recorded so the last one can be checked to be 100.
                ProgressEventHandler h = (o, e) => postup.Add(e.percentage);
                EventsClass.ProgressChanged += h;
                // The plane z = 0.1·y rises northward with gradient 0.1.
                Run(Model(t, (x, y) => 0.1 * y), t, "inNovaKapka=False", "outGrid=" + t.File("g.asc"));
                EventsClass.ProgressChanged -= h;

                Assert.Equal(100, postup.Last());
                // outGrid gets 10×10 cells of 10 m starting at the origin.
                Assert.Equal(new[] { "ncols 10", "nrows 10", "xllcorner 0", "yllcorner 0", "cellsize 10" }, File.ReadLines(t.File("g.asc")).Take(5));
                // Row 9 is the southernmost row, and column 3 is centred at x = 35, y = 5, so z =
                // 0.1·5 = 0.5.
                Assert.Equal(0.5, Grid(t.File("g.asc"))[9][3], 6);
                // Every cell has slope atan(0.1), about 5.71°.
                Assert.All(Grid(t.File("s.asc")).SelectMany(r => r), s => Assert.Equal(Math.Atan(0.1) * 180 / Math.PI, s, 4));
                // kapka teče k jihu: nejjižnější řádek sbírá celý sloupec 10 buněk (1000 m2 na 10 m)
                double[][] a = Grid(t.File("a.asc"));
                // A is area per unit width. The top cell drains only itself, 100 m² / 10 m = 10;
                // the bottom cell drains 10 cells, giving 100.
                Assert.Equal(10, a[0][5], 3);
                Assert.Equal(100, a[9][5], 3);
                // LS = 1.6·(A/22.13)^m·(sin β/0.0896)^n with A = 100, m = 0.6, n = 1.3.
                double ls = 1.6 * Math.Pow(100 / 22.13, 0.6) * Math.Pow(Math.Sin(Math.Atan(0.1)) / 0.0896, 1.3);
                Assert.Equal(ls, Grid(t.File("ls.asc"))[9][5], 4);
            }
        }

        [Fact]
        public void UdoliSbiraVetsiPlochuDole()
        {
            using (var t = new TempDir())
            {
                // A V-shaped valley runs along x = 50 on a northward rise. With origin -5 the grid
                // has 11 columns, and column 5 is centred on x = 50.
                Run(Model(t, (x, y) => 0.2 * Math.Abs(x - 50) + 0.1 * y), t, "inNovaKapka=True", "minx=-5", "miny=-5");
                double[][] a = Grid(t.File("a.asc"));
                Assert.Equal(11, a[0].Length);
                // dno údolí (x = 50) dole sbírá víc než nahoře i než svah vedle
                Assert.True(a[10][5] > 5 * a[0][5]);
                Assert.True(a[10][5] > 5 * a[10][2]);
            }
        }

        [Fact]
        public void BpejPreruseKapkuNaHraniciJednotek()
        {
            using (var t = new TempDir())
            {
                Run(Model(t, (x, y) => 0.1 * y), t, "inNovaKapka=False", "inBpejShp=" + Bpej(t), "inBpejCol=BPEJ");
                // The boundary at y = 50 stops the flow, so the southern row drains only the 5
                // cells below it: 500 / 10 = 50.
                Assert.Equal(50, Grid(t.File("a.asc"))[9][5], 3);
            }
        }

        [Fact]
        public void ChybejiciModelOdmitne()
        {
            using (var t = new TempDir())
                Assert.Throws<FileNotFoundException>(() => global::Morfometrie.Program.Run(new[] { "inModel=" + t.File("nic.bod"), "inRes=5" }));
        }

        [Fact]
        public void DialogPredaCestuSMezerouCelou()
        {
            using (var t = new TempDir())
            {
                Directory.CreateDirectory(t.File("moje modely"));
                // poslední cesty modelu a všech čtyř výstupů; dialog je při zobrazení vyplní
                Ini.WriteToIni(DmtPath.GetDmtIniName(), "DTM", "LastPath", Model(t, (x, y) => 0.1 * y));
                var vystupy = new[] { "grid", "slope", "A", "LS" }.ToDictionary(v => v, v => t.File("moje modely/" + v + ".asc"));
                foreach (var v in vystupy) Ini.WriteToIni(DmtPath.GetDmtIniName(), "Morfometrie_" + v.Key, "LastPath", v.Value);
                // With this context, events Form1's worker posts come back to this thread and run
                // inside the DoEvents loop below.
                System.Threading.SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                var form = new global::Morfometrie.Form1();
                // hlášení Hotovo (nebo chybu) zavře časovač; dialog se po výpočtu zavře sám
                var casovac = new Timer { Interval = 200 };
                casovac.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList()) f.Close(); };
                casovac.Start();
                form.Show();
                // Each of the four FileIn fields must show its full path, including the space in
                // "moje modely".
                Assert.Equal(vystupy.Values, new[] { "outGrid", "outSlp", "outA", "outLS" }.Select(n => ((global::BriteLor.FileIn)form.Controls.Find(n, true)[0]).ComText()));
                ((Button)form.Controls.Find("okBotton", true)[0]).PerformClick();
                // Pumps messages for up to 1500 × 20 ms = 30 s, or until the form disposes itself
                // after the run.
                for (int i = 0; i < 1500 && !form.IsDisposed; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
                casovac.Stop();
                // Form1 nechá ve statické události handler dokončeného workeru: další výpočty testů by na něm spadly.
                typeof(EventsClass).GetField("ProgressChanged", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
                Assert.All(vystupy.Values, v => Assert.True(File.Exists(v)));
            }
        }

        [Fact]
        public void SloupceBpejPresOdbcOvladacDbase()
        {
            using (var t = new TempDir())
            {
                string shp = Bpej(t);
                // poslední soubor BPEJ a sloupec zvolený minule
                Ini.WriteToIni(DmtPath.GetDmtIniName(), "Morfometrie_bpej", "LastPath", shp);
                // Index 1 points to the second column, PLOCHA.
                Ini.WriteToIni(DmtPath.GetLocalDmtPath("morfometrie.ini"), "LastChoice", "bpejCol", "1");
                var chyby = new List<string>();
                Form form = null;
                // chybové okno (MsgBoxTop) se zavře a zapamatuje
                var casovac = new Timer { Interval = 200 };
                casovac.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList()) { chyby.Add(f.Text); f.Close(); }
                };
                casovac.Start();
                // The timer runs while the constructor reads the shapefile columns; any error box
                // shown modally is closed and its title recorded.
                form = new global::Morfometrie.Form1();
                casovac.Stop();
                // inBpejCol is a private field, so it is read by reflection.
                var combo = (ComboBox)typeof(global::Morfometrie.Form1).GetField("inBpejCol", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                Assert.Empty(chyby);
                Assert.Equal(new[] { "BPEJ", "PLOCHA" }, combo.Items.Cast<string>());
                Assert.Equal("PLOCHA", combo.Text);
                form.Dispose();
            }
        }
    }
}
