/*
 * Checks three parts of the WMS client: how capabilities are downloaded and cached, how the preset
 * services are read, and how layer check states change in the tree. The capabilities test runs
 * against a local CapServer, which records each request in Dotazy as the path and query, a space,
 * then the authorization value. A TempDir holds the cache and the ini file. The tree test builds a
 * root, a group and two layers, then drives clicks with Klik in multi-check mode and in
 * single-check mode.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TreeViewNaseSpace;
using WmsDownL;
using Xunit;

namespace Tests.WmsTree2
{
    public class WmsDownLTest
    {
        [Fact]
        public void GetCapabilitiesXml_stahne_WMS_s_prihlasenim_a_WMTS_jednou()
        {
            using (var t = new TempDir())
            using (var srv = new CapServer())
            {
                // The cache name sits under WmsCache/Capabilities, and characters unfit for a file
                // name become underscores: "Katastr 1:10000 (ČR)" gives
                // "Katastr_1_10000__CR_.xml".
                string wms = wmsDownL.GetCapabilitiesXmlName("Katastr 1:10000 (ČR)");
                Assert.Equal(t.File("WmsCache/Capabilities/Katastr_1_10000__CR_.xml"), wms);
                // The test expects 0 for a successful download of a WMS service that has a user
                // name and password.
                Assert.Equal(0, wmsDownL.GetCapabilitiesXml(wms, new Sluzba("k", srv.Url + "wms/?", false, "jan", "heslo"), t.File("client.ini")));
                Assert.Contains("WMS_Capabilities", File.ReadAllText(wms));

                string wmts = wmsDownL.GetCapabilitiesXmlName("t");
                var s = new Sluzba("t", srv.Url + "wmts?map=1", true);
                Assert.Equal(0, wmsDownL.GetCapabilitiesXml(wmts, s, t.File("client.ini")));
                // The second call for the same file must be answered from the cache, so Dotazy
                // ends up with one WMTS request, not two.
                Assert.Equal(0, wmsDownL.GetCapabilitiesXml(wmts, s, t.File("client.ini")));  // z cache
                // Reading the first node that FindNode returns proves that the cached WMTS file
                // parses.
                Assert.Equal("orto", wmsDownL.TryReadNode(wmsDownL.FindNode(wmts, "*", "orto")[0]));
                // WMS gets VERSION=1.3.0 and a Basic value. WMTS appends its parameters to the
                // existing map=1 query with an ampersand and sends an empty authorization.
                Assert.Equal(new[] {
                    "/wms/?SERVICE=WMS&REQUEST=GetCapabilities&VERSION=1.3.0 Basic amFuOmhlc2xv",
                    "/wmts?map=1&SERVICE=WMTS&REQUEST=GetCapabilities&VERSION=1.0.0 " }, srv.Dotazy.ToArray());
            }
        }

        [Fact]
        public void SluzbaSerializer_cte_prednastavene_sluzby()
        {
            var p = new List<Sluzba>();
            // The preset file is read from the test output directory. It holds 22 entries, and the
            // third entry is a "---" heading row rather than a WMTS service.
            SluzbaSerializer.Deserialize(p, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "wms_prednastavene.xml"));
            Assert.Equal(22, p.Count);
            Assert.True(p[0].isWmts);
            Assert.Equal("--- Katastrální mapy", p[2].nazev);
            Assert.False(p[2].isWmts);
        }

        [Fact]
        public void TreeViewNase_zaskrtava_vice_vrstev_nebo_jednu()
        {
            var tv = new TreeViewNase();
            var koren = new TreeNode("WMS");
            var skupina = new TreeNode("skupina");
            var a = new TreeNode("a") { Tag = new MyTag { name = "a" } };
            var b = new TreeNode("b") { Tag = new MyTag { name = "b" } };
            tv.Nodes.Add(koren);
            koren.Nodes.Add(skupina);
            skupina.Nodes.AddRange(new[] { a, b });
            var udalosti = new List<string>();
            tv.AfterMultiCheckClick += (s, e) => udalosti.Add(e.str);

            // State 1 is checked and 0 is unchecked. A checked layer under a group that is
            // switched off shows 2, and clicking the group back on sets all three to 1.
            tv.CheckAll(koren, true, true);
            tv.Klik(b);
            tv.Klik(skupina);
            Assert.Equal(new[] { 0, 2, 0 }, new[] { skupina, a, b }.Select(n => n.StateImageIndex));
            tv.Klik(b);                                      // pod vypnutou skupinou
            Assert.Equal(2, b.StateImageIndex);
            tv.Klik(skupina);
            Assert.Equal(new[] { 1, 1, 1 }, new[] { skupina, a, b }.Select(n => n.StateImageIndex));
            // Multi-check clicks raise no AfterMultiCheckClick events.
            Assert.Empty(udalosti);

            // In single-layer mode, clicking a twice leaves it checked and b unchecked, and only
            // one event, named "a", is recorded.
            tv.multiCheck = false;                           // WMTS: jedna vrstva
            tv.Klik(a);
            tv.Klik(a);
            Assert.Equal(new[] { 1, 0 }, new[] { a, b }.Select(n => n.StateImageIndex));
            Assert.Equal(new[] { "a" }, udalosti);
        }
    }
}
