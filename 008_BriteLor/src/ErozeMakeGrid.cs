/*
 * Builds a raster elevation grid from the model at modelPath and exports it and grids derived from
 * it as ASCII grid files. The elevation grid, named modelPath plus _Grid, is filled from the
 * model, written out and closed. Unless jenAcc is set, Grid2.Blur then writes each derived grid
 * from that file, which is reopened and exported. Last, an _Acc grid is built from the elevation
 * file and exported. Every output name is modelPath plus a fixed suffix, and the .asc exports add
 * ".asc" to that name.
 */
using CyraDex.Lib;
using CyraDex.DMT;
// Mimo sestavení: Grid2 (rastr eroze) je nativní a v 007 chybí jeho druhá polovina (README).
namespace BriteLor
{
    public partial class Eroze
    {
        public static void MakeGrid(string modelPath, double resolution, double xmin, double ymin, int numx, int numy, bool jenAcc)
        {
            string dmtFile = modelPath + "_Grid";
            Grid2 dmt = new Grid2(dmtFile, xmin, ymin, numx, numy, resolution);
            dmt.GrbFromModel(modelPath);
            dmt.ToAsciiGrid(dmtFile + ".asc");
            // Closed before the derived grids are computed; the code below reads the elevation
            // data through dmtFile, not through this object.
            dmt.IsOpen = false;

            if (!jenAcc)
            {
                string slopeFile = modelPath + "_Slope";
                // Each derived grid follows the same steps: Blur writes a new grid file from
                // dmtFile with the chosen output type and the argument 1, a Grid2 opens that file
                // and ToAsciiGrid exports it. Only the slope export leaves out the second argument
                // that the others pass as 5.
                Grid2.Blur(dmtFile, slopeFile, Grid2.Output.Slope, 1);
                Grid2 slopeG = new Grid2(slopeFile);
                slopeG.IsOpen = true;
                slopeG.ToAsciiGrid(slopeFile + ".asc");
                string SCFile = modelPath + "_SinCos";
                Grid2.Blur(dmtFile, SCFile, Grid2.Output.CosAzimuth, 1);
                // The _SinCos grid is opened but not exported to ASCII; it is only closed below
                // with the rest.
                Grid2 SCaz = new Grid2(SCFile);
                SCaz.IsOpen = true;
                string McurvFile = modelPath + "_MeanCurv";
                Grid2.Blur(dmtFile, McurvFile, Grid2.Output.MeanCurvature, 1);
                Grid2 MCurv = new Grid2(McurvFile);
                MCurv.IsOpen = true;
                MCurv.ToAsciiGrid(McurvFile + ".asc", 5);
                string KpFile = modelPath + "_Kp";
                Grid2.Blur(dmtFile, KpFile, Grid2.Output.ProfileCurvature, 1);
                Grid2 Kprj = new Grid2(KpFile);
                Kprj.IsOpen = true;
                Kprj.ToAsciiGrid(KpFile + ".asc", 5);
                string TCFile = modelPath + "_Kt";
                Grid2.Blur(dmtFile, TCFile, Grid2.Output.PlanCurvature, 1);
                Grid2 TCurv = new Grid2(TCFile);
                TCurv.IsOpen = true;
                TCurv.ToAsciiGrid(TCFile + ".asc", 5);
                string dxFile = modelPath + "_dx";
                Grid2.Blur(dmtFile, dxFile, Grid2.Output.FromReliefToDX, 1);
                Grid2 DX = new Grid2(dxFile);
                DX.IsOpen = true;
                DX.ToAsciiGrid(dxFile + ".asc", 5);
                string dyFile = modelPath + "_dy";
                Grid2.Blur(dmtFile, dyFile, Grid2.Output.FromReliefToDY, 1);
                Grid2 DY = new Grid2(dyFile);
                DY.IsOpen = true;
                DY.ToAsciiGrid(dyFile + ".asc", 5);
                string gradFile = modelPath + "_vtroo";
                Grid2.Blur(dmtFile, gradFile, Grid2.Output.Vtroo, 1);
                Grid2 grad = new Grid2(gradFile);
                grad.IsOpen = true;
                grad.ToAsciiGrid(gradFile + ".asc", 5);
                // The derived grids stay open until every export has finished, and are closed
                // together here.
                slopeG.IsOpen = false;
                MCurv.IsOpen = false;
                Kprj.IsOpen = false;
                TCurv.IsOpen = false;
                DX.IsOpen = false;
                DY.IsOpen = false;
                SCaz.IsOpen = false;
                grad.IsOpen = false;
            }
            // acc
            string accFile = modelPath + "_Acc";
            // The accumulation grid is built from dmtFile in both modes, so jenAcc skips only the
            // derived grids, not the elevation or accumulation exports.
            Grid2 accG = new Grid2(accFile, dmtFile);
            accG.ToAsciiGrid(accFile + ".asc", 5);

            dmt.IsOpen = false;
            accG.IsOpen = false;
        }
    }
}
