namespace WmsTree2
{
    partial class FormSettings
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSettings));
            this.OkButton = new System.Windows.Forms.Button();
            this.labelLOD = new System.Windows.Forms.Label();
            this.numericLOD = new System.Windows.Forms.NumericUpDown();
            this.labelCache = new System.Windows.Forms.Label();
            this.numericCache = new System.Windows.Forms.NumericUpDown();
            this.buttonDeleteCache = new System.Windows.Forms.Button();
            this.buttonDeleteIni = new System.Windows.Forms.Button();
            this.buttonDeleteCacheActive = new System.Windows.Forms.Button();
            this.buttonSaveCache = new System.Windows.Forms.Button();
            this.buttonPasteCache = new System.Windows.Forms.Button();
            this.buttonDownloadAll = new System.Windows.Forms.Button();
            this.buttonStorno = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numericLOD)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericCache)).BeginInit();
            this.SuspendLayout();
            // 
            // OkButton
            // 
            resources.ApplyResources(this.OkButton, "OkButton");
            this.OkButton.Name = "OkButton";
            this.OkButton.UseVisualStyleBackColor = true;
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // labelLOD
            // 
            resources.ApplyResources(this.labelLOD, "labelLOD");
            this.labelLOD.Name = "labelLOD";
            // 
            // numericLOD
            // 
            resources.ApplyResources(this.numericLOD, "numericLOD");
            this.numericLOD.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericLOD.Name = "numericLOD";
            this.numericLOD.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // labelCache
            // 
            resources.ApplyResources(this.labelCache, "labelCache");
            this.labelCache.Name = "labelCache";
            // 
            // numericCache
            // 
            this.numericCache.Increment = new decimal(new int[] { 1000, 0, 0, 0 });
            resources.ApplyResources(this.numericCache, "numericCache");
            this.numericCache.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0 });
            this.numericCache.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericCache.Name = "numericCache";
            this.numericCache.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // buttonDeleteCache
            // 
            resources.ApplyResources(this.buttonDeleteCache, "buttonDeleteCache");
            this.buttonDeleteCache.Name = "buttonDeleteCache";
            this.buttonDeleteCache.UseVisualStyleBackColor = true;
            this.buttonDeleteCache.Click += new System.EventHandler(this.buttonDeleteCache_Click);
            // 
            // buttonDeleteIni
            // 
            resources.ApplyResources(this.buttonDeleteIni, "buttonDeleteIni");
            this.buttonDeleteIni.Name = "buttonDeleteIni";
            this.buttonDeleteIni.UseVisualStyleBackColor = true;
            this.buttonDeleteIni.Click += new System.EventHandler(this.buttonDeleteIni_Click);
            // 
            // buttonDeleteCacheActive
            // 
            resources.ApplyResources(this.buttonDeleteCacheActive, "buttonDeleteCacheActive");
            this.buttonDeleteCacheActive.Name = "buttonDeleteCacheActive";
            this.buttonDeleteCacheActive.UseVisualStyleBackColor = true;
            this.buttonDeleteCacheActive.Click += new System.EventHandler(this.buttonDeleteCacheActive_Click);
            // 
            // buttonSaveCache
            // 
            resources.ApplyResources(this.buttonSaveCache, "buttonSaveCache");
            this.buttonSaveCache.Name = "buttonSaveCache";
            this.buttonSaveCache.UseVisualStyleBackColor = true;
            this.buttonSaveCache.Click += new System.EventHandler(this.buttonSaveCache_Click);
            // 
            // buttonPasteCache
            // 
            resources.ApplyResources(this.buttonPasteCache, "buttonPasteCache");
            this.buttonPasteCache.Name = "buttonPasteCache";
            this.buttonPasteCache.UseVisualStyleBackColor = true;
            this.buttonPasteCache.Click += new System.EventHandler(this.buttonPasteCache_Click);
            // 
            // buttonDownloadAll
            // 
            resources.ApplyResources(this.buttonDownloadAll, "buttonDownloadAll");
            this.buttonDownloadAll.Name = "buttonDownloadAll";
            this.buttonDownloadAll.UseVisualStyleBackColor = true;
            this.buttonDownloadAll.Click += new System.EventHandler(this.buttonDownloadAll_Click);
            // 
            // buttonStorno
            // 
            resources.ApplyResources(this.buttonStorno, "buttonStorno");
            this.buttonStorno.Name = "buttonStorno";
            this.buttonStorno.UseVisualStyleBackColor = true;
            this.buttonStorno.Click += new System.EventHandler(this.buttonStorno_Click);
            // 
            // FormSettings
            // 
            this.AcceptButton = this.OkButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonStorno);
            this.Controls.Add(this.buttonDownloadAll);
            this.Controls.Add(this.buttonPasteCache);
            this.Controls.Add(this.buttonSaveCache);
            this.Controls.Add(this.buttonDeleteCacheActive);
            this.Controls.Add(this.buttonDeleteIni);
            this.Controls.Add(this.buttonDeleteCache);
            this.Controls.Add(this.numericCache);
            this.Controls.Add(this.labelCache);
            this.Controls.Add(this.numericLOD);
            this.Controls.Add(this.labelLOD);
            this.Controls.Add(this.OkButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "FormSettings";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.numericLOD)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericCache)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button OkButton;
        private System.Windows.Forms.Label labelLOD;
        private System.Windows.Forms.NumericUpDown numericLOD;
        private System.Windows.Forms.Label labelCache;
        private System.Windows.Forms.NumericUpDown numericCache;
        private System.Windows.Forms.Button buttonDeleteCache;
        private System.Windows.Forms.Button buttonDeleteIni;
        private System.Windows.Forms.Button buttonDeleteCacheActive;
        private System.Windows.Forms.Button buttonSaveCache;
        private System.Windows.Forms.Button buttonPasteCache;
        private System.Windows.Forms.Button buttonDownloadAll;
        private System.Windows.Forms.Button buttonStorno;
    }
}
