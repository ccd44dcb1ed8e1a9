/*
 * Base for typed service wrappers: PrepareProxy builds a new proxy for every call, and subclasses
 * can override it to supply another binding or endpoint.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Neurotec.Licensing.Domain.ServiceHelpers
{
	/// <typeparam name="T">Interface</typeparam>
	[SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix")]
	public abstract class WcfServices<T> where T : class
	{
		public string EndpointAddress
		{
			get
			{
				// A proxy is built only to read its configured address.
				var proxy = PrepareProxy();
				return proxy.Endpoint.Address.Uri.ToString();
			} 
		}

		/// <summary>
		/// Preapairs the proxy.
		/// </summary>
		protected virtual WcfServiceClientProxy<T> PrepareProxy()
		{
			return new WcfServiceClientProxy<T>();
		}

		/// <summary>
		/// Gets the proxy.
		/// </summary>
		protected T GetProxy()
		{
			// Each call returns the channel of a fresh proxy; PublicService passes it to
			// ServiceExecutor, which opens, closes and disposes it.
			var proxy = PrepareProxy();
		    return proxy.ServiceChannel;
		}
	}
}
