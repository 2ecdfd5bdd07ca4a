/*
 * Holds a rectangle's x and y bounds as four public doubles; the constructors and CopyFrom copy
 * all four fields, and nothing checks that a minimum is at most its maximum.
 */
using System;

namespace QuabeNex
{
    public class Extremy
    {
        public double xmin;
        public double xmax;
        public double ymin;
        public double ymax;

        /// <summary>
        /// Overwrites this instance in place, so every holder of this reference sees the new
        /// bounds.
        /// </summary>
        public void CopyFrom(Extremy ext)
        {
            this.xmax = ext.xmax;
            this.xmin = ext.xmin;
            this.ymax = ext.ymax;
            this.ymin = ext.ymin;
        }

        public Extremy(Extremy ext)
        {
            this.xmax = ext.xmax;
            this.xmin = ext.xmin;
            this.ymax = ext.ymax;
            this.ymin = ext.ymin;
        }

        public Extremy(Double xmin, Double xmax, Double ymin, Double ymax)
        {
            this.xmax = xmax;
            this.xmin = xmin;
            this.ymax = ymax;
            this.ymin = ymin;
        }

        /// <summary>
        /// Leaves all four bounds at 0.0.
        /// </summary>
        public Extremy()
        { }
    }
}
