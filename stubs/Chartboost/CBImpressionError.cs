// Stand-in for the ad service SDK (ChartboostSDK): why an ad could not be loaded or shown.
namespace ChartboostSDK
{
	/// <summary>Reason given with a failed ad.</summary>
	public enum CBImpressionError
	{
		Internal,
		InternetUnavailable,
		NetworkFailure,
		NoAdFound,
		UserCancellation,
	}
}
