/*
 * Holds the single-mode configuration as a list of license files. Save writes a literal "Mode = "
 * line with the mode name, then "Trial = false" and one license-file line per entry, and skips the
 * list when it is null.
 */
using System.Collections.Generic;
using System.Text;

namespace Neurotec.Licensing.Domain.Service
{
	public sealed class ProtectionGovernorConfigSingle : ProtectionGovernorConfig
	{
		public ProtectionGovernorConfigSingle()
			: this(new List<string>())
		{
		}

		public ProtectionGovernorConfigSingle(List<string> licenses) : base(Mode.Single)
		{
			Licenses = licenses;
		}

		public override string Save()
		{
			StringBuilder buffer = new StringBuilder();

			buffer.AppendLine("Mode = " + System.Enum.GetName(typeof(Mode), LicensingMode.Value));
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
