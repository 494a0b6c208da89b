// Stand-in for the social-network SDK (Facebook.Unity): result of a login.
namespace Facebook.Unity
{
	/// <summary>Outcome of FB.LogInWithReadPermissions.</summary>
	public interface ILoginResult : IResult
	{
		/// <summary>The token granted by the login, or null when it did not succeed.</summary>
		AccessToken AccessToken { get; }
	}
}
