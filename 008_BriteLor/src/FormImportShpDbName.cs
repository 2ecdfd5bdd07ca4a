/*
 * Shows a dialog that lists the given column names in a drop-down list, with a check box that
 * enables or disables that list. Ok stores the chosen index in sel and closes with
 * DialogResult.OK. After ShowDialog returns, the caller reads both sel and checkBoxSl.Checked.
 */
namespace BriteLor
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    public class FormImportShpDbName : Form
    {
        /// <summary>
        /// Written only by the Ok handler, and written even when the check box is unchecked, so
        /// callers must also test checkBoxSl.Checked.
        /// </summary>
        public int sel;
        private IContainer components;
        private Button buttonOk;
        public CheckBox checkBoxSl;
        private ComboBox comboBoxSl;
        private Label labelSl;
        private GroupBox groupSl;
        private Label LabTabName;

        public FormImportShpDbName(string[] sloupce, string tableName)
        {
            this.InitializeComponent();
            List<string> source = sloupce.ToList<string>();
            this.comboBoxSl.DataSource = source;
            // sloupce must hold at least one name, because selecting index 0 in an empty list
            // throws.
            this.comboBoxSl.SelectedIndex = 0;
            this.LabTabName.Text = "";
            // An empty table name leaves the label blank. A null name throws here.
            if (tableName.Length > 0)
            {
                this.LabTabName.Text = "Tabulka :  " + tableName;
            }
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            this.sel = this.comboBoxSl.SelectedIndex;
            base.DialogResult = DialogResult.OK;
            base.Close();
        }

        private void buttonStorno_Click(object sender, EventArgs e)
        {
            base.DialogResult = DialogResult.Cancel;
            base.Close();
        }

        /// <summary>
        /// The check box starts checked, so the label and the list start enabled and follow its
        /// state from then on.
        /// </summary>
        private void checkBoxSl_CheckedChanged(object sender, EventArgs e)
        {
            bool enabled = this.checkBoxSl.Checked;
            this.labelSl.Enabled = enabled;
            this.comboBoxSl.Enabled = enabled;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.buttonOk = new Button();
            this.checkBoxSl = new CheckBox();
            this.comboBoxSl = new ComboBox();
            this.labelSl = new Label();
            this.groupSl = new GroupBox();
            this.LabTabName = new Label();
            this.groupSl.SuspendLayout();
            base.SuspendLayout();
            this.buttonOk.Location = new Point(0x128, 0xa3);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new Size(110, 0x2a);
            this.buttonOk.TabIndex = 0;
            this.buttonOk.Text = "Ok";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            this.checkBoxSl.AutoSize = true;
            this.checkBoxSl.Checked = true;
            this.checkBoxSl.CheckState = CheckState.Checked;
            this.checkBoxSl.Location = new Point(15, 20);
            this.checkBoxSl.Name = "checkBoxSl";
            this.checkBoxSl.Size = new Size(0x15c, 0x11);
            this.checkBoxSl.TabIndex = 10;
            this.checkBoxSl.Text = "Jména importovaných objektů převzít ze sloupce atributové tabulky:";
            this.checkBoxSl.UseVisualStyleBackColor = true;
            this.checkBoxSl.CheckedChanged += new EventHandler(this.checkBoxSl_CheckedChanged);
            this.comboBoxSl.DropDownHeight = 150;
            this.comboBoxSl.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxSl.FormattingEnabled = true;
            this.comboBoxSl.IntegralHeight = false;
            this.comboBoxSl.Location = new Point(0x20, 0x63);
            this.comboBoxSl.MaxDropDownItems = 12;
            this.comboBoxSl.Name = "comboBoxSl";
            this.comboBoxSl.Size = new Size(0x16d, 0x15);
            this.comboBoxSl.TabIndex = 8;
            this.labelSl.AutoSize = true;
            this.labelSl.Location = new Point(0x20, 0x4e);
            this.labelSl.Name = "labelSl";
            this.labelSl.Size = new Size(0x51, 13);
            this.labelSl.TabIndex = 9;
            this.labelSl.Text = "Název sloupce:";
            this.groupSl.Controls.Add(this.LabTabName);
            this.groupSl.Controls.Add(this.checkBoxSl);
            this.groupSl.Controls.Add(this.labelSl);
            this.groupSl.Controls.Add(this.comboBoxSl);
            this.groupSl.Location = new Point(12, 12);
            this.groupSl.Name = "groupSl";
            this.groupSl.Size = new Size(0x19f, 0x86);
            this.groupSl.TabIndex = 12;
            this.groupSl.TabStop = false;
            this.LabTabName.AutoSize = true;
            this.LabTabName.Location = new Point(0x20, 0x36);
            this.LabTabName.Name = "LabTabName";
            this.LabTabName.Size = new Size(0x4b, 13);
            this.LabTabName.TabIndex = 11;
            this.LabTabName.Text = "Jméno tabulky";
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x1b7, 0xe1);
            base.Controls.Add(this.groupSl);
            base.Controls.Add(this.buttonOk);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.Name = "FormImportShpDbName";
            this.Text = "Import SHP";
            this.groupSl.ResumeLayout(false);
            this.groupSl.PerformLayout();
            base.ResumeLayout(false);
        }
    }
}
