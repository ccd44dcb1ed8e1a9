// Stand-in for the licensing SDK: the managed wrapper of a reference-counted native object of the
// licence manager stand-in (stubs/native/NLicenseManager.c).
namespace Neurotec
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;

	using Neurotec.Interop;

	/// <summary>
	/// A native call that hands out an object handle, such as the TypeOf and ModuleOf exports.
	/// </summary>
	public delegate int HandleGetter(out HNObject hValue);

	public class NObject : NDisposable
	{
		#region Fields

		internal const string DllName = "NLicenseManager";

		private readonly HNObject _handle;

		#endregion

		#region Native methods

		[DllImport(DllName)]
		private static extern void NObjectUnrefArray(IntPtr arhObjects, int count);

		[DllImport(DllName)]
		private static extern int NObjectGetPropertyInt32(HNObject hObject, string name, out int value);

		#endregion

		#region Constructors

		protected NObject(HNObject handle)
		{
			_handle = handle;
		}

		#endregion

		#region Public properties

		public HNObject SafeHandle
		{
			get
			{
				return _handle;
			}
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Reads a property by name; the native objects hold int properties only.
		/// </summary>
		public T GetProperty<T>(string name)
		{
			int value;
			NResult.Check(NObjectGetPropertyInt32(_handle, name, out value));
			return (T)(object)value;
		}

		public override void Dispose()
		{
			_handle.Dispose();
		}

		#endregion

		#region Public static methods

		/// <summary>
		/// Calls getter and wraps the handle it gives. The native getters always hand out a new
		/// reference, which the wrapper owns (the callers pass true for ownsHandle).
		/// </summary>
		public static T GetObject<T>(HandleGetter getter, bool ownsHandle) where T : NObject
		{
			HNObject handle;
			NResult.Check(getter(out handle));
			return FromHandle<T>(handle);
		}

		/// <summary>
		/// Wraps a handle with the factory registered for T in NTypeMap; a zero handle gives null.
		/// </summary>
		public static T FromHandle<T>(HNObject handle) where T : NObject
		{
			if (handle.IsInvalid)
			{
				handle.Dispose();
				return null;
			}
			// The factory is registered by T's static constructor.
			RuntimeHelpers.RunClassConstructor(typeof(T).TypeHandle);
			return (T)NTypeMap.GetFactory(typeof(T))(handle);
		}

		/// <summary>
		/// Releases every object of a native array and the array itself.
		/// </summary>
		public static void UnrefArray(IntPtr arhObjects, int count)
		{
			NObjectUnrefArray(arhObjects, count);
		}

		#endregion
	}
}
