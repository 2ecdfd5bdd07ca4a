/*
 * Exercises the point-cloud filter forms end to end. Each test writes a synthetic cloud as a
 * binary .bod file and opens the form with that file as firstFill. It then types the output path
 * into the fileOut control, applies optional settings and clicks Ok. Filtruj runs this sequence
 * inside a Dialogy, so every message box raised during the run is recorded and closed. The tests
 * then check those texts and count the 24-byte records in the output. The last two tests drive
 * FormRovina step by step to check failure paths: a run on only two points, and a generator stub
 * that writes nothing.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using BriteLor;
using Xunit;

namespace Tests.BriteLorJobs
{
    public class FiltryMracnaTests
    {
        /// <summary>Zapíše .bod (ploché doubly Y, X, Z).</summary>
        private static void Bod(string soubor, IEnumerable<double[]> body)
        {
            // Each point is written as three doubles of 8 bytes each, so one record takes 24
            // bytes; Pocet relies on that size.
            using (var w = new BinaryWriter(File.Create(soubor)))
                foreach (var b in body)
                {
                    // Values are written in array order, and Mracno builds each point as {i, j,
                    // z}, so the two grid indices come first.
                    w.Write(b[0]); w.Write(b[1]); w.Write(b[2]);
                }
        }

        /// <summary>
        /// Divides the file length by the 24-byte record size; for example, 64 points give 1536
        /// bytes and a count of 64.
        /// </summary>
        private static long Pocet(string soubor) => new FileInfo(soubor).Length / 24;

        /// <summary>Rovina z = 0,5y + 0,2x + 10 na mřížce 8×8 a tři body mimo ni.</summary>
        private static List<double[]> Mracno()
        {
            var body = new List<double[]>();
            // The 8×8 grid yields 64 points. The (i + j) % 2 term lifts every other point by 0.02,
            // so the grid is only close to planar; for example, i = 1, j = 0 gives 0.5 + 10 + 0.02
            // = 10.52.
            for (int i = 0; i < 8; i++)
                for (int j = 0; j < 8; j++)
                    body.Add(new[] { i * 1.0, j * 1.0, 0.5 * i + 0.2 * j + 10 + ((i + j) % 2) * 0.02 });
            // At (3.5, 3.5) the plane is 0.5·3.5 + 0.2·3.5 + 10 = 12.45, so 25 lies far above it.
            body.Add(new[] { 3.5, 3.5, 25.0 });
            // At (50, 50) the plane gives 45, so this point lies 5 below it and also far outside
            // the grid.
            body.Add(new[] { 50.0, 50.0, 40.0 });
            // At (2, 6) the plane gives 12.2, so 5 lies well below it.
            body.Add(new[] { 2.0, 6.0, 5.0 });
            return body;
        }

        /// <summary>
        /// Searches the form's whole control tree and takes the first match; indexing the empty
        /// result throws if no control has that name.
        /// </summary>
        private static T Prvek<T>(Form f, string jmeno) where T : Control => (T)f.Controls.Find(jmeno, true)[0];

        /// <summary>Stiskne Ok a čeká, až běh skončí (kurzor se vrátí nebo se okno zavře).</summary>
        private static void Ok(FormDownsampleBase f)
        {
            Prvek<Button>(f, "buttonOk").PerformClick();
            // Cekej gives up after its default 30000 ms even if neither condition holds, so a
            // stuck run fails on the later asserts instead of blocking forever.
            Dialogy.Cekej(() => f.IsDisposed || f.Cursor != Cursors.WaitCursor);
        }

        private static List<string> Filtruj(FormDownsampleBase f, string vstup, string vystup, System.Action nastav = null)
        {
            // Created before Show, so messages raised while the form loads are captured as well.
            using (var d = new Dialogy())
            {
                // Set before Show, so the input path is in place when the form appears.
                f.firstFill = vstup;
                f.Show();
                Dialogy.Cekej(() => f.Visible);
                Prvek<FileIn>(f, "fileOut").ComText(vystup);
                // Runs after the output path is set and before Ok, so it can change settings that
                // the run reads.
                nastav?.Invoke();
                Ok(f);
                return d.Texty;
            }
        }

        [Fact]
        public void RovinaPonechaBodyVTolerancRoviny()
        {
            using (var t = new TempDir())
            {
                Bod(t.File("m.bod"), Mracno());
                // 67 points go in, and the expected 64 means that exactly the three off-plane
                // points are dropped.
                var texty = Filtruj(new FormRovina(), t.File("m.bod"), t.File("r.bod"));
                Assert.Contains(": Hotovo", texty);
                Assert.Equal(64, Pocet(t.File("r.bod")));
            }
        }

        [Fact]
        public void OdlehleBodyVypadnou()
        {
            using (var t = new TempDir())
            {
                Bod(t.File("m.bod"), Mracno());
                var f = new FormFilterOutlier();
                // Sets the N field to 2 before the run; the result is again the 64 grid points.
                var texty = Filtruj(f, t.File("m.bod"), t.File("s.bod"), () => Prvek<TextBox>(f, "N").Text = "2");
                Assert.Contains(": Hotovo", texty);
                Assert.Equal(64, Pocet(t.File("s.bod")));
            }
        }

        [Fact]
        public void NepovedenyBehBezOrezuNesmazeVstupAChybaSeUkaze()
        {
            using (var t = new TempDir())
            using (var d = new Dialogy())
            {
                // dva body: cloud_viewer rovinu neurčí, běh skončí bez výsledku
                Bod(t.File("m.bod"), Mracno().GetRange(0, 2));
                // Writes a three-line polygon file into the temp directory before either run.
                File.WriteAllText(t.File("TmpPlgMaVoStBe.plg"), "0 0\n1 0\n1 1\n");
                var f = new FormRovina { firstFill = t.File("m.bod") };
                f.Show();
                Dialogy.Cekej(() => f.Visible);
                Prvek<FileIn>(f, "fileOut").ComText(t.File("r.bod"));
                var orez = Prvek<CheckBox>(f, "checkOmezitPlg");
                // The first run has clipping off and the second has it on, both on the same open
                // form. Afterwards the input must still exist and exactly one message, naming
                // m.dmi, must have been recorded.
                orez.Checked = false;
                Ok(f);
                orez.Checked = true;
                Ok(f);
                f.Close();
                Assert.True(File.Exists(t.File("m.bod")));
                Assert.Single(d.Texty);
                Assert.Contains("m.dmi", d.Texty[0]);
            }
        }

        [Fact]
        public void ChybaPoSpocteniBoduSeNeohlasiJakoHotovo()
        {
            using (var t = new TempDir())
            {
                Bod(t.File("m.bod"), Mracno());
                // generátor ve sdílené složce síť nezapíše: kopie výsledku .bpr selže
                File.WriteAllText(t.File("GenDMT32.exe"), "#!/bin/sh\n");
                // The stub holds only a shebang line, so once it is executable it runs and exits
                // without producing any output.
                System.Diagnostics.Process.Start("chmod", "+x " + t.File("GenDMT32.exe")).WaitForExit();
                // Points DMT_SHARED at the temp directory that holds the stub.
                System.Environment.SetEnvironmentVariable("DMT_SHARED", t.Path);
                var f = new FormRovina();
                try
                {
                    var texty = Filtruj(f, t.File("m.bod"), t.File("r.bod"), () => Prvek<CheckBox>(f, "checkGener").Checked = true);
                    // Expects a single message naming the missing TmpStBeBodOut.bpr instead of ":
                    // Hotovo", and expects the form to remain open.
                    Assert.Single(texty);
                    Assert.Contains("TmpStBeBodOut.bpr", texty[0]);
                    Assert.False(f.IsDisposed);
                }
                finally
                {
                    // Clears the variable and disposes the form in finally, so later tests neither
                    // inherit the stub path nor leave a form open.
                    System.Environment.SetEnvironmentVariable("DMT_SHARED", null);
                    f.Dispose();
                }
            }
        }
    }
}
