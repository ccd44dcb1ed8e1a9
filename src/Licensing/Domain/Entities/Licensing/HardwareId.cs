/*
 * Represents a hardware id derived from a serial number; it keeps that serial's product, sequence
 * number and distributor id, and Activate can exchange it online for a License.
 */
using System.Runtime.Serialization;
using Neurotec.Licensing.Domain.Misc;

namespace Neurotec.Licensing.Domain.Entities.Licensing
{
    /// <summary>
    /// Encapsulates hardware id
    /// </summary>
    [DataContract(Namespace = "http://www.licensing-vendor.example/Licensing/DataEntities/v1")]
    public class HardwareId : SingleComputerPublicLicenseDetails
    {
		protected internal HardwareId(ProductId productId, string data)
            : base(productId, PublicLicenseDetailsType.HardwareId, data)
        {}

        /// <summary>
        /// Strips comments and whitespace from the raw id before storing it, then copies the
        /// serial's sequence number and distributor id, which the base constructor does not
        /// receive.
        /// </summary>
        protected internal HardwareId(SerialNumber serialNumber, string data)
            : this(serialNumber.Product, StripWhitespace(StripComments(data)))
        {
            SequenceNumber = serialNumber.SequenceNumber;
            DistributorId = serialNumber.DistributorId;
        } 

        /// <summary>
        /// Activates the license online
        /// </summary>
        public License Activate()
        {
            // Passes the stored id data to NLicense.ActivateOnline and wraps the returned text in
            // a License that inherits this id's product and numbers.
            return new License(this, NLicense.ActivateOnline(Data));
        }
    }
}
