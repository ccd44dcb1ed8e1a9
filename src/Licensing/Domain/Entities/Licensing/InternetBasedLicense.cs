/*
 * Holds an internet license, which lists products instead of having a single one. FromData finds
 * the line ending in "internet license." and turns its comma-separated names into product
 * quantities of 1, leaving ValidationNeeded set. A later Validate therefore asks a PublicService
 * to parse the data and fills in the products, expiry and license id from the result.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using Neurotec.Licensing.Domain.Entities.Licensing;
using Neurotec.Licensing.Domain.Services;

namespace Neurotec.Licensing.Domain.Entities.Licensing
{
    [DataContract]
    public class InternetBasedLicense : PublicLicenseDetails
    {
        [DataMember]
        public ProductQuantity[] Products { get; protected internal set; }

        [DataMember]
        public DateTime? ValidUntil { get; protected internal set; }

        [DataMember]
        public ulong LicenseId { get; protected internal set; }

        /// <summary>
        /// The base gets a null product because this license covers the Products array instead.
        /// </summary>
        protected internal InternetBasedLicense(ProductQuantity[] products, string data)
            : base(null, PublicLicenseDetailsType.InternetLicense, data)
        {
            Products = products;
        }

        public override void Validate()
        {
            // Runs after FromData, since FromData leaves the flag set.
            if (ValidationNeeded)
            {
                var service = new Neurotec.ActivationWizard.Licensing.Services.PublicService();
                var license = service.ParseLicense(Data) as InternetBasedLicense;
                // The server result must be an InternetBasedLicense of the same Type; a null or
                // different result throws.
                if (license == null || license.Type != Type)
                {
                    throw new ApplicationException("Specified container types do not match");
                }
                Products = license.Products;
                ValidUntil = license.ValidUntil;
                LicenseId = license.LicenseId;
                ValidationNeeded = false;
            }
        }

        public static new InternetBasedLicense Load(string path)
        {
            var ret = FromData(System.IO.File.ReadAllText(path));
            ret.Path = path;
            return ret;
        }

        public static new InternetBasedLicense FromData(string data)
        {
            var ret = new InternetBasedLicense(null, data);

            try
            {
                // Splits only on Environment.NewLine, the current platform's line ending.
                var lines = data.Split(new[] {Environment.NewLine},StringSplitOptions.RemoveEmptyEntries);
                // Only the first line ending with the marker is used; when there is none, the load
                // throws.
                var productsString = lines.FirstOrDefault(x => x.EndsWith("internet license."));
                if (productsString == null)
                {
                    throw new ApplicationException("No products");
                }
                productsString = productsString.Replace("internet license.", String.Empty);
                // For example, "A, B internet license." becomes "A, B " and then "A" and " B ",
                // which are trimmed before lookup.
                var products = productsString.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                // Each named product is looked up with OSType.NotSpecified and given a quantity of
                // 1.
                ret.Products = products.Select(x => new ProductQuantity(LicService.Instance.GetProductInfo(x.Trim(), OSType.NotSpecified), 1)).ToArray();
                ret.ValidUntil = null;
                // Left true so that Validate later fetches ValidUntil and LicenseId from the
                // server.
                ret.ValidationNeeded = true;
            }
            catch(Exception ex)
            {
                // The message is logged and the original exception is rethrown.
                Misc.Utilities.WriteToLog(ex.Message);
				throw;
            }

            return ret;
        }
    }
}
