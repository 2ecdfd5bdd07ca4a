/*
 * Test support: CapServer serves fixed WMS 1.3.0 and WMTS 1.0.0 capabilities from a local server
 * and records every request. Okna scripts WinForms dialogs under Mono, reading their private
 * fields through reflection. Scenar runs a queue of steps on a WinForms timer: each tick hands the
 * newest visible form to the first step, which is dropped once it returns true. Zprava, Okno and
 * Soubor build such steps, Klik, Zavolej and Pole act on controls, and Cti and Klice read the ini
 * files the program writes.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace Tests.WmsTree2
{
    /// <summary>Server capabilities WMS 1.3.0 a WMTS 1.0.0 na 127.0.0.1; zapisuje dotazy a hlavičku Authorization.</summary>
    public sealed class CapServer : IDisposable
    {
        /// <summary>
        /// The nameless root layer Mapa carries the EPSG:5514 bounding box and scale limit. Beneath
        /// it are two named layers, parcely (MinScaleDenominator 1000) and budovy, and one nameless
        /// empty layer.
        /// </summary>
        public const string Wms = @"<?xml version=""1.0"" encoding=""UTF-8""?>
<WMS_Capabilities version=""1.3.0"" xmlns=""http://www.opengis.net/wms"">
<Service><Name>WMS</Name><Title>Test</Title><MaxWidth>2048</MaxWidth><MaxHeight>1024</MaxHeight></Service>
<Capability><Request><GetMap><Format>image/png</Format><Format>image/jpg</Format><Format>image/png8</Format></GetMap></Request>
<Layer><Title>Mapa</Title><CRS>EPSG:4326</CRS><CRS>EPSG:5514</CRS>
<BoundingBox CRS=""EPSG:5514"" minx=""-900000"" miny=""-1230000"" maxx=""-430000"" maxy=""-930000""/>
<MaxScaleDenominator>500000</MaxScaleDenominator>
<Layer><Name>parcely</Name><Title>Parcely</Title><MinScaleDenominator>1000</MinScaleDenominator></Layer>
<Layer><Name>budovy</Name><Title>Budovy</Title></Layer>
<Layer><Title>Prázdná</Title></Layer>
</Layer></Capability></WMS_Capabilities>";

        /// <summary>
        /// orto offers jpeg and png in set jtsk, while zm offers png in sets wgs and jtsk. Only
        /// jtsk has a bounding box and a tile matrix.
        /// </summary>
        public const string Wmts = @"<?xml version=""1.0"" encoding=""UTF-8""?>
<Capabilities xmlns=""http://www.opengis.net/wmts/1.0"" xmlns:ows=""http://www.opengis.net/ows/1.1"" version=""1.0.0"">
<ows:ServiceIdentification><ows:Title>Dlaždice</ows:Title></ows:ServiceIdentification>
<Contents>
<Layer><ows:Title>Ortofoto</ows:Title><ows:Identifier>orto</ows:Identifier><Format>image/jpeg</Format><Format>image/png</Format><TileMatrixSetLink><TileMatrixSet>jtsk</TileMatrixSet></TileMatrixSetLink></Layer>
<Layer><ows:Title>Mapa</ows:Title><ows:Identifier>zm</ows:Identifier><Format>image/png</Format><TileMatrixSetLink><TileMatrixSet>wgs</TileMatrixSet></TileMatrixSetLink><TileMatrixSetLink><TileMatrixSet>jtsk</TileMatrixSet></TileMatrixSetLink></Layer>
<TileMatrixSet><ows:Identifier>jtsk</ows:Identifier><ows:BoundingBox><ows:LowerCorner>-925000 -1250000</ows:LowerCorner><ows:UpperCorner>-400000 -920000</ows:UpperCorner></ows:BoundingBox>
<TileMatrix><ows:Identifier>0</ows:Identifier><ScaleDenominator>1000000</ScaleDenominator></TileMatrix></TileMatrixSet>
<TileMatrixSet><ows:Identifier>wgs</ows:Identifier></TileMatrixSet>
</Contents></Capabilities>";

        readonly Server server;
        public readonly string Url;
        /// <summary>
        /// Each entry is the path and query, a space, and then the Authorization header, which is
        /// empty when none was sent. Tests search the entries with Contains.
        /// </summary>
        public readonly ConcurrentQueue<string> Dotazy = new ConcurrentQueue<string>();

        public CapServer()
        {
            server = new Server(c =>
            {
                string q = c.Request.Url.PathAndQuery;
                Dotazy.Enqueue(q + " " + c.Request.Headers["Authorization"]);
                c.Response.ContentType = "text/xml";
                // A request whose query contains SERVICE=WMTS gets the WMTS document, and every
                // other request gets the WMS one, whatever the path.
                return Encoding.UTF8.GetBytes(q.Contains("SERVICE=WMTS") ? Wmts : Wms);
            });
            Url = server.Url;
        }

        public void Dispose() { server.Dispose(); }
    }

    /// <summary>Scénář pro okna: kroky běží po řadě v časovači vlákna oken, i v modálních smyčkách.</summary>
    public static class Okna
    {
        /// <summary>
        /// A missing key reads as "", the default passed here.
        /// </summary>
        public static string Cti(string ini, string sekce, string klic) => global::CyraDex.Lib.Ini.ReadFromIni(ini, sekce, klic, "", false);

        public static string[] Klice(string ini, string sekce)
        {
            var k = new List<string>();
            // Only key names are collected, so a missing or removed section gives an empty array.
            global::CyraDex.Lib.Ini.ReadSectFromIni(ini, sekce, k);
            return k.ToArray();
        }

        /// <summary>Krok dostane nejnovější viditelné okno; vrátí true, když je hotov.</summary>
        public static void Scenar(params Func<Form, bool>[] kroky)
        {
            var fronta = new Queue<Func<Form, bool>>(kroky);
            // A WinForms timer ticks on the UI thread through whatever message loop is running,
            // including the loops of modal dialogs. It therefore starts ticking only once
            // Application.Run or a dialog pumps messages.
            var timer = new System.Windows.Forms.Timer { Interval = 150 };
            // The whole scenario gets 60 seconds from the call, not per step.
            DateTime konec = DateTime.Now.AddSeconds(60);
            timer.Tick += (s, e) =>
            {
                Form f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Visible);
                // On timeout, forms are closed newest first and ExitThread ends Application.Run,
                // so the test reaches its asserts.
                if (DateTime.Now > konec)
                {
                    timer.Stop();
                    foreach (Form o in Application.OpenForms.Cast<Form>().Reverse().ToList()) o.Close();
                    Application.ExitThread();
                    return;
                }
                // An empty queue stops the timer and leaves any remaining forms open.
                if (fronta.Count == 0) { timer.Stop(); return; }
                try
                {
                    // A step returning false stays at the head and is retried on the next tick,
                    // 150 ms later.
                    if (f != null && fronta.Peek()(f)) fronta.Dequeue();
                }
                catch (Exception)
                {
                    konec = DateTime.MinValue;  // chyba kroku: scénář skončí při příštím tiku
                }
            };
            timer.Start();
        }

        /// <summary>Zpráva (MessageBox) s textem obsahujícím text: odpoví výsledkem.</summary>
        public static Func<Form, bool> Zprava(string text, DialogResult odpoved)
        {
            return f =>
            {
                // Mono's MessageBoxForm keeps its text in the private field msgbox_text. Setting
                // DialogResult closes the modal box with that result.
                if (f.GetType().Name != "MessageBoxForm" || !Pole<string>(f, "msgbox_text").Contains(text)) return false;
                f.DialogResult = odpoved;
                return true;
            };
        }

        /// <summary>Okno typu T: krok vrátí true, když je hotov (klik přes BeginInvoke, aby krok neblokoval).</summary>
        public static Func<Form, bool> Okno<T>(Func<T, bool> krok) where T : Form
        {
            return f => f is T && krok((T)f);
        }

        /// <summary>Dialog souboru (Mono): zadá jméno souboru a potvrdí.</summary>
        public static Func<Form, bool> Soubor(string cesta)
        {
            return f =>
            {
                // Mono shows a file dialog as a DialogForm whose owner field holds the FileDialog.
                if (f.GetType().Name != "DialogForm" || !(Pole<object>(f, "owner") is FileDialog)) return false;
                object d = Pole<object>(f, "owner");
                Pole<ComboBox>(d, "fileNameComboBox").Text = cesta;
                Button b = Pole<Button>(d, "openSaveButton");
                // The click is posted so that the step returns first. The dialog then closes, and
                // the program continues with cesta.
                f.BeginInvoke((Action)(() => b.PerformClick()));
                return true;
            };
        }

        public static T Pole<T>(object o, string jmeno)
        {
            // Walks up the base types because GetField does not return private fields declared in
            // a base class.
            for (Type t = o.GetType(); ; t = t.BaseType)
            {
                FieldInfo fi = t.GetField(jmeno, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (fi != null) return (T)fi.GetValue(o);
            }
        }

        public static void Klik(Form f, string tlacitko)
        {
            Button b = Pole<Button>(f, tlacitko);
            // myš uživatele dojde jen do okna, které má zapnuté i okenní systém Mono
            Type hwnd = typeof(Control).Assembly.GetType("System.Windows.Forms.Hwnd");
            // Mono's internal Hwnd for the button's handle reports whether the window system
            // accepts input. A disabled one throws, which ends the scenario through the catch in
            // Scenar instead of clicking.
            object h = hwnd.GetMethod("ObjectFromHandle", BindingFlags.Static | BindingFlags.Public).Invoke(null, new object[] { b.Handle });
            if (!(bool)hwnd.GetProperty("Enabled").GetValue(h)) throw new InvalidOperationException(tlacitko + " nebere myš");
            f.BeginInvoke((Action)(() => b.PerformClick()));
        }

        public static void Zavolej(Form f, string metoda)
        {
            MethodInfo m = f.GetType().GetMethod(metoda, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            // The handler gets the form as sender and EventArgs.Empty, and is posted so that a
            // modal dialog it opens does not block the calling step.
            f.BeginInvoke((Action)(() => m.Invoke(f, new object[] { f, EventArgs.Empty })));
        }
    }
}
