using Neurotec.Licensing.Domain.Entities;
using Neurotec.Licensing.Domain.Entities.Licensing;
using Neurotec.Licensing.Domain.ServiceHelpers;

namespace Neurotec.Licensing.Domain.Services
{
    /// <summary>
    /// Every method gets a fresh channel, and ServiceExecutor closes it after the call, so no
    /// channel is shared between calls.
    /// </summary>
    public class PublicService : WcfServices<ILicensingPublicService>
    {
        static PublicService()
        {
            // Created once when the type is first used; a derived type can replace it through the
            // protected setter.
            Instance = new PublicService();
        }

        public static PublicService Instance { get; protected set; }

        /// <summary>
        /// Pings licensing server
        /// </summary>
        public PingResult Ping()
        {
            // Useful for checking reachability; faults come back as ApplicationException.
            var service = GetProxy();
            return ServiceExecutor.Execute<ILicensingPublicService, PingResult>(service, () => service.Ping());
        }

        /// <summary>
        /// Parses license and returns its details.
        /// </summary>
        /// <param name="data">The license, exactly as specified in license file</param>
        public PublicLicenseDetails ParseLicense(string data)
        {
            // Pass the text exactly as read from the license file; the result's concrete type
            // decides which entity it is.
            var service = GetProxy();
            return ServiceExecutor.Execute<ILicensingPublicService, PublicLicenseDetails>(service, () => service.ParseLicense(data));
        }

        /// <summary>
        /// Deactivates license
        /// </summary>
        /// <param name="license">License</param>
        /// <param name="deactivationId">The deactivation id</param>
        public DeactivationDetails DeactivateLicense(string license, string deactivationId)
        {
            // The deactivation id comes from License.GenerateDeactivationId for the same license
            // text.
            var service = GetProxy();
            return ServiceExecutor.Execute<ILicensingPublicService, DeactivationDetails>(service, () => service.DeactivateLicense(license, deactivationId));
        }

        // dongle services
        /// <summary>
        /// Gets the dongle update ticket.
        /// </summary>
        /// <param name="ticketNumber">The ticket number.</param>
        public TicketInformation GetDongleUpdateTicket(string ticketNumber)
        {
            // Looks up a ticket by number; service faults surface as ApplicationException.
            var dongleService = GetProxy();
            return ServiceExecutor.Execute<ILicensingPublicService, TicketInformation>(dongleService,
                                                                                       () =>
                                                                                       dongleService.
                                                                                           GetDongleUpdateTicket(
                                                                                               ticketNumber));
        }

        /// <summary>
        /// Applies the dongle update ticket.
        /// </summary>
        /// <param name="ticket">The ticket.</param>
        /// <param name="dongleDump">The dongle dump.</param>
        public byte[] ApplyDongleUpdateTicket(TicketInformation ticket, byte[] dongleDump)
        {
            // The dump array is sent as is, and the service's byte array is the result.
            var dongleService = GetProxy();
            return ServiceExecutor.Execute(dongleService,
                                           () => dongleService.ApplyDongleUpdateTicket(ticket, dongleDump));
        }

        /// <summary>
        /// Downloads licenses from source dongle to destination dongle.
        /// </summary>
        /// <param name="sourceDongleDump">Source dongle dump file</param>
        /// <param name="destinationDongleDump">Destination dongle dump file</param>
        /// <param name="licenseTransferList">Specifies licenses which will be created</param>
        /// <returns>Result of transfer process</returns>
        public DongleLicenseTransfer DongleLicenseTransferStart(byte[] sourceDongleDump, byte[] destinationDongleDump, LicenseTransferList licenseTransferList)
        {
            // A transfer runs Start, then Next as needed, then End. Since every call uses a new
            // channel, both dumps and the transfer id are sent again each time.
            var dongleService = GetProxy();
            return ServiceExecutor.Execute(dongleService,
                                           () =>
                                           dongleService.DongleLicenseTransferStart(sourceDongleDump, destinationDongleDump, licenseTransferList));
        }

        /// <summary>
        /// Gets current state of updating dongle.
        /// </summary>
        /// <param name="transferId">Id of license transfer process</param>
        /// <param name="sourceDongleDump">Source dongle dump file</param>
        /// <param name="destinationDongleDump">Destination dongle dump file</param>
        /// <returns>Result of transfer process</returns>
        public DongleLicenseTransfer DongleLicenseTransferNext(string transferId, byte[] sourceDongleDump, byte[] destinationDongleDump)
        {
            // transferId identifies the process started by DongleLicenseTransferStart.
            var dongleService = GetProxy();
            return ServiceExecutor.Execute(dongleService,
                                           () =>
                                           dongleService.DongleLicenseTransferNext(transferId, sourceDongleDump, destinationDongleDump));
        }

        /// <summary>
        /// Ends dongle update and returns modified dongle dump dile.
        /// </summary>
        /// <param name="transferId">Id of license transfer process</param>
        /// <param name="sourceDongleDump">Source dongle dump file</param>
        /// <param name="destinationDongleDump">Destination dongle dump file</param>
        /// <returns>Result of transfer process</returns>
        public DongleLicenseTransfer DongleLicenseTransferEnd(string transferId, byte[] sourceDongleDump, byte[] destinationDongleDump)
        {
            // Last step of the transfer sequence, called after the Next steps.
            var dongleService = GetProxy();
            return ServiceExecutor.Execute(dongleService,
                                           () =>
                                           dongleService.DongleLicenseTransferEnd(transferId, sourceDongleDump, destinationDongleDump));
        }
    }
}
