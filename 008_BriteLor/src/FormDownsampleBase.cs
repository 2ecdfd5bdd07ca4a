/*
 * Base dialog for tools that filter a point model into a new model. The OK handler checks the
 * input and destination paths, then starts a background worker. The worker can first clip a copy
 * of the input with a polygon file through cloud_viewer.exe. It then calls the subclass's DoIt to
 * write the temporary model filOut, requires at least 3 points in it, can regenerate it, and
 * copies its files to the destination. mCompleted and mClosePending hold off closing the form
 * while the worker runs.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using CyraDex.DMT;
using CyraDex.Lib;


namespace BriteLor
{
	public class FormDownsampleBase : Form
	{
		/// <summary>
		/// Set to true only once the temporary output holds at least 3 points; the completion
		/// handler shows success only when it is true.
		/// </summary>
		private bool workIsOK;
		/// <summary>
		/// False from the moment OK starts the worker until completion; while it is false, closing
		/// is cancelled.
		/// </summary>
		private bool mCompleted;
		/// <summary>
		/// Records a close attempt made during work, so the completion handler can close the form
		/// afterwards.
		/// </summary>
		private bool mClosePending;
		private IContainer components;
		/// <summary>
		/// Pushed into the input field in OnShown, which runs after the constructor has cleared
		/// that field.
		/// </summary>
		public string firstFill;
		protected FileIn fileIn;
		private Label label1;
		private Label label2;
		protected FileIn fileOut;
		private Button buttonOk;
		private Button buttonStorno;
		private BackgroundWorker backgroundWorker;
		private BackgroundWorker backgroundWorkerGenerace;
		private ProgressBar progressBar1;
		protected CheckBox checkOmezitPlg;
		protected string fileOmezit;
		/// <summary>
		/// The model that DoIt reads: the clipped copy when useTmp is set, otherwise the input path
		/// itself.
		/// </summary>
		protected string tmpBod;
		protected string runfile;
		protected bool useTmp;
		/// <summary>
		/// Base name, without extension, of the temporary output that DoIt must create as filOut +
		/// ".bod".
		/// </summary>
		protected string filOut;
		protected string filInBod;
		protected string filOutDia;
		protected CheckBox checkGener;

		public FormDownsampleBase()
		{
			InitializeComponent();
			fileIn.ComText("");
			runfile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "x64", "cloud_viewer.exe");
			tmpBod = DmtPath.GetLocalDmtPath("TmpStBeBod.bod");
			filOut = DmtPath.GetLocalDmtPath("TmpStBeBodOut");
			fileOmezit = DmtPath.GetLocalDmtPath("TmpPlgMaVoStBe.plg");
			// The clip option is offered only when the polygon file exists; useTmp later requires
			// it to be both enabled and checked.
			if (File.Exists(fileOmezit))
			{
				checkOmezitPlg.Enabled = true;
				checkOmezitPlg.Checked = true;
			}

			workIsOK = false;
			mCompleted = true;
			useTmp = false;
			Application.EnableVisualStyles();
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (!mCompleted)
			{
				// The form is disabled so nothing else can start while the close waits for the
				// worker.
				Enabled = false;
				e.Cancel = true;
				mClosePending = true;
			}
			else
				base.OnFormClosing(e);
		}
		protected void buttonOk_Click(object sender, EventArgs e)
		{
			try
			{
				if (!File.Exists(runfile))
					throw new Exception("V instalaci chybí soubor: " + runfile);

				if (!fileIn.Proceed())
					return;
				filInBod = fileIn.ComText();

				filOutDia = fileOut.ComText();
				// An output text starting with '*' sends the result to a local temporary model and
				// skips the overwrite checks.
				if (filOutDia[0] == '*')
					filOutDia = DmtPath.GetLocalDmtPath("TmpModel.bod");
				else
				{
					if (!fileOut.Proceed()) return;
					if (String.Compare(filInBod, fileOut.ComText()) == 0)
					{
						MessageBox.Show("Přepsání vstupního modelu není povoleno.\nZměňte jméno cílového modelu.",
							"", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return;
					}

					if (File.Exists(fileOut.ComText()))
						if (MessageBox.Show("Zvolený cílový model už existuje. Přepsat?", "", 
							MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
							return;

					filOutDia = fileOut.ComText();
				}

				// Read here on the UI thread so the worker doesn't touch the checkbox.
				useTmp = checkOmezitPlg.Checked && checkOmezitPlg.Enabled;

				progressBar1.Visible = true;
				Cursor = Cursors.WaitCursor;
				// Set before the worker starts, so a close request arriving at once is already
				// held off.
				mCompleted = false;
				backgroundWorker.RunWorkerAsync();
			}
			catch (Exception x)
			{
				MessageBox.Show(x.Message + "\n\n" + x.StackTrace);
			}
		}
		protected void buttonStorno_Click(object sender, EventArgs e)
		{
			Close();
		}
		private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				workIsOK = false;
				// Old temporary files are removed so a leftover result can't pass the point-count
				// check.
				DeleteModel(filOut);
				if (useTmp)
				{
					// The .bod/.dmi pair is copied so the clip acts on copies, leaving the input
					// model untouched. An earlier run without clipping left the input in tmpBod.
					tmpBod = DmtPath.GetLocalDmtPath("TmpStBeBod.bod");
					File.Copy(filInBod, tmpBod, true);

					string filInDmi = Path.ChangeExtension(filInBod, "dmi");
					string tmpDmi = Path.ChangeExtension(tmpBod, "dmi");
					File.Copy(filInDmi, tmpDmi, true);

					string parm = "\"" + Path.ChangeExtension(tmpBod, null) + "\" \"" + fileOmezit + "\" ";
					Tools.RunProcess(runfile, "-cvClipArea " + parm, 0);
				}
				else
					tmpBod = filInBod;

				// A zero result ends the work quietly with workIsOK still false.
				int stdOut = DoIt();
				if (stdOut == 0)
					return;

				// The point count is read and dmtdend is called before any of the model's files
				// are copied or deleted.
				Model modelOut = new Model(filOut, LockMode.acDMT_lck_SHU, What.acDMT_BOD);
				int pocet = modelOut.maxbo();
				modelOut.dmtdend();

				// Example: a filter that keeps 2 points stops here, so nothing is written to the
				// destination.
				if (pocet < 3)
				{
					MessageBox.Show("Výsledek obsahuje méně než 3 body. Cílový model nebude vytvořen.");
					return;
				}

				workIsOK = true;

				if (checkGener.Checked)
					CyraDex.DMT.Tools.PregenerovatModel(Tool.GetName(filOut));

				string filOutDir = Tool.GetName(filOutDia);
				// The destination's old files are cleared first, so files from an earlier model
				// don't stay beside the new .bod.
				DeleteModel(filOutDir);
				File.Copy(filOut + ".bod", filOutDir + ".bod", true);
				if (File.Exists(filOut + ".dmi"))
					File.Copy(filOut + ".dmi", filOutDir + ".dmi", true);
				// The extra files exist only after regeneration, so they are copied only when it
				// ran.
				if (checkGener.Checked)
				{
					File.Copy(filOut + ".bpr", filOutDir + ".bpr", true);
					File.Copy(filOut + ".trj", filOutDir + ".trj", true);
					File.Copy(filOut + ".hrn", filOutDir + ".hrn", true);
					File.Copy(filOut + ".rbo", filOutDir + ".rbo", true);
					File.Copy(filOut + ".prt", filOutDir + ".prt", true);
					File.Copy(filOut + ".ggp", filOutDir + ".ggp", true);
				}

				DeleteModel(filOut);
			}
			finally
			{
				if (useTmp)
					File.Delete(tmpBod);
			}
		}
		/// <summary>
		/// File.Delete doesn't throw for a missing file, so a model with only some of these files
		/// is still cleared.
		/// </summary>
		private void DeleteModel(string filOut)
		{
			File.Delete(filOut + ".bod");
			File.Delete(filOut + ".bpr");
			File.Delete(filOut + ".trj");
			File.Delete(filOut + ".hrn");
			File.Delete(filOut + ".rbo");
			File.Delete(filOut + ".dmi");
			File.Delete(filOut + ".prt");
			File.Delete(filOut + ".ggp");
		}
		/// <summary>
		/// Runs on the UI thread; e.Error carries any exception thrown in DoWork, including one
		/// from its finally block.
		/// </summary>
		private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			mCompleted = true;
			Enabled = true;
			Cursor = Cursors.Default;
			progressBar1.Visible = false;
			if (e.Error != null)
				MessageBox.Show(e.Error.Message);
			// An error after the point count (regeneration, copy) is not a success.
			if (workIsOK && e.Error == null)
			{
				MessageBox.Show("Hotovo");
				Close();
			}
			else if (mClosePending)
				Close();
		}
		/// <summary>
		/// Subclasses create filOut + ".bod" from tmpBod; this base version returns 0, which makes
		/// the worker stop.
		/// </summary>
		protected virtual int DoIt()
		{
			return 0;
		}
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDownsampleBase));
			label1 = new Label();
			label2 = new Label();
			buttonOk = new Button();
			buttonStorno = new Button();
			backgroundWorker = new BackgroundWorker();
			progressBar1 = new ProgressBar();
			backgroundWorkerGenerace = new BackgroundWorker();
			checkOmezitPlg = new CheckBox();
			fileOut = new FileIn();
			fileIn = new FileIn();
			checkGener = new CheckBox();
			SuspendLayout();
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Location = new System.Drawing.Point(13, 13);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(85, 13);
			label1.TabIndex = 1;
			label1.Text = "Vstupní mračno:";
			// 
			// label2
			// 
			label2.AutoSize = true;
			label2.Location = new System.Drawing.Point(13, 68);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(79, 13);
			label2.TabIndex = 2;
			label2.Text = "Cílové mračno:";
			// 
			// buttonOk
			// 
			buttonOk.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			buttonOk.Location = new System.Drawing.Point(609, 424);
			buttonOk.Name = "buttonOk";
			buttonOk.Size = new System.Drawing.Size(105, 32);
			buttonOk.TabIndex = 4;
			buttonOk.Text = "Ok";
			buttonOk.UseVisualStyleBackColor = true;
			buttonOk.Click += new EventHandler(buttonOk_Click);
			// 
			// buttonStorno
			// 
			buttonStorno.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			buttonStorno.Location = new System.Drawing.Point(488, 424);
			buttonStorno.Name = "buttonStorno";
			buttonStorno.Size = new System.Drawing.Size(105, 32);
			buttonStorno.TabIndex = 5;
			buttonStorno.Text = "Storno";
			buttonStorno.UseVisualStyleBackColor = true;
			buttonStorno.Click += new EventHandler(buttonStorno_Click);
			// 
			// backgroundWorker
			// 
			backgroundWorker.DoWork += new DoWorkEventHandler(BackgroundWorker_DoWork);
			backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker_RunWorkerCompleted);
			// 
			// progressBar1
			// 
			progressBar1.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
			progressBar1.Location = new System.Drawing.Point(16, 437);
			progressBar1.MarqueeAnimationSpeed = 30;
			progressBar1.Name = "progressBar1";
			progressBar1.Size = new System.Drawing.Size(100, 10);
			progressBar1.Style = ProgressBarStyle.Marquee;
			progressBar1.TabIndex = 6;
			progressBar1.Visible = false;
			// 
			// checkOmezitPlg
			// 
			checkOmezitPlg.AutoSize = true;
			checkOmezitPlg.Enabled = false;
			checkOmezitPlg.Location = new System.Drawing.Point(18, 112);
			checkOmezitPlg.Name = "checkOmezitPlg";
			checkOmezitPlg.Size = new System.Drawing.Size(246, 17);
			checkOmezitPlg.TabIndex = 7;
			checkOmezitPlg.Text = "Omezit vstupní mračno označeným polygonem";
			checkOmezitPlg.UseVisualStyleBackColor = true;
			// 
			// fileOut
			// 
			fileOut.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
			fileOut.DefaultFill = false;
			fileOut.FileType = new string[] {
        "bod"};
			fileOut.IsDirectory = false;
			fileOut.IsMandatory = true;
			fileOut.IsOutput = true;
			fileOut.Location = new System.Drawing.Point(16, 84);
			fileOut.Name = "fileOut";
			fileOut.Sekce = "DTM";
			fileOut.Size = new System.Drawing.Size(698, 22);
			fileOut.TabIndex = 3;
			// 
			// fileIn
			// 
			fileIn.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
			fileIn.DefaultFill = false;
			fileIn.FileType = new string[] {
        "bod"};
			fileIn.IsDirectory = false;
			fileIn.IsMandatory = true;
			fileIn.IsOutput = false;
			fileIn.Location = new System.Drawing.Point(16, 29);
			fileIn.Name = "fileIn";
			fileIn.Sekce = "DTM";
			fileIn.Size = new System.Drawing.Size(698, 22);
			fileIn.TabIndex = 0;
			// 
			// checkGener
			// 
			checkGener.AutoSize = true;
			checkGener.Location = new System.Drawing.Point(294, 112);
			checkGener.Name = "checkGener";
			checkGener.Size = new System.Drawing.Size(163, 17);
			checkGener.TabIndex = 8;
			checkGener.Text = "Vygenerovat kompletní DMT";
			checkGener.UseVisualStyleBackColor = true;
			// 
			// FormDownsampleBase
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(726, 473);
			Controls.Add(checkGener);
			Controls.Add(checkOmezitPlg);
			Controls.Add(progressBar1);
			Controls.Add(buttonStorno);
			Controls.Add(buttonOk);
			Controls.Add(fileOut);
			Controls.Add(label2);
			Controls.Add(label1);
			Controls.Add(fileIn);
			HelpButton = true;
			Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "FormDownsampleBase";
			Text = "Převzorkování mračna";
			HelpButtonClicked += new CancelEventHandler(FormDownsampleBase_HelpButtonClicked);
			KeyPreview = true;
			KeyDown += (s, k) => { if (k.KeyCode == Keys.F1) FormDownsampleBase_HelpButtonClicked(s, null); };
			ResumeLayout(false);
			PerformLayout();

		}

		/// <summary>
		/// Returns early when a help window is already open, so only one exists at a time.
		/// </summary>
		private void FormDownsampleBase_HelpButtonClicked(object sender, CancelEventArgs e)
		{
			var helpfile = DmtPath.GetHelpDmtPath("LaserModul.rtf");

			foreach (Form form in Application.OpenForms)
				if (form is HelpWindow)
					return;

			HelpWindow helpWindow = new HelpWindow(helpfile, this.Location);
			helpWindow.Size = new System.Drawing.Size(this.Width, 800);
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			fileIn.ComText(firstFill);
		}
	}
}
