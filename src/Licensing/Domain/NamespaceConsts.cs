namespace Neurotec.Licensing.Domain
{
	/// <summary>
	/// Namespaces of the licensing service contracts and of the data entities they exchange.
	/// </summary>
	public static class NamespaceConsts
	{
		public const string MiscService = "http://www.licensing-vendor.example/Licensing/MiscService/v1";
		public const string PublicService = "http://www.licensing-vendor.example/Licensing/PublicService/v1";
		public const string DataEntities = "http://www.licensing-vendor.example/Licensing/DataEntities/v1";
	}
}
