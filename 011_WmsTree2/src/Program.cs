/*
 * Entry point that sets the thread culture and then waits until client.ini holds a nonzero
 * Synchro/KresCOM value. It then runs FormWmsMain and returns that form's return_value as the exit
 * code. The time spent waiting is logged to dmt.out, and the form's Synchro value is stored back
 * in client.ini.
 */
using System;
using System.Windows.Forms;
using CyraDex.Lib;
using System.Threading;
using System.Globalization;
using BriteLor;


namespace WmsTree2
{
    static class Program
    {
        /// <summary>
        /// The main function for the program.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            String localDmt = DmtPath.GetLocalDmtPath("client.ini");
            int startMsg = Ini.ReadFromIniInt(localDmt, "Settings", "WmsTree2_StartMsg", 0, true);
            // A nonzero WmsTree2_StartMsg setting shows the ini path and key before anything else
            // runs.
            if (startMsg != 0)
                BriteLor.CodeProject.Dialog.MsgBox.Show("NASTAVENO: \r\n\r\n" + localDmt + " [Settings] WmsTree2_StartMsg=");

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            try // Ošetření zobrazování času
            {
                Language.Country atlas = Language.GetTelletiaCountry();
                // atlas is set to CZECH here, so of the three branches below only the cs-CZ one
                // applies, setting both the UI culture and the formatting culture.
                atlas = Language.Country.CZECH;

                if (atlas == Language.Country.CZECH)
                {
                    System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo("cs-CZ");
                    System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("cs-CZ");
                }

                if (atlas == Language.Country.ENGLISH)
                {
                    System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
                    System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                }

                if (atlas == Language.Country.GERMAN)
                {
                    System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");
                    System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                }

                System.Resources.ResourceManager resourceMan = new System.Resources.ResourceManager(Application.ProductName + ".Resource1", System.Reflection.Assembly.GetExecutingAssembly());

                System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
                sw.Start();

                string[] parametres;
                string[] flags;
                BriteLor.Tools.ArgsParamsFlags(args, out parametres, out flags);

                int cnt = 0;
                int krescom = 0;
                // The loop polls every 50 ms. After 41 failed reads, about 2 s of sleeping, the
                // user is asked whether to continue: Yes leaves the loop even with KresCOM still
                // 0, and No resets the counter for another round.
                while (true)
                {
                    krescom = Ini.ReadFromIniInt(localDmt, "Synchro", "KresCOM", 0, false);
                    if (krescom != 0)
                        break;

                    ++cnt;
                    if (cnt > 40)
                    {
                        if (BriteLor.CodeProject.Dialog.MsgBox.Show(resourceMan.GetString("programStr1"), "", MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes)
                            break;
                        cnt = 0; // nebudu to ukončovat
                    }
                    Thread.Sleep(50);
                }
                sw.Stop();
                // The wait time in milliseconds is recorded under KresCOM/WmsTree2_Synchro in
                // dmt.out.
                Ini.WriteToIni(DmtPath.GetLocalDmtPath("dmt.out"), "KresCOM", "WmsTree2_Synchro", sw.ElapsedMilliseconds.ToString());

                sw.Start();
                FormWmsMain fm = new FormWmsMain();

                Application.Run(fm);

                // This runs only after the main form has closed. Any exception on the way shows a
                // message box and returns 2 instead.
                Ini.WriteToIni(localDmt, "Synchro", "WMSTree2", fm.Synchro.ToString());
                return fm.return_value;
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message + "\n" + ex.StackTrace);
                return 2;
            }
        }
    }
}
