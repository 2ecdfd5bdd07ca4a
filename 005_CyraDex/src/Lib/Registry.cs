/*
 * Holds a progress bar and its action label so that Clear can reset both together.
 */
using Microsoft.Win32;
using CyraDex;
using CyraDex.Lib;
using System.Windows.Forms;

namespace CyraDex.Lib
{
    public class Progres
    {
        public ProgressBar bar;
        public Label akce;
        public Progres(ProgressBar bar, Label akce)
        {
            this.bar = bar;
            this.akce = akce;
        }
        public void Clear()
        {
            akce.Text = "";
            // Setting Value to 0 throws in WinForms if the bar's Minimum is above 0.
            bar.Value = 0;
        }
    }
}
