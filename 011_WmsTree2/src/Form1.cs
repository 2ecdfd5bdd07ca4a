/*
 * Lets the user pick a WMS or WMTS server from a list stored in an INI file, browse the layers of
 * its Capabilities document in a check-box tree, and choose format, coordinate system, scale and
 * drawing options. Choosing a server in comboServers runs pokracovat_Click. That either loads a
 * cached Capabilities XML or starts an asynchronous download whose completion handler calls
 * LoadCapabilities. LoadCapabilities builds the tree with AddSubNodes, fills the combos through
 * FilterFormat and FilterSrs, then restores the saved tree state through Aktualizuj. Every setting
 * lives in clientFile under the section "SRV\\" plus the server name, which is held in serverName.
 * OkButton_Click writes the chosen layers, tree state and options back, sets synchro to 1 and
 * exits the application.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Threading;
using System.Drawing;
using System.Xml;
using BriteLor;
using BriteLor.CodeProject.Dialog;
using CyraDex.Lib;
using WmsDownL;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;
using System.Linq;
using System.ComponentModel;
using TreeViewNaseSpace;

namespace WmsTree2
{
    /// <summary>
    /// Represents a form that allows to choose a WMS/WMTS server.
    /// </summary>
    public partial class Form1 : Form
    {
        #region Public Methods

        /// <summary>
        /// Exposes synchro, which starts at 2. OkButton_Click sets it to 1 on every path that calls
        /// Application.Exit; buttonStorno_Click exits without touching it.
        /// </summary>
        public int Synchro
        {
            get { return synchro; }
        }
        #endregion

        #region Public Fields
        public int return_value = 0;
        /// <summary>
        /// INI file that holds all state used here. It contains the SRVList section of name=address
        /// pairs, one "SRV\\name" section per server with LAYERS, TREEVIEW and Pruhlednost
        /// subsections, DialogPosition, and Settings keys such as ActiveServer, LastServer,
        /// PendingServer and Verze.
        /// </summary>
        public string clientFile = DmtPath.GetLocalDmtPath("client.ini");

        // nazev souboru, do ktereho se zapise DocumentElement z XML Capabilities
        public string xmlFile = DmtPath.GetLocalDmtPath("AtlaCliCap_tmp.xml");
        /// <summary>
        /// pokracovat_Click assigns "SRV\\" plus the selected combo text before any Capabilities
        /// load. FilterFormat, FilterSrs, Aktualizuj and OkButton_Click read and write through it,
        /// so they depend on a server having been chosen first.
        /// </summary>
        public string serverName;                           // jmeno serverove sekce v ini
        /// <summary>
        /// Reset to empty on each server selection and written as the Style key when OK is pressed.
        /// </summary>
        public string style;                                // jmeno stylu
        public string activeServer = "";                    // jmeno aktivniho serveru
        /// <summary>
        /// Filled for WMS services from Service/MaxHeight and Service/MaxWidth in LoadCapabilities
        /// and copied to the server section by OkButton_Click; they stay empty until a WMS document
        /// has loaded.
        /// </summary>
        public string maxHeight = "";                       // maximalni vyska obrazku
        public string maxWidth = "";                        // maximalni sirky obrazku
        public string transpToler = "";                     // tolerance pruhlednosti
        /// <summary>
        /// Rebuilt by pokracovat_Click for every selection; its isWmts flag chooses the WMS or WMTS
        /// XPath branch in LoadCapabilities, AddSubNodes and OkButton_Click.
        /// </summary>
        public Sluzba actSluzba;                            // aktivni server
        /// <summary>
        /// Set together with xmlFile in pokracovat_Click; LoadCapabilities deletes this file along
        /// with the XML when the user declines to keep a Capabilities file that could not be
        /// parsed.
        /// </summary>
        public string iniScaleFile;                         // nazev souboru, do ktereho se zapisuji mitika sluzby
        /// <summary>
        /// Read from the DrawTop key in LoadCapabilities; a false value selects the pozadi radio
        /// button, and OkButton_Click writes it back from that button.
        /// </summary>
        public bool drawTop;                                // kreslit pro mapu uplne vespodu?
        public int synchro = 2;
        #endregion

        #region Private Fields
        private ResourceManager resources;
        /// <summary>
        /// Looks up shared message strings (formStr1, cannotDownl, iniFailed, capCannotLoad) in the
        /// resource set named after the product, as opposed to resources, which serves this form's
        /// own strings such as noLayer.
        /// </summary>
        private ResourceManager resmgr = new ResourceManager(Application.ProductName + ".Resource1", Assembly.GetExecutingAssembly());
        /// <summary>
        /// One downloader is shared by every server selection; its completion handler, hooked once
        /// in the constructor, always loads whatever path xmlFile holds at that moment.
        /// </summary>
        private Downloader down;
        private AutoResetEvent are;                             // pomalu kroky pri vyskakovani zprav

        #endregion

        /// <summary>
        /// Parallel to adresy: entry i of both lists comes from the same SRVList key/value pair,
        /// and comboServers shows jmena in the same order, so a combo index also indexes adresy.
        /// </summary>
        public List<string> jmena = new List<string>();         // seznam otevrenych serveru
        public List<string> adresy = new List<string>();        // jejich adresy

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the Form1 class.
        /// </summary>
        public Form1()
        {
            try
            {
                resources = new ResourceManager(this.GetType());
                // The form stays disabled while the constructor reads settings and fills the
                // server list; Form1_Shown enables it again.
                Enabled = false;
                InitializeComponent();
                // The ref overload leaves activeServer unchanged when the key is missing, so it
                // keeps its empty initial value.
                Ini.ReadFromIni(clientFile, "Settings", "ActiveServer", ref activeServer);

                // smazat stare soubory v on-line cache
                string cachePath = DmtPath.GetLocalDmtPath(@"WmsCache\Capabilities\");
                // Cached Capabilities files last accessed at least 3 minutes ago are deleted. As a
                // result, pokracovat_Click reuses a cached XML only if it was touched recently.
                // For example, a file read 2 minutes ago is kept and loaded without a download,
                // while one read 5 minutes ago forces a fresh download.
                if (Directory.Exists(cachePath))
                {
                    foreach (string fileName in Directory.EnumerateFiles(cachePath))
                    {
                        string xmlName = wmsDownL.GetCapabilitiesXmlName(activeServer);
                        string iniName = wmsDownL.GetCapabilitiesIniName(activeServer);
                        FileInfo fi = new FileInfo(fileName);
                        TimeSpan ts = DateTime.Now.Subtract(fi.LastAccessTime);
                        if (ts.TotalMinutes >= 3)
                        {
                            File.Delete(fileName);
                        }
                    }
                }

                // pri prvnim spusteni po upgradu pridat nektere WMS sluzby, pokud je uzivatel nema
                string val = Ini.ReadFromIni(clientFile, "Settings", "Verze", "", false);
                // The preset services are added only when the stored Verze value differs from the
                // marker written at the end of this block. A missing key reads as the empty
                // default and also triggers the addition. Once the marker is saved, later starts
                // skip it.
                if(!val.Equals("6.3."))
                {
                    var s2 = resmgr.GetString("formStr1");
                    MsgBox.Show(s2, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    PridatPrednastavene();
                    Ini.WriteToIni(clientFile, "Settings", "Verze", "6.3.");
                }
            

                // natahat servery do combobocu
                RefreshComboServers(-1);

                // umistit formular na stejne misto jako minule
                var primaryScreen = System.Windows.Forms.Screen.PrimaryScreen;
                var area = primaryScreen.WorkingArea;

                // Without a saved position, the dialog sits 20 pixels inside the working area's
                // top-left corner, ends 20 pixels above its bottom, and spans a quarter of its
                // width. For a 1920x1040 working area at the origin, Left=20, Top=20, Bottom=1020
                // and Right=500, giving a 480x1000 window.
                int left = Ini.ReadFromIniInt(clientFile, "DialogPosition", "Left", area.Left + 20, false);
                int top = Ini.ReadFromIniInt(clientFile, "DialogPosition", "Top", area.Top + 20, false);
                int bottom = Ini.ReadFromIniInt(clientFile, "DialogPosition", "Bottom", area.Bottom - 20, false);
                int right = Ini.ReadFromIniInt(clientFile, "DialogPosition", "Right", left + area.Width / 4, false);
                StartPosition = FormStartPosition.Manual;
                Location = new Point(left, top);
                // Width and height are derived from the stored edges, matching Form1_FormClosing,
                // which saves Right as X plus Width and Bottom as Y plus Height.
                Size = new Size(right - left, bottom - top);
                
                down = new Downloader();
                // Runs when the shared downloader finishes. A cancelled or failed download has its
                // partial file deleted. Cancellation stays silent because CancelDownload_Click
                // resets the selection itself, while an error is reported. A successful download
                // is parsed through LoadCapabilities.
                down.DownloadFileCompleted +=
                    new System.ComponentModel.AsyncCompletedEventHandler(delegate(object sen, AsyncCompletedEventArgs ee)
                    {
                        if (ee.Cancelled)
                        {
                            File.Delete(down.FileName);
                            return;
                        }
                        if (ee.Error != null)
                        {
                            File.Delete(down.FileName);
                            MsgBoxTop.Show(resmgr.GetString("cannotDownl") + "\n\n" + ee.Error.Message);
                        }
                        else
                        {
                            LoadCapabilities(xmlFile);
                        }
                    });

                // In multi-check mode the tree reports checked items through this event, and the
                // string it carries is treated as a layer name whose formats and tile matrix sets
                // are loaded into the combos.
                view2.AfterMultiCheckClick +=
                    new TreeViewNaseSpace.StringEventHandler(
                    delegate(object sen, StringEventArgs sargs)
                    {
                        FormatFromLayer(sargs.str);
                    });
                are = new AutoResetEvent(false);
                // Called once by hand so meritkoBox.Enabled matches the initial state of
                // meritkoFixed before any user action.
                meritkoFixed_CheckedChanged(null, null);
            }
            catch (Exception ex)
            {
                // Any setup failure is reported with its stack trace; the form is still shown and
                // becomes enabled in Form1_Shown.
                MsgBoxTop.Show(resmgr.GetString("iniFailed") + "\n\n" + ex.Message + "\n\n" + ex.StackTrace);
            }
       }
        #endregion

        #region Controls Events

        /// <summary>
        /// Re-enables the form and selects a server. ActiveServer is used when it is set and still
        /// listed; otherwise LastServer is used when it is listed; otherwise nothing is selected.
        /// When ActiveServer is set but missing from the list, LastServer is not tried. Setting
        /// SelectedIndex raises comboServers_SelectedIndexChanged, which starts loading that
        /// server.
        /// </summary>
        private void Form1_Shown(object sender, EventArgs e)
        {
            try
            {
                Enabled = true;
                // V ini souboru je zapsan aktivni server -> vybrat jej, pokud je v seznamu
                // pokud neni zapsan aktivni server, pouzit posledni pouzity
                // jinak nevybirat nic
                string actServerIni = Ini.ReadFromIni(clientFile, "Settings", "ActiveServer", "", false);
                string lastServerIni = Ini.ReadFromIni(clientFile, "Settings", "LastServer", "", false);
                if (actServerIni.Length != 0)
                {
                    if (comboServers.Items.Contains(actServerIni))
                    {
                        comboServers.SelectedIndex = comboServers.Items.IndexOf(actServerIni);
                    }
                }
                else if (comboServers.Items.Contains(lastServerIni))
                {
                    comboServers.SelectedIndex = comboServers.Items.IndexOf(lastServerIni);
                }
                else
                {
                    ComboServersNoSelectedIndex();
                }
            }
            catch (Exception ed)
            {
                MessageBox.Show(ed.Message + "\n\n" + ed.StackTrace);
            }
        }

        /// <summary>
        /// Sets the index to -1 and then calls the change handler directly, so the tree is cleared
        /// and controls are disabled even when the index was already -1.
        /// </summary>
        public void ComboServersNoSelectedIndex()
        {
            comboServers.SelectedIndex = -1;
            comboServers_SelectedIndexChanged(null, null);
        }

        /// <summary>
        /// Final step of every server load: it restores the arrow cursor and enables controls only
        /// when a Capabilities document was loaded (true from LoadCapabilities, false when nothing
        /// is selected).
        /// </summary>
        private void comboServers_SelectedIndexChanged_Completed(bool enableControls)
        {
            this.Cursor = Cursors.Arrow;
            EnableDisableControls(enableControls);
        }

        /// <summary>
        /// Clears the tree and disables the configuration controls before anything else. They stay
        /// disabled, with the wait cursor showing, until LoadCapabilities finishes, possibly after
        /// an asynchronous download, or until no server remains selected.
        /// </summary>
        private void comboServers_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                view2.Nodes.Clear();
                EnableDisableControls(false);
                if (comboServers.SelectedIndex == -1)
                {
                    adresa.Text = "";
                    comboServers_SelectedIndexChanged_Completed(false);
                }
                else
                {
                    // Relies on RefreshComboServers having filled the combo and adresy from the
                    // same SRVList read, so the selected index picks the matching address.
                    adresa.Text = adresy.ToArray()[comboServers.SelectedIndex];
                    pokracovat_Click(down);
                }
            }
            catch (Exception ed)
            {
                MsgBoxTop.Show(ed.Message + "\n\n" + ed.StackTrace);
            }
        }

        /// <summary>
        /// Prepares the selected server and gets its Capabilities. It builds actSluzba using the
        /// WMTS flag from the server's section and records the server as PendingServer. It then
        /// resolves the cache paths for the XML and scale INI. A cached XML is loaded
        /// synchronously; otherwise the shared downloader fetches it and its completion handler
        /// loads it. Any exception clears the selection.
        /// </summary>
        private void pokracovat_Click(Downloader down)
        {
            try
            {
                style = "";
                serverName = "SRV\\" + comboServers.Text;
                actSluzba = new Sluzba(comboServers.Text, adresa.Text, Ini.ReadFromIniBool(clientFile, serverName, "WMTS", false, false));
               
                // LoadCapabilities later reads the scale settings from the PendingServer section,
                // so this key must be written before the XML is parsed.
                Ini.WriteToIni(clientFile, "Settings", "PendingServer", actSluzba.nazev);

                xmlFile = wmsDownL.GetCapabilitiesXmlName(actSluzba.nazev);
                iniScaleFile = wmsDownL.GetCapabilitiesIniName(actSluzba.nazev);
                // V cache existuje platny XML soubor Capabilities - nahrat jej
                if (File.Exists(xmlFile))
                {
                    LoadCapabilities(xmlFile);
                }
                else
                {
                    wmsDownL.GetCapabilitiesXml(xmlFile, actSluzba, clientFile, down);
                }      
            }
            catch(Exception ed)
            {
                MsgBoxTop.Show(ed.Message);
                ComboServersNoSelectedIndex();
            }
        }

        // Natáhnout seznam serverů do comboboxu a vybrat server na daném indexu
        // (pokud je index -1 nebo je větší než počet serverů, nevybírá se nic)
        public void RefreshComboServers(int selectedIndex)
        {
            // Rereads SRVList so that jmena, adresy and the combo items share one order. For
            // example, with 3 servers an index of 3 or more goes through
            // ComboServersNoSelectedIndex, which always runs the change handler. Any lower index,
            // including -1, is assigned directly, and the handler fires only if the index actually
            // changes.
            jmena.Clear();
            adresy.Clear();
            Ini.ReadSectFromIni(clientFile, "SRVList", jmena, adresy);
            comboServers.Items.Clear();
            comboServers.Items.AddRange(jmena.ToArray());
            if (selectedIndex > comboServers.Items.Count - 1)
            {
                ComboServersNoSelectedIndex();
            }        
            else
            {
                comboServers.SelectedIndex = selectedIndex;
            }
        }

        /// <summary>
        /// Cancel the asynchronous download.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event arguments.</param>
        private void CancelDownload_Click(object sender, EventArgs e)
        {
            // Wired to clicks on comboServers and called before the list-editing and new-service
            // dialogs. While a download is running it requests cancellation and polls every 100 ms
            // on the calling thread until the downloader reports idle. It then clears the
            // selection. When nothing is downloading it does nothing.
            if (down.IsBusy)
            {
                down.CancelAsync();
                while (down.IsBusy)
                {
                    Thread.Sleep(100);
                }
                ComboServersNoSelectedIndex();
            }
        }
        #endregion

        // upravit seznam serveru - nejprve zrusit probihajici stahovani
        private void editList_Click(object sender, EventArgs e)
        {
            // The running download is stopped first, then Form2 is shown modally with a reference
            // to this form.
            CancelDownload_Click(null, null);
            Form2 fm2 = new Form2(this);
            DlgBox.ShowDialog(fm2);
        }

        // přidat standardní WMS služby, které by mohl chtít každý
        public void PridatPrednastavene()
        {
            List<string> tmpStr = new List<string>();
            List<string> tmpStr2 = new List<string>();
            Ini.ReadSectFromIni(clientFile, "SRVList", tmpStr2, tmpStr);

            // Each preset carries a display name, an address and, where the third argument is
            // true, the WMTS flag that AddWms stores in the new server section.
            List<Sluzba> preset = new List<Sluzba>();
            preset.Add(new Sluzba("--- Ortofoto (WMTS)", "http://geoportal.cuzk.cz/WMTS_ORTOFOTO/WMTService.aspx", true));
            preset.Add(new Sluzba("--- Základní mapy ČR (WMTS)", "http://geoportal.cuzk.cz/WMTS_ZM/WMTService.aspx", true));
            preset.Add(new Sluzba("--- Katastrální mapy", "http://services.cuzk.cz/wms/wms.asp"));
            preset.Add(new Sluzba("--- ZABAGED", "http://geoportal.cuzk.cz/WMS_ZABAGED_PUB/WMService.aspx"));
            preset.Add(new Sluzba("--- ZABAGED (WMTS)", "http://geoportal.cuzk.cz/WMTS_ZABAGED/WMTService.aspx", true));
            preset.Add(new Sluzba("--- SM 5 vektor", "http://geoportal.cuzk.cz/WMS_SM5V_PUB/WMService.aspx"));
            preset.Add(new Sluzba("--- SM 5 rastr", "http://geoportal.cuzk.cz/WMS_SM5_PUB/WMService.aspx"));
            preset.Add(new Sluzba("--- DATA200", "http://geoportal.cuzk.cz/WMS_DATA200/WMService.aspx"));
            preset.Add(new Sluzba("--- Správní hranice", "http://geoportal.cuzk.cz/WMS_SPH_PUB/WMService.aspx"));
            preset.Add(new Sluzba("--- Geonames", "http://geoportal.cuzk.cz/WMS_GEONAMES_PUB/WMService.aspx"));
            preset.Add(new Sluzba("--- Bodová pole", "http://geoportal.cuzk.cz/WMS_BODPOLE/WMService.aspx"));
            preset.Add(new Sluzba("--- Přehledové mapy ČR", "http://geoportal.cuzk.cz/WMS_PREHLEDKY/WMService.aspx"));
            preset.Add(new Sluzba("--- Klady mapových listů", "http://geoportal.cuzk.cz/WMS_KLADY/WMService.aspx"));
            preset.Add(new Sluzba("--- Geografická síť WGS84", "http://geoportal.cuzk.cz/WMS_GEOGRSIT/WMService.aspx"));
            preset.Add(new Sluzba("--- Stínovaný model reliéfu", "http://geoportal.cuzk.cz/WMS_TEREN/WMService.aspx"));
            preset.Add(new Sluzba("--- INSPIRE - Vodstvo", "http://geoportal.cuzk.cz/WMS_INSPIRE_HY/WMService.aspx"));
            preset.Add(new Sluzba("--- Vodní a větrná eroze půd", "http://ms.vumop.cz/wms_vumop/wms_eroze.asp"));
            preset.Add(new Sluzba("--- Podklady pro tvorbu BPEJ", "http://ms.vumop.cz/wms_vumop/zchbpej.asp"));
            preset.Add(new Sluzba("--- Evidence využití půdy (LPIS)", "http://eagri.cz/public/app/wms/plpis.fcgi"));
            preset.Add(new Sluzba("--- Slovensko - Základná mapa SR 1:10000 (WMS SAŽP)", "http://nipi.sazp.sk/arcgis/services/podklady/zbgis10r/MapServer/WMSServer/?"));
            preset.Add(new Sluzba("--- Slovensko - Geologické mapy SR (WMS GÚDŠ)", "http://mserver.geology.sk:8399/arcgis/services/geology_wms/MapServer/WMSServer/?"));
            preset.Add(new Sluzba("--- Slovensko - ZBGIS (WMTS)", "https://zbgisws.skgeodesy.sk/zbgis_wmts/service.svc/get", true));

            // Position -1 makes AddWms append at the end, and each call rereads and rewrites
            // SRVList, so the presets end up in this order after the existing servers.
            for(int i = 0; i < preset.Count; i++)
            {
                AddWms(preset[i].nazev, preset[i].adresa, preset[i].isWmts, -1);
            }
        }

        
        // přidá nový server do ini souboru
        public bool AddWms(Sluzba sluzba)
        {
            // Position 0 places the service at the top of the list.
            return AddWms(sluzba.nazev, sluzba.adresa, sluzba.isWmts, 0);
        }

        // přidá nový server do ini souboru
        public bool AddWms(string nazev, string url)
        {
            // Adds a plain WMS service at the top of the list.
            return AddWms(nazev, url, false, 0);
        }

        // přidá nový server do ini souboru
        public bool AddWms(string nazev, string url, bool isWmts, int pozice)
        {
            // Inserts the service into SRVList at the given position and creates its "SRV\\name"
            // section with ManualDraw set to 0 and the WMTS flag. A position below 0 or beyond the
            // count becomes an append. For example, with 5 entries, positions -1 and 7 both become
            // 5, while 0 puts the new service first. On failure it shows the error and returns
            // false.
            try
            {
                // vlozit novy server na danou pozici,
                // pri neplatne pozici na konec seznamu
                var serviceNames = new ArrayList();
                var serviceAddresses = new ArrayList();
                Ini.ReadSectFromIni(clientFile, "SRVList", serviceNames, serviceAddresses);

                if (pozice > serviceNames.Count || pozice < 0)
                {
                    pozice = serviceNames.Count;
                }
                serviceNames.Insert(pozice, nazev);
                serviceAddresses.Insert(pozice, url);

                string sectName = "SRV\\" + nazev;
                Ini.WriteToIni(clientFile, sectName, "ManualDraw", "0");
                Ini.WriteToIniBool(clientFile, sectName, "WMTS", isWmts);

                // The whole SRVList section is rewritten from the two lists, so the insertion
                // position decides the order in which comboServers will show the servers.
                Ini.WriteSectToIni(clientFile, "SRVList", serviceNames, serviceAddresses);

                return true;
            }
            catch (Exception ex)
            {
                ErrBox.Show(ex.Message + "\n\n" + ex.StackTrace);
                return false;
            }
        }

        // vrátit všechny povolené formáty k dané vrstvě
        // xmlFile - cesta k Capabilities
        // name - jméno vrstvy
        private void FormatFormLayerI(string xmlFile, string name, out List<string> formatStr, out XmlNode pare)
        {
            // For each node that wmsDownL.FindNode returns for the layer name, this checks the
            // node's parent for direct Format children. A parent that has some replaces the whole
            // list and becomes pare, so the result comes from the last such match. With no match,
            // formatStr is empty and pare is null.
            pare = null;
            formatStr = new List<string>();
            XmlNodeList nodes = wmsDownL.FindNode(xmlFile, "*", name);
            foreach (XmlNode node in nodes)
            {
                // Formáty jsou až ve stromu Capabilities dál než hledaná vrstva
                XmlNode parentNode = node.ParentNode;
                if (parentNode != null)
                {
                    // použít selectnodes, aby se všechny nody seřadily do XmlNodeListu
                    var findNodesForm = parentNode.SelectNodes("*[local-name()='Format']");
                    if (findNodesForm != null && findNodesForm.Count > 0)
                    {
                        formatStr.Clear();
                        foreach (XmlNode node2 in findNodesForm)
                        {
                            formatStr.Add(node2.InnerText);
                        }
                        pare = parentNode;
                    }
                }
           }
        }

        // Podle vrstvy se dohledají formáty
        private void FormatFromLayer(string nodeTagName)
        {
            try
            {
                formatCombo.Items.Clear();
                srsCombo.Items.Clear();
                XmlNode parentNode;
                List<string> formatStr;
                FormatFormLayerI(xmlFile, nodeTagName, out formatStr, out parentNode);
                // An empty format list returns with both combos empty; otherwise parentNode is
                // non-null because it was assigned together with the formats.
                if (formatStr.Count == 0) return;
                foreach (string s in formatStr)
                {
                    formatCombo.Items.Add(s);
                 }


                // Tile matrix sets are read from the TileMatrixSetLink children of the same
                // parent. Without any, the method returns before FilterFormat runs, so the combo
                // keeps the unfiltered format list.
                XmlNodeList srsNodes = parentNode.SelectNodes("*[local-name()='TileMatrixSetLink']/*[local-name()='TileMatrixSet']");
                if (srsNodes == null || srsNodes.Count == 0) return;
                foreach (XmlNode node2 in srsNodes)
                {
                    srsCombo.Items.Add(node2.InnerText);
                }
                // The first tile matrix set is preselected; FilterSrs may then replace it with the
                // saved CoordSysTx or a preferred entry.
                srsCombo.SelectedIndex = 0;

                FilterFormat(formatCombo);
                FilterSrs(srsCombo);
            }
            catch
            {
                throw;
            }

        }

        /// <summary>
        /// Applies the saved TREEVIEW state from the root down, which may refill the combos in
        /// single-check mode. It then reselects the server's saved CoordSysTx and FormatTx when the
        /// combos still offer them. items and values are the parallel key and value lists of that
        /// section.
        /// </summary>
        private void Aktualizuj(ArrayList items, ArrayList values)
        {
            try
            {
                AktualizujTreeNode(view2.Nodes[0], items, values);

                // Do comboboxu zapisat aktivní Srs a Format (pokud už dřív nebyl zapsán, zapíše se aktivní SRS)
                string aktSrs = "";
                string aktFrm = "";
                Ini.ReadFromIni(clientFile, serverName, "CoordSysTx", ref aktSrs);
                Ini.ReadFromIni(clientFile, serverName, "FormatTx", ref aktFrm);
                if (srsCombo.Items.Contains(aktSrs))
                {
                    srsCombo.Text = aktSrs;
                }
                if (formatCombo.Items.Contains(aktFrm))
                {
                    formatCombo.Text = aktFrm;
                }
                
            }
            catch
            {
                throw;
            }

        }


        /// <summary>
        /// Returns 0 when a login and password are stored and LoginSuccess is true; otherwise it
        /// shows FormLogin. Cancel there returns 1, and any other result rereads both values from
        /// the INI and returns 0.
        /// </summary>
        private int GetCredentials(ref string login, ref string password)
        {
            Ini.ReadFromIni(clientFile, serverName, "Login", ref login);
            Ini.ReadFromIni(clientFile, serverName, "Password", ref password);
            bool isWmsLoginSuccess;
            Ini.ReadFromIniBool(clientFile, serverName, "LoginSuccess", out isWmsLoginSuccess);
            if (login.Length == 0 || password.Length == 0 || !isWmsLoginSuccess)
            {
                FormLogin fm2 = new FormLogin(this);
                DlgBox.ShowDialog(fm2);
                if (fm2.DialogResult == DialogResult.Cancel)
                {
                    return 1;
                }
                else
                {
                    Ini.ReadFromIni(clientFile, serverName, "Login", ref login);
                    Ini.ReadFromIni(clientFile, serverName, "Password", ref password);
                }
            }
            return 0;
        }

        /// <summary>
        /// Vyfiltruje z comboboxu formaty, poukuse je sam nastavit
        /// </summary>
        /// <param name="formatCombo">combobox s formaty k filtrovani</param>
        public void FilterFormat(ComboBox formatCombo)
        {
            // For example, items {"image/jpg", "image/png", "text/xml"} become {"image/jpeg",
            // "image/png"}, and image/jpeg is selected unless the saved FormatTx is among the kept
            // items. List.Contains compares exactly, so a differently cased entry such as
            // "image/PNG" is not kept.
            try
            {
                if (formatCombo.Items.Count == 0)
                    return;
                List<string> formats = new List<string>() { "image/gif", "image/jpeg", "image/tiff", "image/png" };
                List<string> toDelete = new List<string>();

                // nahradit "image/jpg" s "image/jpeg"
                int index;
                for (index = 0; index < formatCombo.Items.Count; index++)
                {
                    if (formatCombo.Items[index].ToString().Equals("image/jpg", StringComparison.InvariantCultureIgnoreCase))
                    {
                        formatCombo.Items[index] = "image/jpeg";
                    }
                }

                // toDelete collects the items found in formats; these then replace the combo
                // contents.
                foreach (string s in formatCombo.Items)
                {
                    if (formats.Contains(s)) // obrázkové
                    {
                        toDelete.Add(s);
                    }
                }
                formatCombo.Items.Clear();
                formatCombo.Items.AddRange(toDelete.ToArray());
                if (formatCombo.Items.Count > 0) // nastavit jako default jpeg nebo prvni
                {
                    if (formatCombo.Items.Contains("image/jpeg"))
                        formatCombo.Text = "image/jpeg";
                    else
                        formatCombo.Text = formatCombo.Items[0].ToString();
                }
                // A saved FormatTx that is still offered overrides the default chosen above.
                string aktFrm = "";
                Ini.ReadFromIni(clientFile, serverName, "FormatTx", ref aktFrm);
                if (formatCombo.Items.Contains(aktFrm))
                {
                    formatCombo.Text = aktFrm;
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Vyfiltruje z comboboxu SRS a snazi se je sam nastavit
        /// </summary>
        /// <param name="srsCombo">combobox s SRS k filtrovani</param>
        public void FilterSrs(ComboBox srsCombo)
        {
            // Picks the first item, then the saved CoordSysTx if listed. Failing that, it picks
            // the first item containing "epsg:102067" ignoring case. If none matches, the first
            // item stays selected. An empty combo returns without change.
            try
            {
                if (srsCombo.Items.Count == 0)
                    return;
                srsCombo.Text = srsCombo.Items[0].ToString();
                string aktSrs = "";
                Ini.ReadFromIni(clientFile, serverName, "CoordSysTx", ref aktSrs);
                if (srsCombo.Items.Contains(aktSrs))
                {
                    srsCombo.Text = aktSrs;
                }
                else
                {
                    foreach (string s in srsCombo.Items)
                    {
                        if (s.Contains("epsg:102067", StringComparison.InvariantCultureIgnoreCase))
                        {
                            srsCombo.Text = s;
                            return;
                        }
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Recursively mirrors the Layer children of xmlNode under treeNode. Layers are identified
        /// by Identifier for WMTS and by Name for WMS. A leaf that has an identifier gets a MyTag
        /// with it, its Abstract as a tooltip, and a regular font. Untagged group nodes inherit the
        /// view font, which LoadCapabilities later sets to underline.
        /// </summary>
        private void AddSubNodes(XmlNode xmlNode, TreeNode treeNode)
        {
            int i;
            string layerType = actSluzba.isWmts ? "*[local-name()='Identifier']" : "*[local-name()='Name']";
            int count = xmlNode.SelectNodes("*[local-name()='Layer']").Count;
            if (count > 0)
            {
                // A group layer that has its own name also gets a selectable tagged entry with " -
                // vrstva" appended to its title. Because the caller has just added treeNode as its
                // parent's last child, inserting at Count-1 puts this entry directly before the
                // group node.
                if (xmlNode.SelectSingleNode(layerType) != null)
                {
                    TreeNode tnode = new TreeNode();
                    MyTag tag = new MyTag();
                    tag.name = wmsDownL.TryReadNode(xmlNode.SelectSingleNode(layerType));
                    tnode.Tag = tag;
                    tnode.Text = wmsDownL.TryReadNode(xmlNode.SelectSingleNode("*[local-name()='Title']")) + " - vrstva";
                    tnode.NodeFont = new System.Drawing.Font(view2.Font, FontStyle.Regular);
                    treeNode.Parent.Nodes.Insert(treeNode.Parent.Nodes.Count - 1, tnode);

                }
                for (i = 0; i < count; i++)
                {

                    // The Layer children are selected again on each pass and indexed by i, so
                    // child order follows document order.
                    XmlNode childXmlNode = xmlNode.SelectNodes("*[local-name()='Layer']")[i];
                    TreeNode childTreeNode = new TreeNode();
                    childTreeNode.Text = wmsDownL.TryReadNode(childXmlNode.SelectSingleNode("*[local-name()='Title']"));

                    // Pokud je to vrstva s daty, rozlisit ji od nazvu souboru s metadaty
                    if (childXmlNode.SelectSingleNode(layerType) != null
                        && childXmlNode.SelectNodes("*[local-name()='Layer']").Count == 0)
                    {
                        MyTag tag = new MyTag();
                        tag.name = wmsDownL.TryReadNode(childXmlNode.SelectSingleNode(layerType));
                        childTreeNode.Tag = tag;
                        if (childXmlNode.SelectSingleNode("*[local-name()='Abstract']") != null)
                        {
                            childTreeNode.ToolTipText = "Abstract: \n" +
                                wmsDownL.TryReadNode(childXmlNode.SelectSingleNode("*[local-name()='Abstract']"));
                        }
                        childTreeNode.NodeFont = new System.Drawing.Font(view2.Font, FontStyle.Regular);
                    }

                    // Pokud rodic neni checked, ignorovat dedicnost kresleni
                    if (treeNode.StateImageIndex != (int)Sav.CHECKED)
                    {
                        treeNode.StateImageIndex = (int)Sav.UNCHECKED;

                    }

                    treeNode.Nodes.Add(childTreeNode);
                    // The child just added is the last node, so the recursion continues beneath it
                    // and nested layers keep their depth.
                    AddSubNodes(childXmlNode, treeNode.Nodes[treeNode.Nodes.Count - 1]);
                }
            }
        }


        /// <summary>
        /// Reads one INI section by hand. It starts after a line exactly equal to "[name]" (case
        /// and spaces count) and stops at a blank line or the next line that starts with '['. Only
        /// lines with exactly one '=' are kept, so "a=1" adds a-&gt;1 and "b=c=d" is skipped. A
        /// repeated key makes Dictionary.Add throw, and a missing section adds nothing.
        /// </summary>
        public static void CtiIniSekci(string iniFile, string jm_sekce, ref Dictionary<string, string> co)
        {
            jm_sekce = "[" + jm_sekce + "]";

            StreamReader f = new StreamReader(iniFile);

            string s;
            string[] polorky;
            bool nasel = false;
            while ((s = f.ReadLine()) != null)
            {
                if (string.Compare(s, jm_sekce) == 0)
                {
                    nasel = true;
                    continue;
                }
                if (nasel == true)
                {
                    if (s.Length == 0 || s.ToCharArray()[0] == '[') break;
                    polorky = s.Split('=');
                    if (polorky.Length == 2)
                        co.Add(polorky[0], polorky[1]);
                }
            }
            f.Close();
        }

        /// <summary>
        /// Looks up the node's ID among the saved TREEVIEW keys and parses the paired value as
        /// Status flags. The Expanded flag expands the node, and the flags give its state image. In
        /// single-check mode, a tagged node that ends up unchecked empties both combos and a
        /// checked one refills them, so the last tagged node visited decides their contents.
        /// Children are visited whether or not the node was found.
        /// </summary>
        public void AktualizujTreeNode(TreeNode node, ArrayList items, ArrayList values)
        {
            string s = node.ToID();
            int index = items.IndexOf(s);
            if (index > -1)
            {
                Status stat = (Status)(int)Tool.InvariantParse((string)values[index]);
                if ((stat & Status.Expanded) == Status.Expanded)
                {
                    node.Expand();
                }
                node.StateImageIndex = (int)stat.ToStateImageIndex();
                if (!view2.multiCheck)
                {
                    if (node.Tag != null)
                    {
                        // nezaskrtnuta vrstva - vyprazdnit comboboxy, jinak dohledat formaty
                        if (node.StateImageIndex == (int)Sav.UNCHECKED)
                        {
                            srsCombo.Items.Clear();
                            formatCombo.Items.Clear();
                        }
                        else
                        {
                            FormatFromLayer(((MyTag)node.Tag).name);
                        }
                    }
                }
            }
            foreach (TreeNode node2 in node.Nodes)
            {
                AktualizujTreeNode(node2, items, values);
            }
        }

        #region Exit Methods
        public void OkButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Culture-dependent conversions for the rest of the method run under en-US.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                // Pokud není zatrhnuto checkbox "Kreslit", aktivni server se maze
                if (kreslit.Checked)
                {
                    // ActiveServer keeps the server only when drawing is enabled, while LastServer
                    // below is updated either way, so Form1_Shown can still fall back to it.
                    Ini.WriteToIni(clientFile, "Settings", "ActiveServer", comboServers.Text);
                }
                else
                {
                    Ini.WriteToIni(clientFile, "Settings", "ActiveServer", "");
                }

                // posledni zadany server ukladat u obou variant
                Ini.WriteToIni(clientFile, "Settings", "LastServer", comboServers.Text);

                // pokud neni checkbox zaskrtly nebo je comboServers.Text = "", tak se nic neuklada
                if (!kreslit.Checked || comboServers.Text.Length == 0)
                {
                    // With drawing disabled or no server chosen, no service settings are saved;
                    // synchro becomes 1 and the application exits.
                    this.synchro = 1;
                    Application.Exit();
                    return;
                }

                // Pokud v TreeView nejsou zadne nody, koncim bez ulozeni nastaveni sluzby
                if (view2.Nodes.Count == 0)
                {
                    // An empty tree means no Capabilities document was loaded, so only the server
                    // keys are stored before exiting.
                    Ini.WriteToIni(clientFile, "Settings", "ActiveServer", comboServers.Text);
                    Ini.WriteToIni(clientFile, "Settings", "LastServer", comboServers.Text);
                    this.synchro = 1;
                    Application.Exit();
                    return;
                }
                // Ulozeni vybranych vrstev
                Dictionary<string, string> dict5 = new Dictionary<string, string>();
                // Checked layer names become keys with empty values in the LAYERS subsection.
                // PisIniSekci deletes that section first, so layers no longer checked disappear.
                // With none checked, Yes on the noLayer question exits with the section already
                // emptied, and No returns to the dialog.
                NactiDictionaryLayers(view2.Nodes[0], ref dict5);
                int layerKeys = PisIniSekci(clientFile, serverName + "\\LAYERS", dict5);
                if (layerKeys == 0)
                {
                    if (MsgBoxTop.Show(resources.GetString("noLayer"), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        this.synchro = 1;
                        Application.Exit();
                        return;
                    }
                    return;
                }

                if (!kreslit.Checked)
                {
                    Ini.WriteToIni(clientFile, "Settings", "ActiveServer", "");
                    Ini.WriteToIni(clientFile, "Settings", "LastServer", comboServers.Text);
                }
                else
                {
                    Ini.WriteToIni(clientFile, "Settings", "ActiveServer", comboServers.Text);
                    Ini.WriteToIni(clientFile, "Settings", "LastServer", comboServers.Text);
                }

                // These are the keys that Aktualizuj, FilterFormat and FilterSrs read back when
                // the same server is loaded again.
                Ini.WriteToIni(clientFile, serverName, "FormatTx", formatCombo.Text);
                Ini.WriteToIni(clientFile, serverName, "Style", style);
                Ini.WriteToIni(clientFile, serverName, "CoordSysTx", srsCombo.Text);
                Ini.WriteToIni(clientFile, serverName, "MaxHeight", maxHeight);
                Ini.WriteToIni(clientFile, serverName, "MaxWidth", maxWidth);

                // pozadi checked stores DrawTop as false and the other radio button stores true;
                // LoadCapabilities maps them back the same way.
                if (pozadi.Checked)
                {
                    Ini.WriteToIniBool(clientFile, serverName, "DrawTop", false);
                }                
                else
                {
                    Ini.WriteToIniBool(clientFile, serverName, "DrawTop", true);
                }

                // nastaveni pruhlednosti
                if (Ini.ReadFromIniBool(clientFile, serverName + @"\Pruhlednost", "filterChecked", false, false))
                {
                    int r = Ini.ReadFromIniInt(clientFile, serverName + @"\Pruhlednost", "filterColorR", 255, false);
                    int g = Ini.ReadFromIniInt(clientFile, serverName + @"\Pruhlednost", "filterColorG", 255, false);
                    int b = Ini.ReadFromIniInt(clientFile, serverName + @"\Pruhlednost", "filterColorB", 255, false);
                    int filterT = Ini.ReadFromIniInt(clientFile, serverName + @"\Pruhlednost", "filterToler", 0, false);
                    string transpRGB = r.ToString() + " " + g.ToString() + " " + b.ToString();
                    Ini.WriteToIni(clientFile, serverName, "TranspRGB", transpRGB);
                    Ini.WriteToIniInt(clientFile, serverName, "TranspToler", filterT);
                }
                else
                {
                    Ini.DeleteFromIni(clientFile, serverName, "TranspRGB");
                    Ini.DeleteFromIni(clientFile, serverName, "TranspToler");
                }

                // The alpha value is copied only while alfaChecked is set; otherwise TranspAlfa is
                // removed.
                if (Ini.ReadFromIniBool(clientFile, serverName + @"\Pruhlednost", "alfaChecked", false, false))
                {
                    int r = Ini.ReadFromIniInt(clientFile, serverName + @"\Pruhlednost", "alfaValue", 0, false);
                    Ini.WriteToIniInt(clientFile, serverName, "TranspAlfa", r);
                }
                else
                {
                    Ini.DeleteFromIni(clientFile, serverName, "TranspAlfa");
                }

                // pevne meritko
                if (meritkoFixed.Checked)
                {
                    Ini.WriteToIni(clientFile, serverName, "DenominatorFix", meritkoBox.Text);
                }
                else
                {
                    Ini.DeleteFromIni(clientFile, serverName, "DenominatorFix");
                    Ini.WriteToIni(clientFile, serverName, "Denominator", meritkoBox.Text);
                }

                // Pokud je zatrzeno prizpusobit velikosti na mape, udelat kos
                if (adjustExtrem.Checked)
                {
                    // Fixing the map extent needs the bounding box for the selected coordinate
                    // system, taken straight from the cached Capabilities file with DTD resolution
                    // turned off.
                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.Load(xmlFile);
                    XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
                    string maxx = String.Empty;
                    string maxy = String.Empty;
                    string minx = String.Empty;
                    string miny = String.Empty;
                    string kosFile = DmtPath.GetLocalDmtPath(@"WmsCache\Capabilities\adjustExtrem.kos");
                    int ok = 0;

                    if (!actSluzba.isWmts)
                    {
                        // For WMS, the box is the BoundingBox of the top-level Layer whose CRS
                        // attribute equals the selected text, looked up in the WMS namespace;
                        // without one, ok stays 0 and a message is shown instead.
                        ns.AddNamespace("my", "http://www.opengis.net/wms");
                        string query = "//my:Capability/my:Layer/my:BoundingBox[@CRS='" + srsCombo.Text + "']";
                        XmlNode rootNode = doc.SelectSingleNode(query, ns);
                        if (rootNode != null)
                        {
                            minx = rootNode.Attributes["minx"].Value.ToDouble().ToStringEn(); //  minima
                            miny = rootNode.Attributes["miny"].Value.ToDouble().ToStringEn();
                            maxy = rootNode.Attributes["maxy"].Value.ToDouble().ToStringEn(); //  maxima
                            maxx = rootNode.Attributes["maxx"].Value.ToDouble().ToStringEn();
                            ok = 1;
                        }
                        else
                        {
                            ok = 0;
                        }
                    }
                    else if (actSluzba.isWmts)
                    {
                        // For WMTS, the box belongs to the TileMatrixSet whose identifier matches
                        // the selected set, ignoring case. Its LowerCorner and UpperCorner must
                        // split into two numbers each. A matching set sets ok even when a corner
                        // is absent, in which case those values stay empty.
                        ns.AddNamespace("my", "http://www.opengis.net/wmts/1.0");
                        ns.AddNamespace("ows", "http://www.opengis.net/ows/1.1");

                        // rozsah vybrane sady dlazdic
                        string query = "//my:Contents/my:TileMatrixSet/ows:Identifier";
                        XmlNodeList rootNodeList = doc.SelectNodes(query, ns);
                        foreach (XmlNode rootNode in rootNodeList)
                        {
                            if (rootNode.InnerText.Equals(srsCombo.Text, StringComparison.InvariantCultureIgnoreCase))
                            {
                                XmlNode lc = rootNode.ParentNode.SelectSingleNode("./ows:BoundingBox/ows:LowerCorner", ns);
                                string[] lcs = lc != null ? lc.InnerText.SplitEmpty() : new string[0];
                                if (lc != null && lcs.Length == 2)
                                {
                                    minx = lcs[0].ToDouble().ToStringEn();
                                    miny = lcs[1].ToDouble().ToStringEn();
                                }
                                XmlNode uc = rootNode.ParentNode.SelectSingleNode("./ows:BoundingBox/ows:UpperCorner", ns);
                                string[] ucs = uc != null ? uc.InnerText.SplitEmpty() : new string[0];
                                if (uc != null && ucs.Length == 2)
                                {
                                    maxx = ucs[0].ToDouble().ToStringEn();
                                    maxy = ucs[1].ToDouble().ToStringEn();
                                }
                                ok =1;
                                break;
                            }
                        }
                    }
                    if (ok == 1)
                    {
                        // Writes four corners as a closed ring, each line in "y x" order:
                        // (miny,minx), (miny,maxx), (maxy,maxx), (maxy,minx). For example,
                        // minx=10, miny=20, maxx=30 and maxy=40 give "20 10", "20 30", "40 30" and
                        // "40 10". The file path is then published under Synchro/AdjustExtrem.
                        using (StreamWriter s = new StreamWriter(kosFile))
                        {
                            s.WriteLine(miny + " " + minx);
                            s.WriteLine(miny + " " + maxx);
                            s.WriteLine(maxy + " " + maxx);
                            s.WriteLine(maxy + " " + minx);
                        }
                        Ini.WriteToIni(clientFile, "Synchro", "AdjustExtrem", kosFile);
                    }
                    else
                    {
                        var resmgr = new ResourceManager(Application.ProductName + ".Resource1", Assembly.GetExecutingAssembly());
                        string s2 = resmgr.GetString("formStr5");
                        MsgBoxTop.Show(s2);
                    }
                }

                // zapsat stav stromu vrstev do ini
                Dictionary<string, int> dict = new Dictionary<string, int>();
                // The expanded, checked and named state of every node is stored by node ID, which
                // AktualizujTreeNode reads back on the next load.
                NactiDictionaryView(view2.Nodes[0], ref dict);
                PisIniSekci(clientFile, serverName + "\\TREEVIEW", dict);

                if (actSluzba.isWmts)
                {
                    // For WMTS, an extra metadata file is produced from the Capabilities for the
                    // selected tile matrix set.
                    wmsDownL.CreateMetaXml(xmlFile, srsCombo.Text, comboServers.Text, clientFile);
                }

                this.synchro = 1;
                Application.Exit();
            }
            catch (Exception er)
            {
                // On any exception the dialog stays open and synchro keeps its previous value.
                ErrBox.Show(er.Message + er.StackTrace);
            }
        }
        #endregion

        /// <summary>
        /// Parses a space-separated "R G B" string, the same shape as the TranspRGB value written
        /// on OK. For example, "255 128 0" gives R=255, G=128, B=0. Any other number of parts gives
        /// white, and a component outside 0–255 makes Color.FromArgb throw.
        /// </summary>
        private Color ColorTextToColor(string colorText)
        {
            string[] barvy = Tool.SplitEmpty(colorText);
            if (barvy.Length == 3)
            {
                Color cl = System.Drawing.Color.FromArgb((int)Tool.InvariantParse(barvy[0]),
                        (int)Tool.InvariantParse(barvy[1]),
                        (int)Tool.InvariantParse(barvy[2]));
                return cl;
            }
            else
            {
                return System.Drawing.Color.White;
            }
        }

        // navraci rekurzivne dictionary aktualniho view a vsech podnodu nodu v parametru
        private void NactiDictionaryView(TreeNode node, ref Dictionary<string, int> dict)
        {

            // Combines the node's check state with Expanded and HasName flags; a node ID already
            // present is skipped, so the first node in pre-order wins.
            Status stav =  node.StateImageIndex.ToStatus(); 
            if (node.IsExpanded) stav |= Status.Expanded;
            if (node.Tag != null) stav |= Status.HasName;

            if (!dict.ContainsKey(node.ToID()))
            {
                dict.Add(node.ToID(), (int)stav);
            }
            foreach (TreeNode subNode in node.Nodes)
            {
                NactiDictionaryView(subNode, ref dict);
            }
        }

        // navraci rekurzivne dictionary zaskrtnutych vrstev nodu v parametru a vsech jeho podnodu
        private void NactiDictionaryLayers(TreeNode node, ref Dictionary<string, string> dict)
        {
            if (node.Tag != null)
            {
                // Only tagged layer nodes whose state image index is 1 are collected, and a layer
                // name that appears twice in the tree is stored once.
                if (node.StateImageIndex == 1 && !dict.ContainsKey(((MyTag)node.Tag).name))
                {
                    dict.Add(((MyTag)node.Tag).name, "");
                }
            }
            foreach (TreeNode subNode in node.Nodes)
            {
                NactiDictionaryLayers(subNode, ref dict);
            }
        }

        /// <summary>
        /// Returns the dictionary keys as strings in enumeration order; values are ignored.
        /// </summary>
        private List<string> DictToArray<T1, T2>(Dictionary<T1, T2> dict)
        {
            List<string> dictToArray = new List<string>();
            foreach (var kvp in dict)
            {
                dictToArray.Add(kvp.Key.ToString());
            }
            return dictToArray;
        }

        /// <summary>
        /// Replaces the section completely: an empty dictionary just deletes it and returns 0,
        /// which OkButton_Click treats as no layer selected.
        /// </summary>
        private int PisIniSekci<T1, T2>(string iniFile, string jm_sekce, Dictionary<T1, T2> co)
        {
            Ini.DeleteSectFromIni(iniFile, jm_sekce);
            foreach (var kvp in co)
            {
                Ini.WriteToIni(iniFile, jm_sekce, kvp.Key.ToString(), kvp.Value.ToString());
            }
            return co.Count;
        }

        private void buttonBarva_Click(object sender, EventArgs e)
        {
            // Form3 is shown modally without a reference to this form.
            Form3 frm = new Form3();
            DlgBox.ShowDialog(frm);
        }

        // zobrazit napovedu
        private void Form1_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs hlpevent)
        {
            // Only one help window may exist: if any open form is a HelpWindow the method returns;
            // otherwise a new one is created at this form's location, as wide as this form and 800
            // pixels tall.
            this.Cursor = Cursors.Arrow;
            // jmeno souboru
            string file = DmtPath.GetHelpDmtPath("wmstree2.rtf");
            // je uz otevreno okno napovedy?
            foreach (Form ff in Application.OpenForms)
            {
                if (ff is HelpWindow)
                {
                    return;
                }
            }

            HelpWindow fm = new HelpWindow(file, Location);
            fm.Size = new Size(Width, 800);
            this.Cursor = Cursors.Arrow;
        }

        private void ZadatClick(object sender, EventArgs e)
        {
            // Stops any running download, then shows FormNovaSluzba modally with a reference to
            // this form.
            CancelDownload_Click(null, null);
            FormNovaSluzba fm2 = new FormNovaSluzba(this);
            DlgBox.ShowDialog(fm2);
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stores the outer edges rather than the size; the constructor rebuilds Location and
            // Size from these four values.
            Ini.WriteToIniInt(clientFile, "DialogPosition", "Left", Location.X);
            Ini.WriteToIniInt(clientFile, "DialogPosition", "Top", Location.Y);
            Ini.WriteToIniInt(clientFile, "DialogPosition", "Right", Location.X + Size.Width);
            Ini.WriteToIniInt(clientFile, "DialogPosition", "Bottom", Location.Y + Size.Height);
        }

        /// <summary>
        /// An Ignore result from FormSettings marks the dialog as cancelled and unticks kreslit,
        /// whose handler disables the controls. It then runs the OK path, which clears
        /// ActiveServer, stores LastServer and exits with synchro 1.
        /// </summary>
        private void settings_Click(object sender, EventArgs e)
        {
            FormSettings fm2 = new FormSettings(this);
            if (DlgBox.ShowDialog(fm2) == DialogResult.Ignore)
            {
                DialogResult = DialogResult.Cancel;
                kreslit.Checked = false;
                OkButton_Click(this, new EventArgs());
            }
        }

        private void bottonStorno_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void srsCombo_Changed(object sender, EventArgs e)
        {
        }

        private void pozadi_CheckedChanged(object sender, EventArgs e)
        {
            // Wired to both radio buttons; it keeps pozadiInverse opposite to pozadi even when
            // pozadi is set in code, as LoadCapabilities does.
            pozadiInverse.Checked = !pozadi.Checked;
        }

        /// <summary>
        /// Parses the Capabilities file into a new tree and fills the combos. It restores the
        /// background, scale and tree state from the INI and ends by enabling the controls. A parse
        /// failure offers to save a copy of the file; declining deletes the cached XML and scale
        /// INI so the next selection downloads again. In both cases the selection is cleared.
        /// </summary>
        private void LoadCapabilities(string xmlFile)
        {
            try
            {
                TreeNode nodeRoot = new TreeNode();
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null; // neověřovat DTD
                doc.Load(xmlFile);

                XmlNode node = doc.DocumentElement;

                if (!actSluzba.isWmts)
                {
                    // For WMS, the root node is titled from Service/Name. Formats come from
                    // GetMap's Format list and coordinate systems from the top-level Layer's SRS
                    // entries, or its CRS entries when there are no SRS entries. The tree is built
                    // from the Capability element.
                    nodeRoot.Text = wmsDownL.TryReadNode(node.SelectSingleNode("*[local-name()='Service']/*[local-name()='Name']"));
                    maxHeight = wmsDownL.TryReadNode(node.SelectSingleNode("*[local-name()='Service']/*[local-name()='MaxHeight']"), true);
                    maxWidth = wmsDownL.TryReadNode(node.SelectSingleNode("*[local-name()='Service']/*[local-name()='MaxWidth']"), true);
                    nodeRoot.StateImageIndex = (int)Sav.CHECKED; // default

                    node = node.SelectSingleNode("*[local-name()='Capability']"); // Root byl XML node Capabilities
                    if (node == null) throw new Exception("Capability node not found.");

                    XmlNodeList formatList = doc.DocumentElement.SelectNodes("*[local-name()='Capability']/*[local-name()='Request']/*[local-name()='GetMap']/*[local-name()='Format']");
                    formatCombo.Items.Clear();
                    foreach (XmlNode node2 in formatList)
                    {
                        formatCombo.Items.Add(node2.InnerText);
                    }
                    FilterFormat(formatCombo);


                    XmlNodeList srsList = doc.DocumentElement.SelectNodes("*[local-name()='Capability']/*[local-name()='Layer']/*[local-name()='SRS']");
                    // pokud neni SRS, zkusit CRS
                    if(srsList.Count == 0)
                    {
                        srsList = doc.DocumentElement.SelectNodes("*[local-name()='Capability']/*[local-name()='Layer']/*[local-name()='CRS']");
                    } 
                    srsCombo.Items.Clear();
                    foreach (XmlNode node2 in srsList)
                    {
                        srsCombo.Items.Add(node2.InnerText);
                    }
                    FilterSrs(srsCombo);

                    AddSubNodes(node, nodeRoot);
                }
                else // WMTS
                {
                    // For WMTS, the root is titled from ServiceIdentification/Title and the tree
                    // is built from Contents. The combos start empty and are filled per layer
                    // through FormatFromLayer.
                    nodeRoot.Text = wmsDownL.TryReadNode(node.SelectSingleNode("*[local-name()='ServiceIdentification']/*[local-name()='Title']"));
                    nodeRoot.StateImageIndex = (int)Sav.CHECKED; // default
                    node = node.SelectSingleNode("*[local-name()='Contents']"); // Root byl XML node Contents
                    if (node == null) throw new Exception("Contents node not found.");

                    formatCombo.Items.Clear();
                    srsCombo.Items.Clear();
                    AddSubNodes(node, nodeRoot);
                }

                view2.Nodes.Add(nodeRoot);
                view2.SelectedNode = nodeRoot;
                // The view font becomes underlined, so group nodes without their own font show
                // underlined while named layers, which AddSubNodes gave a regular font, do not.
                view2.Font = new Font(view2.Font, FontStyle.Underline);
                view2.CheckBoxes = true;
                view2.Refresh();
                string xmlIni = wmsDownL.GetCapabilitiesIniName(actSluzba.nazev);
                 if(!actSluzba.isWmts) 
                {
                    // Scale information is extracted to the INI only for WMS documents.
                    wmsDownL.CapabilitiesToIniScale(xmlFile, xmlIni);
                }
 
                // zde načtení z ini
                ArrayList aktLayers = new ArrayList();
                ArrayList aktivita = new ArrayList();
                // pro WMTS nejsou nutne intermediate pole, stejne nebude multiCheck
                if (actSluzba.isWmts)
                {
                    view2.multiCheck = false;
                }
                else
                {
                    view2.multiCheck = true;
                }
                Ini.ReadSectFromIni(clientFile, serverName + "\\TREEVIEW", aktLayers, aktivita);

                view2.Nodes[0].StateImageIndex = (int)Sav.CHECKED;

                Ini.ReadFromIniBool(clientFile, serverName, "DrawTop", out drawTop);
                if(!drawTop)
                {
                    pozadi.Checked = true;
                }
                else
                {
                    pozadi.Checked = false;
                }
                pozadi_CheckedChanged(null, null);  // ubrani zaskrtnuti druheho radiobuttonu

                // Scale settings come from the PendingServer section written by pokracovat_Click.
                // A positive DenominatorFix is shown and ticks meritkoFixed. Otherwise Denominator
                // is shown only when this server is also ActiveServer. For example, DenominatorFix
                // 0 and Denominator 5000 on a server other than ActiveServer leave the box empty.
                string iniSect = "SRV\\" + Ini.ReadFromIni(clientFile, "Settings", "PendingServer", "", false);
                string activeSect = "SRV\\" + Ini.ReadFromIni(clientFile, "Settings", "ActiveServer", "", false);
                double mer = Ini.ReadFromIniDouble(clientFile, iniSect, "DenominatorFix", 0, false);

                if (mer > double.Epsilon)
                {
                    meritkoBox.Text = mer.ToString();
                    meritkoFixed.Checked = true;
                }
                else
                {
                    meritkoFixed.Checked = false;
                    mer = Ini.ReadFromIniDouble(clientFile, iniSect, "Denominator", 0, false);
                    if(mer < double.Epsilon || iniSect != activeSect)
                    {
                        meritkoBox.Text = "";
                    }
                    else
                    {
                        meritkoBox.Text = mer.ToString();
                    }
                                  
                }

                view2.Refresh();
                // The saved TREEVIEW state is applied after the tree is complete; with nothing
                // saved, the whole tree is expanded instead.
                Aktualizuj(aktLayers, aktivita);
                if (aktLayers.Count == 0)
                {
                    view2.ExpandAll();
                }
                view2.Focus();
                view2.Nodes[0].EnsureVisible();
                

                comboServers_SelectedIndexChanged_Completed(true);
                
            }
            catch (Exception)
            {
                // Yes opens a save dialog to copy the unreadable Capabilities file elsewhere; No
                // deletes it and the scale INI from the cache.
                if (MsgBoxTop.Show(resmgr.GetString("capCannotLoad"), "", MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes)
                {
                    SaveFileDialog sfd = new SaveFileDialog();
                    sfd.InitialDirectory = DmtPath.GetLocalDmtPath();
                    sfd.FileName = Path.GetFileName(xmlFile);
                    if (sfd.ShowDialog() == DialogResult.OK)
                    {
                        File.Copy(xmlFile, sfd.FileName);
                    }
                }
                else
                {
                    File.Delete(xmlFile);
                    File.Delete(iniScaleFile);
                }
                ComboServersNoSelectedIndex();
            }
        }

        private void ComboSelectedIndexChanged(object sender, EventArgs e)
        {
            // Any change of format or coordinate system moves focus to OkButton.
            OkButton.Focus();
        }

        // Zatržení políček odblokovat/zablokovat
        private void kreslit_CheckedChanged(object sender, EventArgs e)
        {
            // Drawing disabled locks both the configuration controls and the server combo;
            // editList, zadatButton and OkButton stay usable.
            EnableDisableControls(kreslit.Checked);
            comboServers.Enabled = kreslit.Checked;
        }

        // je-li parametr enable true, odemkne se uživatelská konfigurace, jinak zablokuje
        private void EnableDisableControls(bool enable)
        {
            label1.Enabled = enable;
            label2.Enabled = enable;

            label3.Enabled = enable;
            label4.Enabled = enable;
            // The scale box follows meritkoFixed, not the enable argument, so it can stay enabled
            // while the other controls are disabled.
            meritkoBox.Enabled = meritkoFixed.Checked;

            meritkoFixed.Enabled = enable;
            adresa.Enabled = enable;
            settings.Enabled = enable;
            srsCombo.Enabled = enable;
            formatCombo.Enabled = enable;
            adjustExtrem.Enabled = enable;
            buttonBarva.Enabled = enable;
            pozadi.Enabled = enable;
            pozadiInverse.Enabled = enable;
            view2.Enabled = enable;

        }

        private void meritkoFixed_CheckedChanged(object sender, EventArgs e)
        {
            // Enabling the scale box also focuses it, so the user can type a value at once.
            meritkoBox.Enabled = meritkoFixed.Checked;
            if (meritkoBox.Enabled)
            {
                meritkoBox.Focus();
            }

        }

        private void meritkoBox_Leave(object sender, EventArgs e)
        {
            double d;
            // Text that fails to parse under the current culture, or that parses to zero or a
            // negative number, is cleared. In that case the fixed-scale box is also unticked,
            // unless focus has just moved to that checkbox. For example, "abc" or "0" empties the
            // box, while "5000" is kept.
            bool ok = double.TryParse(meritkoBox.Text.ToString(), out d);
            if (ok == false || d < double.Epsilon)
            {
                meritkoBox.Text = "";
                if (meritkoFixed.Focused == false)
                {
                    meritkoFixed.Checked = false;
                }
            }
        }


        private void DrawComboServerItem(object sender, DrawItemEventArgs e)
        {

        }

        private void button1_Click(object sender, EventArgs e)
        {
            ComboServersNoSelectedIndex();
        }

        // Smazat vybrane služby z INI souboru
        public void DeleteServiceFromIni(IEnumerable<int> indexySeznamu)
        {
            // The indexes refer to SRVList order as read once here; entries are then removed by
            // name, so earlier deletions do not shift later indexes. For each service, a matching
            // ActiveServer is cleared, its SRVList key is removed, and every INI section belonging
            // to it is deleted.
            List<string> serviceNames = new List<string>();
            List<string> serviceAddress = new List<string>();
            Ini.ReadSectFromIni(clientFile, "SRVList", serviceNames, serviceAddress);
          
            // Provést smazání webových služeb
            for (int j = 0; j < indexySeznamu.Count(); j++)
            {
                string s = serviceNames[indexySeznamu.ElementAt(j)];
                string activeServer = "";
                Ini.ReadFromIni(clientFile, "Settings", "ActiveServer", ref activeServer);
                if (String.Compare(activeServer, s) == 0)
                {
                    Ini.DeleteFromIni(clientFile, "Settings", "ActiveServer");
                }
                Ini.DeleteFromIni(clientFile, "SRVList", s);

                // z INI vymazat i kalibracni nastveni sluzby a vrstev
                ArrayList sektory = new ArrayList();
                Ini.ReadSectFromIni(clientFile, "", sektory);

                // Nakonec vymazat všechny sekce spojené se službou podle jména SEKCE\jmeno
                string subSect = @"SRV\" + s;
                // Removes the section "SRV\" plus the server name and its LAYERS, TREEVIEW and
                // Pruhlednost subsections; other servers whose name starts with it stay.
                foreach (string sect in sektory)
                {
                    // Appending a backslash to both sides means deleting "A" removes "SRV\A" and
                    // "SRV\A\LAYERS" but not "SRV\AB".
                    if ((sect + "\\").StartsWith(subSect + "\\", StringComparison.Ordinal))
                    {
                        Ini.DeleteSectFromIni(clientFile, sect);
                    }
                }
            }
            
        }

        private void meritkoBox_Click(object sender, EventArgs e)
        {
            // Clicking the scale box ticks meritkoFixed.
            meritkoFixed.Checked = true;
        }

        private void buttonStorno_Click(object sender, EventArgs e)
        {
            // Exits without saving any settings, so synchro keeps its current value.
            Application.Exit();
        }


    }
}
