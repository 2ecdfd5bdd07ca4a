namespace WmsTree2
{
    partial class FormPruhlednost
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPruhlednost));
            this.sample = new System.Windows.Forms.Button();
            this.toler = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.minSample = new System.Windows.Forms.Button();
            this.maxSample = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.alfaCheck = new System.Windows.Forms.CheckBox();
            this.alfaTrack = new System.Windows.Forms.TrackBar();
            this.label3 = new System.Windows.Forms.Label();
            this.alfaText = new System.Windows.Forms.TextBox();
            this.filterCheck = new System.Windows.Forms.CheckBox();
            this.buttonStorno = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.toler)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.alfaTrack)).BeginInit();
            this.SuspendLayout();
            // 
            // sample
            // 
            resources.ApplyResources(this.sample, "sample");
            this.sample.Name = "sample";
            this.sample.UseVisualStyleBackColor = true;
            this.sample.BackColorChanged += new System.EventHandler(this.button2_BackColorChanged);
            this.sample.Click += new System.EventHandler(this.button2_Click_1);
            // 
            // toler
            // 
            resources.ApplyResources(this.toler, "toler");
            this.toler.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.toler.Name = "toler";
            this.toler.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.toler.ValueChanged += new System.EventHandler(this.button2_BackColorChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // minSample
            // 
            resources.ApplyResources(this.minSample, "minSample");
            this.minSample.Name = "minSample";
            this.minSample.UseVisualStyleBackColor = true;
            // 
            // maxSample
            // 
            resources.ApplyResources(this.maxSample, "maxSample");
            this.maxSample.Name = "maxSample";
            this.maxSample.UseVisualStyleBackColor = true;
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // alfaCheck
            // 
            resources.ApplyResources(this.alfaCheck, "alfaCheck");
            this.alfaCheck.Checked = true;
            this.alfaCheck.CheckState = System.Windows.Forms.CheckState.Checked;
            this.alfaCheck.Name = "alfaCheck";
            this.alfaCheck.UseVisualStyleBackColor = true;
            this.alfaCheck.CheckedChanged += new System.EventHandler(this.alfaCheck_CheckedChanged);
            // 
            // alfaTrack
            // 
            resources.ApplyResources(this.alfaTrack, "alfaTrack");
            this.alfaTrack.Maximum = 100;
            this.alfaTrack.Name = "alfaTrack";
            this.alfaTrack.TickFrequency = 10;
            this.alfaTrack.ValueChanged += new System.EventHandler(this.alfaTrack_ValueChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // alfaText
            // 
            resources.ApplyResources(this.alfaText, "alfaText");
            this.alfaText.Name = "alfaText";
            this.alfaText.TextChanged += new System.EventHandler(this.alfaText_TextChanged);
            // 
            // filterCheck
            // 
            resources.ApplyResources(this.filterCheck, "filterCheck");
            this.filterCheck.Name = "filterCheck";
            this.filterCheck.UseVisualStyleBackColor = true;
            this.filterCheck.CheckedChanged += new System.EventHandler(this.filterCheck_CheckedChanged);
            // 
            // buttonStorno
            // 
            resources.ApplyResources(this.buttonStorno, "buttonStorno");
            this.buttonStorno.Name = "buttonStorno";
            this.buttonStorno.UseVisualStyleBackColor = true;
            this.buttonStorno.Click += new System.EventHandler(this.buttonStorno_Click_1);
            // 
            // FormPruhlednost
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonStorno);
            this.Controls.Add(this.filterCheck);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.alfaText);
            this.Controls.Add(this.alfaTrack);
            this.Controls.Add(this.alfaCheck);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.maxSample);
            this.Controls.Add(this.minSample);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.toler);
            this.Controls.Add(this.sample);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "FormPruhlednost";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.toler)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.alfaTrack)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button sample;
        private System.Windows.Forms.NumericUpDown toler;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button minSample;
        private System.Windows.Forms.Button maxSample;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.CheckBox alfaCheck;
        private System.Windows.Forms.TrackBar alfaTrack;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox alfaText;
        private System.Windows.Forms.CheckBox filterCheck;
        private System.Windows.Forms.Button buttonStorno;
    }
}
