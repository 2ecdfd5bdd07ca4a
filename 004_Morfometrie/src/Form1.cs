/*
 * Collects a terrain model, output rasters and erosion parameters, and keeps them in retString as
 * " key=value" pairs that allLeave rebuilds whenever a field is left or a path changes. On Ok,
 * each FileIn is checked in turn, the last choices are saved to the ini file, and Program.Run
 * receives the split string on a BackgroundWorker. Progress from EventsClass.ProgressChanged is
 * passed through ReportProgress to the bar and labels. The constructor restores the window
 * position and last choices from the same ini file, and closing the form saves the position. FlagM
 * and FlagNo change the visible controls and the height.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.ComponentModel;
using System.IO;
using System.Data.Odbc;
using System.Data;
using BriteLor.CodeProject.Dialog;
using CyraDex.Lib;

namespace Morfometrie
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Holds the pairs built by allLeave. Each pair starts with a space, so a non-empty string
        /// also starts with one.
        /// </summary>
        public string retString = "";
        /// <summary>
        /// The DialogPosition and LastChoice sections are both stored in this one file.
        /// </summary>
        private string iniFile = CyraDex.Lib.DmtPath.GetLocalDmtPath("morfometrie.ini");
        
        public Form1()
        {
            InitializeComponent();
            
            //dialog position
            System.Windows.Forms.Screen scr = System.Windows.Forms.Screen.PrimaryScreen;
            Rectangle rect = scr.WorkingArea;
            // Defaults when keys are missing: left/top of the working area, the current form
            // height, and a third of the working-area width (a 1920-wide area starting at 0 gives
            // Right 640).
            int ini_left = Ini.ReadFromIniInt(iniFile, "DialogPosition", "Left", rect.Left, false);
            int ini_top = Ini.ReadFromIniInt(iniFile, "DialogPosition", "Top", rect.Top, false);
            int ini_bottom = Ini.ReadFromIniInt(iniFile, "DialogPosition", "Bottom", ini_top + Size.Height, false);
            int ini_right = Ini.ReadFromIniInt(iniFile, "DialogPosition", "Right", ini_left + rect.Width / 3, false);
            StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            Location = new Point(ini_left, ini_top);
            // Right and Bottom are stored as corners, so subtracting Left and Top gives back the
            // width and height.
            Size = new Size(ini_right - ini_left, ini_bottom - ini_top);
                   
            //bpej columns
            InitBpejColumns(inBpej.ComText());

            //fill from ini
            FillFromIni();
        }

        /// <summary>
        /// Hides the slope, area and LS outputs together with the m, n and new-drop controls, then
        /// shrinks the height to 300.
        /// </summary>
        public void FlagM()
        {
            mBox.Visible = false;
            nBox.Visible = false;
            labelM.Visible = false;
            labelN.Visible = false;
            novaKapka.Visible = false;
            outA.Visible = false;
            outLS.Visible = false;
            outSlp.Visible = false;
            labelA.Visible = false;
            labelLS.Visible = false;
            labelSklon.Visible = false;
            Size = new Size(Size.Width, 300);
        }

        /// <summary>
        /// Only sets the height; visibility is left unchanged.
        /// </summary>
        public void FlagNo()
        {
            Size = new Size(Size.Width, 512);
        }

        private void storno_Click(object sender, EventArgs e)
        {

            // Closing raises FormClosing, which saves the window position.
            Close();
        }

        private void okBotton_Click(object sender, EventArgs e)
        {
            try
            {
                // The watch is stopped in RunWorkerCompleted, so the shown time includes
                // validation, ini writing and the run.
                Stopwatch time = new Stopwatch();
                time.Start();
                // Values set from the ini or typed before Enter raise no Leave, so the line is rebuilt here.
                allLeave(null, EventArgs.Empty);

                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                // The first FileIn whose Proceed returns false stops everything before the ini is
                // written or the run starts.
                if (!inModel.Proceed()) { this.Cursor = System.Windows.Forms.Cursors.Default; return; }
                if (!outGrid.Proceed()) { this.Cursor = System.Windows.Forms.Cursors.Default; return; }
                if (!outSlp.Proceed()) { this.Cursor = System.Windows.Forms.Cursors.Default; return; }
                if (!outA.Proceed()) { this.Cursor = System.Windows.Forms.Cursors.Default; return; }
                if (!outLS.Proceed()) { this.Cursor = System.Windows.Forms.Cursors.Default; return; }
                if (!inBpej.Proceed()) { this.Cursor = System.Windows.Forms.Cursors.Default; return; }
                // A shapefile given without a chosen column warns the user and opens the drop-down
                // instead of running.
                if (!string.IsNullOrEmpty(inBpej.ComText()) && inBpejCol.SelectedIndex == -1)
                {
                    this.Cursor = System.Windows.Forms.Cursors.Default;
                    System.Windows.Forms.MessageBox.Show("Vyberte sloupec.", "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    inBpejCol.DroppedDown = true;
                    return;
                }

                //ini write
                IniWriteLastChoice();

                // Captured by the lambdas: DoWork counts a failure here and RunWorkerCompleted
                // reads it to decide whether to show the done message.
                int err = 0;
                BackgroundWorker bg = new BackgroundWorker();
                bg.WorkerReportsProgress = true;
                bg.ProgressChanged += new ProgressChangedEventHandler(
                    delegate(object ss, ProgressChangedEventArgs ee)
                    {
                        try
                        {
                            // BackgroundWorker raises this on the UI thread. A percentage outside
                            // the bar's range, or a null UserState, throws and is caught below.
                            progressText.Text = ee.ProgressPercentage + "%";
                            progressName.Text = ee.UserState.ToString();
                            progressBar.Value = ee.ProgressPercentage;
                        }
                        catch (Exception ex)
                        {
                            System.Windows.Forms.MessageBox.Show(ex.Message + "\n\n" + ex.StackTrace);
                        }
                    });
                bg.DoWork += new DoWorkEventHandler(
                    (object sBg, DoWorkEventArgs eBg) =>     
                    {
                        try
                        {
                            // Forwards each progress report from Program.Run to ReportProgress,
                            // which carries it to the UI thread.
                            EventsClass.ProgressChanged += delegate(object o, ProgressEventArgs ee)
                            {
                                bg.ReportProgress(ee.percentage, ee.actionName);
                            };
                            // Splits only at the space that starts a " key=value" pair, so a path with
                            // a space stays whole; the empty first part has no '=' and Run skips it.
                            string[] retParam = System.Text.RegularExpressions.Regex.Split(this.retString, @" (?=\w+=)");
                            Program.Run(retParam);
                        }
                        catch (Exception ex)
                        {
                            System.Windows.Forms.MessageBox.Show(ex.Message + "\n\n" + ex.StackTrace);
                            // The form still closes after a failure, but without the done message.
                            err++;
                        }
                    }
                    );
                bg.RunWorkerCompleted += new RunWorkerCompletedEventHandler(
                    (object sBg, RunWorkerCompletedEventArgs eBg) =>
                    {
                        this.Cursor = System.Windows.Forms.Cursors.Default;
                        time.Stop();
                        if (err == 0)
                        {
                            MsgBox.Show("Hotovo.\n\nv čase: " + time.Elapsed.ToString(), System.Windows.Forms.Application.CompanyName,
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                        }
                        this.Close();
                    }
                    );
                // Returns at once, so the outer catch covers only setup and validation; errors in
                // Program.Run are caught inside DoWork.
                bg.RunWorkerAsync();

            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("Vyskytla se chyba.", System.Windows.Forms.Application.CompanyName,
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        private void allLeave(object sender, EventArgs e)
        {
            // Rebuilt from scratch each time, so cleared fields drop out of the line.
            retString = "";

            string s = inModel.ComText();
            if (s.Length > 0) retString += " inModel=" + s;

            decimal res = inRes.Value;
            // res always yields text, so inRes is always present. After FillFromIni switches the
            // culture to en-US it prints as "2.5", not "2,5".
            s = res.ToString();
            if (s.Length > 0) retString += " inRes=" + s;

            s = outGrid.ComText();
            if (s.Length > 0) retString += " outGrid=" + s;
            s = outSlp.ComText();
            if (s.Length > 0) retString += " outSlp=" + s;
            s = outA.ComText();
            if (s.Length > 0) retString += " outA=" + s;

            s = inBpej.ComText();
            if (s.Length > 0) retString += " inBpejShp=" + s;
            // The column is passed by name here, while the ini stores its index.
            s = inBpejCol.Text;
            if (s.Length > 0) retString += " inBpejCol=" + s;

            s = outLS.ComText();
            if (s.Length > 0)
            {
                retString += " outLS=" + s;
                decimal m = mBox.Value;
                s = m.ToString();
                retString += " m=" + s;
                s = nBox.Value.ToString();
                retString += " n=" + s;
            }
            if (outLS.ComText().Length>0 || outA.ComText().Length > 0)
            {
                // Sent as "True" or "False" when either the LS or the area output is set.
                retString += " inNovaKapka=" + novaKapka.Checked.ToString();
            }
            if (checkPocatek.Checked)
            {
                // The coordinates are passed as typed, without parsing.
                retString += " minx=" + minXBox.Text;
                retString += " miny=" + minYBox.Text;
            }
            // Shows the full command line in the read-only box at the bottom.
            inText.Text = Application.ExecutablePath + " " + retString;
        }

        private void inRes_MouseUp(object sender, MouseEventArgs e)
        {
            NumericUpDown box = (NumericUpDown)sender;
            // Runs only on mouse release over the box, so the value is raised to 1 after clicking
            // the arrows.
            if (box.Value < 1)
                box.Value = 1;
        }

        private void checkPocatek_CheckedChanged(object sender, EventArgs e)
        {
            // The two coordinate boxes and their labels follow the checkbox together.
            minXBox.Enabled = checkPocatek.Checked;
            maxXLab.Enabled = checkPocatek.Checked;
            minYBox.Enabled = checkPocatek.Checked;
            maxYLab.Enabled = checkPocatek.Checked;            
        }

        private void visibleChanged(object sender, EventArgs e)
        {
            BriteLor.FileIn filein = (BriteLor.FileIn)sender;
            if (!filein.Visible)
            {
                // Clearing the path makes allLeave's length checks leave out a hidden output.
                filein.ComText("");
            }
        }
        private void InitBpejColumns(string shpName)
        {
            try
            {
                // A missing or empty path leaves the current column list unchanged.
                if (!File.Exists(shpName)) return;
                string dbfFile = Path.ChangeExtension(shpName, "dbf");
                string file = Path.GetFileName(dbfFile);
                string dir = Path.GetDirectoryName(dbfFile);
                // The name is placed inside [ ] in the SQL below, and a ']' in it would end the
                // bracketed name early.
                if (file.IndexOf(']') >= 0) return;

                // The dBASE ODBC driver treats the directory as the database and the .dbf beside
                // the shapefile as a table, so roads.shp reads roads.dbf. The table is filled only
                // so its column names can be read.
                OdbcConnection con = new OdbcConnection("Driver=Microsoft dBASE Driver (*.dbf);Dbq=" + dir);
                OdbcDataAdapter adapter = new OdbcDataAdapter("select * from [" + file + "]", con);
                DataTable dt = new DataTable();
                adapter.Fill(dt);

                List<string> cc = new List<string>();
                foreach (DataColumn c in dt.Columns)
                {
                    cc.Add(c.ColumnName);
                }

                // Replacing the items drops any earlier selection, so the user must pick the
                // column again.
                inBpejCol.Items.Clear();
                inBpejCol.Items.AddRange(cc.ToArray());
            }
            catch (Exception ex)
            {
                // On failure the error is shown and the list keeps its earlier items.
                BriteLor.CodeProject.Dialog.MsgBoxTop.Show(ex.Message);
            }
        }
        private void bpej_Leave(object sender, EventArgs e)
        {
            // Reloads the column names each time the shapefile field is left.
            InitBpejColumns(inBpej.ComText());
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on every close, including the one after a finished run.
            IniWriteDialogPosition();
        }
        private void IniWriteLastChoice()
        {

            Ini.WriteToIni(iniFile, "LastChoice", "m", mBox.Value.ToString());
            Ini.WriteToIni(iniFile, "LastChoice", "n", nBox.Value.ToString());
            Ini.WriteToIni(iniFile, "LastChoice", "inRes", inRes.Value.ToString());
            Ini.WriteToIniBool(iniFile, "LastChoice", "inNovaKapka", novaKapka.Checked);
            Ini.WriteToIniBool(iniFile, "LastChoice", "inPocatek", checkPocatek.Checked);
            Ini.WriteToIni(iniFile, "LastChoice", "minx", minXBox.Text);
            Ini.WriteToIni(iniFile, "LastChoice", "miny", minYBox.Text);
            // Stored as an index, so if the table's column order changes, another column can be
            // restored.
            Ini.WriteToIni(iniFile, "LastChoice", "bpejCol", inBpejCol.SelectedIndex.ToString());

        }
        private void IniWriteDialogPosition()
        {
            Ini.WriteToIniInt(iniFile, "DialogPosition", "Left", this.Location.X);
            Ini.WriteToIniInt(iniFile, "DialogPosition", "Top", this.Location.Y);
            // Stored as corners, from which the constructor derives the size.
            Ini.WriteToIniInt(iniFile, "DialogPosition", "Right", this.Location.X + this.Size.Width);
            Ini.WriteToIniInt(iniFile, "DialogPosition", "Bottom", this.Location.Y + this.Size.Height);
        }

        private void FillFromIni()
        {
            double m;
            double n;
            double res;
            string minx = "";
            string miny = "";
            bool Pocatek = false;
            // Marks a missing key, which is replaced by the defaults m 0.6, n 1.3 and resolution
            // 5.
            double empty_area = -9999;

            m = Ini.ReadFromIniDouble(iniFile, "LastChoice", "m", empty_area, false); if (m == empty_area) m = 0.6;
            n = Ini.ReadFromIniDouble(iniFile, "LastChoice", "n", empty_area, false); if (n == empty_area) n = 1.3;
            res = Ini.ReadFromIniDouble(iniFile, "LastChoice", "inRes", empty_area, false); if (res == empty_area) res = 5;
            Pocatek = Ini.ReadFromIniBool(iniFile, "LastChoice", "inPocatek", false, false);
            minx = Ini.ReadFromIni(iniFile, "LastChoice", "minx", "", false);
            miny = Ini.ReadFromIni(iniFile, "LastChoice", "miny", "", false);

            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            // An ini value outside a box's Minimum..Maximum makes the Value setter throw, which
            // breaks the constructor.
            mBox.Value = (decimal)m;
            nBox.Value = (decimal)n;
            inRes.Value = (decimal)res;
            // Setting Checked raises CheckedChanged, which enables or disables the coordinate
            // boxes to match.
            checkPocatek.Checked = Pocatek;
            novaKapka.Checked = Ini.ReadFromIniBool(iniFile, "LastChoice", "inNovaKapka", false, false);
            minXBox.Text = minx;
            minYBox.Text = miny;
            int idx = Ini.ReadFromIniInt(iniFile, "LastChoice", "bpejCol", -1, false);
            // Relies on InitBpejColumns having filled the list; an index out of range leaves
            // nothing selected.
            if (idx > -1 && idx < inBpejCol.Items.Count) inBpejCol.SelectedIndex = idx;
        }

    }
}
