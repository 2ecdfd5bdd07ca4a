using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace WmsDownL
{
    /// <summary>
    /// Jedna služba WMS/WMTS: název, adresa, typ a přihlášení.
    /// </summary>
    public class Sluzba
    {
        public string nazev;
        public string adresa;
        public bool isWmts;
        public string login;
        public string password;

        /// <summary>
        /// Pro XmlSerializer.
        /// </summary>
        public Sluzba()
        {
        }

        public Sluzba(string nazev, string adresa, bool isWmts = false, string login = "", string password = "")
        {
            this.nazev = nazev;
            this.adresa = adresa;
            this.isWmts = isWmts;
            this.login = login;
            this.password = password;
        }
    }

    /// <summary>
    /// Seznam služeb v XML (ArrayOfSluzba), např. wms_prednastavene.xml.
    /// </summary>
    public static class SluzbaSerializer
    {
        /// <summary>
        /// Přidá do target služby ze souboru path.
        /// </summary>
        public static void Deserialize(List<Sluzba> target, string path)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(List<Sluzba>));
            using (StreamReader sr = new StreamReader(path))
            {
                target.AddRange((List<Sluzba>)serializer.Deserialize(sr));
            }
        }
    }
}
