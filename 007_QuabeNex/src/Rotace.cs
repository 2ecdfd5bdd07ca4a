using System;
using System.Runtime.InteropServices;
using System.Collections;

namespace QuabeNex
{
    /// <summary>
    /// Spojak pro rotaci
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    struct tdmtrot
    {
        /// <summary>
        /// aktualni hrana lezi v tomto uzlu
        /// </summary>
        public int cishr;
        /// <summary>
        /// vnitrni cislo prave hrany
        /// </summary>
        public int cistr;
        /// <summary>
        /// pocet zvolenych otoceni (s prodluz)
        /// </summary>
        public int dalsitr;
        /// <summary>
        /// nemelo by se otacet po hranicnim spojaku
        /// </summary>
        public byte hranice;
        /// <summary>
        /// smer pohybu po spojaku
        /// </summary>
        public int kam;
    }


    /// <summary>
    /// Zaobaluje strukturu a funkce spojaku
    /// </summary>
    public class Rotace : System.IDisposable
    {
        /// <summary>
        /// ukazatel na strukturnu spojaku
        /// </summary>
        unsafe tdmtrot* rot = null;

        /// <summary>
        /// Metoda pro zruseni nativniho kodu
        /// </summary>
        private unsafe void ann()
        {
            // Called only from Dispose(true), and the class has no finalizer, so the native record
            // is released only by an explicit Dispose.
            Module1.delete(rot);
        }

        /// <summary>
        /// Otoceni a posun na dalsi hranu spojaku
        /// </summary>
        public unsafe void dmtrot()
        {
            // Moves the native record to the next edge; the accessors read the record directly, so
            // they see the position this call leaves.
            Module1.dmtrot(rot);
        }

        /// <summary>
        /// Otoceni a posun "dopreduprodukoule" spojaku
        /// </summary>
        public unsafe void dmthop()
        {
            Module1.dmthop(rot);
        }

        /// <summary>
        /// Vrati cislo hrany, ktera je spolecna pro sousedni spojakove trojuhelniky
        /// </summary>
        /// <returns>- cislo aktualni (sdilene) hrany - v tomto poradi je vnitrne ulozena </returns>
        public unsafe int cishr
        {
            get
            {
                // Each accessor reads raw bytes at a fixed offset of the native record, so these
                // offsets must match the layout the native side writes.
                return *(Int32*)((byte*)rot + 4);
            }
        }

        /// <summary>
        /// Vrati cislo aktualniho trojuhelnika
        /// </summary>
        /// <returns>cislo aktualni trojuhelniku</returns>
        public unsafe int cistr
        {
            get
            {
                return *(Int32*)((byte*)rot + 8);
            }
        }

        /// <summary>
        /// Vrati pocet otoceni zbyvajicich do konce spojaku (s prodluzenim 360deg)
        /// </summary>
        /// <returns>- pocet otoceni do konce spojaku</returns>
        public unsafe int dalsitr
        {
            get
            {
                return *(Int32*)((byte*)rot + 12);
            }
        }

        /// <summary>
        /// Vrati informace o tom, jsme-li na hranici spojaku
        /// </summary>
        /// <returns>TRUE - jsme-li na hranici, FALSE - pokud ne (tzn. hledani konci, kdyz prekrocime hranici</returns>
        public unsafe byte hranice
        {
            get
            {
                return *(byte*)((byte*)rot + 16);
            }
        }

        /// <summary>
        /// Vraci smer otaceni ve spojaku
        /// </summary>
        public unsafe RotaceSmer kam
        {
            get
            {
                // One signed byte at offset 17 is widened to the enum, so only values -128 to 127
                // can appear.
                return (RotaceSmer)(*(SByte*)((byte*)rot + 17));
            }
        }

        /// <summary>
        /// Metoda pro vraceni vsech sousednich hran bodu
        /// </summary>
        /// <param name="iBod">Cislo bodu</param>
        /// <returns>Vraci pole cisel sousednich hran</returns>
        public int[] SousedniHrany(int iBod)
        {
            ArrayList aList = null;
            int[] retval = null;

            aList = new ArrayList();

            int tmp = cishr; // Ulozim si poc cislo hrany (ale abych presne vedel, co mam ukladat, tak ukladam primo z Propertiesu - i ostatni tady

            // Projdu si tento cyklus, dokud mi cislo aktualni hrany neprijde stejne jako to, co mi tady ulozil na zacatku
            do
            {
                // The body runs before the test, so the starting edge is always the first entry;
                // the walk stops only when cishr equals the starting value again.
                aList.Add(cishr);
                dmtrot(); // Tady si delam pohyb v tom spojaku
            }
            while (cishr != tmp);

            // The walk stops back on the starting edge, so calling this again yields the same ring
            // in the same order.
            retval = new int[aList.Count];

            // CopyTo unboxes each stored int into the array, keeping the order of the walk.
            aList.CopyTo(retval);

            return retval;
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
                ann();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
