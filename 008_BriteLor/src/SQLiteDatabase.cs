/*
 * Wraps System.Data.SQLite around a stored connection string. Each query method opens a new
 * connection, runs one statement and closes it, so calls share no state. The exception is the
 * explicit transaction: StartTransaction keeps a connection and a transaction in fields,
 * ExecuteQueryWithoutCommit runs statements on them, and EndTransaction commits and releases both.
 * Update, Insert and Delete build their statements by formatting: values are single-quoted, but
 * table names, column names and where clauses go in as given.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Windows.Forms;

namespace BriteLor
{
    public class SQLiteDatabase
    {
        String dbConnection;
        public SQLiteDatabase(String inputFile)
        {
            // Example: "data.db" gives "Data Source=data.db".
            this.dbConnection = String.Format("Data Source={0}", inputFile);
        }

        public SQLiteDatabase(Dictionary<string,string> connectionOpts)
        {
            String str = "";

            foreach (KeyValuePair<string, string> row in connectionOpts)
            {
                str += String.Format("{0}={1}; ", row.Key, row.Value);
            }

            // str.Length is read before trimming, so the cut only removes the trailing space and
            // the final semicolon stays. Example: {Data Source=a.db, Version=3} gives "Data
            // Source=a.db; Version=3;". An empty dictionary makes the length -1 and throws
            // ArgumentOutOfRangeException.
            str = str.Trim().Substring(0, str.Length - 1);
            this.dbConnection = str;
        }

        public DataTable GetDataTable(string sql)
        {
            DataTable dt = new DataTable();
            try
            {
                using SQLiteConnection cnn = new SQLiteConnection(dbConnection);
                cnn.Open();
                using SQLiteCommand mycommand = new SQLiteCommand(cnn);
                mycommand.CommandText = sql;
                using SQLiteDataReader reader = mycommand.ExecuteReader();
                // Load reads every row and builds the columns from the reader's schema.
                dt.Load(reader);
                reader.Close();
                cnn.Close();
            }
            catch (Exception)
            {
                // The catch rethrows unchanged; the using declarations still dispose the reader,
                // command and connection.
                throw;
            }
            return dt;
        }

        public int ExecuteNonQuery(string sql)
        {
            using SQLiteConnection cnn = new SQLiteConnection(dbConnection);
            cnn.Open();
            using SQLiteCommand mycommand = new SQLiteCommand(cnn);
            mycommand.CommandText = sql;
            int rowsUpdated = mycommand.ExecuteNonQuery();
            cnn.Close();
            return rowsUpdated;
        }

        public String ExecuteScalar(String sql)
        {
            using SQLiteConnection cnn = new SQLiteConnection(dbConnection);
            cnn.Open();
            using SQLiteCommand mycommand = new SQLiteCommand(cnn);
            mycommand.CommandText = sql;
            object value = mycommand.ExecuteScalar();
            cnn.Close();
            // No row returns null and yields "". A SQL NULL comes back as DBNull, whose ToString
            // is also "".
            if (value != null)
            {
                return value.ToString();
            }
            return "";
        }

        public bool Update(String tableName, Dictionary<String, String> data, String where)
        {
            String vals = "";
            Boolean returnCode = true;
            // An empty dictionary leaves no assignments, so the statement fails to run and the
            // method returns false.
            if (data.Count >= 1)
            {
                foreach (KeyValuePair<String, String> val in data)
                {
                    // Example: {name: O'Neil} adds " name = 'O''Neil',". The trailing comma is cut
                    // just below.
                    vals += String.Format(" {0} = '{1}',", val.Key.ToString(), val.Value.ToString().Replace("'", "''"));
                }
                vals = vals.Substring(0, vals.Length - 1);
            }
            try
            {
                this.ExecuteNonQuery(String.Format("update {0} set {1} where {2};", tableName, vals, where));
            }
            catch
            {
                // Unlike Insert and Delete, a failure here returns false without showing a
                // message.
                returnCode = false;
            }
            return returnCode;
        }

        public bool Delete(String tableName, String where)
        {
            Boolean returnCode = true;
            try
            {
                this.ExecuteNonQuery(String.Format("delete from {0} where {1};", tableName, where));
            }
            catch (Exception fail)
            {
                MessageBox.Show(fail.Message);
                returnCode = false;
            }
            return returnCode;
        }

        public bool Insert(String tableName, Dictionary<String, String> data)
        {
            String columns = "";
            String values = "";
            Boolean returnCode = true;
            foreach (KeyValuePair<String, String> val in data)
            {
                columns += String.Format(" {0},", val.Key.ToString());
                // A null value is stored as an empty string.
                values += String.Format(" '{0}',", (val.Value ?? "").Replace("'", "''"));
            }
            // An empty dictionary makes the length -1, so Substring throws outside the try.
            columns = columns.Substring(0, columns.Length - 1);
            values = values.Substring(0, values.Length - 1);
            try
            {
                this.ExecuteNonQuery(String.Format("insert into {0}({1}) values({2});", tableName, columns, values));
            }
            catch (Exception fail)
            {
                MessageBox.Show(fail.Message);
                returnCode = false;
            }
            return returnCode;
        }

        public bool ClearDB()
        {
            DataTable tables;
            try
            {
                tables = this.GetDataTable("select NAME from SQLITE_MASTER where type='table' order by NAME;");
                foreach (DataRow table in tables.Rows)
                {
                    // ClearTable catches its own errors, so one failing table does not stop the
                    // loop. ClearDB returns false only when listing the tables fails.
                    this.ClearTable(table["NAME"].ToString());
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        public bool ClearTable(string table)
        {
            try
            {
                this.ExecuteNonQuery(String.Format("delete from {0};", table));
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Shared by the three transaction methods and null until StartTransaction runs.
        /// </summary>
        SQLiteTransaction transaction;
        SQLiteConnection trans_conn;
        public void StartTransaction()
        {
            trans_conn = new SQLiteConnection(dbConnection);
            trans_conn.Open();
            transaction = trans_conn.BeginTransaction();
        }

        public bool ExecuteQueryWithoutCommit(string sql)
        {
            try
            {
                using (SQLiteCommand command = new SQLiteCommand(sql, trans_conn, transaction))
                {
                    command.ExecuteNonQuery();
                }
                return true;
            }
            catch (Exception)
            {
                // A failed statement returns false and leaves the transaction open, so the
                // statements that succeeded can still be committed.
                return false;
            }
        }

        public void EndTransaction()
        {
            try
            {
                transaction.Commit();
            }
            finally
            {
                // finally releases the transaction and connection even when Commit throws, and the
                // exception still propagates. A new StartTransaction is needed before the next
                // uncommitted statement.
                transaction.Dispose();
                trans_conn.Close();
                trans_conn.Dispose();
            }
        }
    }
}
