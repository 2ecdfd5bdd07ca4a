namespace WmsTree2
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Button to exit the form by clicking OK. This sets the form result to OK.
        /// </summary>
        private System.Windows.Forms.Button OkButton;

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

        public System.Windows.Forms.ComboBox formatCombo;
        private System.Windows.Forms.ComboBox srsCombo;
        private System.Windows.Forms.CheckBox kreslit;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.TextBox adresa;
        public System.Windows.Forms.ComboBox comboServers;
        private System.Windows.Forms.Button editList;
        private TreeViewNaseSpace.TreeViewNase view2;
        private System.Windows.Forms.Button buttonBarva;
        private System.Windows.Forms.Button zadatButton;
        private System.Windows.Forms.Button settings;
        public System.Windows.Forms.CheckBox adjustExtrem;
        private System.Windows.Forms.RadioButton pozadi;
        private System.Windows.Forms.RadioButton pozadiInverse;
        private System.Windows.Forms.CheckBox meritkoFixed;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox meritkoBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button buttonStorno;


        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.OkButton = new System.Windows.Forms.Button();
            this.formatCombo = new System.Windows.Forms.ComboBox();
            this.srsCombo = new System.Windows.Forms.ComboBox();
            this.kreslit = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.adresa = new System.Windows.Forms.TextBox();
            this.comboServers = new System.Windows.Forms.ComboBox();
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
            this.view2 = new TreeViewNaseSpace.TreeViewNase();
            this.buttonStorno = new System.Windows.Forms.Button();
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
            this.srsCombo.TextChanged += new System.EventHandler(this.srsCombo_Changed);
            this.srsCombo.VisibleChanged += new System.EventHandler(this.srsCombo_Changed);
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
            // comboServers
            // 
            resources.ApplyResources(this.comboServers, "comboServers");
            this.comboServers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboServers.FormattingEnabled = true;
            this.comboServers.Name = "comboServers";
            this.comboServers.SelectedIndexChanged += new System.EventHandler(this.comboServers_SelectedIndexChanged);
            this.comboServers.Click += new System.EventHandler(this.CancelDownload_Click);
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
            // view2
            // 
            resources.ApplyResources(this.view2, "view2");
            this.view2.HideSelection = false;
            this.view2.Name = "view2";
            // 
            // buttonStorno
            // 
            resources.ApplyResources(this.buttonStorno, "buttonStorno");
            this.buttonStorno.Name = "buttonStorno";
            this.buttonStorno.UseVisualStyleBackColor = true;
            this.buttonStorno.Click += new System.EventHandler(this.buttonStorno_Click);
            // 
            // Form1
            // 
            this.AcceptButton = this.OkButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonStorno);
            this.Controls.Add(this.view2);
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
            this.Controls.Add(this.comboServers);
            this.Controls.Add(this.kreslit);
            this.Controls.Add(this.srsCombo);
            this.Controls.Add(this.formatCombo);
            this.Controls.Add(this.OkButton);
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form1";
            this.TopMost = true;
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.Form1_HelpButtonClicked);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Shown += new System.EventHandler(this.Form1_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
