/*
 * Fault detail carried by licensing-service faults; ServiceExecutor rethrows its message as an
 * ApplicationException.
 */
using System.Runtime.Serialization;

namespace Neurotec.Licensing.Domain.ServiceHelpers
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Neurotec.Licensing.Domain.ServiceHelpers")]
    public class ServiceException
    {
        [DataMember]
        public int ErrorCode { get; set; }

        [DataMember]
        public string Message { get; set; }
    }
}
