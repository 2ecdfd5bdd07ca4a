/*
 * Keeps one session's records in a list and joins them into a JSON array. Get creates each record
 * with the collector's session id and stores it, and GetJson concatenates their serialized forms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BriteLor
{
    public class DataCollector : List<CollectedData>
    {
        string url { get; set; }
        Guid sessionId { get; set; }

        public DataCollector()
        {
            this.sessionId = Guid.NewGuid();
        }

        public CollectedData Get(string question, string type)
        {
            var collected = new CollectedData(type, sessionId.ToString()) { question = question };
            this.Add(collected);
            return collected;
        }

        public string GetJson()
        {
            var json = new StringBuilder();
            json.Append("[");
            this.ForEach(collect =>
            {
                json.Append(CollectedData.SerializeToJson(collect));
            });
            // čárka za posledním záznamem; bez záznamů zůstane "["
            if (this.Count > 0)
                json[json.Length - 1] = ' ';
            // With two records the text is "[{...},{...}," and its last comma becomes a space
            // before "]" is added. With none the result is "[]".
            json.Append("]");
            return json.ToString();
        }
    }
}
