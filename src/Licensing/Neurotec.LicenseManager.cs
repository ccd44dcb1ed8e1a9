/*
 * Wraps a native license-manager library through P/Invoke. NLicenseManager offers static calls for
 * generating serials and licenses, reading license data, listing products and finding dongles,
 * while NLicManDongle and NLicenseProductInfo wrap native object handles. Every native call
 * returns an int status that NResult.Check turns into an exception before any out value is used.
 * Native strings and objects come back as handles, which are disposed after being copied into
 * managed values, or disposed before rethrowing when wrapping fails. Static constructors register
 * each native type function with NTypeMap so that native handles can be matched to these managed
 * types.
 */
namespace Neurotec.Licensing
{
	using System;
	using System.Runtime.InteropServices;

	using Neurotec.Interop;

	public static class NLicenseManager
	{
		/// <summary>
		/// Every DllImport in this file uses this name, including those in the two object classes,
		/// so all entry points resolve from one native library.
		/// </summary>
		public const string DllName = "NLicenseManager";

		#region Native methods

		[DllImport(NLicenseManager.DllName, EntryPoint = "NLicenseManagerModuleOf")]
		private static extern int NLicenseManagerModuleOf(out HNObject hValue);

		[DllImport(NLicenseManager.DllName, EntryPoint = "NLicenseTypeTypeOf")]
		private static extern int NLicenseTypeTypeOf(out HNObject hValue);

		[DllImport(NLicenseManager.DllName, EntryPoint = "NLicenseManagerTypeOf")]
		private static extern int NLicenseManagerTypeOf(out HNObject hValue);

		[DllImport(NLicenseManager.DllName, EntryPoint = "NLicManGetInfo", CharSet = CharSet.Auto)]
		private static extern int NLicManGetInfo(IntPtr pValue);

		/// <summary>
		/// The N-suffixed functions return strings as HNString handles, which the wrappers below
		/// must dispose after reading the text.
		/// </summary>
		[DllImport(NLicenseManager.DllName, EntryPoint = "NLicManGenerateSerialN")]
		private static extern int NLicManGenerateSerialN(uint productId, int serialNumber, out int distributorId, out HNString hValue);

		[DllImport(NLicenseManager.DllName, EntryPoint = "NLicManGenerateLicenseN")]
		private static extern int NLicManGenerateLicenseN(HNString hId, out int serialNumber, out uint productId, out HNString hValue);

		[DllImport(NLicenseManager.DllName, EntryPoint = "NLicManGetLicenseCountEx")]
		private static extern int NLicManGetLicenseCountEx(uint product, NLicenseType licenseType, out int count);

		[DllImport(NLicenseManager.DllName, EntryPoint = "NLicManGetLicenseDataN")]
		private static extern int NLicManGetLicenseDataN(HNString hId, out int serialNumber, out uint productId, out int distributorId);

		[DllImport(NLicenseManager.DllName, EntryPoint = "NLicManFindFirstDongle")]
		private static extern int NLicManFindFirstDongle(out HNObject hDongle);

		[DllImport(NLicenseManager.DllName, EntryPoint = "NLicManFindNextDongle")]
		private static extern int NLicManFindNextDongle(out HNObject hDongle);

		/// <summary>
		/// GetProductIds calls this twice: once with null to get the product count as the return
		/// value, then with an array of that size to fill it.
		/// </summary>
		[DllImport(NLicenseManager.DllName, EntryPoint = "NLicManGetProductIds")]
		private static extern int NLicManGetProductIds([Out] uint[] productIds);

		[DllImport(NLicenseManager.DllName, EntryPoint = "NLicManIsLicenseTypeSupported")]
		private static extern int NLicManIsLicenseTypeSupported(uint productId, NLicenseType licenseType, out bool isSupported);

		[DllImport(NLicenseManager.DllName, EntryPoint = "NLicManGetShortProductNameN")]
		private static extern int NLicManGetShortProductNameN(uint productId, NLicenseType licenseType, out HNString hValue);

		[DllImport(NLicenseManager.DllName, EntryPoint = "NLicManGetLongProductNameN")]
		private static extern int NLicManGetLongProductNameN(uint productId, NLicenseType licenseType, out HNString hValue);

		#endregion

		#region Type info

		/// <summary>
		/// Registers the native type functions for the manager and for NLicenseType with NTypeMap.
		/// The manager entry lists the dongle and product info classes as associated types, and the
		/// enum entry lists none. As a static constructor, it runs before any member of this class
		/// is first used.
		/// </summary>
		static NLicenseManager()
		{
			NTypeMap.Add(
				NLicenseManagerTypeOf, 
				typeof(NLicenseManager),
				new Type[]
					{
						typeof(NLicManDongle),
						typeof(NLicenseProductInfo)
					});
			NTypeMap.Add(
				NLicenseTypeTypeOf, 
				typeof(NLicenseType), 
				new Type[]
				{
				});
		}

		#endregion

		public static NModule NativeModule
		{
			get
			{
				return NObject.GetObject<NModule>(NLicenseManagerModuleOf, true);
			}
		}

		public static NType NativeType
		{
			get
			{
				return NObject.GetObject<NType>(NLicenseManagerTypeOf, true);
			}
		}

		public static NType NLicenseTypeNativeType
		{
			get
			{
				return NObject.GetObject<NType>(NLicenseTypeTypeOf, true);
			}
		}

		[System.Obsolete("Use NativeModule instead.")]
		public static NLibraryInfo GetInfo()
		{
			// The lambda passes the buffer pointer supplied by NLibraryInfo.Retrieve to the native
			// call and returns the native status.
			return NLibraryInfo.Retrieve((IntPtr pValue) =>
			{
				return NLicManGetInfo(pValue);
			});
		}

		public static string GenerateSerial(uint productId, int sequenceNumber, out int distributorId)
		{
			HNString hRetVal;
			NResult.Check(NLicManGenerateSerialN(productId, sequenceNumber, out distributorId, out hRetVal));
			// Disposing the handle after ToString releases the native string once its text has
			// been copied into a managed string.
			using (hRetVal)
			{
				return hRetVal.ToString();
			}
		}

		public static string GenerateLicense(string id, out int sequenceNumber, out uint productId)
		{
			// The managed id is wrapped as a native string for the duration of the call and
			// released when the block ends, after the result has been copied.
			using (var hId = new NStringWrapper(id))
			{
				HNString hRetVal;
				NResult.Check(NLicManGenerateLicenseN(hId, out sequenceNumber, out productId, out hRetVal));
				using (hRetVal)
				{
					return hRetVal.ToString();
				}
			}
		}

		[Obsolete("Use NLicManDongle.GetLicenses() instead.")]
		public static int GetLicenseCount(uint productId)
		{
			// Defaults to SingleComputer, so this returns the same value as the two-argument
			// overload called with that type.
			return GetLicenseCount(productId, NLicenseType.SingleComputer);
		}

		[Obsolete("Use NLicManDongle.GetLicenses() instead.")]
		public static int GetLicenseCount(uint productId, NLicenseType licenseType)
		{
			int count;
			NResult.Check(NLicManGetLicenseCountEx(productId, licenseType, out count));
			return count;
		}

		public static void GetLicenseData(string id, out int sequenceNumber, out uint productId, out int distributorId)
		{
			using (var hId = new NStringWrapper(id))
			{
				// All three outputs come from one native call, and the caller never sees them if
				// the status check throws.
				NResult.Check(NLicManGetLicenseDataN(hId, out sequenceNumber, out productId, out distributorId));
			}
		}

		public static uint[] GetProductIds()
		{
			// In this first pass, a null array makes the native function return the number of ids,
			// and NResult.Check also treats that value as a status. For example, a return of 3
			// sizes a three-element array, and a return of 0 gives an empty array.
			int count = NLicManGetProductIds(null);
			NResult.Check(count);
			uint[] ids = new uint[count];
			// The second pass fills the array that the first pass sized.
			NResult.Check(NLicManGetProductIds(ids));
			return ids;
		}

		public static bool IsLicenseTypeSupported(uint productId, NLicenseType licenseType)
		{
			bool isSupported;
			NResult.Check(NLicManIsLicenseTypeSupported(productId, licenseType, out isSupported));
			return isSupported;
		}

		[Obsolete("Use GetShortProductName(uint, NLicenseType) instead.")]
		public static string GetShortProductName(uint productId)
		{
			// Like the other single-argument overloads, this fixes the license type to
			// SingleComputer.
			return GetShortProductName(productId, NLicenseType.SingleComputer);
		}

		public static string GetShortProductName(uint productId, NLicenseType licenseType)
		{
			HNString hRetVal;
			NResult.Check(NLicManGetShortProductNameN(productId, licenseType, out hRetVal));
			using (hRetVal)
			{
				return hRetVal.ToString();
			}
		}

		[Obsolete("Use GetLongProductName(uint, NLicenseType) instead.")]
		public static string GetLongProductName(uint productId)
		{
			return GetLongProductName(productId, NLicenseType.SingleComputer);
		}

		public static string GetLongProductName(uint productId, NLicenseType licenseType)
		{
			HNString hRetVal;
			NResult.Check(NLicManGetLongProductNameN(productId, licenseType, out hRetVal));
			using (hRetVal)
			{
				return hRetVal.ToString();
			}
		}

		/// <summary>
		/// If wrapping the handle in an NLicManDongle throws, the handle is disposed before
		/// rethrowing, so the native object is not left referenced.
		/// </summary>
		public static NLicManDongle FindFirstDongle()
		{
			HNObject hDongle;
			NResult.Check(NLicManFindFirstDongle(out hDongle));
			try
			{
				return NObject.FromHandle<NLicManDongle>(hDongle);
			}
			catch
			{
				hDongle.Dispose();
				throw;
			}
		}

		/// <summary>
		/// This takes no argument, so the managed code keeps no position between calls. It only
		/// wraps the dongle handle that the native call returns, with the same dispose-on-failure
		/// handling as FindFirstDongle.
		/// </summary>
		public static NLicManDongle FindNextDongle()
		{
			HNObject hDongle;
			NResult.Check(NLicManFindNextDongle(out hDongle));
			try
			{
				return NObject.FromHandle<NLicManDongle>(hDongle);
			}
			catch
			{
				hDongle.Dispose();
				throw;
			}
		}
	}

	public class NLicenseProductInfo : NObject
	{
		#region Type info

		/// <summary>
		/// The factory lambda gives NTypeMap a way to build instances through the private
		/// constructor. No other code outside this class can reach that constructor.
		/// </summary>
		static NLicenseProductInfo()
		{
			NTypeMap.Add(
				NLicenseProductInfoTypeOf,
				typeof(NLicenseProductInfo),
				h => new NLicenseProductInfo(h),
				new Type[]
				{
				});
		}

		#endregion

		#region Native methods

		[DllImport(NLicenseManager.DllName, EntryPoint = "NLicenseProductInfoTypeOf")]
		private static extern int NLicenseProductInfoTypeOf(out HNObject hValue);

		[DllImport(NLicenseManager.DllName, EntryPoint = "NLicenseProductInfoGetId")]
		private static extern int NLicenseProductInfoGetId(HNObject hProductInfo, out uint value);

		[DllImport(NLicenseManager.DllName, EntryPoint = "NLicenseProductInfoGetLicenseType")]
		private static extern int NLicenseProductInfoGetLicenseType(HNObject hProductInfo, out NLicenseType value);

		[DllImport(NLicenseManager.DllName, EntryPoint = "NLicenseProductInfoGetOSFamily")]
		private static extern int NLicenseProductInfoGetOSFamily(HNObject hProductInfo, out NOSFamily value);

		[DllImport(NLicenseManager.DllName, EntryPoint = "NLicenseProductInfoGetLicenseCount")]
		private static extern int NLicenseProductInfoGetLicenseCount(HNObject hProductInfo, out int value);

		#endregion

		public static NType NativeType
		{
			get
			{
				return NObject.GetObject<NType>(NLicenseProductInfoTypeOf, true);
			}
		}


		private NLicenseProductInfo(HNObject handle)
			: base(handle)
		{
		}


		/// <summary>
		/// Each access builds a new NPropertyBag over this object, and no bag is kept between
		/// reads.
		/// </summary>
		public NPropertyBag Parameters
		{
			get
			{
				return new NPropertyBag(this);
			}
		}

		/// <summary>
		/// Like the other getters below, Id queries the native object on every read and caches
		/// nothing. A failing status throws instead of returning a value.
		/// </summary>
		public uint Id
		{
			get
			{
				uint value;
				NResult.Check(NLicenseProductInfoGetId(SafeHandle, out value));
				return value;
			}
		}

		public NLicenseType LicenseType
		{
			get
			{
				NLicenseType value;
				NResult.Check(NLicenseProductInfoGetLicenseType(SafeHandle, out value));
				return value;
			}
		}

		public NOSFamily OSFamily
		{
			get
			{
				NOSFamily value;
				NResult.Check(NLicenseProductInfoGetOSFamily(SafeHandle, out value));
				return value;
			}
		}

		public int LicenseCount
		{
			get
			{
				int value;
				NResult.Check(NLicenseProductInfoGetLicenseCount(SafeHandle, out value));
				return value;
			}
		}
	}

	/// <summary>
	/// Wraps a native dongle handle. Because the constructor is private, instances come only from
	/// the factory lambda registered in the static constructor.
	/// </summary>
	public sealed class NLicManDongle : NObject
	{
		#region Type info

		static NLicManDongle()
		{
			NTypeMap.Add(
				NLicManDongleTypeOf,
				typeof(NLicManDongle),
				h => new NLicManDongle(h),
				new Type[]
				{
				});
		}

		#endregion

		#region Native methods

		[DllImport(NLicenseManager.DllName, EntryPoint = "NLicManDongleTypeOf")]
		private static extern int NLicManDongleTypeOf(out HNObject hValue);

		[DllImport(NLicenseManager.DllName, EntryPoint = "NLicManDongleGetDistributorId")]
		private static extern int NLicManDongleGetDistributorId(HNObject hDongle, out int distributorId);

		[DllImport(NLicenseManager.DllName, EntryPoint = "NLicManDongleGetHardwareId")]
		private static extern int NLicManDongleGetHardwareId(HNObject hDongle, out uint hardwareId);

		[DllImport(NLicenseManager.DllName, EntryPoint = "NLicManDongleGetLicenses")]
		private static extern int NLicManDongleGetLicenses(HNObject hObject, out IntPtr arhProductInfo, out int productInfoCount);

		[DllImport(NLicenseManager.DllName, EntryPoint = "NLicManDongleGetLicenseCountEx")]
		private static extern int NLicManDongleGetLicenseCountEx(HNObject hDongle, uint productId, NLicenseType licenseType, out int count);

		#endregion

		public static NType NativeType
		{
			get
			{
				return NObject.GetObject<NType>(NLicManDongleTypeOf, true);
			}
		}


		private NLicManDongle(HNObject handle)
			: base(handle)
		{
		}


		[Obsolete("Use GetLicenses() instead.")]
		public int GetLicenseCount(uint productId)
		{
			return GetLicenseCount(productId, NLicenseType.SingleComputer);
		}

		/// <summary>
		/// Asks the native dongle for a count for one product and license type. GetLicenses instead
		/// returns every product entry together with its own count.
		/// </summary>
		[Obsolete("Use GetLicenses() instead.")]
		public int GetLicenseCount(uint productId, NLicenseType licenseType)
		{
			int count;
			NResult.Check(NLicManDongleGetLicenseCountEx(SafeHandle, productId, licenseType, out count));
			return count;
		}

		/// <summary>
		/// The native call returns a pointer to an array of product info handles and its length.
		/// NObjectArray takes over those handles, ToArray produces the managed wrappers, and the
		/// using block disposes the array wrapper before returning.
		/// </summary>
		public NLicenseProductInfo[] GetLicenses()
		{
			IntPtr pProductInfos;
			int pInfoCount;
			NResult.Check(NLicManDongleGetLicenses(SafeHandle, out pProductInfos, out pInfoCount));
			try
			{
				using (NObjectArray<NLicenseProductInfo> productInfoArray = new NObjectArray<NLicenseProductInfo>(pProductInfos, pInfoCount))
				{
					// Once the wrapper holds the handles, the local pointer and count are cleared.
					// Then, if ToArray or disposal throws, the catch block does not unreference
					// handles the wrapper already took over.
					pProductInfos = IntPtr.Zero;
					pInfoCount = 0;
					return productInfoArray.ToArray();
				}
			}
			catch
			{
				// The original pointer and count are still set here only when constructing the
				// wrapper failed; otherwise they are zero.
				NObject.UnrefArray(pProductInfos, pInfoCount);
				throw;
			}
		}

		/// <summary>
		/// Read from the native dongle on every access, like HardwareId below.
		/// </summary>
		public int DistributorId
		{
			get
			{
				int distributorId;
				NResult.Check(NLicManDongleGetDistributorId(SafeHandle, out distributorId));
				return distributorId;
			}
		}

		public uint HardwareId
		{
			get
			{
				uint hardwareId;
				NResult.Check(NLicManDongleGetHardwareId(SafeHandle, out hardwareId));
				return hardwareId;
			}
		}
	}
}
