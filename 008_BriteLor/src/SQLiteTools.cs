/*
 * Static helpers that read and change SQLite database files, mostly through the SQLiteDatabase
 * wrapper and sometimes through SQLiteConnection directly. Most methods open the file anew on
 * every call and build the SQL as text. Values are escaped with SqlText for single-quoted
 * literals, and names with SqlName/SqlIdent for double-quoted identifiers. Failures are absorbed
 * by returning a default or showing a MessageBox. A small columnNames table holds one chosen
 * column per table: SetColumnForName writes it, and GetColumnForName reads it back for the
 * ShowTable dialog. The other methods cover geometry_columns lookups, column changes, table
 * copies, and dictionaries loaded from embedded ';'-separated resources.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CyraDex.Lib;
using System.Reflection;
using System.Data;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Globalization;
using System.Data.SQLite;
using System.IO;
namespace BriteLor
{
    public static class SQLiteTools
    {
        /// <summary>
        /// Doubles every single quote so the value can sit inside '…'. For example, a'b becomes
        /// a''b. Null is returned unchanged.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }
        /// <summary>
        /// Doubles every double quote, for use inside a "…" identifier. For example, a"b becomes
        /// a""b.
        /// </summary>
        private static string SqlName(string value)
        {
            return value == null ? value : value.Replace("\"", "\"\"");
        }
        /// <summary>
        /// A null name yields "" (an empty quoted identifier), because concatenating null gives an
        /// empty string.
        /// </summary>
        private static string SqlIdent(string value)
        {
            return "\"" + SqlName(value) + "\"";
        }
        /// <summary>
        /// Shows the SQLiteTable dialog modally, then copies its results out. selectedIds is
        /// replaced by a new array sized to the dialog's selection. ukazat is read from a static
        /// member of SQLiteTable, not from the instance. Ids is passed by ref but never reassigned
        /// here.
        /// </summary>
        public static bool ShowTable(string inputFile, string tableName, ref uint[] selectedIds, ref uint[] Ids, out SortedDictionary<uint, string> changedNames, ref bool ukazat)
        {
            // Becomes "" when columnNames does not exist yet or the lookup fails.
            string colName = GetColumnForName(inputFile, tableName);
            using (SQLiteTable lt = new SQLiteTable(inputFile, tableName, selectedIds, Ids))
            {
                lt.SetColumnForName(colName);
                lt.ShowDialog();
                selectedIds = new uint[lt.selectedIDs.Count];
                lt.selectedIDs.CopyTo(selectedIds);
                changedNames = lt.changedNames;
                ukazat = SQLiteTable.ukazat;
                return lt.ok;
            }
        }
        public static string  GetColumnForName(string inputFile, string tableName)
        {
            SQLiteDatabase db = new SQLiteDatabase(inputFile);
            try
            {
                return db.ExecuteScalar("SELECT name FROM columnNames WHERE tab = '" + SqlText(tableName) + "'");
            }
            catch (Exception ex) { }
            return "";
        }
        public static int GetNumberOfTabs(string inputFile, string tableName)
        {
            SQLiteDatabase db = new SQLiteDatabase(inputFile);
            try
            {
                // Counts the rows stored for this table. The result is -1 when the query fails,
                // for example before columnNames has been created.
                DataTable result = db.GetDataTable("SELECT count(*) FROM columnNames WHERE tab = '" + SqlText(tableName) + "'");
                return int.Parse(result.Rows[0][0].ToString());
            }
            catch (Exception ex) { }
            return -1;
        }
        public static void SetColumnForName(string inputFile, string tableName, string columnName)
        {
            SQLiteDatabase db = new SQLiteDatabase(inputFile);
            try
            {
                // Creating the table first lets the very first call succeed on a fresh file.
                db.ExecuteNonQuery("CREATE TABLE IF NOT EXISTS columnNames (tab TEXT, name TEXT);");
                string str;
                // UPDATE is used only when exactly one row exists. Any other count, including 0 or
                // more than 1, inserts a new row.
                if (GetNumberOfTabs(inputFile, tableName) == 1)
                {
                    str = "UPDATE columnNames SET name = '" + SqlText(columnName) + "' WHERE tab = '" + SqlText(tableName) + "'";
                }
                else
                {
                    str = "INSERT INTO columnNames (tab, name) VALUES ('" + SqlText(tableName) + "', '" + SqlText(columnName) + "')";
                }
                db.ExecuteNonQuery(str);
            }
            catch (Exception ex) { }
        }
        public static void AddColumnDouble(string inputFile, string tableName, string colName)
        {
            try
            {
                SQLiteDatabase db = new SQLiteDatabase(inputFile);
                // Failures are ignored silently, for example when the column already exists or the
                // table is missing.
                System.String insertQuery = "ALTER TABLE " + SqlIdent(tableName) + " ADD " + SqlIdent(colName) + " DOUBLE PRECISION";
                db.ExecuteNonQuery(insertQuery);
            }
            catch
            {
            }
        }
        public static void AddColumn(string inputFile, string tableName, string colName, string colType)
        {
            try
            {
                SQLiteDatabase db = new SQLiteDatabase(inputFile);
                // colType is appended verbatim, so it must be a valid SQLite type name. The table
                // name here is quoted as a string literal rather than with SqlIdent.
                String insertQuery = "ALTER TABLE '" + SqlText(tableName) + "' ADD " + SqlIdent(colName) + " " + colType;
                db.ExecuteNonQuery(insertQuery);
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("Sloupec " + colName + " se nepodařilo vytvořit.");
            }
        }
        /// <summary>
        /// Removes a column by rebuilding the table. It copies every other listed column into a
        /// table named nova, drops the original, and renames nova back. Example: columns [a, b, c]
        /// with colName b copies "a","c".
        /// </summary>
        public static void DelColumn(string inputFile, string tableName, string colName, List<string> columns)
        {
            // vlastni dotaz
            try
            {
                SQLiteDatabase db = new SQLiteDatabase(inputFile);
                string select = "";
                foreach (string colN in columns)
                {
                    if (colN != colName)
                    {
                        select += SqlIdent(colN) + ",";
                    }
                }
                // Strips the trailing comma. If no column remains, select is empty and
                // Substring(0, -1) throws, which lands in the message below.
                select = select.Substring(0, select.Length - 1);
                // Fails if a table named nova already exists, and that failure stops the method
                // before the drop.
                string insertQuery = "CREATE TABLE nova AS SELECT " + select + " FROM '" + SqlText(tableName) + "'";
                db.ExecuteNonQuery(insertQuery);
                string dropQuery = "DROP TABLE IF EXISTS '" + SqlText(tableName) + "'";
                db.ExecuteNonQuery(dropQuery);
                string renameQuery = "ALTER TABLE nova RENAME TO '" + SqlText(tableName) + "'";
                db.ExecuteNonQuery(renameQuery);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Sloupec " + colName + " se nepodařilo smazat.");
            }
        }
        public static void CalcColumn(string inputFile, string tableName, string vyraz)
        {
            // vlastni dotaz
            try
            {
                SQLiteDatabase db = new SQLiteDatabase(inputFile);
                // vyraz is appended verbatim after SET, so it must be a complete assignment list
                // such as X = Y * 2. With no WHERE clause, every row is updated.
                string sql = "UPDATE '" + SqlText(tableName) + "' SET " + vyraz;
                db.ExecuteNonQuery(sql);
            }
            catch { MessageBox.Show("Operace neproběhla úspěšně"); }
        }
        public static int GetGeometryType(string inputFile, string tableName)
        {
            try
            {
                SQLiteDatabase db = new SQLiteDatabase(inputFile);
                // f_table_name is compared against the lower-cased table name.
                string query = "SELECT geometry_type FROM geometry_columns WHERE f_table_name = \"" + SqlName(tableName.ToLower()) + "\"";
                DataTable result = db.GetDataTable(query);
                string vys = "";
                try
                {
                    vys = result.Rows[0][0].ToString();
                }
                catch (Exception ex) { }
                int res;
                // A missing row leaves vys empty, and a non-numeric value also fails TryParse. In
                // both cases res stays 0, which is also the result of any outer error.
                int.TryParse(vys, out res);
                return res;
            }
            catch (Exception ex)
            { return 0; }
        }
        public static string GetColumnName_Type(string database, string table)
        {
            try
            {
                SQLiteDatabase db = new SQLiteDatabase(database);
                string query = "PRAGMA table_info(\"" + SqlName(table) + "\")";
                DataTable dt = db.GetDataTable(query);
                string columns = "";
                foreach (DataRow row in dt.Rows)
                {
                    string name = row["name"].ToString();
                    string type = row["type"].ToString();
                    // Builds one "[name - type]," entry per column. For example, "[X - DOUBLE],[Y
                    // - DOUBLE]," keeps its trailing comma. An unknown table returns "".
                    string namtype = "[" + name + " - " + type + "],";
                    columns += namtype;
                }
                return columns;
            }
            catch (Exception ex) { }
            return "";
        }
        public static void SetXYRow(string inputFile, string tableName, string fid, string x, string y)
        {
            // vlastni dotaz
            try
            {
                string connectionString = string.Format("Data Source={0}", inputFile);
                using (SQLiteConnection conn = new SQLiteConnection(connectionString))
                {
                    conn.Open();
                    // Values are bound as parameters and stored as the given strings. Only the
                    // table name is spliced into the text. If no row matches the fid, nothing
                    // changes and no error is raised.
                    string sql = "UPDATE " + SqlIdent(tableName) + " SET X = @x, Y = @y WHERE OGC_FID = @fid";
                    using (SQLiteCommand cmd = new SQLiteCommand(sql, conn))
                    {
                        cmd.Parameters.AddWithValue("@x", x);
                        cmd.Parameters.AddWithValue("@y", y);
                        cmd.Parameters.AddWithValue("@fid", fid);
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch { MessageBox.Show("Operace neproběhla úspěšně"); }
        }
        public static List<string> GetTablesNames(string dbPath)
        {
            List<string> fieldNames = new List<string>();
            try
            {
                SQLiteDatabase db = new SQLiteDatabase(dbPath);
                string query = "SELECT name FROM sqlite_master WHERE type = 'table'";
                DataTable result = db.GetDataTable(query);
                foreach (DataRow tableRow in result.Rows)
                {
                    fieldNames.Add(tableRow["name"].ToString());
                }
                return fieldNames;
            }
            catch (Exception ex) { MessageBox.Show(ex.Message); }
            // After an error the message is shown and whatever was collected so far is returned.
            return fieldNames;
        }
        public static DataTable GetWholeTable(string dbPath, string table)
        {
            string connectionStringDesigner = string.Format("Data Source={0}", dbPath);
            DataTable dataTable = new DataTable();
            using (SQLiteConnection conn = new SQLiteConnection(connectionStringDesigner))
            {
                // Loads at most the first 10 rows. Fill opens and closes the connection itself.
                // There is no catch here, so errors reach the caller.
                using (SQLiteDataAdapter adapter = new SQLiteDataAdapter("select * from " + SqlIdent(table) + " limit 10", conn))
                {
                    dataTable = new DataTable();
                    dataTable.Locale = CultureInfo.InvariantCulture;
                    adapter.Fill(dataTable);
                }
            }
            return dataTable;
        }
        public static string GetNameOfGeometryColumn(string dbPath, string table)
        {
            try
            {
                SQLiteDatabase db = new SQLiteDatabase(dbPath);
                string query = string.Format("SELECT f_geometry_column FROM geometry_columns WHERE f_table_name = '{0}'", SqlText(table));
                DataTable result = db.GetDataTable(query);
                // When the table has no geometry_columns entry, Rows[0] throws, and the result is
                // a message plus string.Empty.
                return result.Rows[0][0].ToString();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return string.Empty;
        }
        public static bool CreateNewTable(string dbPath, string table, string stara)
        {
            try
            {
                SQLiteDatabase db = new SQLiteDatabase(dbPath);
                // The WHERE 0 filter matches no rows, so the new table gets the old one's columns
                // but no data. True is returned whatever count ExecuteNonQuery reports.
                string query = string.Format("CREATE TABLE {0} AS SELECT * FROM {1} WHERE 0", SqlIdent(table), SqlIdent(stara));
                int result = db.ExecuteNonQuery(query);
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return false;
        }
        public static bool MoveDataBetweenTables(string dbPath, string from, string to)
        {
            try
            {
                SQLiteDatabase db = new SQLiteDatabase(dbPath);
                // SELECT * into INSERT matches by position, so both tables need the same number
                // and order of columns. A table made by CreateNewTable meets this.
                string query = string.Format("INSERT INTO {0} SELECT * FROM {1}", SqlIdent(to), SqlIdent(from));
                int result = db.ExecuteNonQuery(query);
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Reads an embedded resource line by line. Each line is split on ';', and the first field
        /// becomes the key and the second the value. Lines with fewer than two fields are skipped,
        /// and fields after the second are ignored.
        /// </summary>
        public static Dictionary<TKey, TVal> GetDictionaryFromCSV<TKey, TVal> (string resourceName, Func<string,TKey> funcKey, Func<string, TVal> funcVal)
        {
            Dictionary<TKey, TVal> dict = new Dictionary<TKey, TVal>();
            try
            {
                Assembly assembly = Assembly.GetExecutingAssembly();

                string[] resourceNames = assembly.GetManifestResourceNames();

                TVal val; TKey key;

                using (Stream stream = assembly.GetManifestResourceStream(resourceName))
                {
                    using (StreamReader reader = new StreamReader(stream, System.Text.Encoding.UTF8))
                    {
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            string[] splitLine = line.Split(';');
                            if (splitLine.Length > 1)
                            {
                                key = funcKey.Invoke(splitLine[0]);
                                val = funcVal.Invoke(splitLine[1]);
                                // Add throws on a repeated key. The catch then shows the error and
                                // returns the entries read up to that line. A missing resource
                                // gives a null stream, which also ends in the catch with an empty
                                // dictionary.
                                dict.Add(key, val);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\n\n" + ex.StackTrace);
            }
            return dict;
        }
        public static Dictionary<string,string> GetDictionaryFromCSV(string resourceName)
        {
            return GetDictionaryFromCSV<string, string>(resourceName, (s) => {return s; }, (s) => { return s; });
        }
        public static Dictionary<string, double> GetDictionaryFromCSVdouble(string resourceName)
        {
            // Keys stay as text, and each value goes through Tool.InvariantParse.
            return GetDictionaryFromCSV<string,double>(resourceName, (s) => { return s; }, (s) => { return Tool.InvariantParse(s); });
        }
        public static Dictionary<int, double> GetDictionaryFromCSVintDouble(string resourceName)
        {
            return GetDictionaryFromCSV<int, double>(resourceName, (s) => { return s.ToInt(); }, (s) => { return Tool.InvariantParse(s); });
        }
    }


}
