/*
 * Declares members for setting a server address, key and query context, sending queries, reading
 * responses, handling collected data and releasing resources.
 */
namespace BriteLor
{
    public interface IAiClient : System.IDisposable
    {
        string GetUrl();
        string GetUrlIniItem();
        string CreateServerQueryWithContext(string query);

        void SetKey(string key);
        void SetContext(string context);
        void AddToContext(string context);
        string LoadContextFromIni(string item);
        string GetResponseFromServerResponse(string rawResponse);
        string GetResponse(string query);
        string GetQueryFromGui(string title);
        DataCollector GetCollectedData();
        void SetSplitMark2Context(string split = "");
        void SendData();

        /// <summary>
        /// IDisposable already declares Dispose, so one public Dispose method satisfies both.
        /// </summary>
        void Dispose();
    }
}
