// Stand-in for the social-network SDK (Facebook.Unity): result of an app request (invite).
namespace Facebook.Unity
{
	/// <summary>Outcome of FB.AppRequest.</summary>
	public interface IAppRequestResult : IResult
	{
	}
}
