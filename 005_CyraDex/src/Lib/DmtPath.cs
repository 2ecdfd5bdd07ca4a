using Microsoft.Win32;
using System.Windows.Forms;

namespace CyraDex.Lib
{
    /// <summary>
    /// Referenced by the generator helpers to locate local and shared files.
    /// </summary>
    public class DmtPath
    {
    }
}
