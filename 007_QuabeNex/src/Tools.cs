using System;
using System.Threading;
using System.Windows.Forms;

namespace QuabeNex
{
    /// <summary>
    /// Static helpers that forward to the native core or end the process.
    /// </summary>
    public class Tools
    {
        /// <summary>
        /// Provede test pruniku prusecky a trojuhelnika v prostoru
        /// </summary>
        /// <param name="x1">x pruseckove sousrednice prvniho krajniho bodu prusecky</param>
        /// <param name="y1">y pruseckove sousrednice prvniho krajniho bodu prusecky</param>
        /// <param name="z1">z pruseckove sousrednice prvniho krajniho bodu prusecky</param>
        /// <param name="x2">x pruseckove sousrednice druheho krajniho bodu prusecky</param>
        /// <param name="y2">y pruseckove sousrednice druheho krajniho bodu prusecky</param>
        /// <param name="z2">z pruseckove sousrednice druheho krajniho bodu prusecky</param>
        /// <param name="x3">x pruseckove sousrednice prvniho vrcholu des odstinitelneho od vsech ostatnich</param>
        /// <param name="y3">y pruseckove sousrednice prvniho vrcholu des odstinitelneho od vsech ostatnich</param>
        /// <param name="z3">z pruseckove sousrednice prvniho vrcholu des odstinitelneho od vsech ostatnich</param>
        public static Double Obstr3d(double x1, double y1, double z1, double x2, double y2, double z2, double x3, double y3, double z3)
        {
            // The nine coordinates go to the native routine unchanged, and its result is returned
            // without any check.
            return Module1.obstr3d(x1, y1, z1, x2, y2, z2, x3, y3, z3);
        }

        ///<summary>
        /// Metoda pro testovani detekce vyjimek v .net prostredi
        /// lze ji pred embedovanim odmazat
        /// </summary>
        public static void TestException()
        {
            Module1.AkceCrash();
        }

        public static void Wait()
        {
            // Pauses for one second, then ends the whole process with exit code 1, so code after a
            // call to Wait never runs.
            Thread.Sleep(1000);
            System.Environment.Exit(1);
        }
    }
}
