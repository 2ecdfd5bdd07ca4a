using System;
using System.Threading;
using CyraDex.Lib;

namespace CyraDex.DMT
{
    public class Tools
    {
        /// <summary>
        /// The model name must be in the DMT ini before the native call, which picks the current
        /// model from there.
        /// </summary>
        public static void Ridicibody(string modelName)
        {
            //v ini nastavim aktualni model kvuli podpurnym ridicim bodum

            Ini.WriteToIni(DmtPath.GetDmtIniName(), "DMT", "DmtName", modelName);
            Module1.ridicibodyNoPasek();
        }

        /// <summary>
        /// Přegeneruje trojúhelníkovou síť modelu (.bpr .trj .hrn .rbo .prt .ggp) z jeho bodů.
        /// </summary>
        public static void PregenerovatModel(string modelName)
        {
            var key = new System.Diagnostics.Process();
            key.StartInfo.FileName = DmtPath.GetSharedDmtPath("GenDMT32.exe");
            key.StartInfo.UseShellExecute = false;
            key.StartInfo.Arguments = "/r \"" + modelName + "\"";
            key.Start();
            key.WaitForExit();
        }

        public static double Obstr3d(double x1, double y1, double z1, double x2, double y2, double z2, double x3, double y3, double z3)
        {
            return Module1.obstr3d(x1, y1, z1, x2, y2, z2, x3, y3, z3);
        }
        /// <summary>
        /// Ends the whole process with exit code 1 after one second, so nothing after the call
        /// runs.
        /// </summary>
        public static void Wait()
        {
            Thread.Sleep(1000);
            Environment.Exit(1);
        }
    }
}
