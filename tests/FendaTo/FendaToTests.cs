/*
 * Tests here drive the WFS client and its main form against a fake WFS server that runs in the
 * same process. WfsServer passes a handler to the shared Server. Any request without Basic
 * credentials uziv:tajne gets 401. GetCapabilities returns three feature types, and
 * DescribeFeatureType returns one geometry element per entry of Geometrie. Every other request is
 * treated as GetFeature and answers with the fixed points that lie inside its bbox. Tests set
 * Geometrie or OdmitniPrvni before the client sends anything, then read GetFeature to check the
 * query the client built. The form test writes its preset CSV and WfsFiles/bbox.txt into the
 * TempDir folder, which TempDir also sets as DMT_LOCAL.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using FendaTo;
using Xunit;

namespace Tests.FendaTo
{
    /// <summary>WFS na 127.0.0.1 za přihlášením Basic: body uvnitř bbox vrací jen ty, které do něj padnou.</summary>
    sealed class WfsServer : IDisposable
    {
        readonly Server server;
        public readonly string Url;
        /// <summary>
        /// Holds the unescaped query of the latest GetFeature-style request, and stays empty until
        /// one arrives.
        /// </summary>
        public string GetFeature = "";
        /// <summary>
        /// Each name becomes one complexType whose geom element has type
        /// gml:&lt;name&gt;PropertyType, in this order. The defaults give a point, a surface and a
        /// curve, matching the three feature types listed by GetCapabilities.
        /// </summary>
        public string[] Geometrie = { "Point", "MultiSurface", "MultiCurve" };
        /// <summary>
        /// When true, the next GetFeature request gets 400 with an empty body and the flag is
        /// cleared, so only the first attempt fails.
        /// </summary>
        public bool OdmitniPrvni;

        public WfsServer()
        {
            server = new Server(Obsluha);
            Url = server.Url + "wfs";
        }

        byte[] Obsluha(HttpListenerContext c)
        {
            string auth = c.Request.Headers["Authorization"];
            // The query is unescaped so the Contains checks and the bbox split see literal commas
            // and colons, as in srsName=urn:ogc:def:crs:EPSG::5514.
            string q = Uri.UnescapeDataString(c.Request.Url.Query);
            string body;
            // Credentials are checked before the request type, so even GetCapabilities without the
            // exact header gets 401 and a Basic challenge.
            if (auth != "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("uziv:tajne")))
            {
                c.Response.StatusCode = 401;
                c.Response.AddHeader("WWW-Authenticate", "Basic realm=\"wfs\"");
                body = "";
            }
            else if (q.Contains("request=GetCapabilities"))
                body = "<wfs:WFS_Capabilities xmlns:wfs='http://www.opengis.net/wfs/2.0' xmlns:ows='http://www.opengis.net/ows/1.1' version='2.0.0'>"
                    + "<ows:ServiceIdentification><ows:ServiceTypeVersion>2.0.0</ows:ServiceTypeVersion></ows:ServiceIdentification><wfs:FeatureTypeList>"
                    + "<wfs:FeatureType><wfs:Name>body</wfs:Name><wfs:Title>Body</wfs:Title></wfs:FeatureType>"
                    + "<wfs:FeatureType><wfs:Name>parcely</wfs:Name><wfs:Title>Parcely</wfs:Title></wfs:FeatureType>"
                    + "<wfs:FeatureType><wfs:Name>cesty</wfs:Name><wfs:Title>Cesty</wfs:Title></wfs:FeatureType>"
                    + "</wfs:FeatureTypeList></wfs:WFS_Capabilities>";
            else if (q.Contains("request=DescribeFeatureType"))
                body = "<xsd:schema xmlns:xsd='http://www.w3.org/2001/XMLSchema' xmlns:gml='http://www.opengis.net/gml/3.2'>"
                    + string.Concat(Geometrie.Select(g =>
                        "<xsd:complexType name='t'><xsd:sequence><xsd:element name='id' type='xsd:int'/><xsd:element name='geom' type='gml:" + g + "PropertyType'/></xsd:sequence></xsd:complexType>"))
                    + "</xsd:schema>";
            else
            {
                // The query is recorded before the rejection check, so the rejected attempt is
                // stored too, then overwritten by the retry.
                GetFeature = q;
                if (OdmitniPrvni) { OdmitniPrvni = false; c.Response.StatusCode = 400; return new byte[0]; }
                // The first bbox= parameter is split into four numbers, read as minX, minY, maxX,
                // maxY by the filter below.
                double[] b = q.Split('&').First(p => p.StartsWith("bbox=")).Substring(5).Split(',').Select(double.Parse).ToArray();
                // For bbox -745000,-1050000,-735000,-1040000 the first two points lie inside, and
                // (-760000, -1060000) is outside, giving 2 members.
                var uvnitr = new[] { new[] { -740000.0, -1045000 }, new[] { -742000.0, -1046000 }, new[] { -760000.0, -1060000 } }
                    .Where(p => p[0] >= b[0] && p[1] >= b[1] && p[0] <= b[2] && p[1] <= b[3]).ToArray();
                // numberReturned carries the count; each point becomes one wfs:member, which the
                // form test counts in the saved GML.
                body = "<wfs:FeatureCollection xmlns:wfs='http://www.opengis.net/wfs/2.0' xmlns:gml='http://www.opengis.net/gml/3.2' numberReturned='" + uvnitr.Length + "'>"
                    + string.Concat(uvnitr.Select(p => "<wfs:member><gml:Point><gml:pos>" + p[0] + " " + p[1] + "</gml:pos></gml:Point></wfs:member>"))
                    + "</wfs:FeatureCollection>";
            }
            return Encoding.UTF8.GetBytes(body);
        }

        public void Dispose() { server.Dispose(); }
    }

    public class FendaToTests
    {
        /// <summary>
        /// Searches child controls recursively by name and takes the first match; throws when
        /// nothing matches.
        /// </summary>
        static T Prvek<T>(Form f, string name) where T : Control => (T)f.Controls.Find(name, true)[0];

        // Prednastavene si cestu k CSV určí jednou za běh, proto je celá práce s přednastavenými
        // službami v jednom testu.
        [Fact]
        public void OknoPripojiSluzbuSHeslemAStahnePrvkyVBbox()
        {
            using (var dir = new TempDir())
            using (var srv = new WfsServer())
            {
                // A preset line is name;url;login;password.
                File.WriteAllText(dir.File("wfs_prednastavene.csv"), "Testovací;" + srv.Url + ";uziv;tajne\n");
                Directory.CreateDirectory(dir.File("WfsFiles"));
                // The query asserted below carries the first line's values.
                File.WriteAllText(dir.File("WfsFiles/bbox.txt"), "-745000,-1050000,-735000,-1040000\n-0,-0,-0,-0\n");

                // Hlášky (služba neodpovídá) odklikne časovač.
                var f = new FormWfsMain();
                // This WinForms timer ticks while a modal message box pumps messages, and closes
                // every open form except f.
                var timer = new System.Windows.Forms.Timer { Interval = 200 };
                timer.Tick += (s, e) => { foreach (Form o in Application.OpenForms.Cast<Form>().Where(o => o != f).ToList()) o.Close(); };
                timer.Start();
                f.Show();
                try
                {
                    var list = Prvek<ListView>(f, "listTypy");
                    Prvek<TextBox>(f, "textUrl").Text = srv.Url;
                    // Only the URL is filled in, with no login, so the server answers 401 and the
                    // status shows that the service is not responding.
                    Prvek<Button>(f, "buttonPripojit").PerformClick();
                    Assert.Equal("Služba neodpovídá.", Prvek<Label>(f, "labelStav").Text);

                    var combo = Prvek<ComboBox>(f, "comboSluzby");
                    // Selecting the preset fills the login from its CSV line.
                    combo.SelectedIndex = 0;
                    Assert.Equal("uziv", Prvek<TextBox>(f, "textLogin").Text);
                    Prvek<Button>(f, "buttonPripojit").PerformClick();
                    // Each row reads title|name|geometry: Point maps to Bod, MultiSurface to
                    // Polygon, MultiCurve to Linie.
                    Assert.Equal(new[] { "Body|body|Bod", "Parcely|parcely|Polygon", "Cesty|cesty|Linie" },
                        list.Items.Cast<ListViewItem>().Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(x => x.Text))));

                    list.Items[0].Selected = true;
                    Prvek<Button>(f, "buttonStahnout").PerformClick();
                    // The client sends WFS 2.0.0 GetFeature in EPSG:5514 with the first bbox line
                    // unchanged.
                    Assert.Contains("version=2.0.0&request=GetFeature&typeNames=body&srsName=urn:ogc:def:crs:EPSG::5514&bbox=-745000,-1050000,-735000,-1040000", srv.GetFeature);
                    Assert.Equal("body: staženo prvků 2.", Prvek<Label>(f, "labelStav").Text);
                    // Splitting on "<wfs:member>" gives one piece more than the number of members,
                    // so 3 pieces mean 2 features.
                    Assert.Equal(2, File.ReadAllText(dir.File("WfsFiles/body.gml")).Split(new[] { "<wfs:member>" }, StringSplitOptions.None).Length - 1);

                    combo.Text = "Druhá";
                    Prvek<TextBox>(f, "textUrl").Text = "http://127.0.0.1:1/wfs";
                    Prvek<Button>(f, "buttonUlozit").PerformClick();
                    // Saving appends a line built from the combo text, the URL and the login and
                    // password still in the text boxes; the existing line is kept.
                    Assert.Equal(new[] { "Testovací;" + srv.Url + ";uziv;tajne", "Druhá;http://127.0.0.1:1/wfs;uziv;tajne" }, File.ReadAllLines(dir.File("wfs_prednastavene.csv")));

                    // Jiná služba v seznamu zahodí klienta i typy předchozí.
                    combo.SelectedIndex = 1;
                    Assert.Empty(list.Items);
                }
                finally
                {
                    timer.Stop();
                    f.Close();
                }

                // A line with only name and URL is appended; with it in the file, Read returns
                // null.
                File.AppendAllText(dir.File("wfs_prednastavene.csv"), "Neúplná;http://127.0.0.1:1/wfs\n");
                Assert.Null(Prednastavene.Read());
            }
        }

        /// <summary>
        /// Builds a client with the credentials the fake server accepts.
        /// </summary>
        static WfsClient Klient(WfsServer srv)
        {
            var klient = new WfsClient(srv.Url);
            klient.SetLoginPassword("uziv", "tajne");
            return klient;
        }

        [Fact]
        public void NeznamyTypGeometrieNechaPrazdnouBunkuSvehoRadku()
        {
            // Surface has no category, so its row keeps an empty Type cell while the other rows
            // keep their order.
            using (var srv = new WfsServer { Geometrie = new[] { "Point", "Surface", "MultiCurve" } })
                Assert.Equal(new[] { "Bod", "", "Linie" }, Klient(srv).GetCapabilitiesWithFeatureType().Rows.Cast<System.Data.DataRow>().Select(r => r["Type"].ToString()));
        }

        [Fact]
        public void OdmitnutyBboxZkusiZnovuSProhozenymiOsamiRohu()
        {
            using (var dir = new TempDir())
            using (var srv = new WfsServer { OdmitniPrvni = true })
            {
                Directory.CreateDirectory(dir.File("WfsFiles"));
                // The bbox line has its axes swapped relative to the server's filter, and
                // OdmitniPrvni makes the first request fail.
                File.WriteAllText(dir.File("WfsFiles/bbox.txt"), "-1050000,-745000,-1040000,-735000\n");
                var klient = Klient(srv);
                Assert.Equal("2", klient.GetFeatureNumber(klient.GetFeatures("body")));
                // After the 400 the client retries with each corner's axes swapped back; the
                // recorded retry ends with that bbox, and the count is 2.
                Assert.EndsWith("&bbox=-745000,-1050000,-735000,-1040000", srv.GetFeature);
            }
        }
    }
}
