/* --------------------------------------------------------------
 *     T R I A N G U L A T I O N     S U B S Y S T É M
 * --------------------------------------------------------------
 *
 * MODUL Model
 * ===========
 *
 *    Verze pro jazyk: C#
 */

using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using CyraDex.Lib;

namespace CyraDex.DMT {

    public partial class Model : IDisposable {

        private int _tdmtd;
        private unsafe Trf* ptbo;
        private unsafe Trh* pthr;
        private unsafe Trt* pttr;
        private unsafe global::Trb* ptrb;
        private unsafe Prevod* ptbp;
        private MB mbOdd;
        private MB mbSou;
        private string modelName;
        static int max_path = 1024;

        private ap extremy;
        /// <summary>
        /// Cesta k modelu
        /// </summary>
        public string ModelName {
            get {
                return modelName;
            }
        }

        /// <summary>
        /// Jednočíselné označení modelu, které je nutné pro mnoho metod zdejší knihovny.
        /// </summary>
        public int tdmtd {
            get { return _tdmtd; }
        }

        /// <summary>
        /// Loglické určení, zda Model již má definovány sousedy.
        /// </summary>
        public bool maSousedy {
            get { if (mbOdd != null && mbSou != null) return true;
                            else return false;
            }
        }
        /// <summary>
        /// Kriteria pro maximalni a minimalni souradnice modelu. XMIN, XMAX, YMIN, YMAX
        /// </summary>
        public ap Extrem
		{
			get
			{
				var R = extremy;
                if (R != null) {
                    return R;
                } else
                {
                    IniExtremy();
                    return extremy;
                }
			}
		}

        public Bod bod;
        public Hrana hrana;
        public Trojuhelnik troj;

        private unsafe void xs() {
            ExternalDLL.free(ptbo);
            ExternalDLL.free(pthr);
            ExternalDLL.free(pttr);
            ExternalDLL.free(ptrb);
            ExternalDLL.free(ptbp);
            ptbo = null; pthr = null; pttr = null; ptrb = null; ptbp = null;
        }
        /// <summary>
        /// Vypracování finálních operací nad modelem před jeho zavřením.
        /// </summary>
        public int dmtdend() => ExternalDLL.dmtdend(_tdmtd, 0);

        /// <summary>
        /// Vypracování finálních operací nad modelem před jeho zavřením.
        /// </summary>
        /// <param name="CoZavrit">Pokud je parametr nastaven na _DMTD_PLASTE, tak jsou reálně uloženy i plastické body do modelu.</param>
        public int dmtdend(What CoZavrit) => ExternalDLL.dmtdend(_tdmtd, (short)CoZavrit);

        public unsafe Tbo getbo(int cv)
        {
            ExternalDLL.getbo(_tdmtd, ptbo, cv);
            return (Tbo)Marshal.PtrToStructure(new IntPtr(ptbo), typeof(Tbo));
        }

        public unsafe Thr gethr(int cv)
        {
            ExternalDLL.gethr(_tdmtd, pthr, cv);
            return (Thr)Marshal.PtrToStructure(new IntPtr(pthr), typeof(Thr));
        }

        public unsafe Ttr gettr(int cv)
        {
            ExternalDLL.gettr(_tdmtd, pttr, cv);
            return (Ttr)Marshal.PtrToStructure(new IntPtr(pttr), typeof(Ttr));
        }
        /// <summary>
        /// Obsah prvku vázaného na plochu
        /// </summary>
        /// <param name="cv">interní index plochy</param>
        /// <returns>hodnotu pro plochu</returns>
        public unsafe Trb getrb(int cv)
        {
            ExternalDLL.getrb(_tdmtd, ptrb, cv);
            return (Trb)Marshal.PtrToStructure(new IntPtr(ptrb), typeof(Trb));
        }
        /// <summary>
        /// Obsah prvku průřezu profilu délky
        /// </summary>
        /// <param name="cv">Interní index prvku profilu</param>
        /// <returns>prvek průřezu</returns>
        public unsafe Tbp getbp(int cv)
        {
            ExternalDLL.getbp(_tdmtd, ptbp, cv);
            return (Tbp)Marshal.PtrToStructure(new IntPtr(ptbp), typeof(Tbp));
        }
        /// <summary>
        /// Načte bod "cv" a uloží ho do struktury TBO, která je definovaná v CyraDex.Lib a metodou získá definici z modelu.
        /// </summary>
        /// <param name="cv">Pořadové číslo bodu</param>
        public unsafe void getboV(int cv)
        {
            ExternalDLL.getbo(_tdmtd, ptbo, cv);
        }

        public unsafe void putbo(ValueType tbo, int i)
        {
           IntPtr ptr = new IntPtr(ptbo);
           Marshal.StructureToPtr(tbo, ptr, true);
           ExternalDLL.putbo(_tdmtd, ptbo, i);
        }

        public unsafe void puthr(ValueType thr, int i)
        {
            IntPtr ptr = new IntPtr(pthr);
            Marshal.StructureToPtr(thr, ptr, true);
            ExternalDLL.puthr(_tdmtd, pthr, i);
        }

        public unsafe void puttr(ValueType ttr, int i)
        {
            IntPtr ptr = new IntPtr(pttr);
            Marshal.StructureToPtr(ttr, ptr, true);
            ExternalDLL.puttr(_tdmtd, pttr, i);
        }
        public unsafe void putbp(ValueType tbp, int i)
        {
            IntPtr ptr = new IntPtr(ptbp);
            Marshal.StructureToPtr(tbp, ptr, true);
            ExternalDLL.putbp(_tdmtd, ptbp, i);
        }
        public unsafe void putrb(ValueType trb, int i)
        {
            IntPtr ptr = new IntPtr(ptrb);
            Marshal.StructureToPtr(trb, ptr, true);
            ExternalDLL.putrb(_tdmtd, ptrb, i);
        }

        /// <summary>
        /// Vrací počet bodů v modelu. Pokud byly smazány body modelu, je tato metoda neškodná právě pro tyto body.
        /// Má větší význam, než-li metoda .NET GetLength(0) nebo Length na dynamickém poli.
        /// </summary>
        /// <returns>Intereně udržovaný čítač bodů v modelu.</returns>
        public int maxbo() => ExternalDLL.maxbo(_tdmtd);

        /// <summary>
        /// Obdoba funkce MaxBO, ale pro hrany.
        /// </summary>
        /// <returns>Počet hran, které jsou obsaženy v modelu.</returns>
        public int maxhr() => ExternalDLL.maxhr(_tdmtd);

        /// <summary>
        /// Obdoba funkce MaxBO a MaxHR, ale pro troj.
        /// </summary>
        /// <returns>Počet trojúhelníků, které jsou obsaženy v modelu.</returns>
        public int maxtr() => ExternalDLL.maxtr(_tdmtd);

        public int maxrb() => ExternalDLL.maxrb(_tdmtd);
        public int maxbp() => ExternalDLL.maxbp(_tdmtd);
        /// <summary>
        /// Uloží model na aktuální umístění, aniž by uzavřel. V zápětí je jej možné zase dočíst a editovat. Obecně je tato metoda vhodná v případě potřeby zpěvnění modelu na disk.
        /// </summary>
        public void dmtdsave() => ExternalDLL.dmtdsave(_tdmtd);
        /// <summary>
        /// Tato metoda umožní dohledat informace o určitých podmínkách modelu.
        /// </summary>
        /// <param name="cozjistit">Proměnná, která udává, jaká informace je o modelu požadována.</param>
        /// <returns>Logickou proměnnou s odpovědí na otázku v parametru</returns>
        public bool dmtdinfo(WhatInfo cozjistit) {
            int i;
            if (ExternalDLL.dmtdinfo(_tdmtd, (short)cozjistit) == 0)
                i = 0;
            else
                i = 1;
            return i != 0;
        }

        /// <summary>
        /// Metoda zápisu obsahu modelu do textového souboru *.xyz pro další zpracování v jiném programu.
        /// </summary>
        /// <param name="modelName">Název modelu k uložení.</param>
        public static void ToXyz(string modelName) {
            // The culture is switched so number formatting uses a dot as the decimal separator;
            // the original is put back at the end, but not if an exception escapes first.
            System.Globalization.CultureInfo origCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            var M = new Model(modelName, LockMode._MBF_LOCK,
                            What._DMTD_BO, What._NIC, What._NIC, What._NIC);
            // The output file sits next to the model under the same name with ".xyz" appended.
            var sw = new StreamWriter(System.IO.File.Create(modelName + ".xyz"));
            int td = M._tdmtd;
            int max = ExternalDLL.maxbo(td);
            int i = 1;
            // Point numbers are 1-based; with max == 0 the do-while would never reach max + 1, so
            // the guard is required.
            if (1 <= max) {
                var Bod = M.bod;
                do {
                    Bod.get(i);
                    // Deleted points (_ZRUSBO) are skipped, so the line count can be smaller than
                    // maxbo.
                    if (Bod.typ != TypBodu._ZRUSBO) {
                        { double z = Bod.z; double y = Bod.y; double x = Bod.x;
                            // The "#.000" format drops a leading zero, so 0.5 is written as ".500"
                            // and 0 as ".000".
                            sw.WriteLine(x.ToString("#.000") + " " + y.ToString("#.000") + " " + z.ToString("#.000"));
                        }
                    }
                    i = i + 1;
                } while(i != max + 1);
            }
            sw.Close();
            // Ends the model opened above through its handle, then frees its record buffers.
            ExternalDLL.dmtdend(td, 0);
            M.Dispose();
            System.Threading.Thread.CurrentThread.CurrentCulture = origCulture;
        }
        /// <summary>
        /// Metoda zápisu obsahu modelu do textového souboru *.pbd pro další zpracování v jiném programu.
        /// </summary>
        /// <param name="modelName">Název modelu k uložení.</param>
        /// <param name="progres">Do jaké progresní lišty vykreslovat postup zápisu. Pokud je předána jako nullptr, postup se nevykresluje</param>
        public static void ToPbd(string modelName, Progres progres) {
            System.Globalization.CultureInfo origCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            var fs = System.IO.File.Create(modelName + ".pbd");
            var sw = new StreamWriter(fs);
            var M = new Model(modelName, LockMode._MBF_LOCK, What._DMTD_BO, What._NIC, What._NIC, What._NIC);
            int td = M._tdmtd;
            int max = ExternalDLL.maxbo(td);
            // A null progress bar only turns off the progress display; the export still runs.
            if (!(progres is null)) {
                progres.akce.Text = "zápis do pbd...";
                progres.bar.Maximum = max;
                progres.bar.Step = 1;
                progres.bar.Value = 0;
            }
            int i = 1;
            if (1 <= max) {
                do {
                    // A new Bod is created for every point and never disposed, so each iteration
                    // allocates a separate buffer.
                    var B = new Bod(td);
                    B.get(i);
                    // Lines are "number Y X Z", with Y before X, and deleted points are not
                    // skipped, unlike ToXyz.
                    sw.Write(i.ToString() + " "
                           + B.y.ToString("F3", System.Globalization.CultureInfo.InvariantCulture) + " "
                           + B.x.ToString("F3", System.Globalization.CultureInfo.InvariantCulture) + " "
                           + B.z.ToString("F3", System.Globalization.CultureInfo.InvariantCulture));
                    sw.WriteLine();
                    if (!(progres is null))
                        progres.bar.PerformStep();
                    // Pumps the UI message loop so the progress bar repaints during a long export.
                    System.Windows.Forms.Application.DoEvents();
                    i = i + 1;
                } while (i != max + 1);
            }
            sw.Close();
            fs.Close();
            if (!(progres is null))
                progres.Clear();
            ExternalDLL.dmtdend(td, 0);
            M.Dispose();
            System.Threading.Thread.CurrentThread.CurrentCulture = origCulture;
        }
        /// <summary>
        /// Metoda pro export souřadnic z modelu *.bod do textového *.xyz pro další zpracování v jiném programu.
        /// </summary>
        /// <param name="bodName">Název bodového pole</param>
        /// <param name="outName">Název výstupního souboru k vytvoření.</param>
        public static void BodToPbd(string bodName, string outName)
        {
            System.Globalization.CultureInfo origCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            var sw = new StreamWriter(System.IO.File.Create(outName));
            var mb = new MB(bodName, Mode._MBF_O_READ, LockMode._MBF_LOCK, typeof(double));
            // The file is read as a flat sequence of doubles, three values (Y, X, Z) per point.
            int max = mb.mbposm();
            int i = 1;
            // Values are read in triples without checking that three remain, so the count should
            // be a multiple of three.
            if (1 < max) {
                do {
                    var Y = mb.mbread(i);
                    i++;
                    var X = mb.mbread(i);
                    i++;
                    var Z = mb.mbread(i);
                    i++;
                    // The index has already advanced past Z here: the point number is (i - 1) / 3.
                    sw.WriteLine(((i - 1) / 3).ToString() + " " + ((double)Y).ToString("0.000")
                        + " " + ((double)X).ToString("0.000") + " " + ((double)Z).ToString("0.000"));
                } while (i < max);
            }
            sw.Close();
            mb.mbend();
            System.Threading.Thread.CurrentThread.CurrentCulture = origCulture;
        }
        /// <summary>
        /// Vrací délky sousedních hran které se připájí ke vloženému bodu středu rozbíjené plochy 
        /// </summary>
        /// <param name="sousedi"> List sousedních bodů </param>
        /// <param name="cvBod"> interní číslo bodu </param>
        public List<double> SousedniDelky(List<int> sousedi, int cvBod) {
            List<double> delky = new List<double>();

            for (int i = 0; i < sousedi.Count; i++)
            {
                // bod is a single shared buffer; every get overwrites it, so the coordinates must
                // be copied out before the next read.
                bod.get(sousedi[i]);
                var B1 = bod;
                double x1 = B1.x;
                double y1 = B1.y;
                double z1 = B1.z;

                B1.get(cvBod);
                var Bp = bod;
                double xp = Bp.x;
                double yp = Bp.y;
                double zp = Bp.z;

                double dy = yp - y1;
                double dx = xp - x1;
                double dz = zp - z1;
                double delka = Math.Sqrt(dx * dx + dy * dy + dz * dz);

                delky.Add(delka);
            }
            return delky;
        }

        /// <summary>
        /// Reads the three points one after another through the shared buffer and passes their
        /// coordinates to the native obstr3d.
        /// </summary>
        public double Obstr3d(int cv1, int cv2, int cv3) {
            this.bod.get(cv1);
            var b1 = bod;
            double x1 = b1.x;
            double y1 = b1.y;
            double z1 = b1.z;
            b1.get(cv2);
            double x2 = b1.x;
            double y2 = b1.y;
            double z2 = b1.z;
            b1.get(cv3);
            double x3 = b1.x;
            double y3 = b1.y;
            double z3 = b1.z;
            return ExternalDLL.obstr3d(x1, y1, z1, x2, y2, z2, x3, y3, z3);
        }

       /// <summary>
       /// Určení názvu bodu pokud je definován v tomto modelu
       /// </summary>
       /// <param name="iBod">Číslo bodu</param>
       /// <returns>název bodu</returns>
        public string NazevBodu(int iBod) {
            int i = 1;
            // Searches the profile records linearly for the one whose veta equals iBod; an empty
            // string means no match.
            if (1 <= ExternalDLL.maxbp(_tdmtd)) {
                do {
                    var Fp=getbp(i);
                    string nb = Fp.jm;
                    int Veta = Fp.veta;
                    if (Veta == iBod)
                        return nb;
                    i = i + 1;
                } while (i != ExternalDLL.maxbp(_tdmtd) + 1);
            }
            return "";
        }

        public double DistBodu(int cv1, int cv2) {
            this.bod.get(cv1);
            var B =bod;
            double x1 = B.x;
            double y1 = B.y;
            double z1 = B.z;
            B.get(cv2);
            double x2 = bod.x;
            double y2 = bod.y;
            double z2 = bod.z;

            double dy = y2 - y1;
            double dx = x2 - x1;
            double dz = z2 - z1;
            double delka = Math.Sqrt(dx * dx + dy * dy + dz * dz);
            return delka;
        }
        /// <summary>
        /// Vrací velikost posunu bodu v ose X  
        /// </summary>
        /// <param name="cv1">vnitřní index vektorového posunu</param>
        /// <param name="cv2">Koncový bod souřadnic </param>
        /// <returns>Reálnou hodnotu v ose X </returns>
        public double DistBoduX(int cv1, int cv2) {
            this.bod.get(cv1);
            var B = bod;
            double x1 = B.x;
            B.get(cv2);
            double x2 = bod.x;

            double dx = x2 - x1;
            return dx;

        }
        /// <summary>
        /// Vrací velikost posunu bodu v ose Y
        /// </summary>
        /// <param name="cv1">vnitřní index vektorového posunu</param>
        /// <param name="cv2">koncový bod souřadnic </param>
        /// <returns>Reálnou hodnotu v ose Y </returns>
        public double DistBoduY(int cv1, int cv2) {
            this.bod.get(cv1);
            var B = bod;
            double y1 = B.y;
            B.get(cv2);
            double y2 = bod.y;

            double dy = y2 - y1;
            return dy;

        }
        /// <summary>
        /// Vrací velikost posunu bodu v ose Z
        /// </summary>
        /// <param name="cv1">vnitřní index vektorového posunu</param>
        /// <param name="cv2">koncový bod souřadnic </param>
        /// <returns>Reálnou hodnotu v ose Z </returns>
        public double DistBoduZ(int cv1, int cv2) {
            this.bod.get(cv1);
            var B=bod;
            double z1 = B.z;
            B.get(cv2);
            double z2 = bod.z;

            double dz = z2 - z1;
            return dz;

        }
        /// <summary>
        /// Vrací stejně dlouhý "List" úhlů mezi vektory na základě zvoleného směru výpočtů v prostoru
        /// </summary>
        /// <param name="sousedi">List sousedů</param>
        /// <param name="cvBod">Číslo bodu</param>
        /// <param name="smer">Proměnná vyčítů úhlů v prostoru kladně/záporně nebo neutrálně</param>
        public List<double> SousedniUhly(List<int> sousedi, int cvBod, RotaceSmer smer) {
            double uhel;
            List<double> uhly = new List<double>();
            switch (smer) {
                // Angle at cvBod between consecutive neighbours; for a closed fan these add up to
                // 2*pi on a flat surface.
                case RotaceSmer._NIC:
                    for (int i = 0; i < sousedi.Count - 1; i++) {
                        uhly.Add(Uhel(sousedi[i], cvBod, sousedi[i + 1]));
                    }//i
                    uhly.Add(Uhel(sousedi[0], cvBod, sousedi[sousedi.Count - 1]));
                    break;

                // Angle at neighbour i between neighbour i+1 and cvBod, the angle facing edge
                // (cvBod, i+1).
                case RotaceSmer._ROTZAPORNE:
                    for (int i = 0; i < sousedi.Count - 1; i++) {
                        uhel = Uhel(sousedi[i + 1], sousedi[i], cvBod);
                        uhly.Add(uhel);
                    }//i
                    uhel = Uhel(sousedi[0], sousedi[sousedi.Count - 1], cvBod);
                    uhly.Add(uhel);
                    break;

                // Angle at neighbour i+1 between neighbour i and cvBod, the angle facing edge
                // (cvBod, i).
                case RotaceSmer._ROTKLADNE:
                    for (int i = 0; i < sousedi.Count - 1; i++) {
                        uhel = Uhel(sousedi[i], sousedi[i + 1], cvBod);
                        uhly.Add(uhel);
                    }//i
                    uhel = Uhel(sousedi[sousedi.Count - 1], sousedi[0], cvBod);
                    uhly.Add(uhel);
                    break;
            
            }//case select
            return uhly;
        }

        /// <summary>
        /// Funkce spočítá úhel mezi vrcholem a dvěma koncovými body
        /// </summary>
        /// <param name="cvBod1"> první koncový bod</param>
        /// <param name="cvBod2"> cvBod vrcholový  </param>
        /// <param name="cvBod3"> druhý koncový bod </param>
        /// <returns>Poročítá jednotkový vektor a navrací uhel v rad</returns>
         public double Uhel(int cvBod1, int cvBod2, int cvBod3){
            this.bod.get(cvBod1);
            var B1 =bod;
            double x1 = B1.x;
            double y1 = B1.y;
            double z1 = B1.z;
            B1.get(cvBod2);
            double x2 = bod.x;
            double y2 = bod.y;
            double z2 = bod.z;
            B1.get(cvBod3);
            double x3 = bod.x;
            double y3 = bod.y;
            double z3 = bod.z;
            return Vypocty.Angle3d(x1, y1, z1, x2, y2, z2, x3, y3, z3);
         }

        /// <summary>
        /// Počítá souhrnnou gaussovskou křivost na základě rovnice GC = (6.283185307179586 - Hangles) / Plocha okolí vrcholu
        /// </summary>
        /// <param name="iBod"> zvolený bod </param>
        /// <returns> vrací reálnou hodnotu Gaussovy křivosti v tomto bodě </returns>
        public double GaussianCurvature(int iBod, List<int> sousedi) {
            int i;
            List<double> uhlyKl;
            List<double> uhlyZap;
            List<double> delky;
            List<double> uhly;
            double plochaOkoli;
            uhlyKl = this.SousedniUhly(sousedi, iBod, RotaceSmer._ROTKLADNE);
            uhlyZap = this.SousedniUhly(sousedi, iBod, RotaceSmer._ROTZAPORNE);
            delky = SousedniDelky(sousedi, iBod);
            uhly = this.SousedniUhly(sousedi, iBod, RotaceSmer._NIC);
            // A zero area, for example with no neighbours, makes the division below give infinity
            // or NaN.
            plochaOkoli = this.VoronoiOkoliPlocha(iBod, uhlyKl, uhlyZap, delky, sousedi);
            double p = 0;
            for (i = 0; i < uhly.Count; i++) {
                p = uhly[i] + p;
            }//i     
            //6.283185307179586 je 360 stupňů v radiánech
            return (6.283185307179586  - p) / plochaOkoli;
        }

        // Metoda vrací plochu Voroného okolí v zadaném bodě.
        public double VoronoiOkoliPlocha(int iBod, List<double> uhlyKl, List<double> uhlyZap, List<double> delky, List<int> sousedi)
        {
            double Parea = 0;
            for (int i = 0; i < uhlyZap.Count; i++)
            {
                double cotKl = 1 / Math.Tan(uhlyKl[i]);
                double cotZap = 1 / Math.Tan(uhlyZap[i]);
                // Both opposite angles under pi/2 and their sum over pi/2 means the angle at iBod
                // is also acute (pi minus the sum is less than pi/2), so the cotangent form (|e|^2
                // cot)/8 applies.
                if (uhlyKl[i] < 1.5707963267948966 && uhlyZap[i] < 1.5707963267948966 && uhlyKl[i] + uhlyZap[i] > 1.5707963267948966) {
                    // The last triangle closes the fan through neighbour 0.
                    if (i == uhlyZap.Count - 1) {
                        double sizeBtri = delky[0] * delky[0] * cotZap;
                        double sizeAtri = delky[i] * delky[i] * cotKl;
                        Parea = sizeAtri * 0.125 + sizeBtri * 0.125 + Parea;
                    } else {
                        double sizeBtri = delky[i + 1] * delky[i + 1] * cotZap;
                        double sizeAtri = delky[i] * delky[i] * cotKl;
                        Parea = sizeAtri * 0.125 + sizeBtri * 0.125 + Parea;
                    }

                } else if (uhlyKl[i] + uhlyZap[i] < 1.5707963267948966) {
                    if (i == uhlyZap.Count - 1) {
                        double sizeABtri = Obstr3d(sousedi[i], sousedi[0], iBod);
                        Parea = sizeABtri * 0.5 + Parea;
                    } else {
                        double sizeABtri = Obstr3d(sousedi[i], sousedi[i + 1], iBod);
                        Parea = sizeABtri * 0.5 + Parea;
                    }
                } else {
                    if (i == uhlyZap.Count -1) {
                        double sizeABtri = Obstr3d(sousedi[i], sousedi[0], iBod);
                        Parea = sizeABtri * 0.25 + Parea;
                    } else {
                        double sizeABtri = Obstr3d(sousedi[i], sousedi[i + 1], iBod);
                        Parea = sizeABtri * 0.25 + Parea;
                    }
                }
            }
            return Parea;
        }
        /// <param name="iBod"></param>
        /// <param name="sousedi"></param>
        /// <param name="kh">Data z toku Mean curvatury</param>
        /// <param name="k1">křivost 1.minimální hodnota</param>
        /// <param name="k2">křivost 2. maximální hodnota</param>
        public void PrincipalCurvature(int iBod, List<int> sousedi, double kh, out double k1, out double k2)
        {
            // Obě K jsou z definiční obl.-non negativ.(kh větší nebo rovno kg)
            double k = ( Math.Pow(kh,2) - GaussianCurvature(iBod,sousedi));
            if (k < 0)
                k = 0;
            k1 = Math.Sqrt(k) + kh;
            k2 = kh - Math.Sqrt(k);
        }
        /// <summary>
        /// Vrací Vektor zakřivení a složky XYZ
        /// </summary>
        /// <param name="iBod">Vnitřní číslo</param>
        /// <param name="sousedi">List sousedních prvků</param>
        /// <param name="Kx">vektor x</param>
        /// <param name="Ky">vektor y</param>
        /// <param name="Kz">vektor z</param>
        /// <param name="kh">střed. křivost</param>
        /// <param name="kg">g. křivost</param>
        /// <param name="k1">první křivost</param>
        /// <param name="k2">druhá křivost</param>
        public void MeanCurvature(int iBod, List<int> sousedi, out double Kx, out double Ky, out double Kz, out double kh, out double kg, out double k1, out double k2) {
            var uhlyKl = SousedniUhly(sousedi, iBod, RotaceSmer._ROTKLADNE);
            var uhlyZap = SousedniUhly(sousedi, iBod, RotaceSmer._ROTZAPORNE);
            var uhly = SousedniUhly(sousedi, iBod, RotaceSmer._NIC);
            var delky = SousedniDelky(sousedi, iBod);
            Kx = 0.0;//x souřadnice Vectoru zakřivení
            Ky = 0.0;//y souřadnice Vectoru zakřivení
            Kz = 0.0;//z souřadnice Vectoru zakřivení
            double plochaOkoli = VoronoiOkoliPlocha(iBod, uhlyKl, uhlyZap, delky, sousedi);
           

            //Vypocet cot uhlu pro kladnou orientaci
            for (int i = 0; i < uhlyKl.Count; i++) {
                // An angle of 0 or pi makes the cotangent infinite or very large and overflows the
                // sum.
                double cotuhl = 1 / Math.Tan(uhlyKl[i]);
                Kx = (DistBoduX(iBod, sousedi[i]) * cotuhl) + Kx;
                Ky = (DistBoduY(iBod, sousedi[i]) * cotuhl) + Ky;
                Kz = (DistBoduZ(iBod, sousedi[i]) * cotuhl) + Kz;
            }//i

            //Vypocet cot uhlu záporné orientace a sousední body (kladný směr)
            for (int i = 0; i < uhlyZap.Count; i++) {
                double cotuhl = 1 / Math.Tan(uhlyZap[i]);
                int i2;

                // For the last index, i2 = -1 makes sousedi[i2+1] neighbour 0, matching the wrap
                // in SousedniUhly.
                if (i + 1 != uhlyZap.Count) i2 = i;
                else i2 = -1;

                Kx = (DistBoduX(iBod, sousedi[i2 + 1]) * cotuhl) + Kx;
                Ky = (DistBoduY(iBod, sousedi[i2 + 1]) * cotuhl) + Ky;
                Kz = (DistBoduZ(iBod, sousedi[i2 + 1]) * cotuhl) + Kz;

            }//i

            //výpočet středové křivosti
            double p = plochaOkoli * 2;
            Kx = Kx / p;
            Ky = Ky / p;
            Kz = Kz / p;
            double vecL = Math.Sqrt(Kx * Kx + Ky * Ky + Kz * Kz);
            kh = vecL * 0.5;
            //Gausova křivost
            Kx = Kx / (kh * 2);
            Ky = Ky / (kh * 2);
            Kz = Kz / (kh * 2);
            double angleSUM = 0.0;
            for (int i = 0; i < uhly.Count; i++) {
                angleSUM = uhly[i] + angleSUM;
            }//i
            kg = ((2.0 * System.Math.PI) - angleSUM) / plochaOkoli;

            //vypocet maximalni a minimalni křivosti
            double k = (Math.Pow(kh, 2) - kg);
            if (k < 0)
                k = 0;
            k1 = Math.Sqrt(k) + kh;
            k2 = kh - Math.Sqrt(k);
        }
        
        /// <summary>
        /// Funkce vrací list očíslovaných sousedů - bodů
        /// </summary>
        /// <param name="iBod"> číslo bodu </param>
        /// <returns> List očíslovaných bodů </returns>
        public List<int> DejSousedy(int iBod)
        {
            try {
                bod.get(iBod);

                var sousedi = new List<int>();
                // Only points of type _ZAPLBO get neighbours; any other point returns an empty
                // list.
                if (bod.typ == TypBodu._ZAPLBO) {
                    int[] R;
                    R = new Rotace(_tdmtd, (short)(0), iBod, RotaceSmer._ROTKLADNE).SousedniHrany(iBod);
                    var l = 0;
                    while (l < R.Length) {
                        int d;
                        var Thrp3 = gethr(R[l]);
                        int ip1p2 = Thrp3.ip1;
                        int ip2p2 = Thrp3.ip2;
                        // Each edge around the point gives its other endpoint as the neighbour.
                        if (ip1p2 != iBod)
                            d = ip1p2;
                        else
                            d = ip2p2;
                        sousedi.Add(d);
                        l = l + 1;
                    }
                }
                
                return sousedi;
            } catch (System.Exception ex) {
                throw ex;
            }
        }
        /// <summary>
        /// Vkládá hrany z pole do modelu se zadanou prioritou
        /// </summary>
        /// <param name="points"> Body k vložení </param>
        /// <param name="prior"> Priorita pro body </param>
        /// <returns>Poradove cislo bodu pro prvni bod v poli</returns>
        public unsafe int VlozHrany(double* points, int pocbo, byte prior) => ExternalDLL.VlozBody(_tdmtd, points, pocbo, 1, 1, 1, prior, 1, prior, 2, prior);

        protected virtual void Dispose(bool a) {
            if (a)
                xs();
        }

        public void Dispose() {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
    
    #region předefinované třídy

    /// <summary>
    /// Coordinate bounds of the model: xmin, xmax, ymin, ymax.
    /// </summary>
    public class ap
    {
        public double xmin;
        public double xmax;
        public double ymin;
        public double ymax;
        public ap(double xmin, double xmax, double ymin, double ymax) {
            this.xmax = xmax;
            this.xmin = xmin;
            this.ymax = ymax;
            this.ymin = ymin;
        }

        public ap()
        {}
    
    }

    #endregion předefinované třídy

}
