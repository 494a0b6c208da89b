// Stand-in for the social-network SDK (Facebook.Unity): the login result the stand-in hands back.
namespace Facebook.Unity
{
	/// <summary>Plain ILoginResult filled by FB.</summary>
	internal sealed class LoginResult : ILoginResult
	{
		#region ILoginResult
		public string Error { get { return m_error; } }
		public bool Cancelled { get { return m_cancelled; } }
		public string RawResult { get { return m_rawResult; } }
		public AccessToken AccessToken { get { return m_accessToken; } }
		#endregion

		#region construction
		internal LoginResult(AccessToken accessToken, string error, bool cancelled, string rawResult)
		{
			m_accessToken = accessToken;
			m_error = error;
			m_cancelled = cancelled;
			m_rawResult = rawResult;
		}
		#endregion

		#region fields
		private readonly AccessToken m_accessToken;
		private readonly string m_error;
		private readonly bool m_cancelled;
		private readonly string m_rawResult;
		#endregion
	}
}
