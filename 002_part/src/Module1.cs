using System;
using System.Data.SqlClient;

internal static partial class Module1
{
    /// <summary>
    /// Chybové hlášení modulu (podle SqlReaderManaged.ExceptionMessageBox): titulek s typem výjimky,
    /// text, zpráva výjimky a u SqlException její čísla.
    /// </summary>
    internal static void ExceptionMessageBox(Exception e, string text)
    {
        string strBuf = string.Empty;
        Type excType = e.GetType();
        string caption = "Chyba v AtlasDotNet.dll: " + excType.Name;
        if (text != null) {
            strBuf = text + "\n";
        }
        strBuf = strBuf + e.Message + "\n";
        if (e is SqlException se)
        {
            strBuf = strBuf + string.Format("ErrorCode: {0} (0x{0:X})\n", se.ErrorCode);
            strBuf = strBuf + string.Format("Number: {0} (0x{0:X})\n", se.Number);
        }
        System.Windows.Forms.MessageBox.Show(strBuf, caption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
    }
}
