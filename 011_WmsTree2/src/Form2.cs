/*
 * Lets the user manage the owning form's list of servers: a multi-select list box shows the
 * owner's jmena, and buttons delete the selected entries, add preset entries, move one entry up or
 * down, or edit one entry. Each change goes either through the owning form or straight into the
 * "SRVList" section of the owner's clientFile. After each change, RefreshList rebuilds the list
 * box. The up, down and edit buttons are enabled only when exactly one item is selected. The
 * delete button is enabled when at least one item is selected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using BriteLor.CodeProject.Dialog;
using CyraDex.Lib;
using WmsDownL;

namespace WmsTree2
{
    public class Form2 : Form
    {
        private IContainer components;

        private Button button1;

        private Button button2;

        private ListBox listBox;

        private Button upButton;

        private Button downButton;

        private Button buttonEdit;

        /// <summary>
        /// Owning form, set once in the constructor. It supplies jmena and clientFile and performs
        /// the delete, add and combo-refresh operations.
        /// </summary>
        private Form1 form;

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form2));
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.listBox = new System.Windows.Forms.ListBox();
			this.upButton = new System.Windows.Forms.Button();
			this.downButton = new System.Windows.Forms.Button();
			this.buttonEdit = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// button1
			// 
			resources.ApplyResources(this.button1, "button1");
			this.button1.Name = "button1";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new System.EventHandler(this.buttonSmazat);
			// 
			// button2
			// 
			resources.ApplyResources(this.button2, "button2");
			this.button2.Name = "button2";
			this.button2.UseVisualStyleBackColor = true;
			this.button2.Click += new System.EventHandler(this.buttonPridatprednastavene);
			// 
			// listBox
			// 
			resources.ApplyResources(this.listBox, "listBox");
			this.listBox.Name = "listBox";
			this.listBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.listBox.SelectedIndexChanged += new System.EventHandler(this.listBox_SelectedIndexChanged);
			// 
			// upButton
			// 
			resources.ApplyResources(this.upButton, "upButton");
			this.upButton.Name = "upButton";
			this.upButton.UseVisualStyleBackColor = true;
			this.upButton.Click += new System.EventHandler(this.upButton_Click);
			// 
			// downButton
			// 
			resources.ApplyResources(this.downButton, "downButton");
			this.downButton.Name = "downButton";
			this.downButton.UseVisualStyleBackColor = true;
			this.downButton.Click += new System.EventHandler(this.downButton_Click);
			// 
			// buttonEdit
			// 
			resources.ApplyResources(this.buttonEdit, "buttonEdit");
			this.buttonEdit.Name = "buttonEdit";
			this.buttonEdit.UseVisualStyleBackColor = true;
			this.buttonEdit.Click += new System.EventHandler(this.buttonEdit_Click);
			// 
			// Form2
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.buttonEdit);
			this.Controls.Add(this.downButton);
			this.Controls.Add(this.upButton);
			this.Controls.Add(this.listBox);
			this.Controls.Add(this.button2);
			this.Controls.Add(this.button1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "Form2";
			this.TopMost = true;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form2_FormClosing);
			this.ResumeLayout(false);

		}

        public Form2(Form1 form)
        {
            try
            {
                // Must be assigned before RefreshList runs, because RefreshList reads form.jmena.
                // Any exception is shown in an error box rather than rethrown.
                this.form = form;
                this.InitializeComponent();
                this.RefreshList(-1);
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
                // SelectedIndices can hold several indices because the list uses MultiExtended
                // selection. They are passed to the owner as ints.
                this.form.DeleteServiceFromIni(this.listBox.SelectedIndices.Cast<int>());
                this.RefreshList(-1);
            }
            catch (Exception ex)
            {
                ErrBox.Show(ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Asks the owner to refresh its combo before copying jmena into the list box. A
        /// selectedIndex of -1 leaves nothing selected.
        /// </summary>
        private void RefreshList(int selectedIndex)
        {
            this.form.RefreshComboServers(-1);
            List<string> list = new List<string>();
            for (int i = 0; i < this.form.jmena.Count; i++)
            {
                list.Add(this.form.jmena[i]);
            }
            this.listBox.Items.Clear();
            this.listBox.Items.AddRange(list.ToArray());
            // Clear and AddRange leave no selection, so the handler is called directly to disable
            // the buttons. Setting SelectedIndex afterwards raises the event again and re-enables
            // them.
            this.listBox_SelectedIndexChanged(null, null);
            if (selectedIndex > -1)
            {
                this.listBox.SelectedIndex = selectedIndex;
            }
        }

        private void buttonPridatprednastavene(object sender, EventArgs e)
        {
            try
            {
                this.form.PridatPrednastavene();
                this.RefreshList(-1);
            }
            catch (Exception ex)
            {
                ErrBox.Show(ex.Message + ex.StackTrace);
            }
        }

        private void listBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool flag = this.listBox.SelectedIndices.Count == 1;
            this.upButton.Enabled = flag;
            this.downButton.Enabled = flag;
            this.buttonEdit.Enabled = flag;
            this.button1.Enabled = (this.listBox.SelectedIndices.Count > 0);
        }

        private void upButton_Click(object sender, EventArgs e)
        {
            this.UpDown(-1);
        }

        private void downButton_Click(object sender, EventArgs e)
        {
            this.UpDown(1);
        }

        /// <summary>
        /// okolik is -1 for up and +1 for down. The same pair is swapped in both the key list and
        /// the value list, and the section is written back. This relies on list box index i
        /// matching the i-th SRVList entry. Example: selected 2, okolik -1 swaps entries 1 and 2,
        /// then selects 1. The first item cannot move up and the last cannot move down.
        /// </summary>
        private void UpDown(int okolik)
        {
            int selectedIndex = this.listBox.SelectedIndex;
            if (selectedIndex + okolik >= 0 && selectedIndex + okolik <= this.listBox.Items.Count - 1)
            {
                ArrayList arrayList = new ArrayList();
                ArrayList arrayList2 = new ArrayList();
                Ini.ReadSectFromIni(this.form.clientFile, "SRVList", arrayList, arrayList2);
                object value = arrayList[selectedIndex + okolik];
                arrayList[selectedIndex + okolik] = arrayList[selectedIndex];
                arrayList[selectedIndex] = value;
                value = arrayList2[selectedIndex + okolik];
                arrayList2[selectedIndex + okolik] = arrayList2[selectedIndex];
                arrayList2[selectedIndex] = value;
                Ini.WriteSectToIni(this.form.clientFile, "SRVList", arrayList, arrayList2);
                // The argument is evaluated before RefreshList clears the list, so SelectedIndex
                // here is still the old index.
                this.RefreshList(this.listBox.SelectedIndex + okolik);
            }
        }

        private void listBox_DrawItem(object sender, DrawItemEventArgs e)
        {
        }

        private void Form2_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Clears the selection in the owner's server combo when this window closes.
            this.form.ComboServersNoSelectedIndex();
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void buttonEdit_Click(object sender, EventArgs e)
        {
            List<string> list = new List<string>();
            List<string> list2 = new List<string>();
            Ini.ReadSectFromIni(this.form.clientFile, "SRVList", list, list2);
            bool wmtson;
            // The entry's own settings live in the section "SRV\" plus its key, where the WMTS
            // flag is read.
            string sekce = "SRV\\" + list[this.listBox.SelectedIndex];
            Ini.ReadFromIniBool(this.form.clientFile, sekce, "WMTS", out wmtson);
            Sluzba sluzba = new Sluzba(list[this.listBox.SelectedIndex], list2[this.listBox.SelectedIndex], wmtson);
            FormNovaSluzba dlg = new FormNovaSluzba(this.form, sluzba,this.listBox.SelectedIndex);
            // Opens a modal edit dialog with the current key, value, WMTS flag and index.
            // Afterwards the list is reloaded with the same index reselected.
            DlgBox.ShowDialog(dlg);
            this.RefreshList(this.listBox.SelectedIndex);
        }


    }
}
