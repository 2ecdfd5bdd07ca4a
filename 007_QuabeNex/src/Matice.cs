using System;
using System.Runtime.InteropServices;
namespace QuabeNex
{


    //*************************************************************************
    //  třída Matice
    //*************************************************************************
    public unsafe class Matice : IDisposable
    {


        /// <summary>The mat.</summary>
        private unsafe double* mat;

        /// <summary>The stred.</summary>
        public int N, stred;

        /// <summary>Initializes a new instance of the <see cref="Matice"/> class.</summary>
        /// <param name="N">The n.</param>
        public unsafe Matice(int N)
        {
            this.N = N;
            // N / 2 is already integer division, so Floor does not change it: N = 5 gives 2, the
            // middle index.
            stred = (int)System.Math.Floor((double)(N / 2));
            uint msh = (uint)(N * N);
            // Byte size is N·N·8. 0x1FFFFFFF·8 is the largest such product that fits a uint, so
            // larger counts are clamped to uint.MaxValue instead of wrapping. N = 3 gives 72
            // bytes.
            if (msh <= 0x1FFFFFFF) msh *= 8; else msh = uint.MaxValue;
            mat = (double*)Module1.ang(msh);
        }

        /// <summary>Gets the specified ix.</summary>
        /// <param name="ix">The ix.</param>
        /// <param name="iy">The iy.</param>
        /// <returns>System.Double.</returns>
        /// <exception cref="System.Exception"></exception>
        public unsafe double get(int ix, int iy)
        {
            string err = null;

            // Indices must lie in 0..N-1; the check throws before memory is touched.
            if (ix >= N || iy >= N || ix < 0 || iy < 0)
            {
                err = "matice: out of range!\n" + ix + "\n" + iy;
                throw new System.Exception(err);
            }
            // ix varies fastest: for N = 3, (2, 1) is slot 5.
            return mat[ix + iy * N];
        }

        /// <summary>Sets the specified ix.</summary>
        /// <param name="ix">The ix.</param>
        /// <param name="iy">The iy.</param>
        /// <param name="val">The val.</param>
        /// <exception cref="System.Exception"></exception>
        public unsafe void set(int ix, int iy, double val)
        {
            string err = null;

            if (ix >= N || iy >= N || ix < 0 || iy < 0)
            {
                err = "matice: out of range!\n" + ix + "\n" + iy;
                throw new System.Exception(err);
            }
            mat[ix + iy * N] = val;
        }

        /// <summary>Norms this instance.</summary>
        public unsafe void norm()
        {
            int i;
            double tsum = 0;
            for (i = 0; i < N * N; i++)
                tsum += mat[i];
            // Scales the entries so that they sum to 1: 1, 1, 2 become 0.25, 0.25, 0.5. A zero
            // sum, including mixed signs that cancel, leaves the matrix unchanged instead of
            // dividing by zero.
            if (tsum == 0)
            {
                return;
            }
            else
            {
                for (i = 0; i < N * N; i++)
                    mat[i] = mat[i] / tsum;
            }
        }

        /// <summary>Anws this instance.</summary>
        private unsafe void anv()
        {
            Module1.anl(mat);
            mat = null;
        }

        // <summary>Anties the specified a.</summary>
        /// <param name="a">if set to <c>true</c> [a].</param>
        protected virtual void Dispose([MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool a)
        {
            // Frees the element block via Module1.anl; get, set and norm must not be called
            // afterwards. A second call frees nothing, since anv clears the pointer.
            if (a)
            {
                anv();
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
