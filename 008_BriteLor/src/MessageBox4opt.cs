/*
 * Asks a question with four answers and returns the chosen answer as a MessageBox4optResult. The
 * static Show builds the dialog, runs it modally, reads the stored result and then disposes the
 * form. Each of the four buttons is added in order to a flow panel; a click writes the button's
 * own value into the result field and closes the dialog.
 */
namespace BriteLor
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>Výsledky volání spravovaného kódu, jak je čte nativní hostitel.</summary>
    public static class UnmanagedCallToManaged
    {
        /// <summary>Tlačítko zvolené v MessageBox4opt.</summary>
        public enum MessageBox4optResult
        {
            Yes,
            YesToAll,
            No,
            NoToAll
        }
    }

    /// <summary>
    /// Otázka se čtyřmi odpověďmi: Ano, Ano všem, Ne, Ne všem. Zavření okna bez volby je Ne.
    /// </summary>
    public class MessageBox4opt : Form
    {
        private IContainer components;
        private Label labelText;
        private FlowLayoutPanel panelButtons;
        /// <summary>
        /// Show returns this starting value when the dialog closes by any means other than a
        /// button, such as the title-bar close box.
        /// </summary>
        private UnmanagedCallToManaged.MessageBox4optResult result = UnmanagedCallToManaged.MessageBox4optResult.No;

        public static UnmanagedCallToManaged.MessageBox4optResult Show(string text)
        {
            using (MessageBox4opt box = new MessageBox4opt(text))
            {
                box.ShowDialog();
                // The result is a plain field, so reading it after ShowDialog and before the using
                // block disposes the form is enough.
                return box.result;
            }
        }

        private MessageBox4opt(string text)
        {
            this.InitializeComponent();
            this.labelText.Text = text;
            this.AddButton("Ano", UnmanagedCallToManaged.MessageBox4optResult.Yes);
            this.AddButton("Ano všem", UnmanagedCallToManaged.MessageBox4optResult.YesToAll);
            this.AddButton("Ne", UnmanagedCallToManaged.MessageBox4optResult.No);
            this.AddButton("Ne všem", UnmanagedCallToManaged.MessageBox4optResult.NoToAll);
        }

        private void AddButton(string text, UnmanagedCallToManaged.MessageBox4optResult value)
        {
            Button button = new Button();
            // The enum name is appended to the button name, giving names like buttonYesToAll.
            button.Name = "button" + value;
            button.Text = text;
            button.Size = new Size(0x5a, 0x17);
            button.UseVisualStyleBackColor = true;
            // The lambda captures this call's value parameter, so each button keeps its own
            // answer.
            button.Click += (sender, e) =>
            {
                this.result = value;
                base.DialogResult = DialogResult.OK;
                base.Close();
            };
            // The flow panel lays buttons out in the order they are added, so they read Ano, Ano
            // všem, Ne, Ne všem from left to right.
            this.panelButtons.Controls.Add(button);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets a fixed pixel layout: a 380×64 text label above a 380×32 button row in a 404×128
        /// client area. The sizes are written in hex, so 0x17c is 380.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelText = new Label();
            this.panelButtons = new FlowLayoutPanel();
            base.SuspendLayout();
            this.labelText.Location = new Point(12, 12);
            this.labelText.Name = "labelText";
            this.labelText.Size = new Size(0x17c, 0x40);
            this.panelButtons.Location = new Point(12, 0x54);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new Size(0x17c, 0x20);
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x194, 0x80);
            base.Controls.Add(this.labelText);
            base.Controls.Add(this.panelButtons);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "MessageBox4opt";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Dotaz";
            base.ResumeLayout(false);
        }
    }
}
