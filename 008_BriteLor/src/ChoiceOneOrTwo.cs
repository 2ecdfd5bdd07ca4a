/*
 * Modal choice between three buttons. The constructor sets the captions of the buttons and the
 * info label, enables the third button only when enable3 is true, and replaces the title unless
 * caption is empty. A click on any button stores its number in choice, sets DialogResult to OK and
 * closes the form. If the window is closed any other way, choice keeps its default 0 and the
 * result is not OK.
 */
namespace BriteLor
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Volba ze tří tlačítek s informačním textem; třetí tlačítko je dostupné jen když enable3.
    /// </summary>
    public class ChoiceOneOrTwo : Form
    {
        /// <summary>Stisknuté tlačítko: 1, 2 nebo 3; 0 když se okno zavřelo bez volby.</summary>
        public int choice;
        private IContainer components;
        private Label labelInfo;
        private Button button1;
        private Button button2;
        private Button button3;

        public ChoiceOneOrTwo(string text1, string text2, string text3, string info, bool enable3, string caption)
        {
            this.InitializeComponent();
            this.button1.Text = text1;
            this.button2.Text = text2;
            this.button3.Text = text3;
            this.button3.Enabled = enable3;
            this.labelInfo.Text = info;
            // An empty caption keeps the title "Volba" set in InitializeComponent; a null caption
            // throws on Length.
            if (caption.Length > 0)
            {
                this.Text = caption;
            }
        }

        private void button_Click(object sender, EventArgs e)
        {
            // Any sender other than button1 or button2 counts as 3, so this handler must stay
            // attached to the three buttons only.
            this.choice = (sender == this.button1) ? 1 : ((sender == this.button2) ? 2 : 3);
            base.DialogResult = DialogResult.OK;
            base.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelInfo = new Label();
            this.button1 = new Button();
            this.button2 = new Button();
            this.button3 = new Button();
            base.SuspendLayout();
            this.labelInfo.Location = new Point(12, 12);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new Size(0x1c0, 0x48);
            this.button1.Location = new Point(12, 0x60);
            this.button1.Name = "button1";
            this.button2.Location = new Point(0xa2, 0x60);
            this.button2.Name = "button2";
            this.button3.Location = new Point(0x132, 0x60);
            this.button3.Name = "button3";
            foreach (Button button in new Button[] { this.button1, this.button2, this.button3 })
            {
                button.Size = new Size(0x8e, 0x2a);
                button.UseVisualStyleBackColor = true;
                button.Click += new EventHandler(this.button_Click);
            }
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x1d0, 0x98);
            base.Controls.Add(this.labelInfo);
            base.Controls.Add(this.button1);
            base.Controls.Add(this.button2);
            base.Controls.Add(this.button3);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "ChoiceOneOrTwo";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Volba";
            base.ResumeLayout(false);
        }
    }
}
