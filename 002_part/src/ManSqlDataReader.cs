/*
 * Wraps one SqlConnection and one SqlDataReader for a caller that passes zero-terminated ANSI char
 * pointers and gets results back through native pointers. Open builds the connection string from
 * Module1.uSqlServer and the passed database file name, opens the connection and creates the
 * reader. Read, HasRows and the Get methods then work on the current row. ResetReader reruns a
 * query on the still-open connection, and Close releases both objects. Any failure is shown
 * through Module1.ExceptionMessageBox and reported as false, never thrown to the caller.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Data;
using System.Data.SqlClient;

class ManSqlDataReader
{
    /// <summary>
    /// Both stay null until Open and are set back to null by Close, so Close can be called any
    /// number of times.
    /// </summary>
    SqlConnection sqlConnection;
    SqlDataReader dataReader;

    public ManSqlDataReader()
        : base()
    { dataReader = null; sqlConnection = null; }

    public unsafe bool Open( sbyte *uConnectionString, sbyte *uSelectCommand)
    {
        string connectionString;

        string strConn = new string(uConnectionString);
        string uSqlSer = new string(Module1.uSqlServer);
        // With uSqlServer "srv" and file "a.mdf" the result is "server=srv;Integrated
        // Security=true;AttachDbFilename=a.mdf".
        connectionString = string.Format("server={0};Integrated Security=true;AttachDbFilename={1}",
            uSqlSer, strConn);

        sqlConnection = new SqlConnection();

            bool bRes = true;
        try {
            sqlConnection.ConnectionString = connectionString;
            sqlConnection.Open();
            // CreateReader reports and closes on its own failure, so a false from it returns here
            // without reaching the catch below.
            bRes = CreateReader( uSelectCommand);
        } catch (Exception e) {
            Module1.ExceptionMessageBox( e, "SqlConnection.Open()");
            Close();
            bRes = false;
        }

        return bRes;
    }

    public void Close()
    {
        // The reader is closed before its connection; both are nulled so HasRows, Read and the
        // getters need a fresh Open afterwards.
        if (dataReader != null) { dataReader.Close(); dataReader = null; }
        if (sqlConnection != null) { sqlConnection.Close(); sqlConnection = null; }
    }

    public unsafe bool CreateReader(sbyte *uSelectCommand)
    {
        string selectCommand = new string(uSelectCommand);

        bool bRes = true;
        try {

            SqlCommand sqlCmd = new SqlCommand( selectCommand, sqlConnection);
            dataReader = sqlCmd.ExecuteReader();

        } catch (Exception e) {
            Module1.ExceptionMessageBox( e, "ExecuteReader()");
            // A failed query also drops the connection, so after a failed ResetReader the caller
            // must call Open again, not ResetReader.
            Close();
            bRes = false;
        }

        return bRes;
    }

    public unsafe bool ResetReader(sbyte *uSelectCommand)
    {
        // A connection carries one open reader at a time, so the previous reader is closed before
        // the next command runs.
        if (dataReader != null) { dataReader.Close(); dataReader = null; };
        return CreateReader( uSelectCommand);
    }

    public bool HasRows() 
    {
        return dataReader.HasRows;
    }

    public bool Read()
    {
        return dataReader.Read();
    }

    /// <summary>
    /// Returns false for a NULL column and leaves *pd untouched. It returns true and writes *pd
    /// only when a value was read.
    /// </summary>
    public unsafe bool GetDouble( int i, double *pd)
    {
        double _d = 0.0;
        bool bRes = true;
        bool bNull = false;

        try {
            bNull = dataReader.IsDBNull(i);
        } catch ( Exception e) {
            Module1.ExceptionMessageBox( e, "GetDouble()");
            bRes = false;
        }

        if ( bRes == true && bNull == false)
        {
            try {
                // SqlDataReader.GetDouble needs a column stored as a double; another type throws
                // InvalidCastException, which is reported and turned into false.
                _d = dataReader.GetDouble(i);
            } catch (Exception e) {
                Module1.ExceptionMessageBox(e, "GetDouble()");
                bRes = false;
            }
            if (bRes == false) { return false; }
            *pd = _d;
            return true;
        }
        return false;

    }

    public unsafe bool GetInt( int i, int *pi)
    {
        int _i = 0;
        bool bRes = true;
        bool bNull = false;

        try {
            bNull = dataReader.IsDBNull(i);
        } catch ( Exception e) {
            Module1.ExceptionMessageBox( e, "GetInt()");
            bRes = false;
        }

        if ( bRes == true && bNull == false) {
            try {
                // GetInt32 needs an int column; other types are reported and give false, as in
                // GetDouble.
                _i = dataReader.GetInt32(i);
            } catch (Exception e) {
                Module1.ExceptionMessageBox(e, "GetInt()");
                bRes = false;
            }
            if (bRes == false) { return false; }
            *pi = _i;
            return true;
        }

        return false;
    }

    // str is ANSI string
    public unsafe bool GetString( int i, sbyte *pszString, int len)
    {
        bool bRes;

        sbyte *pa = null;

        bRes = true;
        bool bNull = false;

        try
        {
            bNull = dataReader.IsDBNull(i);
        }
        catch (Exception e)
        {
            Module1.ExceptionMessageBox(e, "GetString()");
            bRes = false;
        }

        if (bRes == true && bNull == false) {

            try {
                // StringToHGlobalAnsi allocates unmanaged memory that must be released with
                // FreeHGlobal, as the block below does.
                IntPtr p1 = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(dataReader.GetString(i));
                pa = (sbyte*)p1.ToPointer();
            } catch (Exception e) {
                Module1.ExceptionMessageBox(e, "GetString()");
                bRes = false;
            }

            if (bRes == true) {
                // len is the full size of the caller's buffer; the next line writes a zero into
                // its last byte, so the text always ends there.
                Module1.StringCchCopyA(pszString,(uint)len, pa);
                *(pszString + len - 1) = (sbyte)(0);
            }

            if (pa != null) { 
                IntPtr ptr = new IntPtr( pa);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr);
            }

            return bRes;
        }
            // A NULL column returns false and leaves the caller's buffer unchanged.
            return false;
    }

}
