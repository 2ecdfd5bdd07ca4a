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

    public int GetDataNet(string selectCommand, System.Collections.Generic.List<string> outData, ref int nCol)
    {
        int res = GetSQLDataTable(selectCommand);
        if (res > 0) return res;
        DTableToString( outData, ref nCol);
        return res;
    }

    private void DTableToString( List<string> outData, ref int nCol)
    {
        nCol=2;
        int numCol = dtable.Columns.Count;
        DataRowCollection dataRows = dtable.Rows;
        int numRows = dataRows.Count;
        object objReader = dataRows[0][0];

        string str;
        string data = dtable.Rows[0].ItemArray[0].ToString();
        outData.Add(data);
        data = dtable.Rows[1].ItemArray[0].ToString();
        outData.Add(data);
        str = dtable.Rows[2].ItemArray[0].ToString();
        outData.Add(str);
    }

    private int GetSQLDataTable(string selectCommand)
    {
        int res;
        try
        {
            dtable = new DataTable();
            dtable.Locale = CultureInfo.InvariantCulture;
            SqlDataAdapter mydata = new SqlDataAdapter(selectCommand, connection);
            mydata.Fill(dtable);
            res = 0;
        }
        catch (Exception exc)
        {
            string nl = "\n\n";
            System.Windows.Forms.MessageBox.Show("Chyba: " + exc.Message + nl + "SELECT statement: " + selectCommand + nl + "Connection String: " + connection.ConnectionString);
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
        if (disposing == true)
        {
            Debug.WriteLine("~DbReaderNet");

            if (disposing)
            {
                // Dispose managed resources.
                connection.Close();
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
