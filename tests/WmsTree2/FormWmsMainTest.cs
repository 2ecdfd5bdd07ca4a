/*
 * Tests of FormWmsMain's startup, its WMS and WMTS handling against CapServer, and service
 * deletion and addition. Each test writes a client.ini into a TempDir and then either drives the
 * form with an Okna scenario, runs the program's entry point, or calls DeleteService directly.
 * Afterwards it checks what was saved. Nacteno is the common wait condition: a step returns false
 * until the layer tree is filled and, if a service is given, until the service combo shows it.
 */
using System;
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
    public class FormWmsMainTest
    {
        /// <summary>client.ini se dvěma službami serveru; host už běží (KresCOM) a předvolby jsou načtené.</summary>
        static string ClientIni(TempDir t, CapServer srv, string posledni, string dalsi = "")
        {
            string ini = t.File("client.ini");
            File.WriteAllText(ini, "[Synchro]\r\nKresCOM=1\r\n[Settings]\r\nVerze=24.4.1\r\nLastServer=" + posledni + "\r\n" + dalsi
                + "[SRVList]\r\nwms=" + srv.Url + "wms\r\nwmts=" + srv.Url + "wmts\r\n[SRV\\wmts]\r\nWMTS=yes\r\n");
            return ini;
        }

        static bool Nacteno(FormWmsMain f, string sluzba = null) =>
            Okna.Pole<TreeViewNase>(f, "treeView").Nodes.Count > 0 && (sluzba == null || f.serverList.Text == sluzba);

        [Fact]
        public void Start_bez_hostitele_prvni_spusteni_a_OK_zapise_vrstvy_WMS()
        {
            using (var t = new TempDir())
            using (var srv = new CapServer())
            {
                string ini = t.File("client.ini");
                // A minimal ini without Synchro or Verze. The host is not running and no presets
                // are loaded yet, which is why the two messages answered below appear.
                File.WriteAllText(ini, "[Settings]\r\nLastServer=wms\r\n[SRVList]\r\nwms=" + srv.Url + "wms\r\n");
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "wms_prednastavene.xml"), t.File("wms_prednastavene.xml"));
                Okna.Scenar(
                    Okna.Zprava("Kreslicí program neodpovídá", DialogResult.Yes),
                    Okna.Zprava("první spuštění", DialogResult.OK),
                    Okna.Okno<FormWmsMain>(f =>
                    {
                        if (!Nacteno(f)) return false;
                        f.adjustExtrem.Checked = true;
                        Okna.Klik(f, "OkButton");
                        return true;
                    }));
                // Runs the program's Main through reflection with no arguments, so that its exit
                // code and its startup writes can be checked. Main runs its own message loop, and
                // the scenario ticks inside it.
                int rc = (int)typeof(FormWmsMain).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });

                Assert.Equal(0, rc);
                Assert.Equal("1", Cti(ini, "Synchro", "WMSTree2"));
                Assert.NotEqual("", Cti(t.File("dmt.out"), "KresCOM", "WmsTree2_Synchro"));
                Assert.Equal("24.4.1", Cti(ini, "Settings", "Verze"));
                // 23 is wms plus the services added from the preset file on first start.
                Assert.Equal(23, Klice(ini, "SRVList").Length);
                Assert.Equal("wms", Cti(ini, "Settings", "ActiveServer"));
                // Only layers with a Name become entries. Mapa and Prázdná have only a Title, so
                // just parcely and budovy remain.
                Assert.Equal(new[] { "parcely", "budovy" }, Klice(ini, "SRV\\wms\\LAYERS"));
                Assert.Equal("image/jpeg", Cti(ini, "SRV\\wms", "FormatTx"));
                Assert.Equal("EPSG:5514", Cti(ini, "SRV\\wms", "CoordSysTx"));
                // MaxWidth is taken from the Service element of the capabilities.
                Assert.Equal("2048", Cti(ini, "SRV\\wms", "MaxWidth"));
                Assert.Equal("no", Cti(ini, "SRV\\wms", "DrawTop"));
                // Layer capabilities are cached under WmsCache/Capabilities, in a file named after
                // the service.
                Assert.Equal("1000", Cti(t.File("WmsCache/Capabilities/wms.ini"), "parcely", "MinScaleDenominator"));
                Assert.NotEmpty(Klice(ini, "SRV\\wms\\TREEVIEW"));
                // AdjustExtrem names a file holding the corners of the EPSG:5514 bounding box,
                // with y first. With minx -900000, miny -1230000, maxx -430000 and maxy -930000,
                // the lines are (miny minx), (miny maxx), (maxy maxx), (maxy minx).
                string kos = Cti(ini, "Synchro", "AdjustExtrem");
                Assert.Equal(new[] { "-1230000 -900000", "-1230000 -430000", "-930000 -430000", "-930000 -900000" }, File.ReadAllLines(kos));
            }
        }

        [Fact]
        public void WMTS_jedna_vrstva_naplni_formaty_a_OK_zapise_metadata()
        {
            using (var t = new TempDir())
            using (var srv = new CapServer())
            {
                string ini = ClientIni(t, srv, "wmts");
                var fm = new FormWmsMain();
                string[] formaty = null;
                Okna.Scenar(Okna.Okno<FormWmsMain>(f =>
                {
                    if (!Nacteno(f)) return false;
                    // Node 0 is the service and its first child is the Ortofoto layer.
                    var tv = Okna.Pole<TreeViewNase>(f, "treeView");
                    tv.Klik(tv.Nodes[0].Nodes[0]);            // Ortofoto je zaškrtnuté: odškrtne
                    tv.Klik(tv.Nodes[0].Nodes[0]);            // zaškrtne, Mapa se odškrtne
                    // The formats are read after the clicks, so they belong to orto (image/jpeg
                    // and image/png), not to Mapa, which offers png only.
                    formaty = f.formatCombo.Items.Cast<string>().ToArray();
                    f.adjustExtrem.Checked = true;
                    Okna.Klik(f, "OkButton");
                    return true;
                }));
                Application.Run(fm);

                Assert.Equal(1, fm.Synchro);
                Assert.Equal(new[] { "image/jpeg", "image/png" }, formaty);
                Assert.Equal(new[] { "orto" }, Klice(ini, "SRV\\wmts\\LAYERS"));
                Assert.Equal("image/jpeg", Cti(ini, "SRV\\wmts", "FormatTx"));
                // The coordinate system is the tile matrix set jtsk linked from orto.
                Assert.Equal("jtsk", Cti(ini, "SRV\\wmts", "CoordSysTx"));
                // The jtsk LowerCorner is "-925000 -1250000". The first corner line reverses it to
                // "-1250000 -925000", matching the y-first order used for WMS.
                Assert.Equal("-1250000 -925000", File.ReadAllLines(Cti(ini, "Synchro", "AdjustExtrem"))[0]);
                // MetaXml names a file written on OK that refers to the chosen layer.
                Assert.Contains("layer=\"orto\"", File.ReadAllText(Cti(ini, "SRV\\wmts", "MetaXml")));
            }
        }

        [Fact]
        public void WMTS_znovu_otevrena_ukaze_ulozeny_format_a_souradnice()
        {
            using (var t = new TempDir())
            using (var srv = new CapServer())
            {
                string ini = ClientIni(t, srv, "wmts");
                // vybraná Ortofoto, za ní ve stromu nevybraná Mapa
                File.AppendAllText(ini, "FormatTx=image/png\r\nCoordSysTx=jtsk\r\n[SRV\\wmts\\TREEVIEW]\r\n0.=10\r\n0.0.=18\r\n0.1.=17\r\n");
                var fm = new FormWmsMain();
                string vyber = null;
                Okna.Scenar(Okna.Okno<FormWmsMain>(f =>
                {
                    if (!Nacteno(f)) return false;
                    // The saved image/png and jtsk are shown, not image/jpeg, which is orto's
                    // first format.
                    vyber = f.formatCombo.Text + " " + Okna.Pole<ComboBox>(f, "srsCombo").Text;
                    Okna.Klik(f, "buttonStorno");
                    return true;
                }));
                Application.Run(fm);

                Assert.Equal("image/png jtsk", vyber);
            }
        }

        [Fact]
        public void Smazani_sluzby_necha_sluzbu_se_jmenem_od_ni_odvozenym()
        {
            using (var t = new TempDir())
            {
                string ini = t.File("client.ini");
                // The second service's name starts with the first one's, and each has its own
                // sections. No CapServer runs, because the form is never shown.
                File.WriteAllText(ini, "[Settings]\r\nVerze=24.4.1\r\n[SRVList]\r\n--- ZABAGED=http://127.0.0.1/wms\r\n--- ZABAGED (WMTS)=http://127.0.0.1/wmts\r\n"
                    + "[SRV\\--- ZABAGED]\r\nWMTS=no\r\n[SRV\\--- ZABAGED\\TREEVIEW]\r\n0.=10\r\n[SRV\\--- ZABAGED (WMTS)]\r\nWMTS=yes\r\n[SRV\\--- ZABAGED (WMTS)\\LAYERS]\r\norto=\r\n");
                using (var fm = new FormWmsMain())
                    fm.DeleteService(new[] { 0 });

                Assert.Empty(Klice(ini, "SRV\\--- ZABAGED"));
                Assert.Empty(Klice(ini, "SRV\\--- ZABAGED\\TREEVIEW"));
                // The sections of "--- ZABAGED (WMTS)" remain even though their names begin with
                // the deleted service's section name.
                Assert.Equal("yes", Cti(ini, "SRV\\--- ZABAGED (WMTS)", "WMTS"));
                Assert.Equal(new[] { "orto" }, Klice(ini, "SRV\\--- ZABAGED (WMTS)\\LAYERS"));
            }
        }

        [Fact]
        public void Pridat_sluzbu_s_prihlasenim()
        {
            using (var t = new TempDir())
            using (var srv = new CapServer())
            {
                string ini = ClientIni(t, srv, "wmts");
                var fm = new FormWmsMain();
                // The first Storno cancels the new-service dialog. The next step requires wmts to
                // still be the selected service.
                Okna.Scenar(
                    Okna.Okno<FormWmsMain>(f => { if (!Nacteno(f)) return false; Okna.Klik(f, "zadatButton"); return true; }),
                    Okna.Okno<FormNovaSluzba>(f => { Okna.Klik(f, "buttonStorno"); return true; }),
                    Okna.Okno<FormWmsMain>(f => { if (!Nacteno(f, "wmts")) return false; Okna.Klik(f, "zadatButton"); return true; }),  // Storno výběr nemění
                    Okna.Okno<FormNovaSluzba>(f =>
                    {
                        // The surrounding spaces are trimmed, and the service is stored as "nová".
                        Okna.Pole<TextBox>(f, "newName").Text = " nová ";
                        Okna.Pole<TextBox>(f, "newURL").Text = srv.Url + "chranena";
                        Okna.Pole<RadioButton>(f, "radioWMS").Checked = true;
                        // credentialsButton first shows a warning, answered OK below, and then
                        // FormLogin.
                        Okna.Klik(f, "credentialsButton");
                        return true;
                    }),
                    Okna.Zprava("Upozornění", DialogResult.OK),
                    Okna.Okno<FormLogin>(f => { f.login.Text = "jan"; f.password.Text = "tajne"; Okna.Klik(f, "buttonOk"); return true; }),
                    Okna.Okno<FormNovaSluzba>(f => { Okna.Klik(f, "okButton"); return true; }),
                    Okna.Okno<FormWmsMain>(f => { if (!Nacteno(f, "nová")) return false; Okna.Klik(f, "buttonStorno"); return true; }));
                Application.Run(fm);

                Assert.Equal(2, fm.Synchro);
                Assert.Equal("nová", Klice(ini, "SRVList")[0]);
                Assert.Equal("jan", Cti(ini, "SRV\\nová", "Login"));
                Assert.Equal("tajne", Cti(ini, "SRV\\nová", "Password"));
                // The server recorded the WMS 1.3.0 GetCapabilities request sent with a Basic
                // Authorization header built from the entered login.
                Assert.Contains("/chranena?SERVICE=WMS&REQUEST=GetCapabilities&VERSION=1.3.0 Basic amFuOnRham5l", srv.Dotazy);
            }
        }
    }
}
