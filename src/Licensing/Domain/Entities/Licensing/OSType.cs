/*
 * Bit-flag platforms for WCF data contracts. NotSpecified holds bit 0 and each platform a higher
 * bit, so values combine: Windows | Linux is 6.
 */
using System;
using System.Runtime.Serialization;

namespace Neurotec.Licensing.Domain.Entities.Licensing
{
	[DataContract(Namespace = NamespaceConsts.DataEntities)]
	[Flags]
	public enum OSType
	{
		[EnumMember]
		None = 0,

		[EnumMember]
		NotSpecified = 1,

		[EnumMember]
		Windows = 1 << 1,

		[EnumMember]
		Linux = 1 << 2,

		[EnumMember]
		MacOS_PPC = 1 << 3,

		[EnumMember]
		MacOS_Intel = 1 << 4,

		[EnumMember]
		ARCA = 1 << 5,

		[EnumMember]
		AIX = 1 << 6,

		[EnumMember]
		Android = 1 << 7,

		[EnumMember]
		Linux_ARM = 1 << 8,

		[EnumMember]
		iOS = 1 << 9,
	}
}
