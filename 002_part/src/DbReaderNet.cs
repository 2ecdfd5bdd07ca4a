using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Diagnostics;
using System.Globalization;

class DbReaderNet : IDisposable
{
    private SqlConnection connection;
    private DataTable dtable;

    private static unsafe string FileLineStr(sbyte* file, int line)
    {
        string strFile = new string(file);
        int intLine = line;
        return "Soubor: " + strFile + intLine.ToString();
    }

    private void ErrMessageBoxShow(string errmsg, string strSelect)
    {
        string nl = "\n\n";
        System.Windows.Forms.MessageBox.Show("Chyba:\n" + errmsg + nl + "SELECT statement:\n" + strSelect + nl + "Connection String:\n" + connection.ConnectionString, "Chyba v AtlasDotNet.dll", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
    }

    private void ErrMessageBoxShow(string errmsg)
    {
        System.Windows.Forms.MessageBox.Show(errmsg, "Chyba v AtlasDotNet.dll", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
    }

    /// <summary>
    /// A rejected connection string is shown in a message box and leaves connection null.
    /// </summary>
    public DbReaderNet(string connectionString)
    {
        try
        {
            connection = new SqlConnection(connectionString);
        }
        catch (Exception exc)
        {
            string msg = exc.Message;
            string title = "Chyba v AtlasDotNet.dll";
            System.Windows.Forms.MessageBox.Show(msg, title, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
        }
    }

    ~DbReaderNet()
    {
        Debug.WriteLine("~DbReaderNet");
        if (connection != null) connection.Close();
    }

    public void OpenConnection()
    {
        connection.Open();
    }

    public void CloseConnection()
    {
        connection.Close();
    }

    public int GetTableRowCount(string tableName)
    {
        int count = -1;
        string command = "SELECT count(*) FROM " + tableName;
        try
        {
            OpenConnection();
            SqlCommand cmd = new SqlCommand(command, connection);
            // count(*) returns an int, so the cast holds, and any failure yields -1. The finally
            // block closes again, which does nothing on a closed connection.
            count = (int)cmd.ExecuteScalar();
            CloseConnection();
        }
        catch (Exception)
        {
            count = -1;
        }
        finally
        {
            if (connection != null) connection.Close();
        }
        return count;
    }

    /// <summary>
    /// Returns 0 on success and 1 on failure, when outData and nCol stay untouched. Values are
    /// appended row by row, nCol per row. For example, 3 rows of 4 columns give 12 strings and nCol
    /// = 4, so row r, column c sits at outData[r * nCol + c].
    /// </summary>
    public int GetDataNet(string selectCommand, System.Collections.Generic.List<string> outData, ref int nCol)
    {
        int res = GetSQLDataTable(selectCommand);
        if (res > 0) return res;
        DTableToString( outData, ref nCol);
        return res;
    }

    /// <summary>
    /// DBNull values become empty strings. Existing contents of outData are kept, not cleared.
    /// </summary>
    private void DTableToString( List<string> outData, ref int nCol)
    {
        int numCol = dtable.Columns.Count;
        nCol=numCol;
        DataRowCollection dataRows = dtable.Rows;
        int numRows = dataRows.Count;

        // po řádcích: nCol hodnot na každý řádek
        for (int r = 0; r < numRows; r++)
            for (int c = 0; c < numCol; c++)
                outData.Add(dataRows[r][c].ToString());
    }

    private int GetSQLDataTable(string selectCommand)
    {
        int res;
        try
        {
            dtable = new DataTable();
            // The invariant culture keeps string comparisons inside the table independent of the
            // machine's culture.
            dtable.Locale = CultureInfo.InvariantCulture;
            // Fill opens a closed connection itself and closes it again afterwards, so no
            // OpenConnection call is needed here.
            SqlDataAdapter mydata = new SqlDataAdapter(selectCommand, connection);
            mydata.Fill(dtable);
            res = 0;
        }
        catch (Exception exc)
        {
            string nl = "\n\n";
            // The null check covers a constructor whose connection string was rejected, which
            // leaves connection null.
            System.Windows.Forms.MessageBox.Show("Chyba: " + exc.Message + nl + "SELECT statement: " + selectCommand + nl + "Connection String: " + (connection != null ? connection.ConnectionString : ""));
            res = 1;
        }
        return res;
    }

    // Dispose(bool disposing) executes in two distinct scenarios.
    //If disposing equals true, the method has been called directly
    //or indirectly by a user's code. Managed and unmanaged resources
    //can be disposed.
    //If disposing equals false, the method has been called by the
    //runtime from inside the finalizer and you should not reference
    //other objects. Only unmanaged resources can be disposed.
    protected virtual void Dispose(bool disposing)
    {
        // Only the explicit Dispose path does work here; the finalizer closes the connection on
        // its own.
        if (disposing == true)
        {
            Debug.WriteLine("~DbReaderNet");

            if (disposing)
            {
                // Dispose managed resources.
                if (connection != null) connection.Close();
            }
        }
    }

    public void Dispose()
    {
        // Dispose(bool disposing) executes in two distinct scenarios.
        // If disposing equals true, the method has been called directly
        // or indirectly by a user's code. Managed and unmanaged resources
        // can be disposed.
        // If disposing equals false, the method has been called by the
        // runtime from inside the finalizer and you should not reference
        // other objects. Only unmanaged resources can be disposed.
        Dispose(true);

        // Take yourself off the Finalization queue 
        // to prevent finalization code for this object
        // from executing a second time.
        GC.SuppressFinalize(this);
    }

}
