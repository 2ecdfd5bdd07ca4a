using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace CyraDex.Lib.Text
{
    /// <summary>
    /// Prostředí, které programu připravil hostitel: INI, ze kterého hostitel čte stav
    /// ([Settings] status), a složka externích programů (cs2cs ...).
    /// </summary>
    public class EnvData
    {
        /// <summary>INI programu v lokální složce, pojmenované po programu (Kml → kml.ini).</summary>
        public string Ini;

        /// <summary>Složka externích programů se závěrečným oddělovačem; "" znamená hledat v PATH.</summary>
        public string DirCall;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public EnvData()
        {
            string program = Assembly.GetCallingAssembly().GetName().Name.ToLowerInvariant();
            Ini = DmtPath.GetLocalDmtPath(program + ".ini");
            // Pod Linuxem jsou externí programy (cs2cs z balíku proj-bin) v PATH, ve Windows ve sdílené složce.
            DirCall = Environment.OSVersion.Platform == PlatformID.Unix ? "" : DmtPath.GetSharedDmtPath();
        }
    }
}
