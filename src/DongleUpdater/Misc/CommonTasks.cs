/*
 * Checks whether a dongle update may start. CheckCanUpdate passes only when no process named "pg"
 * is running and Dongle.GetSingle succeeds; otherwise it shows a message and returns false. Public
 * static fields hold shared update state (result text, file name, ticket) for other code to set
 * and read.
 */
using System;
using Neurotec.ActivationWizard.Misc;
using Neurotec.Licensing;
using System.Diagnostics;
using Neurotec.Licensing.Domain.Misc;

namespace Neurotec.DongleUpdater.Misc
{
   class CommonTasks
   {
      public static string ResultTitle;
      public static string ResultDescription;
      public static string FileName =  string.Empty;
      public static NLicManDongleUpdateTicketInfo Ticket = null;

      static bool SingleDongleReady()
      {
         // A true result from GetSingle counts as exactly one dongle present; the dongle is
         // disposed at once because only its presence matters.
         Dongle dongle;
         if (!Dongle.GetSingle(out dongle))
         {
            return false;
         }
         dongle.Dispose();
         return true;
      }

      static bool IsPgRunning()
      {
         return Process.GetProcessesByName("pg").Length != 0;
      }

      public static bool CheckCanUpdate()
      {
         try
         {
            // Each loop body returns on its first pass, so both loops act as single checks.
            while (IsPgRunning())
            {
               Utilities.ShowError("Licensing service (pg.exe) must not be running during the update process. Please terminate Licensing service process in Task Manager or stop Briradex service.");
               return false;
            }

            while (!SingleDongleReady())
            {
               Utilities.ShowError("Exactly one dongle must be used during update process. Make sure that the dongle is plugged-in correctly and not more than one dongle is currently plugged-in.");
               return false;
            }
         }
         catch (Exception ex)
         {
            // Unexpected failures show a generic message, and the full exception text goes only to
            // the log.
            Utilities.ShowError("An unexpected error has occurred.");
            Utilities.WriteToLog(ex.ToString());
            return false;
         }
         return true;
      }
   }
}
