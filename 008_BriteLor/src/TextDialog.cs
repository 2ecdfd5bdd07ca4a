/*
 * Collects a free-text question in a multi-line box and can prefill it from earlier questions.
 * SetLastQueries fills a drop-down from the non-empty questions of a DataCollector and enables the
 * drop-down only when it has entries; picking an entry copies it into the box. OK copies the box
 * into text and sets clickedOk.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BriteLor
{
    /// <summary>
    /// Zadání dotazu pro AI asistenta; předchozí dotazy lze vybrat ze seznamu.
    /// </summary>
    public class TextDialog : Form
    {
        public bool clickedOk;
        /// <summary>
        /// Stays empty unless OK is clicked; Storno leaves text and clickedOk untouched.
        /// </summary>
        public string text = "";
        private ComboBox lastQueries;
        private TextBox textBox;
        private Button buttonOk;
        private Button buttonStorno;

        public TextDialog(string title)
        {
            InitializeComponent();
            this.Text = title;
        }

        public void SetLastQueries(DataCollector dataCollector)
        {
            // The list is cleared first, so calling again replaces it instead of appending. A null
            // collector leaves the list empty and its Enabled state unchanged.
            lastQueries.Items.Clear();
            if (dataCollector == null)
                return;
            // Empty questions are skipped, and repeated questions are listed each time they occur.
            foreach (CollectedData d in dataCollector)
                if (!string.IsNullOrEmpty(d.question))
                    lastQueries.Items.Add(d.question);
            lastQueries.Enabled = lastQueries.Items.Count > 0;
        }

        private void lastQueries_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Picking an entry replaces whatever is currently in the box.
            if (lastQueries.SelectedItem != null)
                textBox.Text = lastQueries.SelectedItem.ToString();
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            text = textBox.Text;
            clickedOk = true;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            this.lastQueries = new ComboBox();
            this.textBox = new TextBox();
            this.buttonOk = new Button();
            this.buttonStorno = new Button();
            this.SuspendLayout();
            this.lastQueries.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lastQueries.DropDownStyle = ComboBoxStyle.DropDownList;
            this.lastQueries.Enabled = false;
            this.lastQueries.Location = new Point(12, 12);
            this.lastQueries.Size = new Size(476, 21);
            this.lastQueries.SelectedIndexChanged += new EventHandler(this.lastQueries_SelectedIndexChanged);
            this.textBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.textBox.Location = new Point(12, 42);
            this.textBox.Multiline = true;
            this.textBox.ScrollBars = ScrollBars.Vertical;
            this.textBox.Size = new Size(476, 150);
            this.textBox.TabIndex = 0;
            this.buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonOk.Location = new Point(302, 202);
            this.buttonOk.Size = new Size(90, 28);
            this.buttonOk.TabIndex = 1;
            this.buttonOk.Text = "Ok";
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            this.buttonStorno.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonStorno.DialogResult = DialogResult.Cancel;
            this.buttonStorno.Location = new Point(398, 202);
            this.buttonStorno.Size = new Size(90, 28);
            this.buttonStorno.TabIndex = 2;
            this.buttonStorno.Text = "Storno";
            this.CancelButton = this.buttonStorno;
            this.ClientSize = new Size(500, 242);
            this.Controls.Add(this.lastQueries);
            this.Controls.Add(this.textBox);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonStorno);
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
