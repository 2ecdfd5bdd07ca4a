/*
 * Tests run the KML import task end to end. Spust packs one placemark into a KMZ whose only entry
 * is doc.kml. It writes the KMZ and output paths into kml.ini under section kos, runs ImportClass,
 * and returns the status the task left under Settings. The theory checks that the .kos output
 * holds the four corners of the placemark's bounding rectangle in S-JTSK, each within 0.2 m of the
 * expected value. A placemark with only a Point ends with status 1.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using CyraDex.Lib;
using Kml;
using Xunit;

namespace Tests.Kml
{
    public class KmlTests
    {
        // Spustí úlohu programu nad KMZ s jedním doc.kml a vrátí stav, který hostitel přečte.
        static int Spust(TempDir dir, string placemark)
        {
            string kmz = dir.File("in.kmz");
            using (var zip = ZipFile.Open(kmz, ZipArchiveMode.Create))
            using (var w = new StreamWriter(zip.CreateEntry("doc.kml").Open()))
                w.Write("<kml xmlns='http://www.opengis.net/kml/2.2'><Document><Placemark>" + placemark + "</Placemark></Document></kml>");
            // kml.ini lives in the TempDir folder; the import reads its input and output paths
            // from here.
            Ini.WriteToIni(dir.File("kml.ini"), "kos", "kosName", dir.File("out.kos"));
            Ini.WriteToIni(dir.File("kml.ini"), "kos", "kmzName", kmz);
            // Chybové hlášení odklikne časovač.
            var timer = new Timer { Interval = 200 };
            // No test form is open here, so every open form is an error box raised by the import,
            // and each one is closed.
            timer.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Close(); };
            timer.Start();
            var kultura = System.Threading.Thread.CurrentThread.CurrentCulture; // Import ji přepne na en-US
            try { new ImportClass().Run(); }
            finally { timer.Stop(); System.Threading.Thread.CurrentThread.CurrentCulture = kultura; }
            // The default -1 tells a run that wrote no status apart from success (0) and failure
            // (1).
            return Ini.ReadFromIniInt(dir.File("kml.ini"), "Settings", "status", -1, false);
        }

        // Očekávané S-JTSK (kladné Y, X) spočítal cs2cs z definice EPSG:5514: Praha (14.42,50.08 ...), Brno (16.6,49.19 ...).
        [Theory]
        [InlineData("<Polygon><outerBoundaryIs><LinearRing><coordinates>14.42,50.08,0 14.43,50.09,0 14.41,50.085,0 14.42,50.08,0</coordinates></LinearRing></outerBoundaryIs></Polygon>",
            743644.84, 742151.21, 1043823.18, 1042818.88)]
        [InlineData("<LineString><coordinates>16.6,49.19 16.62,49.2</coordinates></LineString>",
            598802.46, 597233.83, 1161255.23, 1160306.27)]
        [InlineData("<LineString><coordinates>\n\t16.6,49.19\n\t16.62,49.2\n</coordinates></LineString>",
            598802.46, 597233.83, 1161255.23, 1160306.27)]
        public void KmzDaObdelnikVSJtsk(string placemark, double ymax, double ymin, double xmax, double xmin)
        {
            // The third case puts newlines and tabs inside coordinates and must give the same
            // rectangle as the second.
            using (var dir = new TempDir())
            {
                Assert.Equal(0, Spust(dir, placemark));
                // Each .kos line is "Y X" separated by a space, parsed culture-independently.
                double[][] kos = File.ReadAllLines(dir.File("out.kos")).Select(l => l.Split(' ').Select(Tool.InvariantParse).ToArray()).ToArray();
                // Corner order is (ymax, xmax), (ymin, xmax), (ymin, xmin), (ymax, xmin).
                double[][] cekane = { new[] { ymax, xmax }, new[] { ymin, xmax }, new[] { ymin, xmin }, new[] { ymax, xmin } };
                Assert.Equal(4, kos.Length);
                for (int i = 0; i < 4; i++)
                    for (int j = 0; j < 2; j++)
                        Assert.InRange(kos[i][j], cekane[i][j] - 0.2, cekane[i][j] + 0.2);
            }
        }

        [Fact]
        public void KmzBezSouradnicNechaChybovyStav()
        {
            using (var dir = new TempDir())
                Assert.Equal(1, Spust(dir, "<Point><coordinates>14.42,50.08</coordinates></Point>"));
        }
    }
}
