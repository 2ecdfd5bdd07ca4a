/*
 * Rectangle of four int edges, laid out sequentially to match the native Win32 RECT field order.
 */
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace BriteLor.CodeProject.Win32API
{
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    };
}
