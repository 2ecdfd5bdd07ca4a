/*
 * A Windows Forms dialog that edits a 3D affine transformation key and applies it to the points of
 * a model file. The key lives in unmanaged memory behind klic as 19 doubles: slots 0-11 are the
 * three rows of a 3x4 matrix, 12-15 the fixed bottom row and 16-18 the Gaussian noise sigmas for
 * X, Y and Z. KlicFromDialog and KlicToDialog copy between those slots and the text boxes, and
 * every action that reads or changes the key calls one or both first. A key can be loaded from a
 * .klc INI file or a model's .dmi file, inverted, fitted to the plane through the input points, or
 * set by child forms that receive this form and the shared idepoi list. OK_click transforms every
 * point, adds noise, writes the output model and stores the key in that model's .dmi.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

using BriteLor;
using CyraDex;
using CyraDex.Lib;
using CyraDex.DMT;

namespace Transformace_bodu
{
public partial class Form1 : Form
{
		private Button buttonInvers;
		private Button buttonSklop;
		private GroupBox groupBox1;
		private Label label21;
		private Label label19;
		private Label label22;
		private TextBox xchyba;
		private TextBox ychyba;
		private Label label2;
		private Button buttonOsaUhel;
		private Label label13;
		private Button buttonklicDMT;
		private FileIn inklicDMT;
		private Label label18;
		private CheckBox checkZachovatHrany;
		/// <summary>
		/// Unmanaged key buffer of 19 doubles, allocated in the constructor; public, and this form
		/// is passed to the child forms it opens.
		/// </summary>
		public unsafe AffineMatrix * klic;
		/// <summary>
		/// Point list received by the constructor and handed to the identical-points and
		/// axis-rotation child forms.
		/// </summary>
		public unsafe PointList *idepoi;
		private Label text_vstup;
        private string xmlfile;
		private Button button1;
		private Label text_vystup;
		/// <summary>
		/// Text boxes a11..a34 mirror key slots 0-11 row by row, so a1x gives X', a2x gives Y' and
		/// a3x gives Z'; the fourth column is the constant term.
		/// </summary>
		private System.Windows.Forms.TextBox a11;
		private System.Windows.Forms.TextBox a12;
		private System.Windows.Forms.TextBox a13;
		private System.Windows.Forms.TextBox a14;
		private System.Windows.Forms.TextBox a21;
		private System.Windows.Forms.TextBox a22;
		private System.Windows.Forms.TextBox a23;
		private System.Windows.Forms.TextBox a24;
		private System.Windows.Forms.TextBox a31;
		private System.Windows.Forms.TextBox a32;
		private System.Windows.Forms.TextBox a33;
		private System.Windows.Forms.TextBox a34;
		private System.Windows.Forms.TextBox zchyba;
        private System.Windows.Forms.Label label;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.GroupBox groupKlic;
        public BriteLor.FileIn infiledlg;
        private BriteLor.FileIn outfiledlg;
		private BriteLor.FileIn outklicfiledlg;
        private System.Windows.Forms.Button stornoButton;
		
		private Button buttonIdent;
		private FileIn inklicfiledlg;
		private Button buttonKlicIn;
		private Button buttonKlicOut;
     /// <summary>
     /// Required designer variable.
     /// </summary>
        private System.ComponentModel.Container components;

        /// <summary>
        /// Allocates 152 bytes, which is 19 doubles (slots 0-18), and sets them to the identity
        /// only when the allocation returned a non-null pointer. The input model name is put into
        /// the input picker so the dialog opens on it.
        /// </summary>
        public unsafe Form1 (string jmeno,PointList *ide)
        {
            InitializeComponent();
            klic = (AffineMatrix *)Module1.@new(152);
				unsafe {if (klic != null) { Module1.SetIdentityMatrix(klic);}}
            
            infiledlg.ComText(jmeno);
            idepoi=ide;
        }

        /// <summary>
        /// Disposes designer components when any exist; called from Dispose only on the managed
        /// path.
        /// </summary>
        private void DisposeComponents()
        {
            if (components != null)
                components.Dispose();
        }

        /// <summary>
        /// Designer layout. Besides the controls it sets button1 as AcceptButton, so Enter runs
        /// OK_click. KeyPreview lets the form's KeyDown handlers see F1 (help) and Escape (close)
        /// before the focused control does.
        /// </summary>
        private void InitializeComponent()
        {
				this.a13 = new System.Windows.Forms.TextBox();
				this.a11 = new System.Windows.Forms.TextBox();
				this.a32 = new System.Windows.Forms.TextBox();
				this.a22 = new System.Windows.Forms.TextBox();
				this.a31 = new System.Windows.Forms.TextBox();
				this.text_vstup = new System.Windows.Forms.Label();
				this.a14 = new System.Windows.Forms.TextBox();
				this.button1 = new System.Windows.Forms.Button();
				this.text_vystup = new System.Windows.Forms.Label();
				this.a12 = new System.Windows.Forms.TextBox();
				this.a33 = new System.Windows.Forms.TextBox();
				this.a23 = new System.Windows.Forms.TextBox();
				this.a24 = new System.Windows.Forms.TextBox();
				this.a21 = new System.Windows.Forms.TextBox();
				this.a34 = new System.Windows.Forms.TextBox();
				this.zchyba = new System.Windows.Forms.TextBox();
				this.label = new System.Windows.Forms.Label();
				this.label1 = new System.Windows.Forms.Label();
				this.label3 = new System.Windows.Forms.Label();
				this.stornoButton = new System.Windows.Forms.Button();
				this.label4 = new System.Windows.Forms.Label();
				this.label5 = new System.Windows.Forms.Label();
				this.label6 = new System.Windows.Forms.Label();
				this.label7 = new System.Windows.Forms.Label();
				this.label8 = new System.Windows.Forms.Label();
				this.label9 = new System.Windows.Forms.Label();
				this.label10 = new System.Windows.Forms.Label();
				this.label11 = new System.Windows.Forms.Label();
				this.label12 = new System.Windows.Forms.Label();
				this.label14 = new System.Windows.Forms.Label();
				this.label15 = new System.Windows.Forms.Label();
				this.label16 = new System.Windows.Forms.Label();
				this.label17 = new System.Windows.Forms.Label();
				this.groupKlic = new System.Windows.Forms.GroupBox();
				this.buttonklicDMT = new System.Windows.Forms.Button();
				this.inklicDMT = new BriteLor.FileIn();
				this.label18 = new System.Windows.Forms.Label();
				this.label13 = new System.Windows.Forms.Label();
				this.buttonOsaUhel = new System.Windows.Forms.Button();
				this.buttonKlicIn = new System.Windows.Forms.Button();
				this.buttonSklop = new System.Windows.Forms.Button();
				this.inklicfiledlg = new BriteLor.FileIn();
				this.buttonInvers = new System.Windows.Forms.Button();
				this.buttonIdent = new System.Windows.Forms.Button();
				this.buttonKlicOut = new System.Windows.Forms.Button();
				this.groupBox1 = new System.Windows.Forms.GroupBox();
				this.label2 = new System.Windows.Forms.Label();
				this.label22 = new System.Windows.Forms.Label();
				this.xchyba = new System.Windows.Forms.TextBox();
				this.ychyba = new System.Windows.Forms.TextBox();
				this.label21 = new System.Windows.Forms.Label();
				this.label19 = new System.Windows.Forms.Label();
				this.outklicfiledlg = new BriteLor.FileIn();
				this.outfiledlg = new BriteLor.FileIn();
				this.infiledlg = new BriteLor.FileIn();
				this.checkZachovatHrany = new System.Windows.Forms.CheckBox();
				this.groupKlic.SuspendLayout();
				this.groupBox1.SuspendLayout();
				this.SuspendLayout();
            // 
            // text_vstup
            // 
				this.text_vstup.AutoSize = true;
				this.text_vstup.Cursor = System.Windows.Forms.Cursors.Default;
				this.text_vstup.Location = new System.Drawing.Point(17, 17);
				this.text_vstup.Name = "text_vstup";
				this.text_vstup.Size = new System.Drawing.Size(78, 13);
				this.text_vstup.TabIndex = 21;
				this.text_vstup.Text = "Vstupní model:";
            // 
            // button1
            // 
				this.button1.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
				this.button1.Location = new System.Drawing.Point(385, 691);
				this.button1.Name = "button1";
				this.button1.Size = new System.Drawing.Size(127, 37);
				this.button1.TabIndex = 15;
				this.button1.Text = "Transformovat";
				this.button1.Click += new System.EventHandler(this.OK_click);
            // 
            // text_vystup
            // 
				this.text_vystup.AutoSize = true;
				this.text_vystup.Location = new System.Drawing.Point(18, 66);
				this.text_vystup.Name = "text_vystup";
				this.text_vystup.Size = new System.Drawing.Size(71, 13);
				this.text_vystup.TabIndex = 20;
				this.text_vystup.Text = "Cílový model:";
            // 
            // a13
            // 
				this.a13.Location = new System.Drawing.Point(388, 154);
				this.a13.Name = "a13";
				this.a13.Size = new System.Drawing.Size(112, 20);
				this.a13.TabIndex = 30;
            // 
            // a11
            // 
				this.a11.Location = new System.Drawing.Point(80, 155);
				this.a11.Name = "a11";
				this.a11.Size = new System.Drawing.Size(112, 20);
				this.a11.TabIndex = 28;
            // 
            // a32
            // 
				this.a32.Location = new System.Drawing.Point(231, 211);
				this.a32.Name = "a32";
				this.a32.Size = new System.Drawing.Size(112, 20);
				this.a32.TabIndex = 37;
            // 
            // a22
            // 
				this.a22.Location = new System.Drawing.Point(231, 182);
				this.a22.Name = "a22";
				this.a22.Size = new System.Drawing.Size(112, 20);
				this.a22.TabIndex = 33;
            // 
            // a31
            // 
				this.a31.Location = new System.Drawing.Point(80, 210);
				this.a31.Name = "a31";
				this.a31.Size = new System.Drawing.Size(112, 20);
				this.a31.TabIndex = 36;
            // 
            // a14
            // 
				this.a14.Location = new System.Drawing.Point(548, 154);
				this.a14.Name = "a14";
				this.a14.Size = new System.Drawing.Size(112, 20);
				this.a14.TabIndex = 31;
            // 
            // a12
            // 
				this.a12.Location = new System.Drawing.Point(231, 155);
				this.a12.Name = "a12";
				this.a12.Size = new System.Drawing.Size(112, 20);
				this.a12.TabIndex = 29;
            // 
            // a33
            // 
				this.a33.Location = new System.Drawing.Point(388, 211);
				this.a33.Name = "a33";
				this.a33.Size = new System.Drawing.Size(112, 20);
				this.a33.TabIndex = 38;
            // 
            // a23
            // 
				this.a23.Location = new System.Drawing.Point(388, 182);
				this.a23.Name = "a23";
				this.a23.Size = new System.Drawing.Size(112, 20);
				this.a23.TabIndex = 34;
            // 
            // a24
            // 
				this.a24.Location = new System.Drawing.Point(548, 182);
				this.a24.Name = "a24";
				this.a24.Size = new System.Drawing.Size(112, 20);
				this.a24.TabIndex = 35;
            // 
            // a21
            // 
				this.a21.Location = new System.Drawing.Point(80, 181);
				this.a21.Name = "a21";
				this.a21.Size = new System.Drawing.Size(112, 20);
				this.a21.TabIndex = 32;
            // 
            // a34
            // 
				this.a34.Location = new System.Drawing.Point(548, 210);
				this.a34.Name = "a34";
				this.a34.Size = new System.Drawing.Size(112, 20);
				this.a34.TabIndex = 39;
            // 
            // zchyba
            // 
				this.zchyba.Location = new System.Drawing.Point(515, 63);
				this.zchyba.Name = "zchyba";
				this.zchyba.Size = new System.Drawing.Size(74, 20);
				this.zchyba.TabIndex = 90;
            // 
            // stornoButton
            // 
				this.stornoButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
				this.stornoButton.Location = new System.Drawing.Point(219, 691);
				this.stornoButton.Name = "stornoButton";
				this.stornoButton.Size = new System.Drawing.Size(127, 37);
				this.stornoButton.TabIndex = 71;
				this.stornoButton.Text = "Storno";
				this.stornoButton.Click += new System.EventHandler(this.stornoButton_Click);
            // 
            // label
            // 
				this.label.AutoSize = true;
				this.label.Location = new System.Drawing.Point(350,158);
				this.label.Name = "label";
				this.label.Size = new System.Drawing.Size(36,13);
				this.label.TabIndex = 31;
				this.label.Text = "* Y  + ";
            // 
            // label1
            // 
				this.label1.AutoSize = true;
				this.label1.Location = new System.Drawing.Point(193,158);
				this.label1.Name = "label1";
				this.label1.Size = new System.Drawing.Size(36,13);
				this.label1.TabIndex = 32;
				this.label1.Text = "* X  + ";
            // 
            // label3
            // 
				this.label3.AutoSize = true;
				this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif",9.75F,System.Drawing.FontStyle.Bold,System.Drawing.GraphicsUnit.Point,((byte)(238)));
				this.label3.Location = new System.Drawing.Point(41,155);
				this.label3.Name = "label3";
				this.label3.Size = new System.Drawing.Size(37,16);
				this.label3.TabIndex = 34;
				this.label3.Text = "X\'  =";
            // 
            // label9
            // 
				this.label9.AutoSize = true;
				this.label9.Font = new System.Drawing.Font("Microsoft Sans Serif",9.75F,System.Drawing.FontStyle.Bold,System.Drawing.GraphicsUnit.Point,((byte)(238)));
				this.label9.Location = new System.Drawing.Point(41,181);
				this.label9.Name = "label9";
				this.label9.Size = new System.Drawing.Size(38,16);
				this.label9.TabIndex = 60;
				this.label9.Text = "Y\'  =";
            // 
            // label8
            // 
				this.label8.AutoSize = true;
				this.label8.Location = new System.Drawing.Point(193,184);
				this.label8.Name = "label8";
				this.label8.Size = new System.Drawing.Size(36,13);
				this.label8.TabIndex = 59;
				this.label8.Text = "* X  + ";
            // 
            // label4
            // 
				this.label4.AutoSize = true;
				this.label4.Location = new System.Drawing.Point(350,184);
				this.label4.Name = "label4";
				this.label4.Size = new System.Drawing.Size(36,13);
				this.label4.TabIndex = 58;
				this.label4.Text = "* Y  + ";
            // 
            // label7
            // 
				this.label7.AutoSize = true;
				this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif",9.75F,System.Drawing.FontStyle.Bold,System.Drawing.GraphicsUnit.Point,((byte)(238)));
				this.label7.Location = new System.Drawing.Point(41,210);
				this.label7.Name = "label7";
				this.label7.Size = new System.Drawing.Size(37,16);
				this.label7.TabIndex = 66;
				this.label7.Text = "Z\'  =";
            // 
            // label6
            // 
				this.label6.AutoSize = true;
				this.label6.Location = new System.Drawing.Point(193,213);
				this.label6.Name = "label6";
				this.label6.Size = new System.Drawing.Size(36,13);
				this.label6.TabIndex = 65;
				this.label6.Text = "* X  + ";
            // 
            // label5
            // 
				this.label5.AutoSize = true;
				this.label5.Location = new System.Drawing.Point(350,213);
				this.label5.Name = "label5";
				this.label5.Size = new System.Drawing.Size(36,13);
				this.label5.TabIndex = 69;
				this.label5.Text = "* Y  + ";
            // 
            // label11
            // 
				this.label11.AutoSize = true;
				this.label11.Location = new System.Drawing.Point(64,127);
				this.label11.Name = "label11";
				this.label11.Size = new System.Drawing.Size(109,13);
				this.label11.TabIndex = 70;
				this.label11.Text = "X  Y  Z    ...    vstupní";
            // 
            // label12
            // 
				this.label12.AutoSize = true;
				this.label12.Location = new System.Drawing.Point(204,127);
				this.label12.Name = "label12";
				this.label12.Size = new System.Drawing.Size(103,13);
				this.label12.TabIndex = 71;
				this.label12.Text = "X\'  Y\'  Z\'  ...    cílové";
            // 
            // label17
            // 
				this.label17.AutoSize = true;
				this.label17.Location = new System.Drawing.Point(506,159);
				this.label17.Name = "label17";
				this.label17.Size = new System.Drawing.Size(36,13);
				this.label17.TabIndex = 73;
				this.label17.Text = "* Z  + ";
            // 
            // label16
            // 
				this.label16.AutoSize = true;
				this.label16.Location = new System.Drawing.Point(506,185);
				this.label16.Name = "label16";
				this.label16.Size = new System.Drawing.Size(36,13);
				this.label16.TabIndex = 75;
				this.label16.Text = "* Z  + ";
            // 
            // label15
            // 
				this.label15.AutoSize = true;
				this.label15.Location = new System.Drawing.Point(506,214);
				this.label15.Name = "label15";
				this.label15.Size = new System.Drawing.Size(36,13);
				this.label15.TabIndex = 77;
				this.label15.Text = "* Z  + ";
            // 
            // label10
            // 
				this.label10.AutoSize = true;
				this.label10.Location = new System.Drawing.Point(13,632);
				this.label10.Name = "label10";
				this.label10.Size = new System.Drawing.Size(188,13);
				this.label10.TabIndex = 78;
				this.label10.Text = "Zapsat transformační klíč do souboru:";
            // 
            // groupKlic
            // 
				this.groupKlic.BackColor = System.Drawing.SystemColors.Control;
				this.groupKlic.Controls.Add(this.buttonklicDMT);
				this.groupKlic.Controls.Add(this.inklicDMT);
				this.groupKlic.Controls.Add(this.label18);
				this.groupKlic.Controls.Add(this.label13);
				this.groupKlic.Controls.Add(this.buttonOsaUhel);
				this.groupKlic.Controls.Add(this.buttonKlicIn);
				this.groupKlic.Controls.Add(this.buttonSklop);
				this.groupKlic.Controls.Add(this.inklicfiledlg);
				this.groupKlic.Controls.Add(this.buttonInvers);
				this.groupKlic.Controls.Add(this.a34);
				this.groupKlic.Controls.Add(this.label14);
				this.groupKlic.Controls.Add(this.a33);
				this.groupKlic.Controls.Add(this.label15);
				this.groupKlic.Controls.Add(this.a23);
				this.groupKlic.Controls.Add(this.label16);
				this.groupKlic.Controls.Add(this.buttonIdent);
				this.groupKlic.Controls.Add(this.a13);
				this.groupKlic.Controls.Add(this.label17);
				this.groupKlic.Controls.Add(this.label12);
				this.groupKlic.Controls.Add(this.label11);
				this.groupKlic.Controls.Add(this.label5);
				this.groupKlic.Controls.Add(this.a31);
				this.groupKlic.Controls.Add(this.label6);
				this.groupKlic.Controls.Add(this.label7);
				this.groupKlic.Controls.Add(this.a32);
				this.groupKlic.Controls.Add(this.a24);
				this.groupKlic.Controls.Add(this.a21);
				this.groupKlic.Controls.Add(this.label4);
				this.groupKlic.Controls.Add(this.label8);
				this.groupKlic.Controls.Add(this.label9);
				this.groupKlic.Controls.Add(this.a22);
				this.groupKlic.Controls.Add(this.a14);
				this.groupKlic.Controls.Add(this.a11);
				this.groupKlic.Controls.Add(this.label);
				this.groupKlic.Controls.Add(this.label1);
				this.groupKlic.Controls.Add(this.label3);
				this.groupKlic.Controls.Add(this.a12);
				this.groupKlic.Font = new System.Drawing.Font("Microsoft Sans Serif",8.25F,System.Drawing.FontStyle.Regular,System.Drawing.GraphicsUnit.Point,((byte)(238)));
				this.groupKlic.Location = new System.Drawing.Point(12,139);
				this.groupKlic.Name = "groupKlic";
				this.groupKlic.Size = new System.Drawing.Size(753,365);
				this.groupKlic.TabIndex = 50;
				this.groupKlic.TabStop = false;
				this.groupKlic.Text = "Transformační klíč";
            // 
            // buttonklicDMT
            // 
				this.buttonklicDMT.Location = new System.Drawing.Point(667,89);
				this.buttonklicDMT.Name = "buttonklicDMT";
				this.buttonklicDMT.Size = new System.Drawing.Size(73,22);
				this.buttonklicDMT.TabIndex = 105;
				this.buttonklicDMT.Text = "načíst klíč";
				this.buttonklicDMT.UseVisualStyleBackColor = true;
				this.buttonklicDMT.Click += new System.EventHandler(this.buttonklicDMT_Click);
            // 
            // inklicDMT
            // 
				this.inklicDMT.DefaultFill = false;
				this.inklicDMT.FileType = new string[]{"bod"};
				this.inklicDMT.IsDirectory = false;
				this.inklicDMT.IsMandatory = true;
				this.inklicDMT.IsOutput = false;
				this.inklicDMT.Location = new System.Drawing.Point(9,89);
				this.inklicDMT.Name = "inklicDMT";
				this.inklicDMT.Sekce = "DTM";
				this.inklicDMT.Size = new System.Drawing.Size(652,22);
				this.inklicDMT.TabIndex = 104;
            // 
            // label18
            // 
				this.label18.AutoSize = true;
				this.label18.Location = new System.Drawing.Point(11,70);
				this.label18.Name = "label18";
				this.label18.Size = new System.Drawing.Size(301,13);
				this.label18.TabIndex = 103;
				this.label18.Text = "Načíst z modelu:    (Načte se klíč, kterým byl model vytvořen.)";
            // 
            // label13
            // 
				this.label13.AutoSize = true;
				this.label13.Font = new System.Drawing.Font("Microsoft Sans Serif",9F,System.Drawing.FontStyle.Regular,System.Drawing.GraphicsUnit.Point,((byte)(238)));
				this.label13.Location = new System.Drawing.Point(11,258);
				this.label13.Name = "label13";
				this.label13.Size = new System.Drawing.Size(152,15);
				this.label13.TabIndex = 81;
				this.label13.Text = "Nastavit transformační klíč:";
            // 
            // buttonOsaUhel
            // 
				this.buttonOsaUhel.Location = new System.Drawing.Point(188,287);
				this.buttonOsaUhel.Name = "buttonOsaUhel";
				this.buttonOsaUhel.Size = new System.Drawing.Size(282,29);
				this.buttonOsaUhel.TabIndex = 80;
				this.buttonOsaUhel.Text = "Podle otočení kolem osy...";
				this.buttonOsaUhel.UseVisualStyleBackColor = true;
				this.buttonOsaUhel.Click += new System.EventHandler(this.buttonOsaUhel_Click);
            // 
            // buttonKlicIn
            // 
				this.buttonKlicIn.Location = new System.Drawing.Point(667,41);
				this.buttonKlicIn.Name = "buttonKlicIn";
				this.buttonKlicIn.Size = new System.Drawing.Size(73,22);
				this.buttonKlicIn.TabIndex = 102;
				this.buttonKlicIn.Text = "načíst klíč";
				this.buttonKlicIn.UseVisualStyleBackColor = true;
				this.buttonKlicIn.Click += new System.EventHandler(this.buttonKlicIn_Click);
            // 
            // buttonSklop
            // 
				this.buttonSklop.Location = new System.Drawing.Point(188,322);
				this.buttonSklop.Name = "buttonSklop";
				this.buttonSklop.Size = new System.Drawing.Size(282,29);
				this.buttonSklop.TabIndex = 78;
				this.buttonSklop.Text = "Sklopením proložené roviny";
				this.buttonSklop.UseVisualStyleBackColor = true;
				this.buttonSklop.Click += new System.EventHandler(this.buttonSklop_Click);
            // 
            // inklicfiledlg
            // 
				this.inklicfiledlg.DefaultFill = false;
				this.inklicfiledlg.FileType = new string[]{"klc"};
				this.inklicfiledlg.IsDirectory = false;
				this.inklicfiledlg.IsMandatory = true;
				this.inklicfiledlg.IsOutput = false;
				this.inklicfiledlg.Location = new System.Drawing.Point(9,41);
				this.inklicfiledlg.Name = "inklicfiledlg";
				this.inklicfiledlg.Sekce = "klc";
				this.inklicfiledlg.Size = new System.Drawing.Size(652,22);
				this.inklicfiledlg.TabIndex = 100;
                this.inklicfiledlg.Load += new System.EventHandler(this.inklicfiledlg_Load);
            // 
            // buttonInvers
            // 
				this.buttonInvers.Location = new System.Drawing.Point(503,252);
				this.buttonInvers.Name = "buttonInvers";
				this.buttonInvers.Size = new System.Drawing.Size(158,52);
				this.buttonInvers.TabIndex = 79;
				this.buttonInvers.Text = "Inverzní klíč k načtenému";
				this.buttonInvers.UseVisualStyleBackColor = true;
				this.buttonInvers.Click += new System.EventHandler(this.buttonInvers_Click);
            // 
            // label14
            // 
				this.label14.AutoSize = true;
				this.label14.Location = new System.Drawing.Point(11,25);
				this.label14.Name = "label14";
				this.label14.Size = new System.Drawing.Size(97,13);
				this.label14.TabIndex = 67;
				this.label14.Text = "Načíst ze souboru:";
            // 
            // buttonIdent
            // 
				this.buttonIdent.Location = new System.Drawing.Point(188,252);
				this.buttonIdent.Name = "buttonIdent";
				this.buttonIdent.Size = new System.Drawing.Size(282,29);
				this.buttonIdent.TabIndex = 77;
				this.buttonIdent.Text = "Podle identických bodů (2D)...";
				this.buttonIdent.UseVisualStyleBackColor = true;
				this.buttonIdent.Click += new System.EventHandler(this.buttonIdent_Click);
            // 
            // buttonKlicOut
            // 
				this.buttonKlicOut.Location = new System.Drawing.Point(688,657);
				this.buttonKlicOut.Name = "buttonKlicOut";
				this.buttonKlicOut.Size = new System.Drawing.Size(73,22);
				this.buttonKlicOut.TabIndex = 103;
				this.buttonKlicOut.Text = "zapsat klíč";
				this.buttonKlicOut.UseVisualStyleBackColor = true;
				this.buttonKlicOut.Click += new System.EventHandler(this.buttonKlicOut_Click);
            // 
            // groupBox1
            // 
				this.groupBox1.Controls.Add(this.label2);
				this.groupBox1.Controls.Add(this.label22);
				this.groupBox1.Controls.Add(this.xchyba);
				this.groupBox1.Controls.Add(this.ychyba);
				this.groupBox1.Controls.Add(this.label21);
				this.groupBox1.Controls.Add(this.label19);
				this.groupBox1.Controls.Add(this.zchyba);
				this.groupBox1.Location = new System.Drawing.Point(12,518);
				this.groupBox1.Name = "groupBox1";
				this.groupBox1.Size = new System.Drawing.Size(753,112);
				this.groupBox1.TabIndex = 82;
				this.groupBox1.TabStop = false;
				this.groupBox1.Text = "Náhodná chyba";
            // 
            // label2
            // 
				this.label2.AutoSize = true;
				this.label2.Location = new System.Drawing.Point(281,67);
				this.label2.Name = "label2";
				this.label2.Size = new System.Drawing.Size(62,13);
				this.label2.TabIndex = 89;
				this.label2.Text = "sigma pro Y";
            // 
            // label22
            // 
				this.label22.AutoSize = true;
				this.label22.Location = new System.Drawing.Point(14,27);
				this.label22.Name = "label22";
				this.label22.Size = new System.Drawing.Size(699,13);
				this.label22.TabIndex = 87;
				this.label22.Text = "Po transformaci přidat souřadnicím bodů chybu - náhodnou veličinu z Gaussova rozdělen" +
    "í se střední hodnotou 0 a směrodatnou odchylkou sigma.";
            // 
            // xchyba
            // 
				this.xchyba.Location = new System.Drawing.Point(188,64);
				this.xchyba.Name = "xchyba";
				this.xchyba.Size = new System.Drawing.Size(74,20);
				this.xchyba.TabIndex = 88;
            // 
            // ychyba
            // 
				this.ychyba.Location = new System.Drawing.Point(349,64);
				this.ychyba.Name = "ychyba";
				this.ychyba.Size = new System.Drawing.Size(74,20);
				this.ychyba.TabIndex = 89;
            // 
            // label21
            // 
				this.label21.AutoSize = true;
				this.label21.Location = new System.Drawing.Point(447,66);
				this.label21.Name = "label21";
				this.label21.Size = new System.Drawing.Size(62,13);
				this.label21.TabIndex = 84;
				this.label21.Text = "sigma pro Z";
            // 
            // label19
            // 
				this.label19.AutoSize = true;
				this.label19.Location = new System.Drawing.Point(120,67);
				this.label19.Name = "label19";
				this.label19.Size = new System.Drawing.Size(62,13);
				this.label19.TabIndex = 82;
				this.label19.Text = "sigma pro X";
            // 
            // outklicfiledlg
            // 
				this.outklicfiledlg.DefaultFill = false;
				this.outklicfiledlg.FileType = new string[]{"klc"};
				this.outklicfiledlg.IsDirectory = false;
				this.outklicfiledlg.IsMandatory = true;
				this.outklicfiledlg.IsOutput = true;
				this.outklicfiledlg.Location = new System.Drawing.Point(12,657);
				this.outklicfiledlg.Name = "outklicfiledlg";
				this.outklicfiledlg.Sekce = "klc";
				this.outklicfiledlg.Size = new System.Drawing.Size(670,22);
				this.outklicfiledlg.TabIndex = 101;
            // 
            // outfiledlg
            // 
				this.outfiledlg.DefaultFill = false;
				this.outfiledlg.FileType = new string[]{"bod"};
				this.outfiledlg.IsDirectory = false;
				this.outfiledlg.IsMandatory = true;
				this.outfiledlg.IsOutput = true;
				this.outfiledlg.Location = new System.Drawing.Point(16,82);
				this.outfiledlg.Name = "outfiledlg";
				this.outfiledlg.Sekce = "DTM";
				this.outfiledlg.Size = new System.Drawing.Size(749,22);
				this.outfiledlg.TabIndex = 2;
            // 
            // infiledlg
            // 
				this.infiledlg.DefaultFill = false;
				this.infiledlg.FileType = new string[]{"bod"};
				this.infiledlg.IsDirectory = false;
				this.infiledlg.IsMandatory = true;
				this.infiledlg.IsOutput = false;
				this.infiledlg.Location = new System.Drawing.Point(16,33);
				this.infiledlg.Name = "infiledlg";
				this.infiledlg.Sekce = "DTM";
				this.infiledlg.Size = new System.Drawing.Size(749,22);
				this.infiledlg.TabIndex = 1;
            // 
            // checkZachovatHrany
            // 
				this.checkZachovatHrany.AutoSize = true;
				this.checkZachovatHrany.Location = new System.Drawing.Point(19,112);
				this.checkZachovatHrany.Name = "checkZachovatHrany";
				this.checkZachovatHrany.Size = new System.Drawing.Size(258,17);
				this.checkZachovatHrany.TabIndex = 104;
				this.checkZachovatHrany.Text = "převzít hrany a trojúhelníky ze vstupního modelu";
				this.checkZachovatHrany.UseVisualStyleBackColor = true;
				this.checkZachovatHrany.CheckedChanged += new System.EventHandler(this.checkZachovatHrany_CheckedChanged);
            // 
            // Form1
            // 
				this.AcceptButton = this.button1;
				this.AutoScaleDimensions = new System.Drawing.SizeF(6F,13F);
				this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
				this.ClientSize = new System.Drawing.Size(777,735);
				this.Controls.Add(this.checkZachovatHrany);
				this.Controls.Add(this.groupBox1);
				this.Controls.Add(this.buttonKlicOut);
				this.Controls.Add(this.label10);
				this.Controls.Add(this.stornoButton);
				this.Controls.Add(this.outklicfiledlg);
				this.Controls.Add(this.outfiledlg);
				this.Controls.Add(this.infiledlg);
				this.Controls.Add(this.groupKlic);
				this.Controls.Add(this.text_vystup);
				this.Controls.Add(this.text_vstup);
				this.Controls.Add(this.button1);
				this.ForeColor = System.Drawing.SystemColors.ControlText;
				this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
				this.HelpButton = true;
				this.KeyPreview = true;
				this.MaximizeBox = false;
				this.MinimizeBox = false;
				this.Name = "Form1";
				this.ShowIcon = false;
				this.Text = "Transformace bodů";
				this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.HelpClicked);
				this.KeyDown += (s, k) => { if (k.KeyCode == Keys.F1) HelpClicked(s, null); };
				this.Shown += new System.EventHandler(this.Form1_Shown);
				this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Press_esc);
				this.groupKlic.ResumeLayout(false);
				this.groupKlic.PerformLayout();
				this.groupBox1.ResumeLayout(false);
				this.groupBox1.PerformLayout();
				this.ResumeLayout(false);
				this.PerformLayout();
        }

        /// <summary>
        /// Shows slots 0-11 and the sigmas 16-18; slots 12-15 have no text box because
        /// KlicFromDialog always rewrites them.
        /// </summary>
        public unsafe void KlicToDialog ()
        {
            a11.Text=((double *)klic)[0].ToString();
            a12.Text=((double *)klic)[1].ToString();
            a13.Text=((double *)klic)[2].ToString();
            a14.Text=((double *)klic)[3].ToString();
            a21.Text=((double *)klic)[4].ToString();
            a22.Text=((double *)klic)[5].ToString();
            a23.Text=((double *)klic)[6].ToString();
            a24.Text=((double *)klic)[7].ToString();
            a31.Text=((double *)klic)[8].ToString();
            a32.Text=((double *)klic)[9].ToString();
            a33.Text=((double *)klic)[10].ToString();
            a34.Text=((double *)klic)[11].ToString();
            xchyba.Text=((double *)klic)[16].ToString();
            ychyba.Text=((double *)klic)[17].ToString();
            zchyba.Text=((double *)klic)[18].ToString();
        }
        
        /// <summary>
        /// Parses the twelve coefficient boxes and three sigma boxes with an invariant-culture
        /// parse, so a decimal point is expected regardless of locale. The bottom row is forced to
        /// (0, 0, 0, 1), keeping the buffer an affine matrix whatever it held before.
        /// </summary>
        private unsafe void  KlicFromDialog ()
        {
            ((double*)klic)[0]=CyraDex.Lib.Tool.InvariantParse(a11.Text);
            ((double*)klic)[1]=CyraDex.Lib.Tool.InvariantParse(a12.Text);
            ((double*)klic)[2]=CyraDex.Lib.Tool.InvariantParse(a13.Text);
            ((double*)klic)[3]=CyraDex.Lib.Tool.InvariantParse(a14.Text);
            ((double*)klic)[4]=CyraDex.Lib.Tool.InvariantParse(a21.Text);
            ((double*)klic)[5]=CyraDex.Lib.Tool.InvariantParse(a22.Text);
            ((double*)klic)[6]=CyraDex.Lib.Tool.InvariantParse(a23.Text);
            ((double*)klic)[7]=CyraDex.Lib.Tool.InvariantParse(a24.Text);
            ((double*)klic)[8]=CyraDex.Lib.Tool.InvariantParse(a31.Text);
            ((double*)klic)[9]=CyraDex.Lib.Tool.InvariantParse(a32.Text);
            ((double*)klic)[10]=CyraDex.Lib.Tool.InvariantParse(a33.Text);
            ((double*)klic)[11]=CyraDex.Lib.Tool.InvariantParse(a34.Text);
									  
            ((double*)klic)[12]=0;
            ((double*)klic)[13]=0;
            ((double*)klic)[14]=0;
            ((double*)klic)[15]=1;
            ((double*)klic)[16]=CyraDex.Lib.Tool.InvariantParse(xchyba.Text);
            ((double*)klic)[17]=CyraDex.Lib.Tool.InvariantParse(ychyba.Text);
            ((double*)klic)[18]=CyraDex.Lib.Tool.InvariantParse(zchyba.Text);
        }
 
		   
        /// <summary>
        /// Writes all 19 slots to the [Klic] section under keys a11..a44 and chybaX..chybaZ, the
        /// same names ReadKlc looks for. OK_click uses it on the output model's .dmi and
        /// buttonKlicOut_Click on a chosen .klc file.
        /// </summary>
        private unsafe void WriteKlc(string klcfile)
        {
            CyraDex.Lib.Ini.WriteToIniDouble(klcfile,"Klic","a11",((double*)klic)[0],15);
            CyraDex.Lib.Ini.WriteToIniDouble(klcfile,"Klic","a12",((double*)klic)[1],15);
            CyraDex.Lib.Ini.WriteToIniDouble(klcfile,"Klic","a13",((double*)klic)[2],15);
            CyraDex.Lib.Ini.WriteToIniDouble(klcfile,"Klic","a14",((double*)klic)[3],15);
            CyraDex.Lib.Ini.WriteToIniDouble(klcfile,"Klic","a21",((double*)klic)[4],15);
            CyraDex.Lib.Ini.WriteToIniDouble(klcfile,"Klic","a22",((double*)klic)[5],15);
            CyraDex.Lib.Ini.WriteToIniDouble(klcfile,"Klic","a23",((double*)klic)[6],15);
            CyraDex.Lib.Ini.WriteToIniDouble(klcfile,"Klic","a24",((double*)klic)[7],15);
            CyraDex.Lib.Ini.WriteToIniDouble(klcfile,"Klic","a31",((double*)klic)[8],15);
            CyraDex.Lib.Ini.WriteToIniDouble(klcfile,"Klic","a32",((double*)klic)[9],15);
            CyraDex.Lib.Ini.WriteToIniDouble(klcfile,"Klic","a33",((double*)klic)[10],15);
            CyraDex.Lib.Ini.WriteToIniDouble(klcfile,"Klic","a34",((double*)klic)[11],15);
            CyraDex.Lib.Ini.WriteToIniDouble(klcfile,"Klic","a41",((double*)klic)[12],15);
            CyraDex.Lib.Ini.WriteToIniDouble(klcfile,"Klic","a42",((double*)klic)[13],15);
            CyraDex.Lib.Ini.WriteToIniDouble(klcfile,"Klic","a43",((double*)klic)[14],15);
            CyraDex.Lib.Ini.WriteToIniDouble(klcfile,"Klic","a44",((double*)klic)[15],15);
            CyraDex.Lib.Ini.WriteToIniDouble(klcfile,"Klic","chybaX",((double*)klic)[16],15);
            CyraDex.Lib.Ini.WriteToIniDouble(klcfile,"Klic","chybaY",((double*)klic)[17],15);
            CyraDex.Lib.Ini.WriteToIniDouble(klcfile,"Klic","chybaZ",((double*)klic)[18],15);
        }

        /// <summary>
        /// Returns true when a11 is absent: an integer read with default -999999 gives back that
        /// sentinel only if the key is missing. Every slot is then read with identity defaults (1
        /// on the diagonal and at a44, 0 elsewhere), so a file missing some keys still yields an
        /// affine key.
        /// </summary>
        private unsafe bool ReadKlc(string inklc)
        {
					 bool nenalezen = (CyraDex.Lib.Ini.ReadFromIniInt(inklc,"Klic","a11",-999999,false)==-999999);
            ((double*)klic)[0]=CyraDex.Lib.Ini.ReadFromIniDouble(inklc,"Klic","a11",1,false);
            ((double*)klic)[1]=CyraDex.Lib.Ini.ReadFromIniDouble(inklc,"Klic","a12",0,false);
            ((double*)klic)[2]=CyraDex.Lib.Ini.ReadFromIniDouble(inklc,"Klic","a13",0,false);
            ((double*)klic)[3]=CyraDex.Lib.Ini.ReadFromIniDouble(inklc,"Klic","a14",0,false);
            ((double*)klic)[4]=CyraDex.Lib.Ini.ReadFromIniDouble(inklc,"Klic","a21",0,false);
            ((double*)klic)[5]=CyraDex.Lib.Ini.ReadFromIniDouble(inklc,"Klic","a22",1,false);
            ((double*)klic)[6]=CyraDex.Lib.Ini.ReadFromIniDouble(inklc,"Klic","a23",0,false);
            ((double*)klic)[7]=CyraDex.Lib.Ini.ReadFromIniDouble(inklc,"Klic","a24",0,false);
            ((double*)klic)[8]=CyraDex.Lib.Ini.ReadFromIniDouble(inklc,"Klic","a31",0,false);
            ((double*)klic)[9]=CyraDex.Lib.Ini.ReadFromIniDouble(inklc,"Klic","a32",0,false);
            ((double*)klic)[10]=CyraDex.Lib.Ini.ReadFromIniDouble(inklc,"Klic","a33",1,false);
            ((double*)klic)[11]=CyraDex.Lib.Ini.ReadFromIniDouble(inklc,"Klic","a34",0,false);
            ((double*)klic)[12]=CyraDex.Lib.Ini.ReadFromIniDouble(inklc,"Klic","a41",0,false);
            ((double*)klic)[13]=CyraDex.Lib.Ini.ReadFromIniDouble(inklc,"Klic","a42",0,false);
            ((double*)klic)[14]=CyraDex.Lib.Ini.ReadFromIniDouble(inklc,"Klic","a43",0,false);
            ((double*)klic)[15]=CyraDex.Lib.Ini.ReadFromIniDouble(inklc,"Klic","a44",1,false);
            ((double*)klic)[16]=CyraDex.Lib.Ini.ReadFromIniDouble(inklc,"Klic","chybaX",0,false);
            ((double*)klic)[17]=CyraDex.Lib.Ini.ReadFromIniDouble(inklc,"Klic","chybaY",0,false);
            ((double*)klic)[18]=CyraDex.Lib.Ini.ReadFromIniDouble(inklc,"Klic","chybaZ",0,false);
          return nenalezen;
        }

		/// <summary>
		/// Opens the RTF help file at this form's location. The F1 lambda calls it with a null
		/// event argument, which is harmless because e is never read.
		/// </summary>
		private void HelpClicked(object sender, System.ComponentModel.CancelEventArgs e)
		{	

			string path = CyraDex.Lib.DmtPath.GetHelpDmtPath("trafo.rtf");
			System.Drawing.Point local=this.Location;
			HelpWindow help = new HelpWindow(path,local);
			
		}

		
		
        /// <summary>
        /// Determinant of the upper-left 2x2 block (slots 0, 1, 4, 5), the X/Y part of the key. For
        /// example a11=0, a12=1, a21=1, a22=0 (a swap of X and Y) gives 0*0 - 1*1 = -1.
        /// </summary>
        private unsafe double Determinant ()
        {
				return ((double*)klic)[5]*((double*)klic)[0]-((double*)klic)[4]*((double*)klic)[1];
        }


//---------------------------------------------------------------
    
      
      private unsafe int RegenerateOrPrevzit(string jmeno_modelu, AffineMatrix *klic)
        {
            string outmodelname;

            string basename;
				basename=CyraDex.Lib.Tool.GetName(jmeno_modelu);
				// A negative 2x2 determinant means the X/Y mapping mirrors the plane; in that case
				// only a .pbd point file is produced for later regeneration. Otherwise the input
				// model's edges and triangles are copied to the output name. The constant return
				// value is ignored by OK_click.
				if ((((double*)klic)[5]*((double*)klic)[0]-((double*)klic)[4]*((double*)klic)[1])<0){
                CyraDex.DMT.Model.ToPbd (basename,null);
                MessageBox.Show(string.Format("Body byly úspěšně transformovány a vypsány do souboru (.pbd)." +
                    "\nZ něho lze již snadno vygenerovat model."));
						}
						else
						{
						   string innodelname=CyraDex.Lib.Tool.GetName(infiledlg.Text);
						   outmodelname=CyraDex.Lib.Tool.GetName(outfiledlg.Text);
						   CyraDex.Lib.Files.CopyModel(innodelname,outmodelname,false);
            }
            return 1;
        }

    
		
		/// <summary>
		/// Returns the directory of path with a trailing backslash, e.g. C:\data\a.bod gives
		/// C:\data\. Any exception, such as a null directory for a root path, yields an empty
		/// string.
		/// </summary>
		private String GetDirectoryName(String path)
		{
			try
			{String s = System.IO.Path.GetDirectoryName(path);
				if (String.Compare(s.Substring(s.Length-1,1),@"\")!=0)
					s = s + @"\";
				return s;
			}
			catch(System.Exception)
			{
				return "";
			}
		}

		/// <summary>
		/// Paints the combo box white, then light yellow with a message and focus when the
		/// directory part of its text does not exist; the result reports whether it exists.
		/// </summary>
		private bool checkDir(ComboBox com)
		{
			com.BackColor=Color.FromArgb(255,255,255);
			if(Directory.Exists(GetDirectoryName(com.Text))==false)
			{
				com.BackColor=Color.FromArgb(255,255,224);
				MessageBox.Show(com.Text+"\n\nNeplatný název souboru.\n"+
					"Zadali jste správnou cestu?",
					"",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
				com.Focus();
			return false;
			}
			return true;
		}

    
		/// <summary>
		/// Escape closes the dialog; reached through KeyPreview from any focused control.
		/// </summary>
		private void Press_esc(object sender, System.Windows.Forms.KeyEventArgs e)
        {
			if(e.KeyCode==Keys.Escape)
				Close(); 
        }
		
		/// <summary>
		/// Turns Enter into Tab so focus moves on instead of the key being handled by the control.
		/// </summary>
		private void Press_enter(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			DataGridView grid=(DataGridView)sender;
			if(e.KeyCode==Keys.Enter) {SendKeys.Send("{TAB}");}
		}

		private void label9_Click(object sender, System.EventArgs e){}
				
		
		private void fileKlicButton_Click(object sender, System.EventArgs e)
		{
		}
		
		/// <summary>
		/// Fills the boxes from klic once the form is visible, showing the identity set by the
		/// constructor on first display.
		/// </summary>
		private void Form1_Shown(object sender, System.EventArgs e)
		{
			KlicToDialog();
		}

		private void identGrid_CellContentClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
		{

		}
		
		/// <summary>
		/// Opens the identical-points form non-modally, owned by this form and placed at this
		/// form's location, with the shared point list.
		/// </summary>
		private unsafe void buttonIdent_Click(object sender, System.EventArgs e)
		{
			FormIdenticke ident = new FormIdenticke(this);
			System.Drawing.Point local=this.Location;

	     ident.Location = local;
            ident.StartPosition = FormStartPosition.Manual;
            ident.IdePoi=idepoi;
			

			ident.Show(this);
		}
		
		/// <summary>
		/// Opens the axis-and-angle form the same way, passing the point list through its
		/// constructor.
		/// </summary>
		private unsafe void buttonOsaUhel_Click(object sender, System.EventArgs e)
		{
			FormOsaUhel osa = new FormOsaUhel(this,idepoi);
			System.Drawing.Point local=this.Location;

	     osa.Location = local;
            osa.StartPosition = FormStartPosition.Manual;

			

			osa.Show(this);
		}

		/// <summary>
		/// The dialog values are copied into klic before the file prompt, so klic is updated even
		/// if the user cancels.
		/// </summary>
		private void buttonKlicOut_Click(object sender, System.EventArgs e)
		{
			KlicFromDialog();
			if (!outklicfiledlg.Proceed()) return;
			WriteKlc(outklicfiledlg.ComText());
					  
		}

		/// <summary>
		/// The return value of ReadKlc is not checked here, so a file without the keys loads the
		/// identity. The picker is cleared after a load.
		/// </summary>
		private void buttonKlicIn_Click(object sender, System.EventArgs e)
		{
			if (!inklicfiledlg.Proceed()) return;
			if(!string.IsNullOrEmpty(inklicfiledlg.ComText()))
			{
				ReadKlc(inklicfiledlg.ComText());
				KlicToDialog();
				inklicfiledlg.ComText("");
				MessageBox.Show("Hodnoty Klíče byly načteny do kolenek.","",MessageBoxButtons.OK,MessageBoxIcon.Information);
			}
		}
		
		/// <summary>
		/// Reads the key stored in a model's .dmi, the same file OK_click writes, so a model made
		/// by this dialog can give back the key that produced it.
		/// </summary>
		private void buttonklicDMT_Click(object sender, System.EventArgs e)
		{
			if (!inklicDMT.Proceed()) return;
			if(!string.IsNullOrEmpty(inklicDMT.ComText()))
			{
				string model = CyraDex.Lib.Tool.GetName(inklicDMT.ComText());
				if(!ReadKlc(string.Concat(model,".dmi")))
				{
					KlicToDialog();
					MessageBox.Show("Hodnoty Klíče byly načteny do kolenek.","",MessageBoxButtons.OK,MessageBoxIcon.Information);
				}
				else
					MessageBox.Show("Tento model nemá zapsán klíč poslední transformace.","",MessageBoxButtons.OK,MessageBoxIcon.Warning);
				inklicDMT.ComText("");
			}
		}
		
		private void inklicfiledlg_Load(object sender, System.EventArgs e)
		{
		}


		private void stornoButton_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

		
		/// <summary>
		/// Commits the boxes to klic, inverts it through the native library and shows the result,
		/// with a wait cursor during the call.
		/// </summary>
		private void buttonInvers_Click(object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			KlicFromDialog();
			unsafe{Module1.Inverse(klic);}
			KlicToDialog();
			
			this.Cursor = Cursors.Default;
		}
		
		/// <summary>
		/// Transformuje body vstupního modelu klíčem z kolonek, přidá náhodnou chybu N(0, sigma)
		/// a zapíše cílový model; klíč uloží do jeho .dmi do sekce [Klic].
		/// </summary>
		private unsafe void OK_click(object sender, System.EventArgs e)
		{
			// Both pickers must confirm before anything is read or written.
			if (!infiledlg.Proceed() || !outfiledlg.Proceed())
				return;
			this.Cursor = Cursors.WaitCursor;
			KlicFromDialog();
			// Pointer to the key; slots 0-11 are the matrix and 16-18 the noise sigmas parsed just
			// above.
			double* k = (double*)klic;
			string vstup = CyraDex.Lib.Tool.GetName(infiledlg.ComText());
			string vystup = CyraDex.Lib.Tool.GetName(outfiledlg.ComText());

			// std::mt19937 nasazený časem, pro každou osu normální rozdělení se sigmou ze slotů 16-18.
			std.tr1.MersenneTwisterEngine eng;
			std.tr1.NormalDistribution chX, chY, chZ;
			// The seed is the current Unix time in seconds, so two runs within the same second
			// draw the same noise sequence.
			Module1.SeedMersenneTwister(&eng, (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds(), 0xFFFFFFFFu, 1812433253u);
			Module1.InitNormalDistribution(&chX, 0, k[16]);
			Module1.InitNormalDistribution(&chY, 0, k[17]);
			Module1.InitNormalDistribution(&chZ, 0, k[18]);

			CyraDex.DMT.Model vst = new CyraDex.DMT.Model(vstup, LockMode._MBF_LOCK, What._DMTD_BO);
			CyraDex.DMT.Model vys = new CyraDex.DMT.Model(vystup, LockMode._MBF_LOCK, What._DMTD_BO, What._DMTD_BO, What._DMTD_BO, What._DMTD_BO);
			int max = vst.maxbo();
			// Point indices are 1-based and run through maxbo inclusive; each point keeps its
			// index in the output model.
			for (int i = 1; i <= max; i++)
			{
				Tbo b = vst.getbo(i);
				// The old coordinates are saved first because Y' and Z' still need the original X
				// and Y after b.x is overwritten. Example: a11=2, a14=5, other X terms 0, sigma 0
				// sends x=1 to 2*1+5=7.
				double x = b.x, y = b.y, z = b.z;
				b.x = k[0] * x + k[1] * y + k[2] * z + k[3] + Module1.NextGaussian(&chX, &eng);
				b.y = k[4] * x + k[5] * y + k[6] * z + k[7] + Module1.NextGaussian(&chY, &eng);
				b.z = k[8] * x + k[9] * y + k[10] * z + k[11] + Module1.NextGaussian(&chZ, &eng);
				vys.putbo(b, i);
			}
			// The output is finished before the input, and the key is written to the output .dmi
			// only after both models are closed.
			vys.dmtdend();
			vst.dmtdend();
			WriteKlc(vystup + ".dmi");
			// Edges are carried over only when the checkbox is set, which also restricts the key
			// to a planar form.
			if (checkZachovatHrany.Checked)
				RegenerateOrPrevzit(vystup, klic);
			this.Cursor = Cursors.Default;
			Close();
		}

		/// <summary>
		/// Klíč, který otočí rovinu proloženou body vstupního modelu (nejmenší čtverce, z = a*x + b*y + c)
		/// kolem jejího těžiště do vodorovné polohy.
		/// </summary>
		private unsafe void buttonSklop_Click(object sender, System.EventArgs e)
		{
			if (!infiledlg.Proceed())
				return;
			KlicFromDialog();
			// Two passes over the input model: the first finds the centroid, the second builds
			// least-squares normal equations for dz = a*dx + b*dy + c in coordinates relative to
			// it.
			CyraDex.DMT.Model model = new CyraDex.DMT.Model(CyraDex.Lib.Tool.GetName(infiledlg.ComText()), LockMode._MBF_LOCK, What._DMTD_BO);
			int max = model.maxbo(), n = 0;
			double tx = 0, ty = 0, tz = 0;
			for (int i = 1; i <= max; i++)
			{
				model.bod.get(i);
				// Points whose type is _ZRUSBO are skipped in both passes, so n counts only the
				// remaining points.
				if (model.bod.typ == TypBodu._ZRUSBO) continue;
				tx += model.bod.x; ty += model.bod.y; tz += model.bod.z; n++;
			}
			tx /= n; ty /= n; tz /= n;
			// Normální rovnice v souřadnicích vztažených k těžišti (matice N, pravá strana r).
			double* N = stackalloc double[9];
			double* r = stackalloc double[3];
			double* abc = stackalloc double[3];
			double* v = stackalloc double[3];
			for (int i = 0; i < 9; i++) N[i] = 0;
			for (int i = 0; i < 3; i++) r[i] = 0;
			for (int i = 1; i <= max; i++)
			{
				model.bod.get(i);
				if (model.bod.typ == TypBodu._ZRUSBO) continue;
				// With centred coordinates the third normal equation sums to n*c = 0, so the
				// fitted c is zero and the plane passes through the centroid.
				v[0] = model.bod.x - tx; v[1] = model.bod.y - ty; v[2] = 1;
				for (int j = 0; j < 3; j++)
				{
					for (int m = 0; m < 3; m++) N[j * 3 + m] += v[j] * v[m];
					r[j] += v[j] * (model.bod.z - tz);
				}
			}
			model.dmtdend();
			// A non-zero return means N could not be inverted, for instance when all points lie on
			// one line; the key is then left as the dialog had it.
			if (Module1.InvertMatrixLU(klic, N, 3) != 0)
			{
				MessageBox.Show("Body modelu neurčují rovinu.", "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			// abc receives the plane coefficients a, b, c from N and r.
			Module1.MultiplyMatrixVectors(klic, abc, N, r, 3, 3, 1);
			// Normála (-a, -b, 1) se otočí do svislice kolem osy (-b, a, 0).
			double sklon = Math.Sqrt(abc[0] * abc[0] + abc[1] * abc[1]);
			if (sklon > 0)
				FormOsaUhel.Otoceni(klic, tx, ty, tz, -abc[1], abc[0], 0, Math.Atan(sklon));
			else
				FormOsaUhel.Otoceni(klic, tx, ty, tz, 0, 0, 1, 0);
			KlicToDialog();
		}

		private unsafe void checkZachovatHrany_CheckedChanged(object sender, System.EventArgs e)
		{
			// Enabling edge carry-over resets the key to identity and hides a13, a23 and their
			// labels, so X' and Y' no longer depend on Z, and disables the 3D key tools. Declining
			// unchecks the box, which fires this handler again and runs the else branch.
			if(checkZachovatHrany.Checked)
			{
			    if(MessageBox.Show("Dojde k resetování transformačního klíče. Pokračovat?","",MessageBoxButtons.YesNo,MessageBoxIcon.Question)==System.Windows.Forms.DialogResult.Yes)
				{
					unsafe{Module1.SetIdentityMatrix(klic);}
					KlicToDialog();
					a13.Visible = false;
					a23.Visible = false;
					label16.Visible = false;
					label17.Visible = false;
					
					buttonOsaUhel.Enabled = false;
					buttonSklop.Enabled = false;
					buttonInvers.Enabled = false;
				}
				else
					checkZachovatHrany.Checked = false;
			}
			else
			{
				a13.Visible = true;
				a23.Visible = true;
				label16.Visible = true;
				label17.Visible = true;
				buttonOsaUhel.Enabled = true;
				buttonSklop.Enabled = true;
				buttonInvers.Enabled = true;
			}
		}

  		/// <summary>
  		/// base.Dispose runs in the finally block, so it still runs if disposing the components
  		/// throws.
  		/// </summary>
  		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose(bool bDisposing)
		{
            try
            {
                if (bDisposing)
                {
                    DisposeComponents();
                }
            }
			finally
			{
                base.Dispose(bDisposing);
			}
		}
	}

}
