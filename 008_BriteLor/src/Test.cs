/*
 * Run is an empty static method; calling it does nothing.
 */
using CyraDex.Lib;
using System.Windows.Forms;

namespace BriteLor
{
    public class Test
    {
        public static void Run()
        {
           
        }
    }
}
