/*
 * Edits the transparency settings of the server named by Settings/PendingServer in client.ini,
 * stored in the section "SRV\<server>\Pruhlednost". These settings are an alpha value from 0 to
 * 100, kept in sync between a track bar and a text box, and a colour filter. The filter is a
 * sample colour plus a tolerance, and the tolerance is shown as darker and lighter swatches. The
 * constructor loads the stored values into the controls. Changing the sample colour or the
 * tolerance recomputes both swatches and their text colours. The save button writes every value
 * back and closes; the cancel button closes without writing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using BriteLor.CodeProject.Dialog;
using CyraDex.Lib;
using BriteLor;

namespace WmsTree2
{
    public class Form3 : Form
    {
        private IContainer components;

        private Button sample;
        private NumericUpDown toler;
        private Label label2;
        private Button minSample;
        private Button maxSample;
        private Button button1;
        private CheckBox alfaCheck;
        private TrackBar alfaTrack;
        private Label label3;
        private TextBox alfaText;
        private CheckBox filterCheck;
        private Button buttonStorno;

        /// <summary>
        /// Holds the colour loaded at construction. Saving writes sample.BackColor, not this field,
        /// so a newly picked colour is not reflected here.
        /// </summary>
        public Color color;
        public string servername;
        public string clientFile = DmtPath.GetLocalDmtPath("client.ini");
        public string sekce;
        private byte transpToler;

        public byte TranspToler
        {
            get { return transpToler; }
        }

        public Form3()
        {
            try
            {
                InitializeComponent();
                servername = Ini.ReadFromIni(clientFile, "Settings", "PendingServer", "", false);
                sekce = "SRV\\" + servername + "\\Pruhlednost";
                // These handlers are called directly so the text box and the filter controls'
                // enabled state match the designer defaults. The assignments below raise the
                // handlers again whenever a loaded value differs.
                alfaTrack_ValueChanged(null, null);
                filterCheck_CheckedChanged(null, null);
                alfaCheck.Checked = Ini.ReadFromIniBool(clientFile,sekce,"alfaChecked",false);
                // TrackBar throws if the stored value is outside 0–100. The catch below then shows
                // the error, and the remaining settings are not loaded.
                alfaTrack.Value = Ini.ReadFromIniInt(clientFile,sekce,"alfaValue",0);
                filterCheck.Checked = Ini.ReadFromIniBool(clientFile,sekce,"filterChecked",false);
                // In an unchecked context the byte cast keeps only the low 8 bits, so a stored 256
                // becomes 0.
                byte r = (byte)Ini.ReadFromIniInt(clientFile, sekce, "filterColorR", 255);
                byte g = (byte)Ini.ReadFromIniInt(clientFile, sekce, "filterColorG", 255);
                byte b = (byte)Ini.ReadFromIniInt(clientFile, sekce, "filterColorB", 255);
                // NumericUpDown throws if the stored tolerance is outside its 0–255 range.
                toler.Value = Ini.ReadFromIniInt(clientFile, sekce, "filterToler", 10);
                this.color = Color.FromArgb(r, g, b);
                // Assigning BackColor raises BackColorChanged, which fills in the min and max
                // swatches.
                sample.BackColor = color;
                this.CheckForeColor();
            }
            catch (Exception ex)
            {
                ErrBox.Show(ex.Message + ex.StackTrace);
            }
        }

 

        /// <summary>
        /// Loads the dialog's custom colours from the comma-separated Settings/Colors entry. On OK,
        /// it saves them back with a trailing comma after each value and applies the chosen colour
        /// to the sample.
        /// </summary>
        private void button2_Click_1(object sender, EventArgs e)
        {
            ColorDialog cdlg = new ColorDialog();
            cdlg.FullOpen = true;
            string custColors = Ini.ReadFromIni(clientFile, "Settings", "Colors", "");
            string[] sCusmColors = custColors.Split(new char[] { ',' });
            int[] iCusmColors = sCusmColors.ToInt();
            cdlg.CustomColors = iCusmColors;
            cdlg.Color = this.sample.BackColor;
            if (DlgBox.ShowDialog(cdlg) == DialogResult.OK)
            {
                string sout = "";
                foreach (int colInt in cdlg.CustomColors)
                {
                    sout += colInt.ToString();
                    sout += ",";
                }
                Ini.WriteToIni(clientFile, "Settings", "Colors", sout);
                this.sample.BackColor = cdlg.Color;
            }
            this.CheckForeColor();

        }

        /// <summary>
        /// Chooses a readable text colour from the sum of R, G and B, which ranges from 0 to 765.
        /// For example, (100,100,100) sums to 300 and gets white text, while (200,200,0) sums to
        /// 400 and gets black text.
        /// </summary>
        private static void CheckForeColor(ref Button smp)
        {
            double darkest = smp.BackColor.R + smp.BackColor.G + smp.BackColor.B;
            if (darkest < 382)
            {
                smp.ForeColor = Color.White;
            }
            else
            {
                smp.ForeColor = Color.Black;
            }
        }

        private void CheckForeColor()
        {
            CheckForeColor(ref sample);
            CheckForeColor(ref minSample);
            CheckForeColor(ref maxSample);
        }

        /// <summary>
        /// Shared by the sample's BackColorChanged and the tolerance's ValueChanged. Each channel
        /// is moved by the tolerance and clamped to 0–255. Example: R=250 with tol 10 gives min 240
        /// and max 255; R=5 gives min 0.
        /// </summary>
        private void button2_BackColorChanged(object sender, EventArgs e)
        {
            int r, g, b; 
            int mr = sample.BackColor.R;
            int mg = sample.BackColor.G;
            int mb = sample.BackColor.B;
            int tol=(int)toler.Value;
            r = (sample.BackColor.R - tol < 0 ? 0 : sample.BackColor.R - tol);
            g = (sample.BackColor.G - tol < 0 ? 0 : sample.BackColor.G - tol);
            b = (sample.BackColor.B - tol < 0 ? 0 : sample.BackColor.B - tol);
            minSample.BackColor = Color.FromArgb(r, g, b);
            r = (sample.BackColor.R + tol > 255 ? 255 : sample.BackColor.R + tol);
            g = (sample.BackColor.G + tol > 255 ? 255 : sample.BackColor.G + tol);
            b = (sample.BackColor.B + tol > 255 ? 255 : sample.BackColor.B + tol);
            maxSample.BackColor = Color.FromArgb(r, g, b);
            CheckForeColor();
        }

        /// <summary>
        /// Saves all seven values to the server's section and then closes without setting
        /// DialogResult.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            Ini.WriteToIniBool(clientFile, sekce, "alfaChecked", alfaCheck.Checked);
            Ini.WriteToIniInt(clientFile, sekce, "alfaValue", alfaTrack.Value);
            Ini.WriteToIniBool(clientFile, sekce, "filterChecked", filterCheck.Checked);
            Ini.WriteToIniInt(clientFile, sekce, "filterColorR", sample.BackColor.R);
            Ini.WriteToIniInt(clientFile, sekce, "filterColorG", sample.BackColor.G);
            Ini.WriteToIniInt(clientFile, sekce, "filterColorB", sample.BackColor.B);
            Ini.WriteToIniInt(clientFile, sekce, "filterToler", (int)toler.Value);
            this.Close();
        }
 

        private void buttonStorno_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void alfaTrack_ValueChanged(object sender, EventArgs e)
        {
            alfaText.Text = alfaTrack.Value.ToString();
        }

        private void alfaText_TextChanged(object sender, EventArgs e)
        {
            
            // A value outside 0–100 resets the track to 0, and the track's ValueChanged handler
            // rewrites the text as "0". If the track is already at 0, no ValueChanged event fires
            // and the text stays as typed. In-range values do not loop, because setting the same
            // value raises no event.
            int value = alfaText.Text.ToInt();
            if (value >= 0 && value <= 100)
            {
                alfaTrack.Value = (int)value;
            }
            else
            {
                alfaTrack.Value = 0;
            }
        }

        private void alfaCheck_CheckedChanged(object sender, EventArgs e)
        {
            alfaTrack.Enabled = alfaCheck.Checked;
            alfaText.Enabled = alfaCheck.Checked;
        }

        /// <summary>
        /// All filter controls follow the checkbox, so the colour and tolerance can only be edited
        /// while filtering is on.
        /// </summary>
        private void filterCheck_CheckedChanged(object sender, EventArgs e)
        {
            sample.Enabled = filterCheck.Checked;
            toler.Enabled = filterCheck.Checked;
            minSample.Enabled = filterCheck.Checked;
            maxSample.Enabled = filterCheck.Checked;
            label2.Enabled = filterCheck.Checked;
        }

        /// <summary>
        /// This is the cancel button's wired handler. It closes without writing anything to the INI
        /// file.
        /// </summary>
        private void buttonStorno_Click_1(object sender, EventArgs e)
        {
            this.Close();
        }

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form3));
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
            // Form3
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
            this.Name = "Form3";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.toler)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.alfaTrack)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
