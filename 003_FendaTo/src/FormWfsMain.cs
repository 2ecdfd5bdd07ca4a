/*
 * Lets the user pick a saved WFS service, connect to it, list its feature types and save the
 * selected ones as GML files. The constructor seeds the local preset CSV from the copy beside the
 * assembly, loads it into prednastavene and fills the combo from its name column. Choosing a
 * preset copies the address and credentials into the text boxes. Connecting creates a WfsClient,
 * checks GetCapabilities and lists the types, and a download needs both that client and a
 * selection. Saving updates or adds a preset row, writes the table and refills the combo.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using CyraDex.Lib;

namespace FendaTo
{
    /// <summary>
    /// Hlavní okno klienta WFS: výběr služby, připojení, seznam typů prvků a stažení GML do
    /// lokální složky WfsFiles\ (vedle bbox.txt od hostitele).
    /// </summary>
    public partial class FormWfsMain : Form
    {
        /// <summary>
        /// Holds the preset rows, or null when Read reported an incomplete row, which leaves the
        /// combo empty and makes saving refuse. The selection handler indexes Rows by the combo's
        /// SelectedIndex, so the combo must list names in row order.
        /// </summary>
        private DataTable prednastavene;
        /// <summary>
        /// Set only after a successful connect and cleared whenever the preset changes or a new
        /// connect starts, so a download always uses the service whose types are listed.
        /// </summary>
        private WfsClient wfsClient;

        public FormWfsMain()
        {
            InitializeComponent();

            // Záloha přednastavených služeb jede s programem; do lokální složky ji dává instalace.
            string zaloha = DmtPath.GetLocalDmtPath("wfs_prednastavene_backup.csv");
            string dodana = Path.Combine(Path.GetDirectoryName(typeof(FormWfsMain).Assembly.Location), "wfs_prednastavene_backup.csv");
            // Copies only when no local copy exists yet, so edits to the local file survive later
            // starts.
            if (!File.Exists(zaloha) && File.Exists(dodana))
                File.Copy(dodana, zaloha);

            Prednastavene.ReStore();
            try
            {
                prednastavene = Prednastavene.Read();
                if (prednastavene == null)
                    MessageBox.Show("Soubor přednastavených služeb obsahuje neúplný řádek, služby nelze načíst ani uložit.");
            }
            catch (IOException)
            {
                // When reading fails with IOException, an empty table with the four expected
                // columns still lets services be entered and saved.
                prednastavene = new DataTable("prednastavene");
                foreach (string c in new[] { Columns.name, Columns.url, Columns.login, Columns.password })
                    prednastavene.Columns.Add(c, typeof(string));
            }
            NaplnSluzby();
        }

        private void NaplnSluzby()
        {
            comboSluzby.Items.Clear();
            if (prednastavene != null)
                comboSluzby.Items.AddRange(Prednastavene.GetColumnAsArray(prednastavene, Columns.name));
        }

        private void comboSluzby_SelectedIndexChanged(object sender, EventArgs e)
        {
            int i = comboSluzby.SelectedIndex;
            // SelectedIndex is -1 after the items are cleared or when the typed name matches no
            // item.
            if (i < 0 || prednastavene == null)
                return;
            DataRow row = prednastavene.Rows[i];
            listTypy.Items.Clear();
            wfsClient = null;
            textUrl.Text = row[Columns.url].ToString();
            textLogin.Text = row[Columns.login].ToString();
            textHeslo.Text = row[Columns.password].ToString();
        }

        private void buttonPripojit_Click(object sender, EventArgs e)
        {
            listTypy.Items.Clear();
            wfsClient = null;
            string url = textUrl.Text.Trim();
            if (url == "")
            {
                MessageBox.Show("Zadejte adresu služby.");
                return;
            }
            Cursor = Cursors.WaitCursor;
            try
            {
                WfsClient klient = new WfsClient(url);
                if (textLogin.Text != "")
                    klient.SetLoginPassword(textLogin.Text, textHeslo.Text);
                // Stops before listing when no description comes back; exceptions from the client
                // land in the catch below with the same status text.
                if (klient.GetCapabilities() == null)
                {
                    labelStav.Text = "Služba neodpovídá.";
                    MessageBox.Show("Služba neodpovídá nebo nevrátila popis (GetCapabilities):\n" + url);
                    return;
                }
                foreach (DataRow row in klient.GetCapabilitiesWithFeatureType().Rows)
                {
                    ListViewItem item = new ListViewItem(row["Title"].ToString());
                    item.SubItems.Add(row["Name"].ToString());
                    item.SubItems.Add(row["Type"].ToString());
                    listTypy.Items.Add(item);
                }
                wfsClient = klient;
                labelStav.Text = "Typů prvků: " + listTypy.Items.Count;
            }
            catch (Exception x)
            {
                labelStav.Text = "Služba neodpovídá.";
                MessageBox.Show("Popis služby se nepodařilo načíst:\n" + x.Message);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void buttonStahnout_Click(object sender, EventArgs e)
        {
            if (wfsClient == null || listTypy.SelectedItems.Count == 0)
            {
                MessageBox.Show("Nejdříve se připojte a vyberte typ prvků.");
                return;
            }
            Directory.CreateDirectory(DmtPath.GetLocalDmtPath("WfsFiles"));
            Cursor = Cursors.WaitCursor;
            StringBuilder stav = new StringBuilder();
            foreach (ListViewItem item in listTypy.SelectedItems)
            {
                // The second column holds the feature type name, which is used both for the
                // request and for the file name.
                string jmeno = item.SubItems[1].Text;
                try
                {
                    string gml = wfsClient.GetFeatures(jmeno);
                    // An empty response writes no file and is only reported in the status text.
                    if (gml == "")
                    {
                        stav.Append(jmeno + ": nic nestaženo. ");
                        continue;
                    }
                    string soubor = jmeno;
                    // Characters not allowed in file names become underscores, so a type named
                    // ns:roads is saved as ns_roads.gml.
                    foreach (char c in Path.GetInvalidFileNameChars())
                        soubor = soubor.Replace(c, '_');
                    File.WriteAllText(DmtPath.GetLocalDmtPath("WfsFiles\\" + soubor + ".gml"), gml, new UTF8Encoding(false));
                    stav.Append(jmeno + ": staženo prvků " + wfsClient.GetFeatureNumber(gml) + ". ");
                }
                catch (Exception x)
                {
                    // A failure for one type is recorded and the loop goes on with the next
                    // selected type.
                    stav.Append(jmeno + ": chyba " + x.Message + " ");
                }
            }
            Cursor = Cursors.Default;
            labelStav.Text = stav.ToString().Trim();
        }

        private void buttonUlozit_Click(object sender, EventArgs e)
        {
            string nazev = comboSluzby.Text.Trim();
            if (prednastavene == null || nazev == "" || textUrl.Text.Trim() == "")
            {
                MessageBox.Show("Zadejte název a adresu služby.");
                return;
            }
            DataRow row = null;
            // Names compare exactly; if several rows match, the last one is overwritten, and if
            // none matches a new row is added.
            foreach (DataRow r in prednastavene.Rows)
                if (r[Columns.name].ToString() == nazev)
                    row = r;
            if (row == null)
            {
                row = prednastavene.NewRow();
                prednastavene.Rows.Add(row);
            }
            row[Columns.name] = nazev;
            row[Columns.url] = textUrl.Text.Trim();
            row[Columns.login] = textLogin.Text;
            row[Columns.password] = textHeslo.Text;
            Prednastavene.Write(prednastavene);
            NaplnSluzby();
            comboSluzby.Text = nazev;
            labelStav.Text = "Služba uložena.";
        }

        private void buttonZavrit_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
