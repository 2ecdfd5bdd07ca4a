/*
 * Shows a window with a growing text log and a progress bar scaled to 0–100. The caller sets the
 * step total with SetMaxProgress before calling SetProgress with step counts.
 */
namespace BriteLor
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class FormLogger : Form
    {
        /// <summary>
        /// Must be nonzero before SetProgress runs, or the division throws.
        /// </summary>
        private int maxProgres;
        private IContainer components;
        private ProgressBar progress;
        private TextBox logger;

        public FormLogger()
        {
            this.InitializeComponent();
        }

        public void SetMaxProgress(int progressMax)
        {
            this.maxProgres = progressMax;
        }

        public void SetTitle(string title)
        {
            this.Text = title;
        }

        public void Log(string msg)
        {
            // Rebuilds the whole text on each call and puts a newline before every message,
            // including the first.
            this.logger.Text = this.logger.Text + Environment.NewLine + msg;
        }

        public void SetProgress(int i)
        {
            // For a maximum of 250 and step 50, the value is 5000 / 250 = 20. Results outside
            // 0–100 are clamped.
            this.progress.Value = Math.Max(0, Math.Min(100, i * 100 / this.maxProgres));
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
            this.progress = new ProgressBar();
            this.logger = new TextBox();
            base.SuspendLayout();
            this.progress.Location = new Point(12, 0x1d0);
            this.progress.Name = "progress";
            this.progress.Size = new Size(0x1a5, 0x17);
            this.progress.TabIndex = 0;
            this.logger.Location = new Point(12, 12);
            this.logger.Multiline = true;
            this.logger.Name = "logger";
            this.logger.Size = new Size(0x1a6, 0x1be);
            this.logger.TabIndex = 1;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x1be, 0x1f3);
            base.Controls.Add(this.logger);
            base.Controls.Add(this.progress);
            base.Name = "FormLogger";
            this.Text = "FormLogger";
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
