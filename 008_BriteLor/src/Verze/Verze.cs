/*
 * Checks whether a newer program version exists and offers the download page if so. The check is
 * skipped when a registry flag is positive or the last recorded check is less than a day old.
 * Otherwise it downloads a version XML file asynchronously and compares its number with the
 * installed one when the download completes. If the version is newer, it reads the key's allowed
 * version from the registry, records the check time, and tells the user whether the key permits
 * the new version. Every exception is swallowed silently.
 */
using Microsoft.Win32;
using System;
using System.Windows.Forms;
using System.Security.Principal;
using CyraDex.Lib;

namespace Verze
{
    public class Verze
    {
        /// <summary>
        /// Returns true when the key's year is later than the release year, or equal with a month
        /// at least as high; e.g. release (5, 3) against key (5, 4) gives true, key (5, 2) gives
        /// false.
        /// </summary>
        private static bool JePovolena(int rok, int mesic, int rokk, int mesicc)
        {
            if (rokk > rok) return true;
            if (rokk < rok) return false;
            if (mesicc >= mesic) return true;
            return false;
        }

        /// <summary>
        /// Returns as soon as the download starts; all result handling happens in the completion
        /// handler, so the caller gets no outcome or error.
        /// </summary>
        public static void Down(int instalVer)
        {
            try
            {
                using (RegistryKey rk1 = Registry.CurrentUser.OpenSubKey(DmtPath.RenmeRexRegName("ver")))
                {
                    if (rk1 != null)
                    {
                        // Any positive TestForbidden value disables the check entirely; the value
                        // is cast to int, so a non-integer value throws and the outer catch ends
                        // the method.
                        Object oh1 = rk1.GetValue("TestForbidden");
                        if (oh1 != null)
                        {
                            int i1 = (int)(oh1);
                            if (i1 > 0) return;
                        }
                        // LastTest holds DateTime.ToBinary as a QWORD; a value under one day old
                        // ends the check here.
                        oh1 = rk1.GetValue("LastTest");
                        if (oh1 != null)
                        {
                            System.DateTime dt1 = System.DateTime.FromBinary((System.Int64)oh1);
                            double ddd = (System.DateTime.Now - dt1).TotalDays;
                            if (ddd < 1) return;
                        }
                    }
                }

                // The download is saved to this local path, and the completion handler parses the
                // file from the same path.
                string x1 = DmtPath.GetLocalDmtPath("verze.xml");
                // Sets TLS 1.2 process-wide before the request is made.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                // Adresa: dmt.ini v lokální složce, [Sluzby] verze.
                System.Uri u1 = new Uri(Ini.ReadFromIni(DmtPath.GetDmtIniName(), "Sluzby", "verze", "http://dmt.vendor.example/verze.xml"));
                using (System.Net.WebClient wc = new System.Net.WebClient())
                {
                    wc.DownloadFileCompleted += delegate (object sen, System.ComponentModel.AsyncCompletedEventArgs ee) {
                        try
                        {
                            if (!ee.Cancelled && ee.Error == null)
                            {
                                System.Xml.XmlDocument xd = new System.Xml.XmlDocument();
                                xd.XmlResolver = null;
                                xd.Load(x1);
                                System.Xml.XmlNode nd = xd.DocumentElement;
                                // Accepts either a root named Verze or a child whose local name is
                                // Verze, ignoring namespaces; if neither exists, nd is null and
                                // the catch below absorbs the failure.
                                if (nd.Name != "Verze")
                                {
                                    nd = nd.SelectSingleNode("*[local-name()='Verze']");
                                }
                                int v = int.Parse(nd.InnerText);
                                int m = 0;
                                int mm = 0;
                                if (v > instalVer)
                                {
                                    using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(DmtPath.RenmeRexRegName("ver")))
                                    {
                                        Object oh = rk.GetValue("HVer");
                                        if (oh != null)
                                        {
                                            int i = (int)(oh);
                                            // HVer packs the allowed version as major*100+minor,
                                            // e.g. 1205 gives m=12, mm=5; a missing value leaves
                                            // 0.0.
                                            m = i / 100;
                                            mm = i - m * 100;
                                        }
                                        // LastTest is written only when a newer version is found,
                                        // so only that case throttles later calls; TestForbidden
                                        // is reset to 0.
                                        rk.SetValue("LastTest", DateTime.Now.ToBinary(), RegistryValueKind.QWord);
                                        rk.SetValue("TestForbidden", 0, RegistryValueKind.DWord);
                                    }
                                    // v is split into three parts by decimal digits, e.g. 123456
                                    // gives rok=12, mesic=34, den=56.
                                    int rok = v / 10000;
                                    int mesic = (v - rok * 10000) / 100;
                                    int den = v - rok * 10000 - mesic * 100;
                                    string s = rok.ToString() + "." + mesic.ToString() + "." + den.ToString();
                                    // The default button is No (Button2).
                                    if (MessageBox.Show($"Je k dispozici nová verze Northwind DMT ({s}).\n\n\nVáš klíč dovoluje použít nejvýše verzi " + m.ToString() + "." + mm.ToString() + ".x\n(viz též O Programu v menu Nápověda)" + (JePovolena(rok, mesic, m, mm) ? "\n\nNovou verzi tedy můžete ihned používat" : "\n\nNovou verzi tedy NEMŮŽETE POUŽÍVAT se stávajícím nabitím Vašeho klíče.") +
                                      "\n\n\nPřejít na stránku ke stažení?", "Northwind DMT", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Yes)
                                    {
                                        System.Diagnostics.Process.Start("https://www.vendor.example/dmt/ke-stazeni/dmt-ke-stazeni/");
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    };
                    wc.DownloadFileAsync(u1, x1);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
