/*
 * Builds the WCF client proxy that the base public licensing service uses to reach its SOAP
 * endpoint, over plain HTTP with no transport security.
 */
using System;
using System.ServiceModel;
using Neurotec.Licensing.Domain;
using Neurotec.Licensing.Domain.Entities;
using Neurotec.Licensing.Domain.ServiceHelpers;
using Neurotec.Licensing.Domain.Entities.Licensing;

namespace Neurotec.ActivationWizard.Licensing.Services
{
	public class PublicService : Neurotec.Licensing.Domain.Services.PublicService
	{
		protected override WcfServiceClientProxy<ILicensingPublicService> PrepareProxy()
		{
			var basicHttpBinding = new BasicHttpBinding(BasicHttpSecurityMode.None);
			// Open, send and receive each get up to ten minutes.
			basicHttpBinding.OpenTimeout = basicHttpBinding.SendTimeout = basicHttpBinding.ReceiveTimeout = basicHttpBinding.SendTimeout = new TimeSpan(0, 10, 0);
			// Buffer and message size caps are raised to Int32.MaxValue so large SOAP replies are
			// not rejected by the default quotas.
			basicHttpBinding.MaxBufferPoolSize = basicHttpBinding.MaxReceivedMessageSize = basicHttpBinding.MaxBufferSize = Int32.MaxValue;
			// Nesting depth is capped at 200 elements.
			basicHttpBinding.ReaderQuotas.MaxDepth = 200;
			basicHttpBinding.ReaderQuotas.MaxStringContentLength = basicHttpBinding.ReaderQuotas.MaxArrayLength =
																   basicHttpBinding.ReaderQuotas.MaxBytesPerRead = basicHttpBinding.ReaderQuotas.MaxNameTableCharCount = Int32.MaxValue;
			var endPoint = new EndpointAddress("http://ls2.licensing.example:3003/PublicService/soap");
			return new WcfServiceClientProxy<ILicensingPublicService>(basicHttpBinding, endPoint);
		}
	}
}
