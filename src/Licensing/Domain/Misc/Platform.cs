/*
 * Reports Windows for any platform the runtime names other than Unix or MacOSX.
 */
using System;

namespace Neurotec.Licensing.Domain.Misc
{
	public static class Platform
	{
		public static bool IsWindows
		{
			get
			{
				return Environment.OSVersion.Platform != PlatformID.Unix && Environment.OSVersion.Platform != PlatformID.MacOSX;
			}
		}
	}
}
