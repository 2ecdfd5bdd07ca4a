using System;
using System.Runtime.InteropServices;

namespace QuabeNex
{

    /// <summary>
    /// Struktura pro bod
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    struct tdmtbo
    {
        /// <summary>
        /// Priorita.
        /// </summary>
        public byte priorita;

        /// <summary>
        /// Typ bodu.
        /// </summary>
        public sbyte typ;
        /// <summary>
        /// Souradnice x.
        /// </summary>
        public double x;
        /// <summary>
        /// Souradnice y.
        /// </summary>
        public double y;
        /// <summary>
        /// Souradnice z.
        /// </summary>
        public double z;
        /// <summary>
        /// Ukazatel do tabulky struktur popisu analytickych ploch.
        /// </summary>
        public int ukaz;
    }
    //velikost je 30 bytu

    /// <summary>
    /// Jednotkove. funkce trid tdmtd (zakladni kolekce bodu,
    /// hran a trojuhelniku) - prace s daty o bodech
    /// </summary>
    public class Bod : System.IDisposable
    {
        #region Variables
        /// <summary>
        /// Ukazatel na strukturu
        /// </summary>
        private unsafe tdmtbo* p=null;
        /// <summary>
        /// Collection handle passed to every native get, put and count call; Dispose does not
        /// release it.
        /// </summary>
        private int _tdmtd;
        #endregion

        #region Constructors

        /// <summary>
        /// Konstruktor pro zpristupneni nativni strukturLockMu
        /// </summary>
        /// <param name="__tdmtd">Kolekce nativni tridy</param>
        public unsafe Bod(int __tdmtd)
        {
            // 30 is the packed size of tdmtbo: two single bytes, three 8-byte doubles and one
            // 4-byte int (1 + 1 + 24 + 4). This object owns the buffer and frees it in Dispose.
            p = (tdmtbo*)Module1.malloc(30);
            _tdmtd = __tdmtd;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Metoda pro zruseni nativnich struktur (teda pouziti)
        /// </summary>
        private unsafe void anp()
        {
            // Called only from Dispose(true); there is no finalizer, so an undisposed Bod keeps
            // its buffer. The pointer is cleared, so a second Dispose frees nothing.
            Module1.free(p);
            p = null;
        }

        /// <summary>
        /// Nacte z tdmtd uzel s cislem 'cv' a ulozi na misto p.
        /// </summary>
        public unsafe void get(int cv)
        {
            // Copies record cv of the collection into the local buffer; the properties read and
            // write only this buffer.
            Module1.getbo(_tdmtd, p, cv);
        }

        /// <summary>
        /// Ulozi obsah struktury p na misto 'cv' v tdmtd.
        /// </summary>
        public unsafe void put(int cv)
        {
            // Changes made through the properties reach the collection only when put is called.
            Module1.putbo(_tdmtd, p, cv);
        }

        /// <summary>
        /// Zjisti pocet posledniho uzlu v tdmtd, ktery lze pouzivat jako bod
        /// </summary>
        /// <returns>Pocet bodu</returns>
        public int count()
        {
            return Module1.maxbo(_tdmtd);
        }
        #endregion

        #region Properties

        /// <summary>
        /// X souradnice
        /// </summary>
        public unsafe Double x
        {
            get
            {
                // x starts at offset 2, right after priorita and typ, because Pack=1 leaves no
                // padding; the double is read unaligned.
                return *(Double*)((byte*)p + 2);
            }
            set
            {
                *(Double*)((byte*)p + 2) = value;
            }
        }

        /// <summary>
        /// Y souradnice
        /// </summary>
        public unsafe Double y
        {
            get
            {
                // y follows x: 2 + 8 = 10.
                return *(Double*)((byte*)p + 10);
            }
            set
            {
                *(Double*)((byte*)p + 10) = value;
            }
        }

        /// <summary>
        /// Z souradnice
        /// </summary>
        public unsafe Double z
        {
            get
            {
                // z follows y: 10 + 8 = 18.
                return *(Double*)((byte*)p + 18);
            }
            set
            {
                *(Double*)((byte*)p + 18) = value;
            }
        }

        /// <summary>
        /// Priorita
        /// Pomocny priznak pri vyhledavani.
        /// </summary>
        public unsafe Byte priorita
        {
            get
            {
                return *(Byte*)p;
            }
            set
            {
                *(Byte*)p = value;
            }
        }

        /// <summary>
        /// Typ bodu
        /// </summary>
        public unsafe TypBodu typ
        {
            get
            {
                return (TypBodu)(*(Byte*)((byte*)p + 1));
            }
            set
            {
                *(sbyte*)((byte*)p + 1) = (SByte)value;
            }
        }

        /// <summary>
        /// Ukazatel do tabulky struktur popisu analytickych ploch.
        /// </summary>
        public unsafe Int32 ukaz
        {
            get
            {
                // ukaz follows z: 18 + 8 = 26, and its four bytes end the 30-byte record.
                return *(Int32*)((byte*)p + 26);
            }
            set
            {
                *(Int32*)((byte*)p + 26) = (Int32)value;
            }
        }
        #endregion

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
                anp();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Deklarace nativni promenne (primo se vraci do PT1)
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    unsafe struct tdmthr
    {
        public byte priorita;
        public sbyte typ;
        public int ip1;
        public int ip2;
        public int it1;
        public int it2;
    }
    //velikost je 18 bytu

    /// <summary>
    /// Jednotkove. funkce trid tdmtd (zakladni kolekce bodu,
    /// hran a trojuhelniku) - prace s daty o  hranach
    /// </summary>
    public class Hrana : System.IDisposable
    {

        #region Variables
        /// <summary>
        /// Ukazatel na strukturu
        /// </summary>
        private unsafe tdmthr* p=null;
        private int _tdmtd;
        #endregion

        #region Constructors

        /// <summary>
        /// Konstruktor pro zpristupneni nativni strukturLockMu
        /// </summary>
        /// <param name="__tdmtd">Kolekce nativni tridy</param>
        public unsafe Hrana(int __tdmtd)
        {
            // 18 is the packed size of tdmthr: two single bytes plus four 4-byte ints (2 + 16).
            p = (tdmthr*)Module1.malloc(18);
            _tdmtd = __tdmtd;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Metoda pro zruseni nativnich struktur (teda pouziti)
        /// </summary>
        private unsafe void anq()
        {
            Module1.free(p);
            p = null;
        }

        /// <summary>
        /// Nacte z tdmtd uzel s cislem 'cv' a ulozi na misto p.
        /// </summary>
        public unsafe void get(int cv)
        {
            // Loads edge cv into the local buffer; property changes reach the collection only
            // through put.
            Module1.gethr(_tdmtd, p, cv);
        }

        /// <summary>
        /// Ulozi obsah struktury p na misto 'cv' v tdmtd.
        /// </summary>
        public unsafe void put(int cv)
        {
            Module1.puthr(_tdmtd, p, cv);
        }

        /// <summary>
        /// Zjisti pocet posledniho uzlu v tdmtd, ktery lze pouzivat jako hranu.
        /// </summary>
        /// <returns>Pocet hran</returns>
        public int count()
        {
            return Module1.maxhr(_tdmtd);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Priorita
        /// Pomocny priznak pri vyhledavani.
        /// </summary>
        public unsafe Byte priorita
        {
            get
            {
                return *(Byte*)p;
            }
            set
            {
                *(Byte*)p = value;
            }
        }

        /// <summary>
        /// Typ hrany
        /// </summary>
        public unsafe TypHrany typ
        {
            get
            {
                return (TypHrany)(*(Byte*)((byte*)p + 1)); ;
            }
            set
            {
                *(sbyte*)((byte*)p + 1) = (sbyte)value;
            }
        }

        /// <summary>
        /// Cislo uzlu ktery je v tdmtd bod na začátku hrany
        /// </summary>
        public unsafe Int32 ip1
        {
            get
            {
                // The ints step by four from offset 2: ip1 at 2, ip2 at 6, it1 at 10, it2 at 14,
                // ending at byte 18.
                return *(Int32*)((byte*)p + 2);
            }
            set
            {
                *(Int32*)((byte*)p + 2) = (Int32)value;
            }
        }

        /// <summary>
        /// Cislo uzlu ktery je v tdmtd bod na konci hrany
        /// </summary>
        public unsafe Int32 ip2
        {
            get
            {
                return *(Int32*)((byte*)p + 6);
            }
            set
            {
                *(Int32*)((byte*)p + 6) = (Int32)value;
            }
        }

        /// <summary>
        /// Cislo uzlu ktery je v tdmtd  trojuhelnik s jednou stranou hrany
        /// </summary>
        public unsafe Int32 it1
        {
            get
            {
                return *(Int32*)((byte*)p + 10);
            }
            set
            {
                *(Int32*)((byte*)p + 10) = (Int32)value;
            }
        }

        /// <summary>
        /// Cislo uzlu ktery je v tdmtd  trojuhelnik s druhou stranou hrany
        /// </summary>
        public unsafe Int32 it2
        {
            get
            {
                return *(Int32*)((byte*)p + 14);
            }
            set
            {
                *(Int32*)((byte*)p + 14) = (Int32)value;
            }
        }
        #endregion

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
                anq();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Deklarace nativni promenne (primo se vraci do PT1)
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    unsafe struct tdmttr
    {
        public byte priorita;
        public sbyte typ;
        public int ih0;
        public int ih1;
        public int ih2;
    }
    //velikost je 14 bytu

    /// <summary>
    /// Jednotkove. funkce trid tdmtd (zakladni kolekce bodu,
    /// hran a trojuhelniku) - prace s daty o trojuhelnicich
    /// </summary>
    public class Trojuhelnik : System.IDisposable
    {
        #region Variables
        /// <summary>
        /// Ukazatel na strukturu
        /// </summary>
        private unsafe tdmttr* p=null;
        private int _tdmtd;
        #endregion

        #region Constructors

        /// <summary>
        /// Konstruktor pro zpristupneni nativni strukturLockMu
        /// </summary>
        /// <param name="__tdmtd">Kolekce nativni tridy</param>
        public unsafe Trojuhelnik(int __tdmtd)
        {
            // 14 is the packed size of tdmttr: two single bytes plus three 4-byte ints (2 + 12).
            p = (tdmttr*)Module1.malloc(14);
            _tdmtd = __tdmtd;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Metoda pro zruseni nativnich struktur (teda pouziti)
        /// </summary>
        private unsafe void anr()
        {
            Module1.free(p);
            p = null;
        }

        /// <summary>
        /// Nacte z tdmtd uzel s cislem 'cv' a ulozi na misto p.
        /// </summary>
        public unsafe void get(int cv)
        {
            // Loads triangle cv into the local buffer; property changes reach the collection only
            // through put.
            Module1.gettr(_tdmtd, p, cv);
        }

        /// <summary>
        /// Ulozi obsah struktury p na misto 'cv' v tdmtd.
        /// </summary>
        public unsafe void put(int cv)
        {
            Module1.puttr(_tdmtd, p, cv);
        }

        /// <summary>
        /// Zjisti pocet posledniho uzlu v tdmtd, ktery lze pouzivat jako trojuhelnik.
        /// </summary>
        /// <returns>Pocet trojuhelniku</returns>
        public int count()
        {
            return Module1.maxtr(_tdmtd);
        }
        #endregion

        #region Properties

        public unsafe Int32 ih0
        {
            get
            {
                // ih0, ih1 and ih2 sit at offsets 2, 6 and 10, after the priorita and typ bytes.
                return *(Int32*)((byte*)p + 2);
            }
            set
            {
                *(Int32*)((byte*)p + 2) = (Int32)value;
            }
        }

        public unsafe Int32 ih1
        {
            get
            {
                return *(Int32*)((byte*)p + 6);
            }
            set
            {
                *(Int32*)((byte*)p + 6) = (Int32)value;
            }
        }

        public unsafe Int32 ih2
        {
            get
            {
                return *(Int32*)((byte*)p + 10);
            }
            set
            {
                *(Int32*)((byte*)p + 10) = (Int32)value;
            }
        }

        /// <summary>
        /// Priorita
        /// Pomocny priznak pri vyhledavani.
        /// </summary>
        public unsafe Byte priorita
        {
            get
            {
                return *(Byte*)p;
            }
            set
            {
                *(Byte*)p = value;
            }
        }

        /// <summary>
        /// Typ trojuhelniku.
        /// </summary>
        public unsafe TypTroj typ
        {
            get
            {
                return (TypTroj)(*(Byte*)((byte*)p + 1)); ;
            }
            set
            {
                *(sbyte*)((byte*)p + 1) = (sbyte)value;
            }
        }
        #endregion

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
                anr();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
