using System.Windows.Forms;

namespace BriteLor
{
	partial class FormRovina : FormDownsampleBase
	{
		private System.ComponentModel.IContainer components;
		private GroupBox groupBox2;
		private TextBox tolerance;
		private Label label5;
		private Label label3;
		private Label label6;
		private Label label4;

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
			this.label6 = new Label();
			this.label4 = new Label();
			this.label3 = new Label();
			this.tolerance = new TextBox();
			this.label5 = new Label();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// fileIn
			// 
			this.fileIn.Size = new System.Drawing.Size(714, 22);
			// 
			// fileOut
			// 
			this.fileOut.Size = new System.Drawing.Size(714, 22);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.label6);
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Controls.Add(this.label3);
			this.groupBox2.Controls.Add(this.tolerance);
			this.groupBox2.Controls.Add(this.label5);
			this.groupBox2.Location = new System.Drawing.Point(18, 151);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(707, 199);
			this.groupBox2.TabIndex = 9;
			this.groupBox2.TabStop = false;
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(72, 108);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(534, 13);
			this.label6.TabIndex = 11;
			this.label6.Text = "Bod ze vstupního mračna je zařazen do cílového mračna, pokud s danou tolerancí leží v identifikované rovině.";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(59, 40);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(563, 13);
			this.label4.TabIndex = 10;
			this.label4.Text = "Filtrace vstupního mračna spočívá ve vytvoření nového (cílového) mračna, které je" +
    " podmnožinou vstupního mračna.";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(197, 150);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(195, 13);
			this.label3.TabIndex = 9;
			this.label3.Text = "Tolerance (v jednotkách souřadnice Z):";
			// 
			// tolerance
			// 
			this.tolerance.Location = new System.Drawing.Point(411, 147);
			this.tolerance.Name = "tolerance";
			this.tolerance.Size = new System.Drawing.Size(51, 20);
			this.tolerance.TabIndex = 8;
			this.tolerance.Text = "0,1";
			this.tolerance.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(194, 74);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(268, 13);
			this.label5.TabIndex = 7;
			this.label5.Text = "Na základě vstupního mračna je identifikována rovina. ";
			// 
			// FormRovina
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(742, 480);
			this.Controls.Add(this.groupBox2);
			this.Name = "FormRovina";
			this.Text = "Filtrace mračna - identifikace roviny";
			this.Controls.SetChildIndex(this.fileIn, 0);
			this.Controls.SetChildIndex(this.fileOut, 0);
			this.Controls.SetChildIndex(this.groupBox2, 0);
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
