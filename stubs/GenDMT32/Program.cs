// Náhrada vnějšího programu GenDMT32.exe (generátor trojúhelníkového modelu terénu), jak ho volá
// CyraDex (Generace.GenerRun/Gentol/HoblRun, DMT.Tools.PregenerovatModel):
//   /r /m "model" "soubor.pbd"  body z .pbd (řádky "n Y X Z") → model (.bod .hrn .trj .bpr .rbo .prt .ggp)
//   /r "model"                  přegeneruje síť modelu z jeho bodů (.bod)
//   /gentol ... "model"         bez další úpravy (tolerance generování se nepočítá)
//   /hobl /r /ini "ini" "zdroj" "cíl"   zkopíruje model zdroj do cíl (vyhlazení se nepočítá)
// Soubory modelu: .bod ploché doubly Y, X, Z na bod; .hrn záznamy 18 B (priorita, typ, ip1, ip2,
// it1, it2); .trj záznamy 14 B (priorita, typ, ih0, ih1, ih2); .bpr záznamy 16 B (jméno 12 B, věta).
// Triangulace je Delaunayova (NetTopologySuite).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using NetTopologySuite.Algorithm;
using NetTopologySuite.Geometries;
using NetTopologySuite.Triangulate;

namespace GenDMT32
{
    internal static class Program
    {
        private static readonly string[] pripony = { ".bod", ".hrn", ".trj", ".bpr", ".rbo", ".prt", ".ggp", ".dmi" };

        private static int Main(string[] args)
        {
            try
            {
                var prepinace = new List<string>();
                var jmena = new List<string>();
                for (int i = 0; i < args.Length; i++)
                {
                    // přepínač je "/" a písmena (cesta v Linuxu také začíná "/")
                    if (System.Text.RegularExpressions.Regex.IsMatch(args[i], "^/[A-Za-z]+$"))
                    {
                        prepinace.Add(args[i].ToLowerInvariant());
                        if (args[i].ToLowerInvariant() == "/ini")
                            i++;
                    }
                    else
                        jmena.Add(args[i].Replace('\\', Path.DirectorySeparatorChar));
                }
                if (prepinace.Contains("/hobl"))
                {
                    foreach (string p in pripony)
                        if (File.Exists(jmena[0] + p))
                            File.Copy(jmena[0] + p, jmena[1] + p, true);
                }
                else if (prepinace.Contains("/gentol"))
                {
                }
                else if (prepinace.Contains("/m"))
                {
                    var body = new List<double[]>();
                    var nazvy = new List<string>();
                    foreach (string radek in File.ReadAllLines(jmena[1]))
                    {
                        string[] t = radek.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                        if (t.Length < 4)
                            continue;
                        nazvy.Add(t[0]);
                        body.Add(new[] { Cislo(t[1]), Cislo(t[2]), Cislo(t[3]) });
                    }
                    Generuj(jmena[0], body, nazvy);
                }
                else
                {
                    byte[] data = File.ReadAllBytes(jmena[0] + ".bod");
                    var body = new List<double[]>();
                    for (int i = 0; i + 24 <= data.Length; i += 24)
                        body.Add(new[] { BitConverter.ToDouble(data, i), BitConverter.ToDouble(data, i + 8), BitConverter.ToDouble(data, i + 16) });
                    Generuj(jmena[0], body, null);
                }
                return 0;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("GenDMT32: " + e.Message);
                return 1;
            }
        }

        private static double Cislo(string s)
        {
            return double.Parse(s.Replace(',', '.'), CultureInfo.InvariantCulture);
        }

        /// <summary>Zapíše body (Y, X, Z) a jejich Delaunayovu síť jako soubory modelu.</summary>
        private static void Generuj(string model, List<double[]> body, List<string> nazvy)
        {
            var index = new Dictionary<Coordinate, int>();
            var sity = new List<Coordinate>();
            for (int i = 0; i < body.Count; i++)
            {
                var c = new Coordinate(body[i][1], body[i][0]);
                if (!index.ContainsKey(c))
                {
                    index[c] = i + 1;
                    sity.Add(c);
                }
            }
            var trojuhelniky = new List<int[]>();
            if (sity.Count >= 3)
            {
                var db = new DelaunayTriangulationBuilder();
                db.SetSites(sity);
                foreach (Coordinate[] t in db.GetSubdivision().GetTriangleCoordinates(false))
                {
                    int a = index[t[0]], b = index[t[1]], c = index[t[2]];
                    // proti směru hodinových ručiček v rovině x, y
                    if (Orientation.Index(t[0], t[1], t[2]) == OrientationIndex.Clockwise)
                        trojuhelniky.Add(new[] { a, c, b });
                    else
                        trojuhelniky.Add(new[] { a, b, c });
                }
            }
            // hrany: klíč (menší, větší) bod → číslo hrany; it1 je trojúhelník vlevo od ip1→ip2
            var hrany = new Dictionary<long, int>();
            var hrn = new List<int[]>();
            var trj = new List<int[]>();
            for (int t = 0; t < trojuhelniky.Count; t++)
            {
                var ih = new int[3];
                for (int k = 0; k < 3; k++)
                {
                    int p1 = trojuhelniky[t][k], p2 = trojuhelniky[t][(k + 1) % 3];
                    long klic = (long)Math.Min(p1, p2) << 32 | (uint)Math.Max(p1, p2);
                    if (!hrany.TryGetValue(klic, out int h))
                    {
                        hrn.Add(new[] { p1, p2, t + 1, 0 });
                        h = hrn.Count;
                        hrany[klic] = h;
                    }
                    else
                        hrn[h - 1][3] = t + 1;
                    ih[k] = h;
                }
                trj.Add(ih);
            }

            using (var w = new BinaryWriter(File.Create(model + ".bod")))
                foreach (double[] b in body)
                {
                    w.Write(b[0]); w.Write(b[1]); w.Write(b[2]);
                }
            using (var w = new BinaryWriter(File.Create(model + ".hrn")))
                foreach (int[] h in hrn)
                {
                    w.Write((byte)0); w.Write((sbyte)0);
                    w.Write(h[0]); w.Write(h[1]); w.Write(h[2]); w.Write(h[3]);
                }
            using (var w = new BinaryWriter(File.Create(model + ".trj")))
                foreach (int[] t in trj)
                {
                    w.Write((byte)0); w.Write((sbyte)0);
                    w.Write(t[0]); w.Write(t[1]); w.Write(t[2]);
                }
            if (nazvy != null || !File.Exists(model + ".bpr"))
                using (var w = new BinaryWriter(File.Create(model + ".bpr")))
                    for (int i = 0; nazvy != null && i < nazvy.Count; i++)
                    {
                        var jm = new byte[12];
                        byte[] n = Encoding.Default.GetBytes(nazvy[i]);
                        Array.Copy(n, jm, Math.Min(n.Length, 11));
                        w.Write(jm); w.Write(i + 1);
                    }
            foreach (string p in new[] { ".rbo", ".prt", ".ggp" })
                File.WriteAllBytes(model + p, new byte[0]);
        }
    }
}
