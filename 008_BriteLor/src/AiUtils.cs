/*
 * Gives the path of the AI settings INI file and the names of its Url, Context and Settings
 * sections and of a split item. GetKey uses these names to read the key from the Settings section.
 */
using System;
using System.Linq;
using CyraDex.Lib;
namespace BriteLor
{
    public class  AiUtils
    {
        private static string INI_FILE = "aiSettings.ini";
        private static string INI_URL_SECTION = "Url";
        private static string INI_CONTEXT_SECTION = "Context";
        private static string INI_SETTINGS_SECTION = "Settings";
        private static string SPLIT_MARK_ITEM = "split";

        public static string GetIniFile() {
            return DmtPath.GetLocalDmtPath(INI_FILE);
        }

        public static string GetIniUrlSection()
        {
            return INI_URL_SECTION;
        }

        public static string GetIniContextSection()
        {
            return INI_CONTEXT_SECTION;
        }

        public static string GetIniSettingsSection()
        {
            return INI_SETTINGS_SECTION;
        }

        public static string GetSplitMarkItem(){
            return SPLIT_MARK_ITEM;
        }

        public static string GetKey()
        {
            string key = "";
            // The key entry of the Settings section is read into key, which starts as an empty
            // string.
            Ini.ReadFromIni(GetIniFile(), GetIniSettingsSection(), "key", ref key);
            // The stored text is returned with its characters reversed, so a stored "abc" comes
            // back as "cba".
            char[] r = key.ToCharArray();
            Array.Reverse(r);
            string z = new string(r);
            return z;
        }

    }
}
