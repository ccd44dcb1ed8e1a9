/*
 * Collects every attached dongle into a list, wrapping each handle in a Dongle. Disposing the list
 * disposes each item and then empties the list.
 */
using System;
using System.Collections.Generic;

namespace Neurotec.Licensing.Domain.Entities.Licensing;

public partial class DongleList : global::System.Collections.Generic.List<Dongle>, IDisposable
{
    public static DongleList GetAttachedDongles()
    {
        DongleList dongleList = new DongleList();
        NLicManDongle dongle = NLicenseManager.FindFirstDongle();
        // FindFirstDongle starts the enumeration and FindNextDongle continues it until it returns
        // null. With no dongle attached, the list stays empty.
        if (dongle != null)
        {
            do
            {
                dongleList.Add(new Dongle(dongle));
                dongle = NLicenseManager.FindNextDongle();
            } while (dongle != null);
        }
        return dongleList;
    }

    public void Dispose()
    {
        foreach (var item in this)
        {
            item.Dispose();
        }
        this.Clear();
    }
}
