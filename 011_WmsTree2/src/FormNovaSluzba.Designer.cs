namespace WmsTree2
{
    partial class FormNovaSluzba
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormNovaSluzba));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.newName = new System.Windows.Forms.TextBox();
            this.newURL = new System.Windows.Forms.TextBox();
            this.typGroup = new System.Windows.Forms.GroupBox();
            this.radioWMTS = new System.Windows.Forms.RadioButton();
            this.radioWMS = new System.Windows.Forms.RadioButton();
            this.okButton = new System.Windows.Forms.Button();
            this.buttonStorno = new System.Windows.Forms.Button();
            this.credentialsButton = new System.Windows.Forms.Button();
            this.typGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // newName
            // 
            resources.ApplyResources(this.newName, "newName");
            this.newName.Name = "newName";
            // 
            // newURL
            // 
            resources.ApplyResources(this.newURL, "newURL");
            this.newURL.Name = "newURL";
            // 
            // typGroup
            // 
            this.typGroup.Controls.Add(this.radioWMTS);
            this.typGroup.Controls.Add(this.radioWMS);
            this.typGroup.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            resources.ApplyResources(this.typGroup, "typGroup");
            this.typGroup.Name = "typGroup";
            this.typGroup.TabStop = false;
            // 
            // radioWMTS
            // 
            resources.ApplyResources(this.radioWMTS, "radioWMTS");
            this.radioWMTS.Name = "radioWMTS";
            this.radioWMTS.TabStop = true;
            this.radioWMTS.UseVisualStyleBackColor = true;
            // 
            // radioWMS
            // 
            resources.ApplyResources(this.radioWMS, "radioWMS");
            this.radioWMS.Name = "radioWMS";
            this.radioWMS.TabStop = true;
            this.radioWMS.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // buttonStorno
            // 
            resources.ApplyResources(this.buttonStorno, "buttonStorno");
            this.buttonStorno.Name = "buttonStorno";
            this.buttonStorno.UseVisualStyleBackColor = true;
            this.buttonStorno.Click += new System.EventHandler(this.buttonStorno_Click);
            // 
            // credentialsButton
            // 
            resources.ApplyResources(this.credentialsButton, "credentialsButton");
            this.credentialsButton.Name = "credentialsButton";
            this.credentialsButton.UseVisualStyleBackColor = true;
            this.credentialsButton.Click += new System.EventHandler(this.credentialsButton_Click);
            // 
            // FormNovaSluzba
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.credentialsButton);
            this.Controls.Add(this.buttonStorno);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.typGroup);
            this.Controls.Add(this.newURL);
            this.Controls.Add(this.newName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "FormNovaSluzba";
            this.TopMost = true;
            this.typGroup.ResumeLayout(false);
            this.typGroup.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox newName;
        private System.Windows.Forms.TextBox newURL;
        private System.Windows.Forms.GroupBox typGroup;
        private System.Windows.Forms.RadioButton radioWMTS;
        private System.Windows.Forms.RadioButton radioWMS;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button buttonStorno;
        private System.Windows.Forms.Button credentialsButton;
    }
}
