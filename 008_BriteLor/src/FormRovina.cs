/*
 * Plane filter: checks the tolerance, then runs cloud_viewer.exe with "-r" on tmpBod to write
 * filOut.bod.
 */
using System;
using System.IO;
using System.Windows.Forms;
using CyraDex.DMT;
using CyraDex.Lib;


namespace BriteLor
{
	public partial class FormRovina : FormDownsampleBase
	{
		public FormRovina()
		{
			InitializeComponent();
		}
		
		protected override int DoIt()
		{
			int stdOut = 0;
			try
			{
				// A tolerance that parses to zero, or one with a quote, space or tab, is refused,
				// since the raw text is appended to the command line.
				if (Tool.InvariantParse(tolerance.Text) == 0 || tolerance.Text.IndexOfAny(new[] { '"', ' ', '\t' }) >= 0)
				{
					MessageBox.Show("Hodnota tolerance je špatně zadána!");
					return 0;
				}

				string parm = "\"" + Path.ChangeExtension(tmpBod, null) + "\" \"" + Path.ChangeExtension(filOut, ".bod") + "\" " + tolerance.Text;

				stdOut = Tools.RunProcess(runfile, "-r " + parm, 0);
			}
			catch (Exception x)
			{
				MessageBox.Show(x.Message);
			}
			return stdOut;
		}
	}
}
