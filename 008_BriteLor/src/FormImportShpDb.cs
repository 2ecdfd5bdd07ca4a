/*
 * Asks whether to import SHP data with database information and, optionally, which attribute-table
 * column supplies object names; callers read the public checkDB, checkBoxSl and sel after OK.
 */
using System;
using System.Linq;
using System.Windows.Forms;


namespace BriteLor
{
    public partial class FormImportShpDb : Form
    {
        /// <summary>
        /// Index into the constructor's column array; set only on OK, even when column naming is
        /// unchecked.
        /// </summary>
        public int sel;
        /// <summary>
        /// Jen otázka na databázové informace (Eroze.ShowImportShpDb), bez výběru sloupce.
        /// </summary>
        public FormImportShpDb()
        {
            InitializeComponent();
            groupSl.Visible = false;
        }
        public FormImportShpDb(string[] sloupce)
        {
            InitializeComponent();
            var list = sloupce.ToList();
            comboBoxSl.DataSource = list;
            // Assumes at least one column name; preselects the first.
            comboBoxSl.SelectedIndex = 0; 
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            
            sel = comboBoxSl.SelectedIndex;
            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonStorno_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
           Close();
        }

        private void checkBoxSl_CheckedChanged(object sender, EventArgs e)
        {
           bool c = checkBoxSl.Checked;
            labelSl.Enabled = c;
            comboBoxSl.Enabled = c;
        }

        private void checkDB_CheckedChanged(object sender, EventArgs e)
        {
            
            // Disabling the group also disables the column controls inside it.
            groupSl.Enabled = checkDB.Checked;
        }

     
    }
}
