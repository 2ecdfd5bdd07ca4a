/*
 * Shows the FormVyber dialog for the given files as a modal window; on OK it copies the dialog's
 * check box state into sDB and its selected indices into vybrane and returns true, otherwise it
 * returns false and leaves both unchanged.
 */
using System.Windows.Forms;

namespace BriteLor
{
    public class FormVyberTool
    {
        public static bool ShowVyber(string[] inputFiles, ref int[] vybrane, ref bool sDB)
        {
            try
            {
                DialogResult sbFormResult = DialogResult.None;
                FormVyber sbForm = new FormVyber(inputFiles);
                sbFormResult = sbForm.ShowDialog();
                if (sbFormResult == DialogResult.OK)
                {
                    sDB = sbForm.sDBCheck.Checked;
                    vybrane = sbForm.selectedIndices;
                }
                else
                {
                    return false;
                }
                return true;
            }
            catch
            {
                throw;
            }
        }
    }
}
