using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace Neurotec.Licensing.Domain.Misc
{
	public static class SingleInstance
	{
		[DllImport("user32.dll")]
		private static extern bool SetForegroundWindow(IntPtr hWnd);

		/// <summary>
		/// Another running instance of this program, or null. Under Mono other programs are named
		/// after the runtime, so there every process is checked for this program's file.
		/// </summary>
		public static Process PriorProcess()
		{
			var current = Process.GetCurrentProcess();
			var candidates = Platform.IsWindows ? Process.GetProcessesByName(current.ProcessName) : Process.GetProcesses();
			return candidates.FirstOrDefault(x => x.Id != current.Id && IsThisProgram(x));
		}

		/// <summary>
		/// Brings the main window of the process to the front (Windows only).
		/// </summary>
		public static void SetFocus(Process process)
		{
			if (Platform.IsWindows)
			{
				SetForegroundWindow(process.MainWindowHandle);
			}
		}

		private static bool IsThisProgram(Process process)
		{
			if (Platform.IsWindows)
			{
				return string.Equals(process.MainModule.FileName, Utilities.GetCurrentApplicationFilePath(), StringComparison.OrdinalIgnoreCase);
			}
			// The runtime maps the program's file into the process that runs it; a command line that
			// only names the file (xvfb-run, an editor) does not count.
			try
			{
				var path = Utilities.GetCurrentApplicationFilePath();
				return File.ReadLines(string.Format("/proc/{0}/maps", process.Id)).Any(x => x.EndsWith(" " + path));
			}
			catch (Exception)
			{
				// The process has ended or its map cannot be read.
				return false;
			}
		}
	}
}
