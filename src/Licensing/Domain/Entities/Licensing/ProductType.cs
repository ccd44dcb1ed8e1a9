/*
 * Data-contract enum of product kinds with the fixed values 0 to 2. Not bit flags.
 */
using System.Runtime.Serialization;

namespace Neurotec.Licensing.Domain.Entities.Licensing
{
	[DataContract(Namespace = NamespaceConsts.DataEntities)]
	public enum ProductType
	{
		[EnumMember]
		SingleComputerLicense = 0,

		[EnumMember]
		Concurrent = 1,

		[EnumMember]
		Signed = 2
	}
}
