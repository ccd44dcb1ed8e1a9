/*
 * Serializable data contract that holds a single serial number string, which both code and the
 * serializer can set.
 */
namespace Neurotec.Licensing.Domain.Entities;

[global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.briradex.com/Licensing/DataEntities/v1")]
public partial class DeactivationDetails
{
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public string SerialNumber
    {
        get;
        set;
    }
}
