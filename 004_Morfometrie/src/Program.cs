/*
 * Builds a height grid from a triangulated terrain model and derives slope, specific catchment
 * area and the RUSLE LS factor from it. Command-line key=value pairs run the calculation directly;
 * with no parameters a dialog is shown instead. Run reads the triangles once and rasterises them
 * into a grid filled with NaN, whose row 0 lies at the southern origin. It then computes slope,
 * optional soil-unit labels, flow accumulation and LS in that order, and each step reads the
 * arrays of the earlier ones. An output is written only when its key is given, and the run stops
 * after slope when neither area nor LS is requested.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using BriteLor;
using CyraDex.Lib;
using CyraDex.DMT;
using NetTopologySuite.Features;
using NetTopologySuite.Geometries;
using NetTopologySuite.Geometries.Prepared;
using NetTopologySuite.IO.Esri;

namespace Morfometrie
{
    /// <summary>
    /// Morfometrie.exe: bez parametrů ukáže dialog (s příznakem /m jen model, grid a BPEJ),
    /// s parametry klíč=hodnota (jak je sestaví dialog) rovnou počítá.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The dialog path needs a single-threaded apartment for Windows Forms.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            string[] param, flags;
            BriteLor.Tools.ArgsParamsFlags(args, out param, out flags);
            // A null parameter array ends the program with no work done, and any parameter at all
            // selects batch mode over the dialog.
            if (param == null) return;
            if (param.Length > 0)
            {
                Run(param);
                return;
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Form1 form = new Form1();
            // Exactly one of FlagM or FlagNo is called before the form runs, chosen by the m flag.
            if (BriteLor.Tools.IsIn(flags, "m")) form.FlagM(); else form.FlagNo();
            Application.Run(form);
        }

        /// <summary>
        /// Invariant culture is used for every parse and every number written, so a decimal point
        /// is read and written whatever the system locale.
        /// </summary>
        static readonly CultureInfo en = CultureInfo.InvariantCulture;
        /// <summary>
        /// Value written into ASCII grids in place of NaN cells, which mark no data in every array
        /// here.
        /// </summary>
        const double nodata = -9999;

        /// <summary>
        /// Výpočet: grid výšek z trojúhelníků modelu (inModel, krok inRes, počátek minx, miny),
        /// sklon ve stupních (outSlp), specifická sběrná plocha v m2/m (outA) a faktor LS RUSLE 3D
        /// s exponenty m a n (outLS). Kapka teče v gridu; stará kapka (inNovaKapka=False) celá do
        /// nejstrmějšího nižšího souseda (D8), nová kapka se dělí mezi všechny nižší sousedy
        /// podle sklonu (MFD). S BPEJ (inBpejShp, inBpejCol) kapka nepřeteče do jiné půdní jednotky.
        /// </summary>
        public static void Run(string[] args)
        {
            // Keys compare case-insensitively. Each argument is split at its first '=', so values
            // may contain '='. Arguments with no '=' or with an empty key are ignored, and a
            // repeated key keeps its last value.
            Dictionary<string, string> p = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string a in args)
            {
                int i = a.IndexOf('=');
                if (i > 0) p[a.Substring(0, i)] = a.Substring(i + 1);
            }
            string inModel = Hodnota(p, "inModel");
            if (inModel == "" || !File.Exists(inModel)) throw new FileNotFoundException("Vstupní model neexistuje: " + inModel, inModel);
            // A missing inRes reaches double.Parse as "" and throws. The negated test below also
            // rejects NaN, not only zero and negatives.
            double res = double.Parse(Hodnota(p, "inRes"), en);
            if (!(res > 0)) throw new ArgumentException("Velikost rastru musí být kladná.");

            // model: body a trojúhelníky
            Postup(0, "Načítání modelu");
            // The model is opened by its path with the extension removed.
            Model model = new Model(Path.ChangeExtension(inModel, null), LockMode._MBF_LOCK, What._DMTD_BO);
            List<double[]> troj = new List<double[]>();
            double xmin = double.MaxValue, ymin = double.MaxValue, xmax = double.MinValue, ymax = double.MinValue;
            try
            {
                // Triangles are numbered from 1 to maxtr. Each is resolved to vertex coordinates
                // through its three edges, whose end points are collected without duplicates.
                int maxtr = model.maxtr();
                for (int t = 1; t <= maxtr; t++)
                {
                    model.troj.get(t);
                    int[] hrany = { model.troj.ih0, model.troj.ih1, model.troj.ih2 };
                    List<int> body = new List<int>();
                    foreach (int h in hrany)
                    {
                        model.hrana.get(h);
                        if (!body.Contains(model.hrana.ip1)) body.Add(model.hrana.ip1);
                        if (!body.Contains(model.hrana.ip2)) body.Add(model.hrana.ip2);
                    }
                    // A triangle whose edges do not give exactly three distinct points is skipped,
                    // and its points do not enter the bounding box.
                    if (body.Count != 3) continue;
                    double[] v = new double[9];
                    for (int k = 0; k < 3; k++)
                    {
                        model.bod.get(body[k]);
                        v[3 * k] = model.bod.x; v[3 * k + 1] = model.bod.y; v[3 * k + 2] = model.bod.z;
                        xmin = Math.Min(xmin, v[3 * k]); xmax = Math.Max(xmax, v[3 * k]);
                        ymin = Math.Min(ymin, v[3 * k + 1]); ymax = Math.Max(ymax, v[3 * k + 1]);
                    }
                    // Each kept triangle is stored as nine doubles: x, y, z of each vertex in
                    // turn.
                    troj.Add(v);
                }
            }
            finally
            {
                // Closing in finally releases the model even when reading throws.
                model.dmtdend();
            }
            if (troj.Count == 0) throw new InvalidDataException("Model nemá trojúhelníky: " + inModel);

            // grid: buňky od počátku (minx, miny), hodnota ve středu buňky
            string sx = Hodnota(p, "minx"), sy = Hodnota(p, "miny");
            double x0 = sx != "" ? double.Parse(sx, en) : xmin;
            double y0 = sy != "" ? double.Parse(sy, en) : ymin;
            // Counts round up so the last cell reaches the maximum: xmin 100, xmax 105 and res 2
            // give ceil(2.5) = 3 columns spanning 100 to 106. An origin at or past the far edge
            // gives a count below 1 and is rejected.
            int nc = (int)Math.Ceiling((xmax - x0) / res), nr = (int)Math.Ceiling((ymax - y0) / res);
            if (nc < 1 || nr < 1) throw new ArgumentException("Model leží mimo grid zadaného počátku.");
            // Rows grow northward from y0. Cells that no triangle covers stay NaN, and later steps
            // skip them or carry the NaN forward.
            double[,] z = new double[nr, nc];
            for (int r = 0; r < nr; r++)
                for (int c = 0; c < nc; c++) z[r, c] = double.NaN;
            for (int t = 0; t < troj.Count; t++)
            {
                // Progress moves from 10 to 40 percent here and is reported once per 1000
                // triangles.
                if (t % 1000 == 0) Postup(10 + 30 * t / troj.Count, "Tvorba gridu");
                // A cell centre lying on an edge shared by two triangles is written by both, and
                // the later value remains.
                Rastruj(troj[t], z, x0, y0, res);
            }

            string outGrid = Hodnota(p, "outGrid");
            if (outGrid != "")
            {
                // The extension test ignores case: .pbd writes a point list, any other name an
                // ASCII grid.
                if (Path.GetExtension(outGrid).Equals(".pbd", StringComparison.OrdinalIgnoreCase))
                    ZapisPbd(outGrid, z, x0, y0, res);
                else
                    ZapisAsc(outGrid, z, x0, y0, res, "0.###");
            }

            // sklon z diferencí sousedů (středové, na okraji jednostranné)
            Postup(45, "Sklon");
            // tg holds the tangent of the slope, that is the gradient magnitude, and NaN where
            // there is no height.
            double[,] tg = new double[nr, nc];
            for (int r = 0; r < nr; r++)
                for (int c = 0; c < nc; c++)
                {
                    if (double.IsNaN(z[r, c])) { tg[r, c] = double.NaN; continue; }
                    // Offset (0,1) steps along columns (east) and (1,0) along rows (north).
                    double dx = Derivace(z, r, c, 0, 1, res), dy = Derivace(z, r, c, 1, 0, res);
                    tg[r, c] = Math.Sqrt(dx * dx + dy * dy);
                }
            string outSlp = Hodnota(p, "outSlp");
            if (outSlp != "")
                ZapisAsc(outSlp, Mapuj(tg, v => Math.Atan(v) * 180 / Math.PI), x0, y0, res, "0.#####");

            string outA = Hodnota(p, "outA"), outLS = Hodnota(p, "outLS");
            if (outA == "" && outLS == "") { Postup(100, "Hotovo"); return; }

            // půdní jednotky BPEJ
            int[,] jednotka = new int[nr, nc];
            string shp = Hodnota(p, "inBpejShp");
            // Without a shapefile every label stays 0, so all cells form one unit. With one, cells
            // outside every polygon keep 0 and share that unit.
            if (shp != "")
            {
                Postup(50, "Čtení BPEJ");
                Bpej(shp, Hodnota(p, "inBpejCol"), jednotka, z, x0, y0, res);
            }

            // sběrná plocha: buňky od nejvyšší, každá předá svou plochu dolů
            Postup(60, "Sběrná plocha");
            // Only the text True, in any case, selects the proportional split; a missing or
            // different value keeps the single-neighbour flow.
            bool novaKapka = Hodnota(p, "inNovaKapka").Equals("True", StringComparison.OrdinalIgnoreCase);
            double[,] acc = Akumulace(z, jednotka, res, novaKapka);
            // Dividing the area by the cell width gives area per unit contour length: a cell with
            // no inflow at res 2 has 4 m2 and A = 2.
            double[,] A = Mapuj(acc, v => v / res);
            if (outA != "") ZapisAsc(outA, A, x0, y0, res, "0.###");

            // LS RUSLE 3D (Mitasova 1996): (m+1) (A/22.13)^m (sin b/0.0896)^n
            if (outLS != "")
            {
                Postup(90, "LS faktor");
                // Missing or empty m and n fall back to 0.6 and 1.3.
                double m = double.Parse(Hodnota(p, "m") == "" ? "0.6" : Hodnota(p, "m"), en);
                double n = double.Parse(Hodnota(p, "n") == "" ? "1.3" : Hodnota(p, "n"), en);
                double[,] ls = new double[nr, nc];
                for (int r = 0; r < nr; r++)
                    for (int c = 0; c < nc; c++)
                    {
                        // The sine is derived from the tangent without computing the angle: tg 1
                        // gives 0.7071. NaN cells stay NaN through the formula and are written as
                        // nodata, and a flat cell gets LS 0.
                        double sin = tg[r, c] / Math.Sqrt(1 + tg[r, c] * tg[r, c]);
                        ls[r, c] = (m + 1) * Math.Pow(A[r, c] / 22.13, m) * Math.Pow(sin / 0.0896, n);
                    }
                ZapisAsc(outLS, ls, x0, y0, res, "0.#####");
            }
            Postup(100, "Hotovo");
        }

        /// <summary>
        /// Missing and empty keys both give "", so callers test against "" only.
        /// </summary>
        static string Hodnota(Dictionary<string, string> p, string klic)
        {
            string s;
            return p.TryGetValue(klic, out s) ? s : "";
        }

        static void Postup(int procenta, string akce)
        {
            // The percentage and step name are passed to EventsClass.Invoke with a null sender.
            EventsClass.Invoke(null, new ProgressEventArgs(procenta, akce));
        }

        /// <summary>Výšky středů buněk uvnitř trojúhelníku (x, y, z třikrát) lineárně z vrcholů.</summary>
        static void Rastruj(double[] v, double[,] z, double x0, double y0, double res)
        {
            double x1 = v[0], y1 = v[1], x2 = v[3], y2 = v[4], x3 = v[6], y3 = v[7];
            // det is zero when the vertices are collinear. Such a triangle covers no cell centre
            // and is skipped, which also avoids dividing by zero below.
            double det = (y2 - y3) * (x1 - x3) + (x3 - x2) * (y1 - y3);
            if (det == 0) return;
            // The ranges take only cells whose centres fall inside the triangle's bounding box,
            // clamped to the grid: with x0 0, res 1 and x from 2.3 to 4.6, columns 2 to 4 have
            // centres 2.5 to 4.5.
            int c0 = Math.Max(0, (int)Math.Ceiling((Math.Min(x1, Math.Min(x2, x3)) - x0) / res - 0.5));
            int c1 = Math.Min(z.GetLength(1) - 1, (int)Math.Floor((Math.Max(x1, Math.Max(x2, x3)) - x0) / res - 0.5));
            int r0 = Math.Max(0, (int)Math.Ceiling((Math.Min(y1, Math.Min(y2, y3)) - y0) / res - 0.5));
            int r1 = Math.Min(z.GetLength(0) - 1, (int)Math.Floor((Math.Max(y1, Math.Max(y2, y3)) - y0) / res - 0.5));
            for (int r = r0; r <= r1; r++)
                for (int c = c0; c <= c1; c++)
                {
                    double x = x0 + (c + 0.5) * res, y = y0 + (r + 0.5) * res;
                    // l1, l2 and l3 are barycentric weights that sum to 1. If all are
                    // non-negative, the centre is inside the triangle or on an edge. The small
                    // tolerance keeps centres exactly on an edge from being lost to rounding.
                    double l1 = ((y2 - y3) * (x - x3) + (x3 - x2) * (y - y3)) / det;
                    double l2 = ((y3 - y1) * (x - x3) + (x1 - x3) * (y - y3)) / det;
                    double l3 = 1 - l1 - l2;
                    if (l1 >= -1e-9 && l2 >= -1e-9 && l3 >= -1e-9)
                        z[r, c] = l1 * v[2] + l2 * v[5] + l3 * v[8];
                }
        }

        static double Derivace(double[,] z, int r, int c, int dr, int dc, double res)
        {
            // When both neighbours are valid, the central difference is used: zm 10, zp 14 and res
            // 2 give 1. With one neighbour missing the difference is one-sided over a single res.
            // A cell with no valid neighbour in that direction gets 0.
            double zm = Z(z, r - dr, c - dc), zp = Z(z, r + dr, c + dc);
            if (!double.IsNaN(zm) && !double.IsNaN(zp)) return (zp - zm) / (2 * res);
            if (!double.IsNaN(zp)) return (zp - z[r, c]) / res;
            if (!double.IsNaN(zm)) return (z[r, c] - zm) / res;
            return 0;
        }

        static double Z(double[,] z, int r, int c)
        {
            // Indexes outside the grid read as NaN, so the grid edge is treated like a no-data
            // cell.
            return r < 0 || c < 0 || r >= z.GetLength(0) || c >= z.GetLength(1) ? double.NaN : z[r, c];
        }

        static double[,] Mapuj(double[,] g, Func<double, double> f)
        {
            double[,] o = new double[g.GetLength(0), g.GetLength(1)];
            for (int r = 0; r < g.GetLength(0); r++)
                for (int c = 0; c < g.GetLength(1); c++) o[r, c] = double.IsNaN(g[r, c]) ? double.NaN : f(g[r, c]);
            return o;
        }

        /// <summary>Číslo půdní jednotky (hodnoty sloupce) ve středu každé buňky; 0 = mimo BPEJ.</summary>
        static void Bpej(string shp, string sloupec, int[,] jednotka, double[,] z, double x0, double y0, double res)
        {
            // Each distinct attribute text gets a number from 1, in order of first appearance.
            // Features sharing a value share the number.
            Dictionary<string, int> cisla = new Dictionary<string, int>();
            List<IPreparedGeometry> plochy = new List<IPreparedGeometry>();
            List<int> hodnoty = new List<int>();
            foreach (Feature f in Shapefile.ReadAllFeatures(shp))
            {
                if (!f.Attributes.Exists(sloupec)) throw new ArgumentException("Sloupec " + sloupec + " v BPEJ neexistuje.");
                // A null attribute becomes "" and forms its own group.
                string h = Convert.ToString(f.Attributes[sloupec], en) ?? "";
                int id;
                if (!cisla.TryGetValue(h, out id)) cisla[h] = id = cisla.Count + 1;
                // Prepared geometries make the repeated point-in-polygon tests over all cells
                // cheaper.
                plochy.Add(PreparedGeometryFactory.Prepare(f.Geometry));
                hodnoty.Add(id);
            }
            GeometryFactory gf = new GeometryFactory();
            for (int r = 0; r < z.GetLength(0); r++)
                for (int c = 0; c < z.GetLength(1); c++)
                {
                    if (double.IsNaN(z[r, c])) continue;
                    Point bod = gf.CreatePoint(new Coordinate(x0 + (c + 0.5) * res, y0 + (r + 0.5) * res));
                    for (int i = 0; i < plochy.Count; i++)
                        if (plochy[i].Contains(bod)) { jednotka[r, c] = hodnoty[i]; break; }
                }
        }

        /// <summary>
        /// Plocha [m2], která do buňky přiteče včetně její vlastní. Buňky se berou od nejvyšší;
        /// kapka teče jen do nižších sousedů v téže půdní jednotce.
        /// </summary>
        static double[,] Akumulace(double[,] z, int[,] jednotka, double res, bool novaKapka)
        {
            int nr = z.GetLength(0), nc = z.GetLength(1);
            double[,] acc = new double[nr, nc];
            List<int> poradi = new List<int>();
            for (int r = 0; r < nr; r++)
                for (int c = 0; c < nc; c++)
                    if (double.IsNaN(z[r, c])) acc[r, c] = double.NaN;
                    else { acc[r, c] = res * res; poradi.Add(r * nc + c); }
            // Cells are sorted by falling height. Water moves only to strictly lower cells, so
            // each cell has received all its inflow before passing it on.
            poradi.Sort((a, b) => z[b / nc, b % nc].CompareTo(z[a / nc, a % nc]));
            double[] w = new double[8];
            foreach (int i in poradi)
            {
                int r = i / nc, c = i % nc;
                double suma = 0, max = 0;
                int nej = -1;
                for (int k = 0; k < 8; k++)
                {
                    int rr = r + dR[k], cc = c + dC[k];
                    // The weight is reset so that a value from the previous cell cannot leak into
                    // the split.
                    w[k] = 0;
                    double zn = Z(z, rr, cc);
                    // The NaN test comes first, so a neighbour outside the grid never indexes
                    // jednotka. Neighbours of equal height or in another unit receive nothing.
                    if (double.IsNaN(zn) || zn >= z[r, c] || jednotka[rr, cc] != jednotka[r, c]) continue;
                    // The drop is divided by the distance: res for a side neighbour, res·√2 for a
                    // diagonal one.
                    double sklon = (z[r, c] - zn) / (res * (k % 2 == 0 ? 1 : Math.Sqrt(2)));
                    w[k] = Math.Pow(sklon, 1.1);
                    suma += w[k];
                    if (sklon > max) { max = sklon; nej = k; }
                }
                // A cell with no lower neighbour in its unit is a sink and keeps everything it has
                // gathered.
                if (nej < 0) continue;
                if (!novaKapka) acc[r + dR[nej], c + dC[nej]] += acc[r, c];
                else
                    for (int k = 0; k < 8; k++)
                        if (w[k] > 0) acc[r + dR[k], c + dC[k]] += acc[r, c] * w[k] / suma;
            }
            return acc;
        }

        // sousedé po směru hodinových ručiček od severu; liché jsou úhlopříčné
        static readonly int[] dR = { 1, 1, 0, -1, -1, -1, 0, 1 };
        /// <summary>
        /// Paired with dR by index. Row +1 is north because row 0 lies at y0, so k 2 is east.
        /// </summary>
        static readonly int[] dC = { 0, 1, 1, 1, 0, -1, -1, -1 };

        /// <summary>ESRI ASCII grid; první řádek je nejsevernější.</summary>
        static void ZapisAsc(string soubor, double[,] g, double x0, double y0, double res, string format)
        {
            int nr = g.GetLength(0), nc = g.GetLength(1);
            // An existing file is overwritten.
            using (StreamWriter sw = new StreamWriter(soubor))
            {
                sw.WriteLine("ncols " + nc);
                sw.WriteLine("nrows " + nr);
                // The corner is the grid origin, the lower-left corner of row 0, column 0.
                sw.WriteLine("xllcorner " + x0.ToString(en));
                sw.WriteLine("yllcorner " + y0.ToString(en));
                sw.WriteLine("cellsize " + res.ToString(en));
                sw.WriteLine("NODATA_value " + nodata.ToString(en));
                string[] radek = new string[nc];
                // Rows go out from last to first so the file reads north-up.
                for (int r = nr - 1; r >= 0; r--)
                {
                    for (int c = 0; c < nc; c++) radek[c] = (double.IsNaN(g[r, c]) ? nodata : g[r, c]).ToString(format, en);
                    sw.WriteLine(string.Join(" ", radek));
                }
            }
        }

        /// <summary>Středy buněk jako body "číslo Y X Z" (stejně jako Model.ToPbd).</summary>
        static void ZapisPbd(string soubor, double[,] z, double x0, double y0, double res)
        {
            using (StreamWriter sw = new StreamWriter(soubor))
            {
                // Numbering runs from 1 over written cells only, so it has no gaps where cells
                // have no data.
                int i = 1;
                for (int r = 0; r < z.GetLength(0); r++)
                    for (int c = 0; c < z.GetLength(1); c++)
                        if (!double.IsNaN(z[r, c]))
                            sw.WriteLine((i++) + " " + (y0 + (r + 0.5) * res).ToString("F3", en) + " "
                                + (x0 + (c + 0.5) * res).ToString("F3", en) + " " + z[r, c].ToString("F3", en));
            }
        }
    }
}
