// Stand-in for the licensing SDK: the handle of a native object of the licence manager stand-in,
// holding one reference to it.
namespace Neurotec.Interop
{
	using System;
	using System.Runtime.InteropServices;

	using Microsoft.Win32.SafeHandles;

	public sealed class HNObject : SafeHandleZeroOrMinusOneIsInvalid
	{
		#region Native methods

		[DllImport(NObject.DllName)]
		private static extern void NObjectRef(IntPtr hObject);

		[DllImport(NObject.DllName)]
		private static extern void NObjectUnref(IntPtr hObject);

		#endregion

		#region Constructors

		/// <summary>
		/// Used by P/Invoke to fill out parameters.
		/// </summary>
		public HNObject()
			: base(true)
		{
		}

		/// <summary>
		/// Takes a new reference to an object that another holder (such as a native array) owns.
		/// </summary>
		internal HNObject(IntPtr handle)
			: base(true)
		{
			NObjectRef(handle);
			SetHandle(handle);
		}

		#endregion

		#region Protected methods

		protected override bool ReleaseHandle()
		{
			NObjectUnref(handle);
			return true;
		}

		#endregion
	}
}
