// Stand-in for the social-network SDK (Facebook.Unity): the app request result the stand-in hands back.
namespace Facebook.Unity
{
	/// <summary>Plain IAppRequestResult filled by FB; always a success.</summary>
	internal sealed class AppRequestResult : IAppRequestResult
	{
		#region IAppRequestResult
		public string Error { get { return null; } }
		public bool Cancelled { get { return false; } }
		public string RawResult { get { return m_rawResult; } }
		#endregion

		#region construction
		internal AppRequestResult(string rawResult)
		{
			m_rawResult = rawResult;
		}
		#endregion

		#region fields
		private readonly string m_rawResult;
		#endregion
	}
}
