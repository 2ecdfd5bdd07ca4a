using System;
using System.Runtime.InteropServices;
namespace QuabeNex
{
    /// <summary>
    /// Struktury a funkce pro pruchod
    /// </summary>

    //*************************************************************************
    //  třída Pruchod
    //*************************************************************************
    public unsafe class Pruchod : IDisposable
    {
        /// <summary>
        /// Native traversal state. Every member reads or passes this pointer, so it must stay valid
        /// for the object's lifetime.
        /// </summary>
        private unsafe Tdmtpr* pr;

        public unsafe int cistr
        {
            get { return pr->cistr; }
        }

        /// <summary>Dmtprinis the specified tmbfil.</summary>
        /// <param name="tmbfil">The tmbfil.</param>
        /// <returns>System.Int32.</returns>
        private unsafe int dmtprini(int tmbfil)
        {
            int a = Module1.dmtprini(pr, tmbfil);
            return a;
        }

        /// <summary>Anus this instance.</summary>
        private unsafe void anu()
        {
            Module1.delete(pr);
        }


        /// <summary>Inicializace strom. Par: pointer</summary>
        public unsafe void initr()
        {
            Module1.initr(pr);
        }

        /// <summary>Dejtrs this instance.</summary>
        public unsafe void dejtr()
        {
            Module1.dejtr(pr);
        }

        /// <summary>Hletres the specified x.</summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        public unsafe void hletr(double x, double y)
        {
            Module1.hletr(pr, x, y);
        }

        /// <summary>Nasttrs the specified ctr.</summary>
        /// <param name="ctr">The ctr.</param>
        public unsafe void nasttr(int ctr)
        {
            Module1.nasttr(pr, ctr);
        }

        /// <summary>Bodsplins the specified x.</summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns>System.Double.</returns>
        public unsafe double bodspl(double x, double y)
        {
            hletr(x, y);
            // hletr locates the triangle first. Only when both ctr and covno are 0 afterwards is
            // bodspl evaluated; otherwise Module1.ry is returned as it stands.
            if (pr->ctr == 0 && pr->covno == 0)
            {
                return Module1.bodspl(pr);
            }
            else
            {
                return Module1.ry;
            }
        }

        /// <summary>Bodlins the specified x.</summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns>System.Double.</returns>
        public unsafe double bodlin(double x, double y)
        {
            // Same lookup rule as bodspl, with bodlin as the evaluator.
            hletr(x, y);
            if (pr->ctr == 0 && pr->covno == 0)
            {
                return Module1.bodlin(pr);
            }
            else
            {
                return Module1.ry;
            }

        }

        // <summary>Anties the specified a.</summary>
        /// <param name="a">if set to <c>true</c> [a].</param>
        protected virtual void Dispose([MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool a)
        {
            // Releases pr through Module1.delete; no member may be used after Dispose.
            if (a)
            {
                anu();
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
