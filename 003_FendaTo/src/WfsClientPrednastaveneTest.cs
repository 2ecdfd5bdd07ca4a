/*
 * Checks each preset service: builds a client from its URL, retries capabilities with the stored
 * login, and lists in one message box every service whose capabilities stay null.
 */
using System.Data;
using System.Windows.Forms;

namespace FendaTo
{
    class WfsClientPrednastaveneTest
    {
        public static void Test()
        {
            DataTable prednastavene = Prednastavene.Read();

            string nefunkcni = "Nefunkcni sluzby: \n";
            foreach (DataRow row in prednastavene.Rows)
            {                
                WfsClient wfsClient = new WfsClient(row[Columns.url].ToString());
                wfsClient.SetLoginPassword(row[Columns.login].ToString(), row[Columns.password].ToString());
                DataTable capabilities = wfsClient.GetCapabilities();
                // Null means neither the constructor's request nor the retry in SetLoginPassword
                // returned a body.
                if (capabilities == null)
                {
                    nefunkcni = nefunkcni + row[Columns.name].ToString() + "\n";
                }
            }

            MessageBox.Show(nefunkcni);
        }
    }
}
