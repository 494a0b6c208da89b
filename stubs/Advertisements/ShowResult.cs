// Stand-in for the ad service (UnityEngine.Advertisements): how a shown ad ended.
namespace UnityEngine.Advertisements
{
	/// <summary>How a shown ad ended.</summary>
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished,
	}
}
