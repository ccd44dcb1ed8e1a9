// Stand-in for the licensing SDK: the wrapper of a native type object.
namespace Neurotec
{
	using Neurotec.Interop;

	public sealed class NType : NObject
	{
		#region Constructors

		internal NType(HNObject handle)
			: base(handle)
		{
		}

		#endregion
	}
}
