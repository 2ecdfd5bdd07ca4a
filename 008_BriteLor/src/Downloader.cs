using System;
using System.Net;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using CyraDex.Lib;
using System.IO;
using System.Resources;
using System.Reflection;

namespace BriteLor
{
    public class Downloader : WebClient
    {
        // Class to perform downloads from URL
        private string _fileName;
        private string _url;
        private int _timeout;

        /// <summary>
        /// konstruktor - neat stahni
        /// </summary>
        public Downloader()
        {
            // This sets the protocol for the whole process, so every later connection in the
            // application is limited to TLS 1.2.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
        }

        /// <summary>
        /// konstruktor -start stahovani
        /// </summary>
        /// <param name="url">odkaz aktualniho clienta</param>
        /// <param name="fileName">jmeno v lokalnim umisteni</param>
        public Downloader(string url, string fileName,string login="",string password="") : this()
        {
            _fileName = fileName;
            _url = url;
            // The default timeout is 3000 ms. A login is applied only when it is non-empty.
            _timeout = 3000;
            if (login.Length > 0)
            {
                SetCredentials(login, password);
            }
        }

        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }

        }
        public string Url
        {
            get { return _url; }
            set { _url = value; }
        }

        public int Timeout
        {
            get { return _timeout; }
            set { _timeout = value; }
        }

        /// <summary>
        /// Event when tim-intercall is elapsed
        /// </summary>
        public event EventHandler DownloadTimeIntervalElapsed;



        /// <summary>
        /// WebClient has no timeout of its own, so the value is put on each request it creates.
        /// </summary>
        protected override WebRequest GetWebRequest(Uri address)
        {
            // sets the request timeout to the configured value; 0 (constructor without url)
            // keeps the request's default, which an asynchronous download under Mono also obeys
            WebRequest w = base.GetWebRequest(address);
            if (_timeout > 0)
                w.Timeout = _timeout;
            return w;
        }

        public void SetCredentials(string login, string password)
        {
            // The Basic header is sent with the first request, without waiting for a challenge.
            // ASCII encoding turns any non-ASCII character in the login or password into '?'.
            string authorization = Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(login + ":" + password));
            this.Headers[HttpRequestHeader.Authorization] = string.Format("Basic {0}", authorization);
        }

        /// <summary>
        /// Metoda is trying to Download file with properties of the class
        /// </summary>
        public void TryDownloadFile()
        {
            try
            {
                DownloadFile(_url, _fileName);
            }
            catch (WebException webEx)
            {                
                // A partial file is removed before the error is examined. File.Delete does nothing
                // if the file does not exist.
                File.Delete(_fileName);               
                var response = webEx.Response as HttpWebResponse;                
                if (webEx.Status == WebExceptionStatus.Timeout)
                {
                    ResourceManager rm = new ResourceManager("BriteLor.Resource1", Assembly.GetExecutingAssembly());
                    DialogResult response1 = CodeProject.Dialog.MsgBoxTop.Show(rm.GetString("String1"), webEx.Message, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (response1 == System.Windows.Forms.DialogResult.Yes)
                    {
                        // Each accepted retry adds 4000 ms: 3000, then 7000, then 11000. The
                        // retries recurse until the user answers No. Errors other than a timeout
                        // propagate.
                        Timeout = Timeout + 4000;
                        TryDownloadFile();
                    }
                }
                else
                {
                    throw webEx;
                }
            }

        }

        /// <summary>
        /// metoda stahuje na pozadi - urceno pro vystup k progress baru
        /// </summary>
        public void DownloadFileAsync()
        {
            try
            {
                // Start async download
                base.DownloadFileAsync(new Uri(Url), FileName);
                // in a background worker thread call (fire) Timer interval event for 
                BackgroundWorker bgw = new BackgroundWorker();
                bgw.DoWork += (object sender, DoWorkEventArgs bge) =>
                {
                    while (true)
                    {
                        if (!IsBusy)
                        {
                            break;
                        }

                        if (DownloadTimeIntervalElapsed != null)
                        {
                            DownloadTimeIntervalElapsed(this, new EventArgs());
                        }
                        Thread.Sleep(100);
                    }
                };
                bgw.RunWorkerAsync();
            }
            catch (Exception ex1)
            {
                BriteLor.CodeProject.Dialog.ErrBox.Show(ex1.Message);
            }

        }
    }
}
