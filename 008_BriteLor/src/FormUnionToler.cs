/*
 * Dialog for choosing the union tolerance. The proposed value appears in the first radio button's
 * label and is stored in toler at once; the user's value fills the text box, which is enabled only
 * while the second radio is checked. Ok replaces toler with the parsed custom value only when that
 * radio is chosen. Storno closes with Cancel.
 */
namespace BriteLor
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;

    /// <summary>
    /// Tolerance pro sjednocení: navržená (toler) nebo uživatelova (user_toler), kterou lze přepsat.
    /// </summary>
    public class FormUnionToler : Form
    {
        /// <summary>Zvolená tolerance; bez potvrzení Ok zůstává navržená.</summary>
        public double toler;
        private IContainer components;
        private RadioButton radioNavrzena;
        private RadioButton radioVlastni;
        private TextBox textVlastni;
        private Button buttonOk;
        private Button buttonStorno;

        public FormUnionToler(double toler, double user_toler)
        {
            this.InitializeComponent();
            this.toler = toler;
            this.radioNavrzena.Text = "Navržená tolerance: " + toler.ToString(CultureInfo.CurrentCulture);
            this.textVlastni.Text = user_toler.ToString(CultureInfo.CurrentCulture);
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            if (this.radioVlastni.Checked)
            {
                double value;
                // Commas become points and the text is parsed with the invariant culture, so "0,5"
                // and "0.5" both give 0.5 and the comma-formatted value from the constructor
                // parses back; "1,000.5" becomes "1.000.5" and fails.
                if (!double.TryParse(this.textVlastni.Text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                {
                    MessageBox.Show("Zadejte číslo.", "Tolerance", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    // Invalid input keeps the dialog open and leaves toler unchanged.
                    return;
                }
                this.toler = value;
            }
            base.DialogResult = DialogResult.OK;
            base.Close();
        }

        private void buttonStorno_Click(object sender, EventArgs e)
        {
            base.DialogResult = DialogResult.Cancel;
            base.Close();
        }

        private void radio_CheckedChanged(object sender, EventArgs e)
        {
            // Only radioNavrzena raises this event, but switching between the two radios always
            // changes its state, so the text box follows every switch.
            this.textVlastni.Enabled = this.radioVlastni.Checked;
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
            this.radioNavrzena = new RadioButton();
            this.radioVlastni = new RadioButton();
            this.textVlastni = new TextBox();
            this.buttonOk = new Button();
            this.buttonStorno = new Button();
            base.SuspendLayout();
            this.radioNavrzena.AutoSize = true;
            this.radioNavrzena.Checked = true;
            this.radioNavrzena.Location = new Point(15, 15);
            this.radioNavrzena.Name = "radioNavrzena";
            this.radioNavrzena.CheckedChanged += new EventHandler(this.radio_CheckedChanged);
            this.radioVlastni.AutoSize = true;
            this.radioVlastni.Location = new Point(15, 0x2a);
            this.radioVlastni.Name = "radioVlastni";
            this.radioVlastni.Text = "Vlastní tolerance:";
            this.textVlastni.Enabled = false;
            this.textVlastni.Location = new Point(0x82, 0x29);
            this.textVlastni.Name = "textVlastni";
            this.textVlastni.Size = new Size(100, 20);
            this.buttonOk.Location = new Point(0x5e, 0x55);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new Size(0x4b, 0x17);
            this.buttonOk.Text = "Ok";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            this.buttonStorno.DialogResult = DialogResult.Cancel;
            this.buttonStorno.Location = new Point(0xaf, 0x55);
            this.buttonStorno.Name = "buttonStorno";
            this.buttonStorno.Size = new Size(0x4b, 0x17);
            this.buttonStorno.Text = "Storno";
            this.buttonStorno.UseVisualStyleBackColor = true;
            this.buttonStorno.Click += new EventHandler(this.buttonStorno_Click);
            base.AcceptButton = this.buttonOk;
            base.CancelButton = this.buttonStorno;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x10a, 0x7a);
            base.Controls.Add(this.radioNavrzena);
            base.Controls.Add(this.radioVlastni);
            base.Controls.Add(this.textVlastni);
            base.Controls.Add(this.buttonOk);
            base.Controls.Add(this.buttonStorno);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "FormUnionToler";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Tolerance sjednocení";
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
