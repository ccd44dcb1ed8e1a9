/*
 * A process-wide singleton, created by the static constructor, that turns NLicenseManager queries
 * into ProductId and ProductInfo objects. Support checks and name lookups are wrapped, so a
 * failure is logged and replaced by false or "Unknown" instead of being thrown. GetProducts and
 * GetProductsEx build their arrays on first use and then return the same cached instances, and the
 * name and filter lookups build on them.
 */
using System;
using System.Linq;
using Neurotec.Licensing.Domain.Entities.Licensing;
using Neurotec.Licensing.Domain.Misc;

namespace Neurotec.Licensing.Domain.Services
{
    public class LicService : IProductInfoResolver
    {
        public static LicService Instance { get; protected set; }

        static LicService()
        {
            Instance = new LicService();
        }

        private Neurotec.Licensing.Domain.Entities.Licensing.ProductId[] _productIds = null;
        private ProductInfo[] _productInfos = null;

        private static bool IsObsolete(uint productId)
        {
            return false;
        }

        private static DeliveryType GetDeliveryType(uint productId, ProductType type)
        {
            return DeliveryType.SingleComputerLicense | DeliveryType.CompanyFileLicense | DeliveryType.InternetLicense;
        }

        /// <summary>
        /// A thrown exception counts as unsupported, so that product and type pair is left out of
        /// GetProducts.
        /// </summary>
        private static bool IsLicenseTypeSypported(uint productId, NLicenseType type)
        {
            try
            {
                return NLicenseManager.IsLicenseTypeSupported(productId, type);
            }
            catch (Exception ex)
            {
                Utilities.WriteToLog("IsLicenseTypeSypported({0},{1}): {2}", productId, type, ex.ToString());
                return false;
            }
        }

        private static string GetShortProductName(uint productId, NLicenseType type)
        {
            try
            {
                return NLicenseManager.GetShortProductName(productId, type);
            }
            catch (Exception ex)
            {
                Utilities.WriteToLog("GetShortProductName({0},{1}): {2}", productId, type, ex.ToString());
                return "Unknown";
            }
        }

        private static string GetLongProductName(uint productId, NLicenseType type)
        {
            try
            {
                return NLicenseManager.GetLongProductName(productId, type);
            }
            catch (Exception ex)
            {
                Utilities.WriteToLog("GetLongProductName({0},{1}): {2}", productId, type, ex.ToString());
                return "Unknown";
            }
        }

        public ProductId[] GetProducts()
        {
            if (_productIds == null)
            {
                uint[] productIds = NLicenseManager.GetProductIds();

                NLicenseType[] licenseTypes = (NLicenseType[])Enum.GetValues(typeof(NLicenseType));
                // Pairs every product id with every NLicenseType value and keeps the supported
                // pairs, e.g. 2 ids and 3 types give 6 candidates. The license type is converted
                // to ProductType by numeric value, and the OS is left unspecified.
                _productIds = productIds.SelectMany(productId => licenseTypes, (productId, licenseType) => new { productId, licenseType })
                    .Where(a => IsLicenseTypeSypported(a.productId, a.licenseType))
                    .Select(a => ProductId.CreateNew(a.productId, (ProductType)a.licenseType, OSType.NotSpecified, GetDeliveryType(a.productId, (ProductType)a.licenseType), IsObsolete(a.productId))).ToArray();
            }

            return _productIds;
        }

        public ProductInfo[] GetProductsEx()
        {
            if (_productInfos == null)
            {
                var productIds = this.GetProducts();
                // Names are looked up once for each cached id, in the same order.
                _productInfos = productIds.Select(x => GetProductInfo(x)).ToArray();
            }

            return _productInfos;
        }

        public ProductInfo GetProductInfo(ProductId productId)
        {
            // The short and long names come from separate calls, and each falls back to "Unknown"
            // on its own.
            var licenseType = (NLicenseType)productId.Type;
            return new ProductInfo(productId, GetShortProductName(productId.Id, licenseType), GetLongProductName(productId.Id, licenseType));
        }

        public ProductId GetProductId(uint productId, ProductType productType, OSType osType)
        {
            return ProductId.CreateNew(productId, productType, osType, GetDeliveryType(productId, productType), IsObsolete(productId));
        }

        public ProductInfo GetProductInfo(string productName, OSType osType)
        {
            var productInfos = this.GetProductsEx();

            // The first entry whose short or long name equals productName exactly is chosen. If
            // its OS differs from osType, a new uncached ProductInfo is built for the requested
            // OS. When nothing matches, null is returned.
            var result = productInfos.FirstOrDefault(productInfo => (productInfo.ShortName == productName) || (productInfo.LongName == productName));
            if ((result != null) && (result.OS != osType))
            {
                return this.GetProductInfo(this.GetProductId(result.Id, result.Type, osType));
            }

            return result;
        }

        public ProductId[] GetProducts(ProductType productType, DeliveryType deliveryType)
        {
            var products = this.GetProducts();

            // The delivery test passes only when every requested flag is present, e.g. asking for
            // SingleComputerLicense and InternetLicense together excludes ids that carry just one
            // of them.
            return products.Where(productId => ((productId.Delivery & deliveryType) == deliveryType) && (productId.Type == productType)).ToArray();
        }
    }
}
