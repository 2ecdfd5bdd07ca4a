namespace BriteLor
{
    /// <summary>
    /// Mřížka hodnot NumX × NumY s krokem Resolution (SBMatice, QuabeNex.Grid2).
    /// </summary>
    public interface IMatice
    {
        int NumX { get; }
        int NumY { get; }
        double Resolution { get; }
        double get(int ix, int iy);
    }
}
