/*
 * Carries a dongle's number and hardware id as a data-contract entity; both are fixed by the
 * constructor and have private setters, so they are read-only after construction.
 */
using System.Runtime.Serialization;

namespace Neurotec.Licensing.Domain.Entities
{
    [DataContract(Namespace = "http://www.licensing-vendor.example/Licensing/DataEntities/v1")]
    public class DongleInformation
    {
        [DataMember]
        public int Number { get; private set; }

        [DataMember]
        public string HardwareId { get; private set; }

        public DongleInformation(int number, string hardwareId)
        {
            Number = number;
            HardwareId = hardwareId;
        }
    }
}
