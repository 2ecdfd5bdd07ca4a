/*
 * UI tests that drive FormWmsMain and its service-list, settings and transparency dialogs through
 * Okna.Scenar, then read back what was written to a temporary client.ini. Each test writes the
 * ini, queues its steps, and only then calls Application.Run, because the scenario timer ticks on
 * the message loop that Run starts. Each step matches the newest visible window and is retried
 * until it returns true. A CapServer answers the capabilities requests for the three listed
 * services, and the asserts read the ini through Cti and Klice after the main form has closed.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BriteLor;
using CyraDex.Lib;
using TreeViewNaseSpace;
using WmsTree2;
using Xunit;
using static Tests.WmsTree2.Okna;

namespace Tests.WmsTree2
{
    public class FormDialogyTest
    {
        /// <summary>
        /// Writes KresCOM=1 so the drawing host counts as already running, b as both last and
        /// active service, and three services a, b, c whose URLs are the server URL followed by
        /// their own name. Text in dalsi is inserted right after ActiveServer, so keys in it
        /// without a header of their own would land in Settings.
        /// </summary>
        static string ClientIni(TempDir t, CapServer srv, string dalsi = "")
        {
            string ini = t.File("client.ini");
            File.WriteAllText(ini, "[Synchro]\r\nKresCOM=1\r\n[Settings]\r\nVerze=24.4.1\r\nLastServer=b\r\nActiveServer=b\r\n" + dalsi
                + "[SRVList]\r\na=" + srv.Url + "a\r\nb=" + srv.Url + "b\r\nc=" + srv.Url + "c\r\n");
            return ini;
        }

        /// <summary>
        /// A main-window step that returns false until the layer tree has at least one node,
        /// meaning the active service's capabilities are loaded. Only then does it run akce and
        /// report the step as done.
        /// </summary>
        static Func<Form, bool> Nactena(Action<FormWmsMain> akce) => Okna.Okno<FormWmsMain>(f =>
        {
            if (Okna.Pole<TreeViewNase>(f, "treeView").Nodes.Count == 0) return false;
            akce(f);
            return true;
        });

        [Fact]
        public void Uprava_seznamu_posun_uprava_odpojeni_smazani_predvolby()
        {
            using (var t = new TempDir())
            using (var srv = new CapServer())
            {
                string ini = ClientIni(t, srv);
                // The preset file is copied beside the ini for the button2 step below. The
                // services it adds are the entries counted beyond c and b2 in the total of 24.
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "wms_prednastavene.xml"), t.File("wms_prednastavene.xml"));
                var fm = new FormWmsMain();
                // Open the list editor, move a down, edit the active b, confirm the disconnect,
                // rename it to b2, delete a, add the presets, close the editor, and cancel the
                // main form.
                Okna.Scenar(
                    Nactena(f => Okna.Klik(f, "editList")),
                    Okna.Okno<FormEdit>(f => { Okna.Klik(f, "downButton"); return true; }),      // a, c, b
                    Okna.Okno<FormEdit>(f => { Okna.Klik(f, "buttonEdit"); return true; }),
                    Okna.Zprava("bude odpojena", DialogResult.Yes),
                    Okna.Okno<FormNovaSluzba>(f => { Okna.Pole<TextBox>(f, "newName").Text = "b2"; Okna.Klik(f, "okButton"); return true; }),
                    Okna.Okno<FormEdit>(f =>
                    {
                        // This waits until the list shows three services again, so the delete runs
                        // only after the rename has been applied.
                        var lb = Okna.Pole<ListBox>(f, "listBox");
                        if (lb.Items.Count != 3) return false;
                        // Clearing first leaves item 0 as the only selection when button1 deletes.
                        // After the move, item 0 is a.
                        lb.ClearSelected();
                        lb.SelectedIndex = 0;
                        Okna.Klik(f, "button1");                                              // smazat a
                        return true;
                    }),
                    Okna.Okno<FormEdit>(f => { Okna.Klik(f, "button2"); return true; }),        // předvolby
                    Okna.Okno<FormEdit>(f => { f.BeginInvoke((Action)f.Close); return true; }),
                    Nactena(f => Okna.Klik(f, "buttonStorno")));
                Application.Run(fm);

                Assert.Equal(3, fm.Synchro);
                // After the disconnect is confirmed, ActiveServer is left empty even though b
                // still exists as b2.
                Assert.Equal("", Cti(ini, "Settings", "ActiveServer"));
                var seznam = Klice(ini, "SRVList");
                // With a deleted, c and b2 head the list in the order produced by the move.
                Assert.Equal(new[] { "c", "b2" }, seznam.Take(2));
                Assert.Equal(24, seznam.Length);
                // The rename keeps b's URL.
                Assert.Equal(srv.Url + "b", Cti(ini, "SRVList", "b2"));
                // Deleting a also removes its SRV\a section.
                Assert.Empty(Klice(ini, "SRV\\a"));
            }
        }

        [Fact]
        public void Smazani_vice_sluzeb_s_aktivni_ne_prvni_odpoji_kresleni()
        {
            using (var t = new TempDir())
            using (var srv = new CapServer())
            {
                string ini = ClientIni(t, srv);
                var fm = new FormWmsMain();
                Okna.Scenar(
                    Nactena(f => Okna.Klik(f, "editList")),
                    Okna.Okno<FormEdit>(f =>
                    {
                        var lb = Okna.Pole<ListBox>(f, "listBox");
                        // Two items are selected, so a single delete covers both a and the active
                        // b.
                        lb.ClearSelected();
                        lb.SetSelected(0, true);
                        lb.SetSelected(1, true);                                                // a a aktivní b
                        Okna.Klik(f, "button1");
                        return true;
                    }),
                    f => f is FormEdit ? Okna.Pole<ListBox>(f, "listBox").Items.Count == 1 : Okna.Zprava("bude odpojena", DialogResult.Yes)(f),
                    Okna.Okno<FormEdit>(f => { if (Okna.Pole<ListBox>(f, "listBox").Items.Count != 1) return false; f.BeginInvoke((Action)f.Close); return true; }),
                    Okna.Okno<FormWmsMain>(f => { Okna.Klik(f, "buttonStorno"); return true; }));
                Application.Run(fm);

                Assert.Equal(3, fm.Synchro);
                // Deleting the active service also clears LastServer, and only c is left in
                // SRVList.
                Assert.Equal("", Cti(ini, "Settings", "LastServer"));
                Assert.Equal(new[] { "c" }, Klice(ini, "SRVList"));
            }
        }

        [Fact]
        public void Pruhlednost_a_napoveda()
        {
            using (var t = new TempDir())
            using (var srv = new CapServer())
            {
                string ini = ClientIni(t, srv);
                // DMT_HELP points to the help folder in the test output directory while the form
                // is being constructed.
                Environment.SetEnvironmentVariable("DMT_HELP", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "help"));
                var fm = new FormWmsMain();
                string napoveda = null;
                Okna.Scenar(
                    Nactena(f => f.BeginInvoke((Action)(() => f.GetType().GetMethod("Form1_HelpButtonClicked", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                        .Invoke(f, new object[] { f, new CancelEventArgs() })))),
                    Okna.Okno<HelpWindow>(h => { napoveda = Okna.Pole<RichTextBox>(h, "text").Text; h.Close(); return true; }),
                    Nactena(f => Okna.Klik(f, "buttonBarva")),
                    Okna.Okno<FormPruhlednost>(f =>
                    {
                        Okna.Pole<CheckBox>(f, "alfaCheck").Checked = true;
                        Okna.Pole<TextBox>(f, "alfaText").Text = "40";
                        Okna.Pole<CheckBox>(f, "filterCheck").Checked = true;
                        Okna.Pole<NumericUpDown>(f, "toler").Value = 20;
                        // sample opens a color dialog, which the next step answers.
                        Okna.Klik(f, "sample");
                        return true;
                    }),
                    f => { if (f.GetType().Name != "DialogForm") return false; f.DialogResult = DialogResult.OK; return true; },  // ColorDialog
                    Okna.Okno<FormPruhlednost>(f => { Okna.Klik(f, "button1"); return true; }),
                    Nactena(f => Okna.Klik(f, "OkButton")));
                Environment.SetEnvironmentVariable("DMT_HELP", null);
                Application.Run(fm);

                Assert.Contains("WmsTree2", napoveda);
                // Transparency values are saved per service, under the active service b.
                Assert.Equal("40", Cti(ini, "SRV\\b", "TranspAlfa"));
                Assert.Equal("255 255 255", Cti(ini, "SRV\\b", "TranspRGB"));
                Assert.Equal("20", Cti(ini, "SRV\\b", "TranspToler"));
                Assert.NotEqual("", Cti(ini, "Settings", "Colors"));
            }
        }

        [Fact]
        public void Nastaveni_cache_a_zip()
        {
            using (var t = new TempDir())
            using (var srv = new CapServer())
            {
                // The extra section gives service b a saved tree state, which is what the LAYERS
                // assert below depends on.
                string ini = ClientIni(t, srv, "[SRV\\b\\TREEVIEW]\r\n0.=10\r\n0.0.=10\r\n0.0.0.=17\r\n0.0.1.=18\r\n");
                // A fake tile under WmsCache/Files/b lets the steps see the cache deleted and then
                // restored from the zip.
                string dlazdice = t.File("WmsCache/Files/b/d.png"), zip = t.File("cache.zip");
                Directory.CreateDirectory(Path.GetDirectoryName(dlazdice));
                File.WriteAllText(dlazdice, "png");
                var fm = new FormWmsMain();
                // Save the cache to cache.zip, then delete the active cache once the zip exists.
                // Paste the zip back once the tile is gone, and start downloading all levels once
                // the tile has reappeared. Each FormSettings step checks the file system, so it
                // runs only after the previous action has finished.
                Okna.Scenar(
                    Nactena(f => Okna.Klik(f, "settings")),
                    Okna.Okno<FormSettings>(f => { Okna.Pole<NumericUpDown>(f, "numericCache").Value = 5000; Okna.Klik(f, "buttonSaveCache"); return true; }),
                    Okna.Soubor(zip),
                    Okna.Okno<FormSettings>(f => { if (!File.Exists(zip)) return false; Okna.Klik(f, "buttonDeleteCacheActive"); return true; }),
                    Okna.Zprava("smazat soubory cache", DialogResult.Yes),
                    Okna.Okno<FormSettings>(f => { if (File.Exists(dlazdice)) return false; Okna.Klik(f, "buttonPasteCache"); return true; }),
                    Okna.Soubor(zip),
                    Okna.Okno<FormSettings>(f => { if (!File.Exists(dlazdice)) return false; Okna.Klik(f, "buttonDownloadAll"); return true; }),
                    Okna.Zprava("všech úrovní", DialogResult.Yes));
                Application.Run(fm);

                Assert.Equal(1, fm.Synchro);
                Assert.Equal("4", Cti(ini, "SRV\\b", "LevelsOfDetail"));
                Assert.Equal("5000", Cti(ini, "Settings_WMTS", "CacheNumMax"));
                Assert.Equal("yes", Cti(ini, "Synchro", "WmsDownLClose"));
                Assert.Equal("yes", Cti(ini, "SRV\\b", "AllLevels"));
                Assert.Equal(new[] { "budovy" }, Klice(ini, "SRV\\b\\LAYERS"));   // stav stromu z TREEVIEW
            }
        }

        [Fact]
        public void Smazani_client_ini_odpoji_kresleni()
        {
            using (var t = new TempDir())
            using (var srv = new CapServer())
            {
                string ini = ClientIni(t, srv);
                var fm = new FormWmsMain();
                // Deletes the cache, which does not exist yet, and then client.ini, confirming
                // each message.
                Okna.Scenar(
                    Nactena(f => Okna.Klik(f, "settings")),
                    Okna.Okno<FormSettings>(f => { Okna.Klik(f, "buttonDeleteCache"); return true; }),  // cache ještě není
                    Okna.Zprava("smazat soubory cache", DialogResult.Yes),
                    Okna.Okno<FormSettings>(f => { Okna.Klik(f, "buttonDeleteIni"); return true; }),
                    Okna.Zprava("client.ini", DialogResult.Yes));
                Application.Run(fm);

                Assert.Equal(1, fm.Synchro);
                // After client.ini is deleted, SRVList is empty and ActiveServer is cleared, while
                // LastServer keeps b.
                Assert.Empty(Klice(ini, "SRVList"));
                Assert.Equal("", Cti(ini, "Settings", "ActiveServer"));
                Assert.Equal("b", Cti(ini, "Settings", "LastServer"));
            }
        }
    }
}
