using System;

internal static class NVersionInfo
{
	#region Assembly copyright/company strings
	public const string Company = "Briradex";
	#endregion

	public const string DotNetVersion = "4.5.NET";
}

internal static class NAssemblyInfo
{
	#region Assembly copyright/company strings

	public const string CopyrightYears = "2007-2013";
	#endregion

	public const string Variant = null;

	public const string TitleBase = "Briradex License Manager";

	public const string VersionBuildRevision = "0.0";
}

internal static class NComponentInfo
{
	#region Component strings

	public const string Company = "Briradex";

	#endregion

	public const string Name = "Briradex Licensing Tools";

	public const string Version = "4.5";
}

namespace Neurotec.Licensing
{
	using System;

	#region Native enumerations

	public enum NLicenseType
	{
		SingleComputer = 0,
		Concurrent = 1,
		Signed = 2
	}

	#endregion
}
