/*
 * Holds a ticket's number, issue time, status, licensed product quantities and optional dongle as
 * a data-contract entity; the values are set only through its constructors.
 */
using System;
using System.Runtime.Serialization;
using Neurotec.Licensing.Domain.Entities.Licensing;

namespace Neurotec.Licensing.Domain.Entities
{
	[DataContract(Namespace = "http://www.licensing-vendor.example/Licensing/DataEntities/v1")]
	public class TicketInformation
	{
		[DataMember]
		public string Number { get; private set; }

		[DataMember]
		public DateTime Issued { get; private set; }

		[DataMember]
		public TicketStatus Status { get; private set; }

		[DataMember]
		public ProductQuantity[] Licenses { get; private set; }

		[DataMember]
		public DongleInformation Dongle { get; private set; }

		/// <summary>
		/// The shorter constructors chain down to the full one, passing null for licenses and then
		/// for dongle.
		/// </summary>
		public TicketInformation(string number, DateTime issued, TicketStatus status)
			: this(number, issued, status, null)
		{ }

		public TicketInformation(string number, DateTime issued, TicketStatus status, ProductQuantity[] licenses)
			: this(number, issued, status, licenses, null)
		{ }

		/// <summary>
		/// Arrays and the dongle are kept by reference, not copied.
		/// </summary>
		public TicketInformation(string number, DateTime issued, TicketStatus status, ProductQuantity[] licenses,
			DongleInformation dongle)
		{
			Number = number;
			Issued = issued;
			Status = status;
			Licenses = licenses;
			Dongle = dongle;
		}
	}
}
