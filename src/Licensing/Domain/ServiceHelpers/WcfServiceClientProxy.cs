/*
 * A ClientBase<T> whose default constructor takes its endpoint configuration name from the
 * contract interface name; ServiceChannel exposes the underlying channel.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Neurotec.Licensing.Domain.ServiceHelpers
{
	public class WcfServiceClientProxy<T> : ClientBase<T> where T : class
	{
		public static readonly string DefaultEndpointConfigurationName;

		static WcfServiceClientProxy()
		{
            Type t = typeof(T);
            // A leading 'I' is dropped, so ILicensingPublicService maps to the configuration name
            // "LicensingPublicService".
            DefaultEndpointConfigurationName = t.Name[0] == 'I' ? t.Name.Substring(1) : t.Name;
		}

		public WcfServiceClientProxy()
			: base(DefaultEndpointConfigurationName)
		{
		}

		public WcfServiceClientProxy(Binding binding, EndpointAddress endpointName)
			: base(binding, endpointName)
		{
		}

		public T ServiceChannel
		{
			get { return Channel; }
		}
	}
}
