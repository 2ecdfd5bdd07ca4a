/*
 * Calls the Module1 functions of l2 the way a native host would. String arguments go in as ANSI C
 * strings in unmanaged memory, and files live in a TempDir. Each test checks the result on disk,
 * in SQLite, in an Excel workbook or in the return value. Functions that open a window run through
 * Obsluz. Obsluz starts a WinForms timer, and its ticks keep firing while the modal form's message
 * loop runs inside the call. The first tick that finds a form of the expected type hands it to a
 * scripted handler, which fills fields and clicks buttons.
 */
extern alias l2;
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using BriteLor;
using OfficeOpenXml;
using Xunit;
using M = l2::Module1;

namespace Tests.l2
{
    /// <summary>Funkce modulu l2 volané tak, jak je volal hostitel (řetězce C).</summary>
    public unsafe class L2Tests
    {
        /// <summary>
        /// The string is copied to HGlobal memory so the pointer stays valid for the whole
        /// native-style call.
        /// </summary>
        static sbyte* C(string s) => (sbyte*)Marshal.StringToHGlobalAnsi(s);

        /// <summary>Spustí volání; okno typu T, které mezitím vyskočí, obslouží daná akce (jednou).</summary>
        static void Obsluz<T>(Action<T> obsluha, Action volani) where T : Form
        {
            // The hotovo flag makes the handler run only once, even if the form is still open on
            // later ticks.
            bool hotovo = false;
            var t = new Timer { Interval = 200 };
            t.Tick += (s, e) =>
            {
                T f = Application.OpenForms.OfType<T>().FirstOrDefault();
                if (f != null && !hotovo) { hotovo = true; obsluha(f); }
            };
            t.Start();
            try { volani(); } finally { t.Stop(); t.Dispose(); }
            // This fails the test if the expected window never appeared during the call.
            Assert.True(hotovo);
        }

        /// <summary>
        /// The search is recursive and takes the first match, so it also finds controls nested in
        /// panels or group boxes.
        /// </summary>
        static C Prvek<C>(Form f, string name) where C : Control => (C)f.Controls.Find(name, true)[0];

        [Fact]
        public void fcq_typ_pole_OGR()
        {
            // OFTReal maps to double, and OFTDate has no mapped type, so the result is null.
            Assert.Equal(typeof(double), M.fcq(l2::OGRFieldType.OFTReal));
            Assert.Null(M.fcq(l2::OGRFieldType.OFTDate));
        }

        [Fact]
        public void ffm_kopiruje_jen_kdyz_cil_chybi()
        {
            using (var d = new TempDir())
            {
                File.WriteAllText(d.File("novy.ini"), "novy");
                Assert.True(M.ffm(C(d.File("novy.ini")), C(d.File("stary.ini"))));
                Assert.Equal("novy", File.ReadAllText(d.File("stary.ini")));
                // The second copy still returns true, but it leaves the existing target unchanged:
                // stary.ini keeps "novy".
                File.WriteAllText(d.File("novy.ini"), "novejsi");
                Assert.True(M.ffm(C(d.File("novy.ini")), C(d.File("stary.ini"))));
                Assert.Equal("novy", File.ReadAllText(d.File("stary.ini")));
            }
        }

        [Fact]
        public void ffr_neplatny_znak_jmena_souboru()
        {
            Assert.True(M.ffr(C("povodi_1")));
            // A name containing "/" is rejected.
            Assert.False(M.ffr(C("a/b")));
        }

        [Fact]
        public void ffv_kopiruje_tri_soubory_rastru()
        {
            using (var d = new TempDir())
            {
                foreach (string ext in new[] { ".grb", ".gri", ".dmi" }) File.WriteAllText(d.File("povodi" + ext), ext);
                // The source is given without an extension and the target with .grb. The .gri and
                // .dmi companions are copied next to the target under its base name.
                var name = new l2::std.ce { text = C(d.File("povodi")) };
                var dest = new l2::std.ce { text = C(d.File("kopie.grb")) };
                M.ffv(&name, &dest);
                Assert.Equal(".gri", File.ReadAllText(d.File("kopie.gri")));
                Assert.Equal(".dmi", File.ReadAllText(d.File("kopie.dmi")));
            }
        }

        [Fact]
        public void ffa_zapise_a_prepise_sloupec_jmena()
        {
            using (var d = new TempDir())
            {
                string db = d.File("geo.sqlite");
                M.ffa(C(db), C("parcely"), C("nazev"));
                M.ffa(C(db), C("parcely"), C("jmeno"));
                // Writing a second name for the same table replaces the first, so columnNames
                // holds exactly one row for parcely.
                var t = new SQLiteDatabase(db).GetDataTable("SELECT name FROM columnNames WHERE tab = 'parcely'");
                Assert.Equal("jmeno", Assert.Single(t.Rows.Cast<System.Data.DataRow>())[0]);
            }
        }

        [Fact]
        public void ffo_ffp_zkontroluje_a_prida_list_podle_predlohy()
        {
            using (var d = new TempDir())
            {
                string xls = d.File("protokol.xlsx");
                using (var p = new ExcelPackage(new FileInfo(xls)))
                {
                    p.Workbook.Worksheets.Add("Predloha").Cells["A1"].Value = "Povodí";
                    p.Save();
                }
                // ffo accepts a workbook containing the template sheet. ffp then appends P1 after
                // it, with the template's A1 content.
                Assert.True(M.ffo(C(xls)));
                M.ffp(C(xls), C("P1"), C("Predloha"));
                using (var p = new ExcelPackage(new FileInfo(xls)))
                {
                    Assert.Equal(new[] { "Predloha", "P1" }, p.Workbook.Worksheets.Select(w => w.Name).ToArray());
                    Assert.Equal("Povodí", p.Workbook.Worksheets["P1"].Cells["A1"].Value);
                }
            }
        }

        [Fact]
        public void fea_vrati_vlastni_toleranci_a_po_stornu_navrzenou()
        {
            double r = 0;
            Obsluz<FormUnionToler>(f =>
            {
                Prvek<RadioButton>(f, "radioVlastni").Checked = true;
                // The custom tolerance is typed with a decimal comma, and "0,25" must come back as
                // 0.25.
                Prvek<TextBox>(f, "textVlastni").Text = "0,25";
                Prvek<Button>(f, "buttonOk").PerformClick();
            }, () => r = M.fea(0.01, 0.05));
            Assert.Equal(0.25, r);
            // Storno makes fea return its first argument, 0.01, not 0.05.
            Obsluz<FormUnionToler>(f => Prvek<Button>(f, "buttonStorno").PerformClick(), () => r = M.fea(0.01, 0.05));
            Assert.Equal(0.01, r);
        }

        [Fact]
        public void fez_vrati_stisknute_tlacitko()
        {
            int r = 0;
            bool treti = true;
            Obsluz<ChoiceOneOrTwo>(f =>
            {
                // With fez(false), button3 is disabled, and clicking button2 makes the function
                // return 2.
                treti = Prvek<Button>(f, "button3").Enabled;
                Prvek<Button>(f, "button2").PerformClick();
            }, () => r = M.fez(false));
            Assert.Equal(2, r);
            Assert.False(treti);
        }
    }
}
