/*
 * Shows a small tool window with a determinate progress bar, for work that runs on the window's
 * own thread. The constructor sets the range from max and whether the window stays on top. Each
 * UpdatePasek call clamps the step into range and repaints the bar immediately, because the
 * running loop leaves no chance for normal painting.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BriteLor
{
    /// <summary>
    /// Okno s pruhem průběhu pro smyčku na vlákně okna: UpdatePasek překreslí pruh hned.
    /// </summary>
    public class Pasek2 : Form
    {
        private ProgressBar progress;

        public Pasek2(bool naVrchu, int max, string title)
        {
            this.progress = new ProgressBar();
            this.progress.Location = new Point(12, 12);
            this.progress.Size = new Size(376, 20);
            // The maximum is at least 1, so max 0 or a negative max gives a range of 0..1.
            this.progress.Maximum = System.Math.Max(1, max);
            this.Controls.Add(this.progress);
            this.ClientSize = new Size(400, 44);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.ControlBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.TopMost = naVrchu;
            this.Text = title;
        }

        public void UpdatePasek(int i)
        {
            // The step is clamped into 0..Maximum because ProgressBar.Value throws outside its
            // range. With Maximum 100, i = -3 shows 0 and i = 120 shows 100.
            this.progress.Value = System.Math.Max(0, System.Math.Min(this.progress.Maximum, i));
            this.progress.Update();
        }
    }
}
