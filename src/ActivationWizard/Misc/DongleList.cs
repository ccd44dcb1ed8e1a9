/*
 * Builds a list holding a wrapper for every attached dongle. Disposing the list disposes each
 * wrapper's handle and then empties the list.
 */
using Neurotec.Licensing;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Neurotec.ActivationWizard.Misc
{
	public class DongleList : List<Dongle>, IDisposable
	{
		public static DongleList GetAttachedDongles()
		{
			DongleList dongles = new DongleList();
			NLicenseManager.GetDongles().ToList().ForEach(x =>
			{
				dongles.Add(new Dongle(x));
			});

			return dongles;
		}

		public void Dispose()
		{
			foreach (var item in this)
			{
				item.Dispose();
			}

			Clear();
		}
	}
}
