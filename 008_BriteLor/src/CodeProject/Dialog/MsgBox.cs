/*
 * Shows message boxes and dialogs with a chosen owner window. MsgBox uses the application's active
 * form as owner, or shows the box without an owner when no form is active. MsgBoxTop and ErrBox
 * get a hidden topmost form from TopOwner, show the box over it and dispose it afterwards, so the
 * message appears above other windows. DlgBox does the same for dialogs: a Form is made topmost
 * itself, and a CommonDialog gets a temporary topmost owner.
 */
using System.Windows.Forms;

namespace BriteLor.CodeProject.Dialog
{
    /// <summary>
    /// Zpráva nad aktivním oknem programu.
    /// </summary>
    public static class MsgBox
    {
        public static DialogResult Show(string text)
        {
            return Show(text, "", MessageBoxButtons.OK, MessageBoxIcon.None);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // Form.ActiveForm is null while another application has focus, hence the fallback
            // without an owner.
            Form owner = Form.ActiveForm;
            if (owner == null)
                return MessageBox.Show(text, caption, buttons, icon);
            return MessageBox.Show(owner, text, caption, buttons, icon);
        }
    }

    /// <summary>
    /// Zpráva vždy navrchu, i nad oknem hostitele.
    /// </summary>
    public static class MsgBoxTop
    {
        public static DialogResult Show(string text)
        {
            return Show(text, "", MessageBoxButtons.OK, MessageBoxIcon.None);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // The owner form is never shown itself; the using block disposes it as soon as the
            // message box returns.
            using (Form owner = DlgBox.TopOwner())
                return MessageBox.Show(owner, text, caption, buttons, icon);
        }
    }

    /// <summary>
    /// Chybové hlášení (navrchu).
    /// </summary>
    public static class ErrBox
    {
        public static DialogResult Show(string text)
        {
            return MsgBoxTop.Show(text, "Chyba", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Modální dialog navrchu, i nad oknem hostitele.
    /// </summary>
    public static class DlgBox
    {
        public static DialogResult ShowDialog(Form dialog)
        {
            dialog.TopMost = true;
            // Only the WinForms default position is replaced, so a start position the caller set
            // explicitly is kept.
            if (dialog.StartPosition == FormStartPosition.WindowsDefaultLocation)
                dialog.StartPosition = FormStartPosition.CenterScreen;
            return dialog.ShowDialog();
        }

        public static DialogResult ShowDialog(CommonDialog dialog)
        {
            using (Form owner = TopOwner())
                return dialog.ShowDialog(owner);
        }

        /// <summary>
        /// Neviditelný vlastník navrchu, pod kterým se okno zobrazí.
        /// </summary>
        internal static Form TopOwner()
        {
            Form owner = new Form();
            owner.TopMost = true;
            owner.ShowInTaskbar = false;
            owner.StartPosition = FormStartPosition.CenterScreen;
            return owner;
        }
    }
}
