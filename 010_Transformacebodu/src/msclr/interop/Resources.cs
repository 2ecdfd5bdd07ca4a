/*
 * Holders for unmanaged memory created while marshaling, released on Dispose. UnicodeStringHolder
 * copies a string into HGlobal memory, NativeBuffer frees its pointer through Module1.ceg, and
 * marshal_context disposes the IDisposable objects in its list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace msclr.interop
{
	internal class context_node_base
	{
		public static bool _Needs_Context = true;

		public context_node_base()
		{
		}
	}

	internal class marshal_context : IDisposable
	{
		/// <summary>
		/// Entries are disposed in list order; those that are not IDisposable are skipped.
		/// </summary>
		internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

		public marshal_context()
		{
		}

		private void cleanup_lists()
		{
			foreach (object o in _clean_up_list)
			{
				IDisposable d = o as IDisposable;
				if (d != null)
					d.Dispose();
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				cleanup_lists();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		public class ContextMarker
		{
			public ContextMarker()
			{
			}
		}
	}

	internal class NativeBuffer : context_node_base, IDisposable
	{
		private unsafe sbyte* _ptr;

		protected virtual unsafe void Dispose(bool disposing)
		{
			Module1.ceg((void*)_ptr);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}

	internal class UnicodeStringHolder : context_node_base, IDisposable
	{
		private IntPtr _ip;

		/// <summary>
		/// Copies the string as UTF-16 into unmanaged memory and writes that pointer into the
		/// caller's slot; the pointer stays usable until Dispose frees it.
		/// </summary>
		public unsafe UnicodeStringHolder(char** _to_object, string _from_object)
		{
			_ip = Marshal.StringToHGlobalUni(_from_object);
			*_to_object = (char*)_ip.ToPointer();
		}

		private void FreeString()
		{
			if (_ip != IntPtr.Zero)
			{
				Marshal.FreeHGlobal(_ip);
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			FreeString();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
