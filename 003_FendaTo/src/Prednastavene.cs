/*
 * Stores a list of WFS services as a semicolon-separated file with name, URL, login and password
 * per line. ReStore copies a backup into place when the file is missing. Read parses the file into
 * a four-column DataTable, and Write saves such a table back in the same order.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using CyraDex.Lib;
using System.IO;
using System.Windows.Forms;

namespace FendaTo
{
    /// <summary>
    /// Read adds these columns in this order, and Write depends on that order because it reads
    /// fields by index.
    /// </summary>
    class Columns
    {
        public static string name = "name";
        public static string url = "url";
        public static string login = "login";
        public static string password = "password";
    }

    class Prednastavene
    {
        static string prednastavenePath = DmtPath.GetLocalDmtPath("wfs_prednastavene.csv");
        static string prednastaveneBackUpPath = DmtPath.GetLocalDmtPath("wfs_prednastavene_backup.csv");
        public static void ReStore()
        {
            // The copy runs only when the file is missing, so an existing file is never
            // overwritten. If the backup is absent, File.Copy throws and the user sees a message.
            if (!File.Exists(prednastavenePath))
            {
                try
                {
                    File.Copy(prednastaveneBackUpPath, prednastavenePath);
                }
                catch (Exception)
                {
                    MessageBox.Show("Nenalezen soubor s přednastavenými WFS službami.");
                }
            }
        }

        public static string[] GetColumnAsArray(DataTable table, string columnName)
        {
            // Field<string> yields null for DBNull cells, and an unknown column name throws.
            string[] s = table.AsEnumerable().Select(row => row.Field<string>(columnName)).ToArray();
            return s;
        }

        public static DataTable Read()
        {
            DataTable prednastavene = new DataTable();
            string filePath = prednastavenePath;
            prednastavene = new DataTable("prednastavene");
            prednastavene.Columns.Add(Columns.name, typeof(string));
            prednastavene.Columns.Add(Columns.url, typeof(string));
            prednastavene.Columns.Add(Columns.login, typeof(string));
            prednastavene.Columns.Add(Columns.password, typeof(string));
            // A missing file throws here rather than returning null. The reader honours a byte
            // order mark if present.
            using (FileStream fs = File.OpenRead(filePath))
            using (StreamReader reader = new StreamReader(fs, Encoding.UTF8, true, 128))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // Empty lines are skipped, but a line with fewer than four fields makes the
                    // whole read return null. Fields past the fourth are ignored.
                    if (line != "")
                    {
                        try
                        {
                            string[] splitLine = line.Split(';');

                            DataRow prednastavenyRow = prednastavene.NewRow();
                            prednastavenyRow[Columns.name] = splitLine[0];
                            prednastavenyRow[Columns.url] = splitLine[1];
                            prednastavenyRow[Columns.login] = splitLine[2];
                            prednastavenyRow[Columns.password] = splitLine[3];
                            prednastavene.Rows.Add(prednastavenyRow);
                        }
                        catch (Exception)
                        {
                            return null;
                        }
                    }
                }
            }
            return prednastavene;
        }

        public static void Write(DataTable table)
        {
            using (StreamWriter writer = new StreamWriter(prednastavenePath))
            {
                string newLine;
                foreach (DataRow row in table.Rows)
                {
                    // A value containing a semicolon or line break would not read back as the same
                    // row.
                    newLine = String.Format("{0};{1};{2};{3}", row[0].ToString(),
                        row[1].ToString(), row[2].ToString(), row[3].ToString());
                    writer.WriteLine(newLine);
                }
            }

        }
    }
}
