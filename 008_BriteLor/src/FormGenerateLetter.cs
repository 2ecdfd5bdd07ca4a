/*
 * A mail-merge form. SetTableText parses delimited text into a DataTable, shows it in the grid and
 * writes a default template that lists every column. The user edits the template, and Generovat
 * saves one letter per data row into a single UTF-8 text file. The table field is shared by the
 * grid, Dopis and the generate handler. Without SetTableText, the table has no rows and the saved
 * file is empty.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace BriteLor
{
    /// <summary>
    /// Hromadný dopis: tabulka (první řádek jsou jména sloupců) a šablona, ve které se {Sloupec}
    /// nahradí hodnotou řádku. Dopisy všech řádků se uloží do jednoho textového souboru.
    /// </summary>
    public class FormGenerateLetter : Form
    {
        private DataTable table = new DataTable();
        private DataGridView grid;
        private Label labelSablona;
        private TextBox sablona;
        private Button buttonGenerovat;
        private Button buttonZavrit;

        public FormGenerateLetter()
        {
            InitializeComponent();
        }

        public void SetTableText(string tableText, string delimiter)
        {
            table = new DataTable();
            // Line breaks are normalized and blank lines dropped, so the first non-empty line
            // becomes the header.
            string[] radky = (tableText ?? "").Replace("\r\n", "\n").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            // A null or empty delimiter falls back to a semicolon; the delimiter is split as a
            // whole string, so it may have several characters.
            string[] oddelovac = new[] { string.IsNullOrEmpty(delimiter) ? ";" : delimiter };
            for (int i = 0; i < radky.Length; i++)
            {
                string[] pole = radky[i].Split(oddelovac, StringSplitOptions.None);
                if (i == 0)
                {
                    foreach (string jmeno in pole)
                        table.Columns.Add(table.Columns.Contains(jmeno) ? jmeno + table.Columns.Count : jmeno);
                    continue;
                }
                DataRow r = table.NewRow();
                // Fields beyond the header count are dropped and missing ones stay DBNull, which
                // Dopis turns into empty text.
                for (int j = 0; j < pole.Length && j < table.Columns.Count; j++)
                    r[j] = pole[j];
                table.Rows.Add(r);
            }
            grid.DataSource = table;
            StringBuilder s = new StringBuilder();
            foreach (DataColumn c in table.Columns)
                s.Append(c.ColumnName + ": {" + c.ColumnName + "}" + Environment.NewLine);
            sablona.Text = s.ToString();
        }

        /// <summary>Text dopisu pro jeden řádek tabulky.</summary>
        private string Dopis(DataRow r)
        {
            string text = sablona.Text;
            foreach (DataColumn c in table.Columns)
                text = text.Replace("{" + c.ColumnName + "}", r[c].ToString());
            return text;
        }

        private void buttonGenerovat_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Filter = "*.txt|*.txt";
                dlg.DefaultExt = "txt";
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return;
                StringBuilder s = new StringBuilder();
                foreach (DataRow r in table.Rows)
                    s.Append(Dopis(r) + Environment.NewLine + "\f" + Environment.NewLine);
                File.WriteAllText(dlg.FileName, s.ToString(), Encoding.UTF8);
                MessageBox.Show("Dopisy uloženy: " + table.Rows.Count);
            }
        }

        private void InitializeComponent()
        {
            this.grid = new DataGridView();
            this.labelSablona = new Label();
            this.sablona = new TextBox();
            this.buttonGenerovat = new Button();
            this.buttonZavrit = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.SuspendLayout();
            this.grid.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.grid.AllowUserToAddRows = false;
            this.grid.ReadOnly = true;
            this.grid.Location = new Point(12, 12);
            this.grid.Size = new Size(660, 200);
            this.labelSablona.AutoSize = true;
            this.labelSablona.Location = new Point(12, 220);
            this.labelSablona.Text = "Šablona dopisu ({Sloupec} se nahradí hodnotou):";
            this.sablona.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.sablona.Location = new Point(12, 240);
            this.sablona.Multiline = true;
            this.sablona.ScrollBars = ScrollBars.Vertical;
            this.sablona.Size = new Size(660, 160);
            this.buttonGenerovat.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonGenerovat.Location = new Point(462, 410);
            this.buttonGenerovat.Size = new Size(110, 28);
            this.buttonGenerovat.Text = "Generovat...";
            this.buttonGenerovat.Click += new EventHandler(this.buttonGenerovat_Click);
            this.buttonZavrit.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonZavrit.DialogResult = DialogResult.Cancel;
            this.buttonZavrit.Location = new Point(582, 410);
            this.buttonZavrit.Size = new Size(90, 28);
            this.buttonZavrit.Text = "Zavřít";
            this.CancelButton = this.buttonZavrit;
            this.ClientSize = new Size(684, 450);
            this.Controls.Add(this.grid);
            this.Controls.Add(this.labelSablona);
            this.Controls.Add(this.sablona);
            this.Controls.Add(this.buttonGenerovat);
            this.Controls.Add(this.buttonZavrit);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Generování dopisů";
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
