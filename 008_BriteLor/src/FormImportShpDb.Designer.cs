namespace BriteLor
{
    partial class FormImportShpDb
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.buttonOk = new System.Windows.Forms.Button();
            this.checkBoxSl = new System.Windows.Forms.CheckBox();
            this.comboBoxSl = new System.Windows.Forms.ComboBox();
            this.labelSl = new System.Windows.Forms.Label();
            this.checkDB = new System.Windows.Forms.CheckBox();
            this.groupSl = new System.Windows.Forms.GroupBox();
            this.groupSl.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new System.Drawing.Point(317, 239);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(110, 42);
            this.buttonOk.TabIndex = 0;
            this.buttonOk.Text = "Ok";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // checkBoxSl
            // 
            this.checkBoxSl.AutoSize = true;
            this.checkBoxSl.Checked = true;
            this.checkBoxSl.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxSl.Location = new System.Drawing.Point(20, 19);
            this.checkBoxSl.Name = "checkBoxSl";
            this.checkBoxSl.Size = new System.Drawing.Size(348, 17);
            this.checkBoxSl.TabIndex = 10;
            this.checkBoxSl.Text = "Jména importovaných objektů převzít ze sloupce atributové tabulky:";
            this.checkBoxSl.UseVisualStyleBackColor = true;
            this.checkBoxSl.CheckedChanged += new System.EventHandler(this.checkBoxSl_CheckedChanged);
            // 
            // comboBoxSl
            // 
            this.comboBoxSl.DropDownHeight = 150;
            this.comboBoxSl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSl.FormattingEnabled = true;
            this.comboBoxSl.IntegralHeight = false;
            this.comboBoxSl.Location = new System.Drawing.Point(20, 73);
            this.comboBoxSl.MaxDropDownItems = 12;
            this.comboBoxSl.Name = "comboBoxSl";
            this.comboBoxSl.Size = new System.Drawing.Size(241, 21);
            this.comboBoxSl.TabIndex = 8;
            // 
            // labelSl
            // 
            this.labelSl.AutoSize = true;
            this.labelSl.Location = new System.Drawing.Point(22, 52);
            this.labelSl.Name = "labelSl";
            this.labelSl.Size = new System.Drawing.Size(81, 13);
            this.labelSl.TabIndex = 9;
            this.labelSl.Text = "Název sloupce:";
            // 
            // checkDB
            // 
            this.checkDB.AutoSize = true;
            this.checkDB.Checked = true;
            this.checkDB.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkDB.Location = new System.Drawing.Point(32, 24);
            this.checkDB.Name = "checkDB";
            this.checkDB.Size = new System.Drawing.Size(229, 17);
            this.checkDB.TabIndex = 11;
            this.checkDB.Text = "Importovat včetně databázových informací";
            this.checkDB.UseVisualStyleBackColor = true;
            this.checkDB.CheckedChanged += new System.EventHandler(this.checkDB_CheckedChanged);
            // 
            // groupSl
            // 
            this.groupSl.Controls.Add(this.checkBoxSl);
            this.groupSl.Controls.Add(this.labelSl);
            this.groupSl.Controls.Add(this.comboBoxSl);
            this.groupSl.Location = new System.Drawing.Point(12, 57);
            this.groupSl.Name = "groupSl";
            this.groupSl.Size = new System.Drawing.Size(415, 120);
            this.groupSl.TabIndex = 12;
            this.groupSl.TabStop = false;
            // 
            // FormImportShpDb
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(439, 294);
            this.Controls.Add(this.groupSl);
            this.Controls.Add(this.checkDB);
            this.Controls.Add(this.buttonOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "FormImportShpDb";
            this.Text = "Import SHP";
            this.groupSl.ResumeLayout(false);
            this.groupSl.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button buttonOk;
        public System.Windows.Forms.CheckBox checkBoxSl;
        private System.Windows.Forms.ComboBox comboBoxSl;
        private System.Windows.Forms.Label labelSl;
        public System.Windows.Forms.CheckBox checkDB;
        private System.Windows.Forms.GroupBox groupSl;
    }
}
