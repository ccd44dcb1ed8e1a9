// Stand-in for the licensing SDK's installer of the licensing service (pg). No service is run:
// Install, Start, Stop and Uninstall are recorded in a small state file beside this assembly, or
// in the file the NLICENSING_SERVICE_STATE environment variable names.
namespace Neurotec.Licensing
{
	using System;
	using System.IO;
	using System.Linq;

	public static class NLicensingService
	{
		#region Fields

		private const string StateVariable = "NLICENSING_SERVICE_STATE";
		private const string StateFileName = "NLicensingService.state";
		private const string BinKey = "Bin";
		private const string ConfKey = "Conf";
		private const string StatusKey = "Status";

		#endregion

		#region Public methods

		public static string GetBinPath()
		{
			return ReadState(BinKey);
		}

		public static string GetConfPath()
		{
			return ReadState(ConfKey);
		}

		/// <summary>
		/// Reads the Trial line of the installed configuration ("Trial = true").
		/// </summary>
		public static bool IsTrial()
		{
			string confPath = GetConfPath();
			if (string.IsNullOrEmpty(confPath) || !File.Exists(confPath))
			{
				return false;
			}
			return File.ReadAllLines(confPath)
				.Select(line => line.Split(new[] { '=' }, 2))
				.Any(pair => pair.Length == 2
					&& pair[0].Trim().Equals("Trial", StringComparison.OrdinalIgnoreCase)
					&& pair[1].Trim().Equals("true", StringComparison.OrdinalIgnoreCase));
		}

		public static NLicensingServiceStatus GetStatus()
		{
			string status = ReadState(StatusKey);
			return status == null
				? NLicensingServiceStatus.NotInstalled
				: (NLicensingServiceStatus)Enum.Parse(typeof(NLicensingServiceStatus), status);
		}

		public static void Install(string binPath, string confPath)
		{
			WriteState(binPath, confPath, NLicensingServiceStatus.Stopped);
		}

		public static void Start()
		{
			SetStatus(NLicensingServiceStatus.Running);
		}

		public static void Stop()
		{
			SetStatus(NLicensingServiceStatus.Stopped);
		}

		public static void Uninstall()
		{
			File.Delete(GetStatePath());
		}

		#endregion

		#region Private methods

		private static string GetStatePath()
		{
			return Environment.GetEnvironmentVariable(StateVariable)
				?? Path.Combine(Path.GetDirectoryName(typeof(NLicensingService).Assembly.Location), StateFileName);
		}

		/// <summary>
		/// The state file holds one "Key=Value" a line; null when it or the key is missing.
		/// </summary>
		private static string ReadState(string key)
		{
			string path = GetStatePath();
			if (!File.Exists(path))
			{
				return null;
			}
			return File.ReadAllLines(path)
				.Where(line => line.StartsWith(key + "="))
				.Select(line => line.Substring(key.Length + 1))
				.FirstOrDefault();
		}

		private static void WriteState(string binPath, string confPath, NLicensingServiceStatus status)
		{
			File.WriteAllLines(GetStatePath(), new[]
			{
				BinKey + "=" + binPath,
				ConfKey + "=" + confPath,
				StatusKey + "=" + status
			});
		}

		/// <summary>
		/// A service that is not installed cannot be started or stopped.
		/// </summary>
		private static void SetStatus(NLicensingServiceStatus status)
		{
			if (GetStatus() == NLicensingServiceStatus.NotInstalled)
			{
				throw new InvalidOperationException("The licensing service is not installed.");
			}
			WriteState(GetBinPath(), GetConfPath(), status);
		}

		#endregion
	}
}
