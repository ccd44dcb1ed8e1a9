/*
 * WCF service contract holding only a Ping operation, which the public licensing contract
 * inherits.
 */
using System.ServiceModel;
using Neurotec.Licensing.Domain.Entities;

namespace Neurotec.Licensing.Domain
{
	[ServiceContract(Namespace = NamespaceConsts.MiscService)]
	public interface ILicensingBaseService
	{
		[OperationContract]
		PingResult Ping();
	}
}
