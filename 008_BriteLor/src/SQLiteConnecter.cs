/*
 * Adds table operations that return bool on top of SQLiteDatabase. Each one takes statement text
 * from SQLQueriesGenerator and runs it. ExecuteQuery runs each statement on a fresh connection and
 * turns a failure into a message box and false. InsertIntoTableWithoutCommit runs inside the
 * transaction held by the base class instead, so StartTransaction must come before it and
 * EndTransaction after it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;

namespace BriteLor
{
    public class SQLiteConnecter : SQLiteDatabase
    {
        public SQLiteConnecter(string dbPath) : base(dbPath)
        {
        }

        private bool ExecuteQuery(string query) {

            try
            {
                base.ExecuteNonQuery(query);
                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
            return false;
        }

        public bool CreateTable(string tableName, List<string> columns)
        {
            // Argument errors from the generator are thrown here, before ExecuteQuery's catch, so
            // they reach the caller instead of becoming false.
            string query = SQLQueriesGenerator.GenerateCreateTableQuery(tableName, columns);
            return ExecuteQuery(query);
        }

        public bool InsertIntoTable(string table, List<string> columns, List<string> values)
        {
            string query = SQLQueriesGenerator.GenerateInsertQuery(table, columns, values);
            return ExecuteQuery(query);
        }

        public bool InsertIntoTableWithoutCommit(string table, List<string> columns, List<string> values)
        {
            string query = SQLQueriesGenerator.GenerateInsertQuery(table, columns, values);
            // A failure returns false without a message, and the transaction stays open.
            return ExecuteQueryWithoutCommit(query);
        }

        public void TryDeleteTable(string table)
        {
            try
            {
                // Any error, such as a missing table, is swallowed without a message.
                base.ExecuteNonQuery(SQLQueriesGenerator.DeleteTable(table));
            }
            catch (Exception) { }
        }

        public bool CreateNewTableWithSchema(string newTable, string oldTable)
        {
            return ExecuteQuery(SQLQueriesGenerator.NewTableWithSchema(newTable, oldTable));
        }
        public bool Parcely_kn_def_Join_Tables(List<string> layers, string newtable)
        {
            return ExecuteQuery(SQLQueriesGenerator.Parcely_kn_def_Join_Tables(layers, newtable));
        }

        public bool Parcely_kn_p_Join_Tables(List<string> layers, string newLayer, string kn_def_layer)
        {
            return ExecuteQuery(SQLQueriesGenerator.Parcely_kn_p_Join_Tables(layers,newLayer, kn_def_layer));
        }

        public List<string> GetTables(string filtr)
        {
            // The query returns one column per row, so table[0] is the table name.
            DataTable tables = GetDataTable(SQLQueriesGenerator.GetTablesNames(filtr));
            List<string> tablesList = new List<string>();
            foreach (DataRow table in tables.Rows)
            {
                tablesList.Add(table[0].ToString());
            }
            return tablesList;
        }
    }
}
