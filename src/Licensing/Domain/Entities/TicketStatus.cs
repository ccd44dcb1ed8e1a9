/*
 * Data-contract enum of ticket states. Values are implicit: Enabled 0, Disabled 1, Used 2.
 */
using System.Runtime.Serialization;

namespace Neurotec.Licensing.Domain.Entities
{
	[DataContract(Namespace = NamespaceConsts.DataEntities)]
	public enum TicketStatus
	{
		[EnumMember]
		Enabled,
		
		[EnumMember]
		Disabled,

		[EnumMember]
		Used,
	}
}
