/*
 * Gives field access to one record held in a 30-byte native buffer. get(cv) and put(cv) pass that
 * buffer and index cv for model _tdmtd to the native getbo and putbo, and the properties read or
 * change fields of the buffer in place, so they show a record only after get has filled the
 * buffer. Coordinates are read through a Tcrf view that starts 2 bytes into the buffer; priorita,
 * typ and ukaz are read through a Trf view at its start.
 */
using System;

namespace CyraDex.DMT
{
	public unsafe class Bod : IDisposable
	{
		//sebe
		private Trf* p;
		private int _tdmtd;
		public Bod(int _tdmtd)
		{
			p = (Trf*)Module1.malloc(30);
			this._tdmtd = _tdmtd;
		}

		//metody
		public void get(int cv)
		{
			Module1.getbo((uint)_tdmtd,p, cv);
		}
		public void put(int cv)
		{
			Module1.putbo((uint)_tdmtd,p, cv);
		}
		public int count()
		{
			return Module1.maxbo((uint)_tdmtd);
		}

		//vlastnosti
		unsafe public double x
		{
			get{Tcrf *c = (Tcrf*)((byte*)p + 2); return c->x;}
			set{Tcrf *c = (Tcrf*)((byte*)p + 2); c->x = value;}
		}
		unsafe public double y
		{
			get{Tcrf *c = (Tcrf*)((byte*)p + 2); return c->y;}
			set{Tcrf *c = (Tcrf*)((byte*)p + 2); c->y = value;}
		}
		unsafe public double z
		{
			get{Tcrf *c = (Tcrf*)((byte*)p + 2); return c->z;}
			set{Tcrf *c = (Tcrf*)((byte*)p + 2); c->z = value;}
		}

		unsafe public byte priorita
		{
			get{Trf *c = (Trf*)p; return c->priorita;}
			set{Trf *c = (Trf*)p; c->priorita = value;}
		}
		unsafe public TypBodu typ
		{
			get{Trf *c = (Trf*)p; return (TypBodu)c->typ;}
			set{Trf *c = (Trf*)p; c->typ = (sbyte)value;}
		}
		unsafe public int ukaz
		{
			get{Trf *c = (Trf*)p; return c->ukaz;}
			set{Trf *c = (Trf*)p; c->ukaz = value;}
		}

		#region IDisposable Members

		protected virtual void Dispose(bool a)
		{
			if (a)
			{
				// p is set to null here, so the object must not be used after Dispose.
				Module1.free(p);
				p = null;
			}
		}
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion
	}
}
