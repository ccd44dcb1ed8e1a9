/*
 * Represents an activated single-computer license. It is built either from raw data or from the
 * HardwareId it was activated for, and in that case it keeps the id's product, sequence number and
 * distributor id. Deactivation computes a deactivation id with the local id generator and then
 * releases the license online.
 */
using System.Runtime.Serialization;
using Neurotec.Licensing.Domain.Misc;

namespace Neurotec.Licensing.Domain.Entities.Licensing
{
    /// <summary>
    /// Encapsulates license
    /// </summary>
    [DataContract(Namespace = "http://www.licensing-vendor.example/Licensing/DataEntities/v1")]
    public class License : SingleComputerPublicLicenseDetails
    {
        protected internal License(string data)
            : base(null, PublicLicenseDetailsType.License, data)
        {}

        protected internal License(ProductId productId, string data)
            : base(productId, PublicLicenseDetailsType.License, data)
        {}

        /// <summary>
        /// Strips comments and whitespace from the license text before storing it, then copies the
        /// hardware id's numbers.
        /// </summary>
        protected internal License(HardwareId hardwareId, string data)
            : this(hardwareId.Product, StripWhitespace(StripComments(data)))
        {
            SequenceNumber = hardwareId.SequenceNumber;
            DistributorId = hardwareId.DistributorId;
        }

        /// <summary>
        /// Generates the deactivation id
        /// </summary>
        public string GenerateDeactivationId()
        {
            // Runs the id generator found by GetIdGenPath over the stored license data.
            return NLicense.GenerateDeactivationIdForLicense(GetIdGenPath(), Data);
        }

        /// <summary>
        /// Deactivates the license online
        /// </summary>
        public void Deactivate()
        {
			// Generates the deactivation id first, because online deactivation needs it.
			var deactivationId = GenerateDeactivationId();
			Deactivate(deactivationId);
        }

        /// <summary>
        /// Overload for callers that already hold a deactivation id.
        /// </summary>
        public void Deactivate(string deactivationId)
        {
			NLicense.DeactivateOnlineWithId(Data, deactivationId);
        }
    }
}
