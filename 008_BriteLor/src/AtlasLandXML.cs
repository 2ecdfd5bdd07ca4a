/*
 * Reads a LandXML document and turns one named surface into two text files: a .pbd file with one
 * line per point and a .psp file with one .p record per triangle edge. The constructor loads the
 * document and keeps the root namespace, because every later lookup builds element names from that
 * namespace and the tag names in LandXMLTags. If loading fails, xmlDoc stays null and IsOpen
 * returns false. The other public methods read xmlDoc without checking it, so callers should test
 * IsOpen first.
 */
using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;

namespace BriteLor
{
    public class LandXMLTags
    {
        public LandXMLTags()
        { }
        public static string
            Surface = "Surface", Pnts = "Pnts", Point = "P", Faces = "Faces", Face = "F";
    }
    public class LandXMLAttribute
    {
        public LandXMLAttribute()
        { }
        public static string SurfaceName = "name";
        public static string PointId = "id";
    }
    public class AtlasLandXML : ITelletiaLandXML
    {
        public AtlasLandXML(string filePath)
        {
            try
            {
                // On any load error the message is shown and the constructor returns early,
                // leaving nameSpace unset.
                xmlDoc = XDocument.Load(filePath);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return;
            }

            if (IsOpen() == true)
            {
                XElement root = xmlDoc.Root;
                // Descendants matches on namespace and local name together, so the root's
                // namespace has to be combined with every tag name. A document with no namespace
                // gives XNamespace.None, and the names then stay plain.
                nameSpace = root.Name.Namespace;
            }
        }

        /// <summary>
        /// Returns true if file is open.
        /// </summary>
        public bool IsOpen()
        {
            return !(xmlDoc == null);
        }

        public string[] GetSurfacesNames()
        {
            List<string> names = new List<string>();

            foreach (var ss in xmlDoc.Descendants(nameSpace + LandXMLTags.Surface))
            {
                // A Surface with no name attribute makes Attribute return null, and reading Value
                // then throws NullReferenceException.
                string modelName = ss.Attribute(LandXMLAttribute.SurfaceName).Value;
                names.Add(modelName);
            }
            return names.ToArray();
        }
        /// <summary>
        /// Přepočítá vrcholy na jednotlivé body v pspu.
        /// </summary>
        /// <param name="vrcholy">Vrcholy oddelene pomoci ' '</param>
        /// Vstup: "1 2 3 1", Výstup: ".p\n1\n2\n.p\n2\n3...."
        private string Vrch2Psp(string[] vrcholy)
        {
            // Each vertex is paired with the next one, and the modulo pairs the last vertex with
            // the first, which closes the polygon. For example, {"1","2","3"} gives
            // ".p\n1\n2\n.p\n2\n3\n.p\n3\n1\n". An empty array gives an empty string.
            string s = "";
            for (int i = 0; i < vrcholy.Count(); i++)
            {
                s += ".p\n" + vrcholy[i] + "\n" + vrcholy[(i + 1) % vrcholy.Count()] + "\n";
            }
            return s;
        }

        /// <summary>
        /// Returns a coordinates of surface's first point. Empty string when there is no point.
        /// </summary>
        public string GetCoordinatesOfFirstPoint()
        {
            foreach (var ss in xmlDoc.Descendants(nameSpace + LandXMLTags.Surface))
            {
                string modelName = ss.Attribute(LandXMLAttribute.SurfaceName).Value;

                // Only the first P of the first Surface that has any points is used. Its first
                // three tokens are returned in file order, without the x/y swap that Coordinates
                // applies. A point with fewer than three tokens throws IndexOutOfRangeException.
                foreach (var p in ss.Descendants(nameSpace + LandXMLTags.Point))
                {
                    string coordinates = p.Value;

                    string[] separators = { " ", "\n" };
                    string[] xyz = coordinates.Split(separators, StringSplitOptions.RemoveEmptyEntries);
                    coordinates = xyz[0] + " " + xyz[1] + " " + xyz[2];
                    return coordinates;
                }
            }

            return String.Empty;
        }

        public bool WriteSurface(string modelName, string outputPath, List<int> operace)
        {
            // Each flag is set only after its file is fully written. Both flags together decide
            // whether the output files are kept.
            bool sucessBody = false;
            bool sucessTrojuhelniky = false;

            foreach (var ss in xmlDoc.Descendants(nameSpace + LandXMLTags.Surface))
            {
                string actualModelName = ss.Attribute(LandXMLAttribute.SurfaceName).Value;

                if (actualModelName != modelName)
                {
                    continue;
                }

                int i = 0;
                int pC;
                Pasek2 pasek;

                // Each point is written as "id x y z". The coordinates go through Coordinates, so
                // x and y are swapped first and the operace codes are applied after that. The file
                // is overwritten if it exists.
                using (StreamWriter sw = new StreamWriter(outputPath + ".pbd"))
                {
                    pC = ss.Descendants(nameSpace + LandXMLTags.Point).Count();
                    // Pasek2 is given the element count up front and then receives the running
                    // index for each element.
                    pasek = new Pasek2(false, pC, "Čtení bodů");
                    pasek.Show();

                    foreach (var p in ss.Descendants(nameSpace + LandXMLTags.Point))
                    {
                        string coordinates = p.Value;
                        string id = p.Attribute(LandXMLAttribute.PointId).Value;

                        Coordinates c = new Coordinates(coordinates);

                        string line = id + " " + c.GetString(operace) + "\n";

                        sw.Write(line);
                        pasek.UpdatePasek(i);
                        i++;
                    }
                    pasek.Close();
                    sucessBody = true;
                }

                using (StreamWriter sw2 = new StreamWriter(outputPath + ".psp"))
                {
                    pC = ss.Descendants(nameSpace + LandXMLTags.Face).Count();
                    pasek = new Pasek2(false, pC, "Čtení trojúhelníků");
                    pasek.Show();

                    foreach (var face in ss.Descendants(nameSpace + LandXMLTags.Face))
                    {
                        bool skipThisEdge = false;
                        // A face whose attribute i equals "1" is left out of the .psp file.
                        foreach (var iAttr in face.Attributes("i"))
                        {
                            if (iAttr.Value == "1")
                            {
                                skipThisEdge = true;
                                break;
                            }
                        }

                        if (skipThisEdge == true)
                        {
                            continue;
                        }

                        string vrcholy = face.Value;

                        string[] sep = { " ", "\n" };
                        // The vertex ids of the face are split on spaces and newlines. Each face
                        // writes all of its own edges, so an edge shared by two faces appears
                        // twice.
                        string toLine = Vrch2Psp(vrcholy.Split(sep, StringSplitOptions.RemoveEmptyEntries));

                        sw2.Write(toLine);
                    }
                    pasek.Close();
                    sucessTrojuhelniky = true;
                }
            }

            // This also runs when no Surface matched modelName. File.Delete does not throw for a
            // missing file.
            if (sucessBody == false || sucessTrojuhelniky == false)
            {
                File.Delete(outputPath + ".pbd");
                File.Delete(outputPath + ".psp");
            }

            // The method returns true only when both files were written.
            if (sucessBody == true)
            {
                return sucessTrojuhelniky;
            }

            return false;
        }

        private XDocument xmlDoc;
        private XNamespace nameSpace;
    }
}
