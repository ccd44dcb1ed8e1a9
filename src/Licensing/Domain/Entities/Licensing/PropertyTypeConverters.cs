/*
 * Type converters and a property descriptor that let a property grid show a uint in hex and expand
 * a product-to-count dictionary into one editable row per product. LicenseCountPropertyConverter
 * shows the dictionary itself as empty text. For each key it supplies a
 * LicenseCountPropertyDescriptor, which reads and writes that key's count in the dictionary passed
 * as the component.
 */
using System.ComponentModel;
using System.Globalization;
using System;
using Neurotec.Licensing.Domain.Services;

namespace Neurotec.Licensing.Domain.Entities.Licensing;

public partial class UInt32HexTypeConverter : global::System.ComponentModel.TypeConverter
{
    public override bool CanConvertFrom(global::System.ComponentModel.ITypeDescriptorContext context, global::System.Type sourceType)
    {
        if (sourceType == typeof(string))
            return true;

        return base.CanConvertFrom(context, sourceType);
    }

    public override bool CanConvertTo(global::System.ComponentModel.ITypeDescriptorContext context, global::System.Type destinationType)
    {
        if (destinationType == typeof(string))
            return true;

        return base.CanConvertTo(context, destinationType);
    }

    public override object ConvertTo(global::System.ComponentModel.ITypeDescriptorContext context, global::System.Globalization.CultureInfo culture, object value, global::System.Type destinationType)
    {
        // For example, 3054 becomes BEE. Values that are not uint fall back to the base converter.
        if (destinationType == typeof(string) && value is uint)
        {
            return string.Format("{0:X}", value);
        }

        return base.ConvertTo(context, culture, value, destinationType);
    }

    public override object ConvertFrom(global::System.ComponentModel.ITypeDescriptorContext context, global::System.Globalization.CultureInfo culture, object value)
    {
        if (value != null && value.GetType() != typeof(string))
        {
            return base.ConvertFrom(context, culture, value);
        }

        // HexNumber accepts no 0x prefix, so "BEE" parses to 3054 but "0xBEE" throws
        // FormatException. A null value reaches uint.Parse, which throws ArgumentNullException.
        return uint.Parse((string)value, global::System.Globalization.NumberStyles.HexNumber, culture);
    }
}

public partial class LicenseCountPropertyDescriptor : global::System.ComponentModel.PropertyDescriptor
{
    private readonly ProductInfo _productInfo;

    public LicenseCountPropertyDescriptor(ProductInfo productInfo)
        : base(string.Format("{0} ({1})", productInfo.ShortName, productInfo.OS), null)
    {
        _productInfo = productInfo;
    }

    public override object GetValue(object component)
    {
        // Lookup depends on ProductId equality and hashing; a product that is not in the
        // dictionary throws KeyNotFoundException.
        return ((global::System.Collections.Generic.Dictionary<ProductId, int>)component)[_productInfo];
    }

    /// <summary>
    /// Assigning through the indexer overwrites the count, or adds the key if it is missing.
    /// </summary>
    public override void SetValue(object component, object value)
    {
        ((global::System.Collections.Generic.Dictionary<ProductId, int>)component)[_productInfo] = (int)value;
    }

    /// <summary>
    /// Resetting sets the count to 0; it does not restore the value loaded from the dongle.
    /// </summary>
    public override void ResetValue(object component)
    {
        ((global::System.Collections.Generic.Dictionary<ProductId, int>)component)[_productInfo] = 0;
    }

    public override bool CanResetValue(object component)
    {
        return true;
    }

    /// <summary>
    /// Returning false reports each count as not differing from its default.
    /// </summary>
    public override bool ShouldSerializeValue(object component)
    {
        return false;
    }

    /// <summary>
    /// The stored value is an int, so the grid converts typed text to int before SetValue casts it.
    /// </summary>
    public override global::System.Type PropertyType
    {
        get
        {
            return typeof(int);
        }
    }

    public override bool IsReadOnly
    {
        get
        {
            return false;
        }
    }

    public override global::System.Type ComponentType
    {
        get
        {
            return typeof(global::System.Collections.Generic.Dictionary<ProductId, int>);
        }
    }
}

public partial class LicenseCountPropertyConverter : global::System.ComponentModel.TypeConverter
{
    public override object ConvertTo(global::System.ComponentModel.ITypeDescriptorContext context, global::System.Globalization.CultureInfo culture, object value, global::System.Type destinationType)
    {
        if (destinationType != typeof(string))
        {
            return base.ConvertTo(context, culture, value, destinationType);
        }

        // Empty text keeps the collapsed row blank, while the expanded child rows show the counts.
        return string.Empty;
    }

    public override bool GetPropertiesSupported(global::System.ComponentModel.ITypeDescriptorContext context)
    {
        return true;
    }

    public override global::System.ComponentModel.PropertyDescriptorCollection GetProperties(global::System.ComponentModel.ITypeDescriptorContext context, object value, global::System.Attribute[] attributes)
    {
        global::System.Collections.Generic.Dictionary<ProductId, int> licenses = ((global::System.Collections.Generic.Dictionary<ProductId, int>)value);
        // The array is sized to the key count and filled in key order, and the resulting
        // collection is read-only.
        var properties = new LicenseCountPropertyDescriptor[licenses.Keys.Count];
        var i = 0;
        foreach (var license in licenses.Keys)
        {
            // The descriptor later indexes the dictionary with this ProductInfo, so it must
            // compare equal to the key.
            var productInfo = LicService.Instance.GetProductInfo(license);
            properties[i] = new LicenseCountPropertyDescriptor(productInfo);
            ++i;
        }
        return new global::System.ComponentModel.PropertyDescriptorCollection(properties, true);
    }
}
