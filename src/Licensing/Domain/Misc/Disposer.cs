using System;

namespace Neurotec.Licensing.Domain.Misc
{
	public static class Disposer
	{
		/// <summary>
		/// Disposes the object when there is one; a failure is written to the log, not thrown.
		/// </summary>
		public static void TryDispose(IDisposable obj)
		{
			if (obj == null) return;
			try
			{
				obj.Dispose();
			}
			catch (Exception ex)
			{
				Utilities.WriteToLog(ex.ToString());
			}
		}
	}
}
