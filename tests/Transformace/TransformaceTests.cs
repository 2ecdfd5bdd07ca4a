/*
 * Tests cover the point transformation dialog Form1 and its helper dialogs. A key is the 12
 * coefficients a11..a34 of a 3×4 affine matrix, read and written through named text boxes found by
 * reflection. Seznam builds the unmanaged list of identical points the form takes, while Vytvor
 * and Body write and read DMT models point by point. Odpovedi answers message boxes on a timer and
 * keeps their texts. Tests cover deriving a key and its inverse, a singular key, saving and
 * loading keys, transforming a model with edges and random errors, rotation about an axis, and
 * levelling a plane.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using BriteLor;
using CyraDex.DMT;
using Transformace_bodu;
using WmsTree2;
using Xunit;

namespace Tests.Transformace
{
    /// <summary>Zavře každé hlášení (MessageBox) odpovědí (Ano/OK, nebo danou) a zapamatuje si jeho text.</summary>
    internal sealed class Odpovedi : IDisposable
    {
        public readonly List<string> Texty = new List<string>();
        private readonly Timer timer = new Timer { Interval = 100 };
        public Odpovedi(DialogResult odpoved = DialogResult.Yes)
        {
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    if (f.GetType().Name == "MessageBoxForm")
                    {
                        // When the form type has no msgbox_text field, null is recorded.
                        Texty.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(f));
                        // Setting DialogResult closes the modal box with that answer.
                        f.DialogResult = odpoved;
                    }
            };
            timer.Start();
        }
        public void Dispose() { timer.Dispose(); }
    }

    public unsafe class TransformaceTests
    {
        // Tři páry (x, y, x', y') podobnosti X' = 0.8X - 0.6Y + 100, Y' = 0.6X + 0.8Y + 50.
        static readonly double[] Pary = { 0, 0, 100, 50, 10, 0, 108, 56, 0, 10, 94, 58 };
        /// <summary>
        /// Each row reads a*1 a*2 a*3 a*4; the third row (0, 0, 1, 0) leaves Z unchanged.
        /// </summary>
        static readonly double[] Podobnost = { 0.8, -0.6, 0, 100, 0.6, 0.8, 0, 50, 0, 0, 1, 0 };
        static readonly string[] Kolonky = { "a11", "a12", "a13", "a14", "a21", "a22", "a23", "a24", "a31", "a32", "a33", "a34" };

        /// <summary>Seznam identických bodů, jak ho předává hostitel (stubs/Host/Transformace.cs).</summary>
        static PointList* Seznam(double[] c)
        {
            // Each PointArray covers four doubles from begin to end; end points one past the last
            // element.
            int n = c.Length / 4;
            var list = (PointList*)Marshal.AllocHGlobal(sizeof(PointList));
            list->begin = (PointArray*)Marshal.AllocHGlobal(n * sizeof(PointArray));
            list->end = list->begin + n;
            for (int i = 0; i < n; i++)
            {
                list->begin[i].begin = (double*)Marshal.AllocHGlobal(4 * sizeof(double));
                list->begin[i].end = list->begin[i].begin + 4;
                for (int j = 0; j < 4; j++) list->begin[i].begin[j] = c[i * 4 + j];
            }
            return list;
        }

        static Form1 Otevri(string model)
        {
            // "m.bod" need not exist for tests that only work with the key.
            var f = new Form1(model, Seznam(Pary));
            f.Show();
            Application.DoEvents();
            return f;
        }

        /// <summary>
        /// Looks up a private or public instance field by name; a missing name fails with an
        /// exception.
        /// </summary>
        static T Pole<T>(object o, string jmeno) =>
            (T)o.GetType().GetField(jmeno, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
        static void Klik(object o, string jmeno) => Pole<Button>(o, jmeno).PerformClick();
        /// <summary>
        /// Klic parses with the current culture; Nastav writes the "R" round-trip format so values
        /// survive the text boxes.
        /// </summary>
        static double[] Klic(Form1 f) => Kolonky.Select(k => double.Parse(Pole<TextBox>(f, k).Text)).ToArray();
        static void Nastav(Form1 f, double[] k) { for (int i = 0; i < 12; i++) Pole<TextBox>(f, Kolonky[i]).Text = k[i].ToString("R"); }
        /// <summary>
        /// Compares each value to 6 decimal places.
        /// </summary>
        static void Shoda(double[] cekany, double[] k) { for (int i = 0; i < cekany.Length; i++) Assert.Equal(cekany[i], k[i], 6); }

        static string Vytvor(TempDir t, string jmeno, double[] xyz)
        {
            string m = t.File(jmeno);
            var M = new Model(m, LockMode._MBF_LOCK, What._DMTD_BO, What._DMTD_BO, What._DMTD_BO, What._DMTD_BO);
            for (int i = 0; i < xyz.Length / 3; i++)
                M.putbo(new Tbo { x = xyz[3 * i], y = xyz[3 * i + 1], z = xyz[3 * i + 2] }, i + 1);
            M.dmtdend();
            return m;
        }

        static double[] Body(string model)
        {
            var M = new Model(model, LockMode._MBF_LOCK, What._DMTD_BO);
            // Reads points 1 to maxbo as flat x, y, z triples.
            var r = Enumerable.Range(1, M.maxbo()).SelectMany(i => { Tbo b = M.getbo(i); return new[] { b.x, b.y, b.z }; }).ToArray();
            M.dmtdend();
            return r;
        }

        [Theory]
        [InlineData("radio1par")]
        [InlineData("radio2pary")]
        [InlineData("radio3pary")]
        public void KlicZIdentickychBodu(string volba)
        {
            using (var f = Otevri("m.bod"))
            {
                Klik(f, "buttonIdent");
                var ident = Application.OpenForms.OfType<FormIdenticke>().Single();
                Pole<RadioButton>(ident, volba).Checked = true;
                // The angle atan2(0.6, 0.8) is about 36.87°, matching the rotation in Podobnost.
                Pole<TextBox>(ident, "uhel").Text = (Math.Atan2(0.6, 0.8) * 180 / Math.PI).ToString("R");
                Klik(ident, "buttonOki");
                Shoda(Podobnost, Klic(f));
                if (volba == "radio3pary")
                {
                    // Inverzní klíč: X = 0.8X' + 0.6Y' - 110, Y = -0.6X' + 0.8Y' + 20
                    Klik(f, "buttonInvers");
                    // Check: (100, 50) gives 0.8·100 + 0.6·50 − 110 = 0 and −0.6·100 + 0.8·50 + 20
                    // = 0, returning the origin.
                    Shoda(new double[] { 0.8, 0.6, 0, -110, -0.6, 0.8, 0, 20, 0, 0, 1, 0 }, Klic(f));
                }
            }
        }

        [Fact]
        public void IdentickeBodyBezParuOtevrePrazdnyRadek()
        {
            // hostitel bez identických bodů předá prázdný seznam (začátek i konec null)
            var list = (PointList*)Marshal.AllocHGlobal(sizeof(PointList));
            // Even with a null begin and end, the grid shows one row.
            list->begin = list->end = null;
            using (var f = new Form1("m.bod", list))
            {
                f.Show();
                Klik(f, "buttonIdent");
                var ident = Application.OpenForms.OfType<FormIdenticke>().Single();
                Application.DoEvents();
                Assert.Equal(1, Pole<DataGridView>(ident, "identGrid").RowCount);
                ident.Close();
            }
        }

        [Fact]
        public void SingularniKlicZustane()
        {
            using (var f = Otevri("m.bod"))
            {
                // Rows (1, 2) and (2, 4) give a 2×2 determinant of 1·4 − 2·2 = 0, so inversion
                // leaves the key unchanged.
                var k = new double[] { 1, 2, 0, 5, 2, 4, 0, 6, 0, 0, 1, 0 };
                Nastav(f, k);
                Klik(f, "buttonInvers");
                Shoda(k, Klic(f));
            }
        }

        [Fact]
        public void KlicDoSouboruAZpet()
        {
            using (var t = new TempDir())
            using (var d = new Odpovedi())
            using (var f = Otevri("m.bod"))
            {
                Nastav(f, Podobnost);
                Pole<TextBox>(f, "zchyba").Text = "3";
                Pole<FileIn>(f, "outklicfiledlg").ComText(t.File("k.klc"));
                Klik(f, "buttonKlicOut");
                // The key and zchyba are cleared before loading, so the asserts show values that
                // came from the file.
                Nastav(f, new double[12]);
                Pole<TextBox>(f, "zchyba").Text = "0";
                Pole<FileIn>(f, "inklicfiledlg").ComText(t.File("k.klc"));
                Klik(f, "buttonKlicIn");
                Shoda(Podobnost, Klic(f));
                Assert.Equal(3, double.Parse(Pole<TextBox>(f, "zchyba").Text));
                Assert.Contains("Hodnoty Klíče byly načteny do kolenek.", d.Texty);
            }
        }

        [Fact]
        public void KlicNeprepiseSouborPoNeAniBezJmena()
        {
            using (var t = new TempDir())
            using (var d = new Odpovedi(DialogResult.No))
            using (var f = Otevri("m.bod"))
            {
                // The file already exists, so saving asks to overwrite; answering No keeps its
                // content.
                File.WriteAllText(t.File("k.klc"), "stary klic");
                Nastav(f, Podobnost);
                Pole<FileIn>(f, "outklicfiledlg").ComText(t.File("k.klc"));
                Klik(f, "buttonKlicOut");
                Assert.Equal("stary klic", File.ReadAllText(t.File("k.klc")));
                // prázdné jméno: jen hlášení, dialog zůstane otevřený
                Pole<FileIn>(f, "outklicfiledlg").ComText("");
                Klik(f, "buttonKlicOut");
                Assert.False(f.IsDisposed);
                // Two messages: the overwrite prompt and the empty-name notice.
                Assert.Equal(2, d.Texty.Count);
            }
        }

        [Fact]
        public void ChybejiciSouborKliceNicNenacte()
        {
            using (var t = new TempDir())
            using (var d = new Odpovedi())
            using (var f = Otevri("m.bod"))
            {
                Nastav(f, Podobnost);
                Pole<FileIn>(f, "inklicfiledlg").ComText(t.File("chybi.klc"));
                Klik(f, "buttonKlicIn");
                Pole<FileIn>(f, "inklicDMT").ComText(t.File("chybi.bod"));
                Klik(f, "buttonklicDMT");
                Shoda(Podobnost, Klic(f));
                Assert.Equal(2, d.Texty.Count);
                // One message for the key file and one for the DMT model, while the key in the
                // boxes stays unchanged.
                Assert.All(d.Texty, x => Assert.StartsWith("Soubor neexistuje", x));
            }
        }

        /// <summary>F1 jako pod Mono: klávesu dostane prvek s fokusem, formulář jen přes KeyPreview.</summary>
        [Fact]
        public void F1OtevreNapovedu()
        {
            using (var t = new TempDir())
            {
                File.WriteAllText(t.File("client.ini"), "[Settings]\r\nVerze=24.4.1\r\n");
                foreach (Form f in new Form[] { Otevri("m.bod"), new FormWmsMain(), new FormRovina { firstFill = "" } })
                {
                    f.Show();
                    Application.DoEvents();
                    Control c = f;
                    while (c.Controls.Count > 0) c = c.Controls[0];
                    typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(c, new object[] { Message.Create(c.Handle, 0x100, (IntPtr)Keys.F1, IntPtr.Zero) });
                    // Exactly one HelpWindow must have opened; it is closed before the next form.
                    Assert.Single(Application.OpenForms.OfType<HelpWindow>()).Close();
                    f.Close();
                }
            }
        }

        [Fact]
        public void TransformaceModeluZapiseBodyAKlicDoDmi()
        {
            using (var t = new TempDir())
            using (var d = new Odpovedi())
            {
                // Three points: (0, 0, 5), (10, 0, 6) and (0, 10, 7).
                string vstup = Vytvor(t, "vstup", new double[] { 0, 0, 5, 10, 0, 6, 0, 10, 7 });
                File.WriteAllText(vstup + ".hrn", "");
                var f = Otevri(vstup + ".bod");
                // převzít hrany: dotaz na reset klíče se potvrdí, klíč se zadá až potom
                Pole<CheckBox>(f, "checkZachovatHrany").Checked = true;
                Nastav(f, Podobnost);
                Pole<FileIn>(f, "outfiledlg").ComText(t.File("vystup.bod"));
                Klik(f, "button1");
                Assert.True(f.IsDisposed);
                // The similarity maps the points to (100, 50), (108, 56) and (94, 58); Z is kept
                // because a33 = 1.
                Shoda(new double[] { 100, 50, 5, 108, 56, 6, 94, 58, 7 }, Body(t.File("vystup")));
                // With edges kept, the output model gets its own .hrn.
                Assert.True(File.Exists(t.File("vystup.hrn")));
                // klíč, kterým byl model vytvořen, se načte z jeho .dmi
                using (var g = Otevri(vstup + ".bod"))
                {
                    Pole<FileIn>(g, "inklicDMT").ComText(t.File("vystup.bod"));
                    Klik(g, "buttonklicDMT");
                    Shoda(Podobnost, Klic(g));
                }
            }
        }

        [Fact]
        public void NahodnaChybaMaZadaneSigmy()
        {
            using (var t = new TempDir())
            {
                // Uses 3000 points at the origin, so the output holds only the added errors.
                string vstup = Vytvor(t, "vstup", new double[3 * 3000]);
                var f = Otevri(vstup + ".bod");
                Pole<TextBox>(f, "xchyba").Text = "1";
                Pole<TextBox>(f, "ychyba").Text = "2";
                Pole<TextBox>(f, "zchyba").Text = "3";
                Pole<FileIn>(f, "outfiledlg").ComText(t.File("vystup.bod"));
                Klik(f, "button1");
                double[] b = Body(t.File("vystup"));
                for (int osa = 0; osa < 3; osa++)
                {
                    var v = Enumerable.Range(0, 3000).Select(i => b[3 * i + osa]).ToArray();
                    double prumer = v.Average();
                    // The sample standard deviation divides by n − 1; sigmas 1, 2, 3 must match
                    // within ±8% and the means must stay within ±0.2 σ.
                    double sd = Math.Sqrt(v.Sum(x => (x - prumer) * (x - prumer)) / (v.Length - 1));
                    Assert.InRange(sd, 0.92 * (osa + 1), 1.08 * (osa + 1));
                    Assert.InRange(prumer, -0.2 * (osa + 1), 0.2 * (osa + 1));
                }
            }
        }

        [Fact]
        public void KlicOtocenimKolemOsy()
        {
            using (var f = Otevri("m.bod"))
            {
                Klik(f, "buttonOsaUhel");
                var osa = Application.OpenForms.OfType<FormOsaUhel>().Single();
                var bod = Pole<TextBox[]>(osa, "bod");
                var smer = Pole<TextBox[]>(osa, "smer");
                bod[0].Text = "1"; bod[1].Text = "2"; bod[2].Text = "3";
                smer[0].Text = "1"; smer[1].Text = "0"; smer[2].Text = "0";
                Pole<TextBox>(osa, "uhel").Text = "90";
                Klik(osa, "buttonOki");
                // 90° kolem osy X bodem (1, 2, 3): Y' = -Z + 5, Z' = Y + 1
                Shoda(new double[] { 1, 0, 0, 0, 0, 0, -1, 5, 0, 1, 0, 1 }, Klic(f));
            }
        }

        [Fact]
        public void SklopeniRovinyDaKonstantniZ()
        {
            using (var t = new TempDir())
            {
                var xyz = new double[] { 0, 0, 0, 10, 0, 0, 0, 10, 0, 10, 10, 0, 5, 3, 0 };
                // Every point lies on the plane z = 0.5x + 0.2y + 3.
                for (int i = 0; i < 5; i++) xyz[3 * i + 2] = 0.5 * xyz[3 * i] + 0.2 * xyz[3 * i + 1] + 3;
                string vstup = Vytvor(t, "sklon", xyz);
                using (var f = Otevri(vstup + ".bod"))
                {
                    Klik(f, "buttonSklop");
                    var k = Klic(f);
                    // The third row of the key must be a unit vector.
                    Assert.Equal(1, k[8] * k[8] + k[9] * k[9] + k[10] * k[10], 9);
                    var z = Enumerable.Range(0, 5).Select(i => k[8] * xyz[3 * i] + k[9] * xyz[3 * i + 1] + k[10] * xyz[3 * i + 2] + k[11]).ToArray();
                    // All five points get the same Z', so the plane is mapped to a constant
                    // height.
                    foreach (double zi in z) Assert.Equal(z[0], zi, 6);
                }
            }
        }
    }
}
