// Stand-in for the licensing SDK: turns the result codes of the licence manager stand-in
// (stubs/native/NLicenseManager.c) into exceptions.
namespace Neurotec
{
	using System;

	public static class NResult
	{
		#region Public methods

		/// <summary>
		/// A negative result is an error; zero and positive results (counts) pass.
		/// </summary>
		public static void Check(int result)
		{
			if (result >= 0)
			{
				return;
			}
			string error;
			switch (result)
			{
				case -2:
					error = "invalid argument";
					break;
				case -3:
					error = "not supported";
					break;
				case -4:
					error = "file cannot be read";
					break;
				default:
					error = "failed";
					break;
			}
			throw new ApplicationException(string.Format("Licence manager call failed: {0} (error {1})", error, result));
		}

		#endregion
	}
}
