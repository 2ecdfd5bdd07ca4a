using System;

namespace Kml
{
    static class Program
    {
        /// <summary>
        /// Hostitel zapíše kml.ini ([kos] kmzName, kosName) a spustí program; stav čte z [Settings] status.
        /// </summary>
        [STAThread]
        static void Main()
        {
            new ImportClass().Run();
        }
    }
}
