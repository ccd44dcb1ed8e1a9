/*
 * Defines the network-based protection governor configs: a shared base that holds the address,
 * port and broadcast settings with their defaults, plus server and gateway variants. Each
 * variant's Save writes a mode line and "Trial = false"; the server variant adds one license-file
 * line per license, and both variants then append the base's output. The base writes a key only
 * when its value differs from the default, so a fresh object adds nothing.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Neurotec.Licensing.Domain.Service
{
	public abstract class ProtectionGovernorConfigNetworkBase : ProtectionGovernorConfig
	{
		protected const int DefaultPort = 5000;
		protected const string DefaultAddress = "0.0.0.0";
		protected const string DefaultBroadcastServerAddress = "255.255.255.255";
		protected const string DefaultBroadcastServerGroup = "default";
		protected const int DefaultBroadcastPort = 16669;
		protected const bool DefaultBroadcastConfig = false;

		/// <summary>
		/// Every setting starts at its default, so the base Save emits nothing until a property is
		/// changed.
		/// </summary>
		protected ProtectionGovernorConfigNetworkBase(Mode mode)
			: base(mode)
		{
			BroadcastServerAddress = DefaultBroadcastServerAddress;
			BroadcastServerGroup = DefaultBroadcastServerGroup;
			BroadcastPort = DefaultBroadcastPort;
			BroadcastConfig = DefaultBroadcastConfig;
			Port = DefaultPort;
			Address = DefaultAddress;
		}

		public string Address { get; set; }
		public int Port { get; set; }

		public bool BroadcastConfig { get; set; }
		public int BroadcastPort { get; set; }
		public string BroadcastServerGroup { get; set; }
		public string BroadcastServerAddress { get; set; }

		public override string Save()
		{
			StringBuilder buffer = new StringBuilder();
			// Each key is written as a "key = value" line; for example, Port 5001 adds the PgdPort
			// line with 5001, while 5000 is left out.
			if (Address != DefaultAddress)
			{
				buffer.AppendFormat("{0} = {1}", PgdAddress, Address).AppendLine();
			}
			if (Port != DefaultPort)
			{
				buffer.AppendFormat("{0} = {1}", PgdPort, Port).AppendLine();
			}
			// Only true reaches this line, so the value written is always 1.
			if (BroadcastConfig)
			{
				buffer.AppendFormat("{0} = {1}", PgdBroadcastConfig, BroadcastConfig ? 1 : 0).AppendLine();
			}
			if (BroadcastPort != DefaultBroadcastPort)
			{
				buffer.AppendFormat("{0} = {1}", PgdBroadcastConfigPort, BroadcastPort).AppendLine();
			}
			// These Equals calls are made on the property values, so both string properties must
			// be non-null when Save runs.
			if (!BroadcastServerGroup.Equals(DefaultBroadcastServerGroup))
			{
				buffer.AppendFormat("{0} = {1}", PgdBroadcastServerGroup, BroadcastServerGroup).AppendLine();
			}
			if (!BroadcastServerAddress.Equals(DefaultBroadcastServerAddress))
			{
				buffer.AppendFormat("{0} = {1}", PgdBroadcastAddress, BroadcastServerAddress).AppendLine();
			}
			return buffer.ToString();
		}
	}

	public sealed class ProtectionGovernorConfigServer : ProtectionGovernorConfigNetworkBase
	{
		public ProtectionGovernorConfigServer() : this(new List<String>())
		{
		}

		/// <summary>
		/// The list reference is stored as given, so later changes to that list show up in Save.
		/// </summary>
		public ProtectionGovernorConfigServer(List<String> licenses)
			: base(Mode.Server)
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
			// AppendLine adds a line break after the base output, so the result ends with an extra
			// line break whether or not the base wrote any keys.
			buffer.AppendLine(base.Save());
			return buffer.ToString();
		}
	}

	public sealed class ProtectionGovernorConfigGateway : ProtectionGovernorConfigNetworkBase
	{
		public ProtectionGovernorConfigGateway()
			: base(Mode.Gateway)
		{
		}

		public override string Save()
		{
			StringBuilder buffer = new StringBuilder();
			buffer.AppendFormat("{0} = {1}", PgdLicensingMode, System.Enum.GetName(typeof(Mode), LicensingMode.Value)).AppendLine();
			buffer.AppendLine("Trial = false");
			buffer.AppendLine(base.Save());
			return buffer.ToString();
		}
	}
}
