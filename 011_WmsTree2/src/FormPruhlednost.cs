/*
 * Dialog for per-server transparency settings: an alpha level from 0 to 100, and a colour filter
 * given as a sample colour plus a tolerance. The constructor reads the server name from
 * Settings/PendingServer in client.ini and loads its values from the section
 * SRV\<server>\Pruhlednost; button1 writes the same keys back. minSample and maxSample show the
 * colour range that the tolerance spans around sample. The alpha text box and trackbar mirror each
 * other through their change handlers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CyraDex.Lib;
using BriteLor;
using BriteLor.CodeProject.Dialog;

namespace WmsTree2
{
    public partial class FormPruhlednost : Form
    {
        public String clientFile = DmtPath.GetLocalDmtPath("client.ini");
        public Color color;
        public String servername;
        public String sekce;

        public FormPruhlednost()
        {
            try
            {
                InitializeComponent();
                servername = Ini.ReadFromIni(clientFile, "Settings", "PendingServer", "", false);
                sekce = "SRV\\" + servername + "\\Pruhlednost";
                // These handlers are called directly so that the alpha text and the enabled state
                // of the filter controls match the designer defaults before the stored values are
                // applied.
                alfaTrack_ValueChanged(null, null);
                filterCheck_CheckedChanged(null, null);
                alfaCheck.Checked = Ini.ReadFromIniBool(clientFile, sekce, "alfaChecked", false, false);
                // If a stored alpha is outside 0..100, or a stored tolerance is above 255, the
                // setter throws and control drops to the catch below, so the values after it are
                // not loaded.
                alfaTrack.Value = Ini.ReadFromIniInt(clientFile, sekce, "alfaValue", 0, true);
                filterCheck.Checked = Ini.ReadFromIniBool(clientFile, sekce, "filterChecked", false, false);

                // In C#'s default unchecked context the casts keep only the low 8 bits, so a
                // stored 300 would become 44.
                Byte r = (Byte)Ini.ReadFromIniInt(clientFile, sekce, "filterColorR", (int)255, true);
                Byte g = (Byte)Ini.ReadFromIniInt(clientFile, sekce, "filterColorG", (int)255, true);
                Byte b = (Byte)Ini.ReadFromIniInt(clientFile, sekce, "filterColorB", (int)255, true);
                toler.Value = Ini.ReadFromIniInt(clientFile, sekce, "filterToler", (int)10, true);

                color = Color.FromArgb(r, g, b);
                // Setting BackColor fires button2_BackColorChanged, which recomputes minSample and
                // maxSample for the loaded colour and tolerance.
                sample.BackColor = color;
                CheckForeColor();
            }
            catch (System.Exception ex)
            {
                ErrBox.Show(ex.Message + ex.StackTrace);
            }
        }

        private void button2_Click_1(object sender, EventArgs e)
        {
            ColorDialog d = new ColorDialog();
            d.FullOpen = true;
            // Custom colours are kept under Settings/Colors rather than in the server section, as
            // comma-separated integers.
            String customColors = Ini.ReadFromIni(clientFile, "Settings", "Colors", "", false);
            String[] customStr = customColors.Split(new Char[] { ',' });
            d.CustomColors = customStr.ToInt();
            d.Color = sample.BackColor;

            if (DlgBox.ShowDialog(d) == DialogResult.OK)
            {
                // Each value is followed by a comma, so the colours 255 and 0 give "255,0,", and
                // the split on the next read yields a trailing empty piece.
                String custom = "";
                foreach (var c in d.CustomColors)
                {
                    custom += c.ToString();
                    custom += ",";
                }
                Ini.WriteToIni(clientFile, "Settings", "Colors", custom);
                sample.BackColor = d.Color;
            }
            CheckForeColor();
        }

        private void CheckForeColor(ref Button smp)
        {
            // pokud je to tmavé, tak dej písmo barvu světlou
            // pokud je to světlé, tak dej písmo barvu tmavou
            Double val;

            // The channel sum runs from 0 to 765, and 382 is about its midpoint. (100,100,100)
            // sums to 300 and gets white text; (200,200,0) sums to 400 and gets black.
            val = smp.BackColor.R + smp.BackColor.G + smp.BackColor.B;
            if (val < 382)
                smp.ForeColor = Color.White;
            else
                smp.ForeColor = Color.Black;
        }

        private void CheckForeColor()
        {
            CheckForeColor(ref sample);
            CheckForeColor(ref minSample);
            CheckForeColor(ref maxSample);
        }

        /// <summary>
        /// This handler is also wired to toler.ValueChanged, so both a new sample colour and a new
        /// tolerance refresh the range.
        /// </summary>
        private void button2_BackColorChanged(object sender, EventArgs e)
        {
            int r, g, b;
            r = sample.BackColor.R;
            g = sample.BackColor.G;
            b = sample.BackColor.B;
            int t = (Int32)toler.Value;

            // Each channel moves by the tolerance and is clamped to 0..255. For example, sample
            // (250,5,128) with t=10 gives min (240,0,118) and max (255,15,138).
            r = ((sample.BackColor.R - t >= 0) ? (sample.BackColor.R - t) : 0);
            g = ((sample.BackColor.G - t >= 0) ? (sample.BackColor.G - t) : 0);
            b = ((sample.BackColor.B - t >= 0) ? (sample.BackColor.B - t) : 0);
            minSample.BackColor = Color.FromArgb(r, g, b);

            r = ((sample.BackColor.R + t <= 255) ? (sample.BackColor.R + t) : 255);
            g = ((sample.BackColor.G + t <= 255) ? (sample.BackColor.G + t) : 255);
            b = ((sample.BackColor.B + t <= 255) ? (sample.BackColor.B + t) : 255);
            maxSample.BackColor = Color.FromArgb(r, g, b);

            CheckForeColor();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // These keys match those read in the constructor; nothing is stored unless this button
            // is pressed.
            Ini.WriteToIniBool(clientFile, sekce, "alfaChecked", alfaCheck.Checked);
            Ini.WriteToIniInt(clientFile, sekce, "alfaValue", alfaTrack.Value);

            Ini.WriteToIniBool(clientFile, sekce, "filterChecked", filterCheck.Checked);
            Ini.WriteToIniInt(clientFile, sekce, "filterColorR", (Int32)sample.BackColor.R);
            Ini.WriteToIniInt(clientFile, sekce, "filterColorG", (Int32)sample.BackColor.G);
            Ini.WriteToIniInt(clientFile, sekce, "filterColorB", (Int32)sample.BackColor.B);
            Ini.WriteToIniInt(clientFile, sekce, "filterToler", (Int32)toler.Value);


            Close();
        }

        private void buttonStorno_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void alfaTrack_ValueChanged(object sender, EventArgs e)
        {
            alfaText.Text = alfaTrack.Value.ToString();
        }

        private void alfaText_TextChanged(object sender, EventArgs e)
        {
            // Input outside 0..100 forces the trackbar to 0; if that changes its value,
            // alfaTrack_ValueChanged writes "0" back into the box.
            Int32 i = alfaText.Text.ToInt();

            if (i >= 0 && i <= 100)
                alfaTrack.Value = i;
            else
                alfaTrack.Value = 0;
        }

        private void alfaCheck_CheckedChanged(object sender, EventArgs e)
        {
            alfaTrack.Enabled = alfaCheck.Checked;
            alfaText.Enabled = alfaCheck.Checked;
        }

        private void filterCheck_CheckedChanged(object sender, EventArgs e)
        {
            sample.Enabled = filterCheck.Checked;
            toler.Enabled = filterCheck.Checked;
            minSample.Enabled = filterCheck.Checked;
            maxSample.Enabled = filterCheck.Checked;
            label2.Enabled = filterCheck.Checked;
        }
        /// <summary>
        /// Closes the dialog without writing anything to client.ini.
        /// </summary>
        private void buttonStorno_Click_1(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
