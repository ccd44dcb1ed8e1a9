// Stand-in for the licensing SDK: the wrapper of a native module object.
namespace Neurotec
{
	using Neurotec.Interop;

	public sealed class NModule : NObject
	{
		#region Constructors

		internal NModule(HNObject handle)
			: base(handle)
		{
		}

		#endregion
	}
}
