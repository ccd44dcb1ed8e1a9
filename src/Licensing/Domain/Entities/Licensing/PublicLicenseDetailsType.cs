/*
 * Data-contract enum with explicit values from Unknown (0) to InternetLicense (5). Plain values,
 * not flags, so exactly one applies.
 */
using System.Runtime.Serialization;

namespace Neurotec.Licensing.Domain.Entities.Licensing
{
	[DataContract(Namespace = NamespaceConsts.DataEntities)]
	public enum PublicLicenseDetailsType
	{
		[EnumMember]
		Unknown = 0,

		[EnumMember]
		SerialNumber = 1,

		[EnumMember]
		HardwareId = 2,

		[EnumMember]
		License = 3,

		[EnumMember]
		CompanyFileLicense = 4,

		[EnumMember]
		InternetLicense = 5,
	}
}
