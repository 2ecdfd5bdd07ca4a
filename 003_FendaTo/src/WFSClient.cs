/*
 * Queries a WFS endpoint over HTTP and turns its responses into a DataTable of feature types and
 * raw GML strings. The constructor normalizes the URL and then loads capabilities. That load fills
 * the Title/Name table and records the wfs and ows namespaces and the server version, which the
 * GetFeature request prefix is built from afterwards. Every request goes through Get, which
 * returns an empty string on failure, and SetCapabilities and GetFeatures read that empty string
 * as failure. GetCapabilitiesWithFeatureType adds a geometry Type column from DescribeFeatureType.
 * GetFeatures appends a fixed EPSG:5514 srsName and a bbox read from a local file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Data;
using System.Net;
using System.Windows.Forms;
using CyraDex.Lib;
using System.IO;

namespace FendaTo
{
    class WfsClient : IWfsClient
    {
        private WebClient webClient;
        private string url;
        private string capabilitiesReq;
        private string getfeatureReq;
        /// <summary>
        /// Stays null until a capabilities request returns a non-empty body; SetLoginPassword and
        /// the preset test read that null as a failed load.
        /// </summary>
        private DataTable capabilities;
        private XNamespace wfsNamespace;
        private XNamespace owsNamespace;
        private XNamespace xsdNamespace;
        private string serverversion;
        private string capabilitiesResp;
        private string FetureTypeReq;

        /// <summary>
        /// Keyed by the exact type attribute text from DescribeFeatureType, so any other type such
        /// as "gml:SurfacePropertyType" has no entry and its Type cell stays empty.
        /// </summary>
        private Dictionary<string, string> gmltype2norm;

        public WfsClient(string url_)
        {
            SetUrl(url_);
            InitDictGmlType2Normal();

            webClient = new WebClient();
            // Applies to every connection in the process through ServicePointManager, not only to
            // this WebClient.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            webClient.Encoding = System.Text.Encoding.UTF8;
            capabilitiesReq = "service=WFS&request=GetCapabilities";

            FetureTypeReq = "service=WFS&request=DescribeFeatureType";
                       
            // This must run before getfeatureReq is built, because it sets serverversion. If the
            // capabilities request fails, the version stays null and the request carries an empty
            // "version=". A service behind a login fails here; SetLoginPassword asks again.
            SetCapabilities();            
            getfeatureReq = "service=WFS&version=" + this.serverversion + "&request=GetFeature&typeNames=";
        }

        private void InitDictGmlType2Normal()
        {
            gmltype2norm = new Dictionary<string, string>();
            gmltype2norm["gml:PointPropertyType"] = "Bod";
            gmltype2norm["gml:MultiSurfacePropertyType"] = "Polygon";
            gmltype2norm["gml:MultiCurvePropertyType"] = "Linie";
        }

        public void SetLoginPassword(string login, string password)
        {
            webClient.Credentials = new System.Net.NetworkCredential(login, password);
            // Služba s přihlášením odmítla dotaz z konstruktoru: schopnosti se načtou znovu s heslem.
            if (capabilities == null)
            {
                SetCapabilities();
                // Rebuilt because the prefix made in the constructor may hold an empty version
                // that this retry has now filled in.
                getfeatureReq = "service=WFS&version=" + this.serverversion + "&request=GetFeature&typeNames=";
            }
        }

        public NetworkCredential GetCredentials()
        {
            // Returns null until SetLoginPassword has assigned credentials.
            return (NetworkCredential)webClient.Credentials;
        }

        private void SetUrl(string url_)
        {
            if (url_.EndsWith("?"))
            {
                this.url = url_;
            }
            else
            {
                this.url = url_ + "?";
            }
        }

        private string GetSrsNamePar(string epsg = "5514")
        {
            string srsnamepar = "&srsName=urn:ogc:def:crs:EPSG::" + epsg;
            return srsnamepar;
        }

        private string GetBBOXParam(bool revertBboxPoints = false)
        {
            string bbox = "";

            // Without the file the method returns an empty string, so GetFeatures sends no bbox
            // parameter at all.
            string filepath = DmtPath.GetLocalDmtPath("WfsFiles\\bbox.txt");
                        
            if (!File.Exists(filepath))
            {
                return bbox;
            }
            using (FileStream fileStream = File.OpenRead(filepath))
            using (StreamReader reader = new StreamReader(fileStream, Encoding.UTF8, true, 128))
            {
                string line;                    
                // Each qualifying line overwrites bbox, so the last line without "-0,-0" wins.
                while ((line = reader.ReadLine()) != null)
                {
                    try
                    {
                        if (line.IndexOf("-0,-0") == -1)
                        {
                            // Swaps the axes of each corner to handle the other axis order. For
                            // example, "a,b,c,d" becomes "b,a,d,c".
                            if (revertBboxPoints)
                            {
                                // A line with fewer than four comma-separated parts throws here;
                                // the catch keeps the bbox from an earlier line.
                                string[] strings = line.Split(',');
                                string bboxres = strings[1] + "," + strings[0] + "," + strings[3] + "," + strings[2];
                                bbox = bboxres;
                            }
                            else
                            {
                                bbox = line;
                            }
                        }
                    }
                    catch (Exception)
                    {                                                      
                    }
                }                   
            }
            // When the file exists but no line qualified, "&bbox=" goes out with an empty value.
            return "&bbox="+bbox;
        }

        private string Get(string request, bool showErrorMessafe = false)
        {
            string url = this.url + request;
            string response = "";
            try
            {
                // Any failure, including an HTTP error status or refused credentials, ends up as
                // an empty string; only the second attempt in GetFeatures asks for the dialog.
                response = webClient.DownloadString(url);
            }
            catch (Exception e)
            {
                if (showErrorMessafe)
                {
                    MessageBox.Show(e.ToString());
                }
            }
            return response;
        }

        private string GetCapabilitiesString()
        {
            return Get(this.capabilitiesReq);            
        }

        private String GetTextOfElement(XElement element, XNamespace xmlnamespace, string childElement)
        {
            // Searches all descendants, not only direct children, and returns the first match's
            // text, or null when none exists.
            foreach (XElement ele in element.Descendants(xmlnamespace + childElement))
            {
                return ele.Value;                
            }
            return null;
        }

        public DataTable GetCapabilitiesWithFeatureType()
        {
            try
            {
                // Doubles as a cache check: a second call throws DuplicateNameException and
                // returns the table already filled, and a null table also throws, so null is
                // returned.
                capabilities.Columns.Add("Type", typeof(String));
            }
            catch (Exception)
            {
                return capabilities;
            }
            // The request carries no version or typeName parameter; an empty response makes
            // XDocument.Parse throw to the caller.
            string FeatureTyperesponse = Get(this.FetureTypeReq);

            XDocument xmlDoc = XDocument.Parse(FeatureTyperesponse);

            xsdNamespace = xmlDoc.Root.GetNamespaceOfPrefix("xsd");
            int i = 0;
            // Types are assigned to capability rows by position: one complex type per feature
            // type, in the same order as the feature types.
            foreach (XElement comlextypes in xmlDoc.Descendants(xsdNamespace + "complexType"))
            {
                foreach (XElement element in comlextypes.Descendants(xsdNamespace + "element"))
                {
                    
                    try
                    {
                        
                        // An element without a type attribute leaves elementType null; the
                        // resulting exception is caught and the element skipped.
                        XAttribute elementType = element.Attribute("type");
                        
                        string elementTypeValue = elementType.Value;
                        
                        if (elementTypeValue.IndexOf("gml") != -1)
                        {
                            // An unmapped gml type throws KeyNotFoundException and leaves the cell
                            // empty. Extra complex types beyond the row count also throw and are
                            // ignored.
                            capabilities.Rows[i]["Type"] = gmltype2norm[elementTypeValue];
                        }
                    }
                    catch (Exception)
                    {
                        
                    }
                }
                i++;
            }
            return this.capabilities;
        }

        private string GetTextOfParameter(XDocument xmlDoc, XNamespace xmlnamespace, string elementName, string paramName)
        {
            // Only the first matching element is read; a missing element or attribute yields the
            // string "NaN", not null.
            XElement element = xmlDoc.Descendants(xmlnamespace + elementName).FirstOrDefault();
            if (element != null)
            {
                XAttribute attribute = element.Attribute(paramName);
                if (attribute != null)
                {
                    return attribute.Value;
                }
            }             
            return "NaN";
        }

        public string GetFeatureNumber(string gml)
        {
            XDocument xmlDoc = XDocument.Parse(gml);
            // Looks the element up in the wfs namespace that SetCapabilities recorded from the
            // capabilities document.
            string numberReturned = GetTextOfParameter(xmlDoc, wfsNamespace, "FeatureCollection", "numberReturned");
            return numberReturned;
        }

        private DataTable CreateEmptyCapabilitiesTable()
        {     
            DataTable tbl = new DataTable("tab")
            {
                Columns =
                {
                    { "Title", typeof(String) },
                    { "Name" , typeof(String) },                    
                }
            };            
            return tbl;
        }

        private void SetServerVersion(XDocument document)
        {
            // With several ServiceIdentification elements the last one wins; a missing
            // ServiceTypeVersion leaves null and triggers the fallback below.
            foreach (XElement element in document.Descendants(owsNamespace + "ServiceIdentification"))
            {
                this.serverversion = GetTextOfElement(element, owsNamespace, "ServiceTypeVersion");
            }
            if (this.serverversion == null)
            {
                XElement root = document.Root;
                this.serverversion = root.Attribute("version").Value;
            }
        }

        private void SetCapabilities()
        {           
            string response = GetCapabilitiesString();
            if (response == "")
            {
                // An empty response leaves capabilities, the namespaces and serverversion as they
                // were, which on the first call means null.
                return;
            }
            this.capabilitiesResp = response;
            XDocument xmlDoc = XDocument.Parse(response);
            // Namespaces are looked up by prefix on the root element, so each is null if the root
            // does not declare that prefix.
            wfsNamespace = xmlDoc.Root.GetNamespaceOfPrefix("wfs");
            owsNamespace = xmlDoc.Root.GetNamespaceOfPrefix("ows");

            // A fresh table each time; rows follow the document order of FeatureType elements, and
            // GetCapabilitiesWithFeatureType matches complex types to rows by that index.
            this.capabilities = CreateEmptyCapabilitiesTable();
            foreach (XElement element in xmlDoc.Descendants(wfsNamespace + "FeatureType"))
            {
                string name  = GetTextOfElement(element, wfsNamespace, "Name");                
                string title = GetTextOfElement(element, wfsNamespace, "Title");
                DataRow row = this.capabilities.NewRow();
                row["Title"] = title;                
                row["Name"] = name;                
                this.capabilities.Rows.Add(row);
            }
                        
            SetServerVersion(xmlDoc);
        }

        public DataTable GetCapabilities()
        {
            return this.capabilities;
        }

        public string GetFeatures(string typename)
        {
            // The first attempt uses the bbox as stored, with errors silent; an empty result
            // triggers a second attempt with each corner's axes swapped and any error shown in a
            // dialog.
            string request = getfeatureReq + typename + GetSrsNamePar("5514") + GetBBOXParam(false);
            string res = Get(request);
            if (res != String.Empty)
            {               
                return res;
            } else
            {
                request = getfeatureReq + typename + GetSrsNamePar("5514") + GetBBOXParam(true);
                string res2 = Get(request, true);
                return res2;
            }            
        }
        
    }
}
