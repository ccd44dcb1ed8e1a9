/*
 * Pairs an old quantity, inherited as Quantity, with NewQuantity. The three-argument constructor
 * first builds a ProductQuantity from the product and old quantity, then chains to the
 * two-argument one.
 */
namespace Neurotec.Licensing.Domain.Entities.Licensing;

[global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.briradex.com/Licensing/DataEntities/v1")]
public partial class ProductQuantityChange : ProductQuantity
{
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public int NewQuantity
    {
        get;
        set;
    }
}


public partial class ProductQuantityChange
{
    public ProductQuantityChange(ProductInfo productInfo, int quantity, int newQuantity)
        : this(new ProductQuantity(productInfo, quantity), newQuantity)
    {
    }

    public ProductQuantityChange(ProductQuantity licenseQuantity, int newQuantity)
        : base(licenseQuantity, licenseQuantity.Quantity)
    {
        NewQuantity = newQuantity;
    }
}
