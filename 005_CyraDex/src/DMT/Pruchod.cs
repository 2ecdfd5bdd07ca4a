/* --------------------------------------------------------------
 *     T R I A N G U L A T I O N     S U B S Y S T É M
 * --------------------------------------------------------------
 *
 * MODUL Pruchod
 * =============
 *
 *    Verze pro jazyk: C#
 */

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System;

namespace  CyraDex.DMT
{
	/// <summary>
	/// Pomocná třída pro tvoření vnitřních procesů při výpočtu.
	/// </summary>
	public unsafe class Pruchod : IDisposable {
		
	  Tdmtpr * pr;

		///<summary>
		///Alokuje pracovní stav průchodu modelem tdmtd.
		///</summary>
		public Pruchod(int tdmtd) {
			pr = (Tdmtpr*)ExternalDLL.malloc((uint)sizeof(Tdmtpr));
			dmtprini(tdmtd);
		}

		unsafe int dmtprini(int tmbfil) =>
			ExternalDLL.dmtprini(pr, tmbfil);

		unsafe void xr() =>
			ExternalDLL.delete(pr);

		
		///<summary>
		///Čísla trojúhelníku je boduzahozeny, pokud je cistr = -1 
		///</summary>
		public int cistr {
			get {
				// Reads the triangle number at byte offset 124 of the native working state; -1
				// means the point was not placed.
				return *((int *)((byte *)pr + 124));
			}
		}

		///<summary>
		///Inicializace probíhá v případě, že se má řešit v novém prostředí jiný bod. 
		///</summary>
		public void initr() {
			ExternalDLL.initr(pr);
		}

		///<summary>
		///Dealokuje pracovní stav aktuální interpolace.
		///</summary>
		public void dejtr(){
			ExternalDLL.dejtr(pr);
		}
		
		///<summary>
		///Hleda posaný bod interpolace v diagramu. Následně je možné získat trojúhelník, který hledaný bod splňuje. Po této operaci je možné získat z diagramu hledisko hledaného bodu. 
		///</summary>
		///<param name="x">Konstanta X pro jaké numerické dopočíst Z.</param>
		///<param name="y">Konstanta Y pro jaké numerické dopočíst Z.</param>
		public void hletr(double x, double y) {
			ExternalDLL.hletr(pr,x,y);
		}

		///<summary>
		///Procedura ponechává pracovní stav jako a po hledání. Hledá se sousední trojúhelník mezi jeho sousedi.
		///</summary>
		///<summary>
		///Metoda hletr musela být předešle aktivována.
		///</summary>
		///<param name="ctr">Číslo aktuálního trojúhelníku.</param>
		public void nasttr (int ctr) {
			ExternalDLL.nasttr(pr,ctr);
		}

		///<summary>
		///Funkce spočte EZ v bodě (x,y) pro bilineární metodu a navrací false, pokud bod nepadá na žádný z trojúhelníku.
		///</summary>
		public bool bodlin(double x, double y, out double vys)
		{
			this.hletr(x, y);
			var P=pr;
			// The int at offset 120 and the byte at 128 must both be zero for interpolation to be
			// valid; otherwise the point lies outside all triangles.
			if (*(int *)((byte *)P + 120) == 0 && *((byte *)P + 128) == 0) {
				vys = ExternalDLL.bodlin(P);
				return true;
			} else {
				vys = 0.0;
				return false;			}
		}

		/// <summary>
		/// Returns 0.0 for points outside the model, which cannot be told apart from a real height
		/// of zero; the out overload reports this case.
		/// </summary>
		public double bodlin(double x, double y)
		{
			this.hletr(x, y);
			var P=pr;
			if (*(int *)((byte *)P + 120) == 0 && *((byte *)P + 128) == 0)
				return ExternalDLL.bodlin(P);
			else
				return 0.0;
		}

		///<summary>
		///Funkce spočte EZ v bodě (x,y) pro bilineární metodu a navrací false, pokud bod nepadá na žádný z trojúhelníku.
		///</summary>
		public bool bodspl(double x, double y, out double vys)
		{
			this.hletr(x, y);
            var P = pr;
			if (*(int *)((byte *)P + 120) == 0 && *((byte *)P + 128) == 0) {
				vys = ExternalDLL.bodspl(P);
				return true;
			}
			else {
				vys = 0.0;
				return false;
			}
		}

		public double bodspl(double x, double y)
		{
			this.hletr(x, y);
			var P=pr;
			if (*(int *)((byte *)P + 120) == 0 && *((byte *)P + 128) == 0)
				return ExternalDLL.bodspl(P);
			else
				return 0.0;
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool a) {
			if (a) {
				ExternalDLL.delete(pr);
				pr = null;
			}
		}

		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
