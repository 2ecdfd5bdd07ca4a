/*
 * Builds a download address for one cadastral area in VFK or SHP form, then fetches and extracts
 * it. The constructor splits a semicolon-separated string to get the area code and name. The
 * service base address is read from an ini file, with a default. For VFK, construction also
 * downloads the service's list of states and puts the last one into the path. DownloadKu saves the
 * zip into the target folder, extracts it with the external tar tool, deletes the zip and returns
 * the folder joined with the area code. Static helpers list files, fetch state lists and empty a
 * directory.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using CyraDex.Lib;

namespace BriteLor
{
    public enum FormatTypes
    {
        vfk,
        shp
    }
    
    public class DownloadKUFromCUZK
    {
        private string url;
        private string kucod;
        private string kuname;
        /// <summary>
        /// The address is built at construction, so a VFK instance makes a network request here.
        /// </summary>
        public DownloadKUFromCUZK(FormatTypes type,string OKKuCodeName)
        {
            SetUrl(type, OKKuCodeName);
        }
        /// <summary>
        /// kuname is not copied, so GetKuName on the copy returns null.
        /// </summary>
        public DownloadKUFromCUZK(DownloadKUFromCUZK obj)
        {
            url = obj.GetUrl();
            kucod = obj.GetKucod();
        }
        public string GetUrl()
        {
            return url;
        }
        public string GetKucod()
        {
            return kucod;
        }
        public string GetKuName()
        {
            return kuname;
        }

        /// <summary>
        /// Expects exactly three parts: for "A;600001;Name" it returns "600001" and sets kuname to
        /// "Name". Any other count returns "" and leaves kuname unchanged.
        /// </summary>
        private string GetKuCode(string ku)
        {
            string[] s = ku.Split(new[] { ';' });
            if (s.Length == 3)
            {
                kuname = s[2];
                return s[1];
            }
            else
            {
                return "";
            }
        }
        
        private void SetVfkUrl(string OKKuCodeName)
        {
            kucod = GetKuCode( OKKuCodeName);
            // Fetches the states over the network on every call. The result has the form
            // <base>vfk/stavy/<state>/<code>.zip.
            List<string> stavy = GetStavy(FormatTypes.vfk);
            // Poslední stav v pořadí stránky. Bez stavů (např. po chybě sítě) je stav prázdný
            // a chybu ohlásí až DownloadKu.
            url = Sluzba()+FormatTypes.vfk+ @"/stavy/"+stavy.LastOrDefault()+@"/"+ kucod + @".zip";
        }

        private void SetShpUrl(string OkKuCodeName)
        {
            kucod = GetKuCode(OkKuCodeName);
            // The SHP address has no state segment and always uses the epsg-5514 folder.
            url = Sluzba() + @"shp/ku/epsg-5514/" + kucod+".zip";
        }

        /// <summary>
        /// Adresa služby ČÚZK: dmt.ini v lokální složce, [Sluzby] cuzk (výchozí https://services.cuzk.cz/).
        /// </summary>
        private static string Sluzba()
        {
            // Paths are appended directly to this value, so a configured base must end with '/'.
            return Ini.ReadFromIni(DmtPath.GetDmtIniName(), "Sluzby", "cuzk", "https://services.cuzk.cz/");
        }

        /// <summary>
        /// Replaces only the address. kucod keeps its old value, so DownloadKu still returns a path
        /// built from the old code.
        /// </summary>
        public void SetUrl(string url_)
        {
            url = url_;
        }
        private void SetUrl(FormatTypes type, string OKKuCodeName)
        {
            if (type == FormatTypes.vfk)
            {
                SetVfkUrl(OKKuCodeName);
            }
            else if (type == FormatTypes.shp)
            {
                SetShpUrl(OKKuCodeName);
            }
        }
        public static List<string> GetFilesFromDir(string dir,string ext)
        {
            
            // Searches all subfolders. ext is given without a dot, so "vfk" becomes "*.vfk".
            return Directory.GetFiles(dir, "*."+ext, SearchOption.AllDirectories).ToList();
        }
        
        public static List <string> GetLpisStavy()
        {
            List<string>stavy=new List<string>();
            using (WebClient client = new WebClient())
            {
                // Set the security protocol to Tls 1.2 required by the CUZK API
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                client.Encoding = Encoding.UTF8;
                try
                {
                    string text =client.DownloadString(@"https://mze.gov.cz/public/app/eagriapp/lpisdata/seznam_varek.txt");
                    // StringSplitOptions.None keeps empty lines, so text ending in a newline gives
                    // a final "" entry. On WebException the list stays empty.
                    stavy=text.Split(new[] { "\r\n", "\n", "\r" }, StringSplitOptions.None).ToList();
                }
                catch (WebException)
                {

                }
                
            }
            return stavy;
        }

        public static List<string> GetStavy(FormatTypes format)
        {
            List<string> stavy=new List<string>();
            using (WebClient client = new WebClient())
            {
                // Set the security protocol to Tls 1.2 required by the CUZK API
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                client.Encoding = Encoding.UTF8;
                try
                {
                    // The service page is fetched from <base><format>/stavy/.
                    string text = client.DownloadString(Sluzba() + format+ @"/stavy/");
                    bool loop = true;
                    int sIndex = 0;
                    string searchString = "stavy";
                    while (loop)
                    {
                        int index = text.IndexOf(searchString, sIndex);
                        // A state is taken only where the character one position after "stavy" is
                        // '2'. It is the 8 characters from there, so "stavy/21234567/" adds
                        // "21234567". Other occurrences, such as the page's own path, are skipped.
                        if (index!=-1 && text[index + searchString.Length + 1] == '2')
                        {
                            string stav = text.Substring(index + searchString.Length + 1, 8);
                            stavy.Add(stav);
                        }
                        if (index == -1)
                        {
                            loop = false;
                        }
                        else
                        {
                            // Moves the search past the matched word so the same occurrence is not
                            // found again. The loop ends when IndexOf returns -1.
                            sIndex = index + searchString.Length+1;
                        }
                    }
                    
                }
                catch (WebException)
                {
                }
            }
            // On WebException this returns whatever was collected before the failure, which is
            // empty if the page could not be downloaded.
            return stavy;
        }

        private static string QuoteArgument(string value)
        {
            // A trailing backslash is doubled so it does not escape the closing quote when Windows
            // parses the arguments. For example, C:\dir\ becomes "C:\dir\\".
            return "\"" + (value.EndsWith("\\") ? value + "\\" : value) + "\"";
        }

        private void UnZip(string file)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.FileName = "tar";
            // Needs a tar executable on PATH. It extracts into the folder that holds the zip.
            startInfo.Arguments = "-xf " + QuoteArgument(file) + " -C " + QuoteArgument(Path.GetDirectoryName(file));
            startInfo.UseShellExecute = false;
            startInfo.CreateNoWindow = true;
            startInfo.RedirectStandardOutput = true;

            using (Process process = Process.Start(startInfo))
            {
                // Standard output is read to the end before waiting, so a full output pipe cannot
                // stall the child process. The exit code is not inspected.
                process.StandardOutput.ReadToEnd();
                process.WaitForExit();
            }
        }
     
        /// <summary>
        /// Creates path if it is missing. It then deletes the files in path and in its immediate
        /// subfolders, since GetDirectories is not recursive. Finally it tries to delete those
        /// subfolders, silently leaving any that still hold nested folders.
        /// </summary>
        public static void DeleteFilesFromKatMapDir(string path)
        {
            if (Directory.Exists(path) == false)
            {
                Directory.CreateDirectory(path);
            }

            string[] files = Directory.GetDirectories(path);
            // path is appended as the last element so its own files are deleted in the same loop.
            Array.Resize(ref files, files.Length + 1);
            files[files.Length - 1] = path;
            foreach (string f in files)
            {
                string[] filez = Directory.GetFiles(f);
                foreach (string fz in filez)
                {
                    // Clears a read-only flag so File.Delete can remove the file.
                    File.SetAttributes(fz, FileAttributes.Normal);
                    try
                    {
                        File.Delete(fz);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            // Count()-1 stops before the appended root, so path itself is kept.
            for (int i = 0; i < (files.Count()-1); i++)
            {
                try
                {
                    Directory.Delete(files[i]);
                }
                catch (Exception)
                {
                    
                }
            }
        }
        
       // stažení a rozbalení ku
        public string DownloadKu(string downpath)
        {

            using (WebClient client = new WebClient())
            {
                // Set the security protocol to Tls 1.2 required by the CUZK API
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                client.Encoding = Encoding.UTF8;

                // Uses a fixed file name, so each call overwrites the previous download in
                // downpath.
                String fullPath = Path.Combine(downpath, "downloadedKU.zip");
                try
                {
                    client.DownloadFile(url, fullPath);
                    UnZip(fullPath);
                }
                catch (Exception ex)
                {
                    // Any download or extraction error is shown to the user and reported to the
                    // caller as "". The zip then stays on disk.
                    MessageBox.Show(ex.Message);
                    return "";
                }
               
                FileInfo fileInf = new FileInfo(fullPath);
                
                fileInf.Delete();

                // Returns downpath joined with the area code. It does not check that extraction
                // created that entry.
                return Path.Combine(Path.GetDirectoryName(fullPath), kucod);

            }
        }
    }
}
