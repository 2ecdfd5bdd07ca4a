/*
 * Helpers around the capabilities files of WMS and WMTS services. CacheSoubor derives the cache
 * path from a service name. GetCapabilitiesXml fills that path either from the existing file or by
 * downloading, and the remaining methods load the file from there. CapabilitiesToIniScale walks
 * the WMS layer tree into an ini file of scale ranges. CreateMetaXml combines the WMTS
 * capabilities with the chosen layer and format from the client ini, saves the result and records
 * its path back in that ini.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using BriteLor;
using BriteLor.CodeProject.Dialog;
using CyraDex.Lib;

namespace WmsDownL
{
    /// <summary>
    /// Stažení a čtení capabilities služeb WMS 1.3.0 a WMTS 1.0.0 (cache ve WmsCache\Capabilities\).
    /// </summary>
    public static class wmsDownL
    {
        /// <summary>
        /// Relative folder, resolved through DmtPath.GetLocalDmtPath in CacheSoubor.
        /// </summary>
        const string CAPABILITIES = "WmsCache\\Capabilities\\";

        /// <summary>
        /// Soubor capabilities služby v cache.
        /// </summary>
        public static string GetCapabilitiesXmlName(string nazev)
        {
            return CacheSoubor(CAPABILITIES, nazev, ".xml");
        }

        /// <summary>
        /// Ini s měřítky vrstev služby (CapabilitiesToIniScale).
        /// </summary>
        public static string GetCapabilitiesIniName(string nazev)
        {
            // Same base name as the .xml file, so both files for a service sit side by side.
            return CacheSoubor(CAPABILITIES, nazev, ".ini");
        }

        /// <summary>
        /// Soubor ve složce cache pojmenovaný podle služby: bez diakritiky, znaky mimo písmena a číslice jsou '_'.
        /// </summary>
        static string CacheSoubor(string slozka, string nazev, string pripona)
        {
            StringBuilder sb = new StringBuilder();
            // FormD splits accented letters into a base letter plus a mark, and the mark is
            // dropped. For example, "Česká služba 1" becomes "Ceska_sluzba_1". Names that differ
            // only in accents or punctuation map to the same file, and a null name yields just the
            // extension.
            foreach (char c in (nazev ?? "").Normalize(NormalizationForm.FormD))
            {
                if (CharUnicodeInfo.GetUnicodeCategory(c) == UnicodeCategory.NonSpacingMark)
                    continue;
                sb.Append(c < 128 && (char.IsLetterOrDigit(c) || c == '-' || c == '.') ? c : '_');
            }
            // The folder is created on every call, so callers can write the returned path straight
            // away.
            Directory.CreateDirectory(DmtPath.GetLocalDmtPath(slozka));
            return DmtPath.GetLocalDmtPath(slozka + sb.ToString() + pripona);
        }

        /// <summary>
        /// Připraví xmlFile: platí soubor z cache, jinak se stáhne GetCapabilities služby (WMS 1.3.0 nebo WMTS 1.0.0)
        /// s jejím přihlášením. Vrací 0, když je soubor připraven.
        /// </summary>
        public static int GetCapabilitiesXml(string xmlFile, Sluzba sluzba, string clientFile)
        {
            // Any existing file is accepted, whatever its age or content.
            if (File.Exists(xmlFile))
            {
                // čas přístupu hlídá mazání staré cache v FormWmsMain
                File.SetLastAccessTime(xmlFile, DateTime.Now);
                return 0;
            }

            string adresa = sluzba.adresa.Trim();
            // An address with no '?' gets "?". One ending in a query such as "map=a" gets "&". One
            // already ending in '?' or '&' gets nothing, before the fixed GetCapabilities
            // parameters are appended.
            if (adresa.IndexOf('?') < 0)
                adresa += "?";
            else if (!adresa.EndsWith("?") && !adresa.EndsWith("&"))
                adresa += "&";
            adresa += sluzba.isWmts ? "SERVICE=WMTS&REQUEST=GetCapabilities&VERSION=1.0.0" : "SERVICE=WMS&REQUEST=GetCapabilities&VERSION=1.3.0";

            try
            {
                using (Downloader down = new Downloader(adresa, xmlFile, sluzba.login ?? "", sluzba.password ?? ""))
                {
                    down.TryDownloadFile();
                }
                // Success is judged only by whether the file exists afterwards.
                return File.Exists(xmlFile) ? 0 : 1;
            }
            catch (Exception ex)
            {
                // Removes any partly written file, because the cache check above would otherwise
                // treat it as valid on the next call.
                File.Delete(xmlFile);
                ResourceManager resmgr = new ResourceManager(Application.ProductName + ".Resource1", Assembly.GetExecutingAssembly());
                MsgBoxTop.Show(resmgr.GetString("cannotDownl") + "\n\n" + adresa + "\n\n" + ex.Message);
                return 1;
            }
        }

        /// <summary>
        /// Elementy elem (např. "*") bez podelementů, jejichž text je text.
        /// </summary>
        public static XmlNodeList FindNode(string xmlFile, string elem, string text)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, Load does not fetch external DTDs or entities.
            doc.XmlResolver = null;
            doc.Load(xmlFile);

            string literal;
            // XPath 1.0 literals have no escape character, so the quote kind not present in the
            // text is used. When both kinds occur, concat splices in the apostrophes: it's "x"
            // becomes concat('it', "'", 's "x"').
            if (text.IndexOf('\'') < 0) literal = "'" + text + "'";
            else if (text.IndexOf('"') < 0) literal = "\"" + text + "\"";
            else literal = "concat('" + text.Replace("'", "', \"'\", '") + "')";

            // Searches the whole document. [not(*)] keeps only leaf elements, and the element text
            // is whitespace-normalised before the comparison.
            return doc.SelectNodes("//" + elem + "[not(*)][normalize-space(.)=" + literal + "]");
        }

        /// <summary>
        /// Text uzlu, "" když uzel není.
        /// </summary>
        public static string TryReadNode(XmlNode n)
        {
            return n == null ? "" : n.InnerText;
        }

        /// <summary>
        /// Měřítka vrstev WMS do ini pro kreslicí program: sekce = jméno vrstvy,
        /// MinScaleDenominator a MaxScaleDenominator (podvrstva dědí od rodiče).
        /// </summary>
        public static void CapabilitiesToIniScale(string xml, string ini)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(xml);
            // Deleted first so that sections from an earlier run do not survive, since WriteToIni
            // only adds or overwrites keys.
            File.Delete(ini);
            // local-name() matches regardless of the namespace or prefix the document uses.
            XmlNode capability = doc.DocumentElement.SelectSingleNode("*[local-name()='Capability']");
            if (capability == null)
                return;
            foreach (XmlNode layer in capability.SelectNodes("*[local-name()='Layer']"))
                MeritkaVrstvy(layer, ini, "", "");
        }

        static void MeritkaVrstvy(XmlNode layer, string ini, string min, string max)
        {
            XmlNode n = layer.SelectSingleNode("*[local-name()='MinScaleDenominator']");
            // A layer's own value overrides the inherited one. Example: a parent with Min 1000 and
            // Max 50000 and a child with only Max 20000 gives the child Min 1000 and Max 20000.
            if (n != null) min = n.InnerText.Trim();
            n = layer.SelectSingleNode("*[local-name()='MaxScaleDenominator']");
            if (n != null) max = n.InnerText.Trim();

            string name = TryReadNode(layer.SelectSingleNode("*[local-name()='Name']")).Trim();
            // Layers without a Name get no section but still pass their values on to their
            // sublayers.
            if (name.Length > 0)
            {
                if (min.Length > 0) Ini.WriteToIni(ini, name, "MinScaleDenominator", min);
                if (max.Length > 0) Ini.WriteToIni(ini, name, "MaxScaleDenominator", max);
            }

            foreach (XmlNode sub in layer.SelectNodes("*[local-name()='Layer']"))
                MeritkaVrstvy(sub, ini, min, max);
        }

        /// <summary>
        /// Metadata WMTS pro stahování dlaždic: zvolená vrstva, formát, styl, adresa GetTile, šablona ResourceURL
        /// a celá sada dlaždic tileMatrixSet. Cesta se zapíše do client.ini [SRV\server] MetaXml.
        /// </summary>
        public static void CreateMetaXml(string xml, string tileMatrixSet, string server, string clientFile)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(xml);
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
            // XPath 1.0 cannot address the default namespace without a prefix, hence "my".
            nsmgr.AddNamespace("my", "http://www.opengis.net/wmts/1.0");
            nsmgr.AddNamespace("ows", "http://www.opengis.net/ows/1.1");
            nsmgr.AddNamespace("xlink", "http://www.w3.org/1999/xlink");

            string sekce = "SRV\\" + server;
            List<string> vrstvy = new List<string>();
            Ini.ReadSectFromIni(clientFile, sekce + "\\LAYERS", vrstvy);
            // The first entry read from the LAYERS section is the chosen layer. If none is found,
            // no layer matches below and the style and resourceURL attributes are not written.
            string vrstva = vrstvy.Count > 0 ? vrstvy[0] : "";
            string format = Ini.ReadFromIni(clientFile, sekce, "FormatTx", "", false);

            XmlDocument meta = new XmlDocument();
            XmlElement root = meta.CreateElement("WmtsMeta");
            meta.AppendChild(root);
            root.SetAttribute("server", server);
            root.SetAttribute("layer", vrstva);
            root.SetAttribute("format", format);
            root.SetAttribute("tileMatrixSet", tileMatrixSet);

            XmlNode getTile = doc.SelectSingleNode("//ows:Operation[@name='GetTile']//ows:Get/@xlink:href", nsmgr);
            root.SetAttribute("getTile", TryReadNode(getTile));

            foreach (XmlNode layer in doc.SelectNodes("//my:Contents/my:Layer", nsmgr))
            {
                // Layer identifiers are compared exactly, while the tile matrix set below is
                // compared ignoring case.
                if (TryReadNode(layer.SelectSingleNode("ows:Identifier", nsmgr)) != vrstva)
                    continue;
                root.SetAttribute("style", TryReadNode(layer.SelectSingleNode("my:Style/ows:Identifier", nsmgr)));
                foreach (XmlNode url in layer.SelectNodes("my:ResourceURL[@resourceType='tile']", nsmgr))
                {
                    // Takes the first tile template whose format equals FormatTx or that has no
                    // format attribute.
                    if (url.Attributes["format"] == null || url.Attributes["format"].Value == format)
                    {
                        root.SetAttribute("resourceURL", TryReadNode(url.Attributes["template"]));
                        break;
                    }
                }
            }

            foreach (XmlNode id in doc.SelectNodes("//my:Contents/my:TileMatrixSet/ows:Identifier", nsmgr))
            {
                if (id.InnerText.Equals(tileMatrixSet, StringComparison.InvariantCultureIgnoreCase))
                {
                    // ImportNode deep-copies the whole TileMatrixSet element, the parent of the
                    // identifier, because nodes cannot be moved between documents.
                    root.AppendChild(meta.ImportNode(id.ParentNode, true));
                    break;
                }
            }

            // One meta file per server name, overwritten on each call.
            string soubor = CacheSoubor("WmsCache\\Meta\\", server, ".xml");
            meta.Save(soubor);
            Ini.WriteToIni(clientFile, sekce, "MetaXml", soubor);
        }

        /// <summary>
        /// Typ a přihlášení služby ze sekce SRV\název v client.ini (název a adresu doplní volající).
        /// </summary>
        public static Sluzba SluzbaFromIni(string clientFile, string section)
        {
            // Name and address stay empty here; WMTS defaults to false and the credentials default
            // to "".
            return new Sluzba("", "",
                Ini.ReadFromIniBool(clientFile, section, "WMTS", false, false),
                Ini.ReadFromIni(clientFile, section, "Login", "", false),
                Ini.ReadFromIni(clientFile, section, "Password", "", false));
        }
    }
}
