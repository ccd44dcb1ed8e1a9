/*
 * Bit-flag delivery kinds exchanged in WCF data contracts. Each kind has its own bit so kinds can
 * combine, and None is zero.
 */
using System;
using System.Runtime.Serialization;

namespace Neurotec.Licensing.Domain.Entities.Licensing
{
	[DataContract(Namespace = NamespaceConsts.DataEntities)]
	[Flags]
	public enum DeliveryType
	{
		[EnumMember]
		None = 0,

		[EnumMember]
		SingleComputerLicense = 1,

		[EnumMember]
		Dongle = 1 << 1,

		[EnumMember]
		CompanyFileLicense = 1 << 2,

		[EnumMember]
		InternetLicense = 1 << 3,
	}
}
