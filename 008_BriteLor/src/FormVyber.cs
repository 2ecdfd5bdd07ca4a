/*
 * Shows the given names in a list where several can be selected, and a button that selects them
 * all. Ok copies the selected positions into selectedIndices and closes with DialogResult.OK.
 * sDBCheck stays checked and hidden, but the caller can still read it.
 */
namespace BriteLor
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    public class FormVyber : Form
    {
        /// <summary>
        /// Null until Ok is pressed. The positions follow the order of inputFiles.
        /// </summary>
        public int[] selectedIndices;
        private IContainer components;
        private Button buttonOk;
        private Label label;
        private ListBox list;
        public CheckBox sDBCheck;
        private Button buttonSelectAll;

        public FormVyber(string[] inputFiles)
        {
            this.InitializeComponent();
            this.label.Text = "Vyberte vrstvy ze seznamu: ";
            List<string> source = inputFiles.ToList<string>();
            this.list.DataSource = source;
            // Preselects the first entry, so inputFiles must not be empty.
            this.list.SelectedIndex = 0;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // ToArray copies the indices into an array that the caller can still read after the
            // form closes.
            this.selectedIndices = this.list.SelectedIndices.Cast<int>().ToArray<int>();
            base.DialogResult = DialogResult.OK;
            base.Close();
        }

        private void buttonSelectAll_Click(object sender, EventArgs e)
        {
            // Selects items one by one, because the list allows extended multi-selection.
            for (int i = 0; i < this.list.Items.Count; i++)
            {
                this.list.SetSelected(i, true);
            }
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
            this.label = new Label();
            this.list = new ListBox();
            this.sDBCheck = new CheckBox();
            this.buttonSelectAll = new Button();
            base.SuspendLayout();
            this.buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonOk.Location = new Point(0x16e, 0x16f);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new Size(100, 0x21);
            this.buttonOk.TabIndex = 1;
            this.buttonOk.Text = "Ok";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            this.label.AutoSize = true;
            this.label.Location = new Point(0x18, 13);
            this.label.Name = "label";
            this.label.Size = new Size(0, 13);
            this.label.TabIndex = 2;
            this.list.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.list.FormattingEnabled = true;
            this.list.Location = new Point(3, 0x2b);
            this.list.Name = "list";
            this.list.SelectionMode = SelectionMode.MultiExtended;
            this.list.Size = new Size(0x1eb, 0x13c);
            this.list.TabIndex = 3;
            this.sDBCheck.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.sDBCheck.AutoSize = true;
            this.sDBCheck.Checked = true;
            this.sDBCheck.CheckState = CheckState.Checked;
            this.sDBCheck.Location = new Point(12, 0x178);
            this.sDBCheck.Name = "sDBCheck";
            this.sDBCheck.Size = new Size(0xe5, 0x11);
            this.sDBCheck.TabIndex = 4;
            this.sDBCheck.Text = "Importovat včetně databázových informací";
            this.sDBCheck.UseVisualStyleBackColor = true;
            this.sDBCheck.Visible = false;
            this.buttonSelectAll.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonSelectAll.Location = new Point(0x108, 0x16f);
            this.buttonSelectAll.Name = "buttonSelectAll";
            this.buttonSelectAll.Size = new Size(100, 0x21);
            this.buttonSelectAll.TabIndex = 5;
            this.buttonSelectAll.Text = "Vybrat vše";
            this.buttonSelectAll.UseVisualStyleBackColor = true;
            this.buttonSelectAll.Click += new EventHandler(this.buttonSelectAll_Click);
            base.AcceptButton = this.buttonOk;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x1f2, 0x198);
            base.Controls.Add(this.buttonSelectAll);
            base.Controls.Add(this.sDBCheck);
            base.Controls.Add(this.list);
            base.Controls.Add(this.label);
            base.Controls.Add(this.buttonOk);
            base.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            base.Name = "FormVyber";
            base.TopMost = true;
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
