/*
 * Constructing this object shows FormGenerateLetter modally with the given table text and
 * delimiter. The constructor returns only after the form closes.
 */
using System.Windows.Forms;
using Ionic.Zip;

namespace BriteLor
{
    public class OpenGenerateLetterDialog
    {
        public OpenGenerateLetterDialog(string tab,string delimiter)
        {
            var dialog = new FormGenerateLetter();
            dialog.SetTableText(tab, delimiter);
            dialog.ShowDialog();
        }

    }
}
