using System.Windows.Forms;

namespace BriteLor
{
	partial class FormFilterOutlier : FormDownsampleBase
	{
		private System.ComponentModel.IContainer components;
		private GroupBox groupBox2;
		private Label label7;
		private TextBox k;
		private Label label4;
		private Label label3;
		private TextBox N;
		private Label label5;
		private Label label8;
		private Label label6;
		private Label label9;

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.groupBox2 = new GroupBox();
			this.label9 = new Label();
			this.label8 = new Label();
			this.label6 = new Label();
			this.label5 = new Label();
			this.label7 = new Label();
			this.k = new TextBox();
			this.label4 = new Label();
			this.label3 = new Label();
			this.N = new TextBox();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.label9);
			this.groupBox2.Controls.Add(this.label8);
			this.groupBox2.Controls.Add(this.label6);
			this.groupBox2.Controls.Add(this.label5);
			this.groupBox2.Controls.Add(this.label7);
			this.groupBox2.Controls.Add(this.k);
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Controls.Add(this.label3);
			this.groupBox2.Controls.Add(this.N);
			this.groupBox2.Location = new System.Drawing.Point(14, 140);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(707, 219);
			this.groupBox2.TabIndex = 10;
			this.groupBox2.TabStop = false;
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(231, 107);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(236, 13);
			this.label9.TabIndex = 17;
			this.label9.Text = "(tj. můžeme ho popsat jako relativně osamocený)";
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(231, 54);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(210, 13);
			this.label8.TabIndex = 16;
			this.label8.Text = "Dochází k odstranění osamocených bodů.";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(372, 176);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(275, 13);
			this.label6.TabIndex = 15;
			this.label6.Text = "m (nebo jiných délkových jednotkách vstupního mračna)";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(60, 29);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(563, 13);
			this.label5.TabIndex = 14;
			this.label5.Text = "Filtrace vstupního mračna spočívá ve vytvoření nového (cílového) mračna, které je" +
    " podmnožinou vstupního mračna.";
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(192, 176);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(78, 13);
			this.label7.TabIndex = 13;
			this.label7.Text = "D (vzdálenost):";
			// 
			// k
			// 
			this.k.Location = new System.Drawing.Point(315, 173);
			this.k.Name = "k";
			this.k.Size = new System.Drawing.Size(51, 20);
			this.k.TabIndex = 12;
			this.k.Text = "2";
			this.k.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(16, 84);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(663, 13);
			this.label4.TabIndex = 10;
			this.label4.Text = "Bod vstupního mračna není zařazen do cílového mračna, právě když pro něj platí: v " +
    "okolí do vzdálenosti D se nachází méně než N bodů.";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(192, 145);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(117, 13);
			this.label3.TabIndex = 9;
			this.label3.Text = "N (počet bodů v okolí):";
			// 
			// N
			// 
			this.N.Location = new System.Drawing.Point(315, 142);
			this.N.Name = "N";
			this.N.Size = new System.Drawing.Size(51, 20);
			this.N.TabIndex = 8;
			this.N.Text = "10";
			this.N.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// FormFilterOutlier
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(735, 477);
			this.Controls.Add(this.groupBox2);
			this.Name = "FormFilterOutlier";
			this.Text = "Filtrace mračna - odstranění odlehlých bodů";
			this.Controls.SetChildIndex(this.groupBox2, 0);
			this.Controls.SetChildIndex(this.fileIn, 0);
			this.Controls.SetChildIndex(this.fileOut, 0);
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
