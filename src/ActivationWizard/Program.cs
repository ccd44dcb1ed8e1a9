/*
 * Starts the activation wizard after a series of gates. Off Windows it requires running as root.
 * It parses one command-line flag and keeps to a single instance. It may uninstall the licensing
 * service or start the protection governor, and on Windows it relaunches elevated when needed. It
 * then runs the main form, and most failing steps show an error and end the process.
 */
using System;
using System.Windows.Forms;
using Neurotec.ActivationWizard.Misc;
using Neurotec.Licensing;
using Neurotec.Licensing.Domain.Misc;
using System.Diagnostics;
using Neurotec.Licensing.Domain.Service;
using System.IO;
using Neurotec.ActivationWizard.Properties;

namespace Neurotec.ActivationWizard
{
	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			if (!Platform.IsWindows && Environment.UserName != "root")
			{
				Utilities.ShowError(Resources.Program_UnixRunAsSuperuserMsg);
				return;
			}

			// The flags are exclusive and checked in priority order: "-c" needs a second argument
			// holding the governor config, "-d" allows extra arguments, and "-u" must be the only
			// argument; off Windows all stay false.
			bool runUpdaterProcess = Platform.IsWindows && args != null && args.Length > 1 && string.Equals(args[0], "-c");
			bool runDeactivate = !runUpdaterProcess && Platform.IsWindows && args != null && args.Length >= 1 && string.Equals(args[0], "-d");
			bool runUninstall = !runUpdaterProcess && !runDeactivate && Platform.IsWindows && args != null && args.Length == 1 && string.Equals(args[0], "-u");

			try
			{
				// If another instance exists, a "-c" or "-d" launch waits up to 4000 ms for it to
				// exit, kills it otherwise and carries on; any other launch only focuses it and
				// exits.
				Process priorProcess = SingleInstance.PriorProcess();
				if (priorProcess != null)
				{
					SingleInstance.SetFocus(priorProcess);
					if (runUpdaterProcess || runDeactivate)
					{
						if (!priorProcess.WaitForExit(4000))
						{
							priorProcess.Kill();
						}
					}
					else
					{
						return;
					}
				}
			}
			catch (Exception ex)
			{
				Utilities.ShowError(ex.Message, ex);
				return;
			}

			// An uninstall failure here is reported but does not end startup, unlike the other
			// steps.
			if (runUninstall)
			{
				try 
				{
					NLicensingService.Uninstall();
				}
				catch (Exception ex)
				{
					Utilities.ShowError(ex.Message, ex);
				}
			}

			if (runUpdaterProcess)
			{
				try
				{
					ProtectionGovernorConfig config = ProtectionGovernorConfig.Parse(args[1]);
					// pg.exe is expected in the running application's own folder.
					ProtectionGovernor governor = ProtectionGovernor.Create(Path.Combine(Utilities.GetCurrentApplicationLocation(), "pg.exe"), config);
					governor.Start();
				}
				catch (Exception ex)
				{
					Utilities.ShowError(ex.Message, ex);
					return;
				}
			}

			try
			{
				if (Platform.IsWindows)
				{
					if (ProtectionGovernor.NeedToUninstall())
					{
						if (Elavation.IsAdmin())
						{
							NLicensingService.Uninstall();
						}
						else
						{
							// Relaunches with "-u" so the elevated copy takes the runUninstall
							// path; this copy ends.
							Elavation.RunAsAdmin("-u");
							return;
						}
					}
					if (Elavation.CheckNeedsElavation() && !Elavation.IsAdmin())
					{
						Elavation.RunAsAdmin(null);
						return;
					}
				}
			}

			catch (Exception ex)
			{
				Utilities.ShowError(ex.Message, ex);
				return;
			}

			try
			{
				Application.EnableVisualStyles();
				Application.SetCompatibleTextRenderingDefault(false);
				// Deactivation mode is passed to the form instead of being carried out here.
				Application.Run(new Forms.MainForm { StartDeactivation = runDeactivate });
			}
			catch (Exception ex)
			{
				Utilities.ShowError(ex.ToString());
			}
		}
	}
}
