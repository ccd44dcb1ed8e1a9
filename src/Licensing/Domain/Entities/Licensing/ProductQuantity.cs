/*
 * Product info with a settable quantity. The constructor copies the given product's id and names
 * through the ProductInfo copy constructor, then sets the quantity.
 */
namespace Neurotec.Licensing.Domain.Entities.Licensing;

[global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.briradex.com/Licensing/DataEntities/v1")]
[global::System.Runtime.Serialization.KnownTypeAttribute(typeof(ProductQuantityChange))]
public partial class ProductQuantity : ProductInfo
{
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public int Quantity
    {
        get;
        set;
    }
}

public partial class ProductQuantity
{
    public ProductQuantity(ProductInfo productInfo, int quantity)
        : base(productInfo)
    {
        Quantity = quantity;
    }
}
