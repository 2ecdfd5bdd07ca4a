/*
 * Sends JSON to, and fetches text from, an HTTPS endpoint on the local machine. GetFromIni builds
 * an instance whose address is a fixed scheme, host and port joined with the given endpoint.
 * SendData posts on a background thread, or passes the JSON to NaDisk to be stored as a numbered
 * file while NaDisk.Get() is true. GetData performs a blocking GET.
 */
using System;
using System.Text;
using System.Net;
using System.Net.Security;
using System.IO;
using System.Threading;

namespace BriteLor
{
    public class RestAPI
    {
        System.Threading.Thread paralel;
        private string IP { get; set; }
        private string port { get; set; }
        private string url { get; set; }
        private string endPoint { get; set; }

        private string GetUrl()
        {
            return url + IP + port + endPoint;
        }

        public static RestAPI GetFromIni(string endpoint)
        {
            // Every value except the endpoint is fixed in code here.
            RestAPI re = new RestAPI { IP = "127.0.0.1:",
                port = "5000", 
                url = "https://", 
                endPoint = endpoint
            };
            return re;
        }

        private void SendDataParalel(string json)
        {
            // While NaDisk.Get() returns true, the JSON is written to the next numbered .txt file
            // and no request is made; errors from the write are ignored.
            if (NaDisk.Get())
            {
                try
                {
                    NaDisk.Write(json);
                }
                catch (Exception ex)
                {
                }
                return;
            }
            try
            {
                string url = GetUrl();
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "POST";
                request.ContentType = "application/json";
                byte[] reqBytes = System.Text.Encoding.UTF8.GetBytes(json);
                request.ContentLength = reqBytes.Length;
                ServicePointManager.ServerCertificateValidationCallback = 
                    (sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None
                        || (sender is HttpWebRequest && ((HttpWebRequest)sender).RequestUri.IsLoopback);
                // Zapsání dat do těla požadavku
                using (Stream requestStream = request.GetRequestStream())
                {
                    requestStream.Write(reqBytes, 0, reqBytes.Length);
                }

                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    // Čtení odpovědi od serveru
                    using (StreamReader streamReader = new StreamReader(response.GetResponseStream()))
                    {
                        string responseFromServer = streamReader.ReadToEnd();
                        // The response body is only printed to the console, and any exception from
                        // the request is caught and dropped, so the caller learns nothing of the
                        // outcome.
                        Console.WriteLine("Response: " + responseFromServer);
                    }
                }
            }
            catch (WebException ex)
            {

            }
            catch (Exception ex)
            {

            }
        }

        public void SendData(string json)
        { 
            // Each call starts a new thread and overwrites the field, so earlier threads keep
            // running unreferenced, and the caller does not wait for the send to finish.
            this.paralel = new System.Threading.Thread(() => { this.SendDataParalel(json); });
            paralel.Start();
        }

        public string GetData()
        {
            string response = "";
            try
            {
                // 1. Vytvoření requestu na specifický endpoint
                string url = GetUrl();
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "GET";
                ServicePointManager.ServerCertificateValidationCallback =
                    (sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None
                        || (sender is HttpWebRequest && ((HttpWebRequest)sender).RequestUri.IsLoopback);

                // 2. Získání odpovědi ze serveru
                using (HttpWebResponse webResponse = (HttpWebResponse)request.GetResponse())
                {
                    using (Stream responseStream = webResponse.GetResponseStream())
                    {
                        using (StreamReader streamReader = new StreamReader(responseStream, System.Text.Encoding.UTF8))
                        {
                            // 3. Zobrazení těla odpovědi
                            response = streamReader.ReadToEnd();
                            Console.WriteLine(response);
                        }
                    }
                }
            }
            catch (WebException ex)
            {
            }
            catch (Exception ex)
            {
            }
            // The result stays "" when the request or the reading fails, because both catch blocks
            // leave it unchanged.
            return response;
        }

        public static void Run()
        {
        }
    }
}
