/*
 * Runs the dialog in which a user picks a WMS or WMTS service from a list kept in an ini file. It
 * loads that service's capabilities XML into a checkable tree of layers and, on OK, writes the
 * chosen layers, format, coordinate system, scale, transparency and extent back to the ini file
 * before exiting the application. Choosing an entry in serverList drives everything: it builds a
 * Sluzba, fetches the capabilities through wmsDownL, and then ParseCapabilities fills the tree and
 * the two combos and restores the earlier tree state from the service's TREEVIEW section. The
 * fields set during that selection (actSluzba, serverName, xmlFile, capabilities) are what
 * OkButton_Click later reads, so OK only makes sense after a successful load. AddWms and
 * DeleteService keep the SRVList section and the per-service "SRV\name" sections in step with each
 * other.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using CyraDex;
using CyraDex.Lib;
using System.Collections.Generic;
using WmsDownL;
using System.Globalization;
using System.Drawing;
using System.Linq;
using TreeViewNaseSpace;
using System.Text;
using BriteLor.CodeProject.Dialog;
using BriteLor;
using System.ComponentModel;
using System.Threading;
using System.Reflection;
using System.Diagnostics;
using System.Resources;

namespace WmsTree2
{
    /// <summary>
    /// Prohlížeč WMS/WMTS. Umožňuje vybrat vrstvy a podmnožiny z WMS serveru i z WMTS serveru. Vrstvy zobrazuje ve stromu TreeViewNase.
    /// </summary>
    /// <remarks>
    /// Nutná je komunikace s ostatními programy (zejména dcDMT2) protože pro úspěšné otevření formuláře je třeba v ini souboru
    /// napsat hledaný server z předchozího případu s hodnotou ActiveServer=nazev_serveru. Hledaný server (s platným otevřeným xml souborem) je s hodnotou PendingServer=nazev_serveru.
    /// </remarks>
    public partial class FormWmsMain : Form
    {
        /// <summary>
        /// Název souboru se servery z prostředí, dodávanými s programem, nepřepisují se
        /// </summary>
        const string WMS_PREDNASTAVENE = "wms_prednastavene.xml";

        /// <summary>
        /// ResourceManager pro práci se zprávami 
        /// </summary>
        ResourceManager resmgr = new ResourceManager(Application.ProductName + ".Resource1", Assembly.GetExecutingAssembly());

        /// <summary>
        /// Ini file shared by every method here: it holds the SRVList section of names and
        /// addresses, Settings (ActiveServer, LastServer, PendingServer, Verze), DialogPosition and
        /// one "SRV\name" section per service with its sub-sections.
        /// </summary>
        public string clientFile = DmtPath.GetLocalDmtPath("client.ini");

        /// <summary>
        /// Replaced by wmsDownL.GetCapabilitiesXmlName whenever a service is selected, and then
        /// read by FormatFromLayer, ParseCapabilities and the WMTS branch of OkButton_Click.
        /// </summary>
        public string xmlFile = DmtPath.GetLocalDmtPath("AtlaCliCap_tmp.xml"); //placeholder - nastaví se při výběru služby

        /// <summary>
        /// Filled from Settings/ActiveServer in the constructor; DeleteService uses a local
        /// variable of the same name instead of this field.
        /// </summary>
        public string activeServer = "";

        /// <summary>
        /// maximální rozměry obrázku
        /// </summary>
        public string maxHeight = "";
        /// <summary>
        /// Both limits are copied from the WMS service block in ParseCapabilities and written as
        /// MaxHeight/MaxWidth on OK, with "0" written when the value is null.
        /// </summary>
        public string maxWidth = "";

        /// <summary>
        /// tolerance průhlednosti
        /// </summary>
        public string transpToler = "";

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button OkButton;
        public System.Windows.Forms.ComboBox formatCombo;
        private System.Windows.Forms.ComboBox srsCombo;
        private System.Windows.Forms.CheckBox kreslit;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.TextBox adresa;
        public System.Windows.Forms.ComboBox serverList;
        private System.Windows.Forms.Button editList;
        /// <summary>
        /// vlastní TreeView s centrálním ukazatelem
        /// </summary>
        private TreeViewNase treeView;

        /// <summary>
        /// Nastavení barvy průhlednosti. Zapnutí barvy provádí FormPruhlednost (kliknutí na Ok)
        /// </summary>
        /// 
        private System.Windows.Forms.Button buttonBarva;

        /**************************/

        private Button zadatButton;

        /// <summary>
        /// Tlačítko otevírá okno s nastavením a testem serveru
        /// </summary>
        private System.Windows.Forms.Button settings;

        /// <summary>
        /// Návratová hodnota.
        /// </summary>
        public int return_value;

        /// <summary>
        /// Ini section key "SRV\" plus the selected service name, set on each selection; the
        /// TREEVIEW, LAYERS and Pruhlednost sub-sections are named by appending to it.
        /// </summary>
        public string serverName;

        /// <summary>
        /// Reset to an empty string on each selection and written unchanged as the Style key by
        /// OkButton_Click.
        /// </summary>
        public string style;

        /// <summary>
        /// Service built from the selected list entry; its isWmts flag picks the parsing path, the
        /// tree's multi-check mode and the bounding-box source.
        /// </summary>
        public WmsDownL.Sluzba actSluzba; //aktivní služba

        /// <summary>
        /// Path of the scale ini derived from the service name; ParseCapabilities deletes it
        /// together with the XML when the user declines to keep a capabilities file that failed to
        /// load.
        /// </summary>
        public string iniScaleFile;

        /// <summary>
        /// Deserialized WMS capabilities kept after loading so OkButton_Click can read bounding
        /// boxes without parsing the file again; it is not set for WMTS services.
        /// </summary>
        private WMS_Capabilities capabilities;

        /// <summary>
        /// When checked, OK writes a four-corner extent file and records its path under
        /// Synchro/AdjustExtrem.
        /// </summary>
        public System.Windows.Forms.CheckBox adjustExtrem;

        /// <summary>
        /// Its negation is saved as DrawTop; the pair is kept mutually exclusive by
        /// pozadi_CheckedChanged.
        /// </summary>
        private RadioButton pozadi;

        private RadioButton pozadiInverse;

        /// <summary>
        /// Read from the service's DrawTop key in ParseCapabilities and shown inverted through
        /// pozadi.
        /// </summary>
        public bool drawTop;

        /// <summary>
        /// Decides whether meritkoBox is saved as DenominatorFix (checked) or as Denominator
        /// (unchecked).
        /// </summary>
        private CheckBox meritkoFixed;

        private Label label3;
        private TextBox meritkoBox;
        private Label label4;

        /// <summary>
        /// Read-only view of synchro; OkButton_Click sets it to 1 on every path that ends in
        /// Application.Exit.
        /// </summary>
        public int Synchro
        {
            get { return synchro; }
        }

        /// <summary>
        /// 1 - kreslení se startem programu 
        /// 2 - ručně v menu, vstup do wmsTree2
        /// Ledacos je podmíněno hodnotou synchro
        /// </summary>
        public int synchro = 2;


        /// <summary>
        /// Designer-created cancel button whose Click handler is buttonStorno_Click.
        /// </summary>
        private Button buttonStorno;

        /// <summary>
        /// Konstruktor.
        /// </summary>
        public FormWmsMain()
        {
            try
            {
                // Form-level resource manager used for the "noLayer" message; resmgr is the one
                // used for the other messages.
                resources = new System.Resources.ResourceManager(this.GetType()); //jeden z několika resources managerů
                // The form is not disabled until Form1_Shown: under Mono a form shown disabled
                // ignores the mouse even after Enabled = true. Nothing can click it before it is shown.

                //read from file and set the visuals
                InitializeComponent();

                // Reads the active service name into the field before the cache cleanup below
                // runs.
                Ini.ReadFromIni(clientFile, "Settings", "ActiveServer", ref activeServer);
                //vymazat staré xml, aby soubor xml byl novější než lcf soubor
                String folderWithXml = DmtPath.GetLocalDmtPath("WmsCache\\Capabilities\\");
            // Deletes every cached capabilities file whose last access is at least three minutes
            // old, so an older cached XML is not treated as current.
            if (Directory.Exists(folderWithXml))
            {
                foreach (string file in Directory.EnumerateFiles(folderWithXml))
                {
                    WmsDownL.wmsDownL.GetCapabilitiesXmlName(activeServer);
                    WmsDownL.wmsDownL.GetCapabilitiesIniName(activeServer);
                    var fi = new FileInfo(file);
                    var addSinceTouched = DateTime.Now.Subtract(fi.LastAccessTime);
                    // Example: a file last touched 2.5 minutes ago survives, while one touched 3
                    // minutes ago is deleted.
                    if (addSinceTouched.TotalMinutes >= 3) //file is too long there
                    {
                        File.Delete(file);
                    }
                }
            }


                // Dialog in the first run
                string verzeIni = Ini.ReadFromIni(clientFile, "Settings", "Verze", "", false);
                string aktualniVerze = "24.4.1";

                // Any stored Verze that differs from the value in the code, including an empty one
                // on a first run, shows the notice once, loads the bundled services and then
                // stores the new value so the block does not run again.
                if (!verzeIni.Equals(aktualniVerze))
                {
                    string str = resmgr.GetString("formStr1");// This is the first run after instalation, predefined servers will be loaded now. You may freely erase them in any moment.
                    MsgBox.Show(str, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);//No more questions
                    this.Cursor = Cursors.WaitCursor;
                    // Appends the bundled services after any that are already listed, because
                    // AddWms clamps the position 9999 to the end of the list.
                    PridatPrednastavene();
                    Ini.WriteToIni(clientFile, "Settings", "Verze", aktualniVerze);//nacte se jen jednou
                    this.Cursor = Cursors.Default;
                }//if verzeIni.Equals


                // Fills the combo with nothing selected, which leaves the tree empty; the actual
                // choice is made in Form1_Shown once the form is visible.
                UpdateServerList(-1);//-1 na nic nevybírat



                // pamatování polohy okna
                Screen scr = Screen.PrimaryScreen;
                Rectangle desk = scr.WorkingArea;
                // Defaults place the form 20 pixels inside the working area. Example: a 1920-wide
                // area at 0,0 with no saved position gives Left 20 and Right 20 + 480 = 500, so
                // the width is 480.
                int l = Ini.ReadFromIniInt(clientFile, "DialogPosition", "Left", desk.Left + 20, false);
                int t = Ini.ReadFromIniInt(clientFile, "DialogPosition", "Top", desk.Top + 20, false);
                int b = Ini.ReadFromIniInt(clientFile, "DialogPosition", "Bottom", desk.Bottom - 20, false);
                int r = Ini.ReadFromIniInt(clientFile, "DialogPosition", "Right", l + desk.Width / 4 * 1, false);

                StartPosition = FormStartPosition.Manual;
                Location = new Point(l, t);
                // Width and height are recovered from the saved edges, which Form1_FormClosing
                // writes as Location plus Size.
                Size = new Size(r - l, b - t);

                // When the tree reports a checked layer, the format and coordinate combos are
                // refilled for that layer's name.
                treeView.AfterMultiCheckClick += (sen, sargs) =>
                {
                    FormatFromLayer(sargs.str);
                };
                are = new AutoResetEvent(false);

                // Brings meritkoBox's enabled state into line with the checkbox's designer value
                // before the form is shown.
                meritkoFixed_CheckedChanged(null, null);//meritko "Zadané" je nastaveno a enabled podle stavu checkboxu hned po startu



            }//try
            catch (Exception ex)
            {
                // Any failure during start-up is only reported; the form is still created,
                // possibly with a partly filled list.
                MsgBoxTop.Show(resmgr.GetString("iniFailed") + "\n\n" + ex.Message + "\n\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Vybere aktivní, případně poslední použitý server
        /// </summary>
        private void Form1_Shown(object sender, System.EventArgs e)
        {
            Enabled = true;
            try
            {
                // ActiveServer takes priority, but only when it is not empty; LastServer is
                // consulted only when ActiveServer is empty.
                string serverNameIni = Ini.ReadFromIni(clientFile, "Settings", "ActiveServer", "", false);
                string serverNameIni2 = Ini.ReadFromIni(clientFile, "Settings", "LastServer", "", false);

                if (serverNameIni.Length != 0)
                {
                    // A non-empty ActiveServer that is missing from the list leaves nothing
                    // selected, without the explicit reset that the final branch performs.
                    if (serverList.Items.Contains(serverNameIni))
                    {
                        serverList.SelectedIndex = serverList.Items.IndexOf(serverNameIni);
                    }
                }

                else if (serverList.Items.Contains(serverNameIni2))
                {
                    serverList.SelectedIndex = serverList.Items.IndexOf(serverNameIni2);
                }


                else
                {
                    // Reached when ActiveServer is empty and LastServer is not in the list either.
                    ComboServersNoSelectedIndex();
                }


            }

            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\n\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Zruší výběr služby a vyprázdní strom.
        /// </summary>
        public void ComboServersNoSelectedIndex()
        {
            // Setting -1 when the index is already -1 raises no SelectedIndexChanged, so the
            // handler is called directly to make sure the tree and combos are cleared.
            serverList.SelectedIndex = -1;
            serverList_SelectedIndexChanged(null, null);
        }


        /// <summary>
        /// Výběr jiné služby - vzít xml, dát do treeView.
        /// </summary>
        private void serverList_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {

                this.Cursor = Cursors.WaitCursor;

                // Everything is cleared and disabled first; only a successful ParseCapabilities
                // enables the controls again.
                treeView.Nodes.Clear();
                formatCombo.Items.Clear();
                srsCombo.Items.Clear();
                EnableDisableControls(false);



                if (serverList.SelectedIndex == -1)
                {
                    adresa.Text = "";
                }
                else
                {
                    //vlastní tah:
                    List<string> nazvy = new List<string>();
                    List<string> adresy = new List<string>();
                    // The address is found by position, which relies on the combo items being in
                    // the same order as the SRVList section that UpdateServerList loaded them
                    // from.
                    Ini.ReadSectFromIni(clientFile, "SRVList", nazvy, adresy);
                    adresa.Text = adresy[serverList.SelectedIndex];

                    style = "";

                    serverName = "SRV\\" + serverList.Text;

                    // Login, password and the WMTS flag come from the service's own section and
                    // default to empty or false when those keys are missing.
                    actSluzba = new Sluzba(serverList.Text, adresa.Text,
                        Ini.ReadFromIniBool(clientFile, serverName, "WMTS", false, false),
                        Ini.ReadFromIni(clientFile, serverName, "Login", "", false),
                        Ini.ReadFromIni(clientFile, serverName, "Password", "", false));

                    // PendingServer is written before the download; ParseCapabilities compares it
                    // with ActiveServer to decide whether a saved Denominator is shown.
                    Ini.WriteToIni(clientFile, "Settings", "PendingServer", actSluzba.nazev);

                    iniScaleFile = wmsDownL.GetCapabilitiesIniName(actSluzba.nazev);
                    xmlFile = wmsDownL.GetCapabilitiesXmlName(actSluzba.nazev);

                    // The tree is filled only when the capabilities fetch returns 0; any other
                    // result leaves the tree empty and the controls disabled.
                    if (wmsDownL.GetCapabilitiesXml(xmlFile, actSluzba, clientFile) == 0)
                    {
                        ParseCapabilities(xmlFile);//this loads nodes into treeView
                        treeView.Focus();//for showing selected node
                    }
                }

            }

            catch (Exception ex)
            {
                MsgBoxTop.Show(ex.Message + "\n\n" + ex.StackTrace);
                // On an exception the selection is cleared, which calls this handler again with
                // index -1 and empties the form.
                ComboServersNoSelectedIndex();
            }

            finally
            {
                this.Cursor = Cursors.Arrow;

            }
        }

        /// <summary>
        /// Naplní komboListu, SelectedIndex by měl být podle doporučení -1
        /// </summary>
        /// <param name="selectedIndex"></param>
        public void UpdateServerList(int selectedIndex)
        {
            // Rebuilds the combo from the SRVList names, so the item order and indexes match the
            // ini section.
            List<string> nazvy = new List<string>();
            List<string> adresy = new List<string>();
            Ini.ReadSectFromIni(clientFile, "SRVList", nazvy, adresy);

            serverList.Items.Clear();


            serverList.Items.AddRange(nazvy.ToArray());

            // Any index outside 0 to Count-1 clears the selection instead of throwing. Example:
            // with 3 services, both 3 and -1 leave nothing selected.
            if (selectedIndex > serverList.Items.Count - 1 || selectedIndex < 0)
            {
                ComboServersNoSelectedIndex();
                return;
            }

            // Setting the index raises serverList_SelectedIndexChanged, which loads that service's
            // capabilities.
            serverList.SelectedIndex = selectedIndex;


        }



        private void editList_Click(object sender, System.EventArgs e)
        {
            // The edit form gets this form so it can call AddWms, DeleteService or
            // UpdateServerList back on it.
            FormEdit fe = new FormEdit(this);
            DlgBox.ShowDialog(fe);
        }

        /// <summary>
        /// Loads the bundled services from WMS_PREDNASTAVENE and appends each one to the ini list
        /// in file order.
        /// </summary>
        public void PridatPrednastavene()
        {
            List<Sluzba> p = new List<Sluzba>() { };

            SluzbaSerializer.Deserialize(p, DmtPath.GetLocalDmtPath(WMS_PREDNASTAVENE));

            foreach (var s in p)
            {
                AddWms(s, 9999);
            }
        }

        /// <summary>
        /// Přidání služby na začátek seznamu
        /// </summary>
        /// <param name="sluzba"></param>
        /// <returns></returns>

        public bool AddWms(Sluzba sluzba)
        {
            // Position 0 puts the new service at the top of the list.
            return AddWms(sluzba, 0);
        }

        public void DeleteService(IEnumerable<int> indexySeznamu)
        {
            // Names are read once before any deletion, so every index in indexySeznamu refers to
            // the list as it was before this call.
            List<string> nazvyEdit = new List<string>();
            List<string> adresyEdit = new List<string>();
            Ini.ReadSectFromIni(clientFile, "SRVList", nazvyEdit, adresyEdit);

            for (int i = 0; i < indexySeznamu.Count(); i++)
            {
                string nazevSluzby = nazvyEdit[indexySeznamu.ElementAt(i)];

                string activeServer = "";
                Ini.ReadFromIni(clientFile, "Settings", "ActiveServer", ref activeServer);
                // Clears Settings/ActiveServer when the deleted service was the active one.
                if (string.Compare(activeServer, nazevSluzby) == 0) Ini.DeleteFromIni(clientFile, "Settings", "ActiveServer");

                Ini.DeleteFromIni(clientFile, "SRVList", nazevSluzby);


                //odstranění všech sekcí pro tuhle službu
                ArrayList sluzby = new ArrayList() { };
                // Reads the names of all sections in the ini file so the service's section and its
                // sub-sections can be found.
                Ini.ReadSectFromIni(clientFile, "", sluzby);
                string adresarSluzby = "SRV\\" + nazevSluzby;

                // The service's own section "SRV\" plus its name is removed, with its TREEVIEW,
                // LAYERS and Pruhlednost sub-sections; other services whose name starts with it stay.
                foreach (string sluzba in sluzby)
                {
                    // Appending a backslash to both sides turns the test into a whole-segment
                    // prefix. Example: for "A", both "SRV\A" and "SRV\A\LAYERS" match, while
                    // "SRV\AB" does not, because "SRV\AB\" does not start with "SRV\A\".
                    if ((sluzba + "\\").StartsWith(adresarSluzby + "\\", StringComparison.Ordinal))
                    {
                        Ini.DeleteSectFromIni(clientFile, sluzba);
                    }
                }


            }

        }

        /// <summary>
        /// Přidání služby na určitý index v listboxu a v ini souboru
        /// </summary>
        /// <param name="sluzba"></param>
        /// <param name="pozice"></param>
        /// <returns></returns>
        public bool AddWms(Sluzba sluzba, int pozice)
        {
            try
            {

                ArrayList nazvySeznam = new ArrayList() { };
                ArrayList adresySeznam = new ArrayList() { };
                Ini.ReadSectFromIni(clientFile, "SRVList", nazvySeznam, adresySeznam);

                // Out-of-range positions are clamped rather than rejected. Example: 9999 with 5
                // entries becomes 5, which appends, and -2 becomes 0.
                if (pozice > nazvySeznam.Count) pozice = nazvySeznam.Count;
                else if (pozice < 0) pozice = 0;

                nazvySeznam.Insert(pozice, sluzba.nazev);
                adresySeznam.Insert(pozice, sluzba.adresa);

                // The service's own section is written before the list, and then the whole SRVList
                // section is rewritten from the two parallel lists.
                AddSluzbaToIni(sluzba, clientFile);
                Ini.WriteSectToIni(clientFile, "SRVList", nazvySeznam, adresySeznam);

                return true;
            }

            catch (Exception e)
            {
                // A failure is shown and reported as false; an exception from the first ini write
                // can leave the service section written without its list entry.
                ErrBox.Show(e.Message + "\n\n" + e.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Resets ManualDraw to 0, stores the WMTS flag, and writes Login and Password only when a
        /// non-empty login is given.
        /// </summary>
        private void AddSluzbaToIni(Sluzba sluzba, string clientFile)
        {
            string klic = "SRV\\" + sluzba.nazev;

            Ini.WriteToIni(clientFile, klic, "ManualDraw", "0");
            Ini.WriteToIniBool(clientFile, klic, "WMTS", sluzba.isWmts);

            if (sluzba.login != null && sluzba.login.Length > 0)
            {
                Ini.WriteToIni(clientFile, klic, "Login", sluzba.login);
                Ini.WriteToIni(clientFile, klic, "Password", sluzba.password);
            }
        }




        /// <summary>
        /// Looks up the elements whose name matches and takes the Format children of each match's
        /// parent. When several parents have formats, the last one found wins for both the list and
        /// pare; with no match the list is empty and pare is null.
        /// </summary>
        private void FormatFormLayerI(String xmlFile, String name, out List<string> formatStr, out XmlNode pare)
        {
            pare = null;
            formatStr = new List<string>() { };
            XmlNodeList listNodes = wmsDownL.FindNode(xmlFile, "*", name);
            foreach (XmlNode nd in listNodes)
            {
                XmlNode parent = nd.ParentNode;
                if (parent != null)
                {
                    XmlNodeList formatNodes = parent.SelectNodes("*[local-name()='Format']");//Format čtu z rodiče toho elementu
                    if (formatNodes != null && formatNodes.Count > 0)
                    {
                        formatStr.Clear();
                        foreach (XmlNode formatNode in formatNodes)
                        {
                            formatStr.Add(formatNode.InnerText);
                        }

                        pare = parent;
                    }

                }
            }
        }



        /// <summary>
        /// Naplní komba formátů a souřadnicových systémů podle zvolené vrstvy.
        /// </summary>
        /// <param name="nodeTagName"></param>
        private void FormatFromLayer(string nodeTagName)
        {
            // Called for a checked layer in the tree and from AktualizujTreeNode when a saved
            // state is restored in single-check mode.
            try
            {
                formatCombo.Items.Clear();
                srsCombo.Items.Clear();

                XmlNode root;
                List<string> formatStr;
                FormatFormLayerI(xmlFile, nodeTagName, out formatStr, out root);
                // With no Format found, both combos are left empty.
                if (formatStr.Count == 0) //pokud se NENAJDE ani jedna hodnota Format
                {
                    return;
                }

                formatCombo.Items.AddRange(formatStr.ToArray());

                XmlNodeList tileLinkNodes = null;
                // Only WMTS layers carry TileMatrixSetLink; without one the method returns before
                // any filtering, so the formats stay unfiltered and srsCombo stays empty.
                tileLinkNodes = root.SelectNodes("*[local-name()='TileMatrixSetLink']/*[local-name()='TileMatrixSet']");

                if (tileLinkNodes == null || tileLinkNodes.Count == 0) //hodnota uložena v innerText
                {
                    return;
                }

                foreach (XmlNode node in tileLinkNodes)
                {
                    srsCombo.Items.Add(node.InnerText);
                }

                // Selecting the first tile matrix set gives FilterSrs a starting point, which it
                // may then replace with a saved or preferred value.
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
        /// Konstruuje treeView
        /// </summary>
        /// <param name="treeRoot"></param>
        private void PopulateTreeView(TreeNode treeRoot)
        {

            // The root is added before the flags are set so that CheckAll and the saved-state pass
            // below act on nodes that are already in the tree.
            treeView.Nodes.Add(treeRoot);
            treeView.Font = new Font(treeView.Font, FontStyle.Underline);
            treeView.CheckBoxes = true;
            // WMTS trees allow only one checked layer at a time, while WMS trees allow several.
            treeView.multiCheck = !actSluzba.isWmts;
            treeView.Refresh();

            //list of nodes to be eventually expanded
            ArrayList nazvy = new ArrayList() { };
            ArrayList hodnoty = new ArrayList() { };//stav nodu příslušné služby

            // Reads the saved per-node state flags, keyed by node ID, from the service's TREEVIEW
            // sub-section.
            Ini.ReadSectFromIni(clientFile, serverName + "\\TREEVIEW", nazvy, hodnoty);

            treeView.Nodes[0].StateImageIndex = 1;
            AktualizujTreeNode(treeView.Nodes[0], nazvy, hodnoty);

            // With no saved state at all, for example on the first use of a service, the whole
            // tree is expanded and every node is checked.
            if (nazvy.Count == 0)
            {
                treeView.ExpandAll();
                treeView.CheckAll(treeView.Nodes[0], true, true);
            }



            treeView.Nodes[0].EnsureVisible();
            treeView.Focus();
        }//popultateTreeview

        /// <summary>
        /// Keeps only the four listed image types, defaults to JPEG, and lets a format saved for
        /// this service override that default.
        /// </summary>
        public void FilterFormat(System.Windows.Forms.ComboBox formatCombo)
        {
            try
            {
                if (formatCombo.Items.Count == 0) return;

                List<string> podporovane = new List<string> { "image/gif", "image/jpeg", "image/tiff", "image/png" };
                List<string> prijate = new List<string>() { };

                for (int i = 0; i < formatCombo.Items.Count; i++)
                {
                    // Normalizes "image/jpg" in any letter case to "image/jpeg" before filtering,
                    // so it is not thrown out as unsupported.
                    if (formatCombo.Items[i].ToString().Equals("image/jpg", StringComparison.InvariantCultureIgnoreCase))
                    {
                        formatCombo.Items[i] = "image/jpeg"; //řádné formátování jpg
                    }
                }



                foreach (string item in formatCombo.Items)
                {
                    // This match is case-sensitive. Example: {"image/JPG", "image/png8",
                    // "image/png"} becomes {"image/jpeg", "image/png"}, and "image/jpeg" is
                    // selected.
                    if (podporovane.Contains(item))
                    {
                        prijate.Add(item);
                    }
                }


                formatCombo.Items.Clear(); //ponechat jen podporované formáty
                formatCombo.Items.AddRange(prijate.ToArray());


                if (formatCombo.Items.Count > 0)
                {
                    if (formatCombo.Items.Contains("image/jpeg"))
                    {
                        formatCombo.Text = "image/jpeg";
                    }

                    else
                    {
                        formatCombo.Text = formatCombo.Items[0].ToString();
                    }
                }


                //Předpokládaný výběr je takový, jaký byl použit v poslední seanci
                string vybrany = "";
                // The format stored for the service by a previous OK replaces the default, but
                // only if it survived the filtering.
                Ini.ReadFromIni(clientFile, serverName, "FormatTx", ref vybrany);

                if (formatCombo.Items.Contains(vybrany))
                {
                    formatCombo.Text = vybrany;
                }

            }

            catch { throw; }
        }

        /// <summary>
        /// Vybere souřadnicový systém: uložený v ini, jinak první z 102067 nebo 5514, jinak první položku
        /// </summary>
        /// <param name="srsCombo"></param>
        public void FilterSrs(System.Windows.Forms.ComboBox srsCombo)
        {
            // Priority order is: a coordinate system saved for the service, then the first item
            // containing either numeric substring, then the first item.
            if (srsCombo.Items.Count == 0) return;
            srsCombo.Text = srsCombo.Items[0].ToString();

            string souradnice = "";
            Ini.ReadFromIni(clientFile, serverName, "CoordSysTx", ref souradnice);

            if (srsCombo.Items.Contains(souradnice))
            {
                srsCombo.Text = souradnice;
            }

            else
            {
                foreach (var souradnice2 in srsCombo.Items)
                {
                    string s = souradnice2.ToString();
                    // Plain substring test on each item's text; the first matching item wins and
                    // the loop stops.
                    if (s.Contains("102067")  || s.Contains("5514"))
                    {
                        srsCombo.Text = s;
                        break;
                    }
                }
            }
        }






        /// <summary>
        /// Metoda rekurzivního prohledávání vrstev capabilities.
        /// </summary>
        /// <param name="xmlNode"></param> aktivní XmlNode
        /// <param name="treeNode"></param> strom vyplňovaný jmény (Title) a podvrstvami.
        private void AddNodesWmts(XmlNode xmlNode, TreeNode treeNode)
        {
            // Recursively walks a WMTS Contents element: each Layer child becomes a tree node, and
            // only layers with a Name or Identifier and no Layer children get a MyTag.
            int j;//index aktivní vrstvy


            int iIdsNamesCount = xmlNode.SelectNodes("*[local-name()='Layer']").Count;
            if (iIdsNamesCount > 0)
            {
                // WMTS layers are identified by Identifier and WMS layers by Name, so the same
                // walk serves both when called.
                string nameNebolIdentifier = actSluzba.isWmts ? "*[local-name()='Identifier']" : "*[local-name()='Name']";
                if (xmlNode.SelectSingleNode(nameNebolIdentifier) != null)
                {

                    TreeNode otecNode = new TreeNode();
                    otecNode.Tag = new MyTag { name = wmsDownL.TryReadNode(xmlNode.SelectSingleNode(nameNebolIdentifier)) };
                    otecNode.Text = wmsDownL.TryReadNode(xmlNode.SelectSingleNode("*[local-name()='Title']")) + " - vrstva";
                    otecNode.NodeFont = new System.Drawing.Font(treeView.Font, FontStyle.Regular);
                    // A named group gets an extra tagged " - vrstva" entry inserted into the
                    // parent's list just before treeNode; this needs treeNode to have a parent
                    // whenever such a group is met.
                    treeNode.Parent.Nodes.Insert(treeNode.Parent.Nodes.Count - 1, otecNode);
                }

                for (j = 0; j < iIdsNamesCount; j++)
                {
                    XmlNode subNodeL = xmlNode.SelectNodes("*[local-name()='Layer']")[j];

                    TreeNode nNode = new TreeNode();
                    nNode.Text = wmsDownL.TryReadNode(subNodeL.SelectSingleNode("*[local-name()='Title']"));

                    if (subNodeL.SelectSingleNode(nameNebolIdentifier) != null && subNodeL.SelectNodes("*[local-name()='Layer']").Count == 0)
                    {
                        nNode.Tag = new MyTag { name = wmsDownL.TryReadNode(subNodeL.SelectSingleNode(nameNebolIdentifier)) };
                        if (subNodeL.SelectSingleNode("*[local-name()='Abstract']") != null)
                        {
                            nNode.ToolTipText = "Abstract: \n" + wmsDownL.TryReadNode(subNodeL.SelectSingleNode("*[local-name()='Abstract']"));
                        }
                        nNode.NodeFont = new System.Drawing.Font(treeView.Font, FontStyle.Regular);
                    }

                    // Marks the parent as unchecked unless it is already checked, so group nodes
                    // start with a defined state image.
                    if (treeNode.StateImageIndex != 1) treeNode.StateImageIndex = 0;

                    treeNode.Nodes.Add(nNode);

                    // Recurses into the node that was just added, so a layer's children hang under
                    // its own tree node.
                    AddNodesWmts(subNodeL, treeNode.Nodes[treeNode.Nodes.Count - 1]); //treenode = parent node
                }

            }//if layers count > 0
        }//void

        /// <summary>
        /// Builds the WMS tree from the deserialized Layer objects: a named leaf becomes one tagged
        /// node, and a group becomes an untagged folder holding its children.
        /// </summary>
        private static void AddNodesWms(Layer layer, TreeNode root)
        {
            if (layer.Layer1 == null && layer.Name != null)
            {
                root.Nodes.Add(new TreeNode { Text = layer.Title, Tag = new MyTag { name = layer.Name } });
                return;
            }

            // A group that also has a Name gets a separate tagged " - vrstva" node beside its
            // folder, because only tagged nodes are written as layers on OK.
            if (layer.Name != null)
            {
                root.Nodes.Add(new TreeNode { Text = layer.Title + " - vrstva", Tag = new MyTag { name = layer.Name } });
            }

            //{ reading 'folder' contents
            var newRoot = new TreeNode { Text = layer.Title };
            root.Nodes.Add(newRoot);

            //add elements to nested submenu
            foreach (var e in layer.Layer1 ?? new Layer[0])  // vrstva bez jména i podvrstev zůstane prázdnou složkou
            {
                AddNodesWms(e, newRoot);
            }
        }

        /// <summary>
        /// Nalezne v souboru iniFile patřičnou jmennou sekci a všechny její položky vloží do slovníku
        /// </summary>
        /// <param name="iniFile"></param>
        /// <param name="jm_sekce"></param>
        /// <param name="co"></param>
        public static void CtiIniSekci(string iniFile, string jm_sekce, ref Dictionary<string, string> co)
        {
            // Matches the header by whole-line ordinal comparison, so leading spaces or a
            // different case mean the section is not found.
            jm_sekce = "[" + jm_sekce + "]";

            StreamReader sr = new StreamReader(iniFile);
            string radek;
            bool nasli = false;

            while ((radek = sr.ReadLine()) != null)
            {
                if (string.Compare(radek, jm_sekce) == 0)
                {
                    nasli = true;
                }

                else if (nasli)
                {
                    // The section ends at the first blank line or the next header.
                    if (radek.Length == 0 || radek[0] == '[')
                    {
                        break;
                    }

                    string[] polozka = radek.Split('=');
                    // Only lines with exactly one '=' are taken. Example: "a=b" is added, while
                    // "a=b=c" and "flag" are skipped; a repeated key makes Dictionary.Add throw.
                    if (polozka.Length == 2)
                    {
                        co.Add(polozka[0], polozka[1]);
                    }


                }
            }
            sr.Close();
        }


        /// <summary>
        /// Restores each node's saved state by its ID: the Expanded flag reopens it, the rest
        /// becomes its check image, and the walk continues through every child.
        /// </summary>
        public void AktualizujTreeNode(TreeNode node, ArrayList items, ArrayList values)
        {
            string id1 = node.ToID();
            int idsWithValues = items.IndexOf(id1);

            if (idsWithValues > -1)
            {

                Status idsStatus = (Status)Tool.InvariantParse((string)values[idsWithValues]);
                if ((idsStatus & Status.Expanded) == Status.Expanded)
                {
                    node.Expand();
                }
                node.StateImageIndex = FormExtensions.ToStateImageIndex(idsStatus);

                // In single-check mode, a tagged node restored as checked reloads the combos for
                // its layer, so the last such node met in the walk decides the combos' content.
                if (!treeView.multiCheck && node.Tag != null)
                {
                    if (node.StateImageIndex != 0) FormatFromLayer(((MyTag)node.Tag).name);
                }
            }

            foreach (TreeNode childNode in node.Nodes)
            {
                AktualizujTreeNode(childNode, items, values);
            }
        }

        /// <summary>
        /// OK tlačítko - hlavní
        /// </summary>
        public void OkButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Switches the thread to en-US so the numbers formatted below use a dot as the
                // decimal separator.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

                if (!kreslit.Checked)
                {
                    Ini.WriteToIni(clientFile, "Settings", "ActiveServer", "");
                }
                else
                {
                    Ini.WriteToIni(clientFile, "Settings", "ActiveServer", serverList.Text);
                }
                Ini.WriteToIni(clientFile, "Settings", "LastServer", serverList.Text);



                // Unchecking "kreslit" or having no service ends the application right after the
                // server keys are saved, skipping all layer settings.
                if (!kreslit.Checked || serverList.Text.Length == 0)
                {
                    synchro = 1;
                    Application.Exit();
                    return;
                }

                // A service that failed to load has an empty tree; its name is still saved as
                // active and last before exiting.
                if (treeView.Nodes.Count == 0)
                {
                    Ini.WriteToIni(clientFile, "Settings", "ActiveServer", serverList.Text);
                    Ini.WriteToIni(clientFile, "Settings", "LastServer", serverList.Text);
                    synchro = 1;
                    Application.Exit();
                    return;
                }

                //---


                //{ Takto se zapisují i jednotlivé vrstvy
                Dictionary<string, string> vrstvy = new Dictionary<string, string>() { };
                // Only tagged nodes whose state image is 1 count as chosen layers; the LAYERS
                // section is rewritten from them.
                CheckedNodesToDictionary(treeView.Nodes[0], vrstvy);
                int vLayers = this.DictionaryToIniSect(vrstvy, clientFile, serverName + "\\LAYERS");

                // With no chosen layer, the LAYERS section has already been rewritten empty; the
                // form stays open after the message so the user can pick one.
                if (vLayers == 0)
                {
                    MsgBoxTop.Show(resources.GetString("noLayer"), "", MessageBoxButtons.OK, MessageBoxIcon.Error);//vrstvy - Vyberte v seznamu WMS/WMTS vrstvu, kterou chcete zobrazit.
                    return;
                }

                if (!kreslit.Checked)
                {
                    Ini.WriteToIni(clientFile, "Settings", "ActiveServer", "");
                    Ini.WriteToIni(clientFile, "Settings", "LastServer", serverList.Text);
                }
                else
                {
                    Ini.WriteToIni(clientFile, "Settings", "ActiveServer", serverList.Text);
                    Ini.WriteToIni(clientFile, "Settings", "LastServer", serverList.Text);//poslední server zvoleny
                }

                Ini.WriteToIni(clientFile, serverName, "FormatTx", formatCombo.Text);
                Ini.WriteToIni(clientFile, serverName, "Style", style);
                Ini.WriteToIni(clientFile, serverName, "CoordSysTx", srsCombo.Text);

                if (maxHeight != null)
                    Ini.WriteToIni(clientFile, serverName, "MaxHeight", maxHeight);
                else
                    Ini.WriteToIni(clientFile, serverName, "MaxHeight", "0");

                if (maxWidth != null)
                    Ini.WriteToIni(clientFile, serverName, "MaxWidth", maxWidth);
                else
                    Ini.WriteToIni(clientFile, serverName, "MaxWidth", "0");

                // DrawTop is stored as the negation of the background radio button, matching how
                // ParseCapabilities reads it back.
                Ini.WriteToIniBool(clientFile, serverName, "DrawTop", !pozadi.Checked);//přesně inverzní

                //barva a tolerance průhlednosti, které nastavil FormPruhlednost
                if (Ini.ReadFromIniBool(clientFile, serverName + "\\Pruhlednost", "filterChecked", false, false))
                {
                    int red = Ini.ReadFromIniInt(clientFile, serverName + "\\Pruhlednost", "filterColorR", 255, false);
                    int green = Ini.ReadFromIniInt(clientFile, serverName + "\\Pruhlednost", "filterColorG", 255, false);
                    int blue = Ini.ReadFromIniInt(clientFile, serverName + "\\Pruhlednost", "filterColorB", 255, false);

                    int tlr = Ini.ReadFromIniInt(clientFile, serverName + "\\Pruhlednost", "filterToler", 0, false);

                    string rgb = red.ToString() + " " + green.ToString() + " " + blue.ToString();

                    Ini.WriteToIni(clientFile, serverName, "TranspRGB", rgb);
                    Ini.WriteToIniInt(clientFile, serverName, "TranspToler", tlr);
                }

                else
                {
                    Ini.DeleteFromIni(clientFile, serverName, "TranspRGB");
                    Ini.DeleteFromIni(clientFile, serverName, "TranspToler");
                }

                if (Ini.ReadFromIniBool(clientFile, serverName + "\\Pruhlednost", "alfaChecked", false, false))//to je alpha hodnota
                {
                    int alfaVal = Ini.ReadFromIniInt(clientFile, serverName + "\\Pruhlednost", "alfaValue", 0, false);

                    Ini.WriteToIniInt(clientFile, serverName, "TranspAlfa", alfaVal);
                }

                else
                {
                    Ini.DeleteFromIni(clientFile, serverName, "TranspAlfa");
                }


                // A fixed scale removes nothing else, while a free scale removes DenominatorFix
                // and stores the box as Denominator, even when it is empty.
                if (meritkoFixed.Checked)
                {
                    Ini.WriteToIni(clientFile, serverName, "DenominatorFix", meritkoBox.Text);

                }
                else
                {
                    Ini.DeleteFromIni(clientFile, serverName, "DenominatorFix");
                    Ini.WriteToIni(clientFile, serverName, "Denominator", meritkoBox.Text);
                }

                if (adjustExtrem.Checked)
                {
                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.Load(xmlFile);
                    XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
                    string MaxX = String.Empty;
                    string MaxY = String.Empty;
                    string MinX = String.Empty;
                    string MinY = String.Empty;
                    string adjustExtremFile = DmtPath.GetLocalDmtPath("WmsCache\\Capabilities\\" + "adjustExtrem.kos");
                    bool adjustSuccess = false;

                    // For WMS, the root layer's bounding box for the selected CRS is tried first,
                    // then each direct child layer in order until one matches.
                    if (!actSluzba.isWmts)
                    {
                        adjustSuccess = ReadBoundingBox(ref MinX, ref MinY, ref MaxY, ref MaxX, capabilities.Capability.Layer.BoundingBox);

                        if (!adjustSuccess)
                        {
                            foreach (Layer nd in capabilities.Capability.Layer.Layer1 ?? new Layer[0])
                            {
                                adjustSuccess = ReadBoundingBox(ref MinX, ref MinY, ref MaxY, ref MaxX, nd.BoundingBox);
                                if (adjustSuccess)
                                    break;
                            }
                        }
                    }

                    else if (actSluzba.isWmts)
                    {
                        nsmgr.AddNamespace("my", "http://www.opengis.net/wmts/1.0");
                        nsmgr.AddNamespace("ows", "http://www.opengis.net/ows/1.1");
                        string XPATHExtremBox = "//my:Contents/my:TileMatrixSet/ows:Identifier";


                        // For WMTS, the tile matrix set whose identifier equals the selected
                        // coordinate system, ignoring case, supplies the corners; each corner must
                        // hold exactly two numbers.
                        XmlNodeList nodeList = doc.SelectNodes(XPATHExtremBox, nsmgr);
                        foreach (XmlNode nd in nodeList)
                        {
                            if (nd.InnerText.Equals(srsCombo.Text, StringComparison.InvariantCultureIgnoreCase))
                            {
                                XmlNode Low = nd.ParentNode.SelectSingleNode("./ows:BoundingBox/ows:LowerCorner", nsmgr);
                                string[] lowSplit = Low != null ? Low.InnerText.SplitEmpty() : new string[0];

                                if (Low != null && lowSplit.Length == 2)
                                {
                                    MinX = lowSplit[0].ToDouble().ToStringEn();
                                    MinY = lowSplit[1].ToDouble().ToStringEn();
                                }

                                XmlNode High = nd.ParentNode.SelectSingleNode("./ows:BoundingBox/ows:UpperCorner", nsmgr);
                                string[] uppSplit = High != null ? High.InnerText.SplitEmpty() : new string[0];
                                if (High != null && uppSplit.Length == 2)
                                {
                                    MaxX = uppSplit[0].ToDouble().ToStringEn();
                                    MaxY = uppSplit[1].ToDouble().ToStringEn();
                                }

                                adjustSuccess = true;
                                break;
                            }
                        }
                    }



                    if (adjustSuccess)
                    {
                        // Writes the rectangle's four corners as "Y X" pairs in ring order.
                        // Example: MinX 10, MinY 20, MaxX 30, MaxY 40 gives "20 10", "20 30", "40
                        // 30", "40 10".
                        using (StreamWriter suradticeFile = new StreamWriter(adjustExtremFile))
                        {
                            suradticeFile.WriteLine(MinY + " " + MinX);
                            suradticeFile.WriteLine(MinY + " " + MaxX);
                            suradticeFile.WriteLine(MaxY + " " + MaxX);
                            suradticeFile.WriteLine(MaxY + " " + MinX);
                        }

                        // Only a successfully written extent file is recorded under
                        // Synchro/AdjustExtrem; otherwise the message formStr5 is shown and saving
                        // continues.
                        Ini.WriteToIni(clientFile, "Synchro", "AdjustExtrem", adjustExtremFile);
                    }

                    else
                    {
                        ResourceManager resmgr1 = new ResourceManager(Application.ProductName + ".Resource1", Assembly.GetExecutingAssembly());
                        string s5 = resmgr1.GetString("formStr5");
                        MsgBoxTop.Show(s5);
                    }
                }

                Dictionary<string, int> nodesStatus = new Dictionary<string, int>() { };
                // Saves every node's state flags in the TREEVIEW section so AktualizujTreeNode can
                // restore them when the service is next loaded.
                NodesStatusToDictionary(treeView.Nodes[0], ref nodesStatus);
                this.DictionaryToIniSect(nodesStatus, clientFile, serverName + "\\TREEVIEW");

                if (actSluzba.isWmts)
                {
                    // WMTS services also get a metadata XML built from the capabilities file, the
                    // chosen tile matrix set and the service name.
                    wmsDownL.CreateMetaXml(xmlFile, srsCombo.Text, serverList.Text, clientFile);
                }

                synchro = 1;

                Application.Exit();
            }

            catch (Exception ex)
            {
                // An exception anywhere leaves the form open and keeps every ini key written
                // before the failure.
                ErrBox.Show(ex.Message + ex.StackTrace);
            }
        }//OkButton

        /// <summary>
        /// read bounding box for the selected coordinate system
        /// </summary>
        /// <param name="minx"></param>
        /// <param name="miny"></param>
        /// <param name="maxy"></param>
        /// <param name="maxx"></param>
        /// <param name="boxes"></param>
        /// <returns></returns>
        private bool ReadBoundingBox(ref string minx, ref string miny, ref string maxy, ref string maxx, BoundingBox[] boxes)
        {
            // Takes the first box whose CRS equals srsCombo.Text exactly and case-sensitively; a
            // null array or no match returns false and leaves the strings unchanged.
            if (boxes == null) return false;

            foreach (BoundingBox box in boxes)
            {
                if (box.CRS.Equals(srsCombo.Text))
                {
                    minx = box.minx.ToStringEn();
                    miny = box.miny.ToStringEn();
                    maxy = box.maxy.ToStringEn();
                    maxx = box.maxx.ToStringEn();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// pomocná metoda pro nastavení barvy průhlednosti
        /// </summary>
        /// <param name="textBarvy"></param>
        /// <returns></returns>
        private Color ColorTextToColor(string textBarvy)
        {
            // Expects three space-separated components. Example: "0 128 255" gives that colour,
            // while "0 128" or an empty text gives White.
            string[] slozky = Tool.SplitEmpty(textBarvy);

            if (slozky.Length == 3)
            {
                Color barva = Color.FromArgb((int)Tool.InvariantParse(slozky[0]), (int)Tool.InvariantParse(slozky[1]), (int)Tool.InvariantParse(slozky[2]));
                return barva;
            }

            return Color.White;
        }

        private void NodesStatusToDictionary(TreeNode node, ref Dictionary<string, int> dict)
        {
            // Builds the saved flags from the check image, adds Expanded and HasName, and records
            // the first node met for each ID, in pre-order.
            Status status = node.StateImageIndex.ToStatus();
            if (node.IsExpanded)
            {
                status |= Status.Expanded;
            }

            if (node.Tag != null)
            {
                status |= Status.HasName;
            }

            if (!dict.ContainsKey(node.ToID()))
            {
                dict.Add(node.ToID(), (int)status);
            }

            foreach (TreeNode childNode in node.Nodes)
            {
                NodesStatusToDictionary(childNode, ref dict);
            }
        }



        private void CheckedNodesToDictionary(TreeNode node, Dictionary<string, string> dict)
        {
            // Collects the layer names of checked, tagged nodes across the whole subtree; a name
            // seen twice is stored once, and the empty value is unused because only the keys are
            // written.
            if (node.Tag != null && node.StateImageIndex == 1 && !dict.ContainsKey(((MyTag)node.Tag).name))
            {
                dict.Add(((MyTag)node.Tag).name, "");
            }

            foreach (TreeNode childNode in node.Nodes)
            {
                CheckedNodesToDictionary(childNode, dict);
            }
        }

        /// <summary>
        /// Returns the keys of the dictionary as strings, in enumeration order.
        /// </summary>
        private List<string> DictToArray<T1, T2>(Dictionary<T1, T2> dict)
        {
            List<string> viz = new List<string>() { };
            foreach (KeyValuePair<T1, T2> hodnota in dict)
            {
                viz.Add(hodnota.Key.ToString());
            }

            return viz;
        }


        /// <summary>
        /// Metoda uloží všechny prvky slovníku do jedné sekce v odpovídajících pozicích
        /// </summary>
        /// <param name="dict"></param>
        /// <param name="iniFile"></param>
        /// <param name="jm_sekce"></param>
        private int DictionaryToIniSect<T1, T2>(Dictionary<T1, T2> dict, string iniFile, string jm_sekce)
        {
            // The section is deleted before it is written, so no key from an earlier save
            // survives; the returned count is what OkButton_Click uses to detect an empty layer
            // choice.
            Ini.DeleteSectFromIni(iniFile, jm_sekce); //smaže sekci ve wmsIni pokud existuje

            foreach (var kv in dict)
            {
                Ini.WriteToIni(iniFile, jm_sekce, kv.Key.ToString(), kv.Value.ToString());
            }

            return dict.Count;
        }

        /// <summary>
        /// Otevře formulář pro nastavení barev průhlednosti
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonBarva_Click(object sender, System.EventArgs e)
        {
            // OkButton_Click later reads the transparency choices from the service's Pruhlednost
            // sub-section.
            FormPruhlednost fp = new FormPruhlednost();
            DlgBox.ShowDialog(fp);
        }//click

        /// <summary>
        /// Otevře soubor nápovědy na pevně stanoveném místě
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Form1_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs hlpevent)
        {
            Cursor = Cursors.Arrow;

            var helpFile = DmtPath.GetHelpDmtPath("wmstree2.rtf");
            // Only one help window is allowed; if one is already open, nothing happens.
            foreach (Form frmOpened in Application.OpenForms)
            {
                if (frmOpened is HelpWindow)
                    return;
            }

            var form = new HelpWindow(helpFile, Location);

            // The help window takes this form's width and a height of 800 pixels.
            form.Size = new Size(Width, 800);

            Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Na tlačítku "Zadat" jde WMS/WMTS Server přidat.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ZadatClick(object sender, System.EventArgs e)
        {
            // After OK the list is reloaded and index 0 is selected, which is where AddWms(Sluzba)
            // places a new service.
            FormNovaSluzba fs = new FormNovaSluzba(this);
            // po Storno zůstane vybraná služba
            if (DlgBox.ShowDialog(fs) == DialogResult.OK)
                UpdateServerList(0);
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            //pamatování polohy dialogu
            Ini.WriteToIniInt(clientFile, "DialogPosition", "Left", this.Location.X);
            Ini.WriteToIniInt(clientFile, "DialogPosition", "Top", this.Location.Y);
            // Right and Bottom are stored as edge coordinates, which the constructor turns back
            // into a size.
            Ini.WriteToIniInt(clientFile, "DialogPosition", "Right", this.Location.X + this.Size.Width);
            Ini.WriteToIniInt(clientFile, "DialogPosition", "Bottom", this.Location.Y + this.Size.Height);
        }

        /// <summary>
        /// Otevírá nastavení a test serveru
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void settings_Click(object sender, System.EventArgs e)
        {
            FormSettings fs = new FormSettings(this);
            DialogResult vysledek = DlgBox.ShowDialog(fs);
            // Ignore unchecks "kreslit" and runs OK, so ActiveServer is cleared and the
            // application exits; Yes runs the normal OK path.
            if (vysledek == DialogResult.Ignore) //tady se testuje ukončení testu serveru
            {
                DialogResult = DialogResult.Cancel;
                kreslit.Checked = false;
                OkButton_Click(this, new EventArgs());

            }
            else if (vysledek == DialogResult.Yes) // stáhnout všechny úrovně
                OkButton_Click(this, new EventArgs());
        }

        private void bottonStorno_Click(object sender, System.EventArgs e)
        {
            // Sets the dialog result to Cancel and closes the form without saving any selection.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Kliknutím na pozadí přepnout do druhého políčka, kliknutím na popředí přepnout do prvého políčka
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pozadi_CheckedChanged(object sender, System.EventArgs e)
        {
            // Both radio buttons share this handler, which keeps pozadiInverse the opposite of
            // pozadi; ParseCapabilities also calls it directly after setting pozadi.
            pozadiInverse.Checked = !pozadi.Checked;

        }

        /// <summary>
        /// Načte capabilities služby ze souboru xml, naplní strom vrstev, formáty a souřadnicové systémy
        /// a nastaví ovládací prvky podle uložených hodnot.
        /// </summary>
        /// <param name="xmlFile"></param>
        private void ParseCapabilities(string xmlFile)
        {
            // Must run after actSluzba and serverName are set, because it branches on isWmts and
            // reads the saved values from the service's section.
            try
            {
                formatCombo.Items.Clear();
                srsCombo.Items.Clear();
                treeView.Nodes.Clear();

                TreeNode koren = new TreeNode();
                koren.StateImageIndex = 1;

                if (!actSluzba.isWmts)
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(WMS_Capabilities));
                    // DTD processing is ignored and external resolution is disabled while the WMS
                    // capabilities are deserialized.
                    XmlReaderSettings nastaveni = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
                    using (StreamReader sr = new StreamReader(xmlFile))
                    using (XmlReader reader = XmlReader.Create(sr, nastaveni))
                    {
                        capabilities = (WMS_Capabilities)serializer.Deserialize(reader);
                    }

                    maxHeight = capabilities.Service.MaxHeight;
                    maxWidth = capabilities.Service.MaxWidth;

                    // The WMS format list comes from the GetMap request and is filtered before the
                    // coordinate systems are filled.
                    foreach (string format in capabilities.Capability.Request.GetMap.Format)
                    {
                        formatCombo.Items.Add(format);
                    }

                    FilterFormat(formatCombo);
                    searchCRS(capabilities.Capability.Layer);

                    koren.Text = "WMS";
                    AddNodesWms(capabilities.Capability.Layer, koren);

                    string iniFile = wmsDownL.GetCapabilitiesIniName(actSluzba.nazev);
                    wmsDownL.CapabilitiesToIniScale(xmlFile, iniFile);
                }
                else
                {
                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.Load(xmlFile);

                    XmlNode node = doc.DocumentElement;
                    koren.Text = wmsDownL.TryReadNode(node.SelectSingleNode("*[local-name()='ServiceIdentification']/*[local-name()='Title']"));

                    // WMTS layers are read from Contents; if it is missing, the error path below
                    // runs.
                    node = node.SelectSingleNode("*[local-name()='Contents']");
                    if (node == null)
                    {
                        throw new Exception("Contents node not found.");
                    }

                    AddNodesWmts(node, koren);
                }

                // Building the tree may call FormatFromLayer for a restored WMTS layer, so the
                // saved format and CRS are applied afterwards.
                PopulateTreeView(koren);

                //předchozí výběr souřadnic a formátu
                string souradnice = "";
                string format2 = "";
                Ini.ReadFromIni(clientFile, serverName, "CoordSysTx", ref souradnice);
                Ini.ReadFromIni(clientFile, serverName, "FormatTx", ref format2);

                if (srsCombo.Items.Contains(souradnice))
                {
                    srsCombo.Text = souradnice;
                }

                if (formatCombo.Items.Contains(format2))
                {
                    formatCombo.Text = format2;
                }

                // A missing DrawTop key is left to Ini.ReadFromIniBool's own default before the
                // radio buttons are set from it.
                Ini.ReadFromIniBool(clientFile, serverName, "DrawTop", out drawTop);
                pozadi.Checked = !drawTop;
                pozadi_CheckedChanged(null, null);

                //měřítko
                string pendingSrv = "SRV\\" + Ini.ReadFromIni(clientFile, "Settings", "PendingServer", "", false);
                string activeSrv = "SRV\\" + Ini.ReadFromIni(clientFile, "Settings", "ActiveServer", "", false);

                double meritko = Ini.ReadFromIniDouble(clientFile, pendingSrv, "DenominatorFix", 0d, false);
                // A stored fixed scale above zero checks "meritkoFixed". Otherwise a stored
                // Denominator is shown only when the pending and active servers match. Example:
                // pending "A" and active "B" leave the box empty.
                if (meritko > double.Epsilon)
                {
                    meritkoBox.Text = meritko.ToString();
                    meritkoFixed.Checked = true;
                }
                else
                {
                    meritkoFixed.Checked = false;
                    meritko = Ini.ReadFromIniDouble(clientFile, pendingSrv, "Denominator", 0d, false);
                    if (meritko < double.Epsilon || pendingSrv != activeSrv)
                    {
                        meritkoBox.Text = "";
                    }
                    else
                    {
                        meritkoBox.Text = meritko.ToString();
                    }
                }

                EnableDisableControls(true);
            }

            catch (Exception ex)
            {
                // On Yes, a copy of the failing file can be saved under another name; on No, the
                // cached XML and scale ini are deleted. Either way the selection is cleared.
                if (MsgBoxTop.Show(resmgr.GetString("capCannotLoad") + "\n\n" + ex.Message + ex.InnerException + ex.StackTrace, "", MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes)
                {
                    //uložení chybného souboru capabilities
                    SaveFileDialog sfd = new SaveFileDialog();
                    sfd.InitialDirectory = DmtPath.GetLocalDmtPath();
                    sfd.FileName = Path.GetFileName(xmlFile);

                    if (sfd.ShowDialog() == DialogResult.OK && string.Compare(xmlFile, sfd.FileName, true) != 0)
                    {
                        File.Delete(sfd.FileName);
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

        /// <summary>
        /// Najde první vrstvu se seznamem CRS a naplní jím srsCombo
        /// </summary>
        /// <param name="layer"></param>
        /// <returns></returns>
        private bool searchCRS(Layer layer)
        {
            // Depth-first search: the first layer with a CRS list fills srsCombo and stops the
            // search. Example: with no CRS on the root, the first child or deeper descendant that
            // has one is used.
            if (layer.CRS != null)
            {
                foreach (string crs in layer.CRS)
                {
                    srsCombo.Items.Add(crs);
                }

                FilterSrs(srsCombo);
                return true;
            }

            if (layer.Layer1 == null) return false;

            foreach (Layer podvrstva in layer.Layer1)
            {
                if (searchCRS(podvrstva))
                {
                    return true;
                }
            }

            return false;
        }

        private void ComboSelectedIndexChanged(object sender, EventArgs e)
        {
            // Moves focus to OK after a format or coordinate system is chosen.
            OkButton.Focus();
        }

        private void kreslit_CheckedChanged(object sender, EventArgs e)
        {
            // OK stays enabled even when drawing is switched off, so the user can still confirm
            // with no service active.
            EnableDisableControls(kreslit.Checked);
            serverList.Enabled = kreslit.Checked;
            OkButton.Enabled = true;
        }

        /// <summary>
        /// meritkoBox follows meritkoFixed rather than the flag, while editList, zadatButton,
        /// kreslit and serverList are left as they are.
        /// </summary>
        private void EnableDisableControls(bool enable)
        {
            label2.Enabled = enable;
            label3.Enabled = enable;
            label4.Enabled = enable;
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
            treeView.Enabled = enable;
            OkButton.Enabled = enable;
        }


        /// <summary>
        /// ResourceManager formuláře
        /// </summary>
        private ResourceManager resources;

        private AutoResetEvent are;
        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container, if any, before the base Form cleanup.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormWmsMain));
            this.OkButton = new System.Windows.Forms.Button();
            this.formatCombo = new System.Windows.Forms.ComboBox();
            this.srsCombo = new System.Windows.Forms.ComboBox();
            this.kreslit = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.adresa = new System.Windows.Forms.TextBox();
            this.serverList = new System.Windows.Forms.ComboBox();
            this.editList = new System.Windows.Forms.Button();
            this.buttonBarva = new System.Windows.Forms.Button();
            this.zadatButton = new System.Windows.Forms.Button();
            this.settings = new System.Windows.Forms.Button();
            this.adjustExtrem = new System.Windows.Forms.CheckBox();
            this.pozadi = new System.Windows.Forms.RadioButton();
            this.pozadiInverse = new System.Windows.Forms.RadioButton();
            this.meritkoFixed = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.meritkoBox = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.buttonStorno = new System.Windows.Forms.Button();
            this.treeView = new TreeViewNaseSpace.TreeViewNase();
            this.SuspendLayout();
            // 
            // OkButton
            // 
            resources.ApplyResources(this.OkButton, "OkButton");
            this.OkButton.Name = "OkButton";
            this.OkButton.UseVisualStyleBackColor = true;
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // formatCombo
            // 
            resources.ApplyResources(this.formatCombo, "formatCombo");
            this.formatCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.formatCombo.FormattingEnabled = true;
            this.formatCombo.Name = "formatCombo";
            this.formatCombo.SelectedIndexChanged += new System.EventHandler(this.ComboSelectedIndexChanged);
            // 
            // srsCombo
            // 
            resources.ApplyResources(this.srsCombo, "srsCombo");
            this.srsCombo.DropDownHeight = 200;
            this.srsCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.srsCombo.DropDownWidth = 250;
            this.srsCombo.FormattingEnabled = true;
            this.srsCombo.Name = "srsCombo";
            this.srsCombo.SelectedIndexChanged += new System.EventHandler(this.ComboSelectedIndexChanged);
            // 
            // kreslit
            // 
            resources.ApplyResources(this.kreslit, "kreslit");
            this.kreslit.Checked = true;
            this.kreslit.CheckState = System.Windows.Forms.CheckState.Checked;
            this.kreslit.Name = "kreslit";
            this.kreslit.UseVisualStyleBackColor = true;
            this.kreslit.CheckedChanged += new System.EventHandler(this.kreslit_CheckedChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // adresa
            // 
            resources.ApplyResources(this.adresa, "adresa");
            this.adresa.Name = "adresa";
            this.adresa.ReadOnly = true;
            // 
            // serverList
            // 
            resources.ApplyResources(this.serverList, "serverList");
            this.serverList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.serverList.FormattingEnabled = true;
            this.serverList.Name = "serverList";
            this.serverList.SelectedIndexChanged += new System.EventHandler(this.serverList_SelectedIndexChanged);
            this.serverList.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.comboBox1_MouseWheel);
            // 
            // editList
            // 
            resources.ApplyResources(this.editList, "editList");
            this.editList.Name = "editList";
            this.editList.UseVisualStyleBackColor = true;
            this.editList.Click += new System.EventHandler(this.editList_Click);
            // 
            // buttonBarva
            // 
            resources.ApplyResources(this.buttonBarva, "buttonBarva");
            this.buttonBarva.BackColor = System.Drawing.SystemColors.Control;
            this.buttonBarva.ForeColor = System.Drawing.Color.Black;
            this.buttonBarva.Name = "buttonBarva";
            this.buttonBarva.UseVisualStyleBackColor = true;
            this.buttonBarva.Click += new System.EventHandler(this.buttonBarva_Click);
            // 
            // zadatButton
            // 
            resources.ApplyResources(this.zadatButton, "zadatButton");
            this.zadatButton.Name = "zadatButton";
            this.zadatButton.UseVisualStyleBackColor = true;
            this.zadatButton.Click += new System.EventHandler(this.ZadatClick);
            // 
            // settings
            // 
            resources.ApplyResources(this.settings, "settings");
            this.settings.Name = "settings";
            this.settings.UseVisualStyleBackColor = true;
            this.settings.Click += new System.EventHandler(this.settings_Click);
            // 
            // adjustExtrem
            // 
            resources.ApplyResources(this.adjustExtrem, "adjustExtrem");
            this.adjustExtrem.Name = "adjustExtrem";
            this.adjustExtrem.UseVisualStyleBackColor = true;
            // 
            // pozadi
            // 
            resources.ApplyResources(this.pozadi, "pozadi");
            this.pozadi.Name = "pozadi";
            this.pozadi.TabStop = true;
            this.pozadi.UseVisualStyleBackColor = true;
            this.pozadi.CheckedChanged += new System.EventHandler(this.pozadi_CheckedChanged);
            // 
            // pozadiInverse
            // 
            resources.ApplyResources(this.pozadiInverse, "pozadiInverse");
            this.pozadiInverse.Name = "pozadiInverse";
            this.pozadiInverse.TabStop = true;
            this.pozadiInverse.UseVisualStyleBackColor = true;
            this.pozadiInverse.CheckedChanged += new System.EventHandler(this.pozadi_CheckedChanged);
            // 
            // meritkoFixed
            // 
            resources.ApplyResources(this.meritkoFixed, "meritkoFixed");
            this.meritkoFixed.Name = "meritkoFixed";
            this.meritkoFixed.UseVisualStyleBackColor = true;
            this.meritkoFixed.CheckedChanged += new System.EventHandler(this.meritkoFixed_CheckedChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // meritkoBox
            // 
            resources.ApplyResources(this.meritkoBox, "meritkoBox");
            this.meritkoBox.Name = "meritkoBox";
            this.meritkoBox.Click += new System.EventHandler(this.meritkoBox_Click);
            this.meritkoBox.Leave += new System.EventHandler(this.meritkoBox_Leave);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // buttonStorno
            // 
            resources.ApplyResources(this.buttonStorno, "buttonStorno");
            this.buttonStorno.Name = "buttonStorno";
            this.buttonStorno.UseVisualStyleBackColor = true;
            this.buttonStorno.Click += new System.EventHandler(this.buttonStorno_Click);
            // 
            // treeView
            // 
            resources.ApplyResources(this.treeView, "treeView");
            this.treeView.HideSelection = false;
            this.treeView.Name = "treeView";
            // 
            // FormWmsMain
            // 
            this.AcceptButton = this.OkButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonStorno);
            this.Controls.Add(this.treeView);
            this.Controls.Add(this.meritkoFixed);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.meritkoBox);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.pozadiInverse);
            this.Controls.Add(this.pozadi);
            this.Controls.Add(this.adjustExtrem);
            this.Controls.Add(this.settings);
            this.Controls.Add(this.zadatButton);
            this.Controls.Add(this.buttonBarva);
            this.Controls.Add(this.editList);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.adresa);
            this.Controls.Add(this.serverList);
            this.Controls.Add(this.kreslit);
            this.Controls.Add(this.srsCombo);
            this.Controls.Add(this.formatCombo);
            this.Controls.Add(this.OkButton);
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormWmsMain";
            this.TopMost = true;
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.Form1_HelpButtonClicked);
            this.KeyPreview = true;
            this.KeyDown += (s, k) => { if (k.KeyCode == Keys.F1) Form1_HelpButtonClicked(s, null); };
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Shown += new System.EventHandler(this.Form1_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion



        private void DrawComboServerItem(object sender, DrawItemEventArgs e)
        {
        }

        private void button1_Click(object sender, EventArgs e)
        {
            ComboServersNoSelectedIndex();
        }



        private void meritkoFixed_CheckedChanged(object sender, EventArgs e)
        {
            // Focus moves into the box as soon as it becomes usable, so a fixed scale can be typed
            // at once.
            meritkoBox.Enabled = meritkoFixed.Checked;
            if (meritkoBox.Enabled) meritkoBox.Focus();
        }

        private void meritkoBox_Leave(object sender, EventArgs e)
        {
            double res;
            // Text that does not parse, or that gives zero or less, is cleared. Example: "abc" or
            // "0" empties the box, and it also unchecks "meritkoFixed" unless focus has just moved
            // to that checkbox.
            var isParsable = double.TryParse(meritkoBox.Text, out res);

            if (!isParsable || res < double.Epsilon)
            {
                meritkoBox.Text = "";
                if (!meritkoFixed.Focused)
                    meritkoFixed.Checked = false;
            }

        }

        private void meritkoBox_Click(object sender, EventArgs e)
        {
            // Clicking the scale box switches the scale to fixed.
            meritkoFixed.Checked = true;
        }

        private void buttonStorno_Click(object sender, EventArgs e)
        {
            // Ends the application without setting synchro to 1 and without writing any settings.
            Application.Exit();
        }

        private void comboBox1_MouseWheel(object sender, MouseEventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;
            // While the list is closed, the wheel event is marked handled so scrolling over the
            // combo does not switch services and reload capabilities.
            if (!comboBox.DroppedDown)
            {
                ((HandledMouseEventArgs)e).Handled = true;
            }
        }
    }
}
