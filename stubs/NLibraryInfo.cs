// Stand-in for the licensing SDK: the title and version block a native library fills.
namespace Neurotec
{
	using System;
	using System.Runtime.InteropServices;

	public sealed class NLibraryInfo
	{
		#region Fields

		// Two ints then a 64-byte title, as NLicManGetInfo in stubs/native/NLicenseManager.c writes it.
		private const int BlockSize = 72;

		#endregion

		#region Constructors

		private NLibraryInfo(string title, Version version)
		{
			Title = title;
			Version = version;
		}

		#endregion

		#region Public properties

		public string Title { get; private set; }

		public Version Version { get; private set; }

		#endregion

		#region Public static methods

		public static NLibraryInfo Retrieve(Func<IntPtr, int> getter)
		{
			IntPtr block = Marshal.AllocHGlobal(BlockSize);
			try
			{
				NResult.Check(getter(block));
				return new NLibraryInfo(Marshal.PtrToStringAnsi(block + 8), new Version(Marshal.ReadInt32(block), Marshal.ReadInt32(block, 4)));
			}
			finally
			{
				Marshal.FreeHGlobal(block);
			}
		}

		#endregion
	}
}
