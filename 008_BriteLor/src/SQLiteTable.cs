/*
 * Loads every row of one SQLite table, together with its rowid, into a grid with a leading check
 * column. The user can tick rows and rename them in one chosen column. The constructor reads the
 * table, keeps only rows whose rowid is in ids (or all rows when ids is empty) and pre-ticks the
 * rows listed in sel. SetColumnForName picks the editable name column. The OK handler walks the
 * rows and fills selectedIDs and changedNames, finding renames by comparing each row's current
 * value with the value accepted right after loading.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BriteLor
{
    /// <summary>
    /// Tabulka objektů z databáze SQLite (řádky podle rowid z ids): zaškrtnutím se vybírá,
    /// ve sloupci pro jméno lze jména přepsat. Výsledek: selectedIDs, changedNames, ok.
    /// </summary>
    public class SQLiteTable : Form
    {
        /// <summary>Zobrazit vybrané objekty (pamatuje se mezi otevřeními).</summary>
        public static bool ukazat;
        public bool ok;
        public List<uint> selectedIDs = new List<uint>();
        /// <summary>
        /// Keyed and ordered by rowid; only rows whose name value differs from the loaded one get
        /// an entry.
        /// </summary>
        public SortedDictionary<uint, string> changedNames = new SortedDictionary<uint, string>();
        private DataTable table;
        /// <summary>
        /// An empty value means there is no name column, so only the check column is editable and
        /// changedNames stays empty.
        /// </summary>
        private string nameColumn = "";
        private DataGridView grid;
        private CheckBox checkUkazat;
        private Button buttonOk;
        private Button buttonStorno;

        public SQLiteTable(string file, string tableName, uint[] sel, uint[] ids)
        {
            InitializeComponent();
            Text = tableName;
            // The static ukazat carries the checkbox state from the last OK into each new dialog.
            checkUkazat.Checked = ukazat;
            // The rowid comes back as the column "#id". The table name is double-quoted with any
            // inner quotes doubled, so a"b becomes "a""b".
            DataTable all = new SQLiteDatabase(file).GetDataTable("SELECT rowid AS \"#id\", * FROM \"" + tableName.Replace("\"", "\"\"") + "\"");
            // A null or empty ids array applies no filter; a null sel leaves every row unticked.
            HashSet<uint> show = new HashSet<uint>(ids ?? new uint[0]);
            HashSet<uint> vybrane = new HashSet<uint>(sel ?? new uint[0]);
            // Clone copies the columns but no rows.
            table = all.Clone();
            // Vybrat is placed at ordinal 0, so each added row is its bool followed by the source
            // row's values.
            table.Columns.Add("Vybrat", typeof(bool)).SetOrdinal(0);
            // Every column is made writable so that grid edits can be stored; which columns the
            // user may actually edit is set on the grid columns by SetColumnForName.
            foreach (DataColumn c in table.Columns)
                c.ReadOnly = false;
            foreach (DataRow r in all.Rows)
            {
                uint id = Convert.ToUInt32(r["#id"]);
                if (show.Count > 0 && !show.Contains(id))
                    continue;
                table.Rows.Add(new object[] { vybrane.Contains(id) }.Concat(r.ItemArray).ToArray());
            }
            // Marks the loaded values as the Original version, so the OK handler can tell edited
            // names from untouched ones.
            table.AcceptChanges();
            grid.DataSource = table;
        }

        /// <summary>Sloupec se jmény objektů; jen ten lze upravovat.</summary>
        public void SetColumnForName(string colName)
        {
            nameColumn = colName ?? "";
            foreach (DataGridViewColumn c in grid.Columns)
                c.ReadOnly = c.Name != "Vybrat" && c.Name != nameColumn;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Applies the editing rule again when the form first appears, so a name column set
            // before showing also covers the grid columns that exist by then.
            SetColumnForName(nameColumn);
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // Commits any cell still in edit mode, so the last tick or rename is counted.
            grid.EndEdit();
            selectedIDs.Clear();
            changedNames.Clear();
            foreach (DataRow r in table.Rows)
            {
                uint id = Convert.ToUInt32(r["#id"]);
                // A null cell holds DBNull rather than a bool, so it counts as not ticked.
                if (r["Vybrat"] is bool b && b)
                    selectedIDs.Add(id);
                // A name that is edited and then typed back to its loaded value equals Original
                // again and is not reported.
                if (nameColumn.Length > 0 && table.Columns.Contains(nameColumn)
                    && !Equals(r[nameColumn, DataRowVersion.Current], r[nameColumn, DataRowVersion.Original]))
                    changedNames[id] = r[nameColumn].ToString();
            }
            // ukazat and ok change only here. Storno closes through CancelButton and leaves both
            // fields and the two result lists as they were.
            ukazat = checkUkazat.Checked;
            ok = true;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            this.grid = new DataGridView();
            this.checkUkazat = new CheckBox();
            this.buttonOk = new Button();
            this.buttonStorno = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.SuspendLayout();
            this.grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.grid.AllowUserToAddRows = false;
            this.grid.AllowUserToDeleteRows = false;
            this.grid.Location = new Point(12, 12);
            this.grid.Size = new Size(660, 380);
            this.grid.TabIndex = 0;
            this.checkUkazat.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.checkUkazat.AutoSize = true;
            this.checkUkazat.Location = new Point(12, 408);
            this.checkUkazat.Text = "Ukázat vybrané";
            this.buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonOk.Location = new Point(486, 402);
            this.buttonOk.Size = new Size(90, 28);
            this.buttonOk.Text = "Ok";
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            this.buttonStorno.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonStorno.DialogResult = DialogResult.Cancel;
            this.buttonStorno.Location = new Point(582, 402);
            this.buttonStorno.Size = new Size(90, 28);
            this.buttonStorno.Text = "Storno";
            this.CancelButton = this.buttonStorno;
            this.ClientSize = new Size(684, 442);
            this.Controls.Add(this.grid);
            this.Controls.Add(this.checkUkazat);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonStorno);
            this.StartPosition = FormStartPosition.CenterScreen;
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
