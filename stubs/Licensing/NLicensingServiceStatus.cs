// Stand-in for the licensing SDK: the states the licensing service's installer reports.
namespace Neurotec.Licensing
{
	public enum NLicensingServiceStatus
	{
		NotInstalled,
		Stopped,
		Running
	}
}
