// Stand-in for the licensing SDK: a native copy of a managed string, passed where a string handle
// is expected and freed on Dispose.
namespace Neurotec.Interop
{
	using System;
	using System.Runtime.InteropServices;

	public sealed class NStringWrapper : HNString
	{
		#region Native methods

		[DllImport(NObject.DllName)]
		private static extern IntPtr NStringCreate(string value);

		#endregion

		#region Constructors

		public NStringWrapper(string value)
		{
			SetHandle(NStringCreate(value));
		}

		#endregion
	}
}
