// Stand-in for the licensing SDK: the operating-system families a licence can be for.
namespace Neurotec
{
	/// <summary>
	/// The native product info gives bit n - 1 for licensing OS code n, and Any for a licence made
	/// for no particular OS.
	/// </summary>
	public enum NOSFamily
	{
		None = 0,
		Any = -1
	}
}
