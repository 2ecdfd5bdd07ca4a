/*
 * Opens a native record file whose record size is the marshalled size of a given managed type, and
 * moves records between that file and managed objects. Reads go through one unmanaged buffer and
 * writes through another, each exactly recsize bytes long and reused on every call. mbread fills
 * the read buffer natively and marshals it into a new object of typ; mbwrit marshals an object
 * into the write buffer and passes that buffer to the native writer. Dispose frees only the two
 * buffers and does not call mbend.
 */
using System;
using CyraDex.Lib;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CyraDex.DMT
{
    unsafe public class MB : IDisposable
    {
        public void mbend()
        {
            Module1.mbend((uint)soubor);
        }
        public MB(string _nazev, Mode mode,LockMode lockmode, System.Type typ)
        {
            this.typ = typ;
            recsize = Marshal.SizeOf(typ);
            fileName = _nazev;

						IntPtr ppName = Marshal.StringToHGlobalAnsi(_nazev);
            // The ANSI copy of the name is needed only for the open call and is freed right after
            // it.
            soubor = (int)Module1.mbopenE((sbyte*)ppName.ToPointer(), (uint)recsize,
                (int)mode, (int)lockmode);
            Marshal.FreeHGlobal(ppName);

            IntPtr ptrRead = Marshal.AllocHGlobal(recsize);
            pntRead =ptrRead;

            IntPtr ptrWrit = Marshal.AllocHGlobal(recsize);
            // vynulovat: první mbwrit (fDeleteOld = true) tak neuvolňuje náhodné ukazatele
            Marshal.Copy(new byte[recsize], 0, ptrWrit, recsize);
            pntWrit =ptrWrit;
        }
        public int mbposm()
        {
            return Module1.mbposm((uint)soubor);
        }
        public void mbwrit(Object obj, int cv1)
        {
            // obj should have the layout of typ, because the write buffer holds exactly recsize
            // bytes.
            Marshal.StructureToPtr(obj, pntWrit, true);
            Module1.mbwrit((uint)soubor, pntWrit.ToPointer(), cv1);
        }
        public Object mbread(int cv1)
        {
            Module1.mbread((uint)soubor, pntRead.ToPointer(), cv1);
            return Marshal.PtrToStructure(pntRead,typ);
        }
        public string FileName
        {
            get { return fileName; }
        }

        private int soubor;
        private string fileName;

        //inicializace struktur pro radu
        private int recsize;
        private IntPtr pntRead;
        private IntPtr pntWrit;

        private Type typ;

        #region IDisposable Members

        protected virtual void Dispose(bool a)
        {
            if (a)
            {
                Marshal.FreeHGlobal(pntRead);
                Marshal.FreeHGlobal(pntWrit);
                pntRead = IntPtr.Zero;
                pntWrit = IntPtr.Zero;
            }
        }
        public void Dispose()
        {
            // Take this object off the finalization queue 
            // and prevent finalization code for this object
            // from executing a second time.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
