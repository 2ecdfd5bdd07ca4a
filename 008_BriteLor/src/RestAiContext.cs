/*
 * Builds a RestAPI for the "/" + aiClientType endpoint and returns its GET body, or "" on failure.
 */
using System;

namespace BriteLor
{
    public class RestAiContext
    {
        public static String Get(string aiClientType)
        {
            RestAPI rest = RestAPI.GetFromIni("/" + aiClientType);
            return rest.GetData();
        }
    }
}
