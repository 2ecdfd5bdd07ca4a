/*
 * Runs Python scripts through the interpreter bundled under the application base directory and
 * hands data to them only as command-line arguments. Each method builds its own ProcessStartInfo
 * with no window and redirected standard output, and quotes paths and text through QuoteArgument.
 * The WPS and WFS calls save the script output to log files in the WmsCache folder. The two SQLite
 * column methods read the output and drop it. Vocativ, GetKuAndName and GetKuByPol return the
 * output as a string or as a list. No state is kept between calls, so the methods can be called in
 * any order.
 */
using CyraDex.Lib;
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

namespace BriteLor
{
    public class PythonRunner
    {
        /// <summary>
        /// Wraps one value in double quotes so the child process reads it as one argument, even if
        /// it holds spaces, quotes or backslashes. A null value becomes an empty quoted argument.
        /// </summary>
        private static string QuoteArgument(string value)
        {
            if (value == null)
            {
                return "\"\"";
            }
            // Backslashes that come just before a quote are doubled, and the quote is escaped. For
            // example, a"b becomes a\"b.
            string escaped = Regex.Replace(value, @"(\\*)""", @"$1$1\""");
            // Backslashes at the very end are doubled so that they do not escape the closing
            // quote. For example, C:\dir\ becomes "C:\dir\\".
            escaped = Regex.Replace(escaped, @"(\\+)$", @"$1$1");
            return "\"" + escaped + "\"";
        }

        /// <summary>
        /// Nx goes onto the command line unquoted, so it should be a single token with no spaces or
        /// quotes.
        /// </summary>
        public static void ExecuteWPS(string inputPath, string outputPath, string Nx)
        {
            ProcessStartInfo start = new ProcessStartInfo();
            string appPath = AppDomain.CurrentDomain.BaseDirectory;
            start.FileName = appPath + "/Python/Python38/python.exe";
            start.Arguments = string.Format(" {0} {1} {2} {3}", "\"" + appPath + "/Python/test_wps.py\"", QuoteArgument(inputPath), QuoteArgument(outputPath), Nx);
            start.UseShellExecute = false;
            start.CreateNoWindow = true;
            start.RedirectStandardOutput = true;
            using (Process process = Process.Start(start))
            {
                using (StreamReader reader = process.StandardOutput)
                {
                    // StreamWriter does not create missing folders, so the cache folder is made
                    // first. The call does nothing if the folder already exists.
                    Directory.CreateDirectory(DmtPath.GetLocalDmtPath("WmsCache"));
                    // Passing false overwrites the log, so it holds only the output of the latest
                    // run.
                    using (StreamWriter sw = new StreamWriter(DmtPath.GetLocalDmtPath("WmsCache\\wps_rain.log"), false))
                    {
                        // ReadToEnd blocks until the script closes its output, so the method
                        // returns only once the script has finished writing.
                        sw.Write(reader.ReadToEnd());
                    }
                }
            }
        }

        /// <summary>
        /// Works like ExecuteWPS, but every argument is quoted and the output goes to its own log.
        /// </summary>
        public static void ExecuteWFS(string inputPath, string outputPath, string gdalbinPath)
        {
            ProcessStartInfo start = new ProcessStartInfo();
            string appPath = AppDomain.CurrentDomain.BaseDirectory;
            start.FileName = appPath + "/Python/Python38/python.exe";
            start.Arguments = string.Format(" {0} {1} {2} {3}", "\"" + appPath + "/Python/test_wfs.py\"", QuoteArgument(inputPath), QuoteArgument(outputPath), QuoteArgument(gdalbinPath));
            start.UseShellExecute = false;
            start.CreateNoWindow = true;
            start.RedirectStandardOutput = true;
            using (Process process = Process.Start(start))
            {
                using (StreamReader reader = process.StandardOutput)
                {
                    Directory.CreateDirectory(DmtPath.GetLocalDmtPath("WmsCache"));
                    using (StreamWriter sw = new StreamWriter(DmtPath.GetLocalDmtPath("WmsCache\\wfs_bpej.log"), false))
                    {
                        sw.Write(reader.ReadToEnd());
                    }
                }
            }
        }

        public static void AddColumn2Sqlite(string database, string table_name, string column_name, string column_type)
        {
            ProcessStartInfo start = new ProcessStartInfo();
            string appPath = AppDomain.CurrentDomain.BaseDirectory;
            start.FileName = appPath + "/Python/Python38/python.exe";
            // Skript leží v lokální složce DMRCuzk jako ostatní skripty dat (vocativ.py, getKU.py).
            start.Arguments = QuoteArgument(DmtPath.GetLocalDmtPath("DMRCuzk\\addcolumn.py")) + "  " + QuoteArgument(database) + "  " + QuoteArgument(table_name) + " " + QuoteArgument(column_name) + " " + QuoteArgument(column_type);
            start.UseShellExecute = false;
            start.CreateNoWindow = true;
            start.RedirectStandardOutput = true;
            using (Process process = Process.Start(start))
            {
                // The output is read fully before WaitForExit so that the script cannot stall on a
                // full output pipe. The text itself is not used.
                string result = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
            }
        }

        public static string Vocativ(string jmeno)
        {
            ProcessStartInfo start = new ProcessStartInfo();
            string appPath = AppDomain.CurrentDomain.BaseDirectory;
            start.FileName = appPath + "/Python/Python38/python.exe";
            // Cesta ke skriptu i jméno jdou v uvozovkách, jméno s mezerou je jeden argument.
            start.Arguments = QuoteArgument(DmtPath.GetLocalDmtPath("DMRCuzk\\vocativ.py")) + " " + QuoteArgument(jmeno);
            start.UseShellExecute = false;
            start.CreateNoWindow = true;
            start.RedirectStandardOutput = true;
            using (Process process = Process.Start(start))
            {
                string text = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                // Only the first line of output is returned. For example, "A\r\nB" gives "A", and
                // empty output gives "".
                string firstRow = text.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None)[0];
                return firstRow;

            }
        }

        /// <summary>
        /// Mirrors AddColumn2Sqlite with one argument fewer, and its output is also discarded.
        /// </summary>
        public static void DeleteColumnFromSqlite(string database, string table_name, string column_name)
        {
            ProcessStartInfo start = new ProcessStartInfo();
            string appPath = AppDomain.CurrentDomain.BaseDirectory;
            start.FileName = appPath + "/Python/Python38/python.exe";
            start.Arguments = QuoteArgument(DmtPath.GetLocalDmtPath("DMRCuzk\\deletecolumn.py")) + "  " + QuoteArgument(database) + "  " + QuoteArgument(table_name) + " " + QuoteArgument(column_name) + " ";
            start.UseShellExecute = false;
            start.CreateNoWindow = true;
            start.RedirectStandardOutput = true;
            using (Process process = Process.Start(start))
            {
                string result = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
            }
        }

        public static string GetKuAndName(double x, double y)
        {
            // ToString uses the current culture, which may write a decimal comma. The comma is
            // replaced so that the script always gets a period; for example, 14,25 becomes 14.25.
            string _x = x.ToString();
            _x = _x.Replace(',', '.');
            string _y = y.ToString();
            _y = _y.Replace(',', '.');
            string result = "";
            string gpkgPath = DmtPath.GetLocalDmtPath("DMRCuzk\\mapovelisty.gpkg");
            string pythonPath = DmtPath.GetLocalDmtPath("DMRCuzk\\getKU.py");
            ProcessStartInfo start = new ProcessStartInfo();
            string appPath = AppDomain.CurrentDomain.BaseDirectory;
            start.FileName = appPath + "/Python/Python38/python.exe";
            // Cesty jdou v uvozovkách, cesta s mezerou je jeden argument.
            start.Arguments = QuoteArgument(pythonPath) + " " + QuoteArgument(gpkgPath) + " " + _x + " " + _y;
            start.UseShellExecute = false;
            start.CreateNoWindow = true;
            start.RedirectStandardOutput = true;
            using (Process process = Process.Start(start))
            {
                result = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
            }
            // The raw output is returned, including any line break. If the script printed nothing,
            // the result is "".
            return result;
        }

        /// <summary>
        /// Calls the same script with a polygon file path in place of coordinates.
        /// </summary>
        public static System.Collections.Generic.List<string> GetKuByPol(string polPath)
        {
            string result = "";
            string gpkgPath = DmtPath.GetLocalDmtPath("DMRCuzk\\mapovelisty.gpkg");
            string pythonPath = DmtPath.GetLocalDmtPath("DMRCuzk\\getKU.py");
            ProcessStartInfo start = new ProcessStartInfo();
            string appPath = AppDomain.CurrentDomain.BaseDirectory;
            start.FileName = appPath + "/Python/Python38/python.exe";
            start.Arguments = QuoteArgument(pythonPath) + " " + QuoteArgument(gpkgPath) + " " + QuoteArgument(polPath);
            start.UseShellExecute = false;
            start.CreateNoWindow = true;
            start.RedirectStandardOutput = true;
            using (Process process = Process.Start(start))
            {
                result = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
            }
            // Output that is exactly a lone line break means no results, so an empty list is
            // returned.
            if (result == "\r\n")
            {
                return new System.Collections.Generic.List<string>();
            }
            // Results are separated by "!" and empty pieces are dropped. For example, "A!B!" gives
            // the list A, B.
            string[] res_split = result.Split(new[] { "!" }, StringSplitOptions.RemoveEmptyEntries);
            System.Collections.Generic.List<string> to_ret = new System.Collections.Generic.List<string>();
            foreach (string res in res_split)
            {
                to_ret.Add(res);
            }
            return to_ret;
        }
    }
}
