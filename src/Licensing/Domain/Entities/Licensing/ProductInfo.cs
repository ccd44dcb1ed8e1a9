/*
 * Adds a short and a long display name to a product id for serialization. The copy constructor
 * copies the id and both names. ToString and CompareTo both use LongName, so sorting orders
 * products by long name.
 */
using System;

namespace Neurotec.Licensing.Domain.Entities.Licensing;

[global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.briradex.com/Licensing/DataEntities/v1")]
[global::System.Runtime.Serialization.KnownTypeAttribute(typeof(ProductQuantity))]
[global::System.Runtime.Serialization.KnownTypeAttribute(typeof(ProductQuantityChange))]
public partial class ProductInfo : ProductId
{
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public string ShortName
    {
        get;
        private set;
    }

    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public string LongName
    {
        get;
        private set;
    }
}

public partial class ProductInfo
{
    public ProductInfo(ProductInfo productInfo)
        : this(productInfo, productInfo.ShortName, productInfo.LongName)
    {

    }

    public ProductInfo(ProductId productId, string shortName, string longName)
        : base(productId)
    {
        ShortName = shortName;
        LongName = longName;
    }

    public override string ToString()
    {
        return LongName;
    }

    /// <summary>
    /// Ordinal comparison goes by character code, so "Zeta" sorts before "alpha". Any argument that
    /// is not a ProductInfo, including null, throws ArgumentException.
    /// </summary>
    public override int CompareTo(object obj)
    {
        var other = obj as ProductInfo;
        if (other == null)
            throw new ArgumentException("object is not a ProductInfo");

        return string.CompareOrdinal(LongName, other.LongName);
    }
}
