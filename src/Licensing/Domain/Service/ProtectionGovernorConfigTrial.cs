/*
 * Holds the trial licensing settings: a port, plus an optional proxy server, port, username and
 * password. Save always writes the Server mode name and "Trial = true", then adds only the
 * settings that differ from their unset values.
 */
using System;
using System.Text;

namespace Neurotec.Licensing.Domain.Service
{
	public sealed class ProtectionGovernorConfigTrial : ProtectionGovernorConfig
	{
		private const int DefaultPort = 5000;

		/// <summary>
		/// The base is given NoPg, while Save writes Server as the mode regardless.
		/// </summary>
		public ProtectionGovernorConfigTrial() : base(Mode.NoPg)
		{
			Port = DefaultPort;
		}

		public int Port { get; set; }
		/// <summary>
		/// Depends only on the server string: an empty or null server means no proxy, whatever the
		/// port.
		/// </summary>
		public bool ProxyEnabled { get { return !String.IsNullOrEmpty(TrialProxyServer); } }
		public string TrialProxyUsername { get; set; }
		public string TrialProxyPassword { get; set; }
		public int TrialProxyPort { get; set; }
		public string TrialProxyServer { get; set; }

		public override string Save()
		{
			StringBuilder buf = new StringBuilder();

			buf.AppendFormat("{0} = {1}", PgdLicensingMode, Enum.GetName(typeof(Mode), Mode.Server)).AppendLine();
			buf.AppendLine("Trial = true");

			// save extra configurations if they were modified
			if (Port != DefaultPort)
				buf.AppendFormat("{0} = {1}", PgdPort, Port).AppendLine();
			if (!String.IsNullOrEmpty(TrialProxyServer))
				buf.AppendFormat("{0} = {1}", PgdTrialProxyServer, TrialProxyServer).AppendLine();
			// A port of 0 counts as unset, which is the value the wizard page stores when the
			// proxy is off.
			if (TrialProxyPort != 0)
				buf.AppendFormat("{0} = {1}", PgdTrialProxyPort, TrialProxyPort).AppendLine();
			if (!String.IsNullOrEmpty(TrialProxyUsername))
				buf.AppendFormat("{0} = {1}", PgdTrialProxyUsername, TrialProxyUsername).AppendLine();
			if (!String.IsNullOrEmpty(TrialProxyPassword))
				buf.AppendFormat("{0} = {1}", PgdTrialProxyPassword, TrialProxyPassword).AppendLine();

			return buf.ToString();
		}
	}
}
