// Stand-in for the social-network SDK (Facebook.Unity): callback type of FB.Init.
namespace Facebook.Unity
{
	/// <summary>Called when FB.Init has completed.</summary>
	public delegate void InitDelegate();
}
