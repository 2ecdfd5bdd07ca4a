/*
 * Supplies the neighbour point numbers of each model point. It either asks the model on every call
 * or reads two temporary integer files built once in the constructor. The .mbs file holds all
 * neighbour lists back to back. For each point h, the .mbo file holds the running total of
 * neighbours up to and including h, so the list for h occupies positions total(h-1)+1 through
 * total(h). Dispose ends both files and passes the base name to Files.DeleteModel.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using System.IO;

using CyraDex.Lib;

namespace CyraDex.DMT
{
	/// <summary>
	/// Description of Sousedi.
	/// </summary>
	public class Sousedi : IDisposable
	{
		string mbNameSou;
		string mbNameOdd;
		MB mbSou;
		MB mbOdd;

		bool useMbFil;

		Model model;

		void VytvorSousedy(Model model) {
			int i;
            var path = Path.GetTempFileName();
			path = Tool.GetName(path);
			mbNameSou = path + ".mbs";
			mbNameOdd = path + ".mbo";
            mbSou = new MB(mbNameSou, Mode._MBF_O_CREATE, LockMode._MBF_LOCK, typeof(int));
			mbOdd = new MB(mbNameOdd, Mode._MBF_O_CREATE, LockMode._MBF_LOCK, typeof(int));
			int j=model.maxbo();
			int h=1;
			if (1<=j) {
				do {
					var sousedi = model.DejSousedy(h);
					// The neighbours of point h are written starting one past this position.
					int mbPos = mbSou.mbposm(); // pozice kde mám zapisovat
					i=0;
					if (0 < sousedi.Count) {
						int satrtPoz = mbPos+1;
						do {
							mbSou.mbwrit(sousedi[i], satrtPoz+i);
							i=i+1;
						} while ( i < sousedi.Count );
					}
					int suma;
					// For example, if points 1 and 2 have 3 and 4 neighbours, .mbo holds 3 and 7.
					if (h>1) suma=(int)mbOdd.mbread(h-1);
					else suma=0;
					mbOdd.mbwrit(sousedi.Count+suma, h);
					h=h+1;
				} while (h != j+1);
			}
		}
		
		public Sousedi(Model model, [MarshalAs(UnmanagedType.U1)] bool useMbFil)
		{
			this.useMbFil = useMbFil;

			this.model = model;
			if (useMbFil) 
				VytvorSousedy(model);
		}

		public List<int> NactiSousedy(int iBod)
		{
			int h;
			var sousedi = new List<int>();
            int d;
            switch (useMbFil ? 1 : 0) {
				case 0:
					sousedi = model.DejSousedy(iBod);
					break;
				case 1:
					
					// d is the last .mbs position for this point. With 3 then 7 stored, point 2
					// reads positions 4 to 7, and a point with no neighbours has d equal to suma,
					// so the loop is skipped.
					d = (int)mbOdd.mbread(iBod);
					int suma;
                    if (iBod > 1) suma=(int)mbOdd.mbread(iBod-1);
					else suma=0;
					h = suma+1;
					if (h<=d)
					{
						do {
							sousedi.Add((int)mbSou.mbread(h));
							h=h+1;
						} while ( h != d+1);
					}	
					break;
			}//case
			return sousedi;
		}

		unsafe void xt() {
			if (useMbFil) {
				mbOdd.mbend();
				mbSou.mbend();
				Files.DeleteModel(Tool.GetName(mbNameOdd));
			}
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool a) {
			if (a)
				xt();
		}

		public void Dispose() {
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}
}
