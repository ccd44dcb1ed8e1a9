/*
 * Wraps one attached dongle handle from NLicenseManager.GetDongles and exposes its ids, its
 * product licenses, online and offline updates, and a raw dump. Licenses calls Init, which reads
 * the dongle's licenses once and caches them. The dump-based online update clears the loaded flag,
 * so the next read reloads them. GetSingle returns a wrapper only when exactly one dongle is
 * found, and disposes every handle when several are found. The wrapper owns its handle: Dispose
 * releases it and nulls the field, so a repeat call does nothing.
 */
using Neurotec.Licensing;
using Neurotec.Licensing.Domain.Misc;
using System;
using System.Linq;

namespace Neurotec.ActivationWizard.Misc
{
	public class Dongle : IDisposable
	{
		private NLicManDongle _dongle;
		private NLicenseProductInfoEx[] _licenseInfos;
		/// <summary>
		/// Set by Init and cleared by Update(ticketInfo, dump). While it is true, Licenses returns
		/// the cached array without querying the dongle.
		/// </summary>
		private bool _licensesLoaded;

		public Dongle(NLicManDongle dongle)
		{
			_dongle = dongle;
		}

		[System.ComponentModel.Category("Id")]
		public uint HardwareId { get { return _dongle.HardwareId; } }
		[System.ComponentModel.Category("Id")]
		public int DistributorId { get { return _dongle.DistributorId; } }

		[System.ComponentModel.ReadOnly(true)]
		public NLicenseProductInfoEx[] Licenses
		{
			get
			{
				Init();
				return _licenseInfos;
			}
		}

		public static Dongle GetSingle()
		{
			var dongles = NLicenseManager.GetDongles();
			if (dongles.Length == 0)
			{
				return null;
			}
			else if (dongles.Length == 1)
			{
				var dongle = new Dongle(dongles[0]);
				dongles.ToList().Skip(1).ToList().ForEach(x => x.Dispose());
				return dongle;
			}
			else if (dongles.Length > 1)
			{
				dongles.ToList().ForEach(x => x.Dispose());
				return null;
			}
			return null;
		}

		/// <summary>
		/// Same outcome as GetSingle(), reported through the return value: true with the wrapper in
		/// dongle, or false with dongle left null.
		/// </summary>
		public static bool GetSingle(out Dongle dongle)
		{
			dongle = null;
			var dongles = NLicenseManager.GetDongles();
			if (dongles.Length == 0)
			{
				return false;
			}
			else if (dongles.Length == 1)
			{
				dongle = new Dongle(dongles[0]);
				dongles.ToList().Skip(1).ToList().ForEach(x => x.Dispose());
				return true;
			}
			else if (dongles.Length > 1)
			{
				dongles.ToList().ForEach(x => x.Dispose());
				return false;
			}
			return false;
		}

		public void Init()
		{
			if (_licensesLoaded)
			{
				return;
			}

			// Each raw product info is wrapped in NLicenseProductInfoEx, whose constructor also
			// looks up the short and long product names.
			_licenseInfos = _dongle.GetLicenses().Select(x => new NLicenseProductInfoEx(x)).ToArray();
			_licensesLoaded = true;
		}

		public void Update(byte[] updateData)
		{
			_dongle.Update(updateData);
		}

		public void Update(NLicManDongleUpdateTicketInfo ticketInfo)
		{
			_dongle.UpdateOnline(ticketInfo);
		}

		public void Update(NLicManDongleUpdateTicketInfo ticketInfo, byte[] dump)
		{
			_dongle.UpdateOnline(ticketInfo, dump);
			// Clearing the flag makes the next Licenses read call GetLicenses again, so the
			// updated contents appear.
			_licensesLoaded = false;
		}

		public byte[] Dump()
		{
			using (var buffer = _dongle.Dump())
			{
				// The array is produced inside the using block, before the dumped buffer is
				// disposed.
				return buffer.ToArray();
			}
		}

		public override string ToString()
		{
			// Example: distributor 12 and hardware id 255 give "12 (FF)", with the hardware id in
			// upper-case hex.
			return string.Format("{0} ({1:X})", DistributorId, HardwareId);
		}

		public void Dispose()
		{
			if (_dongle != null)
			{
				_dongle.Dispose();
				_dongle = null;
			}
		}
	}
}
