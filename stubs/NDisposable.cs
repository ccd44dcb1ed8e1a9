// Stand-in for the licensing SDK: the base of its disposable wrappers.
namespace Neurotec
{
	using System;

	public abstract class NDisposable : IDisposable
	{
		#region Public methods

		public abstract void Dispose();

		#endregion
	}
}
