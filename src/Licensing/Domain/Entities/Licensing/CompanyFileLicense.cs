/*
 * Reads a company license file. The text must begin with the "# license file" header, and FromData
 * pulls the product, company name and licensing date out of its 'Product "…" is licensed to "…" on
 * ….' sentence. Load wraps FromData and records the file path. Validate takes a different route:
 * when a check is still pending, it sends the raw data to a PublicService for parsing and copies
 * the returned fields.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using Neurotec.Licensing.Domain.Entities.Licensing;
using Neurotec.Licensing.Domain.Misc;
using Neurotec.Licensing.Domain.Services;

namespace Neurotec.Licensing.Domain.Entities.Licensing
{
    /// <summary>
    /// Encapsulates Company license file
    /// </summary>
    [DataContract(Namespace = "http://www.licensing-vendor.example/Licensing/DataEntities/v1")]
    public class CompanyFileLicense : PublicLicenseDetails
    {
        /// <summary>
        /// Every instance's Data must start with this exact, case-sensitive text, or the
        /// constructor throws ApplicationException.
        /// </summary>
        private const string LicenseFormat = "# license file";

        /// <summary>
        /// Gets the reference id
        /// </summary>
        /// <value>The reference id.</value>
        [DataMember]
        public string ReferenceId { get; protected internal set; }

		/// <summary>
		/// Gets the company name.
		/// </summary>
		/// <value>The name of the company.</value>
        [DataMember]
        public string CompanyName { get; protected internal set; }

		[DataMember]
        public DateTime LicensedFrom { get; protected internal set; }

        protected internal CompanyFileLicense(ProductId product, PublicLicenseDetailsType type, string data)
            : base(product, type, data)
        {
            if (!Data.StartsWith(LicenseFormat))
            {
                throw new ApplicationException("Invalid license format");
            }
        }

        protected internal CompanyFileLicense(ProductId productId, string data)
            : base(productId, PublicLicenseDetailsType.CompanyFileLicense, data)
        { }

        /// <summary>
        /// Used by FromData with a null product; because the header check runs here, before
        /// FromData's try block, a bad header throws without being logged.
        /// </summary>
        private CompanyFileLicense(string data)
            : this(null, PublicLicenseDetailsType.CompanyFileLicense, data)
        { }

        /// <summary>
        /// Validates the license details
        /// </summary>
        public override void Validate()
        {
            // Skipped after FromData, which has already parsed the file locally and cleared
            // ValidationNeeded.
            if (ValidationNeeded)
            {
                var service = new Neurotec.ActivationWizard.Licensing.Services.PublicService();
                var license = service.ParseLicense(Data) as CompanyFileLicense;
                // The server result must be a CompanyFileLicense of the same Type; a null or
                // different result throws.
                if (license == null || license.Type != Type)
                {
                    throw new ApplicationException("Specified container types do not match");
                }
                // From here the server's values replace whatever FromData or the constructor left
                // in these properties.
                ValidationNeeded = false;
                Product = license.Product;
                ReferenceId = license.ReferenceId;
                CompanyName = license.CompanyName;
                LicensedFrom = license.LicensedFrom;
            }
        }

        /// <summary>
        /// Loads the license details from data
        /// </summary>
        /// <param name="data">The contents of license file</param>
        public static new CompanyFileLicense FromData(string data)
        {
            var ret = new CompanyFileLicense(data);

            try
            {
                // Splitting on both CR and LF, with empty entries removed, handles Windows and
                // Unix line endings alike.
                var lines = data.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                // Lines holding any of the three phrases are joined with no separator, which
                // rebuilds a sentence broken across lines: 'Product "A" is licensed to "B"'
                // followed by ' on D.' becomes one matchable sentence. Unrelated lines containing
                // ' on ' are joined as well.
                var companyString = lines.Where(t => t.Contains("Product ") || t.Contains(" is licensed to ") || t.Contains(" on "))
                                         .Aggregate(string.Empty, (current, t) => current + t);

                // The lazy groups stop at the first closing quote and, for the date, at the first
                // period; groups 1, 2 and 3 are license, name and date, in that order.
                var companyRegex = new Regex("Product \"(?<license>.*?)\" is licensed to \"(?<name>.*?)\" on (?<date>.*?)\\.");
                var productStringMatches = companyRegex.Matches(companyString);
                // Having no match is an error, which the catch logs and rethrows.
                if (productStringMatches.Count == 0)
                {
                    throw new ApplicationException("No matches!");
                }
                // Each complete match overwrites the fields set by the previous one, so when there
                // are several sentences the last one wins.
                for (var i = 0; i < productStringMatches.Count; i++)
                {
                    if (productStringMatches[i].Groups[1].Success &&
                        productStringMatches[i].Groups[2].Success &&
                        productStringMatches[i].Groups[3].Success)
                    {
                        ret.Product = LicService.Instance.GetProductInfo(productStringMatches[i].Groups[1].Value, OSType.NotSpecified);
                        ret.CompanyName = productStringMatches[i].Groups[2].Value;
                        // DateTime.Parse uses the current culture; a date it cannot read throws,
                        // and the catch ends the load.
                        ret.LicensedFrom = DateTime.Parse(productStringMatches[i].Groups[3].Value);
                    }
                }
                // Marks the object as already parsed, so a later Validate won't send it to the
                // server.
                ret.ValidationNeeded = false;
            }
            catch (Exception ex)
            {
                // Only the message is logged; the original exception is rethrown unchanged.
                Utilities.WriteToLog(ex.Message);
				throw;
            }

            return ret;
        }

        /// <summary>
        /// Loads the license details from file
        /// </summary>
        /// <param name="path">Path to the license file</param>
		public static new CompanyFileLicense Load(string path)
        {
			// Path is assigned only after FromData succeeds.
			var ret = FromData(File.ReadAllText(path));
            ret.Path = path;
            return ret;
        }
    }
}
