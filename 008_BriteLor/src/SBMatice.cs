/*
 * A two-dimensional grid of doubles stored in one flat array, where cell (ix, iy) sits at index ix
 * + iy * Nx. With Nx = 3, cell (2, 1) is at 2 + 1 * 3 = 5. get returns noData for coordinates
 * outside the grid, set ignores them, and ToArray unpacks the cells into a [Nx, Ny] array.
 */
using System;
using CyraDex.Lib;

namespace BriteLor
{
    [Serializable]
    public class SBMatice : IMatice
    {
        private double[] mat;
        public int Nx;
        public int Ny;
        public int stred;
        public double rozliseni;
        public double noData = -9999;

        /// <summary>
        /// konstruktor pro castecny prevod
        /// </summary>
        /// <param name="iMatice"></param>
        public SBMatice(IMatice iMatice)
        {
            Nx = iMatice.NumX;
            Ny = iMatice.NumY;
            rozliseni = iMatice.Resolution;
            
            // This constructor leaves stred at 0 and noData at -9999 and copies only the size,
            // resolution and cell values from the source.
            mat = new double[Nx * Ny];

            for (int i = 0; i < Nx; i++)
            {
                for (int j = 0; j < Ny; j++)
                {
                    
                    set(i, j, iMatice.get(i, j));
                }

            }
        }

        public SBMatice(int Nx, int Ny, double rozliseni)
        {

            this.Nx = Nx;
            this.Ny = Ny;
            this.rozliseni = rozliseni;
            stred = 0;
            mat = new double[Nx * Ny];
        }

        #region IMatice Members

        /// <summary>
        /// pocet bunek v matici ve smeru x
        /// </summary>
        public int NumX
        {
            get { return Nx; }
        }
        /// <summary>
        /// pocet bunek v matici ve smeru y
        /// </summary>
        public int NumY
        {
            get { return Ny; }
        }

        public double Resolution
        {
            get { return rozliseni; }
        }
        #endregion



        public double get(int ix, int iy)
        {
            // Reading off the grid gives the noData value (-9999 by default) rather than an
            // exception, so neighbour lookups at the edges need no bounds checks.
            if (ix >= Nx || iy >= Ny || ix < 0 || iy < 0)
                return noData;
            else
                return mat[ix + iy * Nx];
        }

        public void set(int ix, int iy, double val)
        {
            // Writes outside the grid are dropped without any error.
            if (ix < Nx && iy < Ny && ix >= 0){
                if (iy < 0)
                {
                    return;
                }
                mat[ix + iy * Nx] = val;
            }
        }

        public double[,] ToArray()
        {
            double[,] matRes = new double[Nx,Ny];
            for (int i = 0; i < Nx; i++)
            {
                for (int j = 0; j < Ny; j++)
                {
                    // Reverses the flat index formula, so ToArray()[ix, iy] equals get(ix, iy) for
                    // every cell in range.
                    matRes[i, j] = mat[i + j * Nx];
                }

            }
          
            return matRes;
        }
    }
}
