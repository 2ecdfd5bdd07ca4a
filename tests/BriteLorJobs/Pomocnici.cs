using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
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
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    if (f.GetType().Name == "MessageBoxForm")
                    {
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

    /// <summary>
    /// Služba na 127.0.0.1 (HttpListener na volném portu): na každý dotaz odpoví funkcí Odpoved
    /// (tělo odpovědi), zapamatuje si cestu a tělo dotazu.
    /// </summary>
    internal sealed class Server : IDisposable
    {
        public readonly string Url;
        public readonly List<string> Cesty = new List<string>();
        public readonly List<string> Tela = new List<string>();
        private readonly HttpListener listener = new HttpListener();
        private readonly Thread vlakno;

        public Server(Func<HttpListenerRequest, byte[]> odpoved)
        {
            var tcp = new TcpListener(IPAddress.Loopback, 0);
            tcp.Start();
            int port = ((IPEndPoint)tcp.LocalEndpoint).Port;
            tcp.Stop();
            Url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            vlakno = new Thread(() =>
            {
                while (listener.IsListening)
                {
                    try
                    {
                        HttpListenerContext c = listener.GetContext();
                        lock (Cesty)
                        {
                            Cesty.Add(c.Request.Url.PathAndQuery);
                            Tela.Add(new System.IO.StreamReader(c.Request.InputStream).ReadToEnd());
                        }
                        byte[] data = odpoved(c.Request);
                        c.Response.ContentLength64 = data.Length;
                        c.Response.OutputStream.Write(data, 0, data.Length);
                        c.Response.Close();
                    }
                    catch (Exception)
                    {
                    }
                }
            }) { IsBackground = true };
            vlakno.Start();
        }

        public void Dispose()
        {
            listener.Stop();
            listener.Close();
            vlakno.Join();
        }
    }
}
