/*
 * Grid2 keeps a regular raster's origin, cell counts and resolution in a private GridGeometrie
 * record and reads them back through properties. Every geometry setter calls IsGrb before changing
 * its field and ToGri after it. Extrem derives the extent of the cell centres from that geometry,
 * and ExtremRas widens it to the cell edges. Dispose passes cleanup to _Destroy.
 */
using System;
using CyraDex;
using BriteLor;

namespace QuabeNex
{
	public partial class Grid2 :  IMatice, IDisposable
	{
		static double noData = -9999.0;
		private GridGeometrie geom = new GridGeometrie();
		private string name;
		private string grbName;
		private string griName;
		private Extremy extremModel;
		private MB data;
        public Extremy ExtremRas
        {
            get
            {
                Extremy ext = null;
                ext = new Extremy();
                ext.CopyFrom(this.Extrem);
                // Widens the centre extent by half a cell on each side. For example, with
                // resolution 10 and centres from 0 to 90, the edges run from -5 to 95.
                ext.xmax = ext.xmax + (geom.resolution/2);
                ext.xmin = ext.xmin - (geom.resolution / 2);
                ext.ymax = ext.ymax + (geom.resolution / 2);
                ext.ymin = ext.ymin - (geom.resolution / 2);
                return ext;
            }
        }
		public Extremy Extrem
		{
			get
			{
				Extremy ext = null;
				ext = new Extremy();
				ext.xmin = geom.xmin;
				ext.ymin = geom.ymin;
				// The extent runs to the last cell centre, not past it. For example, xmin 0,
				// resolution 10 and NumX 10 give xmax 90.
				ext.xmax = geom.xmin + geom.resolution * (this.NumX -1 );
				ext.ymax = geom.ymin + geom.resolution * (this.NumY -1 );
				return ext;
			}
		}
		public double Xmin
		{
			get
			{
				double r = geom.xmin;
				return r;
			}
			set
			{
				// Like the other geometry setters, this calls IsGrb before the change and ToGri
				// after it.
				this.IsGrb();
				geom.xmin = value;
				this.ToGri();
			}
		}
		public double Ymin
		{
			get
			{
				double r = geom.ymin;
				return r;
			}
			set
			{
					this.IsGrb();
					geom.ymin = value;
					this.ToGri();
			}
		}
		public virtual int NumX
		{
			get
			{
				int r = geom.numX;
				return r;
			}
			set
			{
					this.IsGrb();
					geom.numX = value;
					this.ToGri();
			}
		}
		public virtual int NumY	
		{
			get
			{
				int r = geom.numY;
				return r;
			}
			set
			{
					this.IsGrb();
					geom.numY = value;
					this.ToGri();
			}
		}
		public virtual double Resolution
		{
			get
			{
				double r = geom.resolution;
				return r;
			}
			set
			{
					this.IsGrb();
					geom.resolution = value;
					this.ToGri();
			}
		}
		public string Name
		{
			get
			{
				string r = name;
				return r;
			}
		}
		public string GrbName
		{
			get
			{
				string r = grbName;
				return r;
			}
		}
		public string GriName
		{
			get
			{
				string r = griName;
				return r;
			}
		}
		public void ToPbd(string fileName)
		{
			// Passes a new ProgressBar and Label that are never placed on a form, so the progress
			// it reports is not shown.
			this.ToPbd(fileName,new Misc.Progres(
				new  System.Windows.Forms.ProgressBar(), 
				new System.Windows.Forms.Label()) 
				);
		}
		private class GridGeometrie
		{
			public double xmin;
			public double ymin;
			public int numX;
			public int numY;
			public double resolution;
		}
		// Roh gridu je v EPSG:5514 (východ = -Y, sever = -X), grid v kladném S-JTSK: x je X (NumX
		// řádků k severu), y je Y (NumY sloupců k východu), proto záměna os, vzdálený okraj a znaménko.
		private void GeomXminYminFromXYllCorner( double xllcorner, double yllcorner)
		{
			double xmin, xmax, ymin, ymax;
			// NumX, NumY and Resolution must be set before this runs. For example, corner (100,
			// 200) with resolution 10, NumX 3 and NumY 4 gives geom.xmin -225 and geom.ymin -135.
			xmin = xllcorner + this.Resolution / 2;
			ymin = yllcorner + this.Resolution / 2;
			ymax = xmin + (this.NumY - 1) * this.Resolution;
			xmax = ymin + (this.NumX - 1) * this.Resolution;
			geom.xmin = -xmax;
			geom.ymin = -ymax;
		}
		public enum Output {dy = 1, dx = 0,   slope = 15, Dxa = 13, DifStep = 12, Km = 11, h22 = 10, h12 = 9, h11 = 8, g22 = 7, g12 = 6, g11 = 5, dxy = 4, dyy = 3, dxx = 2, test = 14 };
		public enum DataHandling { mbfil=0, pamet=1};
        #region IDisposable Members

        protected virtual void Dispose(bool disposing)
        {
            // _Destroy runs only when Dispose is called, not from finalization.
            if (disposing)
            {
                _Destroy();
            }
        }

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion
    }
}
