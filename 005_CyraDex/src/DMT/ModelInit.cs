/* --------------------------------------------------------------
 *     T R I A N G U L A T I O N     S U B S Y S T É M
 * --------------------------------------------------------------
 *
 * MODUL Model - konstruktory a extrémy (převzato ze starší verze třídy)
 */

using System;

namespace CyraDex.DMT {

    public partial class Model {

        /// <summary>Konstruktor. inicializuje fy výběru atributů modelu.</summary>
        /// <exception cref="System.Exception">Nezdařená inicializace.</exception>
        public unsafe Model(string modelName, LockMode lockmode, What what, What whatRdwr, What whatCreate, What whatTrunc)
        {
            IntPtr ptrSt = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(modelName);
            sbyte* stBuf = (sbyte*)ptrSt.ToPointer();

            //alokována paměť pomocí funkce C malloc pro načítání dat
            ptbo = (Trf*)ExternalDLL.malloc(30u);
            pthr = (Trh*)ExternalDLL.malloc(18u);
            pttr = (Trt*)ExternalDLL.malloc(14u);
            ptrb = (global::Trb*)ExternalDLL.malloc(16u);
            ptbp = (Prevod*)ExternalDLL.malloc(16u);
            _tdmtd = ExternalDLL.dmtdiniE(stBuf, (short)lockmode, (short)what, (short)whatRdwr, (short)whatCreate, (short)whatTrunc);
            System.Runtime.InteropServices.Marshal.FreeHGlobal(ptrSt);
            if (_tdmtd == 0) { xs(); throw new System.Exception("Nezdařená inicializace."); }
            bod = new Bod(_tdmtd);
            hrana = new Hrana(_tdmtd);
            troj = new Trojuhelnik(_tdmtd);

            this.modelName = modelName;
        }

        public Model(string modelName, LockMode lockmode, What what)
            : this(modelName, lockmode, what, What._NIC, What._NIC, What._NIC)
        {
        }

        /// <summary>Inis the extremy.</summary>
        public void IniExtremy()
        {
            int i, bodMax;
            extremy = new ap();
            i = 1;
            bodMax = this.maxbo();
            // Bez živého bodu (prázdný model, nebo jsou všechny body zrušené) zůstanou extrémy nulové.
            if (bodMax < 1) return;
            this.bod.get(i);
            while (bod.typ == TypBodu._ZRUSBO)
            {
                i = i + 1;
                if (i > bodMax) return;
                this.bod.get(i);
            }
            extremy.xmin = bod.x;
            extremy.ymin = bod.y;
            extremy.xmax = bod.x;
            extremy.ymax = bod.y;

            for (int j = i + 1; j <= bodMax; j++)
            {
                this.bod.get(j);
                if (this.bod.typ != TypBodu._ZRUSBO)
                {
                    if (this.bod.x > extremy.xmax)
                        extremy.xmax = this.bod.x;
                    else if (this.bod.x < extremy.xmin) extremy.xmin = this.bod.x;
                    if (this.bod.y > extremy.ymax) extremy.ymax = this.bod.y;
                    else if (this.bod.y < extremy.ymin) extremy.ymin = this.bod.y;
                }
            }
        }
    }
}
