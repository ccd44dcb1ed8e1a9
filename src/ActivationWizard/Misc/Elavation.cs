/*
 * Decides on Windows whether the wizard needs administrator rights, and relaunches it elevated. On
 * other platforms each check returns a fixed answer: write access and admin are true, while
 * needing elevation and relaunching are false. CheckNeedsElavation first tests write access to
 * pg.exe in the application folder through CheckWriteAccess. If that passes, it asks
 * ProtectionGovernor for an existing instance.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using Neurotec;
using Neurotec.ActivationWizard.Misc;
using Neurotec.Licensing.Domain.Misc;
using Neurotec.Licensing.Domain.Service;

namespace Neurotec.ActivationWizard.Misc
{
	static class Elavation
	{
		public static bool CheckWriteAccess(string fileName)
		{
			if (!Platform.IsWindows)
			{
				return true;
			}
			// A read-only attribute means no write access, whatever the access rules say.
			if ((File.GetAttributes(fileName) & FileAttributes.ReadOnly) != 0)
			{
				return false;
			}

			AuthorizationRuleCollection collection = File.GetAccessControl(fileName).GetAccessRules(true, true, typeof(SecurityIdentifier));
			IdentityReferenceCollection groups = WindowsIdentity.GetCurrent().Groups;
			var sidCurrentUser = WindowsIdentity.GetCurrent().User.Value;

			// A matching Deny rule for WriteData wins over any Allow rule, so it is checked first.
			// A rule matches when its SID is the current user or one of the user's groups.
			if (collection.OfType<FileSystemAccessRule>().Any(r => (groups.Contains(r.IdentityReference) || r.IdentityReference.Value == sidCurrentUser) && (r.AccessControlType == AccessControlType.Deny && (r.FileSystemRights & FileSystemRights.WriteData) == FileSystemRights.WriteData)))
			{
				return false;
			}

			// Without a matching Allow rule for WriteData the result is false, even when no rule
			// denies it.
			return collection.OfType<FileSystemAccessRule>().Any(r => (groups.Contains(r.IdentityReference) || r.IdentityReference.Value == sidCurrentUser) && (r.AccessControlType == AccessControlType.Allow && (r.FileSystemRights & FileSystemRights.WriteData) == FileSystemRights.WriteData));
		}

		public static bool CheckNeedsElavation()
		{
			if (!Platform.IsWindows)
			{
				return false;
			}
			if (!CheckWriteAccess(Utilities.GetCurrentApplicationLocation() + "pg.exe"))
			{
				return true;
			}
			var pg = ProtectionGovernor.GetExisting();
			// With write access, elevation is still needed when an existing instance is found and
			// its IsNoPg returns false. If no instance is found, no elevation is needed.
			return pg != null && !pg.IsNoPg();
		}

		public static bool IsAdmin()
		{
			if (!Platform.IsWindows)
			{
				return true;
			}
			AppDomain.CurrentDomain.SetPrincipalPolicy(PrincipalPolicy.WindowsPrincipal);
			WindowsPrincipal principal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
			string name = principal.Identity.Name;
			return principal.IsInRole(WindowsBuiltInRole.Administrator);
		}

		public static bool RunAsAdmin(string arguments = null)
		{
			if (!Platform.IsWindows)
			{
				return false;
			}
			try
			{
				ProcessStartInfo startInfo = new ProcessStartInfo(Utilities.GetCurrentApplicationFilePath());
				startInfo.Arguments = arguments;
				// The runas verb asks the shell for elevation. If the user declines or the start
				// fails, Process.Start throws Win32Exception, which is logged and reported as
				// false.
				startInfo.Verb = "runas";
				Process.Start(startInfo);
				return true;
			}
			catch (System.ComponentModel.Win32Exception e)
			{
				Utilities.WriteToLog(e.ToString());
				return false;
			}
		}
	}
}
