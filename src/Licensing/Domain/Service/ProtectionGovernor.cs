/*
 * Manages an external licensing service: it picks trial or PC licensing, writes its configuration
 * and installs, starts, stops or removes it. An instance comes from GetExisting, which reads the
 * installed service's binary and config paths, or from Create, which takes a binary path and loads
 * the pgd.conf beside it when no configuration is passed. Start writes the config, installs if
 * needed and then starts the service. IsNoPg turns service actions off. The licensing type and
 * configuration are shared state that WriteConfig saves to pgd.conf and to an existing trial flag
 * file.
 */
namespace Neurotec.Licensing.Domain.Service
{
	using System;
	using System.Linq;
	using System.Text;
	using System.Threading;
	using System.IO;
	using System.Diagnostics;

	public class ProtectionGovernor
	{
		public enum Type
		{
			Trial,
			Pc
		}

		public const string PgdConfName = "pgd.conf";
		private ProtectionGovernorConfig _configuration;
		private readonly string _path;
		private Type _type;

		private ProtectionGovernor()
		{
			_path = NLicensingService.GetBinPath();

			var confPath = NLicensingService.GetConfPath();
			_configuration = !string.IsNullOrEmpty(confPath) && System.IO.File.Exists(confPath)
				? ProtectionGovernorConfig.Parse(System.IO.File.ReadAllText(confPath))
				: new ProtectionGovernorConfig();

			// On Windows the type comes from the service's own trial query, and elsewhere from the
			// pgd.conf beside the binary path.
			_type = IsWindows()
				? NLicensingService.IsTrial() ? Type.Trial : Type.Pc
				: ParseType(_path);
		}

		private ProtectionGovernor(string path, ProtectionGovernorConfig configuration)
		{
			_path = path;
			_type = ParseType(_path);
			// A null configuration falls back to NoPg mode, so Install and Stop do nothing unless
			// the type is Trial and the service is installed.
			_configuration = configuration ?? new ProtectionGovernorConfig(ProtectionGovernorConfig.Mode.NoPg);
		}

		public string Path
		{
			get
			{
				return _path;
			}
		}

		public Type LicensingType
		{
			get
			{
				return _type;
			}
		}

		public ProtectionGovernorConfig Configuration
		{
			get
			{
				return _configuration;
			}
			set
			{
				if (value == null) throw new ArgumentNullException();
				_configuration = value;
				// Setting a configuration overrides the type, so LicensingType then follows
				// TrialEnabled rather than the file or the service.
				_type = value.TrialEnabled.Value ? Type.Trial : Type.Pc;
			}
		}


		private static string GetTrialSwitchFilePath(string path)
		{
			// The directory is taken from path, then two levels up into Licenses; for example,
			// /opt/x/bin/pgd resolves to /opt/x/bin/../../Licenses/TrialFlag.txt.
			return System.IO.Path.Combine(new FileInfo(path).Directory.FullName, "../../Licenses", "TrialFlag.txt");
		}

		private static bool TryReadTrialFlag(string path)
		{
			if (System.IO.File.Exists(path))
			{
				return System.IO.File.ReadLines(path).FirstOrDefault()?.ToLower()?.Trim() == "true";
			}
			return false;
		}

		private static Type ParseType(string path)
		{
			string serviceFolder = System.IO.Path.GetFileName(path);
			// Swaps the last path segment for the config name; for example, /opt/svc/bin/pgd
			// becomes /opt/svc/bin/pgd.conf.
			var confPath = path.Replace(serviceFolder, PgdConfName);

			if (File.Exists(confPath))
			{
				// Lines are trimmed and lowercased, and only the first line starting with "trial"
				// is used.
				var str = System.IO.File.ReadAllLines(confPath).Select(x => x.Trim().ToLower()).FirstOrDefault(x => x.StartsWith("trial"));
				if (str != null)
				{
					var vals = str.Split(new[] { "=" }, StringSplitOptions.RemoveEmptyEntries);

					// For example, "trial = true" splits into "trial " and " true", and the
					// trimmed value gives Trial, while "trial=" yields one part and gives Pc; a
					// missing file or key also gives Pc.
					if (vals.Length == 2)
					{
						if (vals[1].Trim() == "true")
						{
							return Type.Trial;
						}
						else
						{
							return Type.Pc;
						}
					}
					else
					{
						return Type.Pc;
					}
				}
			}

			return Type.Pc;
		}

		private static bool IsWindows()
		{
			return Environment.OSVersion.Platform != PlatformID.MacOSX &&
				Environment.OSVersion.Platform != PlatformID.Unix;
		}

		public static bool NeedToUninstall()
		{
			if (NLicensingService.GetStatus() == NLicensingServiceStatus.NotInstalled)
			{
				return false;
			}

			// True when a service is registered but its binary file no longer exists.
			return !File.Exists(NLicensingService.GetBinPath());
		}

		public static ProtectionGovernor GetExisting()
		{
			if (NLicensingService.GetStatus() == NLicensingServiceStatus.NotInstalled)
			{
				return null;
			}

			if (File.Exists(NLicensingService.GetBinPath()))
			{
				return new ProtectionGovernor();
			}
			return null;
		}

		public static ProtectionGovernor Create(string path, ProtectionGovernorConfig configuration)
		{
			if (configuration == null)
			{
				string serviceFolder = System.IO.Path.GetFileName(path);
				var confPath = path.Replace(serviceFolder, PgdConfName);

				if (File.Exists(confPath))
				{
					configuration = ProtectionGovernorConfig.Parse(System.IO.File.ReadAllText(confPath));
				}
			}

			return new ProtectionGovernor(path, configuration);
		}

		public string WriteConfig()
		{
			var directory = System.IO.Path.GetDirectoryName(_path);
			string result = null;
			// GetDirectoryName gives null for a root path, in which case no config is written and
			// null is returned to Install.
			if (directory != null)
			{
				result = System.IO.Path.Combine(directory, PgdConfName);
				File.WriteAllText(result, Configuration.Save());
			}

			var trialSwitchFile = GetTrialSwitchFilePath(_path);

			// The flag file is only overwritten, never created, and holds "True" or "False" from
			// bool formatting.
			if (File.Exists(trialSwitchFile))
			{
				File.WriteAllText(trialSwitchFile, $"{_type == Type.Trial}");
			}
			
			return result;
		}

		public bool IsInstalled()
		{
			return NLicensingService.GetStatus() != NLicensingServiceStatus.NotInstalled;
		}

		public void Install()
		{
			// An installed service is left as it is, and its config is not rewritten here.
			if (IsInstalled() || IsNoPg())
			{
				return;
			}

			var confPath = WriteConfig();
			NLicensingService.Install(_path, confPath);
		}

		public void Start()
		{
			// The config is written even when the service is already installed or in NoPg mode, so
			// each Start refreshes pgd.conf.
			WriteConfig();
			Install();

			if (IsNoPg())
			{
				return;
			}
			NLicensingService.Start();
		}

		public void Stop()
		{
			if (!IsInstalled() || IsNoPg())
			{
				return;
			}
			NLicensingService.Stop();
			NLicensingServiceStatus status;
			// Blocks, polling every 500 ms with no timeout, until the status reads Stopped.
			do
			{
				Thread.Sleep(500);
				status = GetStatus();
			} while (status != NLicensingServiceStatus.Stopped);
		}

		public void Remove()
		{
			if (!IsInstalled())
			{
				return;
			}
			NLicensingService.Uninstall();
		}

		public NLicensingServiceStatus GetStatus()
		{
			if (!IsInstalled())
			{
				return NLicensingServiceStatus.NotInstalled;
			}

			return NLicensingService.GetStatus();
		}

		public string GetInfo()
		{
			if (!IsInstalled())
			{
				return string.Empty;
			}

			var result = new StringBuilder();
			var path = NLicensingService.GetBinPath();
			result.AppendFormat("Location: {0}{1}  Created: {2}{3}", path, Environment.NewLine, System.IO.File.GetLastWriteTime(path), Environment.NewLine);
			var fvi = FileVersionInfo.GetVersionInfo(path);
			result.AppendFormat("  Company: {0}{1}  Version: {2}{3}  Description: {4}{5}  Copyright: {6}{7}  Service status: {8}{9}{9}",
				fvi.CompanyName ?? "Not Available", Environment.NewLine,
				fvi.FileVersion != null ? fvi.FileVersion.Replace(',', '.') : "Not Available", Environment.NewLine,
				fvi.FileDescription ?? "Not Available", Environment.NewLine,
				fvi.LegalCopyright ?? "Not Available", Environment.NewLine,
				GetStatus(), Environment.NewLine);

			// When the conf path is empty or missing, the heading has no content, and read errors
			// are appended instead of thrown.
			result.AppendFormat("Configuration file (pgd.conf): ");
			try
			{
				var confPath = NLicensingService.GetConfPath();
				if (!string.IsNullOrEmpty(confPath) && System.IO.File.Exists(confPath))
				{
					result.AppendLine(System.IO.File.ReadAllText(confPath));
				}
			}
			catch (Exception ex)
			{
				result.AppendFormat("Error occurred while querying information! Reason: {0}{1}", ex.Message, Environment.NewLine);
			}
			return result.ToString();
		}

		public bool IsNoPg()
		{
			// NoPg mode counts only when the type is not Trial or nothing is installed, so an
			// installed trial service can still be stopped.
			return Configuration.LicensingMode.Value == ProtectionGovernorConfig.Mode.NoPg &&
			       (LicensingType != ProtectionGovernor.Type.Trial || GetStatus() == NLicensingServiceStatus.NotInstalled);
		}
	}
}
