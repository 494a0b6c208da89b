// Stand-in for the social-network SDK (Facebook.Unity): result of any SDK request.
namespace Facebook.Unity
{
	/// <summary>Outcome of an SDK request.</summary>
	public interface IResult
	{
		/// <summary>Error text, or null when the request succeeded or was cancelled.</summary>
		string Error { get; }

		/// <summary>True when the user cancelled the request.</summary>
		bool Cancelled { get; }

		/// <summary>The raw answer as text.</summary>
		string RawResult { get; }
	}
}
