/*
 * Reads the language setting as a number from the native GetTelletiaCountryI and casts it to
 * Country.
 */
using Microsoft.Win32;

namespace CyraDex.Lib
{
    public class Language
    {
        public enum Country
        {
            Country_CZ=0,
            Country_E=1,
            Country_D=2,
            Country_F=3,
            Country_SL=4,
            CZECH=Country_CZ,
            ENGLISH=Country_E,
            GERMAN=Country_D
        }
        public static Country GetTelletiaCountry()
        {
            // A number outside 0 to 4 casts without error to an unnamed Country value.
            return (Country)Module1.GetTelletiaCountryI();
        }
    }
}
