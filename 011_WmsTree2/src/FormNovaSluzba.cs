/*
 * Dialog for adding a WMS or WMTS service entry, or editing an existing one, on the owning
 * FormWmsMain. The constructor that is used sets pozice: -1 for a new entry, otherwise the list
 * position being edited. On OK, the name, URL, type and any credentials from the login dialog go
 * into a new Sluzba that is passed to form.AddWms. An edit first removes the old entry and the
 * capabilities files named after the old name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.IO;
using WmsDownL;
using CyraDex.Lib;
using BriteLor;
using BriteLor.CodeProject.Dialog;

namespace WmsTree2
{
    public partial class FormNovaSluzba : Form
    {
        /// <summary>
        /// These credentials are copied into the saved Sluzba. They stay null for a new service
        /// until the credentials dialog sets them.
        /// </summary>
        private string login;
        private string password;

        /// <summary>
        /// Position of the edited entry in the owner's list, or -1 for a new one; it is passed
        /// unchanged to AddWms.
        /// </summary>
        private int pozice;
        /// <summary>
        /// Name as it was when the dialog opened, so the files named after it can still be deleted
        /// if the user renames the service.
        /// </summary>
        private string staryNazev;
        private FormWmsMain form;

        private bool Nova
        {
            get
            {
                bool ret = pozice == -1;
                return ret;
            }
        }

        /// <summary>
        /// Oprav/úprava záznamu o službě
        /// </summary>
        public FormNovaSluzba(FormWmsMain form, Sluzba sluzba, int pozice)
        {
            this.form = form;
            this.pozice = pozice;
            InitializeComponent();

            login = sluzba.login;
            password = sluzba.password;
            newName.Text = staryNazev = sluzba.nazev;
            newURL.Text = sluzba.adresa;
            radioWMS.Checked = ! sluzba.isWmts;
            radioWMTS.Checked = sluzba.isWmts;
        }


        /// <summary>
        /// Přidání nové služby
        /// </summary>
        public FormNovaSluzba(FormWmsMain form)
        {
            try
            {
                this.form = form;
                this.pozice = -1;
                InitializeComponent();
            }
            catch (Exception ex)
            {
                BriteLor.CodeProject.Dialog.ErrBox.Show(ex.Message + Environment.NewLine + Environment.NewLine + ex.StackTrace);
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The XOR requires exactly one type radio to be checked, and a new dialog starts
                // with neither, so the user must pick one. Only Length is tested, so a name made
                // of spaces passes.
                if (newURL.Text.Length != 0 && newName.Text.Length != 0 && radioWMS.Checked ^ radioWMTS.Checked)
                {
                    if (Nova == false)
                    {
                        // The old entry is removed by position, and the replacement is then added
                        // at the same pozice. File.Delete does not throw when a file is absent.
                        List<int> l = new List<int>(new int[] { pozice });
                        form.DeleteService(l);
                        File.Delete(wmsDownL.GetCapabilitiesXmlName(staryNazev));
                        File.Delete(wmsDownL.GetCapabilitiesIniName(staryNazev));
                    }

                    form.AddWms(new Sluzba(Tool.TxtClipSpaces(newName.Text), Tool.TxtClipSpaces(newURL.Text), radioWMTS.Checked, login, password), pozice);
                    DialogResult = DialogResult.OK;
                    this.Close();
                }
                else
                {
                    System.Resources.ResourceManager resources = new System.Resources.ResourceManager(Application.ProductName + ".Resource1", System.Reflection.Assembly.GetExecutingAssembly());
                    string msg = resources.GetString("formNovaSluzbaStr1");
                    ErrBox.Show(msg);
                    return;
                }
            }
            catch (Exception ex)
            {
                // A failure while saving leaves the dialog open and DialogResult unset.
                System.Resources.ResourceManager resources = new System.Resources.ResourceManager(Application.ProductName + ".Resource1", System.Reflection.Assembly.GetExecutingAssembly());
                string msg = resources.GetString("formNovaSluzbaStr2");
                ErrBox.Show(msg + "\n\n" + ex.Message + "\n\n" + ex.StackTrace);
            }
        }

        private void buttonStorno_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void credentialsButton_Click(object sender, EventArgs e)
        {
            MsgBoxTop.Show("Upozornění: Zadané jméno a heslo budou uloženy v pracovním souboru Vaší instalace Atlasu.");
            var loginForm = new FormLogin(login, password);
            // The values are copied back whatever way the login dialog was closed.
            DlgBox.ShowDialog(loginForm);
            login = loginForm._login;
            password = loginForm._password;
        }
    }
}
