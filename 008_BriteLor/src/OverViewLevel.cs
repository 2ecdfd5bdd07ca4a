/*
 * Holds a pair of integer sizes, set only in the constructor. Dividing by k truncates both, e.g.
 * 1000x600 / 2 gives 500x300. The < and > operators hold when either size passes the limit, so
 * 500x300 < 400 is true.
 */
namespace BriteLor
{
    public class OverViewLevel
    {
        private int xSize;
        private int ySize;

        public OverViewLevel(int x,int y)
        {
            this.xSize = x;
            this.ySize = y;
        }


        public int X()
        {
            return xSize;
        }

        public int Y()
        {
            return ySize;
        }

        public  static OverViewLevel operator /(OverViewLevel ovr, int k)
        {
            return new OverViewLevel(ovr.X() / k, ovr.Y() / k);
        }

        public static bool operator <(OverViewLevel ovr,int l)
        {
            return (ovr.X() < l) | (ovr.Y() < l);
        }

        public static bool operator >(OverViewLevel ovr, int l)
        {
            return (ovr.X() > l) | (ovr.Y() > l);
        }
    }
}
