/*
 * Edits settings in the local client.ini for the server named by Settings/PendingServer, and
 * maintains that server's tile cache under WmsCache\Files. The caller learns the outcome from
 * DialogResult: OK after saving, Cancel from buttonStorno, Ignore after client.ini was deleted,
 * and Yes after a download of all levels was requested. Handlers re-read the ini path and
 * PendingServer on each call instead of keeping them. Long file work runs through Pender.Exec with
 * a progress text.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;

using BriteLor;
using BriteLor.CodeProject.Dialog;

using CyraDex.Lib;

using System.Reflection;
using WmsTree2.Properties;

namespace WmsTree2
{
    public partial class FormSettings : Form
    {
        FormWmsMain form;

        public FormSettings(FormWmsMain form)
        {
            InitializeComponent();
            this.form = form;

            string ini = DmtPath.GetLocalDmtPath("client.ini");
            string pendSrv = Ini.ReadFromIni(ini, "Settings", "PendingServer");
            string actSrv = Ini.ReadFromIni(ini, "Settings", "ActiveServer");
            bool wmts = Ini.ReadFromIniBool(ini, "SRV\\" + pendSrv, "WMTS");
            bool mcheck = Ini.ReadFromIniBool(ini, "SRV\\" + pendSrv + "\\Pruhlednost", "filterChecked");
            bool acheck = Ini.ReadFromIniBool(ini, "SRV\\" + pendSrv + "\\Pruhlednost", "alfaChecked");
            // The level-of-detail field can only be edited for a WMTS service with neither the
            // filter nor the alpha transparency option checked; any one of these conditions
            // disables it.
            if (mcheck || acheck || wmts == false)
            {
                numericLOD.Enabled = false;
                labelLOD.Enabled = false;
            }
            // The defaults are 4 levels and 100000 cached tiles when the keys are absent. A stored
            // value outside a control's Minimum..Maximum range, such as 0 against Minimum 1, makes
            // the NumericUpDown assignment throw ArgumentOutOfRangeException.
            numericLOD.Value = Ini.ReadFromIniInt(ini, "SRV\\" + pendSrv, "LevelsOfDetail", 4, true);
            numericCache.Value = Ini.ReadFromIniInt(ini, "Settings_WMTS", "CacheNumMax", 100000, true);
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            string ini = DmtPath.GetLocalDmtPath("client.ini");
            string pendSrv = Ini.ReadFromIni(ini, "Settings", "PendingServer");
            // These writes depend on Visible, not Enabled, so a value that is shown but was
            // disabled in the constructor is still saved back as loaded.
            if (numericLOD.Visible) Ini.WriteToIniInt(ini, "SRV\\" + pendSrv, "LevelsOfDetail", (int)numericLOD.Value);
            if (numericCache.Visible) Ini.WriteToIniInt(ini, "Settings_WMTS", "CacheNumMax", (int)numericCache.Value);
            // The WmsDownLClose flag in the Synchro section is set on every OK, even when neither
            // value was written.
            Ini.WriteToIniBool(ini, "Synchro", "WmsDownLClose", true);
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonStorno_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void buttonDeleteIni_Click(object sender, EventArgs e)
        {
            // The message text comes from the Resource1 resources of the executing assembly, found
            // by product name.
            var resource1 = new System.Resources.ResourceManager(Application.ProductName + ".Resource1", Assembly.GetExecutingAssembly());
            string msg = resource1.GetString("formSettingsStr2");
            if (MsgBox.Show(msg, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                string ini = DmtPath.GetLocalDmtPath("client.ini");
                // Removes the whole settings file, including the server list and every service
                // section; Ignore tells the caller the file is gone.
                File.Delete(ini);
                DialogResult = DialogResult.Ignore;
                Close();
            }
        }
        string[] GetCacheFilesActive()
        {
            string path = GetCacheDirActive();
            // Returns an empty array when no server is pending or its folder does not exist yet,
            // so callers can loop without checks. Files in subfolders are included.
            if (!string.IsNullOrEmpty(path) && Directory.Exists(path))
            {
                string[] aFiles = Directory.GetFiles(path, "*", SearchOption.AllDirectories);
                return aFiles;
            }
            return new string[] { };
        }
        string GetCacheDirActive()
        {
            string ini = DmtPath.GetLocalDmtPath("client.ini");
            string pendSrv = Ini.ReadFromIni(ini, "Settings", "PendingServer");
            // Without a pending server no folder is named; otherwise the folder is WmsCache\Files\
            // followed by the server name under the local path.
            if (string.IsNullOrEmpty(pendSrv)) return "";
            string path = DmtPath.GetLocalDmtPath(@"WmsCache\Files\" + pendSrv);
            return path;
        }

        /// <summary>
        /// Odmazani cache slozky WmsCache
        /// </summary>
        private void buttonDeleteCache_Click(object sender, EventArgs e)
        {
            var resource1 = new System.Resources.ResourceManager(Application.ProductName + ".Resource1", Assembly.GetExecutingAssembly());
            string msg = resource1.GetString("formSettingsStr1");
            if (MsgBox.Show(msg, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                this.Cursor = Cursors.WaitCursor;
                string s = DmtPath.GetLocalDmtPath(@"WmsCache\Files\");
                // Clears the cache of every server, not just the pending one. Only files are
                // deleted and the folder tree stays. The list is collected before Pender.Exec, so
                // the work inside is deletion only.
                string[] aFiles = Directory.Exists(s) ? Directory.GetFiles(s, "*", SearchOption.AllDirectories) : new string[] { };
                Pender.Exec(() => {
                    foreach (string item in aFiles)
                    {
                        File.Delete(item);
                    }
                },resource1.GetString("deletingCache"));
                this.Cursor = Cursors.Default;
            }
        }
        private void buttonDeleteCacheActive_Click(object sender, EventArgs e)
        {
            try
            {
                var resource1 = new System.Resources.ResourceManager(Application.ProductName + ".Resource1", Assembly.GetExecutingAssembly());
                string msg = resource1.GetString("formSettingsStr1");
                if (MsgBox.Show(msg, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // Uses the same confirmation text as the full cache delete, but empties only
                    // the pending server's folder.
                    string[] aFiles = GetCacheFilesActive();
                    Pender.Exec(() =>
                    {
                        foreach (string item in aFiles)
                        {
                            File.Delete(item);
                        }
                    }, resource1.GetString("deletingActCache"));
                }
            }
            catch (Exception ex)
            {
                MsgBoxTop.Show(ex.Message + "\n\n" + ex.StackTrace);
            }
        }
        private void buttonSaveCache_Click(object sender, EventArgs e)
        {
            try
            {
                var resource1 = new System.Resources.ResourceManager(Application.ProductName + ".Resource1", Assembly.GetExecutingAssembly());
                SaveFileDialog fiD = new SaveFileDialog();
                fiD.Filter = "(*.zip)|*.zip";
                fiD.InitialDirectory = DmtPath.GetLocalDmtPath();
                fiD.Title = resource1.GetString("enterFileName");
                fiD.DefaultExt = "zip";
                // The work runs in FileOk, while the dialog is still confirming the chosen name,
                // so it happens only when a file was accepted and the ShowDialog result needs no
                // check.
                fiD.FileOk += delegate
                {
                    // An existing archive with the same name is removed first, so compression
                    // writes a fresh file.
                    File.Delete(fiD.FileName);
                    Pender.Exec(() => Packer.Compress(GetCacheDirActive(), fiD.FileName), "Komprimace cache...");
                };

                fiD.ShowDialog();
            }
            catch (Exception ex)
            {
                MsgBoxTop.Show(ex.Message + "\n\n" + ex.StackTrace, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void buttonPasteCache_Click(object sender, EventArgs e)
        {
            try
            {
                var resource1 = new System.Resources.ResourceManager(Application.ProductName + ".Resource1", Assembly.GetExecutingAssembly());
                OpenFileDialog fiD = new OpenFileDialog();
                fiD.Filter = "(*.zip)|*.zip";
                fiD.InitialDirectory = DmtPath.GetLocalDmtPath();
                fiD.Title = resource1.GetString("enterFileName");

                fiD.FileOk += delegate
                {
                    // Unpacks the chosen archive into the pending server's cache folder.
                    Pender.Exec(() => Packer.Decompress(fiD.FileName, GetCacheDirActive()), "Dekomprimace cache...");
                };

                fiD.ShowDialog();
            }
            catch (Exception ex)
            {
                MsgBoxTop.Show(ex.Message + "\n\n" + ex.StackTrace, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void buttonDownloadAll_Click(object sender, EventArgs e)
        {           
            var resource1 = new System.Resources.ResourceManager(Application.ProductName + ".Resource1", Assembly.GetExecutingAssembly());
            string ini = DmtPath.GetLocalDmtPath("client.ini");
            string pendSrv = Ini.ReadFromIni(ini, "Settings", "PendingServer");
            // ViewNumMax, or 50000 when absent, is placed into the warning after allTilesWarn2.
            int viewNum = Ini.ReadFromIniInt(ini, "Settings_WMTS", "ViewNumMax", 50000, true);
            string str1 = resource1.GetString("allTilesWarn1");
            string str2 = resource1.GetString("allTilesWarn2");
            string str3 = resource1.GetString("allTilesWarn3");
            string str4 = resource1.GetString("allTilesWarn4");
            // Choosing No writes nothing and leaves the dialog open.
            if (MsgBox.Show(str1+"\n"+str2 +viewNum+".\n\n"+ str3 + "\n"+ str4, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                Ini.WriteToIniBool(ini, "SRV\\" + pendSrv, "AllLevels", true);
                // AllLevels is stored before the main form's OK handler runs. This dialog writes
                // its level and cache values and closes with Yes: the main form then runs its OK
                // (ending the application inside this modal dialog would leave Mono's loop running).
                this.OkButton_Click(this, new EventArgs());
                DialogResult = DialogResult.Yes;
            }
        }
        private void buttonStorno_Click_1(object sender, EventArgs e)
        {
            this.Close();
        }
    }
} //namespace
