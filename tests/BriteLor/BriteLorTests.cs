/*
 * Tests BriteLor helpers against real files: SQLite tables filled in a transaction and joined, the
 * stored column name, copying an Excel sheet and writing cells, zip packing, argument splitting, a
 * mandatory file field, a process time limit and CSV quoting. Each file-based test works inside a
 * TempDir that is disposed when its using block ends, and builds its paths with File. The FileIn
 * test closes its message window with a timer, so nobody has to click it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BriteLor;
using OfficeOpenXml;
using Xunit;

namespace Tests.BriteLor
{
    public class BriteLorTests
    {
        /// <summary>
        /// Shared by par1, par2 and, through CreateNewTableWithSchema, the result table. The join
        /// keeps rows by ID_2, the only column of def.
        /// </summary>
        private static readonly List<string> Sloupce = new List<string> { "OGC_FID", "GEOMETRY", "ID", "ID_2", "TYPPPD_KOD", "KATUZE_KOD", "OBEC_KOD" };

        /// <summary>
        /// Values follow Sloupce order, so Radek("2", "b") gives {"2", "g", "i2", "b", "1",
        /// "600001", "500001"}, with OGC_FID 2 and ID_2 b.
        /// </summary>
        private static List<string> Radek(string fid, string id2)
        {
            return new List<string> { fid, "g", "i" + fid, id2, "1", "600001", "500001" };
        }

        [Fact]
        public void SQLiteConnecterVytvoriNaplniASpojiTabulky()
        {
            using (var t = new TempDir())
            {
                var db = new SQLiteConnecter(t.File("parcely.sqlite"));
                Assert.True(db.CreateTable("par1", Sloupce));
                Assert.True(db.CreateTable("par2", Sloupce));
                Assert.True(db.CreateTable("def", new List<string> { "ID_2" }));
                // Rows of par1 and par2 go in uncommitted between StartTransaction and
                // EndTransaction, while def rows use InsertIntoTable one by one.
                db.StartTransaction();
                Assert.True(db.InsertIntoTableWithoutCommit("par1", Sloupce, Radek("1", "a")));
                Assert.True(db.InsertIntoTableWithoutCommit("par1", Sloupce, Radek("2", "b")));
                Assert.True(db.InsertIntoTableWithoutCommit("par2", Sloupce, Radek("3", "c")));
                db.EndTransaction();
                Assert.True(db.InsertIntoTable("def", new List<string> { "ID_2" }, new List<string> { "b" }));
                Assert.True(db.InsertIntoTable("def", new List<string> { "ID_2" }, new List<string> { "c" }));
                // The target table must exist before the join, with par1's columns.
                Assert.True(db.CreateNewTableWithSchema("vysledek", "par1"));

                // The source rows have ID_2 a, b (par1) and c (par2), and def holds b and c. The
                // expected OGC_FID 2 and 3 mean that rows from both tables are kept only when
                // their ID_2 is in def.
                Assert.True(db.Parcely_kn_p_Join_Tables(new List<string> { "par1", "par2" }, "vysledek", "def"));

                var fid = db.GetDataTable("SELECT OGC_FID FROM vysledek ORDER BY OGC_FID").Rows.Cast<System.Data.DataRow>().Select(r => r[0].ToString());
                Assert.Equal(new[] { "2", "3" }, fid);
                // The pattern is passed with its quotes. 'par%' matches par1 and par2 but not def
                // or vysledek, and a null pattern lists every table. The result is sorted because
                // its order isn't assumed.
                Assert.Equal(new[] { "par1", "par2" }, db.GetTables("'par%'").OrderBy(s => s));
                db.TryDeleteTable("par2");
                Assert.DoesNotContain("par2", db.GetTables(null));
            }
        }

        [Fact]
        public void SetColumnForNameZapiseAPrepiseSloupecTabulky()
        {
            using (var t = new TempDir())
            {
                string f = t.File("a.sqlite");
                // The same table is set twice. Reading back NAZEV with a count of 1 shows that the
                // second call replaces the first instead of adding a row.
                SQLiteTools.SetColumnForName(f, "parcely", "TEXT_KM");
                SQLiteTools.SetColumnForName(f, "parcely", "NAZEV");
                Assert.Equal("NAZEV", SQLiteTools.GetColumnForName(f, "parcely"));
                Assert.Equal(1, SQLiteTools.GetNumberOfTabs(f, "parcely"));
            }
        }

        [Fact]
        public void XlsKontrolaKopieListuAZapisBunek()
        {
            using (var t = new TempDir())
            {
                string f = t.File("protokol.xlsx");
                // EPPlus builds and saves the template sheet Vzor before the BriteLor helpers open
                // the file.
                using (var p = new ExcelPackage(new FileInfo(f)))
                {
                    p.Workbook.Worksheets.Add("Vzor").Cells[1, 1].Value = "hlavička";
                    p.Save();
                }
                Assert.True(XlsTools.OpenCheck(f));
                // The copy must keep Vzor's A1 header, which is checked below.
                XlsTools.AddSheet(f, "Povodí 1", "Vzor");
                var w = new XlsWriterNet(f, "Povodí 1");
                // Row and column come first. A double stays numeric and a string stays text, as
                // the Assert.Equal checks on the reopened file show.
                w.Write(2, 1, 12.5);
                w.Write(2, 2, "plocha");
                w.Close();

                using (var p = new ExcelPackage(new FileInfo(f)))
                {
                    var ws = p.Workbook.Worksheets["Povodí 1"];
                    Assert.Equal("hlavička", ws.Cells[1, 1].Value);
                    Assert.Equal(12.5, ws.Cells[2, 1].Value);
                    Assert.Equal("plocha", ws.Cells[2, 2].Value);
                }
            }
        }

        [Fact]
        public void PackerZabaliARozbali()
        {
            using (var t = new TempDir())
            {
                // Both files are named a.txt, so the restored contents prove that Decompress keeps
                // the subfolder.
                Directory.CreateDirectory(t.File("in/sub"));
                File.WriteAllText(t.File("in/a.txt"), "A");
                File.WriteAllText(t.File("in/sub/a.txt"), "B");
                Packer.Compress(t.File("in"), t.File("x.zip"));
                Packer.Decompress(t.File("x.zip"), t.File("out"));
                Assert.Equal("A", File.ReadAllText(t.File("out/a.txt")));
                Assert.Equal("B", File.ReadAllText(t.File("out/sub/a.txt")));
            }
        }

        [Fact]
        public void ArgsParamsFlagsRozdeliParametryAPrepinace()
        {
            string[] param, flags;
            // Arguments starting with / or - become flags without that sign. The rest stay in
            // order as parameters.
            Tools.ArgsParamsFlags(new[] { "a.bod", "/x", "-y", "b" }, out param, out flags);
            Assert.Equal(new[] { "a.bod", "b" }, param);
            Assert.Equal(new[] { "x", "y" }, flags);
        }

        [Fact]
        public void FileInOdmitnePrazdnouPovinnouCestu()
        {
            var f = new FileIn { IsMandatory = true };
            bool zavreno = false;
            // Hlášení o chybějící cestě zavře časovač, test nečeká na uživatele.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form okno in Application.OpenForms.Cast<Form>().ToList())
                {
                    okno.Close();
                    zavreno = true;
                }
            };
            timer.Start();
            // The empty mandatory path returns false, and zavreno confirms that a window was
            // opened and closed.
            Assert.False(f.Proceed());
            timer.Stop();
            Assert.True(zavreno);
            // Without IsMandatory the same empty path passes.
            f.IsMandatory = false;
            Assert.True(f.Proceed());
        }

        [Fact]
        public void RunProcessPoLimituProcesUkonci()
        {
            using (var t = new TempDir())
            using (new Tests.BriteLorJobs.Dialogy())
            {
                // proces běží déle než limit 300 ms: skončí a soubor už nezapíše
                Tools.RunProcess("sh", "-c \"sleep 1; touch '" + t.File("konec") + "'\"", 300);
                // The wait of 1.5 s is longer than the 1 s the command needs. A missing file
                // afterwards shows the process was stopped, not merely slow.
                System.Threading.Thread.Sleep(1500);
                Assert.False(File.Exists(t.File("konec")));
            }
        }

        [Fact]
        public void CsvHodnotySCarkouUvozovkouARadkem()
        {
            using (var t = new TempDir())
            {
                var dt = new System.Data.DataTable();
                dt.Columns.Add("nazev");
                dt.Columns.Add("pozn");
                dt.Rows.Add("Dolní, Horní", "řekl \"ano\"\ndruhý");
                // The expected text quotes the field with a comma and doubles the inner quotes. It
                // keeps the newline inside quotes, and only the record separator follows
                // Environment.NewLine.
                Utils.ExportDataTableToCsv(dt, t.File("a.csv"));
                Assert.Equal("nazev,pozn\r\n\"Dolní, Horní\",\"řekl \"\"ano\"\"\ndruhý\"\r\n".Replace("\r\n", System.Environment.NewLine), File.ReadAllText(t.File("a.csv")));
            }
        }
    }
}
