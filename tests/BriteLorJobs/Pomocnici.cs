/*
 * Provides helpers for driving forms from tests. Dialogy polls every 100 ms with a WinForms timer
 * and looks for open forms whose type name is MessageBoxForm. For each one it records the caption
 * plus the private msgbox_text field, read by reflection, and then either sets its DialogResult to
 * Odpoved or closes it. The timer only ticks while messages are pumped, so it relies on Cekej,
 * which calls Application.DoEvents every 20 ms until the condition holds or the timeout passes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Tests.BriteLorJobs
{
    /// <summary>
    /// Odpovídá na hlášení (MessageBox), která úloha otevře: zapamatuje si jejich text a zavře je
    /// s odpovědí Odpoved (nebo jen Close). Cekej pumpuje zprávy, dokud podmínka neplatí.
    /// </summary>
    internal sealed class Dialogy : IDisposable
    {
        public readonly List<string> Texty = new List<string>();
        public DialogResult Odpoved = DialogResult.None;
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };

        public Dialogy()
        {
            timer.Tick += (s, e) =>
            {
                // ToList takes a snapshot, because closing a form changes OpenForms while the loop
                // is running.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    if (f.GetType().Name == "MessageBoxForm")
                    {
                        // If the field is absent, pole is null and only the caption followed by ":
                        // " is recorded.
                        var pole = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        Texty.Add(f.Text + ": " + pole?.GetValue(f));
                        if (Odpoved != DialogResult.None)
                            f.DialogResult = Odpoved;
                        else
                            f.Close();
                    }
            };
            timer.Start();
        }

        public static void Cekej(Func<bool> hotovo, int ms = 30000)
        {
            var sw = Stopwatch.StartNew();
            // Returns silently on timeout, so callers must check the resulting state themselves.
            while (!hotovo() && sw.ElapsedMilliseconds < ms)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        public void Dispose()
        {
            timer.Stop();
            timer.Dispose();
        }
    }
}
