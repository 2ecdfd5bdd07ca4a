/*
 * Looks up a cadastral area name in a local GeoPackage, using the last backslash-separated segment
 * of a path as the numeric area code. It returns "" for a non-numeric or empty segment, no
 * matching row, or any error.
 */
using CyraDex.Lib;
using System;
using System.Data;
using System.Linq;

namespace BriteLor
{
    public class GetKuNameByShpPath
    {
        public static string get(string path)
        {
            SQLiteDatabase db = new SQLiteDatabase(CyraDex.Lib.DmtPath.GetLocalDmtPath(@"DMRCuzk\mapovelisty.gpkg"));
            try
            {
                var split = path.Split(new char[] {'\\'});
                var kod=split.Last();
                // Only digits are accepted because the code is concatenated into the query text. A
                // trailing backslash leaves an empty segment and returns "".
                if (kod.Length == 0 || !kod.All(c => c >= '0' && c <= '9'))
                {
                    return "";
                }
                var dt = db.GetDataTable("select NAZEVKU from spravnijednotky where KODKU = " + kod);
                var text = dt.Rows[0][0].ToString();
                return text;
            }
            catch (Exception)
            {
                return "";
            }
        }
    }

    public class test
    {
        public static void testf(DataTable t)
        {
            var e = t;
        }
    }

}
