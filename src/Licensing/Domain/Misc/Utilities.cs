using System;
using System.IO;
using System.Windows.Forms;

namespace Neurotec.Licensing.Domain.Misc
{
	public static class Utilities
	{
		#region Message boxes

		/// <summary>
		/// Shows the message and writes the exception to the log.
		/// </summary>
		public static void ShowError(string message, Exception ex)
		{
			WriteToLog(ex.ToString());
			ShowError(message, new object[0]);
		}

		public static void ShowError(string format, params object[] args)
		{
			MessageBox.Show(Format(format, args), GetCurrentApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		public static void ShowInformation(string format, params object[] args)
		{
			MessageBox.Show(Format(format, args), GetCurrentApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// True when the user answers Yes.
		/// </summary>
		public static bool ShowQuestion(string message)
		{
			return MessageBox.Show(message, GetCurrentApplicationName(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
		}

		#endregion

		#region Log

		/// <summary>
		/// Appends a time-stamped line to the log file beside the program, e.g. "ActivationWizard.log".
		/// </summary>
		public static void WriteToLog(string format, params object[] args)
		{
			var path = Path.Combine(GetCurrentApplicationLocation(), GetCurrentApplicationName() + ".log");
			File.AppendAllText(path, string.Format("{0:u} {1}{2}", DateTime.Now, Format(format, args), Environment.NewLine));
		}

		// A text without arguments is taken as it is, so braces in exception messages do no harm.
		private static string Format(string format, object[] args)
		{
			return args == null || args.Length == 0 ? format : string.Format(format, args);
		}

		#endregion

		#region Application location

		/// <summary>
		/// The folder of the program, ending with a directory separator.
		/// </summary>
		public static string GetCurrentApplicationLocation()
		{
			return Path.GetDirectoryName(GetCurrentApplicationFilePath()) + Path.DirectorySeparatorChar;
		}

		public static string GetCurrentApplicationFilePath()
		{
			return typeof(Utilities).Assembly.Location;
		}

		/// <summary>
		/// The program's file name without its extension.
		/// </summary>
		public static string GetCurrentApplicationName()
		{
			return Path.GetFileNameWithoutExtension(GetCurrentApplicationFilePath());
		}

		/// <summary>
		/// Every file under the path, subfolders included, whose name starts with the prefix.
		/// </summary>
		public static string[] GetAllFileNames(string path, string prefix)
		{
			return Directory.GetFiles(path, prefix + "*", SearchOption.AllDirectories);
		}

		#endregion
	}
}
