/*
 * Wraps a native model handle opened by Module1.dmtdiniE and computes per-point geometry on top of
 * it. The constructor allocates one native buffer per record kind; each get fills its buffer and
 * copies it into a managed struct, and each put marshals a struct into the same buffer before
 * writing it. Bod, Hrana, Trojuhelnik and Rotace objects share the handle and supply point data
 * and neighbour edges, from which angles, lengths, Voronoi area and curvatures are derived.
 * Dispose frees only the buffers, so the handle is closed with dmtdend first, as the exporters do.
 * Sousedi can cache each point's neighbours in two temporary MB files.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using CyraDex.Dmt;
using CyraDex.Retezec;
namespace QuabeNex
{

    //**********************************************************************
    //  třída modelu
    //**********************************************************************
    public unsafe class Model : IDisposable
    {



        //------------------------------------------------------

        /// <summary>The max_ path.</summary>
        private static int max_path = 1024;

        /// <summary>The model name.</summary>
        public string modelName;

        /// <summary>The bod.</summary>
        public Bod bod;

        /// <summary>The hrana.</summary>
        public Hrana hrana;

        /// <summary>The troj.</summary>
        public Trojuhelnik troj;

        /// <summary>The extremy.</summary>
        public Extremy extremy;

        /// <summary>The tdmtd.</summary>
        private int _tdmtd;

        /// <summary>Buffer for a point record.</summary>
        private Trf* ptbo;

        /// <summary>Buffer for an edge record.</summary>
        private Trh* pthr;

        /// <summary>Buffer for a triangle record.</summary>
        private Trt* pttr;

        /// <summary>Buffer for an rb record.</summary>
        private global::Trb* ptrb;

        /// <summary>Buffer for a bp record.</summary>
        private Prevod* ptbp;

        /// <summary>The mb odd.</summary>
        private MB mbOdd;

        /// <summary>The mb sou.</summary>
        private MB mbSou;


        /// <summary>
        /// Exposes the native handle so that other wrappers, such as a new Bod in ToPbd or Rotace
        /// in DejSousedy, can work on the same open model.
        /// </summary>
        public int tdmtd
        {
            get { return _tdmtd; }
        }

        /// <summary>Gets a value indicating whether [ma sousedy].</summary>
        /// <value><c>true</c> if [ma sousedy]; otherwise, <c>false</c>.</value>
        public bool maSousedy
        {
            get
            {
                // Both neighbour files must be present; if either is null the result is false.
                if (mbOdd != null && mbSou != null)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>Konstruktor. inicializuje fy výběru atributů modelu.</summary>
        /// <param name="modelName">Name of the model.</param>
        /// <param name="lockmode">The lockmode.</param>
        /// <param name="what">The what.</param>
        /// <param name="whatRdwr">The what rdwr.</param>
        /// <param name="whatCreate">The what create.</param>
        /// <param name="whatTrunc">The what trunc.</param>
        /// <exception cref="System.Exception">Nezdařená inicializace.</exception>
        public Model(string modelName, LockMode lockmode, What what, What whatRdwr, What whatCreate, What whatTrunc)
        {

            // The name is copied into unmanaged ANSI memory for the native call and freed again
            // right after dmtdiniE returns, whether or not initialisation succeeded.
            IntPtr ptrSt = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(modelName);
            sbyte* stBuf = (sbyte*)ptrSt.ToPointer();


            //alokována paměť pomocí funkce C malloc pro načítání dat
            ptbo = (Trf*)Module1.malloc(30u);
            // Each record kind gets its own buffer, reused by every later get and put of that
            // kind, so the buffers must exist before any access and live until Dispose.
            pthr = (Trh*)Module1.malloc(18u);
            pttr = (Trt*)Module1.malloc(14u);
            ptrb = (global::Trb*)Module1.malloc(16u);
            ptbp = (Prevod*)Module1.malloc(16u);
            // The enum arguments are narrowed to short to match the native signature; a return of
            // 0 means the model could not be opened.
            _tdmtd = Module1.dmtdiniE(stBuf, (short)lockmode, (short)what, (short)whatRdwr, (short)whatCreate, (short)whatTrunc);
            System.Runtime.InteropServices.Marshal.FreeHGlobal(ptrSt);
            // On failure the buffers are released before throwing, since the caller never receives
            // an object to dispose.
            if (_tdmtd == 0) { ans(); throw new System.Exception("Nezdařená inicializace."); }
            // The point, edge and triangle wrappers are created only after a valid handle exists,
            // because each is bound to it.
            bod = new Bod(_tdmtd);
            hrana = new Hrana(_tdmtd);
            troj = new Trojuhelnik(_tdmtd);

            this.modelName = modelName;
            // Bounds are computed once here; later edits to point coordinates are not reflected
            // until IniExtremy is called again.
            IniExtremy();

        }

        /// <summary>Ants this instance.</summary>
        private void ans()
        {     //uvolneni alokovaneho mista
            // Releases the five record buffers allocated in the constructor; the handle itself is
            // not ended here.
            Module1.free(ptbo);
            Module1.free(pthr);
            Module1.free(pttr);
            Module1.free(ptrb);
            Module1.free(ptbp);
            // Clearing the pointers lets a later get or put reach the native side with null
            // instead of freed memory.
            ptbo = null; pthr = null; pttr = null; ptrb = null; ptbp = null;
        }

        /// <summary>Dmtdends this instance.</summary>
        /// <returns>System.Int32.</returns>
        public int dmtdend()
        {
            // Passes 0 as the what-to-close selector; the overload below lets the caller choose
            // the selector.
            int a = Module1.dmtdend(_tdmtd, 0);
            return a;
        }

        /// <summary>Dmtdends the specified co zavrit.</summary>
        /// <param name="CoZavrit">The co zavrit.</param>
        /// <returns>System.Int32.</returns>
        public int dmtdend(What CoZavrit)
        {
            int a = Module1.dmtdend(_tdmtd, (short)(CoZavrit));
            return a;
        }

        /// <summary>Gets the bod.</summary>
        /// <param name="cv">The cv.</param>
        /// <returns>Tbo.</returns>
        public Tbo getbo(int cv)
        {
            System.Object obj = null;

            // The native call writes record cv into the shared buffer, and PtrToStructure then
            // builds a separate managed copy, so the returned value is not changed by later reads.
            Module1.getbo(_tdmtd, ptbo, cv);
            obj = System.Runtime.InteropServices.Marshal.PtrToStructure((IntPtr)ptbo, typeof(Tbo));
            Tbo m_tBo = (Tbo)obj;
            return m_tBo;
        }

        /// <summary>Gets the hr.</summary>
        /// <param name="cv">The cv.</param>
        /// <returns>Thr.</returns>
        public Thr gethr(int cv)
        {
            System.Object obj = null;
            Module1.gethr(_tdmtd, pthr, cv);
            obj = Marshal.PtrToStructure((IntPtr)(pthr), typeof(Thr));
            Thr m_tHr = (Thr)obj;
            return m_tHr;
        }

        /// <summary>Gets the tr.</summary>
        /// <param name="cv">The cv.</param>
        /// <returns>Ttr.</returns>
        public Ttr gettr(int cv)
        {
            System.Object obj = null;
            Module1.gettr(_tdmtd, pttr, cv);
            obj = System.Runtime.InteropServices.Marshal.PtrToStructure((IntPtr)pttr, typeof(Ttr));
            Ttr m_tTr = (Ttr)obj;
            return m_tTr;
        }

        /// <summary>Gets the rb.</summary>
        /// <param name="cv">The cv.</param>
        /// <returns>Trb.</returns>
        public Trb getrb(int cv)
        {
            System.Object obj = null;
            Module1.getrb(_tdmtd, ptrb, cv);
            obj = System.Runtime.InteropServices.Marshal.PtrToStructure((IntPtr)(ptrb), typeof(Trb));
            Trb m_tRb = (Trb)obj;
            return m_tRb;
        }

        /// <summary>Gets the BP.</summary>
        /// <param name="cv">The cv.</param>
        /// <returns>Tbp.</returns>
        public Tbp getbp(int cv)
        {
            System.Object obj = null;
            Module1.getbp(_tdmtd, ptbp, cv);
            obj = System.Runtime.InteropServices.Marshal.PtrToStructure((IntPtr)(ptbp), typeof(Tbp));
            Tbp m_tBp = (Tbp)obj;
            return m_tBp;
        }

        /// <summary>Gets the bo v.</summary>
        /// <param name="cv">The cv.</param>
        public void getboV(int cv)
        {
            // Loads the point record into the shared buffer only; nothing is returned or copied
            // out.
            Module1.getbo(_tdmtd, ptbo, cv);
        }

        /// <summary>Puthes the bo.</summary>
        /// <param name="tbo">The tbo.</param>
        /// <param name="i">The i.</param>
        public void putbo(System.ValueType tbo, int i)
        {
            IntPtr ptr = (IntPtr)ptbo;
            // The boxed struct is written over the shared buffer with fDeleteOld set, so anything
            // the previous buffer contents own is released before the overwrite; its layout must
            // match the native point record.
            System.Runtime.InteropServices.Marshal.StructureToPtr(tbo, ptr, true);
            Module1.putbo(_tdmtd, ptbo, i);
        }

        /// <summary>Puthes the specified thr.</summary>
        /// <param name="thr">The thr.</param>
        /// <param name="i">The i.</param>
        public void puthr(System.ValueType thr, int i)
        {
            IntPtr ptr = (IntPtr)pthr;
            System.Runtime.InteropServices.Marshal.StructureToPtr(thr, ptr, true);
            Module1.puthr(_tdmtd, pthr, i);
        }

        /// <summary>Putts the specified ttr.</summary>
        /// <param name="ttr">The ttr.</param>
        /// <param name="i">The i.</param>
        public void puttr(System.ValueType ttr, int i)
        {
            IntPtr ptr = (IntPtr)pttr;
            System.Runtime.InteropServices.Marshal.StructureToPtr(ttr, ptr, true);
            Module1.puttr(_tdmtd, pttr, i);
        }

        /// <summary>Putbps the specified tbp.</summary>
        /// <param name="tbp">The tbp.</param>
        /// <param name="i">The i.</param>
        public void putbp(System.ValueType tbp, int i)
        {
            IntPtr ptr = (IntPtr)ptbp;
            System.Runtime.InteropServices.Marshal.StructureToPtr(tbp, ptr, true);
            Module1.putbp(_tdmtd, ptbp, i);
        }

        /// <summary>Putres the specified trb.</summary>
        /// <param name="trb">The trb.</param>
        /// <param name="i">The i.</param>
        public void putrb(System.ValueType trb, int i)
        {
            IntPtr ptr = (IntPtr)(ptrb);
            System.Runtime.InteropServices.Marshal.StructureToPtr(trb, ptr, true);
            Module1.putrb(_tdmtd, ptrb, i);
        }

        /// <summary>Maxes the bo.</summary>
        /// <returns>System.Int32.</returns>
        public int maxbo()
        {//posledni bod v modelu
            // Returns the highest point number; point numbers run from 1 to this value, with
            // deleted ones still occupying their slot.
            int maxbo = Module1.maxbo(_tdmtd);
            return maxbo;
        }

        /// <summary>Maxes the hr.</summary>
        /// <returns>System.Int32.</returns>
        public int maxhr()
        {
            int maxhr = Module1.maxhr(_tdmtd);
            return maxhr;
        }

        /// <summary>Maxes the tr.</summary>
        /// <returns>System.Int32.</returns>
        public int maxtr()
        {
            int maxtr = Module1.maxtr(_tdmtd);
            return maxtr;
        }

        /// <summary>Maxes the rb.</summary>
        /// <returns>System.Int32.</returns>
        public int maxrb()
        {
            int maxrb = Module1.maxrb(_tdmtd);
            return maxrb;
        }

        /// <summary>Maxes the BP.</summary>
        /// <returns>System.Int32.</returns>
        public int maxbp()
        {
            int maxbp = Module1.maxbp(_tdmtd);
            return maxbp;
        }

        /// <summary>Dmtdsaves this instance.</summary>
        public void dmtdsave()
        {
            Module1.dmtdsave(_tdmtd);
        }

        /// <summary>Dmtdinfoes the specified cozjistit.</summary>
        /// <param name="cozjistit">The cozjistit.</param>
        /// <returns><c>true</c> if [is flag set for specified argument] [the specified cozjistit]; otherwise, <c>false</c>.</returns>
        public bool dmtdinfo(WhatInfo cozjistit)
        {
            // Any nonzero native answer counts as true.
            if (Module1.dmtdinfo(_tdmtd, (short)(cozjistit)) != 0)
                return true;
            else return false;
        }

        /// <summary>Inis the extremy.</summary>
        public void IniExtremy()
        {
            int i, bodMax;
            string s = null;
            extremy = new Extremy();
            s = modelName + ".dmi";
            i = 1;
            // Deleted points keep their number, so the scan must check each type. With no live
            // point (empty model, or every point deleted) the bounds remain at their defaults.
            bodMax = this.maxbo();
            // Skips leading deleted points so that the bounds start from a live point. Without a
            // live point (an empty model, or all points deleted) the bounds stay 0.
            if (bodMax < 1) return;
            this.bod.get(i); ;
            while (bod.typ == TypBodu._ZRUSBO)
            {
                i = i + 1;
                if (i > bodMax) return;
                this.bod.get(i);
            }
            // Both minimum and maximum start from the first live point. Example: point 1 deleted,
            // point 2 at (5, 3), point 3 at (1, 7): the bounds start at x 5..5, y 3..3, and point
            // 3 lowers xmin to 1 and raises ymax to 7.
            extremy.xmin = bod.x;
            extremy.ymin = bod.y;
            extremy.xmax = bod.x;
            extremy.ymax = bod.y;

            for (int j = i + 1; j <= bodMax; j++)
            {
                this.bod.get(j);
                if (this.bod.typ != TypBodu._ZRUSBO)
                {
                    // The else-if is enough because min and max start equal, so a single
                    // coordinate can never exceed the maximum and fall below the minimum at the
                    // same time.
                    if (this.bod.x > extremy.xmax)
                        extremy.xmax = this.bod.x;
                    else if (this.bod.x < extremy.xmin) extremy.xmin = this.bod.x;
                    if (this.bod.y > extremy.ymax) extremy.ymax = this.bod.y;
                    else if (this.bod.y < extremy.ymin) extremy.ymin = this.bod.y;
                }
            }
        }



        /// <summary>Tos the XYZ.</summary>
        /// <param name="modelName">Name of the model.</param>
        public static void ToXyz(string modelName)
        {
            Model atlas = null;
            int i;
            System.IO.StreamWriter file = null;
            System.IO.FileStream fileStream = null;
            file = null;
            // Forcing en-US makes ToString use a dot as decimal separator; the culture stays
            // changed on the calling thread after return.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            // Opens the model with only points selected for reading; dmtdend and Dispose at the
            // end close it again.
            atlas = new Model(modelName, LockMode._MBF_LOCK, What._DMTD_BO, What._NIC, What._NIC, What._NIC);
            fileStream = System.IO.File.Create(modelName + ".xyz");
            file = new System.IO.StreamWriter(fileStream);
            int maxbo = atlas.maxbo();
            for (i = 1; i <= maxbo; i++)
            {
                atlas.bod.get(i);
                if (atlas.bod.typ != TypBodu._ZRUSBO)
                {
                    double x, y, z;
                    z = atlas.bod.z;
                    y = atlas.bod.y;
                    x = atlas.bod.x;
                    // The format "#.000" writes three decimals without a leading zero for values
                    // below 1 in magnitude, for example 0.5 becomes ".500" and 0 becomes ".000".
                    // Deleted points are skipped, so lines do not follow point numbers.
                    file.WriteLine(x.ToString("#.000") + " " + y.ToString("#.000") + " " + z.ToString("#.000"));
                }
            }
            file.Close();
            // The handle is ended before Dispose, because Dispose only frees the record buffers.
            atlas.dmtdend();
            atlas.Dispose();
        }


        /// <summary>Tos the PBD.</summary>
        /// <param name="modelName">Name of the model.</param>
        /// <param name="progres">The progres.</param>
        public static void ToPbd(string modelName, CyraDex.Misc.Progres progres)
        {
            int i;
            Bod tempBd;
            Model atlasmodel;
            System.IO.StreamWriter file = null;
            System.IO.FileStream fileStream = null;
            file = null;
            atlasmodel = null;
            tempBd = null;
            // Same en-US switch as in ToXyz, so the separators in the file are dots regardless of
            // the user's settings.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            fileStream = System.IO.File.Create(modelName + ".pbd");
            file = new System.IO.StreamWriter(fileStream);
            atlasmodel = new Model(modelName, LockMode._MBF_LOCK, What._DMTD_BO, What._NIC, What._NIC, What._NIC);
            int maxbo = atlasmodel.maxbo();
            // The progress form is optional; with null the export runs without any progress
            // updates.
            if (progres != null)
            {
                progres.akce.Text = "zápis do pbd...";
                progres.bar.Maximum = maxbo;
                progres.bar.Step = 1;
                progres.bar.Value = 0;
            }
            for (i = 1; i <= maxbo; i = i + 1)
            {
                // A fresh Bod on the same handle is created for every point, so reading it does
                // not disturb the model's own bod object.
                tempBd = new Bod(atlasmodel.tdmtd);
                tempBd.get(i);
                long a;
                double x, y, z;
                z = tempBd.z;
                y = tempBd.y;
                x = tempBd.x;
                a = i;
                // Writes the point number, then y before x, then z. Every number from 1 to maxbo
                // is written, including deleted points, so line n always belongs to point n.
                file.Write(a.ToString() + " " + y.ToString("#.000") + " " + x.ToString("#.000") + " " + z.ToString("#.000"));
                file.WriteLine();
                if (progres != null)
                {
                    progres.bar.PerformStep();
                }
                // Pumps the window message queue so the progress bar repaints during a long export
                // on the UI thread.
                System.Windows.Forms.Application.DoEvents();
            }
            file.Close();
            fileStream.Close();
            if (progres != null)
            {
                progres.Clear();
            }
            atlasmodel.dmtdend();
            atlasmodel.Dispose();
        }

        /// <summary>Bods to PBD.</summary>
        /// <param name="bodName">Name of the bod.</param>
        /// <param name="outName">Name of the out.</param>
        public static void BodToPbd(string bodName, string outName)
        {
            int i;
            MB mb;
            System.IO.StreamWriter file = null;
            System.IO.FileStream fileStream = null;
            file = null;
            mb = null;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            fileStream = System.IO.File.Create(outName);
            file = new System.IO.StreamWriter(fileStream);
            // Reads the point file as a flat sequence of doubles in which each point takes three
            // consecutive positions, starting at position 1.
            mb = new MB(bodName, Mode._MBF_O_READ, LockMode._MBF_LOCK, typeof(double));
            int max = mb.mbposm();
            // The counter advances inside the body: each pass reads positions i, i+1, i+2 and
            // leaves i at the next triple, looping while the triple start is below mbposm().
            for (i = 1; i < max; )
            {
                int j = i++;
                double x = (double)mb.mbread((j));
                int k = i++;
                double y = (double)mb.mbread((k));
                int l = i++;
                double z = (double)mb.mbread((l));
                // i is already past the triple: positions 1, 2, 3 give point 1, positions 4, 5, 6
                // give point 2.
                int m = (i - 1) / 3;
                // Output order here is number, x, y, z, unlike ToPbd which writes y before x.
                file.Write(m + " " + x.ToString("#.000") + " " + y.ToString("#.000") + " " + z.ToString("#.000"));
                file.WriteLine();
            }
            file.Close();
            mb.mbend();
        }



        /// <summary>Sousednis the delky.</summary>
        /// <param name="sousedi">The sousedi.</param>
        /// <param name="cvBod">The cv bod.</param>
        /// <returns>List&lt;System.Double&gt;.</returns>
        public List<double> SousedniDelky(List<int> sousedi, int cvBod)
        {
            int i;
            List<Double> delky = null;
            delky = new List<Double>();
            // The lengths keep the order of the neighbour list, so index i here pairs with
            // sousedi[i] in the angle lists.
            for (i = 0; i < sousedi.Count; i++)
            {
                delky.Add(DistBodu(sousedi[i], cvBod));
            }
            return delky;
        }


        /// <summary>Obstr3ds the specified cv1.</summary>
        /// <param name="cv1">The cv1.</param>
        /// <param name="cv2">The cv2.</param>
        /// <param name="cv3">The cv3.</param>
        /// <returns>System.Double.</returns>
        public double Obstr3d(int cv1, int cv2, int cv3)
        {
            double X1, Y1, Z1, X2, Y2, Z2, X3, Y3, Z3, S = 0;
            // The three points are read in turn through the shared bod object, so after this call
            // it holds point cv3.
            bod.get(cv1);
            X1 = bod.x;
            Y1 = bod.y;
            Z1 = bod.z;
            bod.get(cv2);
            X2 = bod.x;
            Y2 = bod.y;
            Z2 = bod.z;
            bod.get(cv3);
            X3 = bod.x;
            Y3 = bod.y;
            Z3 = bod.z;

            // The whole calculation is delegated to Tools.Obstr3d; VoronoiOkoliPlocha divides its
            // result by 2 or 4.
            S = Tools.Obstr3d(X1, Y1, Z1, X2, Y2, Z2, X3, Y3, Z3);
            return S;
        }


        /// <summary>Nazvies the bodu.</summary>
        /// <param name="iBod">The i bod.</param>
        /// <returns>System.String.</returns>
        public string NazevBodu(int iBod)
        {
            // Linear scan over all bp records, with maxbp re-queried on each pass; the first
            // record whose veta equals the point number gives the name, otherwise an empty string
            // is returned.
            for (int j = 1; j <= maxbp(); j++)
            {
                Tbp bp = getbp(j);
                if (bp.veta == iBod)
                {
                    return bp.jm;
                }
            }
            return "";
        }


        /// <summary>Dists the bodu.</summary>
        /// <param name="cv1">The cv1.</param>
        /// <param name="cv2">The cv2.</param>
        /// <returns>System.Double.</returns>
        public double DistBodu(int cv1, int cv2)
        {
            double x1, x2, y1, y2, z1, z2, dist;
            bod.get(cv1);
            x1 = bod.x;
            y1 = bod.y;
            z1 = bod.z;
            bod.get(cv2);
            x2 = bod.x;
            y2 = bod.y;
            z2 = bod.z;
            // Euclidean distance in three dimensions. Example: (0, 0, 0) and (3, 4, 0) give 9 + 16
            // = 25, whose root is 5.
            dist = (x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1) + (z2 - z1) * (z2 - z1);
            dist = System.Math.Sqrt(dist);
            return dist;
        }

        /// <summary>Dists the bodu x.</summary>
        /// <param name="cv1">The cv1.</param>
        /// <param name="cv2">The cv2.</param>
        /// <returns>System.Double.</returns>
        public double DistBoduX(int cv1, int cv2)
        {
            double x1, x2, dist;
            bod.get(cv1);
            x1 = bod.x;
            bod.get(cv2);
            x2 = bod.x;
            // Signed difference second minus first, not a distance: x1 = 2 and x2 = 5 give 3, the
            // reverse order gives -3. DistBoduY and DistBoduZ work the same on their axis.
            dist = x2 - x1;
            return dist;
        }

        /// <summary>Dists the bodu Y.</summary>
        /// <param name="cv1">The cv1.</param>
        /// <param name="cv2">The cv2.</param>
        /// <returns>System.Double.</returns>
        public double DistBoduY(int cv1, int cv2)
        {
            double y1, y2, dist;
            bod.get(cv1);
            y1 = bod.y;
            bod.get(cv2);
            y2 = bod.y;
            dist = y2 - y1;
            return dist;
        }

        /// <summary>Dists the bodu z.</summary>
        /// <param name="cv1">The cv1.</param>
        /// <param name="cv2">The cv2.</param>
        /// <returns>System.Double.</returns>
        public double DistBoduZ(int cv1, int cv2)
        {
            double z1, z2, dist;
            bod.get(cv1);
            z1 = bod.z;
            bod.get(cv2);
            z2 = bod.z;
            dist = z2 - z1;
            return dist;
        }


        /// <summary>Sousednis the uhly.</summary>
        /// <param name="sousedi">The sousedi.</param>
        /// <param name="cvBod">The cv bod.</param>
        /// <param name="smer">The smer.</param>
        /// <returns>List&lt;System.Double&gt;.</returns>
        public List<Double> SousedniUhly(List<int> sousedi, int cvBod, RotaceSmer smer)
        {
            List<Double> uhly = null;
            uhly = new List<Double>();
            double angleTemp;
            // Each branch yields one value per neighbour: entry i belongs to the pair sousedi[i],
            // sousedi[i+1], and the last entry closes the cycle with the first and last
            // neighbours. The list is therefore treated as a closed ring in rotation order. An
            // empty list throws on sousedi[0], and an unlisted direction returns an empty list.
            switch (smer)
            {
                case RotaceSmer._NIC:
                    for (int i = 0; i < sousedi.Count - 1; i++)
                    {
                        uhly.Add(Uhel(sousedi[i], cvBod, sousedi[i + 1]));
                    }
                    // The closing pair is passed as first then last, the reverse of the order used
                    // inside the loop.
                    uhly.Add(Uhel(sousedi[0], cvBod, sousedi[sousedi.Count - 1]));
                    break;
                case RotaceSmer._ROTZAPORNE:
                    // Argument order is next neighbour, neighbour, point; the closing entry uses
                    // first, last, point.
                    for (int i = 0; i < sousedi.Count - 1; i++)
                    {
                        angleTemp = Uhel(sousedi[i + 1], sousedi[i], cvBod);
                        uhly.Add(angleTemp);
                    }
                    angleTemp = Uhel(sousedi[0], sousedi[sousedi.Count - 1], cvBod);
                    uhly.Add(angleTemp);
                    break;
                case RotaceSmer._ROTKLADNE:
                    // Argument order is neighbour, next neighbour, point; the closing entry uses
                    // last, first, point.
                    for (int i = 0; i < sousedi.Count - 1; i++)
                    {
                        angleTemp = Uhel(sousedi[i], sousedi[i + 1], cvBod);
                        uhly.Add(angleTemp);
                    }
                    angleTemp = Uhel(sousedi[sousedi.Count - 1], sousedi[0], cvBod);
                    uhly.Add(angleTemp);
                    break;
            }
            return uhly;
        }

        /// <summary>Uhels the specified cv bod1.</summary>
        /// <param name="cvBod1">The cv bod1.</param>
        /// <param name="cvBod2">The cv bod2.</param>
        /// <param name="cvBod3">The cv bod3.</param>
        /// <returns>System.Double.</returns>
        public double Uhel(int cvBod1, int cvBod2, int cvBod3)
        {
            double x1, x2, x3, y1, y2, y3, z1, z2, z3, angle;
            bod.get(cvBod1);
            x1 = bod.x;
            y1 = bod.y;
            z1 = bod.z;
            bod.get(cvBod2);
            x2 = bod.x;
            y2 = bod.y;
            z2 = bod.z;
            bod.get(cvBod3);
            x3 = bod.x;
            y3 = bod.y;
            z3 = bod.z;
            angle = CyraDex.Misc.Vypocty.Angle3d(x1, y1, z1, x2, y2, z2, x3, y3, z3);

            return angle;
        }

        /// <summary>Gausses the curvature.</summary>
        /// <param name="iBod">The i bod.</param>
        /// <param name="sousedi">The sousedi.</param>
        /// <returns>System.Double.</returns>
        public double GaussianCurvature(int iBod, List<int> sousedi)
        {
            double kg, sumant = 0;
            int i;
            List<Double> uhlyKladne, uhlyZaporne, sousedniDelky, sousedniUhly;
            uhlyKladne = null;
            sousedniUhly = null;
            sousedniDelky = null;
            uhlyZaporne = null;

            // The two directional lists, the lengths and the plain angles are built in the same
            // neighbour order, which VoronoiOkoliPlocha relies on to pair index i across all of
            // them.
            uhlyKladne = SousedniUhly(sousedi, iBod, RotaceSmer._ROTKLADNE);
            uhlyZaporne = SousedniUhly(sousedi, iBod, RotaceSmer._ROTZAPORNE);
            sousedniDelky = SousedniDelky(sousedi, iBod);
            sousedniUhly = SousedniUhly(sousedi, iBod, RotaceSmer._NIC);
            double Sv = VoronoiOkoliPlocha(iBod, uhlyKladne, uhlyZaporne, sousedniDelky, sousedi);

            for (i = 0; i < sousedniUhly.Count; i++)
            {
                sumant = sumant + sousedniUhly[i];
            }
            // Angle deficit divided by area. Example: if the plain angles add up to exactly 2π the
            // result is 0; angles summing to less than 2π give a positive value. A zero Sv yields
            // an infinite or NaN double rather than an exception.
            kg = ((2 * System.Math.PI) - sumant) / Sv;

            return kg;
        }


        /// <summary>Voronois the okoli plocha.</summary>
        /// <param name="iBod">The i bod.</param>
        /// <param name="uhlyKl">The uhly kl.</param>
        /// <param name="uhlyZap">The uhly zap.</param>
        /// <param name="delky">The delky.</param>
        /// <param name="sousedi">The sousedi.</param>
        /// <returns>System.Double.</returns>
        public double VoronoiOkoliPlocha(int iBod, List<double> uhlyKl, List<double> uhlyZap, List<double> delky, List<int> sousedi)
        {
            int i;
            double ctg1, ctg2;
            double Sv = 0;
            // Walks the neighbour pairs by index; uhlyKl, uhlyZap and delky must be at least as
            // long as uhlyZap, and entry i refers to neighbours i and i+1, wrapping to 0 on the
            // last pair.
            for (i = 0; i < uhlyZap.Count; i++)
            {
                ctg2 = 1 / System.Math.Tan(uhlyKl[i]);
                ctg1 = 1 / System.Math.Tan(uhlyZap[i]);
                // Both angles below π/2 with a sum above π/2 select the cotangent formula. Example
                // with both angles π/3 and both lengths 1: cot(π/3) is about 0.577, so the pair
                // adds 0.125 * (0.577 + 0.577) ≈ 0.144.
                if (uhlyKl[i] < Math.PI / 2 && uhlyZap[i] < Math.PI / 2 && uhlyZap[i] + uhlyKl[i] > Math.PI / 2)
                {
                    if (i == uhlyZap.Count - 1)
                    {
                        // On the last pair the second length wraps to delky[0], matching the
                        // closing neighbour pair.
                        Sv = Sv + 0.125 * (ctg2 * delky[i] * delky[i] + ctg1 * delky[0] * delky[0]);
                    }
                    else
                    {
                        Sv = Sv + 0.125 * (ctg2 * delky[i] * delky[i] + ctg1 * delky[i + 1] * delky[i + 1]);
                    }
                }
                else
                {
                    // Otherwise the pair contributes a share of Obstr3d for its two neighbours and
                    // the point: half when the two angles sum below π/2, a quarter in every other
                    // case.
                    if (uhlyZap[i] + uhlyKl[i] < Math.PI / 2)
                    {
                        if (i == uhlyZap.Count - 1)
                        {
                            Sv = Sv + Obstr3d(sousedi[i], sousedi[0], iBod) / 2;
                        }
                        else
                        {
                            Sv = Sv + Obstr3d(sousedi[i], sousedi[i + 1], iBod) / 2;
                        }
                    }
                    else
                    {
                        if (i == uhlyZap.Count - 1)
                        {
                            Sv = Sv + Obstr3d(sousedi[i], sousedi[0], iBod) / 4;
                        }
                        else
                        {
                            Sv = Sv + Obstr3d(sousedi[i], sousedi[i + 1], iBod) / 4;
                        }
                    }
                }
            }

            return Sv;
        }

        /// <summary>Principals the curvature.</summary>
        /// <param name="iBod">The i bod.</param>
        /// <param name="sousedi">The sousedi.</param>
        /// <param name="kh">The kh.</param>
        /// <param name="k1">The k1.</param>
        /// <param name="k2">The k2.</param>
        public void PrincipalCurvature(int iBod, List<int> sousedi, double kh, out double k1, out double k2)
        {
            // Obtains kg through GaussianCurvature, then k1 and k2 = kh ± sqrt(kh² − kg). Example:
            // kh = 2 and kg = 3 give delta 1, so k1 = 3 and k2 = 1. A negative delta is clamped to
            // 0, making k1 = k2 = kh.
            double kg, delta;
            kg = this.GaussianCurvature(iBod, sousedi);
            delta = kh * kh - kg;
            if (delta < 0) delta = 0;
            k1 = kh + Math.Sqrt(delta);
            k2 = kh - Math.Sqrt(delta);

        }


        /// <summary>Means the curvature.</summary>
        /// <param name="iBod">The i bod.</param>
        /// <param name="sousedi">The sousedi.</param>
        /// <param name="Kx">The kx.</param>
        /// <param name="Ky">The ky.</param>
        /// <param name="Kz">The kz.</param>
        /// <param name="kh">The kh.</param>
        /// <param name="kg">The kg.</param>
        /// <param name="k1">The k1.</param>
        /// <param name="k2">The k2.</param>
        public void MeanCurvature(int iBod, List<int> sousedi, out double Kx, out double Ky, out double Kz, out double kh, out double kg, out double k1, out double k2)
        {
            double ctg1, delta;
            double sumant = 0;
            int i, j;
            List<double> uhlyKladne, uhlyZaporne, sousedniDelky, sousedniUhly;
            uhlyKladne = null;
            uhlyZaporne = null;
            sousedniDelky = null;
            sousedniUhly = null;

            uhlyKladne = SousedniUhly(sousedi, iBod, RotaceSmer._ROTKLADNE);
            uhlyZaporne = SousedniUhly(sousedi, iBod, RotaceSmer._ROTZAPORNE);
            sousedniUhly = SousedniUhly(sousedi, iBod, RotaceSmer._NIC);
            sousedniDelky = SousedniDelky(sousedi, iBod);

            Kx = 0;
            Ky = 0;
            Kz = 0;

            double Sv = VoronoiOkoliPlocha(iBod, uhlyKladne, uhlyZaporne, sousedniDelky, sousedi);

            // Each neighbour i is weighted by the cotangent of uhlyKladne[i]; the difference runs
            // from the point to the neighbour, component by component.
            for (i = 0; i < uhlyKladne.Count; i++)
            {
                ctg1 = 1 / System.Math.Tan(uhlyKladne[i]);
                Kx = Kx + (this.DistBoduX(iBod, sousedi[i]) * ctg1);
                Ky = Ky + (this.DistBoduY(iBod, sousedi[i]) * ctg1);
                Kz = Kz + (this.DistBoduZ(iBod, sousedi[i]) * ctg1);
            }
            for (i = 0; i < uhlyZaporne.Count; i++)
            {
                ctg1 = 1 / System.Math.Tan(uhlyZaporne[i]);
                // j is set one below the neighbour to use, so the last pass takes j = -1 and reads
                // sousedi[0], closing the ring for uhlyZaporne.
                if (i + 1 != uhlyZaporne.Count) j = i; else j = -1;
                Kx = Kx + (this.DistBoduX(iBod, sousedi[j + 1]) * ctg1);
                Ky = Ky + (this.DistBoduY(iBod, sousedi[j + 1]) * ctg1);
                Kz = Kz + (this.DistBoduZ(iBod, sousedi[j + 1]) * ctg1);
            }
            // Dividing by 2Sv turns the weighted sum into the vector K whose half-length becomes
            // kh.
            Kx = Kx / (2 * Sv);
            Ky = Ky / (2 * Sv);
            Kz = Kz / (2 * Sv);

            // kh is half the length of K. Example: K = (0, 0, 4) gives kh = 2.
            kh = Math.Sqrt(Kx * Kx + Ky * Ky + Kz * Kz) / 2;

            // Dividing by 2kh, that is by the length of K, leaves a unit vector: (0, 0, 4) becomes
            // (0, 0, 1). A zero K gives kh = 0 and NaN components.
            Kx = Kx / (2 * kh);
            Ky = Ky / (2 * kh);
            Kz = Kz / (2 * kh);

            for (i = 0; i < sousedniUhly.Count; i++)
            {
                sumant = sumant + sousedniUhly[i];
            }

            // Repeats the Gaussian and principal formulas inline with the already built lists and
            // area, so no second neighbour walk is needed.
            kg = ((2 * Math.PI) - sumant) / Sv;
            delta = kh * kh - kg;
            if (delta < 0) delta = 0;
            k1 = kh + Math.Sqrt(delta);
            k2 = kh - Math.Sqrt(delta);
        }


        /// <summary>Dejte the sousedy.</summary>
        /// <param name="iBod">The i bod.</param>
        /// <returns>List&lt;System.Int32&gt;.</returns>
        /// <exception cref="System.Exception"></exception>
        public List<int> DejSousedy(int iBod)
        {
            int i;
            int[] parPole = null;
            List<int> souList = null;
            System.Exception ex = null;
            souList = null;
            Rotace routes = null;
            parPole = null;
            ex = null;
            try
            {
                // Loads the point into the shared bod object; later reads in this method change
                // nothing in it.
                bod.get(iBod);
                souList = new List<int>();
                // Only points of type _O get neighbours; every other type, deleted points
                // included, returns an empty list.
                if (bod.typ == TypBodu._O)
                {
                    // Rotace on the same handle supplies the edges around the point; for each edge
                    // the endpoint that is not iBod is the neighbour, in the order the edges come
                    // back.
                    routes = new Rotace(this.tdmtd, 0, iBod, RotaceSmer._ROTKLADNE);
                    parPole = routes.SousedniHrany(iBod);
                    for (i = 0; i < parPole.Length; i++)
                    {
                        Thr h = this.gethr(parPole[i]);
                        int del = h.ip1 != iBod ? h.ip1 : h.ip2;
                        souList.Add(del);
                    }
                }
                return souList;
            }
            catch (System.Exception ex2)
            {
                ex = ex2;
                throw ex;
            }
        }

        // <summary>Anties the specified a.</summary>
        /// <param name="a">if set to <c>true</c> [a].</param>
        protected virtual void Dispose([MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
 bool a)
        {
            // Frees only the record buffers; the native model handle must be ended with dmtdend
            // before this.
            if (a)
            {
                ans();
            }
        }

        /// <summary>Releases unmanaged and - optionally - managed resources.</summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

    }

    //**********************************************************************
    //  třída Sousedi
    //**********************************************************************
    public class Sousedi : IDisposable
    {



        /// <summary>The mb name sou.</summary>
        private string mbNameSou;

        /// <summary>The mb name odd.</summary>
        private string mbNameOdd;

        /// <summary>The mb sou.</summary>
        private MB mbSou;

        /// <summary>The mb odd.</summary>
        private MB mbOdd;

        /// <summary>The use mb fil.</summary>
        private bool useMbFil;

        /// <summary>The model.</summary>
        private Model model;

        /// <summary>Initializes a new instance of the <see cref="Sousedi"/> class.</summary>
        /// <param name="model">The model.</param>
        /// <param name="useMbFil">if set to <c>true</c> [use mb fil].</param>
        public Sousedi(Model model, [MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
      bool useMbFil)
        {
            // With useMbFil the neighbours of every point are built once into files during
            // construction; without it every lookup asks the model again.
            this.useMbFil = useMbFil;
            this.model = model;
            if (useMbFil == true)
            {
                VytvorSousedy(model);
            }
        }

        /// <summary>Nactis the sousedy.</summary>
        /// <param name="iBod">The i bod.</param>
        /// <returns>List&lt;System.Int32&gt;.</returns>
        public List<int> NactiSousedy(int iBod)
        {
            List<int> souList = null;
            souList = new List<int>();
            // Mode 0 goes through Model.DejSousedy for every call; mode 1 reads only the two files
            // and does not touch the model.
            switch (this.useMbFil ? 1 : 0)
            {
                case 0:
                    souList = model.DejSousedy(iBod);
                    break;
                case 1:
                    int i, pozice, posledni;
                    // The offset file holds, at position n, the running total of neighbours
                    // through point n, so point n's entries are the positions after the total of
                    // n-1 up to its own total. Example: 3 neighbours for point 1 and 2 for point 2
                    // store 3 and 5; point 2 then reads positions 4 and 5.
                    posledni = (int)mbOdd.mbread(iBod);
                    if (iBod > 1)
                    {
                        i = (int)mbOdd.mbread(iBod - 1);
                    }
                    else
                    {
                        i = 0;
                    }
                    for (pozice = i + 1; pozice <= posledni; ++pozice)
                    {
                        souList.Add((int)mbSou.mbread(pozice));
                    }
                    break;
            }
            return souList;
        }

        /// <summary>Ants this instance.</summary>
        private void ant()
        {
            // Files exist only in file mode, so the other mode has nothing to release.
            if (useMbFil == true)
            {
                this.mbOdd.mbend();
                this.mbSou.mbend();
                // Removes the temporary files through Files.DeleteModel, using the name derived
                // from the offset file.
                Files.DeleteModel(Tool.GetName(mbNameOdd));
            }
        }

        /// <summary>Vytvories the sousedy.</summary>
        /// <param name="model">The model.</param>
        private void VytvorSousedy(Model model)
        {
            int i, j, lecm;
            string path = "";// cesta k souboru, ve kterém je uložena mapa  
            //GetTempFileName - tato metoda definuje název dočasného souboru
            List<Int32> souList = null;
            // A temporary file name supplies a unique base; both files share it and differ only in
            // the suffixes .mbs and .mbo.
            path = System.IO.Path.GetTempFileName();
            path = Tool.GetName(path);
            mbNameSou = path + ".mbs";
            mbNameOdd = path + ".mbo";
            mbSou = new MB(mbNameSou, Mode._MBF_O_CREATE, LockMode._MBF_LOCK, typeof(int));
            mbOdd = new MB(mbNameOdd, Mode._MBF_O_CREATE, LockMode._MBF_LOCK, typeof(int));
            int max = model.maxbo();
            for (int ik = 1; ik <= max; ik = ik + 1)
            {
                souList = model.DejSousedy(ik);
                // New neighbour entries are appended after the position returned by mbposm.
                lecm = mbSou.mbposm();
                for (j = 0; j < souList.Count; j = j + 1)
                {
                    mbSou.mbwrit(souList[j], lecm + 1 + j);
                }
                // The running total is taken from the previous point's entry; point 1 starts from
                // 0.
                if (ik > 1)
                {
                    i = (int)mbOdd.mbread(ik - 1);
                }
                else
                {
                    i = 0;
                }
                // A point without neighbours still gets an entry equal to the previous total, so
                // its range in NactiSousedy is empty.
                mbOdd.mbwrit(i + souList.Count, ik);
            }
        }

        // <summary>Anties the specified a.</summary>
        /// <param name="a">if set to <c>true</c> [a].</param>
        protected virtual void Dispose([MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
       bool a)
        {
            // Closes and deletes the neighbour files in file mode; the model passed to the
            // constructor is not disposed here.
            if (a)
            {
                ant();
            }
        }

        /// <summary>Releases unmanaged and - optionally - managed resources.</summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }





    }
}
