/*
 * Reads an SQL Server query result for a caller that passes zero-terminated ANSI char pointers.
 * Initialize stores the connection text, the SELECT text and a table category. Open then connects
 * and runs the query, keeping the result's schema so the getters can convert each column by its
 * .NET type. The getters return a MinValue sentinel for NULL. GetTableRowCount and
 * GetQueryRowCount open and close the connection themselves. Errors go through
 * ExceptionMessageBox, which lets the user turn off further messages for each category; that
 * choice is kept in static flags shared by every instance.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Data;
using System.Data.SqlClient;

class SqlReaderManaged : IDisposable
{
    SqlConnection sqlConnection;
    SqlDataReader sqlDataReader;
    string selectCommandString;
    string connectionString;
    /// <summary>
    /// Schema from GetSchemaTable has one row per result column in column order, so row i describes
    /// column i of the reader.
    /// </summary>
    DataTable tableSchema;
    /// <summary>
    /// Ordinal of the schema's "DataType" column; -1 until OpenReader has run.
    /// </summary>
    int typeIndex;
    ISqlReader.eTableType tableType;    // Category of table. Internal or Externy Hydrogeology etc.

    /// <summary>
    /// Static, so after the user answers No, no instance shows messages for that category again for
    /// the rest of the process.
    /// </summary>
    static bool connectedDatabazeTableMsg = true;       // Do you want repeat messages for category tables ?
    static bool externalHydrogeologieTableMsg = true;   // Do you want repeat messages for category tables ?

    public SqlReaderManaged()
        : base()
    {
        sqlConnection = null;
        sqlDataReader = null;
        selectCommandString = null;
        connectionString = null;
        tableSchema = null;
        typeIndex = -1;
        tableType = ISqlReader.eTableType.CONNECTEDDATABAZE;
    }

    ~SqlReaderManaged()
    {
        if (sqlDataReader != null) sqlDataReader.Close();
        CloseConnection();
    }

    public unsafe void Initialize(sbyte *uConnectionString, sbyte *uSelectCommand, ISqlReader.eTableType tableType)
    {
        string uConnStr = new string( uConnectionString);
        string uSelStr = new string( uSelectCommand);

        connectionString = uConnStr;
        selectCommandString = uSelStr;
        // The connection starts empty; OpenConnection assigns the stored string, so Initialize
        // must run before Open or either count method.
        sqlConnection = new SqlConnection();
        this.tableType = tableType;
    }

    public void ShowExceptionMessageBox( string msg, string caption)
    {
        System.Windows.Forms.DialogResult dialogResult;
        bool doesWant = true;

        // A category not listed here keeps doesWant true, so its messages are always shown.
        switch ( tableType) {
            case ISqlReader.eTableType.CONNECTEDDATABAZE:
                doesWant = connectedDatabazeTableMsg;
                break;
            case ISqlReader.eTableType.EXTERNALHYDROGEOLOGIE:
                doesWant = externalHydrogeologieTableMsg;
                break;
        }

        if (doesWant) {
            // The YesNo answer is saved as the flag for this category: Yes keeps showing messages
            // and No stops them.
            dialogResult = System.Windows.Forms.MessageBox.Show(msg, caption, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            switch ( tableType) {
                case ISqlReader.eTableType.CONNECTEDDATABAZE:
                    connectedDatabazeTableMsg = dialogResult == System.Windows.Forms.DialogResult.Yes ? true : false;
                    break;
                case ISqlReader.eTableType.EXTERNALHYDROGEOLOGIE:
                    externalHydrogeologieTableMsg = dialogResult == System.Windows.Forms.DialogResult.Yes ? true : false;
                    break;
            }
        }
    }

    public void ExceptionMessageBox( Exception e, string text)
    {
        string strBuf = string.Empty;

        Type excType = e.GetType();
        string caption = "Chyba v AtlasDotNet.dll: " + excType.Name.ToString();
        
        if (text != null) {
            strBuf = text + "\n";
        }
        strBuf = strBuf + e.Message + "\n";

        // InvalidOperationException and non-SQL exceptions show only the text and message; only
        // SqlException gets the codes and setup hints.
        if ( excType != typeof(InvalidOperationException))
        {
            if (excType == typeof(SqlException))
            {
                SqlException se = ( SqlException) e;
                // {0:X} repeats the same value in hexadecimal, e.g. Number 4060 is shown as
                // "Number: 4060 (0xFDC)".
                strBuf = strBuf + string.Format("ErrorCode: {0} (0x{0:X})\n", se.ErrorCode);
                strBuf = strBuf + string.Format("Number: {0} (0x{0:X})\n", se.Number);
                strBuf = strBuf + string.Format("ErrorsCount: {0}\n\n", se.Errors.Count);
                strBuf = strBuf + "Zkontrolujte obsah .ini souboru pro připojení geobáze:\n";

                string strIniText = "";
                // The .ini hint matches the table category; other categories add no hint.
                switch ( tableType)
                {
                    case ISqlReader.eTableType.CONNECTEDDATABAZE:
                        strIniText = "Požadovaný tvar promenných:\n" + "AttachDbFilename=jmenoVasehoSouboru.mdf\n" + "SqlConnectionString=server=(localdb)\\v11.0;" + "Integrated Security=true;" + "AttachDbFilename=\n";
                        break;
                    case ISqlReader.eTableType.EXTERNALHYDROGEOLOGIE:
                        strIniText = "Popis tabulky externí hydrogeologie se zadává se v sekci [ExternalHydrogeologie] ve formě:\n" + "[ExternalHydrogeologie]\n" + "ExternalHydrogeologieConnectionString=Data Source=dbserver.example\\SQLINSTANCE;Initial Catalog=VELVORIX;Persist Security Info=True;User ID=VELVORIX;Password=<password>\n" + "ExternalHydrogeologieTableName=VELVORIX_Atlas\n";
                        break;
                }
                strBuf = strBuf +  strIniText;
                strBuf = strBuf + "Ověřtete zda máte instalován Microsoft SQL Server 2012 Express LocalDB.\n";
                strBuf = strBuf + "Ověřtete zda máte instalován NETFramework 4.5.0 nebo vyšší.\n";
                if (se.Number == -1)
                {
                    strBuf = strBuf + "Pravděpodobně je chyba v instalaci SQL serveru.\n";
                }
            }
        }
        // The closing question matches the Yes/No buttons whose answer ShowExceptionMessageBox
        // stores.
        strBuf = strBuf + "Chcete dostávat tyto správy dále ?";
        ShowExceptionMessageBox( strBuf, caption);
    }

    public bool OpenConnection()
    {
        bool bRes = false;

        try
        {
            // SqlConnection accepts a new ConnectionString only while closed, so calling this on
            // an open connection fails into the catch and returns false.
            sqlConnection.ConnectionString = connectionString;
            sqlConnection.Open();
            bRes = true;
        }
        catch (Exception e)
        {
            string buffer = "sqlConnection->Open() ConnectionString:\n" + connectionString +  "\n";
            ExceptionMessageBox( e, buffer);
            bRes = false;
        }
        return bRes;
    }

    public void CloseConnection()
    {
        try
        {
            if (sqlConnection != null) sqlConnection.Close();
        }
        catch (Exception e)
        {
            string buffer = "Chyba SqlReaderManaged->CloseConnection:\n";
            ExceptionMessageBox( e, buffer);
        }
    }

    public bool OpenReader()
    {
        bool bRes = false;

        try
        {
            SqlCommand cmd = new SqlCommand(selectCommandString, sqlConnection);
            sqlDataReader = cmd.ExecuteReader();
            DataTable schemaTable = sqlDataReader.GetSchemaTable();
            tableSchema = schemaTable;
            // Cached so GetDouble and GetInt can look up each column's type without searching the
            // schema by name.
            typeIndex = schemaTable.Columns["DataType"].Ordinal;
            bRes = true;
        }
        catch (Exception e)
        {
            // Closing first leaves the object with no open reader or connection after any failure
            // here.
            Close();
            string buffer = "Chyba SqlReaderManaged->OpenReader:\n" + "SELECT statement:\n" + selectCommandString + "\n\n" + "Connection String:\n" + sqlConnection.ConnectionString;
            ExceptionMessageBox( e, buffer);
            bRes = false;
        }
        return bRes;
    }

    public void CloseReader()
    {
        if (sqlDataReader != null) sqlDataReader.Close();
    }

    /// <summary>
    /// The reader is run only when the connection opened.
    /// </summary>
    public bool Open()
    {
        if (OpenConnection() == false) return false;
        return OpenReader();
    }

    public void Close()
    {
        if (sqlDataReader != null) sqlDataReader.Close();
        CloseConnection();
    }

    /// <summary>
    /// Opens and closes its own connection, so it must not be called while a reader from Open is in
    /// use. An open connection makes OpenConnection fail, and -1 comes back.
    /// </summary>
    public unsafe int GetTableRowCount(sbyte *uTableName)
    {
        int count;
        bool bOpen = OpenConnection();
        if ( bOpen == false) return -1;
        string tableName = new string( uTableName);
        string command = "SELECT count(*) FROM " + tableName;
        count = -1;
        try
        {
            SqlCommand cmd = new SqlCommand( command, sqlConnection);
            // count(*) comes back as a boxed int, e.g. a table with 5 rows gives 5; any failure
            // gives -1.
            count = ( int) cmd.ExecuteScalar();
        }
        catch (Exception e)
        {
            string buffer = "GetTableRowCount command:\n" + command + "\n";
            ExceptionMessageBox( e, buffer);
            count = -1;
        }
        CloseConnection();
        return count;
    }

    public unsafe int GetQueryRowCount( sbyte *ucountQuery)
    {
        int count = -1;
        string buffer;
        string countQuery = new string( ucountQuery);
        try
        {
            // The OpenConnection result isn't checked; if it failed, ExecuteScalar throws and the
            // catch below gives -1.
            OpenConnection();
            SqlCommand cmd = new SqlCommand( countQuery, sqlConnection);
            count = ( int)cmd.ExecuteScalar();
        }
        catch ( Exception e)
        {
            buffer = "GetQueryRowCount command:\n";
            ExceptionMessageBox(e, buffer);
            count = -1;
        }
        CloseConnection();
        return count;
    }

    public bool Read()
    {
        bool bRes = false;
        string buffer;
        try
        {
            bRes = sqlDataReader.Read();
        }
        catch (Exception e)
        {
            buffer = "sqlDataReader->Read()\n";
            ExceptionMessageBox( e, buffer);
            bRes = false;
        }
        return bRes;
    }

    public double GetDouble( int i)
    {
        // double.MinValue stands for NULL and also for a column that is neither double nor float.
        if (sqlDataReader.IsDBNull(i)) return double.MinValue;

        double myFloat;

        // A SQL float column maps to double and a real column to float, e.g. a real 1.5 is read as
        // 1.5f and widened to 1.5.
        System.Type myType = (System.Type)tableSchema.Rows[i][typeIndex];
        if (myType == typeof(double))
        {
            myFloat = sqlDataReader.GetDouble(i);
        }
        else if (myType == typeof(float))
        {
            myFloat = sqlDataReader.GetFloat(i);
        }
        else myFloat = double.MinValue;
        return myFloat;
    }

    public int GetInt(int i)
    {
        // int.MinValue stands for NULL and for text that does not parse as an integer.
        if (sqlDataReader.IsDBNull(i)) return int.MinValue; 

        int myInt;
        object objReader;
        bool bTest;

        System.Type myType = (System.Type)tableSchema.Rows[i][typeIndex];
        if (myType == typeof(string))
        {
            // "42" gives 42, while "4.2" fails TryParse and gives Int32.MinValue.
            bTest = int.TryParse( sqlDataReader.GetString(i), out myInt);
            if (bTest == false) { myInt = Int32.MinValue; }
        }
        else if (myType == typeof(double))
        {
            objReader = sqlDataReader.GetValue(i);
            double a = (double)objReader;
            // The cast drops the fraction, toward zero: 3.9 gives 3 and -3.9 gives -3.
            myInt = (int)a;
        }
        else if (myType == typeof(byte))
        {
            objReader = sqlDataReader.GetValue(i);
            byte a;
            a = (byte)objReader;
            myInt = a;
        }
        else // SYSTEM.INT
        {
            // Any other column type must hold a boxed int; unboxing anything else throws
            // InvalidCastException to the caller, since nothing here catches it.
            objReader = sqlDataReader.GetValue(i);
            myInt = (int)objReader;
        }
        return myInt;
    }

    /// <summary>
    /// Ticks count 100-nanosecond intervals, so one second is 10,000,000 ticks; long.MinValue
    /// stands for NULL.
    /// </summary>
    public long GetSTicks0(int i)
    {
        if (sqlDataReader.IsDBNull(i)) return long.MinValue;

        DateTime tmpTime = sqlDataReader.GetDateTime(i);
        return tmpTime.Ticks;
    }

    public unsafe void GetString( int i, sbyte *pszString, int len)
    {
        // For NULL only the first byte is zeroed, which gives the caller an empty string.
        if (sqlDataReader.IsDBNull(i))
        {
            *pszString = (sbyte)0;
        }
        else
        {
            // Marshal the string for passing data to the C++ .dll module.
            // A .NET string is Unicode, but the C++ module expects an ANSI string.
            // https://msdn.microsoft.com/en-us/library/y3xa9hwf.aspx
            // Example: https://msdn.microsoft.com/en-us/library/b1yy57zc.aspx

            IntPtr p1 = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(sqlDataReader.GetString(i));

            sbyte* p2 = (sbyte*)p1.ToPointer(); // https://devblogs.microsoft.com/cppblog/improved-pointer-support-for-embedded-interop-types/
            // The copy is limited by len. The next line zeroes byte len-1, so with len 4 and
            // "abcdef" at most three characters stay in the buffer.
            Module1.lstrcpynA(pszString, p2, len);
            *(pszString + len - 1) = (sbyte)(0);
            // The unmanaged ANSI copy is released only after the caller's buffer has been filled
            // from it.
            IntPtr ptr = new IntPtr(p2);
            System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr);
        }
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
        // Only the disposing path closes anything; a call with false does nothing, and the
        // finalizer closes the reader and connection itself.
        if (disposing == true)
        {
            if (disposing)
            {
                // Dispose managed resources.
                if (sqlDataReader != null) sqlDataReader.Close();
                CloseConnection();
            }
        }
    }

    /// <summary>
    /// Closes the reader and connection, then takes the object off the finalization queue so the
    /// finalizer does not close them a second time.
    /// </summary>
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
        System.GC.SuppressFinalize(this);
    }

}
