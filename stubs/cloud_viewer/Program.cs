// Náhrada (stand-in) vnějšího programu x64\cloud_viewer.exe, který volají filtry mračna bodů
// knihovny BriteLor (FormDownsampleBase a potomci). Umí jen přepínače, které volají:
//   -r <vstup bez přípony> <výstup.bod> <tolerance>   identifikace roviny (FormRovina)
//   -s <vstup bez přípony> <výstup.bod> <N> <D>       odstranění osamocených bodů (FormFilterOutlier)
// Mračno je soubor .bod: ploché doubly Y, X, Z na bod. Návratový kód 1 = výstup zapsán, 0 = chyba
// (tak ho čte FormDownsampleBase.DoIt). Ořez polygonem (-cvClipArea) náhrada neumí.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace CloudViewer
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            try
            {
                if (args.Length == 4 && args[0] == "-r")
                    Zapis(args[2], Rovina(Nacti(args[1]), Cislo(args[3])));
                else if (args.Length == 5 && args[0] == "-s")
                    Zapis(args[2], Osamocene(Nacti(args[1]), (int)Cislo(args[3]), Cislo(args[4])));
                else
                    throw new ArgumentException("Neznámé parametry: " + string.Join(" ", args));
                return 1;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("cloud_viewer: " + ex.Message);
                return 0;
            }
        }

        /// <summary>Číslo s desetinnou tečkou i čárkou ("0,1" z dialogu).</summary>
        private static double Cislo(string s)
        {
            return double.Parse(s.Replace(',', '.'), CultureInfo.InvariantCulture);
        }

        /// <summary>Body souboru .bod jako trojice (Y, X, Z).</summary>
        private static List<double[]> Nacti(string jmeno)
        {
            string f = jmeno.EndsWith(".bod", StringComparison.OrdinalIgnoreCase) ? jmeno : jmeno + ".bod";
            var body = new List<double[]>();
            using (var r = new BinaryReader(File.OpenRead(f)))
                for (long n = r.BaseStream.Length / 24; n > 0; n--)
                    body.Add(new[] { r.ReadDouble(), r.ReadDouble(), r.ReadDouble() });
            return body;
        }

        private static void Zapis(string soubor, List<double[]> body)
        {
            using (var w = new BinaryWriter(File.Create(soubor)))
                foreach (double[] b in body)
                {
                    w.Write(b[0]); w.Write(b[1]); w.Write(b[2]);
                }
            Console.WriteLine("cloud_viewer: zapsáno bodů " + body.Count + " do " + soubor);
        }

        /// <summary>
        /// Rovina z = a*y + b*x + c, která má nejvíc bodů ve svislé vzdálenosti do tol (RANSAC
        /// s pevným semínkem, pak vyrovnání nejmenšími čtverci z bodů v toleranci). Vrací body,
        /// které v toleranci leží.
        /// </summary>
        private static List<double[]> Rovina(List<double[]> body, double tol)
        {
            if (body.Count < 3 || !(tol > 0))
                throw new ArgumentException("Málo bodů nebo špatná tolerance.");
            var rnd = new Random(1);
            double[] nej = null;
            int nejPocet = -1;
            for (int k = 0; k < 500; k++)
            {
                double[] p = Proloz(new[] { body[rnd.Next(body.Count)], body[rnd.Next(body.Count)], body[rnd.Next(body.Count)] });
                if (p == null)
                    continue;
                int pocet = V(body, p, tol).Count;
                if (pocet > nejPocet)
                {
                    nej = p;
                    nejPocet = pocet;
                }
            }
            if (nej == null)
                throw new ArgumentException("Rovinu nelze určit (body leží na přímce).");
            double[] vyr = Proloz(V(body, nej, tol).ToArray());
            return V(body, vyr ?? nej, tol);
        }

        private static List<double[]> V(List<double[]> body, double[] p, double tol)
        {
            return body.FindAll(b => Math.Abs(b[2] - (p[0] * b[0] + p[1] * b[1] + p[2])) <= tol);
        }

        /// <summary>Nejmenší čtverce z = a*y + b*x + c (normální rovnice 3×3); null pro degenerované body.</summary>
        private static double[] Proloz(IList<double[]> body)
        {
            var m = new double[3, 4];
            foreach (double[] b in body)
            {
                double[] r = { b[0], b[1], 1.0 };
                for (int i = 0; i < 3; i++)
                {
                    for (int j = 0; j < 3; j++)
                        m[i, j] += r[i] * r[j];
                    m[i, 3] += r[i] * b[2];
                }
            }
            for (int s = 0; s < 3; s++)
            {
                int piv = s;
                for (int i = s + 1; i < 3; i++)
                    if (Math.Abs(m[i, s]) > Math.Abs(m[piv, s]))
                        piv = i;
                if (Math.Abs(m[piv, s]) < 1e-12)
                    return null;
                for (int j = 0; j < 4; j++)
                {
                    double t = m[s, j]; m[s, j] = m[piv, j]; m[piv, j] = t;
                }
                for (int i = 0; i < 3; i++)
                    if (i != s)
                    {
                        double f = m[i, s] / m[s, s];
                        for (int j = s; j < 4; j++)
                            m[i, j] -= f * m[s, j];
                    }
            }
            return new[] { m[0, 3] / m[0, 0], m[1, 3] / m[1, 1], m[2, 3] / m[2, 2] };
        }

        /// <summary>
        /// Bod vypadne, právě když v jeho okolí do vzdálenosti d (prostorově) leží méně než n
        /// jiných bodů. Sousedé se hledají v mřížce s buňkou d.
        /// </summary>
        private static List<double[]> Osamocene(List<double[]> body, int n, double d)
        {
            if (n <= 0 || !(d > 0))
                throw new ArgumentException("Špatně zadané N nebo D.");
            var mriz = new Dictionary<Tuple<long, long, long>, List<double[]>>();
            Func<double[], int, int, int, Tuple<long, long, long>> bunka = (b, i, j, k) => Tuple.Create(
                (long)Math.Floor(b[0] / d) + i, (long)Math.Floor(b[1] / d) + j, (long)Math.Floor(b[2] / d) + k);
            foreach (double[] b in body)
            {
                List<double[]> l;
                if (!mriz.TryGetValue(bunka(b, 0, 0, 0), out l))
                    mriz[bunka(b, 0, 0, 0)] = l = new List<double[]>();
                l.Add(b);
            }
            return body.FindAll(b =>
            {
                int pocet = 0;
                for (int i = -1; i <= 1; i++)
                    for (int j = -1; j <= 1; j++)
                        for (int k = -1; k <= 1; k++)
                        {
                            List<double[]> l;
                            if (mriz.TryGetValue(bunka(b, i, j, k), out l))
                                foreach (double[] c in l)
                                    if (c != b && (c[0] - b[0]) * (c[0] - b[0]) + (c[1] - b[1]) * (c[1] - b[1]) + (c[2] - b[2]) * (c[2] - b[2]) <= d * d)
                                        pocet++;
                        }
                return pocet >= n;
            });
        }
    }
}
