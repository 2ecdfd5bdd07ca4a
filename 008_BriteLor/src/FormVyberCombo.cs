/*
 * Modal choice of one item and one column from two drop-down lists. Each list preselects its first
 * entry when it is not empty, and Ok copies both selected indices into the public fields. After
 * Storno, both fields stay -1.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BriteLor
{
    /// <summary>
    /// Výběr položky ze seznamu coList a sloupce ze seznamu sloupce.
    /// </summary>
    public class FormVyberCombo : Form
    {
        public int selectedIndexCo = -1;
        public int selectedIndexSloupec = -1;
        private Label label;
        private Label labelSl;
        private ComboBox comboCo;
        private ComboBox comboSl;
        private Button buttonOk;
        private Button buttonStorno;

        public FormVyberCombo(string popis, string[] coList, string[] sloupce)
        {
            InitializeComponent();
            label.Text = popis;
            comboCo.Items.AddRange(coList);
            comboSl.Items.AddRange(sloupce);
            // Because of this preselection and the DropDownList style, Ok returns -1 only for a
            // list that is empty.
            if (comboCo.Items.Count > 0) comboCo.SelectedIndex = 0;
            if (comboSl.Items.Count > 0) comboSl.SelectedIndex = 0;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            selectedIndexCo = comboCo.SelectedIndex;
            selectedIndexSloupec = comboSl.SelectedIndex;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            this.label = new Label();
            this.labelSl = new Label();
            this.comboCo = new ComboBox();
            this.comboSl = new ComboBox();
            this.buttonOk = new Button();
            this.buttonStorno = new Button();
            this.SuspendLayout();
            this.label.AutoSize = true;
            this.label.Location = new Point(12, 12);
            this.comboCo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboCo.Location = new Point(12, 32);
            this.comboCo.Size = new Size(360, 21);
            this.comboCo.TabIndex = 0;
            this.labelSl.AutoSize = true;
            this.labelSl.Location = new Point(12, 66);
            this.labelSl.Text = "Sloupec:";
            this.comboSl.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboSl.Location = new Point(12, 86);
            this.comboSl.Size = new Size(360, 21);
            this.comboSl.TabIndex = 1;
            this.buttonOk.Location = new Point(196, 126);
            this.buttonOk.Size = new Size(85, 28);
            this.buttonOk.TabIndex = 2;
            this.buttonOk.Text = "Ok";
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            this.buttonStorno.DialogResult = DialogResult.Cancel;
            this.buttonStorno.Location = new Point(287, 126);
            this.buttonStorno.Size = new Size(85, 28);
            this.buttonStorno.TabIndex = 3;
            this.buttonStorno.Text = "Storno";
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonStorno;
            this.ClientSize = new Size(384, 166);
            this.Controls.Add(this.label);
            this.Controls.Add(this.comboCo);
            this.Controls.Add(this.labelSl);
            this.Controls.Add(this.comboSl);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonStorno);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Výběr";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
