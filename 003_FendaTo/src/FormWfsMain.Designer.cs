namespace FendaTo
{
    partial class FormWfsMain
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.comboSluzby = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textUrl = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textLogin = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textHeslo = new System.Windows.Forms.TextBox();
            this.buttonPripojit = new System.Windows.Forms.Button();
            this.buttonUlozit = new System.Windows.Forms.Button();
            this.listTypy = new System.Windows.Forms.ListView();
            this.columnTitle = new System.Windows.Forms.ColumnHeader();
            this.columnName = new System.Windows.Forms.ColumnHeader();
            this.columnType = new System.Windows.Forms.ColumnHeader();
            this.buttonStahnout = new System.Windows.Forms.Button();
            this.buttonZavrit = new System.Windows.Forms.Button();
            this.labelStav = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Text = "Služba:";
            // 
            // comboSluzby
            // 
            this.comboSluzby.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.comboSluzby.Location = new System.Drawing.Point(90, 12);
            this.comboSluzby.Name = "comboSluzby";
            this.comboSluzby.Size = new System.Drawing.Size(398, 21);
            this.comboSluzby.TabIndex = 0;
            this.comboSluzby.SelectedIndexChanged += new System.EventHandler(this.comboSluzby_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 42);
            this.label2.Name = "label2";
            this.label2.Text = "Adresa:";
            // 
            // textUrl
            // 
            this.textUrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.textUrl.Location = new System.Drawing.Point(90, 39);
            this.textUrl.Name = "textUrl";
            this.textUrl.Size = new System.Drawing.Size(398, 20);
            this.textUrl.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 68);
            this.label3.Name = "label3";
            this.label3.Text = "Jméno:";
            // 
            // textLogin
            // 
            this.textLogin.Location = new System.Drawing.Point(90, 65);
            this.textLogin.Name = "textLogin";
            this.textLogin.Size = new System.Drawing.Size(140, 20);
            this.textLogin.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(250, 68);
            this.label4.Name = "label4";
            this.label4.Text = "Heslo:";
            // 
            // textHeslo
            // 
            this.textHeslo.Location = new System.Drawing.Point(300, 65);
            this.textHeslo.Name = "textHeslo";
            this.textHeslo.Size = new System.Drawing.Size(140, 20);
            this.textHeslo.TabIndex = 3;
            this.textHeslo.UseSystemPasswordChar = true;
            // 
            // buttonPripojit
            // 
            this.buttonPripojit.Location = new System.Drawing.Point(90, 94);
            this.buttonPripojit.Name = "buttonPripojit";
            this.buttonPripojit.Size = new System.Drawing.Size(110, 25);
            this.buttonPripojit.TabIndex = 4;
            this.buttonPripojit.Text = "Připojit";
            this.buttonPripojit.UseVisualStyleBackColor = true;
            this.buttonPripojit.Click += new System.EventHandler(this.buttonPripojit_Click);
            // 
            // buttonUlozit
            // 
            this.buttonUlozit.Location = new System.Drawing.Point(210, 94);
            this.buttonUlozit.Name = "buttonUlozit";
            this.buttonUlozit.Size = new System.Drawing.Size(110, 25);
            this.buttonUlozit.TabIndex = 5;
            this.buttonUlozit.Text = "Uložit službu";
            this.buttonUlozit.UseVisualStyleBackColor = true;
            this.buttonUlozit.Click += new System.EventHandler(this.buttonUlozit_Click);
            // 
            // listTypy
            // 
            this.listTypy.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.listTypy.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.columnTitle, this.columnName, this.columnType });
            this.listTypy.FullRowSelect = true;
            this.listTypy.HideSelection = false;
            this.listTypy.Location = new System.Drawing.Point(12, 128);
            this.listTypy.Name = "listTypy";
            this.listTypy.Size = new System.Drawing.Size(476, 230);
            this.listTypy.TabIndex = 6;
            this.listTypy.View = System.Windows.Forms.View.Details;
            // 
            // columnTitle
            // 
            this.columnTitle.Text = "Název";
            this.columnTitle.Width = 220;
            // 
            // columnName
            // 
            this.columnName.Text = "Typ prvků";
            this.columnName.Width = 160;
            // 
            // columnType
            // 
            this.columnType.Text = "Geometrie";
            this.columnType.Width = 80;
            // 
            // buttonStahnout
            // 
            this.buttonStahnout.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonStahnout.Location = new System.Drawing.Point(12, 366);
            this.buttonStahnout.Name = "buttonStahnout";
            this.buttonStahnout.Size = new System.Drawing.Size(110, 25);
            this.buttonStahnout.TabIndex = 7;
            this.buttonStahnout.Text = "Stáhnout";
            this.buttonStahnout.UseVisualStyleBackColor = true;
            this.buttonStahnout.Click += new System.EventHandler(this.buttonStahnout_Click);
            // 
            // buttonZavrit
            // 
            this.buttonZavrit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonZavrit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonZavrit.Location = new System.Drawing.Point(378, 366);
            this.buttonZavrit.Name = "buttonZavrit";
            this.buttonZavrit.Size = new System.Drawing.Size(110, 25);
            this.buttonZavrit.TabIndex = 8;
            this.buttonZavrit.Text = "Zavřít";
            this.buttonZavrit.UseVisualStyleBackColor = true;
            this.buttonZavrit.Click += new System.EventHandler(this.buttonZavrit_Click);
            // 
            // labelStav
            // 
            this.labelStav.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.labelStav.Location = new System.Drawing.Point(12, 398);
            this.labelStav.Name = "labelStav";
            this.labelStav.Size = new System.Drawing.Size(476, 34);
            this.labelStav.Text = "";
            // 
            // FormWfsMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonZavrit;
            this.ClientSize = new System.Drawing.Size(500, 440);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.comboSluzby);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textUrl);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.textLogin);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.textHeslo);
            this.Controls.Add(this.buttonPripojit);
            this.Controls.Add(this.buttonUlozit);
            this.Controls.Add(this.listTypy);
            this.Controls.Add(this.buttonStahnout);
            this.Controls.Add(this.buttonZavrit);
            this.Controls.Add(this.labelStav);
            this.MinimumSize = new System.Drawing.Size(420, 300);
            this.Name = "FormWfsMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Stažení dat z WFS";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboSluzby;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textUrl;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textLogin;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textHeslo;
        private System.Windows.Forms.Button buttonPripojit;
        private System.Windows.Forms.Button buttonUlozit;
        private System.Windows.Forms.ListView listTypy;
        private System.Windows.Forms.ColumnHeader columnTitle;
        private System.Windows.Forms.ColumnHeader columnName;
        private System.Windows.Forms.ColumnHeader columnType;
        private System.Windows.Forms.Button buttonStahnout;
        private System.Windows.Forms.Button buttonZavrit;
        private System.Windows.Forms.Label labelStav;
    }
}
