/*
 * Modal login dialog. The constructor puts the given values into the public fields and the text
 * boxes, and only the Ok handler copies the boxes back into _login and _password before closing
 * with OK. Storno or Escape closes with Cancel and leaves the fields as they were given, while the
 * text boxes still hold whatever was typed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BriteLor
{
    /// <summary>
    /// Přihlašovací jméno a heslo. Po Ok jsou v _login a _password, po zrušení tam zůstanou
    /// původní hodnoty.
    /// </summary>
    public class FormLogin : Form
    {
        public TextBox login;
        public TextBox password;
        public string _login;
        public string _password;
        private Label labelLogin;
        private Label labelPassword;
        private Button buttonOk;
        private Button buttonStorno;

        public FormLogin() : this("", "")
        {
        }

        public FormLogin(string login, string password)
        {
            InitializeComponent();
            this._login = login;
            this._password = password;
            this.login.Text = login;
            this.password.Text = password;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            this._login = this.login.Text;
            this._password = this.password.Text;
            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            this.labelLogin = new Label();
            this.labelPassword = new Label();
            this.login = new TextBox();
            this.password = new TextBox();
            this.buttonOk = new Button();
            this.buttonStorno = new Button();
            this.SuspendLayout();
            this.labelLogin.AutoSize = true;
            this.labelLogin.Location = new Point(12, 18);
            this.labelLogin.Text = "Jméno:";
            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new Point(12, 50);
            this.labelPassword.Text = "Heslo:";
            this.login.Location = new Point(80, 15);
            this.login.Size = new Size(200, 20);
            this.login.TabIndex = 0;
            this.password.Location = new Point(80, 47);
            this.password.Size = new Size(200, 20);
            this.password.TabIndex = 1;
            this.password.UseSystemPasswordChar = true;
            this.buttonOk.Location = new Point(124, 85);
            this.buttonOk.Size = new Size(75, 26);
            this.buttonOk.TabIndex = 2;
            this.buttonOk.Text = "Ok";
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            this.buttonStorno.DialogResult = DialogResult.Cancel;
            this.buttonStorno.Location = new Point(205, 85);
            this.buttonStorno.Size = new Size(75, 26);
            this.buttonStorno.TabIndex = 3;
            this.buttonStorno.Text = "Storno";
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonStorno;
            this.ClientSize = new Size(294, 123);
            this.Controls.Add(this.labelLogin);
            this.Controls.Add(this.labelPassword);
            this.Controls.Add(this.login);
            this.Controls.Add(this.password);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonStorno);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Přihlášení";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
