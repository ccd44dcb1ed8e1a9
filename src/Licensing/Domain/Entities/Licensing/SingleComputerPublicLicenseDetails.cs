/*
 * Common base for serial numbers, hardware ids and licenses tied to one computer. Save writes an
 * optional header line, "# type productId productType os sequence distributor", followed by the
 * data. FromData reads that header back, builds the matching subtype, and marks it as already
 * validated. Without a usable header it returns a plain License, which Validate can later fill
 * from the server. GetIdGenPath locates the id generator that SerialNumber and License run.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using Neurotec.Licensing.Domain.Entities.Licensing;
using Neurotec.Licensing.Domain.Misc;
using Neurotec.Licensing.Domain.Services;

namespace Neurotec.Licensing.Domain.Entities.Licensing
{
    /// <summary>
    /// Base class for single computer
    /// </summary>
    [KnownType(typeof(SerialNumber))]
    [KnownType(typeof(HardwareId))]
    [KnownType(typeof(License))]
    [DataContract(Namespace = "http://www.licensing-vendor.example/Licensing/DataEntities/v1")]
    public abstract class SingleComputerPublicLicenseDetails : PublicLicenseDetails
    {
        protected SingleComputerPublicLicenseDetails(ProductId product, PublicLicenseDetailsType type, string data)
            : base(product, type, data)
        {
        }

        /// <summary>
        /// Gets the sequence number.
        /// </summary>
        /// <value>The sequence number.</value>
        [DataMember]
        public int SequenceNumber { get; protected internal set; }

        /// <summary>
        /// Gets the distributor id.
        /// </summary>
        /// <value>The distributor id.</value>
        [DataMember]
        public int DistributorId { get; protected internal set; }

        /// <summary>
        /// Saves this instance to file.
        /// </summary>
        public override void Save(string path)
        {
            // Path is recorded before writing, so it is set even if the write fails.
            Path = path;
            using (var writer = new StreamWriter(path, false))
            {
                // Without a product no header is written, and FromData then falls back to a plain
                // License.
                if (Product != null)
                {
                    // The six space-separated tokens here are exactly what FromData expects to
                    // read back.
                    writer.WriteLine("# {0} {1} {2} {3} {4} {5}", Type, Product.Id, Product.Type,	Product.OS, SequenceNumber, DistributorId);
                }
                // The data follows as the final line.
                writer.WriteLine(Data);
            }
        }

        /// <summary>
        /// Validates the license details
        /// </summary>
        public override void Validate()
        {
            if (ValidationNeeded)
            {
                var service = new Neurotec.ActivationWizard.Licensing.Services.PublicService();
                // The server result must be a single-computer type of the same Type; a null or
                // different result throws.
                var license = service.ParseLicense(Data) as SingleComputerPublicLicenseDetails;
                if (license == null || license.Type != Type)
                {
                    throw new ApplicationException("Specified container types do not match");
                }
                ValidationNeeded = false;
                Product = license.Product;
                SequenceNumber = license.SequenceNumber;
                DistributorId = license.DistributorId;
            }
        }

        /// <summary>
        /// Loads the license details from data
        /// </summary>
        /// <param name="data">The contents of license file</param>
        public static new SingleComputerPublicLicenseDetails FromData(string data)
        {
            // The cleaned data goes to whichever object is built; the header is read from the raw
            // text.
            var stripped = StripWhitespace(StripComments(data));
            // This is the fallback result, returned when there is no header, the header is
            // malformed or parsing throws.
            SingleComputerPublicLicenseDetails license = new License(stripped);

            try
            {
                using (var reader = new StringReader(data))
                {
                    // A header is recognised only when '#' is the very first character of the
                    // data.
                    if (reader.Peek() == '#')
                    {
                        reader.Read();
                        // After the '#' is consumed, the rest of the first line holds the header
                        // tokens.
                        var type = reader.ReadLine();

                        string[] typeInfo = null;
                        if (type != null)
                        {
                            typeInfo = type.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        }

                        // A header with any other number of tokens is ignored, so the fallback is
                        // kept.
                        if (typeInfo != null && typeInfo.Length == 6)
                        {
                            // Enum.Parse accepts the names that Save writes, such as "HardwareId";
                            // an unknown name throws and is caught below.
                            var subType = (PublicLicenseDetailsType)Enum.Parse(typeof(PublicLicenseDetailsType), typeInfo[0]);
                            // For the header "# License 42 … … 5 7", this looks up product 42 with
                            // the parsed type and OS; sequence and distributor then become 5 and
                            // 7.
                            var productId = LicService.Instance.GetProductId(
                                uint.Parse(typeInfo[1]), 
                                (ProductType)Enum.Parse(typeof(ProductType), typeInfo[2]),
                                (OSType)Enum.Parse(typeof(OSType), typeInfo[3]));
                            SingleComputerPublicLicenseDetails productLicense = null;
                            switch (subType)
                            {
                                case PublicLicenseDetailsType.SerialNumber:
                                    // A serial that fails its format check throws here, and the
                                    // fallback License is returned.
                                    productLicense = new SerialNumber(productId, stripped);
                                    break;
                                case PublicLicenseDetailsType.HardwareId:
                                    productLicense = new HardwareId(productId, stripped);
                                    break;
                                case PublicLicenseDetailsType.License:
                                    productLicense = new License(productId, stripped);
                                    break;
                            }
                            // Any other type named in the header, such as InternetLicense, is
                            // rejected.
                            if (productLicense == null)
                            {
                                throw new ApplicationException("Specified license details type is not supported");
                            }
                            productLicense.SequenceNumber = int.Parse(typeInfo[4]);
                            productLicense.DistributorId = int.Parse(typeInfo[5]);
                            // The fallback is replaced only after both numbers have parsed, so a
                            // failure above still returns the plain License.
                            license = productLicense;
                            // Header data counts as trusted metadata, so Validate will not contact
                            // the server.
                            license.ValidationNeeded = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, unlike the other license loaders, which
                // rethrow.
                Utilities.WriteToLog(ex.Message);
            }
            return license;
        }

        /// <summary>
        /// Loads the license details from file
        /// </summary>
        /// <param name="path">Path to the license file</param>
        public static new SingleComputerPublicLicenseDetails Load(string path)
        {
            // Path is assigned after FromData, which never throws for bad content.
            var ret = FromData(File.ReadAllText(path));
            ret.Path = path;
            return ret;
        }

        protected static string GetIdGenPath()
        {
            var idGenName = "id_gen.exe";
            // Unix and macOS builds use the generator name without the .exe extension.
            if (Environment.OSVersion.Platform == PlatformID.Unix || Environment.OSVersion.Platform == PlatformID.MacOSX)
            {
                idGenName = "id_gen";
            }
            // The generator is expected next to the running application.
            return System.IO.Path.Combine(Misc.Utilities.GetCurrentApplicationLocation(), idGenName);
        }
    }
}
