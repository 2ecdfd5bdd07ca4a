/*
 * Supplies the fixed question-type names as static methods, each returning one constant string.
 */
namespace BriteLor
{
   public class QuestionTypes
    {
       public static string ATR_TABLE()
       {
           return "ATRTABLE";
       }
       public static string KRIZENI_REZY()
       {
           return "KRIZENI_REZY";
       }
    }
}
