// Stand-in for the social-network SDK (Facebook.Unity): the signed-in user's access token.
using System.Collections.Generic;

namespace Facebook.Unity
{
	/// <summary>Token of the signed-in user, set by FB on a successful login.</summary>
	public class AccessToken
	{
		#region static
		/// <summary>The token of the current login, or null when logged out.</summary>
		public static AccessToken CurrentAccessToken { get; internal set; }
		#endregion

		#region properties
		/// <summary>The token text.</summary>
		public string TokenString { get { return m_tokenString; } }

		/// <summary>The signed-in user's id.</summary>
		public string UserId { get { return m_userId; } }

		/// <summary>The permissions granted so far.</summary>
		public IEnumerable<string> Permissions { get { return m_permissions; } }
		#endregion

		#region construction
		internal AccessToken(string tokenString, string userId, IEnumerable<string> permissions)
		{
			m_tokenString = tokenString;
			m_userId = userId;
			m_permissions = new List<string>(permissions).AsReadOnly();
		}
		#endregion

		#region fields
		private readonly string m_tokenString;
		private readonly string m_userId;
		private readonly IReadOnlyList<string> m_permissions;
		#endregion
	}
}
