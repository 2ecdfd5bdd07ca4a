using System.ComponentModel;
using System.Windows.Forms;

namespace BriteLor {
    /// <summary>
    /// Static class provodici praci v background worker s podporou zabezpeceni pri zavreni
    /// a vsemi mozmostmi.(ani FormClose ani zavreni dokola nedelan catch exception behem
    /// zavreni okna)
    /// </summary>
	public static class Pender {
        public delegate void NEventHandler();
        public static void Exec(Pender.NEventHandler Fce, string text)
        {
            BackgroundWorker b1 = new BackgroundWorker();
            b1.WorkerSupportsCancellation = true;
            Pending pend = new Pending(text);
            System.Exception chyba = null;
            pend.FormClosing += (sender1, e1) =>
            {
                b1.CancelAsync();
            };
            b1.DoWork += (obj, arg) =>
            {
                Fce();
            };
            b1.RunWorkerCompleted += (obj, arg) =>
            {
                chyba = arg.Error;
                pend.Close();
            };
            
            // The worker starts once the window is shown. RunWorkerCompleted closes the
            // dialog even when Fce throws, and that exception is rethrown to the caller.
            pend.Shown += (sender1, e1) => b1.RunWorkerAsync();
            pend.ShowDialog();
            if (chyba != null)
                throw chyba;
        }
    }

}
