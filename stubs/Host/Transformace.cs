// Náhrada CAD hostitele, úloha Transformace bodu (010): otevře Form1 s modelem a seznamem
// identických bodů z příkazové řádky: Host Transformace <model.bod> [x y x' y' ...]
extern alias transformace;
using System.Globalization;
using System.Windows.Forms;
using T = transformace::Module1;

static unsafe partial class Program
{
    static partial void JineUlohy(string job, string[] p, ref object r, ref bool found)
    {
        if (job != "Transformace")
            return;
        found = true;
        // Bez párů na příkazové řádce předá hostitel prázdný seznam.
        int n = (p.Length - 1) / 4;
        var list = (transformace::PointList*)T.@new((uint)sizeof(transformace::PointList));
        list->begin = (transformace::PointArray*)T.@new((uint)(n * sizeof(transformace::PointArray)));
        list->end = list->begin + n;
        for (int i = 0; i < n; i++)
        {
            list->begin[i] = default;
            T.bwr((transformace::std.DoubleVector*)(list->begin + i), 4, 0);
            for (int j = 0; j < 4 && 1 + i * 4 + j < p.Length; j++)
                list->begin[i].begin[j] = double.Parse(p[1 + i * 4 + j], CultureInfo.InvariantCulture);
        }
        Application.Run(new transformace::Transformace_bodu.Form1(p[0], list));
    }
}
