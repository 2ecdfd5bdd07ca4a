/*
 * Provides shared test fixtures. TempDir creates a unique folder under the system temp path and
 * sets DMT_LOCAL to it for its lifetime. Server runs an HttpListener on a free loopback port on a
 * background thread. It records each request's path and body, then writes back the bytes returned
 * by the callback it was given.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

// Testy sdílejí proměnné prostředí (DMT_LOCAL ...) a okna WinForms: běží po jednom.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Dočasná složka testu; lokální složka DmtPath míří do ní.</summary>
    public sealed class TempDir : IDisposable
    {
        public readonly string Path;
        public TempDir()
        {
            // The "N" format gives 32 hex digits with no hyphens, so each folder name is unique.
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "cyradex-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path);
            Environment.SetEnvironmentVariable("DMT_LOCAL", Path);
        }
        public string File(string name) => System.IO.Path.Combine(Path, name);
        public void Dispose()
        {
            // DMT_LOCAL is removed, not restored, so it stays unset after any TempDir ends.
            Environment.SetEnvironmentVariable("DMT_LOCAL", null);
            // If a file is still locked, the IOException is ignored and the folder is left behind.
            try { Directory.Delete(Path, true); } catch (IOException) { }
        }
    }

    /// <summary>
    /// Služba na 127.0.0.1 (HttpListener na volném portu): na každý dotaz odpoví funkcí Odpoved
    /// (tělo odpovědi), zapamatuje si cestu a tělo dotazu.
    /// </summary>
    public sealed class Server : IDisposable
    {
        public readonly string Url;
        public readonly List<string> Cesty = new List<string>();
        public readonly List<string> Tela = new List<string>();
        private readonly HttpListener listener = new HttpListener();
        private readonly Thread vlakno;

        public Server(Func<HttpListenerContext, byte[]> odpoved)
        {
            // Port 0 makes the OS pick a free port; the TCP listener is stopped so HttpListener
            // can bind that port.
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
                    // Any exception is swallowed, including the one GetContext throws after
                    // Dispose stops the listener; the loop then sees IsListening false and ends.
                    try
                    {
                        HttpListenerContext c = listener.GetContext();
                        // Cesty serves as the lock for both lists, keeping path and body at the
                        // same index.
                        lock (Cesty)
                        {
                            Cesty.Add(c.Request.Url.PathAndQuery);
                            // The request body is read before the callback runs, so the callback
                            // sees the stream already consumed.
                            Tela.Add(new System.IO.StreamReader(c.Request.InputStream).ReadToEnd());
                        }
                        byte[] data = odpoved(c);
                        // Content length must be set before writing; Close then sends the
                        // response.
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
            // Stopping and closing the listener unblocks GetContext, and Join waits for the loop
            // to finish.
            listener.Stop();
            listener.Close();
            vlakno.Join();
        }
    }
}
