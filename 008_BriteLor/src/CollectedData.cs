/*
 * Builds one record per question and turns any object into a flat JSON object by reading its
 * public properties through reflection. The constructor fills the session id, a numeric id parsed
 * from the ini, the date and the question type. Callers in this document set the question, time,
 * context and response later. SerializeToJson writes each property as "name": value through
 * FormatValue, which escapes strings with Geminiclient.JsonText, except a non-empty "response"
 * that is inserted as raw JSON.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BriteLor
{
    public class CollectedData : CollectedDataGenerated
    {
        public CollectedData(string question_type, string sessionId)
        {
            session_id = sessionId;
            // int.Parse throws on a non-numeric string, so the record cannot be created unless the
            // ini value is an integer.
            hasp_id = int.Parse(CyraDex.Lib.Ini.GetHaspIdi());
            date = Date.GetDate();
            type = question_type;
        }

        public static string SerializeToJson(object obj)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            var props = obj.GetType().GetProperties();
            bool first = true;
            foreach (var prop in props)
            {
                if (!first)
                    sb.Append(", ");

                string propName = prop.Name;
                var value = prop.GetValue(obj, null);
                string valueStr = FormatValue(value, propName);

                sb.AppendFormat("\"{0}\": {1}", propName, valueStr);
                first = false;
            }
            // Every object ends in "}," so several of them can simply be concatenated.
            // DataCollector.GetJson removes the final comma. Example: type "a" and hasp_id 5 give
            // {"type": "a", "hasp_id": 5},.
            sb.Append("},");
            return sb.ToString();
        }

        private static string FormatValue(object value, string propertyName)
        {
            if (value == null)
                return "null";

            if (value is string)
                // response je JSON odpovědi serveru (po chybě prázdný: "")
                return propertyName == "response" && (string)value != "" ? (string)value : "\"" + Geminiclient.JsonText((string)value) + "\"";

            if (value is List<string>)
            {
                // Assuming context is a list of strings
                List<string> context = (List<string>)value;
                StringBuilder sb = new StringBuilder();
                sb.Append("[");

                for (int i = 0; i < context.Count; i++)
                {
                    sb.AppendFormat("\"{0}\"", Geminiclient.JsonText(context[i]));

                    // Add comma if it's not the last element
                    if (i < context.Count - 1)
                        sb.Append(", ");
                }

                sb.Append("]");
                return sb.ToString();
            }

            // Elements of a string array go out unquoted and unescaped, so each one must already
            // be JSON text. Example: {"1", "\"a\""} gives [1, "a"].
            if (value is string[])
            {
                // Assuming context is a list of strings
                string[] context = (string[])value;
                StringBuilder sb = new StringBuilder();
                sb.Append("[");

                for (int i = 0; i < context.Length; i++)
                {
                    sb.AppendFormat("{0}", context[i]);

                    // Add comma if it's not the last element
                    if (i < context.Length - 1)
                        sb.Append(", ");
                }

                sb.Append("]");
                return sb.ToString();
            }

            // Any other type uses ToString, so an int 42 is written as 42.
            return value.ToString();
        }


    }
}
