using System;
using System.Runtime.Serialization;

namespace Neurotec.Licensing.Domain.Entities.Licensing
{
	/// <summary>
	/// KnownType lets the serializer accept these derived types wherever a ProductId is declared.
	/// </summary>
	[KnownType(typeof(ProductQuantity))]
	[KnownType(typeof(ProductInfo))]
	[KnownType(typeof(ProductQuantityChange))]
	[DataContract(Namespace = "http://www.vendor.example/Licensing/DataEntities/v1")]
	public class ProductId : IComparable
	{
		#region Public properties

		[DataMember(Order = 0)]
		public uint Id { get; private set; }

		[DataMember(Order = 1)]
		public ProductType Type { get; private set; }

		/// <summary>
		/// Exposes Delivery to the serializer as a plain int named "Delivery". On read, any integer
		/// is cast back unchecked, so values outside DeliveryType are kept as they are.
		/// </summary>
		[DataMember(Name = "Delivery", Order = 2)]
		private int DeliveryProperty
		{
			get { return (int)Delivery; }
			set { Delivery = (DeliveryType)value; }
		}

		public DeliveryType Delivery { get; protected internal set; }

		[DataMember(Order = 3)]
		public bool IsObsolete { get; protected internal set; }

		/// <summary>
		/// Sends OSType's own numeric value, not the code from OSTypeToLicOS. On read, any integer
		/// is cast back unchecked.
		/// </summary>
		[DataMember(Name = "OS", Order = 4)]
		private int OSProperty
		{
			get { return (int)OS; }
			set { OS = (OSType)value; }
		}

		public OSType OS { get; protected internal set; }

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes new instance of <c>ProductId</c>.
		/// </summary>
		/// <param name="productId">Id of the product.</param>
		/// <param name="productType">Product type.</param>
		protected ProductId(uint productId, ProductType productType)
		{
			Id = productId;
			Type = productType;
			// These defaults apply when only the id and type are known.
			Delivery = DeliveryType.None;
			IsObsolete = false;
			OS = OSType.NotSpecified;
		}

		/// <summary>
		/// Initializes new instance of <c>ProductId</c>.
		/// </summary>
		/// <param name="productId">Id of the product.</param>
		/// <param name="productType">Product type.</param>
		/// <param name="operatingSystem">Product OS type.</param>
		/// <param name="deliveryType">Product delivery type.</param>
		/// <param name="isObsolete">Whether product is obsolete.</param>
		protected ProductId(uint productId, ProductType productType, OSType operatingSystem, DeliveryType deliveryType, bool isObsolete) : this(productId, productType)
		{
			Delivery = deliveryType;
			IsObsolete = isObsolete;
			OS = operatingSystem;
		}

		/// <summary>
		/// Initializes new instance of <c>ProductId</c>.
		/// </summary>
		/// <param name="productId">Copy of existing product Id.</param>
		protected ProductId(ProductId productId) : this(productId.Id, productId.Type, productId.OS, productId.Delivery, productId.IsObsolete)
		{
		}

		#endregion

		#region Public static methods

		/// <summary>
		/// Creates new instance of <c>ProductId</c>.
		/// </summary>
		/// <param name="productId">Id of the product.</param>
		/// <param name="productType">Product type.</param>
		/// <param name="operatingSystem">Product OS type.</param>
		/// <param name="deliveryType">Product delivery type.</param>
		/// <param name="isObsolete">Whether product is obsolete.</param>
		public static ProductId CreateNew(uint productId, ProductType productType, OSType operatingSystem, DeliveryType deliveryType, bool isObsolete)
		{
			// The constructors are protected, so this is the only way to build one outside derived
			// types.
			return new ProductId(productId, productType, operatingSystem, deliveryType, isObsolete);
		}

		/// <summary>
		/// Generates more user friendly OS in string.
		/// </summary>
		/// <param name="osType">Operating system type.</param>
		public static string OSTypeToString(OSType osType)
		{
			switch (osType)
			{
				case OSType.NotSpecified:
					return "Not specified";

				case OSType.Windows:
					return "Windows";

				case OSType.Linux:
					return "Linux";

				case OSType.MacOS_PPC:
					return "MacOS PPC";

				case OSType.MacOS_Intel:
					return "MacOS Intel";

				case OSType.ARCA:
					return "ARCA";

				case OSType.AIX:
					return "AIX";

				case OSType.Android:
					return "Android";

				case OSType.Linux_ARM:
					return "Linux ARM";

				case OSType.iOS:
					return "iOS";

				// None and any unlisted value both read as "Unknown".
				default:
					return "Unknown";
			}
		}

		/// <summary>
		/// Converts Licensing API OS value to <c>OSType</c>
		/// </summary>
		public static OSType LicOSToOSType(int licensingOs)
		{
			switch (licensingOs)
			{
				case 0:
					return OSType.NotSpecified;

				case 1:
					return OSType.Windows;

				case 2:
					return OSType.Linux;

				case 3:
					return OSType.MacOS_PPC;

				case 4:
					return OSType.MacOS_Intel;

				case 5:
					return OSType.ARCA;

				case 6:
					return OSType.AIX;

				case 7:
					return OSType.Android;

				case 8:
					return OSType.Linux_ARM;

				case 9:
					return OSType.iOS;

				default:
					// Unknown codes map to None, which OSTypeToLicOS rejects, so they cannot be
					// converted back.
					return OSType.None;
			}
		}

		/// <summary>
		/// Converts <c>OSType</c> to Licensing API OS value.
		/// </summary>
		/// <param name="osType">OSType.</param>
		/// <returns>LicOS value of <c>OSType</c>.</returns>
		public static int OSTypeToLicOS(OSType osType)
		{
			switch (osType)
			{
				case OSType.NotSpecified:
					return 0;

				case OSType.Windows:
					return 1;

				case OSType.Linux:
					return 2;

				case OSType.MacOS_PPC:
					return 3;

				case OSType.MacOS_Intel:
					return 4;

				case OSType.ARCA:
					return 5;

				case OSType.AIX:
					return 6;

				case OSType.Android:
					return 7;

				case OSType.Linux_ARM:
					return 8;

				case OSType.iOS:
					return 9;

				default:
					// This is thrown for None and any unlisted value, including what LicOSToOSType
					// returns for an unknown code.
					throw new ApplicationException("Unable to convert flags to LicOS");
			}
		}

		#endregion

		#region Operators

		public override bool Equals(object obj)
		{
			var otherProductId = obj as ProductId;
			if (otherProductId == null)
			{
				return false;
			}

			// Delivery and IsObsolete are ignored, so products that differ only in those are
			// equal. GetHashCode and CompareTo use the same three fields.
			return Id == otherProductId.Id && Type == otherProductId.Type && OS == otherProductId.OS;
		}

		public static bool operator ==(ProductId a, ProductId b)
		{
			// If both are null, or both are same instance, return true.
			if (ReferenceEquals(a, b))
			{
				return true;
			}

			// If one is null, but not both, return false.
			if ((object)a == null || (object)b == null)
			{
				return false;
			}

			return a.Equals(b);
		}

		public static bool operator !=(ProductId a, ProductId b)
		{
			return !(a == b);
		}

		/// <summary>
		/// Gets hash code of <c>ProductId</c>.
		/// </summary>
		/// <returns>Hash code of <c>ProductId</c>.</returns>
		public override int GetHashCode()
		{
			// When OS has its default value, the hashed text leaves OS out. Equal instances share
			// the same OS, so they still hash alike.
			return OS == default(OSType) ? string.Format("Id: {0}, Type: {1}", Id, Type).GetHashCode() : string.Format("Id: {0}, Type: {1}, OS: {2}", Id, Type, OS).GetHashCode();
		}

		/// <summary>
		/// Compares two product IDs.
		/// </summary>
		/// <param name="obj">The object to compare.</param>
		public virtual int CompareTo(object obj)
		{
			var other = obj as ProductId;
			if (other != null)
			{
				// Compares Id, then Type, then OS, so zero matches Equals.
				int result = Id.CompareTo(other.Id);
				if (result == 0)
				{
					result = Type.CompareTo(other.Type);
				}
				if (result == 0)
				{
					result = OS.CompareTo(other.OS);
				}
				return result;
			}
			// This is also thrown when obj is null.
			throw new ArgumentException("object is not a ProductId");
		}

		#endregion
	}
}
