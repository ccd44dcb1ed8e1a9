/*
 * Abstract base for license files of several kinds, holding a type, an optional product and the
 * raw text data, with saving to a path and detection of the format on load. Load and FromData try
 * parsers in a fixed order: the public service parser, then company-file, then internet-based, and
 * last single-computer. The first parser that does not throw wins. Objects from the service parser
 * are marked as not needing validation, while directly constructed ones are marked as needing it.
 */
using System.Linq;
using Neurotec.Licensing.Domain.Entities.Licensing;

namespace Neurotec.Licensing.Domain.Entities;

[global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.briradex.com/Licensing/DataEntities/v1")]
[global::System.Runtime.Serialization.KnownTypeAttribute(typeof(License))]
[global::System.Runtime.Serialization.KnownTypeAttribute(typeof(CompanyFileLicense))]
[global::System.Runtime.Serialization.KnownTypeAttribute(typeof(SingleComputerPublicLicenseDetails))]
[global::System.Runtime.Serialization.KnownTypeAttribute(typeof(InternetBasedLicense))]
[global::System.Runtime.Serialization.KnownTypeAttribute(typeof(HardwareId))]
[global::System.Runtime.Serialization.KnownTypeAttribute(typeof(SerialNumber))]
public abstract partial class PublicLicenseDetails
{
    /// <summary>
    /// Order fixes element order in serialized output; Type and Data are required, while Product is
    /// optional.
    /// </summary>
    [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, IsRequired=true, Order=0)]
    public PublicLicenseDetailsType Type
    {
        get;
        protected set;
    }

    [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, IsRequired=false, Order=1)]
    public ProductId Product
    {
        get;
        protected set;
    }

    [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, IsRequired=true, Order=2)]
    public string Data
    {
        get;
        protected set;
    }

    /// <summary>
    /// Path is not a data member, so serialization does not carry it; Load and Save(path) set it.
    /// </summary>
    public string Path
    {
        get;
        protected set;
    }

    /// <summary>
    /// Set true by the constructor and false when the service parser produced the object.
    /// </summary>
    protected bool ValidationNeeded
    {
        get;
        set;
    }
}

public abstract partial class PublicLicenseDetails
{
    protected PublicLicenseDetails(ProductId product, PublicLicenseDetailsType type, string data)
    {
        Product = product;
        Type = type;
        Data = data;
        ValidationNeeded = true;
    }

    public abstract void Validate();

    /// <summary>
    /// Requires a path from Load or from an earlier Save(path); otherwise it throws.
    /// </summary>
    public virtual void Save()
    {
        if (string.IsNullOrEmpty(Path))
        {
            throw new System.ApplicationException("Path is not specified");
        }
        Save(Path);
    }

    public virtual void Save(string path)
    {
        // Path is recorded before writing, so it stays set even if the write fails. Passing false
        // overwrites the file, and WriteLine adds a newline after Data.
        Path = path;
        using (var file = new System.IO.StreamWriter(path, false))
        {
            file.WriteLine(Data);
        }
    }

    protected static string StripWhitespace(string s)
    {
        // Removes only spaces, CR and LF; tabs remain. For example, "AB C\r\nD" becomes "ABCD".
        return s.Replace(" ", "").Replace("\r", "").Replace("\n", "");
    }

    protected static string StripComments(string c)
    {
        // Splitting on CR and LF with empty entries removed drops blank lines. For example,
        // "a\r\n# x\r\n\r\nb" gives "a" and "b", each ending in Environment.NewLine.
        var lines = c.Split(new char[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
        var sb = new System.Text.StringBuilder();
        foreach (string line in lines.Where(str => !str.Trim().StartsWith("#")))
        {
            sb.AppendLine(line);
        }
        return sb.ToString();
    }

    public static PublicLicenseDetails Load(string path)
    {
        try
        {
            var service = new ActivationWizard.Licensing.Services.PublicService();
            PublicLicenseDetails details = service.ParseLicense(System.IO.File.ReadAllText(path));
            details.ValidationNeeded = false;
            details.Path = path;
            return details;
        }
        catch (System.Exception e)
        {
            // Log here error as this exception does not propagate up
            Misc.Utilities.WriteToLog(e.Message);
        }

        // Failures of this and the next attempt are swallowed silently, so the next format is
        // tried.
        try
        {
            return CompanyFileLicense.Load(path);
        }
        catch (System.Exception)
        {
        }

        try
        {
            return InternetBasedLicense.Load(path);
        }
        catch (System.Exception)
        {
        }

        // This last attempt has no try block, so any exception it throws reaches the caller.
        return SingleComputerPublicLicenseDetails.Load(path);
    }

    /// <summary>
    /// The fallback order is that of Load; the single-computer parser, which never fails, comes last.
    /// </summary>
    public static PublicLicenseDetails FromData(string data)
    {
        try
        {
            var service = new ActivationWizard.Licensing.Services.PublicService();
            PublicLicenseDetails details = service.ParseLicense(data);
            // No Path is set here, so Save() throws until Save(path) is called.
            details.ValidationNeeded = false;
            return details;
        }
        catch (System.Exception e)
        {
            // Log here error as this exception does not propagate up
            Misc.Utilities.WriteToLog(e.Message);
        }

        try
        {
            return CompanyFileLicense.FromData(data);
        }
        catch (System.Exception)
        {
        }

        try
        {
            return InternetBasedLicense.FromData(data);
        }
        catch (System.Exception)
        {
        }

        return SingleComputerPublicLicenseDetails.FromData(data);
    }
}
