/*
 * Hrana and Trojuhelnik each own a small unmanaged buffer holding one record of a triangulation
 * model, addressed by the model handle given to the constructor. A caller fills the buffer with
 * get(cv), reads or changes its fields through properties that dereference fixed byte offsets, and
 * stores it back with put(cv). count() asks the library for the record total, and Dispose frees
 * the buffer.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;

namespace CyraDex.DMT
{
	/// <summary>
	/// Třída zpřístupňující TRH pro zápis a čtení.
	/// </summary>
	public class Hrana : IDisposable {
		
		/// <summary>
		/// Packed 18-byte record: priority at byte 0, type at byte 1, then the ints ip1, ip2, it1
		/// and it2 at offsets 2, 6, 10 and 14, so 2 + 4 × 4 = 18 bytes.
		/// </summary>
		unsafe Trh * p;
		int _tdmtd;

		public unsafe Hrana(int __tdmtd) { 
			p = (Trh *)ExternalDLL.malloc(18);
			_tdmtd = __tdmtd;
		}

		unsafe void xp() {
			ExternalDLL.free(p);
		}

		/// <summary>
		/// Loads record cv into the buffer, so the properties show the record most recently loaded,
		/// plus any changes made through setters since then.
		/// </summary>
		public unsafe void get(int cv)
		{
			ExternalDLL.gethr(_tdmtd, p, cv);
		}

		/// <summary>
		/// Stores the whole buffer, including changes made through setters, as record cv of the
		/// model.
		/// </summary>
		public unsafe void put(int cv)
		{
			ExternalDLL.puthr(_tdmtd, p, cv);
		}

		public int count() =>
			ExternalDLL.maxhr(_tdmtd);

		public unsafe byte priorita {
			get{
				return *(byte *)p;
			}
			set{
				*(byte *)p = value;
			}
		}

		public unsafe TypHrany typ {
			get {
				return (TypHrany)(*( (byte*)p + 1 ));
			}
			// The setter writes through an sbyte pointer and the getter reads through a byte
			// pointer; both touch the same single byte at offset 1.
			set {
				*((sbyte *)p + 1) = (sbyte)value;
			}
		}
		public unsafe int ip1 {
			get {
				return *(int *)( ( (byte*)p ) + 2 );
			}
			set {
				*( (int*)( (byte*)p + 2 ) ) = value;
			}
		}
		public unsafe int ip2 {
			get {
				return *( (int*)((byte*)p + 6 ) );
			}
			set {
				*((int*)((byte*)p + 6)) = value;
			}
		}
		public unsafe int it1 {
			get {
				return *( (int*)( ( (byte*)p ) + 10 ) );
			}
			set {
				*((int*)( ((byte*)p) + 10 ) ) = value;
			}
		}
		public unsafe int it2 {
			get {
				return *( (int*)( ( (byte*)p ) + 14 ) );
			}
			set {
				*( (int*)( ( (byte*)p ) + 14 ) ) = value;
			}
		}

		protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool a) {
			if (a) {
				ExternalDLL.free(p);
				p = null;
			}
		}

		public void Dispose() {
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}

	}

	/// <summary>
	/// Třída zpřístupňující TRT pro zápis a čtení.
	/// </summary>
	public class Trojuhelnik : IDisposable {
			
		/// <summary>
		/// Packed 14-byte record: priority at byte 0, type at byte 1, then the ints ih0, ih1 and
		/// ih2 at offsets 2, 6 and 10.
		/// </summary>
		unsafe Trt * p;
		int _tdmtd;

		public unsafe Trojuhelnik(int __tdmtd) {
			p = (Trt *)ExternalDLL.malloc(14);
			_tdmtd=__tdmtd;
		}

		unsafe void xq() {
			ExternalDLL.free(p);
		}

		public unsafe void get(int cv) {
			ExternalDLL.gettr(_tdmtd,p,cv);
		}

		public unsafe void put(int cv) {
			ExternalDLL.puttr(_tdmtd,p,cv);
		}

		public int count() =>
			ExternalDLL.maxtr(_tdmtd);
		
		public unsafe int ih0 {
			get{
				return *(int *)( ( ((byte*)p) + 2 ) );
			}
			set{
				*((int *)( ( (byte*)p ) + 2 )) = value;
			}
		}

		public unsafe int ih1 {
			get{
				return *(int *)( ( (byte*)p ) + 6 );
			}
			set{
				*(int *)( ( (byte*)p ) + 6 ) = value;
			}
		}

		public unsafe int ih2 {
			get{
				return *(int *)( ( (byte*)p ) + 10 );
			}
			set{
				*(int *)( (byte*)p + 10 ) = value;
			}
		}

		public unsafe byte priorita {
			get{
				return *(byte *)p;
			}
			set{
				*(byte *)p = value;
			}
		}
		
		public unsafe TypTroj typ {
			get{
				return (TypTroj)( *(byte *)( (byte*)p + 1 ) );
			}
			set{
					*((sbyte *)p + 1) = (sbyte)value;
			}
		}
		
		/// <summary>
		/// Frees the buffer only when called with true, and then sets the pointer to null.
		/// </summary>
		protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool a) {
			if (a) {
				ExternalDLL.free(p);
				p = null;
			}
		}
		
		public void Dispose() {
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}

	}
}
