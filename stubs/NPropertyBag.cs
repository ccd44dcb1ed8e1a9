// Stand-in for the licensing SDK: the named properties of a native object.
namespace Neurotec
{
	public sealed class NPropertyBag
	{
		#region Fields

		private readonly NObject _owner;

		#endregion

		#region Constructors

		public NPropertyBag(NObject owner)
		{
			_owner = owner;
		}

		#endregion

		#region Public methods

		public T GetProperty<T>(string name)
		{
			return _owner.GetProperty<T>(name);
		}

		#endregion
	}
}
