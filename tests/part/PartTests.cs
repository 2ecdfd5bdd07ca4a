/*
 * Tests the database readers of part without a SQL Server. They are pointed at a loopback port
 * with no listener or given a malformed connection string. Private state is filled through
 * reflection so the output step runs without any server. Odpovez closes each modal window that
 * appears during a call with a chosen answer, and counts those windows.
 */
extern alias part;
using System;
using System.Collections.Generic;
using System.Data;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;

namespace Tests.part
{
    public unsafe class PartTests
    {
        /// <summary>Connection string na port 127.0.0.1, kde nikdo neposlouchá.</summary>
        static string NedostupnyServer()
        {
            // Port 0 makes the system pick a free port. Stopping the listener leaves nothing there
            // to accept, so connecting fails within the 3-second Connect Timeout.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return "Server=127.0.0.1," + port + ";Connect Timeout=3;User ID=sa;Password=x";
        }

        /// <summary>Spustí akci a každé modální okno, které mezitím vyskočí, zavře s danou odpovědí; vrátí jejich počet.</summary>
        internal static int Odpovez(DialogResult odpoved, Action akce)
        {
            var zodpovezena = new HashSet<Form>();
            var t = new Timer { Interval = 200 };
            t.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms)
                    if (f.Modal && zodpovezena.Add(f)) { f.DialogResult = odpoved; break; }
            };
            t.Start();
            try { akce(); } finally { t.Stop(); t.Dispose(); }
            return zodpovezena.Count;
        }

        [Fact]
        public void DbReaderNet_GetTableRowCount_nedostupny_server_vrati_minus1()
        {
            Assert.Equal(-1, new part::DbReaderNet(NedostupnyServer()).GetTableRowCount("geobaze"));
        }

        [Fact]
        public void DbReaderNet_GetTableRowCount_chybny_connection_string_vrati_minus1()
        {
            int res = 0;
            // A malformed connection string causes exactly one message window, answered with OK,
            // and the count is still -1.
            Assert.Equal(1, Odpovez(DialogResult.OK, () => res = new part::DbReaderNet("Server;;=x").GetTableRowCount("geobaze")));
            Assert.Equal(-1, res);
        }

        // Tabulku, kterou by GetDataNet vyplnil ze serveru, dá test přímo do čtečky (SQL Server tu není).
        [Theory]
        [InlineData(1)]
        [InlineData(0)]
        public void DbReaderNet_GetDataNet_vypise_vsechny_radky_a_sloupce(int radku)
        {
            var db = new part::DbReaderNet(NedostupnyServer());
            var t = new DataTable();
            t.Columns.Add("cislo"); t.Columns.Add("jmeno"); t.Columns.Add("plocha");
            for (int i = 1; i <= radku; i++) t.Rows.Add(i.ToString(), "parcela " + i, "12.5");
            // The field and method names must match the private members exactly. The table stands
            // in for what GetDataNet would have loaded.
            typeof(part::DbReaderNet).GetField("dtable", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(db, t);
            var vystup = new List<string>();
            object[] arg = { vystup, 0 };
            typeof(part::DbReaderNet).GetMethod("DTableToString", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(db, arg);
            // The second argument comes back as 3, the column count, even when there are no rows.
            // The values are listed row by row, in column order.
            Assert.Equal(3, (int)arg[1]);
            Assert.Equal(radku == 1 ? new[] { "1", "parcela 1", "12.5" } : new string[0], vystup);
        }

        [Fact]
        public void SqlReaderManaged_Open_nedostupny_server_vrati_false_a_Ne_vypne_hlaseni()
        {
            var rd = new part::SqlReaderManaged();
            IntPtr cs = Marshal.StringToHGlobalAnsi(NedostupnyServer()), sel = Marshal.StringToHGlobalAnsi("SELECT a FROM t");
            // Initialize takes the connection string and the SELECT as ANSI pointers.
            rd.Initialize((sbyte*)cs, (sbyte*)sel, part::ISqlReader.eTableType.EXTERNALHYDROGEOLOGIE);
            bool res = true;
            Assert.Equal(1, Odpovez(DialogResult.No, () => res = rd.Open()));
            Assert.False(res);
            // Odpověď Ne vypnula hlášení této kategorie: druhý pokus už okno neukáže.
            Assert.Equal(0, Odpovez(DialogResult.No, () => res = rd.Open()));
            Assert.False(res);
            // The strings are freed only after both Open calls, since the reader got raw pointers
            // to them.
            Marshal.FreeHGlobal(cs); Marshal.FreeHGlobal(sel);
        }
    }
}
