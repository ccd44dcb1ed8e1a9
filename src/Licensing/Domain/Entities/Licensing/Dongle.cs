/*
 * Wraps one attached hardware dongle. It exposes the dongle's ids, a per-product license count
 * table that a property grid can edit, and native calls to dump the dongle and apply update data.
 * Init loads counts on first access into two dictionaries: a baseline that stays as read, and an
 * editable copy. Reset copies the baseline back over the editable copy. GetSingle succeeds only
 * when exactly one dongle is found.
 */
using System.Linq;

namespace Neurotec.Licensing.Domain.Entities.Licensing;

public partial class Dongle : global::System.IDisposable
{
    private const string DllName = "NDongleUpdater";
    private NLicManDongle _dongle;
    /// <summary>
    /// Set by Init, so the dongle's licenses are read only on the first access.
    /// </summary>
    private bool _licensesLoaded;
    /// <summary>
    /// Editable counts, changed through the indexer and through the property grid via LicenseCount.
    /// </summary>
    private readonly global::System.Collections.Generic.Dictionary<ProductId, int> _licenseCountHash = new global::System.Collections.Generic.Dictionary<ProductId, int>();
    /// <summary>
    /// Counts exactly as read from the dongle; GetPreviousLicenseAmount and Reset read them.
    /// </summary>
    private readonly global::System.Collections.Generic.Dictionary<ProductId, int> _originalCount = new global::System.Collections.Generic.Dictionary<ProductId, int>();

    public Dongle(NLicManDongle dongle)
    {
        _dongle = dongle;
    }

    /// <summary>
    /// Returns null both when no dongle is attached and when two or more are. In the second case
    /// both probed handles are disposed, and only the first two dongles are ever probed.
    /// </summary>
    public static Dongle GetSingle()
    {
        NLicManDongle firstDongle = NLicenseManager.FindFirstDongle();
        if (firstDongle == null)
        {
            return null;
        }
        else
        {
            NLicManDongle nextDongle = NLicenseManager.FindNextDongle();
            if (nextDongle != null)
            {
                firstDongle.Dispose();
                nextDongle.Dispose();
                return null;
            }
            else
            {
                return new Dongle(firstDongle);
            }
        }
    }

    /// <summary>
    /// Same test as GetSingle, but the outcome comes back as a bool and the dongle through the out
    /// parameter.
    /// </summary>
    public static bool GetSingle(out Dongle dongle)
    {
        dongle = null;
        NLicManDongle firstDongle = NLicenseManager.FindFirstDongle();
        if (firstDongle == null)
        {
            return false;
        }
        else
        {
            NLicManDongle nextDongle = NLicenseManager.FindNextDongle();
            if (nextDongle != null)
            {
                firstDongle.Dispose();
                nextDongle.Dispose();
                return false;
            }
            else
            {
                dongle = new Dongle(firstDongle);
                return true;
            }
        }
    }

    /// <summary>
    /// The converter shows this value in hexadecimal in the property grid.
    /// </summary>
    [global::System.ComponentModel.TypeConverter(typeof(UInt32HexTypeConverter))]
    [global::System.ComponentModel.Category("Id")]
    public uint DongleHardwareId
    {
        get
        {
            return _dongle.HardwareId;
        }
    }

    [global::System.ComponentModel.Category("Id")]
    public uint DongleNumber
    {
        get
        {
            return (uint)_dongle.DistributorId;
        }
    }

    [global::System.ComponentModel.ReadOnly(true)]
    [global::System.ComponentModel.TypeConverter(typeof(LicenseCountPropertyConverter))]
    public global::System.Collections.Generic.Dictionary<ProductId, int> LicenseCount
    {
        get
        {
            // The same dictionary instance is returned, so grid edits change the editable counts
            // directly.
            Init();
            return _licenseCountHash;
        }
    }

    public void Init()
    {
        if (_licensesLoaded)
        {
            return;
        }

        // Each license entry becomes one key. Dictionary.Add throws ArgumentException if two
        // entries map to equal ProductIds, and any exception here leaves _licensesLoaded false.
        foreach (NLicenseProductInfo p in _dongle.GetLicenses())
        {
            OSType os = ProductId.LicOSToOSType(p.GetProperty<int>("LicensingOS"));
            ProductId productId = Services.LicService.Instance.GetProductId(p.Id, (ProductType)p.LicenseType, os);
            if (productId == null)
            {
                throw new System.ApplicationException("Specified productId was not found or not supported");
            }

            _originalCount.Add(productId, p.LicenseCount);
            _licenseCountHash.Add(productId, p.LicenseCount);
        }
        _licensesLoaded = true;
    }

    public int this[ProductId id]
    {
        get
        {
            Init();
            // Matches keys by a linear Equals scan instead of dictionary hashing. An id with no
            // entry yields 0 through FirstOrDefault.
            return _licenseCountHash.Where(license => license.Key.Equals(id)).Select(license => license.Value).FirstOrDefault();
        }
        set
        {
            Init();
            // The equal stored key is removed, and the value is re-added under the key LicService
            // returns, so the key object itself is replaced. Example: setting 5 for a product that
            // holds 3 removes that pair and adds the service's key with 5.
            ProductId productId = _licenseCountHash.Where(license => license.Key.Equals(id)).Select(license => license.Key).FirstOrDefault();
            if (productId != null)
                _licenseCountHash.Remove(productId);
            _licenseCountHash.Add(Services.LicService.Instance.GetProductId(id.Id, id.Type, id.OS), value);
        }
    }

    public string GetDongleHardwareId()
    {
        // Uppercase hex without leading zeros; for example, 255 becomes FF.
        return string.Format("{0:X}", DongleHardwareId);
    }

    public ushort GetPreviousLicenseAmount(ProductId id)
    {
        Init();
        // The unchecked cast to ushort wraps, so 65536 becomes 0. A product not found on the
        // dongle gives 0.
        return (ushort)(_originalCount.ContainsKey(id) ? _originalCount[id] : 0);
    }

    public void Reset()
    {
        Init();
        // Clearing before refilling discards all edits, including products added through the
        // indexer.
        _licenseCountHash.Clear();

        foreach (var entry in _originalCount)
        {
            _licenseCountHash.Add(entry.Key, entry.Value);
        }
    }

    /// <summary>
    /// These native functions return a negative code on failure, and sizes are passed as IntPtr.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport(DllName)]
    private static extern int NduGetDumpSize(Neurotec.Interop.HNObject dongleHandle, out global::System.IntPtr dumpSize);

    [global::System.Runtime.InteropServices.DllImport(DllName)]
    private static extern int NduDumpDongle(Neurotec.Interop.HNObject dongleHandle, global::System.IntPtr buffer, global::System.IntPtr size);

    [global::System.Runtime.InteropServices.DllImport(DllName)]
    private static extern int NduUpdateDongle(Neurotec.Interop.HNObject dongleHandle, global::System.IntPtr updateData, global::System.IntPtr updateDataSize);

    public void Update(byte[] updateData)
    {
        // Pinning stops the garbage collector from moving the array while native code reads it.
        // The finally block frees the handle even if the call throws.
        global::System.Runtime.InteropServices.GCHandle pinnedObject = global::System.Runtime.InteropServices.GCHandle.Alloc(updateData, global::System.Runtime.InteropServices.GCHandleType.Pinned);
        int result;
        try
        {
            result = NduUpdateDongle(_dongle.SafeHandle, pinnedObject.AddrOfPinnedObject(), new global::System.IntPtr(updateData.Length));
        }
        finally
        {
            pinnedObject.Free();
        }
        // The result is checked only after unpinning, so the handle is already freed when an
        // exception is thrown.
        if (result < 0)
        {
            // Code -14 gets a specific mismatched-dongle message; any other negative code is
            // reported with its number.
            const int NDUAE_INVALID_HWID = -14;
            switch (result)
            {
                case NDUAE_INVALID_HWID:
                    throw new global::System.Exception("Please check if correct dongle is connected. Current dongle hardware id does not match connected dongle hardware id!");
                default:
                    throw new global::System.Exception(string.Format("Failed to update dongle. Error code: {0}", result));
            }
        }
    }

    public byte[] Dump()
    {
        global::System.IntPtr dumpSize;
        // Two steps: the native side first reports the size, then fills a managed buffer of
        // exactly that length.
        int result = NduGetDumpSize(_dongle.SafeHandle, out dumpSize);
        if (result < 0)
        {
            throw new global::System.Exception(string.Format("Failed to get dump size: {0}", result));
        }
        // On a 64-bit process, ToInt32 throws OverflowException if the size exceeds the Int32
        // range.
        var size = dumpSize.ToInt32();
        var buffer = new byte[size];
        global::System.Runtime.InteropServices.GCHandle pinnedObject = global::System.Runtime.InteropServices.GCHandle.Alloc(buffer, global::System.Runtime.InteropServices.GCHandleType.Pinned);
        try
        {
            result = NduDumpDongle(_dongle.SafeHandle, pinnedObject.AddrOfPinnedObject(), new global::System.IntPtr(buffer.Length));
            if (result < 0)
            {
                throw new global::System.Exception(string.Format("Failed to dump dongle: {0}", result));
            }
        }
        finally
        {
            pinnedObject.Free();
        }
        return buffer;
    }

    public override string ToString()
    {
        // For example, number 12 and hardware id 255 give "12 (FF)".
        return string.Format("{0} ({1})", DongleNumber, GetDongleHardwareId());
    }

    public void Dispose()
    {
        // The null check and reset let Dispose be called more than once.
        if (_dongle != null)
        {
            _dongle.Dispose();
            _dongle = null;
        }
    }
}
