/*
 * Builds a coordinate transformation key from identical point pairs typed into a grid and passes
 * it to the main form. The user picks one pair plus an angle, two pairs, or three pairs, and
 * picking a mode resizes the grid and prefills it from the native list IdePoi. Applying runs the
 * matching Klic method, which reads cells through GetCell and writes six coefficients into the
 * native klic block. That same block, allocated once in the constructor, is then handed to mainF.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Transformace_bodu;

namespace Transformace_bodu
{
	public partial class FormIdenticke : Form
	{
		/// <summary>
		/// Native key block, allocated once in the constructor and overwritten in place by every
		/// Klic method; mainF receives this same pointer, so it also sees later recalculations.
		/// </summary>
		public unsafe AffineMatrix *klic;
		/// <summary>
		/// Not assigned in this class: the caller must set it before the form loads, because
		/// FormIdent_Load triggers adjustGridView, which reads it.
		/// </summary>
		public unsafe PointList *IdePoi;
		public Form1 mainF;

		private DataGridViewTextBoxColumn Column1;

		private DataGridViewTextBoxColumn Column2;

		private DataGridViewTextBoxColumn Column3;

		private Button buttonOki;

		private Label label1;

		private DataGridViewTextBoxColumn Column4;

		private Label label2;

		private TextBox uhel;

		private RadioButton radio1par;

		private RadioButton radio3pary;

		private RadioButton radio2pary;

		private DataGridView identGrid;

		private Button buttonOk;

		private System.ComponentModel.Container components;
		
		public unsafe FormIdenticke(Form1 mainF)
		{
			InitializeComponent();
			
			// atp runs only if the allocation returned non-null; each Klic method makes the same
			// call before filling coefficients.
			klic = (AffineMatrix*)Module1.@new(152);
			
			if (klic != null) Module1.atp(klic);
			this.mainF = mainF;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		private void InitializeComponent()
		{
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
			this.label2 = new System.Windows.Forms.Label();
			this.uhel = new System.Windows.Forms.TextBox();
			this.radio1par = new System.Windows.Forms.RadioButton();
			this.radio3pary = new System.Windows.Forms.RadioButton();
			this.radio2pary = new System.Windows.Forms.RadioButton();
			this.identGrid = new System.Windows.Forms.DataGridView();
			this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonOki = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.identGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.label2.Location = new System.Drawing.Point(310, 23);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(14, 20);
			this.label2.TabIndex = 49;
			this.label2.Text = "°";
			// 
			// uhel
			// 
			this.uhel.BackColor = System.Drawing.SystemColors.Menu;
			this.uhel.Location = new System.Drawing.Point(279, 24);
			this.uhel.Name = "uhel";
			this.uhel.Size = new System.Drawing.Size(34, 20);
			this.uhel.TabIndex = 48;
			// 
			// radio1par
			// 
			this.radio1par.AutoSize = true;
			this.radio1par.Location = new System.Drawing.Point(40, 26);
			this.radio1par.Name = "radio1par";
			this.radio1par.Size = new System.Drawing.Size(234, 17);
			this.radio1par.TabIndex = 47;
			this.radio1par.Text = "Mám 1 pár identických bodů a úhel otočení:";
			this.radio1par.UseVisualStyleBackColor = true;
			this.radio1par.CheckedChanged += new System.EventHandler(this.adjustGridView);
			// 
			// radio3pary
			// 
			this.radio3pary.AutoSize = true;
			this.radio3pary.Location = new System.Drawing.Point(40, 70);
			this.radio3pary.Name = "radio3pary";
			this.radio3pary.Size = new System.Drawing.Size(264, 17);
			this.radio3pary.TabIndex = 38;
			this.radio3pary.Text = "Mám 3 páry identických bodů (afinní transformace)";
			this.radio3pary.UseVisualStyleBackColor = true;
			this.radio3pary.CheckedChanged += new System.EventHandler(this.adjustGridView);
			// 
			// radio2pary
			// 
			this.radio2pary.AutoSize = true;
			this.radio2pary.Location = new System.Drawing.Point(40, 47);
			this.radio2pary.Name = "radio2pary";
			this.radio2pary.Size = new System.Drawing.Size(325, 17);
			this.radio2pary.TabIndex = 37;
			this.radio2pary.Text = "Mám 2 páry identických bodů (posun, otočerní, změna měřítka)";
			this.radio2pary.UseVisualStyleBackColor = true;
			this.radio2pary.CheckedChanged += new System.EventHandler(this.adjustGridView);
			// 
			// identGrid
			// 
			this.identGrid.AllowUserToAddRows = false;
			this.identGrid.AllowUserToDeleteRows = false;
			this.identGrid.AllowUserToResizeColumns = false;
			this.identGrid.AllowUserToResizeRows = false;
			this.identGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2,
            this.Column3,
            this.Column4});
			this.identGrid.Location = new System.Drawing.Point(36, 113);
			this.identGrid.Name = "identGrid";
			this.identGrid.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			this.identGrid.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.identGrid.ShowEditingIcon = false;
			this.identGrid.Size = new System.Drawing.Size(445, 94);
			this.identGrid.TabIndex = 36;
			// 
			// Column1
			// 
			dataGridViewCellStyle1.Format = "N3";
			dataGridViewCellStyle1.NullValue = null;
			this.Column1.DefaultCellStyle = dataGridViewCellStyle1;
			this.Column1.HeaderText = "Y (vstupní)";
			this.Column1.Name = "Column1";
			// 
			// Column2
			// 
			dataGridViewCellStyle2.Format = "N3";
			dataGridViewCellStyle2.NullValue = null;
			this.Column2.DefaultCellStyle = dataGridViewCellStyle2;
			this.Column2.HeaderText = "X (vstupní)";
			this.Column2.Name = "Column2";
			// 
			// Column3
			// 
			dataGridViewCellStyle3.Format = "N3";
			dataGridViewCellStyle3.NullValue = null;
			this.Column3.DefaultCellStyle = dataGridViewCellStyle3;
			this.Column3.HeaderText = "Y\' (cílový)";
			this.Column3.Name = "Column3";
			// 
			// Column4
			// 
			dataGridViewCellStyle4.Format = "N3";
			dataGridViewCellStyle4.NullValue = null;
			this.Column4.DefaultCellStyle = dataGridViewCellStyle4;
			this.Column4.HeaderText = "X\' (cílový)";
			this.Column4.Name = "Column4";
			// 
			// buttonOk
			// 
			this.buttonOk.Location = new System.Drawing.Point(114, 223);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new System.Drawing.Size(115, 34);
			this.buttonOk.TabIndex = 70;
			this.buttonOk.Text = "Použít";
			this.buttonOk.UseVisualStyleBackColor = true;
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// buttonOki
			// 
			this.buttonOki.Location = new System.Drawing.Point(250, 223);
			this.buttonOki.Name = "buttonOki";
			this.buttonOki.Size = new System.Drawing.Size(115, 34);
			this.buttonOki.TabIndex = 71;
			this.buttonOki.Text = "Ok";
			this.buttonOki.UseVisualStyleBackColor = true;
			this.buttonOki.Click += new System.EventHandler(this.buttonOki_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(330, 27);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(91, 13);
			this.label1.TabIndex = 72;
			this.label1.Text = " (posun, otočerní)";
			// 
			// FormIdenticke
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(505, 269);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.buttonOki);
			this.Controls.Add(this.identGrid);
			this.Controls.Add(this.radio2pary);
			this.Controls.Add(this.radio1par);
			this.Controls.Add(this.radio3pary);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.uhel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "FormIdenticke";
			this.Text = "Zadání identických bodů";
			this.Load += new System.EventHandler(this.FormIdent_Load);
			((System.ComponentModel.ISupportInitialize)(this.identGrid)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	
		/// <summary>
		/// Rotation plus shift through the single pair: the angle is entered in degrees and
		/// converted to radians, and B0 and B1 pin the input point onto the target. Example: cells
		/// 2, 1, 10, 20 at 90° give cos≈0 and sin=1, so B0 = 20 + 2 = 22 and B1 = 10 − 1 = 9.
		/// Check: 0·1 − 1·2 + 22 = 20 and 1·1 + 0·2 + 9 = 10.
		/// </summary>
		unsafe void Klic1par()
		{
			Module1.atp(klic);
			identGrid.RowCount = 1;
			
			
			double     sinu,cosu;
			double     x1=GetCell(0, 0);
			double     y1=GetCell(0, 1);
			double     x2=GetCell(0, 2);
			double     y2=GetCell(0, 3);
			double     uhel=CyraDex.Lib.Tool.InvariantParse(this.uhel.Text)*(Math.PI/180);
			
			
			cosu=Math.Cos(uhel);
			klic->A00=cosu;
			sinu=Math.Sin(uhel);
			klic->A01=-sinu;
			klic->A10=sinu;
			klic->A11=cosu;
			klic->B0=y2-cosu*y1+sinu*x1;
			klic->B1=x2-sinu*y1-cosu*x1;
		}


		/// <summary>
		/// Similarity key: cosu and pozmer are scale·cos and scale·sin of the turn that carries the
		/// input difference vector onto the target difference vector, and the shift again pins the
		/// first pair. Example: dx=0, dy=1, xd=2, yd=0 give det=1, pozmer=2, cosu=0, which is scale
		/// 2 with a 90° turn.
		/// </summary>
		unsafe void Klic2pary()
		{
			Module1.atp(klic);
			identGrid.RowCount = 2;

			double  cosu,pozmer,det;
			double  dx,dy,xd,yd;
			double  x1=GetCell(0, 0);
			double  y1=GetCell(0, 1);
			double  x2=GetCell(0, 2);
			double  y2=GetCell(0, 3);
			double  x1d=GetCell(1, 0);
			double  y1d=GetCell(1, 1);
			double  x2d=GetCell(1, 2);
			double  y2d=GetCell(1, 3);
			
			dx=x1d-x1;
			dy=y1d-y1;
			xd=x2d-x2;
			yd=y2d-y2;
			// det is the squared length of the input difference; if both input points coincide it
			// is 0, and the double division yields NaN or infinity instead of throwing.
			det=dx*dx+dy*dy;
			
			pozmer=(xd*dy-yd*dx)/det;
			cosu=(xd*dx+yd*dy)/det;
			
			klic->A00=cosu;
			klic->A01=-pozmer;
			klic->A10=pozmer;
			klic->A11=cosu;
			klic->B0=y2-cosu*y1+pozmer*x1;
			klic->B1=x2-pozmer*y1-cosu*x1;
		}


		unsafe void Klic3pary()
		{
			Module1.atp(klic);
			identGrid.RowCount = 3;

			// Afinní klíč X' = A00*X + A01*Y + B0, Y' = A10*X + A11*Y + B1 ze soustavy tří rovnic
			// [X Y 1] pro každý pár; sloupce mřížky jsou Y, X, Y', X'.
			double* mat = stackalloc double[9];
			double* prave = stackalloc double[6];
			double* vysl = stackalloc double[6];
			for (int i = 0; i < 3; i++)
			{
				mat[i * 3] = GetCell(i, 1);
				mat[i * 3 + 1] = GetCell(i, 0);
				mat[i * 3 + 2] = 1;
				prave[i * 2] = GetCell(i, 3);
				prave[i * 2 + 1] = GetCell(i, 2);
			}
			if (Module1.InvertMatrixLU(klic, mat, 3) != 0)
				throw new Exception("Identické body leží na přímce, afinní klíč nelze určit.");
			// vysl is read as a 3×2 row-major block: its first column supplies A00, A01, B0 and
			// its second A10, A11, B1, in the same order as the two right-hand sides in prave.
			Module1.MultiplyMatrixVectors(klic, vysl, mat, prave, 3, 3, 2);
			klic->A00=vysl[0];
			klic->A01=vysl[2];
			klic->B0=vysl[4];
			klic->A10=vysl[1];
			klic->A11=vysl[3];
			klic->B1=vysl[5];
		}
		
		/// <summary>
		/// Empty cells read as 0, so unfilled coordinates enter the calculations as zeros rather
		/// than raising an error.
		/// </summary>
		double GetCell(int iRow, int iCol)
		{
			double  fValue;

			if (identGrid.Rows[iRow].Cells[iCol].Value != null)
			{
				fValue=CyraDex.Lib.Tool.InvariantParse(identGrid.Rows[iRow].Cells[iCol].Value.ToString());
			}
			else
			{
				fValue=0;
			}
			return  fValue;
		}

		/// <summary>
		/// Reads the first two pointer fields as the begin and end of a double buffer, and counts
		/// the doubles between them.
		/// </summary>
		static unsafe uint CoordinateCount(PointArray *point)
		{
			byte** bounds = (byte**)point;
			return (uint)((bounds[1] - bounds[0]) / sizeof(double));
		}

		static unsafe double* Coordinates(PointArray *point)
		{
			return *(double**)point;
		}

		/// <summary>
		/// Same layout, but each list entry spans 16 bytes.
		/// </summary>
		static unsafe uint PointCount(PointList *list)
		{
			byte** bounds = (byte**)list;
			return (uint)((bounds[1] - bounds[0]) / 16);
		}
		
		/// <summary>
		/// Wired to CheckedChanged of all three radios, so a mode switch runs it for the button
		/// being cleared and for the one being set, and each run follows whichever is checked. Each
		/// row receives coordinates 1, 0, 3, 2 of its entry in cells 0 to 3.
		/// </summary>
		unsafe void adjustGridView(object sender, EventArgs e)
		{
			double *p1xd;
			double *p2xd;
			double *p3xd;
			double *p3yd;
			PointArray *point;
			
			
			if (radio1par.Checked)
			{
				uhel.BackColor = System.Drawing.Color.White;
				identGrid.RowCount = 1;

				point   = Module1.bwm(IdePoi, 0);
				// Makes sure the first entry, if the list has one, has at least one coordinate.
				if (PointCount(IdePoi) >= 1 && CoordinateCount(point) <= 0) Module1.bwr((std.DoubleVector*)point, 1, 0);

				if (PointCount(IdePoi) >= 1)
				{
					// This mode prefills only when the first entry has exactly four coordinates;
					// the two- and three-pair branches check only the entry count.
					if (CoordinateCount(Module1.bwm(IdePoi, 0)) == 4)
					{
						point   = Module1.bwm(IdePoi, 0);
						// Every read at index k is preceded by a bwr call with k+1 when the entry
						// holds k or fewer coordinates; the pattern repeats for each cell below.
						if (CoordinateCount(point) <= 1) Module1.bwr((std.DoubleVector*)point, 2, 0);
						p1xd=Coordinates(point) + 1;
						identGrid.Rows[0].Cells[0].Value=(*p1xd);
						
						point   = Module1.bwm(IdePoi, 0);
						if (CoordinateCount(point) <= 0) Module1.bwr((std.DoubleVector*)point, 1, 0);
						p2xd=Coordinates(point);
						identGrid.Rows[0].Cells[1].Value=(*p2xd);
						
						point   = Module1.bwm(IdePoi, 0);
						if (CoordinateCount(point) <= 3) Module1.bwr((std.DoubleVector*)point, 4, 0);
						p3xd=Coordinates(point) + 3;
						identGrid.Rows[0].Cells[2].Value=(*p3xd);
						
						point   = Module1.bwm(IdePoi, 0);
						if (CoordinateCount(point) <= 2) Module1.bwr((std.DoubleVector*)point, 3, 0);
						p3yd=Coordinates(point) + 2;
						identGrid.Rows[0].Cells[3].Value=(*p3yd);
						
					}
				}
			}

			if (radio2pary.Checked)
			{
				identGrid.RowCount = 2;

				if (PointCount(IdePoi) >= 2)

				{
					point   = Module1.bwm(IdePoi, 0);
					if (CoordinateCount(point) <= 1) Module1.bwr((std.DoubleVector*)point, 2, 0);
					p1xd=Coordinates(point) + 1;
					identGrid.Rows[0].Cells[0].Value=(*p1xd);
					
					point   = Module1.bwm(IdePoi, 0);
					if (CoordinateCount(point) <= 0) Module1.bwr((std.DoubleVector*)point, 1, 0);
					p2xd=Coordinates(point);
					identGrid.Rows[0].Cells[1].Value=(*p2xd);
					
					point   = Module1.bwm(IdePoi, 0);
					if (CoordinateCount(point) <= 3) Module1.bwr((std.DoubleVector*)point, 4, 0);
					p3xd=Coordinates(point) + 3;
					identGrid.Rows[0].Cells[2].Value=(*p3xd);
					
					point   = Module1.bwm(IdePoi, 0);
					if (CoordinateCount(point) <= 2) Module1.bwr((std.DoubleVector*)point, 3, 0);
					p3yd=Coordinates(point) + 2;
					identGrid.Rows[0].Cells[3].Value=(*p3yd);
					
					
					point   = Module1.bwm(IdePoi, 1);
					if (CoordinateCount(point) <= 1) Module1.bwr((std.DoubleVector*)point, 2, 0);
					p1xd=Coordinates(point) + 1;
					identGrid.Rows[1].Cells[0].Value=(*p1xd);
					
					point   = Module1.bwm(IdePoi, 1);
					if (CoordinateCount(point) <= 0) Module1.bwr((std.DoubleVector*)point, 1, 0);
					p2xd=Coordinates(point);
					identGrid.Rows[1].Cells[1].Value=(*p2xd);
					
					point   = Module1.bwm(IdePoi, 1);
					if (CoordinateCount(point) <= 3) Module1.bwr((std.DoubleVector*)point, 4, 0);
					p3xd=Coordinates(point) + 3;
					identGrid.Rows[1].Cells[2].Value=(*p3xd);
					
					point   = Module1.bwm(IdePoi, 1);
					if (CoordinateCount(point) <= 2) Module1.bwr((std.DoubleVector*)point, 3, 0);
					p3yd=Coordinates(point) + 2;
					identGrid.Rows[1].Cells[3].Value=(*p3yd);
					
					
				}
			}

			if (radio3pary.Checked)
			{
				identGrid.RowCount = 3;

				if (PointCount(IdePoi) >= 3)

				{
					point   = Module1.bwm(IdePoi, 0);
					if (CoordinateCount(point) <= 1) Module1.bwr((std.DoubleVector*)point, 2, 0);
					p1xd=Coordinates(point) + 1;
					identGrid.Rows[0].Cells[0].Value=(*p1xd);
					
					point   = Module1.bwm(IdePoi, 0);
					if (CoordinateCount(point) <= 0) Module1.bwr((std.DoubleVector*)point, 1, 0);
					p2xd=Coordinates(point);
					identGrid.Rows[0].Cells[1].Value=(*p2xd);
					
					point   = Module1.bwm(IdePoi, 0);
					if (CoordinateCount(point) <= 3) Module1.bwr((std.DoubleVector*)point, 4, 0);
					p3xd=Coordinates(point) + 3;
					identGrid.Rows[0].Cells[2].Value=(*p3xd);
					
					point   = Module1.bwm(IdePoi, 0);
					if (CoordinateCount(point) <= 2) Module1.bwr((std.DoubleVector*)point, 3, 0);
					p3yd=Coordinates(point) + 2;
					identGrid.Rows[0].Cells[3].Value=(*p3yd);
					
					
					point   = Module1.bwm(IdePoi, 1);
					if (CoordinateCount(point) <= 1) Module1.bwr((std.DoubleVector*)point, 2, 0);
					p1xd=Coordinates(point) + 1;
					identGrid.Rows[1].Cells[0].Value=(*p1xd);
					
					point   = Module1.bwm(IdePoi, 1);
					if (CoordinateCount(point) <= 0) Module1.bwr((std.DoubleVector*)point, 1, 0);
					p2xd=Coordinates(point);
					identGrid.Rows[1].Cells[1].Value=(*p2xd);
					
					point   = Module1.bwm(IdePoi, 1);
					if (CoordinateCount(point) <= 3) Module1.bwr((std.DoubleVector*)point, 4, 0);
					p3xd=Coordinates(point) + 3;
					identGrid.Rows[1].Cells[2].Value=(*p3xd);
					
					point   = Module1.bwm(IdePoi, 1);
					if (CoordinateCount(point) <= 2) Module1.bwr((std.DoubleVector*)point, 3, 0);
					p3yd=Coordinates(point) + 2;
					identGrid.Rows[1].Cells[3].Value=(*p3yd);

					
					point   = Module1.bwm(IdePoi, 2);
					if (CoordinateCount(point) <= 1) Module1.bwr((std.DoubleVector*)point, 2, 0);
					p1xd=Coordinates(point) + 1;
					identGrid.Rows[2].Cells[0].Value=(*p1xd);
					
					point   = Module1.bwm(IdePoi, 2);
					if (CoordinateCount(point) <= 0) Module1.bwr((std.DoubleVector*)point, 1, 0);
					p2xd=Coordinates(point);
					identGrid.Rows[2].Cells[1].Value=(*p2xd);
					
					point   = Module1.bwm(IdePoi, 2);
					if (CoordinateCount(point) <= 3) Module1.bwr((std.DoubleVector*)point, 4, 0);
					p3xd=Coordinates(point) + 3;
					identGrid.Rows[2].Cells[2].Value=(*p3xd);
					
					point   = Module1.bwm(IdePoi, 2);
					if (CoordinateCount(point) <= 2) Module1.bwr((std.DoubleVector*)point, 3, 0);
					p3yd=Coordinates(point) + 2;
					identGrid.Rows[2].Cells[3].Value=(*p3yd);	
				}
			}
			if (!radio1par.Checked)
			{
				uhel.BackColor = System.Drawing.SystemColors.Menu;
			}
		}
		
		void buttonStorno_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// With no radio checked, nothing happens. Any exception, including the one from Klic3pary,
		/// is shown with its stack trace and leaves the dialog open.
		/// </summary>
		unsafe void buttonOk_Click(object sender, EventArgs e)
		{
			try
			{
				if (radio1par.Checked)
				{
					Klic1par();
					mainF.klic = klic;
					mainF.KlicToDialog();
				}
				else if (radio2pary.Checked)
				{
					Klic2pary();
					mainF.klic = klic;
					mainF.KlicToDialog();
				}
				else if (radio3pary.Checked)
				{
					Klic3pary();
					mainF.klic = klic;
					mainF.KlicToDialog();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message + "\n\n" + ex.StackTrace);
			}
		}
		
		/// <summary>
		/// Checking radio1par fires adjustGridView, so the form opens with one row and a white
		/// angle box.
		/// </summary>
		void FormIdent_Load(object sender, EventArgs e)
		{
			radio1par.Checked = true;
		}
		
		/// <summary>
		/// buttonOk_Click catches its own errors, so the form closes even when no key was computed.
		/// </summary>
		void buttonOki_Click(object sender, EventArgs e)
		{
			buttonOk_Click(sender, e);
			Close();
		}
	}
}
