/*
 * Builds SQL statement text for SQLite and executes nothing. Create and insert check their
 * arguments, double-quote identifiers and single-quote values. Drop, copy-schema and the join
 * builders wrap table names in single quotes instead. Each join builder unions the given layer
 * tables in a CTE, narrows the rows with a join and inserts them into a target table that must
 * already exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BriteLor
{
    public class SQLQueriesGenerator
    {
        public static string GenerateCreateTableQuery(string tableName, List<string> columnNames)
        {
            // Throws ArgumentException for a blank table name or a null or empty column list.
            if (string.IsNullOrWhiteSpace(tableName) || columnNames == null || columnNames.Count == 0)
            {
                throw new ArgumentException("Table name and column names must be provided.");
            }

            StringBuilder sb = new StringBuilder();
            sb.Append("CREATE TABLE ");
            sb.Append(QuoteIdentifier(tableName));
            sb.Append(" (");

            for (int i = 0; i < columnNames.Count; i++)
            {
                sb.Append(QuoteIdentifier(columnNames[i]));
                // Every column gets the TEXT type. Example: ("t", ["a","b"]) gives CREATE TABLE
                // "t" ("a" TEXT, "b" TEXT);.
                sb.Append(" TEXT");
                if (i < columnNames.Count - 1)
                {
                    sb.Append(", ");
                }
            }

            sb.Append(");");

            return sb.ToString();
        }

        public static string GenerateInsertQuery(string tableName, List<string> columnNames, List<string> values)
        {
            // Both lists must be non-empty and the same length, so values[i] pairs with
            // columnNames[i]. A null element in values throws at Replace.
            if (string.IsNullOrWhiteSpace(tableName) || columnNames == null || values == null
                || columnNames.Count == 0 || values.Count == 0 || columnNames.Count != values.Count)
            {
                throw new ArgumentException("Table name, column names, and values must be provided, and their counts must match.");
            }

            StringBuilder sb = new StringBuilder();
            sb.Append("INSERT INTO ");
            sb.Append(QuoteIdentifier(tableName));
            sb.Append(" (");

            for (int i = 0; i < columnNames.Count; i++)
            {
                sb.Append(QuoteIdentifier(columnNames[i]));
                if (i < columnNames.Count - 1)
                {
                    sb.Append(", ");
                }
            }

            sb.Append(") VALUES (");

            for (int i = 0; i < values.Count; i++)
            {
                sb.Append("'");
                // Example: O'Brien becomes 'O''Brien'.
                sb.Append(values[i].Replace("'", "''")); // Escape single quotes
                sb.Append("'");
                if (i < values.Count - 1)
                {
                    sb.Append(", ");
                }
            }

            sb.Append(");");

            return sb.ToString();
        }

        private static string QuoteIdentifier(string name)
        {
            // Example: a"b becomes "a""b".
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        private static string QuoteName(string name)
        {
            // Example: it's becomes 'it''s'.
            return "'" + name.Replace("'", "''") + "'";
        }

        public static string DeleteTable(string table)
        {
            return $"DROP TABLE {QuoteName(table)}";
        }

        public static string NewTableWithSchema(string newTable, string oldTable)
        {
            // WHERE 1=0 selects no rows, so the new table gets the old table's columns but stays
            // empty.
            return $"CREATE TABLE {QuoteName(newTable)} AS SELECT * FROM {QuoteName(oldTable)} WHERE 1=0";
        }

        public static string Parcely_kn_def_Join_Tables(List<string> layers, string newtable)
        {
            string query = @"WITH alltables as (";

            // Last throws InvalidOperationException on an empty list, so at least one layer is
            // needed.
            string last = layers.Last();
            foreach (string layer in layers)
            {
                // Each layer's rows are tagged with the layer name in TABLE_NAME, and the join
                // below matches that tag against DotceneParcely.katastr. UNION also drops
                // duplicate rows.
                query += $" SELECT *, {QuoteName(layer)} as TABLE_NAME FROM {QuoteName(layer)} ";
                if (layer != last)
                {
                    query += " UNION ";
                }
            }
            query += @"),";
            query += @" pouzeDotceneParcely as ( ";
            query += @" SELECT * FROM alltables ";
            // A row survives only when its TEXT_KM equals cislo_parcely and its source table
            // equals katastr.
            query += @" JOIN DotceneParcely on alltables.TEXT_KM = DotceneParcely.cislo_parcely and alltables.TABLE_NAME = DotceneParcely.katastr )";

            // The twelve listed columns are inserted by position, so the target table's columns
            // must follow this order.
            query += $"INSERT into {QuoteName(newtable)} SELECT OGC_FID, GEOMETRY, ID, ID_2, TYPPPD_KOD, KATUZE_KOD, TEXT_KM, PAR_VYMERA, DRUPOZ_KOD, ZPVYPA_KOD, BUD_ID, STAV_PARC FROM pouzeDotceneParcely";
            return query;
        }

        public static string Parcely_kn_p_Join_Tables(List<string> layers, string newLayer, string kn_def_layer)
        {
            string query = "WITH spojeni as (";
            string last = layers.Last();
            foreach (string layer in layers)
            {
                query += $" SELECT * FROM {QuoteName(layer)} ";
                if (layer != last)
                {
                    query += " UNION ";
                }
            }
            query += " ), omezeni as ( ";
            query += " SELECT spojeni.OGC_FID, spojeni.GEOMETRY, spojeni.ID, spojeni.ID_2, spojeni.TYPPPD_KOD, spojeni.KATUZE_KOD, spojeni.OBEC_KOD FROM spojeni ";
            // Keeps rows whose ID_2 appears in kn_def_layer. An ID_2 that appears on several rows
            // there repeats the row.
            query += $" JOIN {QuoteName(kn_def_layer)} on spojeni.ID_2 = {QuoteName(kn_def_layer)}.ID_2 ) ";
            // SELECT * from omezeni yields the seven listed columns in that order, so newLayer
            // needs the same layout.
            query += $" INSERT INTO {QuoteName(newLayer)} SELECT * FROM omezeni";

            return query;
        }

        public static string GetTablesNames(string filtr)
        {
            string query = "SELECT name FROM sqlite_master WHERE type='table' ";
            if (!String.IsNullOrWhiteSpace(filtr))
            {
                // filtr is appended as is, so the caller passes a complete quoted LIKE pattern
                // such as 'kn_%'.
                query += " and name like "+filtr;
            }
            return query;
        }
    }
}
