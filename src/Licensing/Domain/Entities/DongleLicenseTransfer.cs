/*
 * Serializable record of a dongle transfer: an id, a status stored as text, and two byte arrays of
 * update data. The constructor sets all four values, and the private setters leave only the
 * constructor and the data-contract serializer able to fill them. GetStatus turns the stored text
 * into the nested enum.
 */
namespace Neurotec.Licensing.Domain.Entities;

[global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.briradex.com/Licensing/DataEntities/v1")]
public partial class DongleLicenseTransfer
{
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public string TransferId
    {
        get;
        private set;
    }

    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public string Status
    {
        get;
        private set;
    }

    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public byte[] SourceDongleUpdate
    {
        get;
        private set;
    }

    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public byte[] DestinationDongleUpdate
    {
        get;
        private set;
    }
}

public partial class DongleLicenseTransfer
{
    public DongleLicenseTransfer(string transferId, string status, byte[] sourceDongleUpdate, byte[] destinationDongleUpdate)
    {
        TransferId = transferId;
        Status = status;
        // The arrays are stored by reference as given, so later changes to the caller's arrays
        // show through these properties.
        SourceDongleUpdate = sourceDongleUpdate;
        DestinationDongleUpdate = destinationDongleUpdate;
    }

    public DongleLicenseTransferStatus GetStatus()
    {
        // Enum.Parse is case-sensitive. It throws ArgumentException unless Status is exactly
        // Transferring or Finished, and ArgumentNullException when Status is null.
        return (DongleLicenseTransferStatus)global::System.Enum.Parse(typeof(DongleLicenseTransferStatus), Status);
    }

    public enum DongleLicenseTransferStatus { Transferring, Finished }
}
