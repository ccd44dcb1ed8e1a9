/*
 * Represents a product serial number. The public constructor cleans the input to upper-case hex
 * digits, dashes and colons, and the protected one checks the result against an eight-group mask
 * unless it starts with ':'. GenerateId turns a serial into a HardwareId by running the local id
 * generator.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using Neurotec.Licensing.Domain.Misc;

namespace Neurotec.Licensing.Domain.Entities.Licensing
{
    /// <summary>
    /// Encapsulates product serial number
    /// </summary>
    [DataContract(Namespace = "http://www.licensing-vendor.example/Licensing/DataEntities/v1")]
    public class SerialNumber : SingleComputerPublicLicenseDetails
    {
        /// <summary>
        /// 39 characters: eight groups of four hex digits, separated by dashes.
        /// </summary>
        private const string SerialMask = "XXXX-XXXX-XXXX-XXXX-XXXX-XXXX-XXXX-XXXX";

        /// <summary>
        /// Initializes a new instance of the <see cref="SerialNumber"/> class.
        /// </summary>
        protected internal SerialNumber(ProductId product, string data)
            : base(product, PublicLicenseDetailsType.SerialNumber, data)
        {
            // Data beginning with ':' skips all format checks.
            if (data.StartsWith(":"))
            {
                return;
            }

            // Wrong length throws before any character is examined.
            if (data.Length != SerialMask.Length)
            {
                throw new ApplicationException("Specified serial number length is invalid");
            }
            for (var i = 0; i < SerialMask.Length; i++)
            {
                if (SerialMask[i] == 'X')
                {
                    // Every 'X' position accepts only 0-9 or upper-case A-F; lower case is
                    // rejected here, which is why the public constructor upper-cases first.
                    if ((Data[i] < '0' || Data[i] > '9') && (Data[i] < 'A' || Data[i] > 'F'))
                    {
                        throw new ApplicationException("Specified serial number contains invalid characters");
                    }
                }
                else if (SerialMask[i] != Data[i])
                {
                    throw new ApplicationException("Specified serial number contains invalid characters");
                }
            }
        }

        /// <summary>
        /// The input is cleaned first, so " abcd-1234 …" reaches validation as "ABCD-1234…".
        /// </summary>
        public SerialNumber(string serialNumber)
			: this(product: null, data: StripWhitespace(StripComments(CleanSerialNumber(serialNumber))))
        {}

        private static string CleanSerialNumber(string sn)
        {
            return RemoveBadChars(sn);
        }

        private static string RemoveBadChars(string sn)
        {
            var clean = new StringBuilder(sn.Length);
            // Upper-casing before filtering keeps lower-case hex letters instead of dropping them.
            sn = sn.ToUpper().Trim();
            // Every other character is discarded, including spaces inside the serial, letters G-Z
            // and any punctuation but '-' and ':'.
            foreach (var character in sn.Where(
                                            t => 
                                            (t >= '0' && t <= '9') ||
                                            (t >= 'A' && t <= 'F') ||
                                            t == '-' || 
                                            t == ':')
                                      .Where(
                                            t => 
                                            t != '\r' &&
                                            t != '\n')
                                      )
            {
                clean.Append(character);
            }

            return clean.ToString();
        }

        /// <summary>
        /// Generates the hardware id
        /// </summary>
        public HardwareId GenerateId()
        {
            // The generated id is wrapped in a HardwareId that inherits this serial's product,
            // sequence number and distributor id.
            return new HardwareId(this, NLicense.GenerateId(GetIdGenPath(), Data));
        }

    }
}
