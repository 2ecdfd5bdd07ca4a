/*
 * Collects static helpers that wrap Windows and process plumbing. They read values from
 * HKEY_LOCAL_MACHINE, split command-line arguments, find the cmd code page, run external programs
 * (waiting, with a timeout, with stdout sent to a file, or elevated), deep-copy serializable
 * objects and reversibly encode strings as character codes. Most helpers catch their own
 * exceptions, show a message and return an empty or zero value. The RunProcess overloads show the
 * error and then rethrow it.
 */
using Microsoft.Win32;
using CyraDex.Lib;
using BriteLor.CodeProject.Dialog;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.DirectoryServices.AccountManagement;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Windows.Forms;

namespace BriteLor
{
    public static class Tools
    {
        /// <summary>
        /// Vrací umístění programu R.
        /// </summary>
        public static string Rfolder()
        {
            try
            {
                RegistryKey localKey = Registry.LocalMachine;
                RegistryKey regKey = localKey.OpenSubKey(@"Software\R-core\R", false);
                // A missing R key makes OpenSubKey return null. The following call then throws,
                // and the catch returns an empty string.
                string dir = (string)regKey.GetValue("InstallPath") + @"\bin\i386";
                regKey.Close();
                localKey.Close();

                return dir;
            }
            catch (Exception)
            {
                MessageBox.Show("Chyba: Je R-ko nainstalováno?");
                return "";
            }
        }

        /// <summary>
        /// Rozdělí argumenty na parametry a flagy a uloží je do jednotlivých arrayů.
        /// </summary>
        /// <param name="args">Rozdělí tyto argumenty</param>
        /// <param name="param">Výstup param</param>
        /// <param name="flags">Výstup flags</param>
        public static void ArgsParamsFlags(String[] args, out String[] param, out String[] flags)
        {
            try
            {
                List<string> param1 = new List<string>();
                List<string> flags1 = new List<string>();
                foreach (string ss in args)
                {
                    // An argument that starts with '/' or '-' becomes a flag with that first
                    // character removed. For example, {"in.txt","-v","/q"} gives param {"in.txt"}
                    // and flags {"v","q"}. An empty string argument throws on ss[0], and both
                    // outputs then come back null.
                    if (ss[0] == '/' || ss[0] == '-')
                    {
                        string f1 = ss.Substring(1);
                        flags1.Add(f1);
                    }
                    else
                        param1.Add(ss);
                }

                param = param1.ToArray();
                flags = flags1.ToArray();
            }
            catch (Exception e)
            {
                string msg = "Chyba v ArgsParamsFlags.\n\n" + e.Message;
                MessageBox.Show(msg);

                param = null;
                flags = null;
            }
        }        
        
        #region IsIn
        /// <summary>
        /// Zjistí jestli je str v pstr
        /// </summary>
        /// <param name="pstr">String array</param>
        /// <param name="str">Hledaný string</param>
        public static bool IsIn(String[] pstr, String str)
        {
            foreach (String sr in pstr)
            {
                // String.Compare here is case-sensitive and uses the current culture.
                if (String.Compare(sr, str) == 0)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
        
        /// <summary>
        /// Zjistí aktuální nastavení cmd.
        /// </summary>
        public static int CmdCodePage()
        {
            try
            { 
                string batch = Path.GetTempFileName();
                // Changing the extension makes a different path, so the original .tmp file created
                // by GetTempFileName is deleted first.
                File.Delete(batch);
                batch = Path.ChangeExtension(batch, "bat");

                string txt = Path.GetTempFileName();

                BriteLor.CodeProject.Dialog.MsgBox.Show(batch);
                BriteLor.CodeProject.Dialog.MsgBox.Show(txt);

                // The batch file runs chcp and sends its output to the temp text file. The method
                // then reads the code page from the last token of the first line of that file.
                StreamWriter sw = new StreamWriter(batch, false, Encoding.GetEncoding(850));
                sw.WriteLine("chcp>" + txt);
                sw.Close();

                Process proces = new Process();
                proces.StartInfo.FileName = batch;
                proces.Start();
                proces.WaitForExit();
                proces.Close();

                int vrat = 0;
                using (StreamReader sr = new StreamReader(txt))
                {
                    string line = null;
                    if ((line = sr.ReadLine()) != null)
                    {
                        string[] txts = Tool.SplitEmpty(line);

                        vrat = (int)Tool.InvariantParse(txts.Last());
                    }
                }

                File.Delete(batch);
                File.Delete(txt);
                
                // A missing line or a value of zero or less counts as failure. The exception is
                // caught below, and the method returns 0.
                if (vrat > 0)
                {
                    return vrat;
                }
                else
                {
                    throw new Exception("CmdCodePage se nepodařilo zjistit.");
                }

            }
            catch (Exception ex)
            {
                BriteLor.CodeProject.Dialog.ErrBox.Show(ex.Message);
                return 0;
            }                        
        }
        
        /// <summary>
        /// Hodnota z registru HKEY_LOCAL_MACHINE.
        /// </summary>
        public static string GetLocalMachineItem(string adresarPolozky, string polozka)
        {
            try
            {
                RegistryKey localKey = Registry.LocalMachine;
                RegistryKey regKey = localKey.OpenSubKey(adresarPolozky);
                // regKey stays usable after the parent key is closed. A missing subkey gives null
                // and is reported through the catch. A missing value makes GetValue return null,
                // and that null is what the method returns.
                localKey.Close();

                string adresarTV;
                adresarTV = (string)regKey.GetValue(polozka);
                regKey.Close();
                return adresarTV;
            }
            catch (Exception ex)
            {
                BriteLor.CodeProject.Dialog.ErrBox.Show(ex.Message);
                return "";
            }            
        }

        /// <summary>
        /// Spusti proces exe denícek. Vrací exit code.
        /// </summary>
        /// <param name="exe">Jméno exe.</param>
        /// <param name="argumenty">Argumenty oddělené mezerou.</param>
        public static int RunProcess(string exe, string argumenty)
        {
            // A wait of 0 selects the branch that waits without a limit.
            int cislo = RunProcess(exe, argumenty, 0);
            return cislo;
        }

        /// <summary>
        /// Spusti proces exe denícek. Vrací exit code. Čeká nejvýše waitMilisecs. 0 čeká dekoncena.
        /// </summary>
        /// <param name="exe">Jméno exe.</param>
        /// <param name="argumenty">Argumenty oddělené mezerou.</param>
        public static int RunProcess(string exe, string argumenty, int waitMilisecs)
        {
            int cislo = 0;
            try
            {
                using (Process proces = new Process())
                {
                    proces.StartInfo.FileName = exe;
                    proces.StartInfo.UseShellExecute = false;
                    proces.StartInfo.Arguments = argumenty;

                    proces.Start();

                    if (waitMilisecs > 0)
                    {
                        // A process still running after the timeout is ended, so ExitCode can be
                        // read.
                        if (!proces.WaitForExit(waitMilisecs))
                        {
                            proces.Kill();
                            proces.WaitForExit();
                        }
                    }
                    else
                    {
                        proces.WaitForExit();
                    }
                    // The exit code can be read only after the process has exited, which both
                    // branches make sure of.
                    cislo = proces.ExitCode;
                }
            }
            catch (Exception ex)
            {
                BriteLor.CodeProject.Dialog.ErrBox.Show(ex.Message + "\n" + ex.StackTrace + "\n" + exe + " " + argumenty);
                throw ex;
            }
            return cislo;
        }

        /// <summary>
        /// Spusti proces exe denícek s presmerovanim do souboru.
        /// </summary>
        /// <param name="exe">Jméno exe.</param>
        /// <param name="argumenty">Argumenty oddělené mezerou.</param>
        public static void RunProcess(string exe, string argumenty, string outputFile)
        {
            try
            {
                using (Process proces = new Process())
                {
                    proces.StartInfo.FileName = exe;
                    proces.StartInfo.RedirectStandardOutput = true;
                    proces.StartInfo.UseShellExecute = false;
                    proces.StartInfo.Arguments = argumenty;

                    proces.Start();
                    StreamReader sr = proces.StandardOutput;
                    // All of stdout is read before WaitForExit. This way the child cannot block on
                    // a full output pipe while the parent is waiting for it. Stderr is not
                    // redirected, and outputFile is overwritten.
                    String line = sr.ReadToEnd();

                    using (StreamWriter sw = new StreamWriter(outputFile))
                    {
                        sw.Write(line);
                    }

                    proces.WaitForExit();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Spusti proces exe jako admin.
        /// </summary>
        /// <param name="exe">Jméno exe.</param>
        /// <param name="argumenty">Argumenty oddělené mezerou.</param>
        public static void RunProcessAdmin(string exe, string argumenty)
        {
            try
            {
                using (Process proces = new Process())
                {
                    proces.StartInfo.FileName = exe;
                    proces.StartInfo.UseShellExecute = true;
                    // The runas verb needs UseShellExecute to be true and asks the user for
                    // elevation. If the user declines, Start throws. The error is shown and then
                    // rethrown.
                    proces.StartInfo.Verb = "runas";
                    proces.StartInfo.Arguments = argumenty;


                    proces.Start();
                    proces.WaitForExit();
                }
            }
            catch (Exception ex)
            {
                BriteLor.CodeProject.Dialog.ErrBox.Show(ex.Message + "\n" + ex.StackTrace + "\n" + exe + " " + argumenty);
                throw ex;
            }
        }
        
        /// <summary>
        /// Vrací hluboky kopii objektu T.
        /// </summary>
        public static T Clone<T>(T source)
        {
            try
            {
                // The check uses the static type T, not the runtime type of source. This exception
                // is thrown inside the try, so the catch below handles it and hands back the
                // original object rather than a copy.
                if (!typeof(T).IsSerializable)
                {
                    throw new ArgumentException("The type must be serializable.", "source");
                }

                // Don't serialize a null object, simply return the default for that object
                if (ReferenceEquals(source, null))
                {
                    return default(T);
                }

                IFormatter formatter = new BinaryFormatter();
                Stream stream = new MemoryStream();
                using (stream)
                {
                    formatter.Serialize(stream, source);
                    stream.Seek(0, SeekOrigin.Begin);
                    return (T)formatter.Deserialize(stream);
                }
            }
            catch(Exception ex)
            {
                BriteLor.CodeProject.Dialog.ErrBox.Show(ex.Message);
                // After any failure the caller gets the same reference back and cannot tell that
                // no copy was made.
                return source;
            }
        }
        #region kódování RefDiscProp a RefSearchSetting
        /// <summary>
        /// The signature matches Coding: the text plus a direction flag.
        /// </summary>
        public delegate string CodingCallback(string strToCode, bool codingOrDecoding);
        


        public static String Coding(String str, bool smer)
        {            
            bool kodovat = true;

            String ret = "";

            // When smer is true, each character becomes its decimal UTF-16 code and the codes are
            // joined with '_', so "Ab" becomes "65_98". When smer is false, the split codes are
            // turned back into characters.
            if (smer == kodovat)
            {              
                for (int z = 0; z < str.Length; z++)
                {
                    char ch = str[z];
                    int ca = ch;
                    ret = ret + ca.ToString() + "_";
                }
                // This removes the underscore left after the last code.
                ret = ret.Trim('_');
            }
            else
            {                
                string[] xx = str.Split('_');
                foreach (string ss in xx)
                {
                    char cx = (char)ss.ToInt();
                    ret = ret + cx;
                }
            }
            return ret;
        }
        #endregion
        #region Pokusy    
        public static void Vypis()
        {
            MessageBox.Show("vypis");            
        }        
        #endregion
    }
}
