/*
 * Connects a WebClient to a server with a login and password kept in an ini file section, then
 * downloads files in the background and passes on its progress and completion. The constructor
 * reads the stored credentials, runs one test request, and on a 401 reply asks for new ones
 * through FormLogin and writes them back to the ini. After that, Download, CancelAsync and IsBusy
 * all work on the same WebClient the constructor set up.
 */
using System;
using System.Net;
using CyraDex.Lib;
using BriteLor.CodeProject.Dialog;
using System.Windows.Forms;
using System.ComponentModel;

namespace BriteLor
{
    public class DownloaderSmaz
    {
        /// <summary>
        /// The single WebClient used by the test request in the constructor, by Download and by
        /// CancelAsync, so its credentials and event handlers carry over to every download.
        /// </summary>
        private WebClient client;
        public bool canceled;
        private string clientFile, sekce;
        private string _fileName;

        public string fileName { get {return _fileName; } }

        public bool IsBusy { get { return client.IsBusy; } }

        /// <summary>
        /// konstruktor - pripojeni ke stahovani dat   
        /// </summary>
        /// <param name="url"></param>
        /// <param name="clientIniFile"></param>
        /// <param name="sekce"></param>
        public DownloaderSmaz(string url, string clientIniFile, string sekce)
        {
            try
            {
                this.sekce = sekce;
                clientFile = clientIniFile;
                client = new WebClient();
                // události klienta se předávají jednou, ne při každém Download
                client.DownloadProgressChanged += (sender, e) => DownloadProgressChanged?.Invoke(sender, e);
                // Progress events are forwarded with the WebClient as sender, while completion
                // goes through OnDownloadCompleted, which puts this object in as sender.
                client.DownloadFileCompleted += OnDownloadCompleted;
               
                
                // The ini key names go through Tools.Coding with true, just as the values do when
                // they are written below; values read back go through it with false.
                string loginIni = Tools.Coding("Login", true);
                string passwordIni = Tools.Coding("Password", true);
                string login = Tools.Coding(Ini.ReadFromIni(clientIniFile, sekce, loginIni), false);
                string pass = Tools.Coding(Ini.ReadFromIni(clientIniFile, sekce, passwordIni), false);
                
                client.Credentials = new NetworkCredential(login, pass);
                // Test request whose only purpose is to find out whether the stored credentials
                // are accepted; a 401 reply sends control to the catch below.
                string content = client.DownloadString(url);
            }
            catch (WebException webEx)
            {
                string login, password;
                HttpWebResponse response = webEx.Response as HttpWebResponse;
                // Test unauthorization
                if (response != null && response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    // If the form is cancelled, the credentials stay as read from the ini and
                    // nothing is written.
                    if(GetLoginPasswordFromForm(out login, out password) == true)
                    {
                        client.Credentials = new NetworkCredential(login, password);
                        string loginIni = Tools.Coding("Login", true);
                        string passwordIni = Tools.Coding("Password", true);

                        // Saving the new pair means the next DownloaderSmaz built on the same ini
                        // file and section picks it up without asking.
                        Ini.WriteToIni(clientIniFile, sekce, loginIni, Tools.Coding(login, true));
                        Ini.WriteToIni(clientIniFile, sekce, passwordIni, Tools.Coding(password, true));

                    }
                    // We can retry to acces page with new login and password

                }
                // There was some other error, we probably can't do anything
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void OnDownloadCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (DownloadFileCompleted !=null)
            {
                DownloadFileCompleted(this, e);
            }
        }

        private bool GetLoginPasswordFromForm(out string login, out string password)
        {
            FormLogin formLogin = new FormLogin();

            DlgBox.ShowDialog(formLogin);

            if (formLogin.DialogResult == DialogResult.OK)
            {
                login = formLogin.login.Text;
                password = formLogin.password.Text;
                return true;
            }
            // The out parameters must be set on every path, so a cancelled form returns empty
            // strings along with false.
            login = "";
            password = "";
            return false;
        }


        public void CancelAsync()
        {
            client.CancelAsync();
        }

        public void Download(string url, string fileName)
        {
            try
            {
                _fileName = fileName;
                // Returns at once and the result arrives through DownloadFileCompleted; a bad url
                // or a start failure from the client is wrapped in an Exception with the original
                // as its inner exception.
                client.DownloadFileAsync(new Uri(url), fileName);
            }
            catch (Exception ex)
            {
                throw new Exception("Chyba při stahování.", ex);
                
            }
        }

        public event DownloadProgressChangedEventHandler DownloadProgressChanged;

        public event AsyncCompletedEventHandler DownloadFileCompleted;
    }
}
