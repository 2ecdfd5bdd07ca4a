namespace Morfometrie
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button stornoButton;
        private System.Windows.Forms.Button okBotton;
        private BriteLor.FileIn inModel; 
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelSklon;
        private BriteLor.FileIn outSlp;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown inRes;
        private System.Windows.Forms.TextBox inText;
        private BriteLor.FileIn outA;
        private System.Windows.Forms.Label labelA;
        private BriteLor.FileIn outLS;
        private System.Windows.Forms.Label labelLS;
        private System.Windows.Forms.Label labelM;
        private System.Windows.Forms.Label labelN;
        private System.Windows.Forms.NumericUpDown mBox;
        private System.Windows.Forms.NumericUpDown nBox;
        private System.Windows.Forms.CheckBox novaKapka;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Label progressText;
        private System.Windows.Forms.Label progressName;
        private BriteLor.FileIn outGrid;
        private System.Windows.Forms.Label labelGrid;
        private System.Windows.Forms.CheckBox checkPocatek;
        private System.Windows.Forms.TextBox minXBox;
        private System.Windows.Forms.Label maxXLab;
        private System.Windows.Forms.Label maxYLab;
        private System.Windows.Forms.TextBox minYBox;
        private BriteLor.FileIn inBpej;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox inBpejCol;
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.stornoButton = new System.Windows.Forms.Button();
            this.okBotton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.labelSklon = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.inRes = new System.Windows.Forms.NumericUpDown();
            this.inText = new System.Windows.Forms.TextBox();
            this.labelA = new System.Windows.Forms.Label();
            this.outA = new BriteLor.FileIn();
            this.outSlp = new BriteLor.FileIn();
            this.inModel = new BriteLor.FileIn();
            this.outLS = new BriteLor.FileIn();
            this.labelLS = new System.Windows.Forms.Label();
            this.labelM = new System.Windows.Forms.Label();
            this.labelN = new System.Windows.Forms.Label();
            this.mBox = new System.Windows.Forms.NumericUpDown();
            this.nBox = new System.Windows.Forms.NumericUpDown();
            this.novaKapka = new System.Windows.Forms.CheckBox();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.progressText = new System.Windows.Forms.Label();
            this.progressName = new System.Windows.Forms.Label();
            this.outGrid = new BriteLor.FileIn();
            this.labelGrid = new System.Windows.Forms.Label();
            this.checkPocatek = new System.Windows.Forms.CheckBox();
            this.minXBox = new System.Windows.Forms.TextBox();
            this.maxXLab = new System.Windows.Forms.Label();
            this.maxYLab = new System.Windows.Forms.Label();
            this.minYBox = new System.Windows.Forms.TextBox();
            this.inBpej = new BriteLor.FileIn();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.inBpejCol = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.inRes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nBox)).BeginInit();
            this.SuspendLayout();
            // 
            // stornoButton
            // 
            this.stornoButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.stornoButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.stornoButton.Location = new System.Drawing.Point(12, 604);
            this.stornoButton.Name = "stornoButton";
            this.stornoButton.Size = new System.Drawing.Size(123, 42);
            this.stornoButton.TabIndex = 1;
            this.stornoButton.Text = "Storno";
            this.stornoButton.UseVisualStyleBackColor = true;
            this.stornoButton.Click += new System.EventHandler(this.storno_Click);
            // 
            // okBotton
            // 
            this.okBotton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okBotton.Location = new System.Drawing.Point(562, 604);
            this.okBotton.Name = "okBotton";
            this.okBotton.Size = new System.Drawing.Size(123, 42);
            this.okBotton.TabIndex = 0;
            this.okBotton.Text = "Ok";
            this.okBotton.UseVisualStyleBackColor = true;
            this.okBotton.Click += new System.EventHandler(this.okBotton_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(110, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Vstupní model (Atlas):";
            // 
            // labelSklon
            // 
            this.labelSklon.AutoSize = true;
            this.labelSklon.Location = new System.Drawing.Point(16, 255);
            this.labelSklon.Name = "labelSklon";
            this.labelSklon.Size = new System.Drawing.Size(50, 13);
            this.labelSklon.TabIndex = 6;
            this.labelSklon.Text = "Sklon [°]:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(16, 70);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(93, 13);
            this.label2.TabIndex = 8;
            this.label2.Text = "Velikost rastru [m]:";
            // 
            // inRes
            // 
            this.inRes.DecimalPlaces = 2;
            this.inRes.Location = new System.Drawing.Point(115, 68);
            this.inRes.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.inRes.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.inRes.Name = "inRes";
            this.inRes.Size = new System.Drawing.Size(77, 20);
            this.inRes.TabIndex = 3;
            this.inRes.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.inRes.Leave += new System.EventHandler(this.allLeave);
            this.inRes.MouseUp += new System.Windows.Forms.MouseEventHandler(this.inRes_MouseUp);
            // 
            // inText
            // 
            this.inText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.inText.Location = new System.Drawing.Point(12, 578);
            this.inText.Name = "inText";
            this.inText.ReadOnly = true;
            this.inText.Size = new System.Drawing.Size(673, 20);
            this.inText.TabIndex = 11;
            // 
            // labelA
            // 
            this.labelA.AutoSize = true;
            this.labelA.Location = new System.Drawing.Point(16, 304);
            this.labelA.Name = "labelA";
            this.labelA.Size = new System.Drawing.Size(115, 13);
            this.labelA.TabIndex = 13;
            this.labelA.Text = "Sběrná plocha [m2/m]:";
            // 
            // outA
            // 
            this.outA.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.outA.DefaultFill = true;
            this.outA.FileType = new string[] {
        "asc"};
            this.outA.IsDirectory = false;
            this.outA.IsMandatory = false;
            this.outA.IsOutput = true;
            this.outA.Location = new System.Drawing.Point(12, 320);
            this.outA.Name = "outA";
            this.outA.Sekce = "Morfometrie_A";
            this.outA.Size = new System.Drawing.Size(673, 22);
            this.outA.TabIndex = 5;
            this.outA.TextChanged += new System.EventHandler(this.allLeave);
            this.outA.VisibleChanged += new System.EventHandler(visibleChanged);
            // 
            // outSlp
            // 
            this.outSlp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.outSlp.DefaultFill = true;
            this.outSlp.FileType = new string[] {
        "asc"};
            this.outSlp.IsDirectory = false;
            this.outSlp.IsMandatory = false;
            this.outSlp.IsOutput = true;
            this.outSlp.Location = new System.Drawing.Point(12, 271);
            this.outSlp.Name = "outSlp";
            this.outSlp.Sekce = "Morfometrie_slope";
            this.outSlp.Size = new System.Drawing.Size(673, 22);
            this.outSlp.TabIndex = 4;
            this.outSlp.TextChanged += new System.EventHandler(this.allLeave);
            this.outSlp.VisibleChanged += new System.EventHandler(this.visibleChanged); 
            // 
            // inModel
            // 
            this.inModel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.inModel.DefaultFill = true;
            this.inModel.FileType = new string[] {
        "bod"};
            this.inModel.IsDirectory = false;
            this.inModel.IsMandatory = true;
            this.inModel.IsOutput = false;
            this.inModel.Location = new System.Drawing.Point(12, 41);
            this.inModel.Name = "inModel";
            this.inModel.Sekce = "DTM";
            this.inModel.Size = new System.Drawing.Size(673, 22);
            this.inModel.TabIndex = 2;
            this.inModel.TextChanged += new System.EventHandler(this.allLeave);
            // 
            // outLS
            // 
            this.outLS.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.outLS.DefaultFill = true;
            this.outLS.FileType = new string[] {
        "asc"};
            this.outLS.IsDirectory = false;
            this.outLS.IsMandatory = false;
            this.outLS.IsOutput = true;
            this.outLS.Location = new System.Drawing.Point(12, 372);
            this.outLS.Name = "outLS";
            this.outLS.Sekce = "Morfometrie_LS";
            this.outLS.Size = new System.Drawing.Size(673, 22);
            this.outLS.TabIndex = 6;
            this.outLS.TextChanged += new System.EventHandler(this.allLeave);
            this.outLS.VisibleChanged += new System.EventHandler(visibleChanged);
            // 
            // labelLS
            // 
            this.labelLS.AutoSize = true;
            this.labelLS.Location = new System.Drawing.Point(16, 356);
            this.labelLS.Name = "labelLS";
            this.labelLS.Size = new System.Drawing.Size(70, 13);
            this.labelLS.TabIndex = 14;
            this.labelLS.Text = "LS Rusle 3D:";
            // 
            // labelM
            // 
            this.labelM.AutoSize = true;
            this.labelM.Location = new System.Drawing.Point(12, 496);
            this.labelM.Name = "labelM";
            this.labelM.Size = new System.Drawing.Size(15, 13);
            this.labelM.TabIndex = 18;
            this.labelM.Text = "m";
            // 
            // labelN
            // 
            this.labelN.AutoSize = true;
            this.labelN.Location = new System.Drawing.Point(94, 496);
            this.labelN.Name = "labelN";
            this.labelN.Size = new System.Drawing.Size(13, 13);
            this.labelN.TabIndex = 19;
            this.labelN.Text = "n";
            // 
            // mBox
            // 
            this.mBox.DecimalPlaces = 1;
            this.mBox.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.mBox.Location = new System.Drawing.Point(34, 494);
            this.mBox.Name = "mBox";
            this.mBox.Size = new System.Drawing.Size(54, 20);
            this.mBox.TabIndex = 7;
            this.mBox.Leave += new System.EventHandler(this.allLeave);
            // 
            // nBox
            // 
            this.nBox.DecimalPlaces = 1;
            this.nBox.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nBox.Location = new System.Drawing.Point(111, 493);
            this.nBox.Name = "nBox";
            this.nBox.Size = new System.Drawing.Size(54, 20);
            this.nBox.TabIndex = 8;
            this.nBox.Leave += new System.EventHandler(this.allLeave);
            // 
            // novaKapka
            // 
            this.novaKapka.AutoSize = true;
            this.novaKapka.Location = new System.Drawing.Point(8, 531);
            this.novaKapka.Name = "novaKapka";
            this.novaKapka.Size = new System.Drawing.Size(122, 17);
            this.novaKapka.TabIndex = 9;
            this.novaKapka.Text = "použít novou kapku";
            this.novaKapka.UseVisualStyleBackColor = true;
            this.novaKapka.Leave += new System.EventHandler(this.allLeave);
            // 
            // progressBar
            // 
            this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar.Location = new System.Drawing.Point(141, 641);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(415, 3);
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBar.TabIndex = 23;
            // 
            // progressText
            // 
            this.progressText.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.progressText.AutoSize = true;
            this.progressText.Location = new System.Drawing.Point(528, 619);
            this.progressText.Name = "progressText";
            this.progressText.Size = new System.Drawing.Size(0, 13);
            this.progressText.TabIndex = 24;
            // 
            // progressName
            // 
            this.progressName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.progressName.AutoSize = true;
            this.progressName.Location = new System.Drawing.Point(152, 617);
            this.progressName.Name = "progressName";
            this.progressName.Size = new System.Drawing.Size(0, 13);
            this.progressName.TabIndex = 25;
            // 
            // outGrid
            // 
            this.outGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.outGrid.DefaultFill = true;
            this.outGrid.FileType = new string[] {
        "asc",
        "pbd"};
            this.outGrid.IsDirectory = false;
            this.outGrid.IsMandatory = false;
            this.outGrid.IsOutput = true;
            this.outGrid.Location = new System.Drawing.Point(12, 228);
            this.outGrid.Name = "outGrid";
            this.outGrid.Sekce = "Morfometrie_grid";
            this.outGrid.Size = new System.Drawing.Size(673, 22);
            this.outGrid.TabIndex = 26;
            this.outGrid.TextChanged += new System.EventHandler(this.allLeave);
            // 
            // labelGrid
            // 
            this.labelGrid.AutoSize = true;
            this.labelGrid.Location = new System.Drawing.Point(16, 212);
            this.labelGrid.Name = "labelGrid";
            this.labelGrid.Size = new System.Drawing.Size(72, 13);
            this.labelGrid.TabIndex = 27;
            this.labelGrid.Text = "Výstupní grid:";
            // 
            // checkPocatek
            // 
            this.checkPocatek.AutoSize = true;
            this.checkPocatek.Location = new System.Drawing.Point(209, 70);
            this.checkPocatek.Name = "checkPocatek";
            this.checkPocatek.Size = new System.Drawing.Size(130, 17);
            this.checkPocatek.TabIndex = 28;
            this.checkPocatek.Text = "Zadat počáteční bod:";
            this.checkPocatek.UseVisualStyleBackColor = true;
            this.checkPocatek.CheckedChanged += new System.EventHandler(this.checkPocatek_CheckedChanged);
            this.checkPocatek.Leave += new System.EventHandler(this.allLeave);
            // 
            // minXBox
            // 
            this.minXBox.Enabled = false;
            this.minXBox.Location = new System.Drawing.Point(435, 65);
            this.minXBox.Name = "minXBox";
            this.minXBox.Size = new System.Drawing.Size(125, 20);
            this.minXBox.TabIndex = 29;
            this.minXBox.Leave += new System.EventHandler(this.allLeave);
            // 
            // maxXLab
            // 
            this.maxXLab.AutoSize = true;
            this.maxXLab.Enabled = false;
            this.maxXLab.Location = new System.Drawing.Point(360, 68);
            this.maxXLab.Name = "maxXLab";
            this.maxXLab.Size = new System.Drawing.Size(66, 13);
            this.maxXLab.TabIndex = 30;
            this.maxXLab.Text = "Min. X JTSK";
            // 
            // maxYLab
            // 
            this.maxYLab.AutoSize = true;
            this.maxYLab.Enabled = false;
            this.maxYLab.Location = new System.Drawing.Point(360, 93);
            this.maxYLab.Name = "maxYLab";
            this.maxYLab.Size = new System.Drawing.Size(66, 13);
            this.maxYLab.TabIndex = 32;
            this.maxYLab.Text = "Min. Y JTSK";
            // 
            // minYBox
            // 
            this.minYBox.Enabled = false;
            this.minYBox.Location = new System.Drawing.Point(435, 90);
            this.minYBox.Name = "minYBox";
            this.minYBox.Size = new System.Drawing.Size(125, 20);
            this.minYBox.TabIndex = 31;
            this.minYBox.Leave += new System.EventHandler(this.allLeave);
            // 
            // inBpej
            // 
            this.inBpej.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.inBpej.DefaultFill = true;
            this.inBpej.FileType = new string[] {
        "shp"};
            this.inBpej.IsDirectory = false;
            this.inBpej.IsMandatory = false;
            this.inBpej.IsOutput = false;
            this.inBpej.Location = new System.Drawing.Point(12, 154);
            this.inBpej.Name = "inBpej";
            this.inBpej.Sekce = "Morfometrie_bpej";
            this.inBpej.Size = new System.Drawing.Size(496, 22);
            this.inBpej.TabIndex = 33;
            this.inBpej.Leave += new System.EventHandler(this.bpej_Leave);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(16, 138);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(36, 13);
            this.label3.TabIndex = 34;
            this.label3.Text = "BPEJ:";
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(511, 138);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(49, 13);
            this.label4.TabIndex = 35;
            this.label4.Text = "Sloupec:";
            // 
            // inBpejCol
            // 
            this.inBpejCol.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.inBpejCol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.inBpejCol.FormattingEnabled = true;
            this.inBpejCol.Location = new System.Drawing.Point(514, 154);
            this.inBpejCol.Name = "inBpejCol";
            this.inBpejCol.Size = new System.Drawing.Size(171, 21);
            this.inBpejCol.TabIndex = 36;
            this.inBpejCol.Leave += new System.EventHandler(this.allLeave);
            // 
            // Form1
            // 
            this.AcceptButton = this.okBotton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.stornoButton;
            this.ClientSize = new System.Drawing.Size(697, 658);
            this.Controls.Add(this.inBpejCol);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.inBpej);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.maxYLab);
            this.Controls.Add(this.minYBox);
            this.Controls.Add(this.maxXLab);
            this.Controls.Add(this.minXBox);
            this.Controls.Add(this.checkPocatek);
            this.Controls.Add(this.outGrid);
            this.Controls.Add(this.labelGrid);
            this.Controls.Add(this.progressName);
            this.Controls.Add(this.progressText);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.novaKapka);
            this.Controls.Add(this.nBox);
            this.Controls.Add(this.mBox);
            this.Controls.Add(this.labelN);
            this.Controls.Add(this.labelM);
            this.Controls.Add(this.outLS);
            this.Controls.Add(this.labelLS);
            this.Controls.Add(this.labelA);
            this.Controls.Add(this.outA);
            this.Controls.Add(this.inText);
            this.Controls.Add(this.inRes);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.outSlp);
            this.Controls.Add(this.labelSklon);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.inModel);
            this.Controls.Add(this.okBotton);
            this.Controls.Add(this.stornoButton);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Form1";
            this.Text = "Morfometrie";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.inRes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
