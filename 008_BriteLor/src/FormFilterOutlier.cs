/*
 * Outlier filter: checks N and D, then runs cloud_viewer.exe with "-s" to build filOut from
 * tmpBod.
 */
using System;
using System.IO;
using System.Windows.Forms;
using CyraDex.DMT;
using CyraDex.Lib;


namespace BriteLor
{
	public partial class FormFilterOutlier : FormDownsampleBase
	{
		public FormFilterOutlier()
		{
			InitializeComponent();
		}
		
		protected override int DoIt()
		{
			int stdOut = 0;
			try
			{
				// A value that parses to zero, or text with a quote, space or tab, is rejected,
				// since it goes into the command line unquoted.
				if (Tool.InvariantParse(N.Text) == 0 || N.Text.IndexOfAny(new[] { '"', ' ', '\t' }) >= 0)
				{
					MessageBox.Show("Hodnota N je špatně zadána!");
					return 0;
				}
				if (Tool.InvariantParse(k.Text) == 0 || k.Text.IndexOfAny(new[] { '"', ' ', '\t' }) >= 0)
				{
					MessageBox.Show("Hodnota k je špatně zadána!");
					return 0;
				}

				string parm = "\"" + Path.ChangeExtension(tmpBod, null) + "\" \"" + Path.ChangeExtension(filOut, ".bod") + "\" " + N.Text + " " + k.Text;

				stdOut = Tools.RunProcess(runfile, "-s " + parm, 0);
			}
			catch (Exception x)
			{
				MessageBox.Show(x.Message);
			}
			return stdOut;
		}
	}
}
