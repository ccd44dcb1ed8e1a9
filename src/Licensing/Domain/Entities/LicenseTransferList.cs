/*
 * Serializable list of product quantities that is used as a lookup keyed by product. Each method
 * scans for the first entry whose Equals matches the given ProductInfo. FindKey reports a missing
 * product through its result, GetValue throws, and SetValue updates the entry in place or appends
 * one.
 */
using System;
using System.Linq;

namespace Neurotec.Licensing.Domain.Entities;

[global::System.Runtime.Serialization.CollectionDataContractAttribute(Namespace="http://www.briradex.com/Licensing/DataEntities/v1")]
public partial class LicenseTransferList : global::System.Collections.Generic.List<Neurotec.Licensing.Domain.Entities.Licensing.ProductQuantity>
{
}

public partial class LicenseTransferList
{
    public bool FindKey(Licensing.ProductInfo productId, out int value)
    {
        value = 0;

        // The loop returns on its first pass, so only the first match counts and any later
        // duplicates are ignored.
        foreach (var item in this.Where(key => key.Equals(productId)))
        {
            value = item.Quantity;
            return true;
        }

        return false;
    }

    public int GetValue(Licensing.ProductInfo productId)
    {
        foreach (var item in this.Where(item => item.Equals(productId)))
        {
            return item.Quantity;
        }

        throw new ApplicationException("Item not found");
    }

    public void SetValue(Licensing.ProductInfo productId, int value)
    {
        foreach (var item in this.Where(item => item.Equals(productId)))
        {
            item.Quantity = value;
            return;
        }

        // With no match, a new entry is appended; a later call with an equal product updates this
        // entry instead.
        Add(new Licensing.ProductQuantity(productId, value));
    }
}
