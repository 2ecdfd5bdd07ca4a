/*
 * Keeps a native Tdmtrot state, allocated in the constructor and set up by dmtrotini with the
 * model, a, point iBod and direction, and advances it with dmtrot. dmthop moves the state to
 * another point, and the read-only properties expose fields of the current state. SousedniHrany
 * advances the same shared state, so calling it changes what the properties return afterwards.
 */
using System;
using System.Collections.Generic;

namespace CyraDex.DMT
{
	public unsafe class Rotace : IDisposable
	{
		/// <summary>
		/// Alokuje pracovní stav a začne rotaci kolem bodu iBod.
		/// </summary>
		public Rotace(int tdmtd, short a, int iBod, RotaceSmer smer)
		{
			modelTdmtd = tdmtd;
			cisbo = iBod;
			rot = (Tdmtrot*)Module1.malloc((uint)sizeof(Tdmtrot));
			Module1.dmtrotini(rot, tdmtd, a, iBod, (int)smer);
		}
		unsafe public void dmtrot()
		{
			Module1.dmtrot(rot);
		}
		private unsafe Tdmtrot *rot;
		unsafe public void dmthop()
		{
			Tdmtrot* pp = rot;
			int a;
			// cisbo is taken from the state before dmthop runs: cistszb if it differs from the
			// current point, otherwise szbbr.
			if (cisbo != pp->cistszb)
			{
				a = pp->cistszb;
			}
			else
			{
				a = pp->szbbr;
			}
			this.cisbo = a;
			Module1.dmthop(pp);
		}

		int cisbo;
		public int Cisbo
		{get{return cisbo;}}

		int modelTdmtd;
		unsafe public int cishr
		{
			get{return rot->cishr;}
		}
		unsafe public int cistr
		{
			get{return rot->cistr;}
		}
		unsafe public int dalsitr
		{
			get{return rot->dalsitr;}
		}
		unsafe public byte hranice
		{
			get{return rot->hranica;}
		}
		unsafe public RotaceSmer kam
		{
			get{return (RotaceSmer)rot->cislosmer;}
		}

		unsafe public int[] SousedniHrany(int iBod)
		{
			int iHr;
			System.Collections.ArrayList al=new System.Collections.ArrayList();
			iHr = rot->cishr;
			int[] prvni=new int[1];
			prvni[0]=iHr;
			// Collects cishr after each dmtrot and stops at the first return to the starting
			// value, so the list begins with the current value.
			do
			{	
				al.Add(iHr);
				Module1.dmtrot(rot);
				iHr = rot->cishr;
			}
			while(iHr!=prvni[0]);
			int[] hrany=new int[al.Count];
			al.CopyTo(hrany);
			return hrany;
		}



		#region IDisposable Members

		protected virtual unsafe void Dispose(bool a)
		{
			if(a)
			{
				Module1.delete(rot);
				rot = null;
			}
		}
		
		public void Dispose()
		{
			// Take this object off the finalization queue 
			// and prevent finalization code for this object
			// from executing a second time.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion
	}
}
