/*
 * Dialog that turns a point on an axis, an axis direction and an angle in degrees into a rotation
 * key for the main form. The constructor allocates the buffer klic and may prefill the point from
 * IdePoi. buttonOk_Click parses the seven boxes and lets Otoceni write the rotation and
 * translation rows into klic. It then points mainF.klic at that same buffer and calls
 * KlicToDialog, so every later apply overwrites memory that the main form already holds.
 * buttonOki_Click does the same and then closes the dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Transformace_bodu
{
	/// <summary>
	/// Zadání klíče otočením kolem osy: bod na ose, směr osy a úhel (pravotočivě kolem směru).
	/// </summary>
	public class FormOsaUhel : Form
	{
		/// <summary>
		/// Raw pointer shared with the main form once a key is applied; the dialog writes into it
		/// on each apply.
		/// </summary>
		public unsafe AffineMatrix *klic;
		public unsafe PointList *IdePoi;
		public Form1 mainF;

		private TextBox[] bod = new TextBox[3];
		private TextBox[] smer = new TextBox[3];
		private TextBox uhel;
		private Button buttonOk;
		private Button buttonOki;

		public unsafe FormOsaUhel(Form1 mainF, PointList *ide)
		{
			// Must run before the prefill below, because the bod boxes are created here and are
			// null until then.
			InitializeComponent();
			klic = (AffineMatrix*)Module1.@new(152);
			if (klic != null) Module1.atp(klic);
			this.mainF = mainF;
			IdePoi = ide;
			// Bod na ose se předvyplní výchozím bodem prvního identického páru (x, y).
			if (IdePoi != null && ((byte**)IdePoi)[1] > ((byte**)IdePoi)[0])
			{
				// Only reached when the second pointer-sized word of IdePoi lies above the first;
				// the row returned by Module1.bwm must hold at least two doubles before its x and
				// y are read.
				double** sour = (double**)Module1.bwm(IdePoi, 0);
				if (sour[1] - sour[0] >= 2)
				{
					bod[0].Text = sour[0][0].ToString();
					bod[1].Text = sour[0][1].ToString();
				}
			}
		}

		private void InitializeComponent()
		{
			string[] osy = { "X", "Y", "Z" };
			AddLabel("Bod na ose:", 12, 15);
			AddLabel("Směr osy:", 12, 45);
			for (int i = 0; i < 3; i++)
			{
				AddLabel(osy[i], 95 + i * 100, 15);
				bod[i] = AddBox(110 + i * 100, 12, "0");
				AddLabel(osy[i], 95 + i * 100, 45);
				smer[i] = AddBox(110 + i * 100, 42, i == 2 ? "1" : "0");
			}
			AddLabel("Úhel otočení:", 12, 75);
			uhel = AddBox(110, 72, "0");
			AddLabel("°", 185, 75);

			this.buttonOk = new Button();
			this.buttonOk.Location = new Point(80, 110);
			this.buttonOk.Size = new Size(115, 34);
			this.buttonOk.Text = "Použít";
			this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
			this.buttonOki = new Button();
			this.buttonOki.Location = new Point(215, 110);
			this.buttonOki.Size = new Size(115, 34);
			this.buttonOki.Text = "Ok";
			this.buttonOki.Click += new EventHandler(this.buttonOki_Click);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.buttonOki);

			this.ClientSize = new Size(420, 155);
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.Name = "FormOsaUhel";
			this.Text = "Otočení kolem osy";
		}

		private void AddLabel(string text, int x, int y)
		{
			Label l = new Label();
			l.AutoSize = true;
			l.Location = new Point(x, y);
			l.Text = text;
			this.Controls.Add(l);
		}

		private TextBox AddBox(int x, int y, string text)
		{
			TextBox t = new TextBox();
			t.Location = new Point(x, y);
			t.Size = new Size(70, 20);
			t.Text = text;
			this.Controls.Add(t);
			return t;
		}

		/// <summary>
		/// Zapíše do řádků klíče (sloty 0-11) otočení o úhel (radiány) kolem osy bodem p se směrem u
		/// (Rodriguesův vzorec); posun drží bod p na místě. Ostatní sloty zůstanou.
		/// </summary>
		internal static unsafe void Otoceni(AffineMatrix *klic, double px, double py, double pz, double ux, double uy, double uz, double uhel)
		{
			// The direction is normalised, so (0, 0, 5) acts like (0, 0, 1); a zero vector has no
			// direction and is rejected.
			double d = Math.Sqrt(ux * ux + uy * uy + uz * uz);
			if (d == 0)
				throw new Exception("Směr osy nesmí být nulový.");
			ux /= d; uy /= d; uz /= d;
			double c = Math.Cos(uhel), s = Math.Sin(uhel), t = 1 - c;
			// Row-major 3×3 matrix R = cI + t·uuᵀ + s·[u]×, with t = 1 - cos.
			double[] r = {
				c + t * ux * ux,      t * ux * uy - s * uz, t * ux * uz + s * uy,
				t * ux * uy + s * uz, c + t * uy * uy,      t * uy * uz - s * ux,
				t * ux * uz - s * uy, t * uy * uz + s * ux, c + t * uz * uz };
			double[] p = { px, py, pz };
			double* k = (double*)klic;
			for (int i = 0; i < 3; i++)
			{
				k[i * 4] = r[i * 3];
				k[i * 4 + 1] = r[i * 3 + 1];
				k[i * 4 + 2] = r[i * 3 + 2];
				// Translation p - R·p keeps p fixed. Example: 90° about z through p = (1, 0, 0)
				// gives R rows (0, -1, 0) and (1, 0, 0), with translation 1 and -1; the point (2,
				// 0, 0) maps to (1, 1, 0).
				k[i * 4 + 3] = p[i] - (r[i * 3] * px + r[i * 3 + 1] * py + r[i * 3 + 2] * pz);
			}
		}

		unsafe void buttonOk_Click(object sender, EventArgs e)
		{
			try
			{
				Module1.atp(klic);
				// The angle box is in degrees and is converted to radians. A parse failure or a
				// zero direction jumps to the message box, so mainF is not updated.
				Otoceni(klic, CyraDex.Lib.Tool.InvariantParse(bod[0].Text), CyraDex.Lib.Tool.InvariantParse(bod[1].Text),
					CyraDex.Lib.Tool.InvariantParse(bod[2].Text), CyraDex.Lib.Tool.InvariantParse(smer[0].Text),
					CyraDex.Lib.Tool.InvariantParse(smer[1].Text), CyraDex.Lib.Tool.InvariantParse(smer[2].Text),
					CyraDex.Lib.Tool.InvariantParse(uhel.Text) * (Math.PI / 180));
				mainF.klic = klic;
				mainF.KlicToDialog();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		void buttonOki_Click(object sender, EventArgs e)
		{
			buttonOk_Click(sender, e);
			// Close runs even after an error, because buttonOk_Click catches its own exceptions.
			Close();
		}
	}
}
