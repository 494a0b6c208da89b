// Stand-in for the social-network SDK (Facebook.Unity): callback type for the SDK hiding or showing the game.
namespace Facebook.Unity
{
	/// <summary>Called when the SDK's own views hide or show the game; the stand-in never calls it.</summary>
	public delegate void HideUnityDelegate(bool isUnityShown);
}
