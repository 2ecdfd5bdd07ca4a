/*
 * Tests the CyraDex.DMT triangulated model. Teren writes the xy points to a .pbd, runs
 * Generace.GenerRun to build the model files, and opens them as a Model. The tests then check
 * neighbours, curvature, height lookup inside the model, export formats, regeneration of the
 * derived files, and that native-backed objects tolerate a second Dispose. Opened models are
 * closed with dmtdend before the temp directory goes. Okno hooks Application.Idle to close any
 * form that appears during generation and reports whether one did, so a failed generation shows up
 * as true.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CyraDex.DMT;
using CyraDex.Lib;
using Xunit;
using DmtTools = CyraDex.DMT.Tools;

namespace Tests.CyraDexDmt
{
    public class DmtTests
    {
        /// <summary>Spustí akci; okno chyby (MessageBox) zavře a vrátí, zda se objevilo.</summary>
        private static bool Okno(Action akce)
        {
            bool bylo = false;
            // Closes only the first open form per idle event, because closing changes
            // Application.OpenForms during the loop; any form counts, not only message boxes.
            EventHandler zavri = (s, e) => { foreach (Form f in Application.OpenForms) { bylo = true; f.Close(); break; } };
            Application.Idle += zavri;
            try { akce(); } finally { Application.Idle -= zavri; }
            return bylo;
        }

        private static string Pbd(TempDir t)
        {
            string pbd = t.File("teren.pbd");
            // Five points, the corners of a 10×10 square plus its centre, with heights 1 to 5.
            File.WriteAllLines(pbd, new[] { "1 0 0 1", "2 10 0 2", "3 0 10 3", "4 10 10 4", "5 5 5 5" });
            return pbd;
        }

        /// <summary>Bod 1 (0, 0) uvnitř pětiúhelníku bodů 2–6; hranici modelu tvoří body 4, 5, 8, 7.</summary>
        private static readonly double[,] xy = { { 0, 0 }, { 10, 0 }, { 3, 9.5 }, { -8, 6 }, { -8, -6 }, { 3, -9.5 }, { 25, 20 }, { -6, -25 } };

        /// <summary>Model z bodů xy s výškou z(x, y), jak ho dělá GenDMT32.</summary>
        private static Model Teren(TempDir t, Func<double, double, double> z)
        {
            // Every generation in these tests first creates an empty GenNet1.dmi in the temp
            // directory.
            File.WriteAllText(t.File("GenNet1.dmi"), "");
            var radky = new string[xy.GetLength(0)];
            for (int i = 0; i < radky.Length; i++)
                radky[i] = FormattableString.Invariant($"{i + 1} {xy[i, 1]} {xy[i, 0]} {z(xy[i, 0], xy[i, 1])}");
            File.WriteAllLines(t.File("teren.pbd"), radky);
            Assert.False(Okno(() => Generace.GenerRun(t.File("teren.pbd"))));
            return new Model(t.File("teren"), LockMode._MBF_LOCK, What._DMTD_BO);
        }

        /// <summary>
        /// A plane gives zero curvature, and the height found inside the model must equal Rovina
        /// exactly.
        /// </summary>
        private static double Rovina(double x, double y) => 200 + 0.3 * x - 0.2 * y;

        [Fact]
        public void DejSousedyDaVsechnySousedyVnitrnihoIHranicnihoBodu()
        {
            using (var t = new TempDir())
            {
                var M = Teren(t, Rovina);
                // The centre point 1 touches all five ring points. Point 5 at (-8, -6) lies on the
                // boundary, so its neighbours are 1, 4, 6 and 8.
                Assert.Equal(new[] { 2, 3, 4, 5, 6 }, M.DejSousedy(1).OrderBy(i => i));
                Assert.Equal(new[] { 1, 4, 6, 8 }, M.DejSousedy(5).OrderBy(i => i));
                M.dmtdend();
            }
        }

        // IDisposable dovoluje druhý Dispose; nativní paměť se podruhé uvolnit nesmí (dvojí free shodí proces).
        [Fact]
        public void DruhyDisposeNeuvolniPametZnovu()
        {
            using (var t = new TempDir())
            {
                var M = Teren(t, Rovina);
                var mb = new MB(t.File("c.mbo"), Mode._MBF_O_CREATE, LockMode._MBF_LOCK, typeof(int));
                mb.mbwrit(7, 1);
                mb.mbend();
                var P = new Pruchod(M.tdmtd);
                var R = new Rotace(M.tdmtd, 0, 1, RotaceSmer._ROTKLADNE);
                M.dmtdend();
                // Each object is disposed twice, even after dmtdend and mbend have already run.
                foreach (IDisposable d in new IDisposable[] { M.bod, M.hrana, M.troj, P, R, mb, M })
                {
                    d.Dispose();
                    d.Dispose();
                }
            }
        }

        [Fact]
        public void KrivostRovinyJeNulaAParaboloiduKladna()
        {
            using (var t = new TempDir())
            {
                var M = Teren(t, Rovina);
                Assert.Equal(0, M.GaussianCurvature(1, M.DejSousedy(1)), 9);
                M.MeanCurvature(1, M.DejSousedy(1), out _, out _, out _, out double kh, out _, out _, out _);
                Assert.Equal(0, kh, 9);
                M.dmtdend();
                // On x² + y² both the Gaussian and the mean curvature at the origin must come out
                // positive.
                M = Teren(t, (x, y) => x * x + y * y);
                Assert.True(M.GaussianCurvature(1, M.DejSousedy(1)) > 0);
                M.MeanCurvature(1, M.DejSousedy(1), out _, out _, out double kz, out kh, out _, out _, out _);
                Assert.True(kh > 0 && kz > 0);
                M.dmtdend();
            }
        }

        [Fact]
        public void BodlinDaVyskuRovinyUvnitrANicVne()
        {
            using (var t = new TempDir())
            {
                var M = Teren(t, Rovina);
                var P = new Pruchod(M.tdmtd);
                // (1, 2) lies inside, so the height is 200 + 0.3 − 0.4 = 199.9.
                Assert.True(P.bodlin(1, 2, out double z));
                Assert.Equal(Rovina(1, 2), z, 9);
                // x = 30 lies beyond the largest model x of 25, so no height is returned.
                Assert.False(P.bodlin(30, -20, out z));
                M.dmtdend();
            }
        }

        [Fact]
        public void ModelZapsanyPresNahraduSeOtevreAExportuje()
        {
            using (var t = new TempDir())
            {
                string m = t.File("maly");
                var nov = new Model(m, LockMode._MBF_LOCK, What._DMTD_BO, What._DMTD_BO, What._DMTD_BO, What._DMTD_BO);
                nov.putbo(new Tbo { x = 100.5, y = 200.25, z = 3 }, 1);
                nov.putbo(new Tbo { x = 101, y = 201, z = 0.5 }, 2);
                nov.dmtdend();

                // 008 FormDownsampleBase: otevřít a spočítat body
                var M = new Model(m, LockMode.acDMT_lck_SHU, What.acDMT_BOD);
                Assert.Equal(2, M.maxbo());
                Assert.Equal(101, M.getbo(2).x);
                // 010: bod po bodu čtení a zápis
                M.bod.get(1);
                M.bod.z = 7;
                M.bod.put(1);
                M.dmtdend();

                Model.ToPbd(m, null);
                // ToPbd writes number, y, x and z to three decimals, including the z changed to 7.
                Assert.Equal(new[] { "1 200.250 100.500 7.000", "2 201.000 101.000 0.500" }, File.ReadAllLines(m + ".pbd"));
                Model.ToXyz(m);
                // ToXyz writes x, y, z, and 0.5 appears as .500 without a leading zero.
                Assert.Equal(new[] { "100.500 200.250 7.000", "101.000 201.000 .500" }, File.ReadAllLines(m + ".xyz"));
                Model.BodToPbd(m + ".bod", t.File("b.pbd"));
                Assert.Equal(File.ReadAllLines(m + ".pbd"), File.ReadAllLines(t.File("b.pbd")));
            }
        }

        [Fact]
        public void GenerRunDaModelSHranamiATrojuhelniky()
        {
            using (var t = new TempDir())
            {
                File.WriteAllText(t.File("GenNet1.dmi"), "");
                // A square with its centre triangulates into 4 triangles and 8 edges: 4 sides and
                // 4 spokes, since 5 − 8 + 4 = 1.
                Assert.False(Okno(() => Generace.GenerRun(Pbd(t))));
                var M = new Model(t.File("teren"), LockMode._MBF_LOCK, What._DMTD_BO);
                Assert.Equal(5, M.maxbo());
                Assert.Equal(8, M.maxhr());
                Assert.Equal(4, M.maxtr());
                M.bod.get(4);
                Assert.Equal(new[] { 10.0, 10.0, 4.0 }, new[] { M.bod.x, M.bod.y, M.bod.z });
                // každá hrana trojúhelníku 1 ho uvádí jako sousední
                M.troj.get(1);
                foreach (int h in new[] { M.troj.ih0, M.troj.ih1, M.troj.ih2 })
                {
                    M.hrana.get(h);
                    Assert.Contains(1, new[] { M.hrana.it1, M.hrana.it2 });
                }
                Assert.Equal("4", M.NazevBodu(4));
                M.dmtdend();
            }
        }

        [Fact]
        public void PregenerovatModelNecha6Souboru()
        {
            using (var t = new TempDir())
            {
                File.WriteAllText(t.File("GenNet1.dmi"), "");
                Assert.False(Okno(() => Generace.GenerRun(Pbd(t))));
                string m = t.File("teren");
                // Deletes six derived files, which PregenerovatModel must then recreate from what
                // remains.
                foreach (string p in new[] { ".bpr", ".trj", ".hrn", ".rbo", ".prt", ".ggp" })
                    File.Delete(m + p);
                DmtTools.PregenerovatModel(m);
                foreach (string p in new[] { ".bpr", ".trj", ".hrn", ".rbo", ".prt", ".ggp" })
                    Assert.True(File.Exists(m + p), p);
                // The 8 edges take 18 bytes each in .hrn, giving 144 bytes.
                Assert.Equal(8 * 18, new FileInfo(m + ".hrn").Length);
            }
        }
    }
}
