/*
 * Sends text prompts to an HTTP endpoint, takes the answer from between split marks, and logs
 * every question. The constructor sets up a UTF-8 JSON WebClient, forces TLS 1.2 for the whole
 * process, creates the collector and loads the key. GetResponse records the question and time,
 * then builds the body from the split instructions, the context and the query. It posts the body
 * to the ini URL with the key appended, stores the raw reply and parses it. SendData posts the
 * collected records and empties the collector; Dispose and the finalizer both call it.
 */
using System;
using System.Text;
using System.Windows.Forms;
using CyraDex.Lib;
using System.Net;
using System.Text.RegularExpressions;

namespace BriteLor
{
    public class Geminiclient : IAiClient, IDisposable
    {
        private string apiKey;
        string aiContext = "";
        /// <summary>
        /// Used by the parser when SetSplitMark2Context has not run, so there is always a mark to
        /// split on.
        /// </summary>
        private static string defaultSplitMark = "§";
        string splitContext;
        string splitMark;

        DataCollector dataCollector;

        string question_type;
        WebClient client;

        public Geminiclient(string type)
        {
            client = new WebClient();
            question_type = type;
            dataCollector = new DataCollector();

            // Tls 1.2 !!!
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            client.Encoding = Encoding.UTF8;
            client.Headers[HttpRequestHeader.ContentType] = "application/json";

            SetKey(AiUtils.GetKey());
        }

        public void SetSplitMark2Context(string split)
        {
            // A blank mark falls back to the ini setting. The resulting value becomes both the
            // parse mark and the instruction text sent with every query.
            if (String.IsNullOrWhiteSpace(split))
            {
                Ini.ReadFromIni(AiUtils.GetIniFile(), AiUtils.GetIniSettingsSection(), AiUtils.GetSplitMarkItem(), ref split);
            }
            this.splitMark = split;
            // splitContext stays null until this runs. Concatenation in
            // CreateServerQueryWithContext treats null as empty.
            splitContext = $"Odpoved bude zacinat a koncit {split}, vraceny string chci splitnout timto znakem a to co je mezitim bude pouze ta odpoved, ktery pouziji.";
        }

        public string LoadContextFromIni(string item)
        {
            string context = "";
            Ini.ReadFromIni(AiUtils.GetIniFile(), AiUtils.GetIniContextSection(), item, ref context);
            return context;
        }

        public string GetUrl()
        {
            string url = "";
            Ini.ReadFromIni(AiUtils.GetIniFile(), AiUtils.GetIniUrlSection(), GetUrlIniItem(), ref url);
            return url;
        }

        public string GetUrlIniItem()
        {
            return "gemini";
        }

        public void SetKey(string key)
        {
            this.apiKey = key;
        }

        public void SetContext(string context)
        {
            aiContext = context;
        }

        public void AddToContext(string context)
        {
            // Example: context "A" followed by AddToContext("B") gives "A; B;". Starting from
            // empty it gives "; B;".
            aiContext = this.aiContext + "; " + context + ";";
        }

        public string CreateServerQueryWithContext(string query)
        {
            // Doubled braces are literal braces for String.Format. {0} receives the split
            // instructions plus the context and {1} the query, both escaped so they stay inside
            // one JSON string.
            string queryTemplate = @"
                    {{
                        ""contents"": [{{
                            ""parts"": [{{""text"": ""{0}   {1}""}}]
                        }}]
                    }}";

            string queryJson = String.Format(queryTemplate, JsonText(splitContext + aiContext), JsonText(query));

            return queryJson;
        }

        /// <summary>
        /// Text do řetězce JSON: uvozovky, zpětná lomítka a řídicí znaky (konce řádků) jako escape.
        /// </summary>
        internal static string JsonText(string s)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in s)
                sb.Append(c == '"' || c == '\\' ? "\\" + c : c < ' ' ? "\\u" + ((int)c).ToString("x4") : c.ToString());
            return sb.ToString();
        }

        public string GetResponseFromServerResponse(string rawResponse)
        {
            if (splitMark == null)
            {
                splitMark = defaultSplitMark;
            }

            // Every character of the mark acts as a separator. "x§answer§y" gives three parts with
            // the answer in the middle. Any other part count falls through to the error check.
            string[] parts = rawResponse.Split(splitMark.ToCharArray());
            if (parts.Length == 3)
            {
                
                string response = Regex.Unescape(parts[1]);
                
                return response;
            }
            else
            {
                // A reply with exactly two '&' shows the text between them. In both failure cases
                // the method returns empty.
                string[] errorParts = rawResponse.Split('&');
                if (errorParts.Length == 3)
                {
                    MessageBox.Show(errorParts[1]);
                }
            }
            return String.Empty;
        }

        public string GetResponse(string query)
        {
            // A blank query returns empty without creating a record or calling the server.
            if (string.IsNullOrWhiteSpace(query))
            {
                return string.Empty;
            }

            CollectedData collectedData = dataCollector.Get(query, question_type);
            collectedData.question = query;
            collectedData.time = Date.GetTime();


            // Only the wrapped form is sent; the record keeps the query as typed.
            query = $";Dotaz: {query};";
            string queryJson = "";

            try
            {
                queryJson = CreateServerQueryWithContext(query);

                // put context to json
                collectedData.context = aiContext;

                // The key is appended directly to the URL, so the ini URL must end exactly where
                // the key belongs.
                string rawResponse = client.UploadString(GetUrl() + apiKey, "POST", queryJson);

                // put response to json
                collectedData.response = rawResponse;

                string response = GetResponseFromServerResponse(rawResponse);
                return response;
            }
            catch (Exception e)
            {
                // On any exception the record keeps an empty response and stays in the collector,
                // so it is still sent later.
                collectedData.response = string.Empty;
                MessageBox.Show(e.Message);
            }
            return string.Empty;
        }

        public string GetQueryFromGui(string title)
        {
            TextDialog textForm = new TextDialog(title);
            // The dialog receives the collector, which holds the queries asked so far.
            textForm.SetLastQueries(this.dataCollector);
            textForm.ShowDialog();

            if (textForm.clickedOk)
            {
                return textForm.text;
            }

            return string.Empty;
        }

        public DataCollector GetCollectedData()
        {
            return this.dataCollector;
        }

        public void SendData()
        {
            RestAPI api = RestAPI.GetFromIni("/aiclient");
            DataCollector dataCollector = GetCollectedData();
            if (dataCollector.Count > 0)
            {
                string json = dataCollector.GetJson();
                // The collector is cleared before the send, so a later Dispose or finalizer call
                // finds it empty and posts nothing.
                dataCollector.Clear();
                api.SendData(json);
            }
        }

        ~Geminiclient()
        {
            SendData();
        }

        public void Dispose()
        {
            SendData();
            client.Dispose();
            // data jsou odeslána, finalizátor už nic neposílá
            GC.SuppressFinalize(this);
        }
    }
}
