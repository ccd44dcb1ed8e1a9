// Stand-in for the licensing SDK: the handle of a native string of the licence manager stand-in
// (a UTF-8 string it allocated).
namespace Neurotec.Interop
{
	using System;
	using System.Runtime.InteropServices;

	using Microsoft.Win32.SafeHandles;

	public class HNString : SafeHandleZeroOrMinusOneIsInvalid
	{
		#region Native methods

		[DllImport(NObject.DllName)]
		private static extern void NStringFree(IntPtr hString);

		#endregion

		#region Constructors

		/// <summary>
		/// Used by P/Invoke to fill out parameters.
		/// </summary>
		public HNString()
			: base(true)
		{
		}

		#endregion

		#region Public methods

		public override string ToString()
		{
			return Marshal.PtrToStringAnsi(handle);
		}

		#endregion

		#region Protected methods

		protected override bool ReleaseHandle()
		{
			NStringFree(handle);
			return true;
		}

		#endregion
	}
}
