/*
 * Turns license manager product ids into ProductId and ProductInfo values with short and long
 * names. GetProducts builds every supported pair of product id and license type once per resolver
 * and caches the result. Name lookups go to the license manager on every call and are not cached.
 */
using System;
using System.Linq;
using Neurotec.Licensing;
using Neurotec.Licensing.Domain.Entities.Licensing;
using Neurotec.Licensing.Domain.Patterns;

namespace Neurotec.ActivationWizard.Licensing
{
	public class ProductInfoResolver : Singleton<ProductInfoResolver>
	{
		#region Products

		private ProductId[] _productIds;

		public ProductId[] GetProducts()
		{
			if (_productIds == null)
			{
				uint[] ids = NLicenseManager.GetProductIds();
				NLicenseType[] licenseTypes = Enum.GetValues(typeof(NLicenseType)).Cast<NLicenseType>().ToArray();
				var productIds = ids.SelectMany(productId => licenseTypes, (productId, licenseType) => new { productId, licenseType });
				// Pairs each product id with each license type and drops the unsupported pairs.
				// Ids are created with OS type NotSpecified, delivery None and false for the last
				// flag, the same values GetProductId uses.
				_productIds = productIds.Select(
					x => new {x, productType = (ProductType)x.licenseType}).Where(a => NLicenseManager.IsLicenseTypeSupported(a.x.productId, a.x.licenseType)).Select(a => ProductId.CreateNew(a.x.productId, a.productType, OSType.NotSpecified, DeliveryType.None, false)).
					ToArray();
			}
			return _productIds;
		}

		public ProductInfo GetProductInfo(ProductId productId)
		{
			// A ProductInfo already carries its names, so it is returned unchanged.
			var info = productId as ProductInfo;
			if (info != null) return info;
			NLicenseType type = (NLicenseType)productId.Type;
			return new ProductInfo(productId, NLicenseManager.GetShortProductName(productId.Id, type),
								   NLicenseManager.GetLongProductName(productId.Id, type));
		}

		public ProductInfo GetProductInfo(uint productId, ProductType productType)
		{
			return GetProductInfo(GetProductId(productId, productType));
		}

		public ProductId GetProductId(uint productId, ProductType productType)
		{
			return ProductId.CreateNew(productId, productType, OSType.NotSpecified, DeliveryType.None, false);
		}

		public ProductInfo GetProductInfo(string productName)
		{
			ProductId[] products = GetProducts();
			// Matches the short or the long name and returns null when none matches. Names are
			// looked up product by product until the first match.
			return products.Select(x => GetProductInfo(x)).FirstOrDefault(
				productInfo => productInfo.ShortName == productName || productInfo.LongName == productName);
		}

		#endregion

		#region Constructors

		public ProductInfoResolver()
		{
		}

		#endregion
	}
}
