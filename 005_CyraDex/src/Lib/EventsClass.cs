/*
 * Carries progress reports from any sender to every handler subscribed to the static
 * ProgressChanged event; Invoke raises the event only when at least one handler is attached.
 */
using System;

namespace CyraDex.Lib
{
    public class ProgressEventArgs : EventArgs
    {
        public int percentage;
        public string actionName;
        public ProgressEventArgs(int percentage, string actionName)
        {
            this.percentage = percentage;
            this.actionName = actionName;
        }
        public ProgressEventArgs(int percentage)
        {
            this.percentage = percentage;
            // Without an action name the text is an empty string rather than null.
            this.actionName = "";
        }
    }
    public delegate void ProgressEventHandler(object sender, ProgressEventArgs e);
    public class EventsClass
    {
        public static event ProgressEventHandler ProgressChanged;
        public static void Invoke(object o, ProgressEventArgs e)
        {
            if (ProgressChanged != null) ProgressChanged(o, e);
        }
    }
}
