/*
 * Lets the user manage the server list kept in the SRVList section of the main form's client file:
 * delete the selected services, add the preset ones, move one entry up or down, or open one in
 * FormNovaSluzba for editing. Each change is written through the main form or the Ini helpers.
 * Afterwards form.UpdateServerList and UpdateEditList rebuild both lists, so this list box stays a
 * copy of form.serverList. Deleting and editing first go through DisconnectWms, which may clear
 * the active server settings or stop the action.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using WmsDownL;

using CyraDex.Lib;


using BriteLor.CodeProject.Dialog;
using BriteLor;

namespace WmsTree2
{
    public partial class FormEdit : System.Windows.Forms.Form
    {
        /// <summary>
        /// Main form whose serverList, clientFile and synchro this dialog reads and changes.
        /// </summary>
        FormWmsMain form;

        public FormEdit(FormWmsMain form)
        {
            try
            {
                this.form = form;
                InitializeComponent();
                buttonEdit.Focus();
                // Starts with the same row selected as in the main form's server list; -1 there
                // leaves nothing selected.
                UpdateEditList(form.serverList.SelectedIndex);
            }
            catch (Exception ex)
            {
                ErrBox.Show(ex.Message + ex.StackTrace);
            }
        }
        private void buttonSmazat(object sender, EventArgs e)
        {
            try
            {
                if (DisconnectWms())
                {
                    // All selected indices are passed in one call, so a multi-selection deletes
                    // several services at once. The lists are then rebuilt with no selection.
                    form.DeleteService(listBox.SelectedIndices.Cast<int>());
                    form.UpdateServerList(-1);
                    UpdateEditList(-1);
                }
            }
            catch (Exception ex)
            {
                ErrBox.Show(ex.Message + ex.StackTrace);
            }
        }
        void UpdateEditList(int selectedIndex)
        {
            listBox.Items.Clear();
            listBox.Items.AddRange(form.serverList.Items.Cast<string>().ToArray());
            // Calling the handler directly keeps the button states in step with the rebuilt list,
            // whether or not a selection was set.
            if (selectedIndex > -1) listBox.SelectedIndex = selectedIndex;
            listBox_SelectedIndexChanged(null, null);
        }

        private void buttonPridatprednastavene(object sender, EventArgs e)
        {
            try
            {
                form.PridatPrednastavene();
                form.UpdateServerList(0);
                UpdateEditList(0);
            }
            catch (Exception ex)
            {
                ErrBox.Show(ex.Message + ex.StackTrace);
            }

        }

        private void listBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Moving and editing act on a single row, so they need exactly one selection; delete
            // accepts one or more. For example, with two rows selected only button1 stays enabled.
            bool enableSelected = listBox.SelectedIndices.Count == 1;
            upButton.Enabled = enableSelected;
            downButton.Enabled = enableSelected;
            buttonEdit.Enabled = enableSelected;
            button1.Enabled = listBox.SelectedIndices.Count > 0; ;
        }

        private void upButton_Click(object sender, EventArgs e)
        {
            UpDown(-1);
        }

        private void downButton_Click(object sender, EventArgs e)
        {
            UpDown(1);
        }
        void UpDown(int okolik)
        {
            // Positions in the list box are used directly as positions in the SRVList section, so
            // both are expected in the same order. With 3 items, actIdx 0 and okolik -1 gives -1,
            // so the method returns. actIdx 2 and okolik 1 gives 3, which is above Count - 1 = 2,
            // so it also returns.
            int actIdx = listBox.SelectedIndex;
            //horni hranice
            if (actIdx + okolik < 0 || actIdx + okolik > listBox.Items.Count - 1) 
                return;

            ArrayList arrName = new ArrayList();
            ArrayList arrAdr = new ArrayList();
            Ini.ReadSectFromIni(form.clientFile, "SRVList", arrName, arrAdr);
            // Names and addresses are swapped in step so each name keeps its address; the section
            // is then written back whole.
            object o = arrName[actIdx+ okolik];
            arrName[actIdx + okolik] = arrName[actIdx];
            arrName[actIdx]= o;
            o = arrAdr[actIdx + okolik];
            arrAdr[actIdx + okolik] = arrAdr[actIdx];
            arrAdr[actIdx] = o;
            Ini.WriteSectToIni(form.clientFile, "SRVList", arrName, arrAdr);

            form.UpdateServerList(-1);
            // The selection follows the moved entry to its new position, so repeated clicks keep
            // moving the same service.
            UpdateEditList(actIdx + okolik);
        }

        private void listBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            
        }

        private void Form2_FormClosing(object sender, FormClosingEventArgs e)
        {
            
        }
        private void buttonOk_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void buttonEdit_Click(object sender, EventArgs e)
        {
            if (DisconnectWms())
            {
                List<string> arrName = new List<string>();
                List<string> arrAdr = new List<string>();
                Ini.ReadSectFromIni(form.clientFile, "SRVList", arrName, arrAdr);

                int actIdx = listBox.SelectedIndex;
                // Per-service settings live in a section named SRV\ followed by the service name.
                string sluzbalabel = "SRV\\" + arrName[actIdx];
                //naplnit pro formular
                WmsDownL.Sluzba sluzba = WmsDownL.wmsDownL.SluzbaFromIni(form.clientFile, sluzbalabel);
                // The name and address shown in the form come from SRVList, not from the service's
                // own section.
                sluzba.nazev = arrName[actIdx];
                sluzba.adresa = arrAdr[actIdx];

                FormNovaSluzba fNova = new FormNovaSluzba(form, sluzba, actIdx);
                DlgBox.ShowDialog(fNova);
                // ShowDialog blocks until FormNovaSluzba closes, so the refresh sees whatever it
                // saved; the selection stays on the edited row.
                form.UpdateServerList(actIdx);
                UpdateEditList(actIdx);
            }
        }
        /// <summary>
        /// Returns false only when the user declines. If any selected row (delete takes several) is
        /// the ActiveServer, the active, pending and last server keys are cleared and form.synchro
        /// is set to 3 first. The comparison is case-sensitive.
        /// </summary>
        bool DisconnectWms()
        {
            if (listBox.SelectedItems.Contains(Ini.ReadFromIni(form.clientFile, 
                "Settings", "ActiveServer", "", false)))
            {
                if (MsgBox.Show("Tato služba je připojena v půdoryse, před editací bude odpojena. Pokračovat?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    return false;

                form.synchro = 3;
                Ini.WriteToIni(form.clientFile, "Settings", "ActiveServer", "");
                Ini.WriteToIni(form.clientFile, "Settings", "PendingServer", "");
                Ini.WriteToIni(form.clientFile, "Settings", "LastServer", "");
            }
            return true;
        }
    } //class
} //namespace
