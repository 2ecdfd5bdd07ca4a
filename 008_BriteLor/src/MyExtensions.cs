using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using CyraDex.Lib;
using System.Globalization;

namespace BriteLor
{
    public static class MyExtensions
    {
        /// <summary>
        /// Is enumerable empty
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> enumerable)
        {
            if (enumerable == null)
            {
                return true;
            }

            // A collection's Count avoids enumerating. Otherwise Any() reads at most one element,
            // which a one-shot sequence then loses.
            var collection = enumerable as ICollection<T>;
            if (collection != null)
            {
                return (collection.Count < 1);
            }

            return (enumerable.Any() == false);
        }

        /// <summary>
        /// konvertuje do en-US
        /// </summary>
        /// <param name="cislo"></param>
        /// <returns></returns>
        public static string ToStringEn (this double cislo)
        {
            // A fixed culture keeps '.' as the decimal separator regardless of the thread culture:
            // 1234.5 gives "1234.5", where cs-CZ would give "1234,5".
            CultureInfo en_US = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
            return cislo.ToString(en_US);
        }
        /// <summary>
        /// konvertuje do en-US
        /// </summary>
        /// <param name="cislo"></param>
        /// <returns></returns>
        public static string ToStringEn(this decimal cislo)
        {
            CultureInfo en_US = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
            return cislo.ToString(en_US);
        }
        /// <summary>
        /// vraci cislo v absolutni hodnote na limit
        /// </summary>
        /// <param name="cislo"></param>
        /// <param name="limit"></param>
        /// <returns></returns>
        public static double ToLimit(this double cislo, double limit)
        {
            // With limit 2, 1.5 stays, 5 gives 2 and -5 gives -2. A magnitude equal to the limit
            // takes the clamping branch. NaN yields -limit. The result depends on the sign of
            // limit, because cislo is compared with limit itself.
            if (Math.Abs(cislo) < Math.Abs(limit))
                return cislo;

            if (cislo >= limit)
                return limit;

            return -limit;
        }

        /// <summary>
        /// vraci invariant parse => des. cislo
        /// </summary>
        /// <param name="cislo"></param>
        /// <returns></returns>
        public static double ToDouble ( this string cislo)
        {   
           return Tool.InvariantParse(cislo);           
        }
        /// <summary>
        /// vraci invariant parse => des. cislo
        /// </summary>
        /// <param name="cislo"></param>
        ///  <param name="d"></param>
        /// <returns></returns>
        public static bool ToDouble(this string cislo , out double d)
        {
            return Tool.InvariantParse(cislo,out d);
        }

        /// <summary>
        /// vraci na cele cislo i def radkove
        /// </summary>
        /// <param name="cislo"></param>
        /// <returns></returns>
        public static int ToInt(this string cislo)
        {
            double d = Tool.InvariantParse(cislo);
            // The cast truncates toward zero: "3.9" gives 3 and "-3.9" gives -3. Values outside
            // the int range give an unspecified result.
            return (int)d;
        }
        /// <summary>
        /// vraci prevedena vstupni cisla na cela cisla
        /// </summary>
        /// <param name="cisla"></param>
        /// <returns></returns>
        public static int[] ToInt(this string[] cisla)
        {
            List<int> lst = new List<int>();
            foreach (string cislo in cisla)
            {
                double d = Tool.InvariantParse(cislo);
                lst.Add((int)d);
            }
            return lst.ToArray();
        }



        /// <summary>
        /// vraci slovnik se stringem jako double
        /// </summary>
        /// <param name="dict"></param>
        /// <returns></returns>
        public static Dictionary<string,double> ToStringDouble(this Dictionary<string,string> dict )
        {
            Dictionary<string, double> dd = new Dictionary<string, double>();
            foreach (KeyValuePair<string,string> entry in dict)
            {               
                // A null value throws here, because ToString is called on it.
                dd.Add(entry.Key, (entry.Value.ToString()).ToDouble());
            }
            return dd;
        }

        /// <summary>
        /// vraci list se stringem jako double
        /// </summary>
        /// <param name="cisla"></param>
        /// <returns></returns>
        public static List<double> ToDouble(this List<string> cisla)
        {
            List<double> ld = new List<double>();
            foreach (string cislo in cisla)
            {                
                ld.Add(Tool.InvariantParse(cislo));
            }
            return ld;
        }

        /// <summary>
        /// pro split nenecham null ale vymazavam 
        /// pozn. prevadi se do pole stringu :-) 
        /// </summary>
        public static string[] SplitEmpty(this string line)
        {
            // Space, comma, tab and pipe all separate, and empty or whitespace pieces are dropped:
            // "1, 2||3" gives ["1","2","3"]. A decimal comma therefore splits "1,5" into two
            // tokens.
            string[] onezero = line.Split(new char[] { ' ', ',', '\t', '|' });
            List<string> lineOut = new List<string>();
            for (int i=0; i < onezero.Length; i++)
            {
                if (!string.IsNullOrWhiteSpace(onezero[i]))
                {
                    lineOut.Add(onezero[i]);
                }

            }
            return lineOut.ToArray();
        }

        /// <summary>
        /// konvertuje realnou matici do komplexni matice
        /// </summary>
        /// <param name="realMatrix"></param>
        /// <returns></returns>
        public static Complex[,] ToComplex(this double[,] realMatrix)
        {
            int i, j;
            int Nx = realMatrix.GetLength(0);
            int Ny = realMatrix.GetLength(1);
            Complex[,] complMatrix = new Complex[Nx, Ny];
            for (i = 0; i < Nx; i++)
                for (j = 0; j < Ny; j++)
                {
                    // The imaginary part is zero. ToReal below drops imaginary parts, and it is
                    // called as MyExtensions.ToReal, not as an extension.
                    Complex a1=new Complex(realMatrix[i, j], 0);
                    complMatrix[i, j] = a1;
                }
            return complMatrix;
        }

        /// <summary>
        /// konvertuje Matrixcomplexe: na real
        /// </summary>
        /// <param name="complMatrix"></param>
        /// <returns></returns>
        public static double[,] ToReal(Complex[,] complMatrix)
        {
            int i, j;
            int Nx = complMatrix.GetLength(0);
            int Ny = complMatrix.GetLength(1);
            double[,] realMatrix = new double[Nx, Ny];
            for (i = 0; i < Nx; i++)
                for (j = 0; j < Ny; j++)
                {
                    realMatrix[i, j] = complMatrix[i, j].Real;
                }
            return realMatrix;
        }

        /// <summary>
        /// extension for converting List row to Gridview
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static ArrayList ToArrayList<T>(this List<T> list)
        {
            // The elements are copied when this is created, so later changes to the list are not
            // reflected.
            ArrayList arrayList = new ArrayList(list);
            return arrayList;
        }

        /// <summary>
        /// test na vstupni text 
        /// </summary>
        /// <param name="source"></param>
        /// <param name="toCheck"></param>
        /// <param name="comp">StringComparison.OrdinalIgnoreCase</param>
        /// <returns></returns>
        public static bool Contains(this string source, string toCheck, StringComparison comp)
        {
            // An empty toCheck is found at index 0, so the result is true.
            return source.IndexOf(toCheck, comp) >= 0;
        }
    }
}
