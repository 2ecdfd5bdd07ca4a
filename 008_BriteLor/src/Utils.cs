/*
 * Writes a DataTable as CSV. The first line holds the column names, and each row follows as one
 * line of comma-joined values.
 */
using System.Data;
using System.IO;
using BriteLor.CodeProject.Dialog;
using System.Text;

namespace BriteLor
{
    public class Utils
    {
        /// <summary>
        /// Exportuje dataTable do souboru CSV.
        /// </summary>
        /// <param name="dataTable">DataTable k exportování</param>
        /// <param name="filePath">Cesta k souboru CSV</param>
        public static void ExportDataTableToCsv(DataTable dataTable, string filePath)
        {            
            // A blank path ends the method without writing anything and without any error.
            if (string.IsNullOrWhiteSpace(filePath)) 
            {
                return;
            }

            StringBuilder sb = new StringBuilder();

            string[] columnNames = new string[dataTable.Columns.Count];
            for (int i = 0; i < dataTable.Columns.Count; i++)
            {
                columnNames[i] = dataTable.Columns[i].ColumnName;
            }
            // Column names are joined without the quoting that row values get.
            sb.AppendLine(string.Join(",", columnNames));

            foreach (DataRow row in dataTable.Rows)
            {
                string[] fields = new string[dataTable.Columns.Count];
                for (int i = 0; i < dataTable.Columns.Count; i++)
                {
                    // Hodnota s čárkou, uvozovkou nebo koncem řádku jde do uvozovek (uvozovka zdvojená).
                    fields[i] = row[i].ToString();
                    if (fields[i].IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0)
                        fields[i] = "\"" + fields[i].Replace("\"", "\"\"") + "\"";
                }
                sb.AppendLine(string.Join(",", fields));
            }

            // File.WriteAllText replaces any existing file with UTF-8 text.
            File.WriteAllText(filePath, sb.ToString());
        }     
    }
}
