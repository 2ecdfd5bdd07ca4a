/*
 * A user control that pairs a path text box with a browse button, used to pick an input or output
 * file or a directory. The text box holds all the state: ComText reads it trimmed, Text forwards
 * to it, and the browse dialogs write their result back into it. The last path for each section is
 * kept under the key LastPath in the dmt ini file. When DefaultFill is set, that path prefills an
 * empty box when Sekce is assigned and again on load. Only Proceed writes it, and only after the
 * path passes its checks.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using CyraDex.Lib;

namespace BriteLor
{
    /// <summary>
    /// Výběr souboru nebo adresáře: pole s cestou a tlačítko pro procházení. Poslední cesta se
    /// drží v dmt.ini v sekci Sekce.
    /// </summary>
    public class FileIn : UserControl
    {
        private TextBox textPath;
        private Button buttonBrowse;

        /// <summary>Vyplnit poslední cestu ze sekce Sekce, jakmile je Sekce nastavena (DefaultFill se nastaví dřív).</summary>
        public bool DefaultFill { get; set; }
        /// <summary>Přípony souborů bez tečky, první je výchozí.</summary>
        public string[] FileType { get; set; } = new string[0];
        public bool IsDirectory { get; set; }
        public bool IsMandatory { get; set; }
        /// <summary>
        /// IsOutput makes Proceed check the parent folder and ask before overwriting, instead of
        /// requiring an existing file, and makes the browse button open a save dialog instead of an
        /// open dialog.
        /// </summary>
        public bool IsOutput { get; set; }
        public string Sekce
        {
            get { return sekce; }
            set
            {
                sekce = value;
                FillLastPath();
            }
        }
        private string sekce = "";

        /// <summary>Při prvním zobrazení znovu, kdyby pole mezitím vyprázdnil formulář (skryté pole se nezobrazí).</summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            FillLastPath();
        }

        private void FillLastPath()
        {
            // Only an empty box is prefilled, so a path that is already there is never replaced;
            // the DesignMode test keeps the designer from reading the ini file.
            if (DefaultFill && ComText().Length == 0 && !DesignMode)
                ComText(LastPath());
        }

        public FileIn()
        {
            InitializeComponent();
        }

        public string ComText()
        {
            // The text is trimmed, so a box that holds only spaces counts as empty in Proceed,
            // FillLastPath and the browse button.
            return textPath.Text.Trim();
        }

        public void ComText(string text)
        {
            // Null is stored as empty text, so ComText() never returns null.
            textPath.Text = text ?? "";
        }

        /// <summary>
        /// Overriding Text with these attributes shows it in the designer and routes it to the
        /// inner text box instead of the control's own caption.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get { return ComText(); }
            set { ComText(value); }
        }

        /// <summary>
        /// Kontrola před výpočtem: povinná cesta, existence vstupu, přepsání výstupu.
        /// Vrací false, když se nemá pokračovat. Platná cesta se uloží jako poslední.
        /// </summary>
        public bool Proceed()
        {
            string path = ComText();
            if (path.Length == 0)
            {
                // An optional empty path passes, but it is not saved as the last path.
                if (!IsMandatory)
                    return true;
                MessageBox.Show(IsDirectory ? "Není zadán adresář." : "Není zadán soubor.", "",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            if (!IsOutput)
            {
                // An input must already exist: a file when IsDirectory is false, a directory when
                // it is true.
                if (IsDirectory ? !Directory.Exists(path) : !File.Exists(path))
                {
                    MessageBox.Show((IsDirectory ? "Adresář neexistuje:\n" : "Soubor neexistuje:\n") + path, "",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }
            else if (!IsDirectory)
            {
                // For an output file only its folder must exist; GetFullPath resolves a relative
                // name against the current directory first. An output directory gets no check at
                // all.
                string dir = Path.GetDirectoryName(Path.GetFullPath(path));
                if (!Directory.Exists(dir))
                {
                    MessageBox.Show("Adresář neexistuje:\n" + dir, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                // If the user declines to overwrite, Proceed returns false and the stored last
                // path stays as it was.
                if (File.Exists(path) && MessageBox.Show("Soubor už existuje. Přepsat?\n" + path, "",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                    return false;
            }
            // Only a path that passed every check above gets this far.
            if (!string.IsNullOrEmpty(Sekce))
                Ini.WriteToIni(DmtPath.GetDmtIniName(), Sekce, "LastPath", path);
            return true;
        }

        private string LastPath()
        {
            return string.IsNullOrEmpty(Sekce) ? "" : Ini.ReadFromIni(DmtPath.GetDmtIniName(), Sekce, "LastPath");
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            // The dialog starts from the typed path, or from the stored last path when the box is
            // empty.
            string path = ComText().Length > 0 ? ComText() : LastPath();
            if (IsDirectory)
            {
                using (FolderBrowserDialog dlg = new FolderBrowserDialog())
                {
                    if (Directory.Exists(path))
                        dlg.SelectedPath = path;
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                        ComText(dlg.SelectedPath);
                }
                return;
            }
            // The save dialog itself does not warn about an existing file; Proceed asks about
            // overwriting when the path is checked.
            using (FileDialog dlg = IsOutput ? (FileDialog)new SaveFileDialog { OverwritePrompt = false } : new OpenFileDialog())
            {
                string filter = "";
                foreach (string t in FileType ?? new string[0])
                    filter += "*." + t + "|*." + t + "|";
                dlg.Filter = filter + "Všechny soubory (*.*)|*.*";
                if (FileType != null && FileType.Length > 0)
                    dlg.DefaultExt = FileType[0];
                if (path.Length > 0)
                {
                    // A bare file name has an empty directory part, which Directory.Exists
                    // rejects, so in that case only the file name is prefilled.
                    string dir = Path.GetDirectoryName(path);
                    if (Directory.Exists(dir))
                        dlg.InitialDirectory = dir;
                    dlg.FileName = Path.GetFileName(path);
                }
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    ComText(dlg.FileName);
            }
        }

        private void InitializeComponent()
        {
            this.textPath = new TextBox();
            this.buttonBrowse = new Button();
            this.SuspendLayout();
            this.textPath.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.textPath.Location = new System.Drawing.Point(0, 1);
            this.textPath.Name = "textPath";
            this.textPath.Size = new System.Drawing.Size(118, 20);
            this.textPath.TabIndex = 0;
            this.textPath.TextChanged += (s, e) => OnTextChanged(e);
            this.buttonBrowse.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonBrowse.Location = new System.Drawing.Point(122, 0);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new System.Drawing.Size(28, 22);
            this.buttonBrowse.TabIndex = 1;
            this.buttonBrowse.Text = "...";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new EventHandler(this.buttonBrowse_Click);
            this.Controls.Add(this.textPath);
            this.Controls.Add(this.buttonBrowse);
            this.Name = "FileIn";
            this.Size = new System.Drawing.Size(150, 22);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
