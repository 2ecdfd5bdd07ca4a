using System;
using System.Windows.Forms;

namespace FendaTo
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // The test call runs only when this flag is set true before building; the main window
            // opens either way.
            bool test = false;
            if (test) WfsClientPrednastaveneTest.Test();
            FormWfsMain f = new FormWfsMain();
            f.ShowDialog();
        }
    }
}
