// Stand-in for the licensing SDK's licence calls. Ids come from the id_gen tool at the path given
// (stubs/native/id_gen.c); the licence server is not there, so online calls are always refused.
namespace Neurotec.Licensing
{
	using System;
	using System.Diagnostics;

	public static class NLicense
	{
		#region Fields

		private const string ServerRefused = "The licence server refused the request: online {0} is not available, the licence server cannot be reached.";

		#endregion

		#region Public methods

		/// <summary>
		/// Computes the hardware id of a serial number on this computer.
		/// </summary>
		public static string GenerateId(string idGenPath, string serialNumber)
		{
			return RunIdGen(idGenPath, "hwid", serialNumber);
		}

		/// <summary>
		/// Computes the id that deactivates a licence on this computer.
		/// </summary>
		public static string GenerateDeactivationIdForLicense(string idGenPath, string license)
		{
			return RunIdGen(idGenPath, "deactivation", license);
		}

		public static string ActivateOnline(string hardwareId)
		{
			throw new ApplicationException(string.Format(ServerRefused, "activation"));
		}

		public static void DeactivateOnlineWithId(string license, string deactivationId)
		{
			throw new ApplicationException(string.Format(ServerRefused, "deactivation"));
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Runs "id_gen mode" with input on its standard input and returns the id it prints.
		/// </summary>
		private static string RunIdGen(string idGenPath, string mode, string input)
		{
			var startInfo = new ProcessStartInfo(idGenPath, mode)
			{
				UseShellExecute = false,
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
				RedirectStandardError = true
			};
			using (Process process = Process.Start(startInfo))
			{
				process.StandardInput.Write(input);
				process.StandardInput.Close();
				string output = process.StandardOutput.ReadToEnd();
				string error = process.StandardError.ReadToEnd();
				process.WaitForExit();
				if (process.ExitCode != 0)
				{
					throw new ApplicationException(string.Format("id_gen failed (exit code {0}): {1}", process.ExitCode, error.Trim()));
				}
				return output.Trim();
			}
		}

		#endregion
	}
}
