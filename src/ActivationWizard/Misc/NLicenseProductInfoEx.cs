/*
 * Describes one licensed product by id, license type and OS family, with display names looked up
 * from NLicenseManager and an optional parameter bag. GetProducts builds the catalog once per
 * process: every product id is paired with every NLicenseType the manager reports as supported,
 * and the result is cached in a static array. GetProductInfo searches that catalog by short or
 * long name and returns a separate copy, adjusted to the requested OS family. Equality compares
 * id, license type and OS family only.
 */
using Neurotec.Licensing;
using Neurotec.Licensing.Domain.Misc;
using System;
using System.Linq;

namespace Neurotec.ActivationWizard.Misc
{
	public class NLicenseProductInfoEx : IEquatable<NLicenseProductInfoEx>
	{
		/// <summary>
		/// Null until the first GetProducts call; after that the same array is returned for the
		/// rest of the process.
		/// </summary>
		private static NLicenseProductInfoEx[] _productInfos = null;

		public uint Id { get; private set; }

		public NLicenseType LicenseType { get; private set; }

		public NOSFamily OSFamily { get; private set; }

		/// <summary>
		/// Unlike the other properties this one is publicly settable; catalog entries start at 0.
		/// </summary>
		public int LicenseCount { get; set; }

		public string ShortName { get; private set; }

		public string LongName { get; private set; }

		public NPropertyBag Parameters { get; private set; }

		public NLicenseProductInfoEx(NLicenseProductInfoEx productInfo, int count)
			: this(productInfo.Id, productInfo.LicenseType, productInfo.OSFamily, count, null)
		{
		}

		public NLicenseProductInfoEx(NLicenseProductInfo productInfo)
			: this(productInfo.Id, productInfo.LicenseType, productInfo.OSFamily, productInfo.LicenseCount, productInfo.Parameters)
		{
		}

		public NLicenseProductInfoEx(uint id, NLicenseType licenseType, NOSFamily osFamily, int licenseCount, NPropertyBag parametersBag = null)
		{
			Id = id;
			LicenseType = licenseType;
			OSFamily = osFamily;
			LicenseCount = licenseCount;
			ShortName = NLicenseManager.GetShortProductName(id, licenseType);
			LongName = NLicenseManager.GetLongProductName(id, licenseType);
			Parameters = parametersBag;
		}

		public override string ToString()
		{
			return LongName;
		}

		private static bool IsLicenseTypeSypported(uint productId, NLicenseType type)
		{
			try
			{
				// Any exception from the check is logged and counted as unsupported, so one
				// failing pair does not stop the catalog build.
				return NLicenseManager.IsLicenseTypeSupported(productId, type);
			}
			catch (Exception e)
			{
				Utilities.WriteToLog("IsLicenseTypeSypported({0},{1}): {2}", productId, type, e.ToString());
				return false;
			}
		}

		public static NLicenseProductInfoEx[] GetProducts()
		{
			if (_productInfos == null)
			{
				uint[] ids = NLicenseManager.GetProductIds();
				var types = (NLicenseType[])Enum.GetValues(typeof(NLicenseType));
				// Example: 3 product ids and 4 license types give 12 pairs, and each is kept only
				// if supported. Kept entries get OSFamily Any and a count of 0.
				_productInfos = ids.SelectMany(productId => types, (productId, licenseType) => new { productId, licenseType }).
					Where(a => IsLicenseTypeSypported(a.productId, a.licenseType)).
					Select(a => new NLicenseProductInfoEx(a.productId, a.licenseType, NOSFamily.Any, 0)).ToArray();
			}
			return _productInfos;
		}

		public static NLicenseProductInfoEx GetProductInfo(string productName, NOSFamily osType)
		{
			NLicenseProductInfoEx productInfo = GetProducts().FirstOrDefault(productInfo_ => productInfo_.ShortName == productName || productInfo_.LongName == productName);

			if (productInfo != null && productInfo.OSFamily != osType)
			{
				// A different OS family gets a new entry with the same id and type, a count of 0
				// and no parameters.
				productInfo = new NLicenseProductInfoEx(productInfo.Id, productInfo.LicenseType, osType, 0);
			}

			if (productInfo != null)
			{
				// Changing LicenseCount on the returned clone leaves the cached catalog entry
				// untouched. The clone is shallow, so any parameter bag stays shared.
				return (NLicenseProductInfoEx)productInfo.MemberwiseClone();
			}
			return null;
		}

		public bool Equals(NLicenseProductInfoEx other)
		{
			// Names, count and parameters are ignored, so entries that differ only in count
			// compare equal.
			return Id == other.Id && LicenseType == other.LicenseType && OSFamily == other.OSFamily;
		}
	}
}
