/*
 * Holds the configuration for the NoPg mode as a list of license files. Save writes the mode name,
 * "Trial = false" and one license-file line per entry, and skips the list when it is null.
 */
using System.Collections.Generic;
using System.Text;

namespace Neurotec.Licensing.Domain.Service
{
	public sealed class ProtectionGovernorConfigNoPg : ProtectionGovernorConfig
	{
		public ProtectionGovernorConfigNoPg()
			: this(new List<string>())
		{
		}

		/// <summary>
		/// The list reference is kept, so later additions to it appear in Save.
		/// </summary>
		public ProtectionGovernorConfigNoPg(List<string> licenses) : base(Mode.NoPg)
		{
			Licenses = licenses;
		}

		public override string Save()
		{
			StringBuilder buffer = new StringBuilder();
			buffer.AppendFormat("{0} = {1}", PgdLicensingMode, System.Enum.GetName(typeof(Mode), LicensingMode.Value)).AppendLine();
			buffer.AppendLine("Trial = false");
			if (Licenses != null)
			{
				foreach (string l in Licenses)
				{
					buffer.AppendFormat("{0} = {1}", PgdLicenseFile, l).AppendLine();
				}
			}

			return buffer.ToString();
		}
	}
}
