using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace QuabeNex
{
    /// <summary>
    /// Tato trida slouzi k zakaldeni a pristupu na MB soubor
    /// </summary>
    public class MB : IDisposable
    {
        #region Variables

        /// <summary>
        /// Handle returned by mbopenE; every read, write and position call passes it.
        /// </summary>
        private int soubor;
        private string fileName;
        /// <summary>
        /// Marshalled size of typ in bytes; both record buffers are allocated with exactly this
        /// size.
        /// </summary>
        private int recsize;
        private IntPtr pntRead;
        private IntPtr pntWrit;
        private Type typ;
        #endregion

        #region Methods

        /// <summary>
        ///  Funkce pro zruseni nativniho kodu
        /// </summary>
        public void mbend()
        {
                // Dispose does not call this, so closing the native file is the caller's job.
                Module1.mbend(soubor);
        }


        private void ano()
        {
            // Frees both record buffers, after which mbread and mbwrit must not be called. The
            // cleared pointers make a second Dispose free nothing.
            Marshal.FreeHGlobal(pntRead);
            Marshal.FreeHGlobal(pntWrit);
            pntRead = IntPtr.Zero;
            pntWrit = IntPtr.Zero;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Konstruktor pro zpristupneni nativni strukturLockMu
        /// </summary>
        /// <param name="_nazev">Jmeno prislusneho souboru</param>
        /// <param name="mode">Zvolen m od 100 - 111</param>
        /// <param name="lockmode">Zvolen LockMode od 0 - 2</param>
        public unsafe MB(string _nazev, Mode mode, LockMode lockmode, Type typ)
        {
            this.fileName = _nazev;
            // Marshal.SizeOf throws ArgumentException for a type with no marshallable layout,
            // before anything is opened.
            this.recsize = Marshal.SizeOf(typ);
            IntPtr ppName = Marshal.StringToHGlobalAnsi(_nazev);
            this.soubor = Module1.mbopenE((SByte*)ppName,(UInt32)recsize, (int)mode, (int)lockmode);
            Marshal.FreeHGlobal(ppName);

            IntPtr pntWrit = Marshal.AllocHGlobal(recsize);
            // vynulovat: první mbwrit (fDeleteOld = true) tak neuvolňuje náhodné ukazatele
            Marshal.Copy(new byte[recsize], 0, pntWrit, recsize);
            this.pntWrit = pntWrit;

            IntPtr pntRead = Marshal.AllocHGlobal(recsize);
            this.pntRead = pntRead;

            this.typ = typ;
        }
        #endregion

        #region Methods

        public int mbposm()
        {
            return Module1.mbposm(this.soubor);
        }

        public unsafe void mbwrit(object obj, int cv1)
        {
                // obj must marshal to recsize bytes, the size pntWrit was allocated with.
                Marshal.StructureToPtr(obj, pntWrit, true);
                Module1.mbwrit(this.soubor, (void*)pntWrit, cv1);
        }

        public unsafe object mbread(int cv1)
        {
                // The read buffer is reused on every call; PtrToStructure builds a new object from
                // it, so a returned record is not changed by later reads.
                Module1.mbread(this.soubor, (void*)this.pntRead, cv1);
                object tmp = Marshal.PtrToStructure(this.pntRead, this.typ);
                return tmp;
        }

        #endregion

        #region Properties

        public string FileName
        {
            get { return this.fileName; }
        }

        #endregion

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
                ano();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
