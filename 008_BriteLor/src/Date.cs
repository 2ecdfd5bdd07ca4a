using System;

namespace BriteLor
{
   public class Date
    {
       private static int DATE_ROW = 0;
       private static int TIME_ROW = 1;
       public static DateTime GetDateTime(){
           return DateTime.Now;
       }

       /// <summary>
       /// Takes piece i of the default date-time text after splitting on spaces: 0 is the date, 1
       /// the time (all after the date, with AM/PM where the culture has it).
       /// </summary>
       private static string Get(int i)
        {
            
            // The default culture sets this text's format, including which piece comes first.
            string s = GetDateTime().ToString();
            string[] s2 = s.Split(' ');
            return i == TIME_ROW ? s.Substring(s.IndexOf(' ') + 1) : s2[i];
        }

       public static string GetDate(){
           return Get(DATE_ROW);
       }

       public static string GetTime()
       {
           return Get(TIME_ROW);
       }
    }
}
