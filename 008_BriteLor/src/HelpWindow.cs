/*
 * Opens a read-only help window showing the given file as soon as it is constructed, placed at the
 * given screen point with a 700×800 starting size. Files ending in .rtf load as rich text and any
 * other file loads as plain text. If loading fails, the box shows an error text instead of the
 * constructor throwing.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace BriteLor
{
    /// <summary>
    /// Okno nápovědy: zobrazí soubor RTF hned při vytvoření (volající Show nevolají) na místě
    /// location; velikost mu volající nastaví potom.
    /// </summary>
    public class HelpWindow : Form
    {
        private RichTextBox text;

        public HelpWindow(string rtfFile, Point location)
        {
            this.text = new RichTextBox();
            this.text.Dock = DockStyle.Fill;
            this.text.ReadOnly = true;
            this.text.BackColor = SystemColors.Window;
            this.Controls.Add(this.text);
            this.Text = "Nápověda";
            this.StartPosition = FormStartPosition.Manual;
            this.Location = location;
            this.Size = new Size(700, 800);
            this.ShowInTaskbar = false;
            try
            {
                // The extension is lowercased before the comparison, so .RTF also loads as rich
                // text; a file with no extension loads as plain text.
                if (Path.GetExtension(rtfFile).ToLower() == ".rtf")
                    this.text.LoadFile(rtfFile, RichTextBoxStreamType.RichText);
                else
                    this.text.LoadFile(rtfFile, RichTextBoxStreamType.PlainText);
            }
            catch (Exception ex)
            {
                this.text.Text = "Soubor nápovědy nelze otevřít: " + rtfFile + "\n\n" + ex.Message;
            }
            // Show is called inside the constructor, so constructing the window is enough to make
            // it visible; the window is non-modal and the constructor returns at once.
            this.Show();
        }
    }
}
