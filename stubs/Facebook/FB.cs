// Stand-in for the social-network SDK (Facebook.Unity): a sign-in service that answers at once and records what is sent.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
	/// <summary>
	/// The SDK's entry point. Init completes at once; a login grants the asked permissions and hands out a
	/// generated token and user id unless a test asked the next login to fail or be cancelled. App requests,
	/// app events and purchases are recorded in public lists.
	/// </summary>
	public static class FB
	{
		#region records
		/// <summary>One FB.AppRequest call.</summary>
		public sealed class AppRequestRecord
		{
			public readonly string message;
			public readonly IEnumerable<string> to;
			public readonly IEnumerable<object> filters;
			public readonly IEnumerable<string> excludeIds;
			public readonly int? maxRecipients;
			public readonly string data;
			public readonly string title;

			internal AppRequestRecord(string message, IEnumerable<string> to, IEnumerable<object> filters,
				IEnumerable<string> excludeIds, int? maxRecipients, string data, string title)
			{
				this.message = message;
				this.to = to;
				this.filters = filters;
				this.excludeIds = excludeIds;
				this.maxRecipients = maxRecipients;
				this.data = data;
				this.title = title;
			}
		}

		/// <summary>One FB.LogAppEvent call; parameters is a copy, or null when none were given.</summary>
		public sealed class AppEventRecord
		{
			public readonly string logEvent;
			public readonly float? valueToSum;
			public readonly Dictionary<string, object> parameters;

			internal AppEventRecord(string logEvent, float? valueToSum, Dictionary<string, object> parameters)
			{
				this.logEvent = logEvent;
				this.valueToSum = valueToSum;
				this.parameters = parameters;
			}
		}

		/// <summary>One FB.LogPurchase call; parameters is a copy, or null when none were given.</summary>
		public sealed class PurchaseRecord
		{
			public readonly float logPurchase;
			public readonly string currency;
			public readonly Dictionary<string, object> parameters;

			internal PurchaseRecord(float logPurchase, string currency, Dictionary<string, object> parameters)
			{
				this.logPurchase = logPurchase;
				this.currency = currency;
				this.parameters = parameters;
			}
		}
		#endregion

		#region test settings and records
		/// <summary>When not null, the next login fails with this error text; cleared by that login.</summary>
		public static string nextLoginError = null;

		/// <summary>When true, the next login is cancelled by the user; cleared by that login.</summary>
		public static bool nextLoginCancelled = false;

		/// <summary>Every FB.AppRequest call, oldest first.</summary>
		public static readonly List<AppRequestRecord> appRequests = new List<AppRequestRecord>();

		/// <summary>Every FB.LogAppEvent call, oldest first.</summary>
		public static readonly List<AppEventRecord> appEvents = new List<AppEventRecord>();

		/// <summary>Every FB.LogPurchase call, oldest first.</summary>
		public static readonly List<PurchaseRecord> purchases = new List<PurchaseRecord>();
		#endregion

		#region state
		/// <summary>True once Init has been called.</summary>
		public static bool IsInitialized { get { return m_initialized; } }

		/// <summary>True after a successful login until LogOut.</summary>
		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }
		#endregion

		#region calls
		/// <summary>Completes at once: marks the SDK initialized and calls onInitComplete.</summary>
		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
		{
			m_initialized = true;
			if (onInitComplete != null)
				onInitComplete();
		}

		/// <summary>
		/// Grants the asked permissions (added to those already granted), sets a new AccessToken.CurrentAccessToken
		/// and calls back with an error-free result. A test may set nextLoginError or nextLoginCancelled first:
		/// the login then leaves the current token as it was.
		/// </summary>
		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			string error = nextLoginError;
			bool cancelled = nextLoginCancelled;
			nextLoginError = null;
			nextLoginCancelled = false;

			LoginResult result;
			if (error != null)
			{
				result = new LoginResult(null, error, false, "{\"error\":\"" + error + "\"}");
			}
			else if (cancelled)
			{
				result = new LoginResult(null, null, true, "{\"cancelled\":true}");
			}
			else
			{
				List<string> granted = new List<string>();
				if (AccessToken.CurrentAccessToken != null)
					granted.AddRange(AccessToken.CurrentAccessToken.Permissions);
				if (permissions != null)
					foreach (string p in permissions)
						if (!granted.Contains(p))
							granted.Add(p);

				AccessToken token = new AccessToken("stub-token-" + Guid.NewGuid().ToString("N"), GetUserId(), granted);
				AccessToken.CurrentAccessToken = token;
				result = new LoginResult(token, null, false,
					"{\"user_id\":\"" + token.UserId + "\",\"access_token\":\"" + token.TokenString + "\"}");
			}

			if (callback != null)
				callback(result);
		}

		/// <summary>Forgets the current token; IsLoggedIn becomes false.</summary>
		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
		}

		/// <summary>Records the request in appRequests and calls back with a success.</summary>
		public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters,
			IEnumerable<string> excludeIds, int? maxRecipients, string data, string title,
			FacebookDelegate<IAppRequestResult> callback)
		{
			appRequests.Add(new AppRequestRecord(message, to, filters, excludeIds, maxRecipients, data, title));
			if (callback != null)
				callback(new AppRequestResult("{\"request\":\"" + appRequests.Count + "\"}"));
		}

		/// <summary>Records the event in appEvents.</summary>
		public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
		{
			appEvents.Add(new AppEventRecord(logEvent, valueToSum, Copy(parameters)));
		}

		/// <summary>Records the purchase in purchases.</summary>
		public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
		{
			purchases.Add(new PurchaseRecord(logPurchase, currency, Copy(parameters)));
		}
		#endregion

		#region helpers
		private static Dictionary<string, object> Copy(Dictionary<string, object> parameters)
		{
			return parameters == null ? null : new Dictionary<string, object>(parameters);
		}

		/// <summary>The user id every login of this process hands out: 15 digits starting with 1.</summary>
		private static string GetUserId()
		{
			if (m_userId == null)
				m_userId = "1" + Random.Shared.NextInt64(0, 100000000000000L).ToString("D14");
			return m_userId;
		}
		#endregion

		#region fields
		private static bool m_initialized = false;
		private static string m_userId = null;
		#endregion
	}
}
