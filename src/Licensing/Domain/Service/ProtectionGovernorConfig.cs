/*
 * Models the licensing service configuration and converts it to and from text of one "Key = Value"
 * a line. Parse starts from a default config and sets values key by key, with each LicenseFile
 * line adding to Licenses. Save always writes the mode and the trial flag, then every licence,
 * then only the settings that differ from their default. An unset setting therefore comes back
 * unset after a save and parse.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Neurotec.Licensing.Domain.Service
{
	/// <summary>
	/// The licensing service's configuration, kept in pgd.conf as one "Key = Value" a line. A
	/// config with nothing set is NoPg mode with trial off.
	/// </summary>
	public class ProtectionGovernorConfig
	{
		/// <summary>
		/// Parse matches these names ignoring case, and Save writes them in this exact case.
		/// </summary>
		public enum Mode
		{
			NoPg,
			Single,
			Server,
			Gateway
		}

		/// <summary>
		/// One setting; Value is default(T) until it is set.
		/// </summary>
		public class Setting<T>
		{
			public T Value { get; set; }
		}

		#region Keys

		/// <summary>
		/// Keys are matched exactly and case-sensitively after trimming, so a line such as "mode =
		/// Single" is passed over.
		/// </summary>
		protected const string PgdLicensingMode = "Mode";
		protected const string PgdTrial = "Trial";
		protected const string PgdLicenseFile = "LicenseFile";
		protected const string PgdAddress = "Address";
		protected const string PgdPort = "Port";
		protected const string PgdHttps = "Https";
		protected const string PgdBroadcastConfig = "BroadcastConfig";
		protected const string PgdBroadcastConfigPort = "BroadcastPort";
		protected const string PgdBroadcastServerGroup = "BroadcastServerGroup";
		protected const string PgdBroadcastAddress = "BroadcastAddress";
		protected const string PgdTrialProxyServer = "TrialProxyServer";
		protected const string PgdTrialProxyPort = "TrialProxyPort";
		protected const string PgdTrialProxyUsername = "TrialProxyUsername";
		protected const string PgdTrialProxyPassword = "TrialProxyPassword";

		#endregion

		#region Constructors

		public ProtectionGovernorConfig()
			: this(Mode.NoPg)
		{
		}

		public ProtectionGovernorConfig(Mode mode)
		{
			LicensingMode.Value = mode;
			Licenses = new List<string>();
		}

		#endregion

		#region Settings

		public Setting<Mode> LicensingMode { get; } = new Setting<Mode>();
		public Setting<bool> TrialEnabled { get; } = new Setting<bool>();
		public Setting<string> Address { get; } = new Setting<string>();
		public Setting<int> Port { get; } = new Setting<int>();
		public Setting<bool> HttpsEnabled { get; } = new Setting<bool>();
		public Setting<string> ProxyServer { get; } = new Setting<string>();
		public Setting<int> ProxyPort { get; } = new Setting<int>();
		public Setting<string> ProxyUsername { get; } = new Setting<string>();
		public Setting<string> ProxyPassowrd { get; } = new Setting<string>();
		/// <summary>
		/// Order is kept: Parse appends licences in file order and Save writes them back in the
		/// same order.
		/// </summary>
		public List<string> Licenses { get; protected set; }

		#endregion

		#region Parse/Save

		/// <summary>
		/// Reads the text that Save writes; unknown keys and lines without '=' are passed over.
		/// </summary>
		public static ProtectionGovernorConfig Parse(string text)
		{
			var config = new ProtectionGovernorConfig();
			// Splitting on both '\r' and '\n' and dropping empty entries handles CRLF and LF text
			// and blank lines alike.
			foreach (var line in text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
			{
				// The first '=' splits key from value, so a value may contain '='; e.g. "Address =
				// a=b" gives key "Address" and value "a=b".
				var index = line.IndexOf('=');
				if (index == -1) continue;
				var value = line.Substring(index + 1).Trim();
				switch (line.Substring(0, index).Trim())
				{
					// A bad mode, boolean or number throws out of Parse rather than being skipped;
					// Enum.Parse also accepts numeric text, so "2" gives Server.
					case PgdLicensingMode: config.LicensingMode.Value = (Mode)Enum.Parse(typeof(Mode), value, true); break;
					case PgdTrial: config.TrialEnabled.Value = bool.Parse(value); break;
					// Every LicenseFile line is added, while for the other keys a repeated line
					// overwrites the earlier value.
					case PgdLicenseFile: config.Licenses.Add(value); break;
					case PgdAddress: config.Address.Value = value; break;
					case PgdPort: config.Port.Value = int.Parse(value); break;
					case PgdHttps: config.HttpsEnabled.Value = bool.Parse(value); break;
					case PgdTrialProxyServer: config.ProxyServer.Value = value; break;
					case PgdTrialProxyPort: config.ProxyPort.Value = int.Parse(value); break;
					case PgdTrialProxyUsername: config.ProxyUsername.Value = value; break;
					case PgdTrialProxyPassword: config.ProxyPassowrd.Value = value; break;
				}
			}
			return config;
		}

		/// <summary>
		/// Writes the mode and the trial flag, then only the settings that are set.
		/// </summary>
		public virtual string Save()
		{
			var buffer = new StringBuilder();
			buffer.AppendFormat("{0} = {1}", PgdLicensingMode, LicensingMode.Value).AppendLine();
			// Lower-cased so the line reads "true" or "false"; bool.Parse accepts either case when
			// reading it back.
			buffer.AppendFormat("{0} = {1}", PgdTrial, TrialEnabled.Value.ToString().ToLower()).AppendLine();
			foreach (var license in Licenses)
			{
				buffer.AppendFormat("{0} = {1}", PgdLicenseFile, license).AppendLine();
			}
			AppendIfSet(buffer, PgdAddress, Address.Value);
			AppendIfSet(buffer, PgdPort, Port.Value);
			AppendIfSet(buffer, PgdHttps, HttpsEnabled.Value);
			AppendIfSet(buffer, PgdTrialProxyServer, ProxyServer.Value);
			AppendIfSet(buffer, PgdTrialProxyPort, ProxyPort.Value);
			AppendIfSet(buffer, PgdTrialProxyUsername, ProxyUsername.Value);
			AppendIfSet(buffer, PgdTrialProxyPassword, ProxyPassowrd.Value);
			return buffer.ToString();
		}

		private static void AppendIfSet<T>(StringBuilder buffer, string key, T value)
		{
			// Skips default values and empty strings; e.g. Port 0, Https false or Address "" write
			// no line, so an explicit 0 or false is not saved.
			if (!EqualityComparer<T>.Default.Equals(value, default(T)) && !string.Empty.Equals(value))
			{
				// Booleans are lower-cased to match the Trial line; other values use their
				// ToString.
				buffer.AppendFormat("{0} = {1}", key, value is bool ? value.ToString().ToLower() : value.ToString()).AppendLine();
			}
		}

		#endregion
	}
}
