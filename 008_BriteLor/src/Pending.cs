/*
 * Builds a fixed "please wait" window with a message line and a continuously moving marquee bar.
 * The bar shows no step count, so the window suits work of unknown length. The window stays on top
 * and shows the busy cursor, and the caller chooses whether to show it modally or not.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BriteLor
{
    /// <summary>
    /// Okno „Čekejte“ s textem a běžícím pruhem; modální (Pender) i nemodální (stahování).
    /// </summary>
    public class Pending : Form
    {
        private Label label;
        private ProgressBar progress;

        public Pending(string text)
        {
            this.label = new Label();
            this.progress = new ProgressBar();
            // Layout is suspended while the two controls are placed and resumed at the end, so the
            // form lays them out once.
            this.SuspendLayout();
            this.label.Location = new Point(12, 12);
            this.label.Size = new Size(376, 40);
            this.label.Text = text;
            this.progress.Location = new Point(12, 58);
            this.progress.Size = new Size(376, 16);
            // Marquee style ignores Value and keeps the block moving; MarqueeAnimationSpeed 30 is
            // the delay in milliseconds between animation steps.
            this.progress.Style = ProgressBarStyle.Marquee;
            this.progress.MarqueeAnimationSpeed = 30;
            this.ClientSize = new Size(400, 90);
            this.Controls.Add(this.label);
            this.Controls.Add(this.progress);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.Text = "Čekejte, prosím";
            // Shows the busy cursor over the whole window while it is open.
            this.UseWaitCursor = true;
            this.ResumeLayout(false);
        }
    }
}
