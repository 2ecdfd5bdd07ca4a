/*
 * Shows a fixed About dialog for the Eroze module with the library version. The single OK button
 * is both the accept and the cancel button, so Enter and Esc both close it.
 */
namespace BriteLor
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;

    /// <summary>O programu: jméno modulu Eroze a verze knihovny.</summary>
    public class AboutEroze : Form
    {
        private IContainer components;
        private Label labelNazev;
        private Label labelVerze;
        private Button buttonOk;

        public AboutEroze()
        {
            this.InitializeComponent();
            // The version comes from the assembly that contains this form, not from the program
            // that shows it.
            this.labelVerze.Text = "Výpočet erozního smyvu a odtoku z povodí\nVerze: " + Assembly.GetExecutingAssembly().GetName().Version.ToString();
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
            this.labelNazev = new Label();
            this.labelVerze = new Label();
            this.buttonOk = new Button();
            base.SuspendLayout();
            this.labelNazev.AutoSize = true;
            this.labelNazev.Font = new Font(this.Font.FontFamily, 12f, FontStyle.Bold);
            this.labelNazev.Location = new Point(15, 15);
            this.labelNazev.Name = "labelNazev";
            this.labelNazev.Text = "Eroze";
            this.labelVerze.AutoSize = true;
            this.labelVerze.Location = new Point(15, 0x30);
            this.labelVerze.Name = "labelVerze";
            this.buttonOk.DialogResult = DialogResult.OK;
            this.buttonOk.Location = new Point(0x13a, 0x55);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new Size(0x4b, 0x17);
            this.buttonOk.Text = "Ok";
            this.buttonOk.UseVisualStyleBackColor = true;
            base.AcceptButton = this.buttonOk;
            base.CancelButton = this.buttonOk;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x194, 0x7a);
            base.Controls.Add(this.labelNazev);
            base.Controls.Add(this.labelVerze);
            base.Controls.Add(this.buttonOk);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "AboutEroze";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "O programu Eroze";
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
