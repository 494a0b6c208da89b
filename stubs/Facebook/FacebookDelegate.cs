// Stand-in for the social-network SDK (Facebook.Unity): callback type for request results.
namespace Facebook.Unity
{
	/// <summary>Receives the result of an SDK request.</summary>
	public delegate void FacebookDelegate<T>(T result) where T : IResult;
}
