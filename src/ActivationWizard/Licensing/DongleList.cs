/*
 * Keeps one process-wide list of connected dongles, built by enumerating the license manager. It
 * also holds the native dongle objects the list was built from, so a Dongle can be mapped back to
 * its native handle. Instance builds the list on first use, and Refresh rebuilds and replaces it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Neurotec.Licensing;

namespace Neurotec.ActivationWizard.Licensing
{
	public class DongleList : List<Dongle>
	{
		#region Private fields

		private static DongleList _list;
		private DongleListInternal _dongleList;

		#endregion

		#region Public properties

		public static DongleList Instance
		{
			get
			{
				if (_list == null)
					Refresh();
				return _list;
			}
		}

		public static DongleList Refresh()
		{
			// The native list is stored on the new instance, so GetDongle searches the same
			// enumeration the Dongle wrappers came from.
			_list = new DongleList {_dongleList = DongleListInternal.GetDongles()};
			foreach (var dongle in _list._dongleList)
				_list.Add(new Dongle(dongle));
			return _list;
		}

		public NLicManDongle GetDongle(Dongle dongle)
		{
			// Linear search that returns null when no native dongle has both the same distributor
			// id and the same hex hardware id.
			return _dongleList.FirstOrDefault(
				d => d.DistributorId == dongle.Number && string.Format("{0:X}", d.HardwareId) == dongle.HardwareId);
		}

		#endregion

		public class DongleListInternal : List<NLicManDongle>, IDisposable
		{
			public static DongleListInternal GetDongles()
			{
				var dongles = new DongleListInternal();
				// Enumeration ends when FindNextDongle returns null; with no dongles attached the
				// list stays empty.
				for (NLicManDongle dongle = NLicenseManager.FindFirstDongle();
					 dongle != null;
					 dongle = NLicenseManager.FindNextDongle())
				{
					dongles.Add(dongle);
				}
				return dongles;
			}

			#region IDisposable Members

			public void Dispose()
			{
				foreach (NLicManDongle dongle in this)
				{
					dongle.Dispose();
				}
				Clear();
			}

			#endregion
		}
	}
}
