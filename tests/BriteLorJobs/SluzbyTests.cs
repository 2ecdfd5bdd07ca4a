/*
 * Tests the code that calls network services by pointing each configured URL at a local Server.
 * The Server answers every request with the bytes its lambda returns and records request paths in
 * Cesty and request bodies in Tela. Each test writes the Server's Url into the relevant ini key or
 * constructor, calls the code, and checks both what was requested and what was produced. Dialogy
 * closes any message boxes. Some tests install a WindowsFormsSynchronizationContext, so callbacks
 * posted to it run while Cekej pumps messages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using BriteLor;
using CyraDex.Lib;
using Microsoft.Win32;
using Xunit;

namespace Tests.BriteLorJobs
{
    /// <summary>Úlohy, které volají služby: ty běží jako Server na 127.0.0.1.</summary>
    public class SluzbyTests
    {
        [Fact]
        public void KatastralniUzemiSeStahneRozbaliASmaze()
        {
            byte[] zip;
            using (var ms = new MemoryStream())
            {
                // Builds a zip in memory with one entry, 600001/PARCELY_KN_P.shp, containing
                // "shp". The archive is disposed before ToArray because ZipArchive writes its
                // central directory on dispose.
                using (var a = new ZipArchive(ms, ZipArchiveMode.Create))
                using (var w = new StreamWriter(a.CreateEntry("600001/PARCELY_KN_P.shp").Open()))
                    w.Write("shp");
                zip = ms.ToArray();
            }
            using (var t = new TempDir())
            using (var s = new Server(r => zip))
            using (new Dialogy())
            {
                Ini.WriteToIni(DmtPath.GetDmtIniName(), "Sluzby", "cuzk", s.Url);
                // start programu: tar = bsdtar ze složky bsdtar vedle programu
                string path = Environment.GetEnvironmentVariable("PATH");
                // Prepends the bsdtar folder beside the test binaries to PATH; the old value is
                // restored right after the download.
                Environment.SetEnvironmentVariable("PATH", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bsdtar") + Path.PathSeparator + path);
                string dir = t.File("KatMap");
                DownloadKUFromCUZK.DeleteFilesFromKatMapDir(dir);
                string ku = new DownloadKUFromCUZK(FormatTypes.shp, "1;600001;Testov").DownloadKu(dir);
                Environment.SetEnvironmentVariable("PATH", path);

                // The expected request path is built from the format and the 600001 code in the
                // argument string.
                Assert.Equal("/shp/ku/epsg-5514/600001.zip", s.Cesty[0]);
                Assert.Equal(Path.Combine(dir, "600001"), ku);
                Assert.Equal("shp", File.ReadAllText(Path.Combine(ku, "PARCELY_KN_P.shp")));
                // The extracted folder must contain the entry and the downloaded archive must be
                // gone.
                Assert.False(File.Exists(Path.Combine(dir, "downloadedKU.zip")));
                // A second cleanup must leave the KatMap directory completely empty.
                DownloadKUFromCUZK.DeleteFilesFromKatMapDir(dir);
                Assert.Empty(Directory.GetFileSystemEntries(dir));
            }
        }

        [Fact]
        public void NovaVerzeSeOhlasiINaCistemStroji()
        {
            string klic = DmtPath.RenmeRexRegName("ver");
            using (var t = new TempDir())
            using (var s = new Server(r => Encoding.UTF8.GetBytes("<Verze>20990315</Verze>")))
            using (var d = new Dialogy())
            {
                // Removes the registry key first, so the check runs as if on a machine that has
                // never stored it.
                Registry.CurrentUser.DeleteSubKeyTree(klic, false);
                Ini.WriteToIni(DmtPath.GetDmtIniName(), "Sluzby", "verze", s.Url + "verze.xml");
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                // The current version is passed as 20240101 and the server reports 20990315, which
                // the expected message shows as 2099.3.15.
                global::Verze.Verze.Down(20240101);
                // Pumps messages until the version message box has been captured.
                Dialogy.Cekej(() => d.Texty.Count > 0);
                // The check must also record LastTest under the registry key.
                bool zapsano = Registry.CurrentUser.OpenSubKey(klic)?.GetValue("LastTest") != null;
                Registry.CurrentUser.DeleteSubKeyTree(klic, false);

                Assert.Equal("/verze.xml", s.Cesty[0]);
                Assert.Contains("nová verze Northwind DMT (2099.3.15)", d.Texty[0]);
                Assert.Contains("nejvýše verzi 0.0.x", d.Texty[0]);
                Assert.True(zapsano);
            }
        }

        [Fact]
        public void AiOdpovedMeziZnackamiADotazSUvozovkami()
        {
            using (var t = new TempDir())
            using (var s = new Server(r => Encoding.UTF8.GetBytes("{\"text\": \"§Rovina \\\"A\\\"§\"}")))
            using (new Dialogy())
            {
                string ini = AiUtils.GetIniFile();
                Ini.WriteToIni(ini, "Url", "gemini", s.Url + "?key=");
                Ini.WriteToIni(ini, "Settings", "key", "cba");
                Ini.WriteToIni(ini, "Settings", "split", "§");
                string odpoved;
                using (var g = new Geminiclient("dotaz"))
                {
                    g.SetSplitMark2Context("");
                    g.SetContext("Kontext \\ cesta");
                    odpoved = g.GetResponse("Jak \"rovina\"?\nDruhý řádek");
                }
                // The answer is the text between the § marks with the JSON escapes undone.
                Assert.Equal("Rovina \"A\"", odpoved);
                Assert.Equal("/?key=abc", s.Cesty[0]);
                var json = (Dictionary<string, object>)new JavaScriptSerializer().DeserializeObject(s.Tela[0]);
                // Digs contents[0].parts[0].text out of the recorded request body, which must hold
                // both the context and the question.
                string text = (string)((Dictionary<string, object>)((object[])((Dictionary<string, object>)((object[])json["contents"])[0])["parts"])[0])["text"];
                Assert.Contains("Kontext \\ cesta", text);
                Assert.Contains("Jak \"rovina\"?\nDruhý řádek", text);

                string zaznam = Path.Combine(NaDisk.GetPath(), "1.txt");
                // Waits until the log file 1.txt under NaDisk.GetPath() exists and has content.
                Dialogy.Cekej(() => File.Exists(zaznam) && new FileInfo(zaznam).Length > 0);
                // záznam NaDisk je JSON i s uvozovkami, koncem řádku a zpětným lomítkem
                var z = (Dictionary<string, object>)((object[])new JavaScriptSerializer().DeserializeObject(File.ReadAllText(zaznam)))[0];
                Assert.Equal("Jak \"rovina\"?\nDruhý řádek", z["question"]);
                // The log keeps the raw response text, marks included, together with the question,
                // whose quotes, newline and backslash survive the JSON round trip.
                Assert.Equal("§Rovina \"A\"§", ((Dictionary<string, object>)z["response"])["text"]);
            }
        }

        [Fact]
        public void StahovaniPoVyprseniLimituSeNaPotvrzeniOpakuje()
        {
            int dotazy = 0;
            // Only the first request sleeps 1500 ms, longer than the 500 ms Timeout, so the first
            // attempt times out and any retry is answered at once.
            using (var t = new TempDir())
            using (var s = new Server(r => { if (Interlocked.Increment(ref dotazy) == 1) Thread.Sleep(1500); return Encoding.UTF8.GetBytes("obsah"); }))
            using (var d = new Dialogy { Odpoved = DialogResult.Yes })
            {
                var dl = new Downloader(s.Url + "cap.xml", t.File("cap.xml")) { Timeout = 500 };
                dl.TryDownloadFile();
                Assert.Single(d.Texty);
                Assert.Contains("Zkusit stáhnout znovu", d.Texty[0]);
                // After the retry the test expects the timeout raised from 500 to 4500 and the
                // file fully downloaded.
                Assert.Equal(4500, dl.Timeout);
                Assert.Equal("obsah", File.ReadAllText(t.File("cap.xml")));
            }
        }

        [Fact]
        public void StahovaniNaPozadiHlasiPrubehAJdeZrusit()
        {
            using (var t = new TempDir())
            using (var s = new Server(r => { Thread.Sleep(3000); return Encoding.UTF8.GetBytes("obsah"); }))
            {
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                var dl = new Downloader { Url = s.Url + "cap.xml", FileName = t.File("cap.xml") };
                int prubeh = 0;
                bool? zruseno = null;
                dl.DownloadTimeIntervalElapsed += (o, e) => Interlocked.Increment(ref prubeh);
                dl.DownloadFileCompleted += (o, e) => zruseno = e.Cancelled;
                dl.DownloadFileAsync();
                Dialogy.Cekej(() => prubeh > 2);
                // Cancels mid-download; the completed event must then report Cancelled and IsBusy
                // must be false.
                dl.CancelAsync();
                Dialogy.Cekej(() => zruseno != null);
                Assert.True(zruseno);
                Assert.False(dl.IsBusy);
            }
        }

        [Fact]
        public void ZaznamyAiJsonPrazdneISeznamem()
        {
            // bez dotazu prázdné pole; prvek seznamu s uvozovkou a zpětným lomítkem zůstane řetězcem JSON
            Assert.Empty((object[])new JavaScriptSerializer().DeserializeObject(new DataCollector().GetJson()));
            // Strips any trailing comma so that the string parses as a single JSON object.
            string json = CollectedData.SerializeToJson(new { context = new List<string> { "řekl \"ano\"", "C:\\data" } }).TrimEnd(',');
            var z = (Dictionary<string, object>)new JavaScriptSerializer().DeserializeObject(json);
            Assert.Equal(new object[] { "řekl \"ano\"", "C:\\data" }, (object[])z["context"]);
        }

        [Fact]
        public void StahovaniSmazOpakovaneHlasiKonecJednou()
        {
            int konce = 0;
            using (var t = new TempDir())
            using (var s = new Server(r => Encoding.UTF8.GetBytes("obsah")))
            {
                var dl = new DownloaderSmaz(s.Url, t.File("klient.ini"), "Sluzba");
                dl.DownloadFileCompleted += (o, e) => Interlocked.Increment(ref konce);
                dl.Download(s.Url + "a.xml", t.File("a.xml"));
                Dialogy.Cekej(() => konce > 0 && !dl.IsBusy);
                dl.Download(s.Url + "b.xml", t.File("b.xml"));
                Dialogy.Cekej(() => konce > 1 && !dl.IsBusy);
                // The extra 300 ms gives a late duplicate completion event time to arrive, so the
                // count of exactly 2 proves each download reports its end once.
                Thread.Sleep(300);
                Assert.Equal(2, konce);
                Assert.Equal("obsah", File.ReadAllText(t.File("b.xml")));
            }
        }
    }
}
