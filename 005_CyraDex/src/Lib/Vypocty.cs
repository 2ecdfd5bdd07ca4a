/*
 * Provides the angle at a vertex in 3D and normally distributed random numbers drawn from one
 * shared Random instance.
 */
using System;

namespace CyraDex.Lib
{
    public class Vypocty
    {
        private static Random rand = new Random();
        public static double Angle3d(double x1, double y1, double z1, double x2, double y2, double z2, double x3, double y3, double z3)
        {
            double a1, a2, a3, o1, o2, o3, c;
            a1 = x1 - x2;
            a2 = y1 - y2;
            a3 = z1 - z2;
            o1 = x3 - x2;
            o2 = y3 - y2;
            o3 = z3 - z2;
            double vc;
            double dc = Math.Sqrt(a2 * a2 + a1 * a1 + a3 * a3);
            vc = o2 * a2 + o1 * a1 + o3 * a3;
            // c is the cosine of the angle at point 2: (1,0,0), the origin and (0,1,0) give 0 and
            // so π/2 radians. A point equal to point 2 makes c, and with it the result, NaN.
            c = vc / dc / (Math.Sqrt(o2 * o2 + o1 * o1 + o3 * o3));
            // zaokrouhlení u téměř kolineárních bodů může dát kosinus těsně za ±1
            return Math.Acos(Math.Max(-1.0, Math.Min(1.0, c)));

        }
        public static double GaussRand()
        {
            double u1 = rand.NextDouble();
            double u2 = rand.NextDouble();
            // Box-Muller transform giving a standard normal value with mean 0 and variance 1; a u1
            // of 0 gives an infinite or NaN result.
            return (Math.Sqrt(-2 * Math.Log(u1)) * Math.Sin(u2 * 2 * Math.PI));
        }
    }
}
