/*
 * Wraps a hardware license dongle found by the license manager and reports which product licenses
 * it holds. A Dongle keeps only the distributor number and the hex hardware id. On the first read
 * of Licenses it finds its native dongle again through DongleList.Instance, asks that dongle for
 * its license counts and caches the resulting list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Neurotec.ActivationWizard.Licensing;
using Neurotec.Licensing;
using Neurotec.Licensing.Domain.Entities.Licensing;

namespace Neurotec.ActivationWizard.Licensing
{
	public class Dongle
	{
		#region Public properties

		public class DongleLicenseList : List<ProductQuantity>
		{
			#region Protected internal methods

			/// <summary>
			/// Tries every product id with every license type the manager supports for it, and asks
			/// the dongle for each count. Only pairs with a count above zero are kept. The license
			/// type is cast directly to ProductType to look up product info.
			/// </summary>
			protected internal static DongleLicenseList GetLicenses(NLicManDongle dongle)
			{
				var result = new DongleLicenseList();
				uint[] ids = NLicenseManager.GetProductIds();
				result.AddRange(from productId in ids
								from licenseType in Enum.GetValues(typeof(NLicenseType)).OfType<NLicenseType>()
								where NLicenseManager.IsLicenseTypeSupported(productId, licenseType)
								select new
								{
									id = productId,
									licenseType,
									count = dongle.GetLicenseCount(productId, licenseType)
								}
																		into license
																		where license.count > 0
																		select
																			new ProductQuantity(ProductInfoResolver.Instance.GetProductInfo(license.id, (ProductType)license.licenseType),
																								license.count));

				return result;
			}

			#endregion Protected internal methods
		}

		public int Number { get; private set; }
		public string HardwareId { get; private set; }

		#endregion Public properties

		#region Private fields

		private DongleLicenseList _licenseList;

		#endregion Private fields

		#region Public properties

		public DongleLicenseList Licenses
		{
			get
			{
				if (_licenseList == null)
				{
					NLicManDongle dongle = DongleList.Instance.GetDongle(this);
					// The lookup matches number and hex id against the current Instance list. A
					// miss throws before anything is cached, so a later read tries the lookup
					// again.
					if (dongle == null)
						throw new ApplicationException("Specified dongle was not found in dongle list");

					_licenseList = DongleLicenseList.GetLicenses(dongle);
				}

				return _licenseList;
			}
		}

		#endregion

		#region Constructors

		protected internal Dongle(NLicManDongle dongle)
		{
			Number = dongle.DistributorId;
			// Formats as uppercase hex without padding, so 255 becomes "FF"; GetDongle compares
			// using the same format.
			HardwareId = string.Format("{0:X}", dongle.HardwareId);
		}

		#endregion
	}
}
