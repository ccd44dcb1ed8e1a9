// Stand-in for the licensing SDK: a native array of object handles, released on Dispose.
namespace Neurotec
{
	using System;
	using System.Runtime.InteropServices;

	using Neurotec.Interop;

	public sealed class NObjectArray<T> : IDisposable where T : NObject
	{
		#region Fields

		private readonly IntPtr _array;
		private readonly int _count;

		#endregion

		#region Constructors

		public NObjectArray(IntPtr array, int count)
		{
			_array = array;
			_count = count;
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Each wrapper holds its own reference, so the objects outlive the array.
		/// </summary>
		public T[] ToArray()
		{
			var result = new T[_count];
			for (int i = 0; i < _count; i++)
			{
				result[i] = NObject.FromHandle<T>(new HNObject(Marshal.ReadIntPtr(_array, i * IntPtr.Size)));
			}
			return result;
		}

		public void Dispose()
		{
			NObject.UnrefArray(_array, _count);
		}

		#endregion
	}
}
