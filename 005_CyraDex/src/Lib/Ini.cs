/*
 * Wraps native INI-file readers and writers for managed callers. Each wrapper copies its string
 * arguments to ANSI strings in unmanaged memory, passes pointers to them to a Module1 function,
 * frees them after the call and returns the native result. The overloads with an out parameter
 * instead go through the class's ReadFromIni and convert the text it returns. The overloads with
 * defVal and writeDefault leave the handling of defaults to the native readers.
 */
using System.Runtime.InteropServices;
using System;
using System.Windows.Forms;


namespace CyraDex.Lib
{
    public partial class Ini
    {
        /// <summary>
        /// dest is true only when the text equals "yes" under a case-sensitive comparison; "Yes",
        /// "1" or a null text give false. The return value is the one from ReadFromIni.
        /// </summary>
        public static int ReadFromIniBool(string fname, string sektName, string item, out bool dest)
        {
            string strbuff = null;
            int i = ReadFromIni(fname, sektName, item, ref strbuff);
            dest = (String.Compare(strbuff, "yes") == 0) ? true : false;
            return i;
        }
    
        /// <summary>
        /// Returns the native reader's result directly and does not call ReadFromIni.
        /// </summary>
        public static unsafe bool ReadFromIniBool(string fname, string sektName, string item, bool defVal, bool writeDefault)
        {
            IntPtr ppName = Marshal.StringToHGlobalAnsi(fname);
            IntPtr ppSektName = Marshal.StringToHGlobalAnsi(sektName);
            IntPtr ppItem = Marshal.StringToHGlobalAnsi(item);
            bool res = Module1.ReadFromIniBool((sbyte*)ppName.ToPointer(),
                (sbyte*)ppSektName.ToPointer(),
                (sbyte*)ppItem.ToPointer(),
                defVal, writeDefault);
            // The buffers are freed only after the native call has returned, because it reads them
            // through the pointers.
            Marshal.FreeHGlobal(ppName); Marshal.FreeHGlobal(ppSektName); Marshal.FreeHGlobal(ppItem);
            return res;
        }
        public static int ReadFromIniInt(string fname, string sektName, string item, out int dest)
        {
            string strbuff = null;
            int i = ReadFromIni(fname, sektName, item, ref strbuff);
            // int.Parse uses the current culture and throws if the text is null, empty or not an
            // integer; the exception reaches the caller.
            dest = int.Parse(strbuff);
            return i;
        }
        public static unsafe int ReadFromIniInt(string fname, string sektName, string item, int defVal, bool writeDefault)
        {
            IntPtr ppName = Marshal.StringToHGlobalAnsi(fname);
            IntPtr ppSektName = Marshal.StringToHGlobalAnsi(sektName);
            IntPtr ppItem = Marshal.StringToHGlobalAnsi(item);
            // The same numeric reader serves the double overload; here its result is narrowed with
            // an explicit cast to int.
            int res = (int)Module1.ReadFromIniNum((sbyte*)ppName.ToPointer(),
                (sbyte*)ppSektName.ToPointer(),
                (sbyte*)ppItem.ToPointer(),
                defVal, writeDefault);
            Marshal.FreeHGlobal(ppName); Marshal.FreeHGlobal(ppSektName); Marshal.FreeHGlobal(ppItem);
            return res;
        }
        public static int ReadFromIniDouble(string fname, string sektName, string item, out double dest)
        {
            string strbuff = null;
            // Unlike the int overload, any exception is caught here: the file name and message are
            // shown, dest is set to 0 and 0 is returned.
            try
            {
                int i = ReadFromIni(fname, sektName, item, ref strbuff);
                // Tool.InvariantParse yields 0 when no culture parses the text, so bad text
                // becomes 0 rather than an error.
                dest = Tool.InvariantParse(strbuff);
                return i;
            }
            catch (Exception ex)
            {
                MessageBox.Show("chyba čtení: " + fname + "\n" + ex.Message);
                dest = 0;
                return 0;
            }
        }
        public static unsafe double ReadFromIniDouble(string fname, string sektName, string item, double defVal, bool writeDefault)
        {
            IntPtr ppName = Marshal.StringToHGlobalAnsi(fname);
            IntPtr ppSektName = Marshal.StringToHGlobalAnsi(sektName);
            IntPtr ppItem = Marshal.StringToHGlobalAnsi(item);
            // No cast is applied here, so the native numeric result is returned as read.
            double res = Module1.ReadFromIniNum((sbyte*)ppName.ToPointer(),
                (sbyte*)ppSektName.ToPointer(),
                (sbyte*)ppItem.ToPointer(),
                defVal, writeDefault);
            Marshal.FreeHGlobal(ppName); Marshal.FreeHGlobal(ppSektName); Marshal.FreeHGlobal(ppItem);
            return res;
        }
        /**
         * Zápis do souboru INI.
         *	@param	fname    	jméno souboru
         *  @param	sektName	jméno sekce
         *  @param	item    	jméno řádek
         *  @param  value		hodnota v řádku
         */
        public static unsafe int WriteToIni(string fname, string sektName, string item, string value)
        {
            IntPtr ppName = Marshal.StringToHGlobalAnsi(fname);
            IntPtr ppSektName = Marshal.StringToHGlobalAnsi(sektName);
            IntPtr ppItem = Marshal.StringToHGlobalAnsi(item);
            IntPtr ppValue = Marshal.StringToHGlobalAnsi(value);

            // WritePrivateProfileStringA takes section, key, value and then file name, an order
            // that differs from this method's parameters; it returns nonzero on success.
            int res = Module1.WritePrivateProfileStringA(
                (sbyte*)ppSektName.ToPointer(),
                (sbyte*)ppItem.ToPointer(),
                (sbyte*)ppValue.ToPointer(),
                (sbyte*)ppName.ToPointer());
            Marshal.FreeHGlobal(ppName); Marshal.FreeHGlobal(ppSektName); Marshal.FreeHGlobal(ppItem); Marshal.FreeHGlobal(ppValue);
            return res;
        }
        public static unsafe int WriteToIniBool(string fname, string sektName, string item, bool value)
        {
            IntPtr ppName = Marshal.StringToHGlobalAnsi(fname);
            IntPtr ppSektName = Marshal.StringToHGlobalAnsi(sektName);
            IntPtr ppItem = Marshal.StringToHGlobalAnsi(item);
            // The bool is passed to the native writer as 0 or 1.
            int val = value == false ? 0 : 1;
            int res = Module1.WriteToIniBool((sbyte*)ppName.ToPointer(),
                (sbyte*)ppSektName.ToPointer(),
                (sbyte*)ppItem.ToPointer(),
                val);
            Marshal.FreeHGlobal(ppName); Marshal.FreeHGlobal(ppSektName); Marshal.FreeHGlobal(ppItem);
            return res;
        }
        public static unsafe int WriteToIniInt(string fname, string sektName, string item, int value)
        {
            IntPtr ppName = Marshal.StringToHGlobalAnsi(fname);
            IntPtr ppSektName = Marshal.StringToHGlobalAnsi(sektName);
            IntPtr ppItem = Marshal.StringToHGlobalAnsi(item);
            int res = Module1.WriteToIniInt((sbyte*)ppName.ToPointer(),
                (sbyte*)ppSektName.ToPointer(),
                (sbyte*)ppItem.ToPointer(),
                value);
            Marshal.FreeHGlobal(ppName); Marshal.FreeHGlobal(ppSektName); Marshal.FreeHGlobal(ppItem);
            return res;
        }
        public static unsafe int WriteToIniDouble(string fname, string sektName, string item, double value, int deci)
        {
            IntPtr ppName = Marshal.StringToHGlobalAnsi(fname);
            IntPtr ppSektName = Marshal.StringToHGlobalAnsi(sektName);
            IntPtr ppItem = Marshal.StringToHGlobalAnsi(item);
            // deci is passed through unchanged together with the value.
            int res = Module1.WriteToIniReal((sbyte*)ppName.ToPointer(),
                (sbyte*)ppSektName.ToPointer(),
                (sbyte*)ppItem.ToPointer(),
                value,
                deci);
            Marshal.FreeHGlobal(ppName); Marshal.FreeHGlobal(ppSektName); Marshal.FreeHGlobal(ppItem);
            return res;
        }


        public static unsafe int DeleteFromIni(string fname, string sektName, string itemName)
        {
            IntPtr ppName = Marshal.StringToHGlobalAnsi(fname);
            IntPtr ppSektName = Marshal.StringToHGlobalAnsi(sektName);
            IntPtr ppItemName = Marshal.StringToHGlobalAnsi(itemName);
            // A null value makes WritePrivateProfileStringA delete the key itemName from the
            // section.
            int res = Module1.WritePrivateProfileStringA(
                (sbyte*)ppSektName.ToPointer(),
                (sbyte*)ppItemName.ToPointer(),
                null,
                (sbyte*)ppName.ToPointer());
            Marshal.FreeHGlobal(ppName); Marshal.FreeHGlobal(ppSektName); Marshal.FreeHGlobal(ppItemName);
            return res;
        }
        public static unsafe int DeleteSectFromIni(string fname, string sektName)
        {
            IntPtr ppName = Marshal.StringToHGlobalAnsi(fname);
            IntPtr ppSektName = Marshal.StringToHGlobalAnsi(sektName);
            // With both key and value null, WritePrivateProfileStringA deletes the whole section.
            int res = Module1.WritePrivateProfileStringA((sbyte*)ppSektName.ToPointer(), null, null, (sbyte*)ppName.ToPointer());
            Marshal.FreeHGlobal(ppName); Marshal.FreeHGlobal(ppSektName);
            return res;
        }
        public static unsafe int CopySectIni(string fname1, string sektName1, string fname2, string sektName2, bool clear)
        {
            IntPtr ppName1 = Marshal.StringToHGlobalAnsi(fname1);
            IntPtr ppName2 = Marshal.StringToHGlobalAnsi(fname2);
            IntPtr ppSektName1 = Marshal.StringToHGlobalAnsi(sektName1);
            IntPtr ppSektName2 = Marshal.StringToHGlobalAnsi(sektName2);
            // Arguments go in the order file 1, section 1, file 2, section 2, then clear, which
            // matches the parameter order rather than the order in which the strings were
            // allocated.
            int res = Module1.CopySectIni((sbyte*)ppName1.ToPointer(),
                (sbyte*)ppSektName1.ToPointer(),
                (sbyte*)ppName2.ToPointer(),
                (sbyte*)ppSektName2.ToPointer(),
                clear);
            Marshal.FreeHGlobal(ppName1); Marshal.FreeHGlobal(ppName2); Marshal.FreeHGlobal(ppSektName1); Marshal.FreeHGlobal(ppSektName2);
            return res;
        }
    }
}
