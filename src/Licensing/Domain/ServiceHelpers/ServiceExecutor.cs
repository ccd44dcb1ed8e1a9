using System;
using System.ServiceModel;

namespace Neurotec.Licensing.Domain.ServiceHelpers
{
    /// <summary>
    /// Opens the channel, runs the call, turns service faults into ApplicationException, and always
    /// closes and disposes the service afterwards.
    /// </summary>
    public static class ServiceExecutor
	{
		public static void Execute<TService>(TService service, Action action)
		{
			// The typed fault catch must stay ahead of the plain FaultException catch because it
			// derives from it.
			try
			{
				var channel = service as ICommunicationObject;
				if (channel != null)
				{
					channel.Open();
				}
				action();
			}
			catch (FaultException<ServiceException> fe)
			{
				Misc.Utilities.WriteToLog(fe.ToString());
				if (fe.InnerException != null)
				{
					Misc.Utilities.WriteToLog(fe.InnerException.ToString());
				}
			    // The fault message becomes the ApplicationException message, and the fault is
			    // kept as the inner exception.
			    throw new ApplicationException(fe.Message, fe);
			}
			catch (FaultException fe)
			{
				Misc.Utilities.WriteToLog(fe.ToString());
				if (fe.InnerException != null)
				{
					Misc.Utilities.WriteToLog(fe.InnerException.ToString());
				}
                throw new ApplicationException(fe.Message, fe);
			}
			catch (Exception ex)
			{
				Misc.Utilities.WriteToLog(ex.ToString());
				if (ex.InnerException != null)
				{
					Misc.Utilities.WriteToLog(ex.InnerException.ToString());
				}
				// Non-fault errors such as timeouts or communication failures propagate unchanged
				// after logging.
				throw;
			}
		    finally
            {
			    // Runs on success and failure alike; Close errors are swallowed so they never
			    // replace the original exception.
			    CloseConnectionToService(service as ICommunicationObject);
                Misc.Disposer.TryDispose(service as IDisposable);
            }
		}

		/// <summary>
		/// Executes the specified function and returns the results.
		/// </summary>
		/// <typeparam name="TService">The type of the service.</typeparam>
		/// <typeparam name="TResult">The type of the result.</typeparam>
		/// <param name="service">The serivce.</param>
		/// <param name="func">The function.</param>
		/// <returns>
		/// Result of executed function
		/// </returns>
		public static TResult Execute<TService, TResult>(TService service, Func<TResult> func)
		{
			try
			{
				var channel = service as ICommunicationObject;
				// Only opens the channel when it is not already opened.
				if (channel != null && channel.State != CommunicationState.Opened)
				{
					channel.Open();
				}
				return func();
			}
			catch (FaultException<ServiceException> fe)
			{
				Misc.Utilities.WriteToLog(fe.ToString());
				if (fe.InnerException != null)
				{
					Misc.Utilities.WriteToLog(fe.InnerException.ToString());
				}
				throw new ApplicationException(fe.Message, fe);
			}
			catch (FaultException fe)
			{
				Misc.Utilities.WriteToLog(fe.ToString());
				if (fe.InnerException != null)
				{
					Misc.Utilities.WriteToLog(fe.InnerException.ToString());
				}
				throw new ApplicationException(fe.Message, fe);
			}
			catch (Exception ex)
			{
				Misc.Utilities.WriteToLog(ex.ToString());
				if (ex.InnerException != null)
				{
					Misc.Utilities.WriteToLog(ex.InnerException.ToString());
				}
				throw;
			}
			finally 
            {
                CloseConnectionToService(service as ICommunicationObject);
                Misc.Disposer.TryDispose(service as IDisposable);
            }
		}

		/// <summary>
		/// Closes the communication with service.
		/// </summary>
		/// <param name="serviceChannel">The service channel.</param>
		/// <returns>Returns if communication object was closed without exceptions</returns>
		private static bool CloseConnectionToService(ICommunicationObject serviceChannel)
		{
		    // Nothing to close counts as success.
		    if (serviceChannel == null)
		    {
		        return true;
		    }
			try
			{
                serviceChannel.Close();
                return true;
			}
			catch
			{
				// A failed Close leaves the channel faulted, so it is aborted to release it; the
				// failure is reported only through the return value.
				serviceChannel.Abort();
				return false;
			}
		}
	}
}
