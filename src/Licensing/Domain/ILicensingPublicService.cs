/*
 * WCF contract for the public licensing service, reachable as SOAP operations and, through
 * WebInvoke, as JSON POST endpoints. It covers license deactivation and parsing, dongle updates by
 * ticket, and a three-call dongle license transfer. For a transfer, Start takes both dongle dumps
 * and the transfer list, and Next and End then take the transferId with fresh dumps.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using Neurotec.Licensing.Domain.Entities;
using Neurotec.Licensing.Domain.Entities.Licensing;

namespace Neurotec.Licensing.Domain
{
	/// <summary>
	/// These known types let results declared as PublicLicenseDetails and similar types carry the
	/// listed derived classes. A derived type that is not listed here cannot be serialized.
	/// </summary>
	[ServiceContract(Namespace = NamespaceConsts.PublicService )]
	[ServiceKnownType(typeof(PublicLicenseDetails))]
	[ServiceKnownType(typeof(DeactivationDetails))]
	[ServiceKnownType(typeof(SingleComputerPublicLicenseDetails))]
	[ServiceKnownType(typeof(CompanyFileLicense))]
	[ServiceKnownType(typeof(InternetBasedLicense))]
	[ServiceKnownType(typeof(License))]
	[ServiceKnownType(typeof(HardwareId))]
	[ServiceKnownType(typeof(SerialNumber))]
	public interface ILicensingPublicService : ILicensingBaseService
	{
		/// <summary>
		/// A wrapped body is needed because two parameters are posted, and each one is named inside
		/// the JSON object.
		/// </summary>
		[OperationContract]
		[WebInvoke(Method="POST", BodyStyle = WebMessageBodyStyle.Wrapped, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
		DeactivationDetails DeactivateLicense(String license, String deactivationId);

		/// <summary>
		/// With the default bare body style, the single string is the whole JSON request body.
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
		PublicLicenseDetails ParseLicense(String data);

		#region Dongle update

		/// <summary>
		/// Returns the TicketInformation that ApplyDongleUpdateTicket then takes together with the
		/// dongle dump.
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
		TicketInformation GetDongleUpdateTicket(String ticketNumber);

		/// <summary>
		/// The wrapped body carries both the ticket and the dump. The reply is returned as raw
		/// bytes.
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
		byte[] ApplyDongleUpdateTicket(TicketInformation ticket, byte[] dongleDump);
		#endregion Dongle update

		#region Dongle license transfer

		[OperationContract]
		[WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
		DongleLicenseTransfer DongleLicenseTransferStart(byte[] sourceDongleDump, byte[] destinationDongleDump, LicenseTransferList licenseTransferList);

		[OperationContract]
		[WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
		DongleLicenseTransfer DongleLicenseTransferNext(String transferId, byte[] sourceDongleDump, byte[] destinationDongleDump);

		[OperationContract]
		[WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
		DongleLicenseTransfer DongleLicenseTransferEnd(string transferId, byte[] sourceDongleDump, byte[] destinationDongleDump);
		#endregion Dongle license transfer
	}
}
