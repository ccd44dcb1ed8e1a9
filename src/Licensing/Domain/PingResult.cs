/*
 * Holds the result of a licensing-server ping: an IP and a date-time, both kept as the strings
 * passed to the constructor.
 */
using System.Runtime.Serialization;

namespace Neurotec.Licensing.Domain
{
    [DataContract(Namespace = "http://www.licensing-vendor.example/Licensing/DataEntities/v1")]
    public class PingResult
    {
        [DataMember]
        public string Ip { get; private set; }

        [DataMember]
        public string DateTime { get; private set; }

        public PingResult(string ip, string dateTime)
        {
            Ip = ip;
            DateTime = dateTime;
        }
    }
}
