/*
 * Wraps the Facebook Unity SDK and the Graph web API behind one static facade that the game drives
 * by calling Init once and then ManualUpdate every frame. Actions needing rights go through
 * DoActionWithPermissions into a queue of AuthorizationData, which ManualUpdate resolves one head
 * entry at a time by starting a login with read permissions and then calling the waiting callbacks
 * with null or an error text. Graph calls are queued as Request objects, started once their
 * permissions are met, and fired back to handlers such as MeHandler and FriendsHandler when their
 * WWW completes. Those handlers fill the shared static state (the local player, friends, granted
 * permission names) and bump passport so observers can detect changes.
 */
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

namespace dr
{
	public static class Facebook
	{
		#region friend class
		/// <summary>
		/// One pending permission request: every callback that needed the same Permissions value is
		/// collected here, and requested marks that a login for it was already started so a second
		/// failure ends the wait instead of retrying.
		/// </summary>
		class AuthorizationData
		{
			internal Permissions permissions;
			internal bool requested;

			internal List<System.Action<string>>  actions = new List<System.Action<string>>(4);
		}
		#endregion

		#region class ActionStatus
		/// <summary>
		/// Result handle the caller polls after Login or PostPicture; it starts as Error, so a call
		/// rejected before any work begins (not initialized, bad arguments) reports Error with an
		/// empty message.
		/// </summary>
		public class ActionStatus
		{
			public enum Status
			{
				Processing,
				Done,
				Cancelled,
				Error
			}

			protected Status m_status = Status.Error;
			protected string m_error = string.Empty;

			public ActionStatus()
			{ }

			public Status status
			{ get { return m_status; } }
			public string errorMessage
			{ get { return m_error; } }
		}
		#endregion

		#region class ActionStatusInternal
		/// <summary>
		/// Writable subclass kept private so only this facade can move a handle between Processing,
		/// Done, Cancelled and Error.
		/// </summary>
		class ActionStatusInternal : ActionStatus
		{
			public ActionStatusInternal()
			{ }

			internal void SetStatus(Status s)
			{
				m_status = s;
			}
			internal void SetError(string error)
			{
				m_error = error;
			}
		}
		#endregion

		#region class Player
		/// <summary>
		/// Graph user with a lazily fetched name and 64x64 picture; gotPicture and gotName let UI
		/// code wait without callbacks.
		/// </summary>
		public class Player
		{
			/// <summary>
			/// Shared by all players: a MonoBehaviour on a persistent host object, needed because
			/// coroutines cannot run from plain classes.
			/// </summary>
			static MonoBehaviour m_coroutine = null;

			#region public class Level
			public class Level
			{
				private string m_id;
				private int m_score;

				internal Level(string id, int score)
				{
					m_id = id;
					m_score = score;
				}

				public int score { get { return m_score; } }
				public string id { get { return m_id; } }

				internal void SetScore(int score)
				{
					m_score = score;
				}
			}
			#endregion

			private string m_id = string.Empty;
			private PlayerName m_playerName = new PlayerName("Player", string.Empty);
			private Texture m_picture;
			private bool m_pictureRequested;
			private bool m_gotPicture;
			private bool m_gotName;
			private DoRequestDelegate m_requestDelegate;

			/// <summary>
			/// Used when the name is already known (the local user or a friend list entry), so only
			/// the picture is left to fetch, through RequestPicture.
			/// </summary>
			internal Player(string id, string firstName, string lastName, DoRequestDelegate requestDelegate, DoPostDelegate postDelegate)
			{
				CheckCreateCorutine();
				m_id = id;
				m_requestDelegate = requestDelegate;
				m_playerName = new PlayerName(firstName, lastName);
				m_gotName = true;
			}

			/// <summary>
			/// Used for an unknown player: a single Graph call asks for first name, last name and
			/// the picture URL at once, so the picture is marked as requested to stop
			/// RequestPicture sending a second call.
			/// </summary>
			internal Player(string id, DoRequestDelegate requestDelegate)
			{
				CheckCreateCorutine();
				m_id = id;
				m_requestDelegate = requestDelegate;

				m_requestDelegate(m_id + "?fields=first_name,last_name,picture.width(64).height(64).redirect(false)", Permissions.Opponent, NamePictureHandler);

				m_pictureRequested = true;
			}

			public string id { get { return m_id; } }
			public PlayerName name { get { return m_playerName; } }
			public Texture picture { get { return m_picture; } }
			public bool gotPicture { get { return m_gotPicture; } }
			public bool gotName { get { return m_gotName; } }

			public void RequestPicture()
			{
				if (m_pictureRequested) return;
				m_pictureRequested = true;

				m_requestDelegate(m_id + "/picture?width=64&height=64&redirect=false", Permissions.Opponent, PictureHandler);
			}

			/// <summary>
			/// Lets code write if (player) as a null test, as GetPlayerData does with m_me.
			/// </summary>
			public static implicit operator bool(Player p)
			{ return (p == null) ? false : true; }

			/// <summary>
			/// The while (true) is a one-pass block so each failed parse step can break out; every
			/// path except a started texture download ends by setting gotPicture, so waiters are
			/// not left hanging when the JSON lacks picture.data.url. The name is set
			/// independently, so a reply with names but no picture still fills the name.
			/// </summary>
			private void NamePictureHandler(string json, bool error)
			{
				if (!error)
					while (true)
					{
						JsonData data = GetJSONData(json);
						if (!data || data.isObject == false)
							break;
						string firstName, lastName;
						if (data.GetString("first_name", out firstName) && data.GetString("last_name", out lastName))
						{
							m_playerName = new PlayerName(firstName, lastName);
							m_gotName = true;
						}
						JsonData pictureObject;
						if (data.GetObject("picture", out pictureObject) == false)
							break;
						JsonData pictureData;
						if (pictureObject.GetObject("data", out pictureData) == false)
							break;
						string picture;
						if (pictureData.GetString("url", out picture) == false)
							break;
						m_coroutine.StartCoroutine(GetTexture(picture));
						return;
					}

				m_gotPicture = true;
			}

			/// <summary>
			/// Same one-pass pattern as NamePictureHandler; GetJSONData already unwraps the reply's
			/// data object, so url is read directly from it.
			/// </summary>
			private void PictureHandler(string json, bool error)
			{
				if (!error)
					while (true)
					{
						JsonData data = GetJSONData(json);
						if (data == null)
							break;

						string picture;
						if (data.GetString("url", out picture) == false)
							break;

						m_coroutine.StartCoroutine(GetTexture(picture));
						return;
					}

				m_gotPicture = true;
			}

			private void LevelPostScoreHandler(string data, bool error)
			{ }

			/// <summary>
			/// Downloads the picture from the URL Graph returned; gotPicture is set on both the
			/// success and the error path, so it means finished rather than succeeded, and picture
			/// stays null after a failure.
			/// </summary>
			private IEnumerator GetTexture(string url)
			{
				WWW getter = new WWW(url);

				yield return getter;

				if (getter.error != null)
				{
					Error("unable to get picture. error=" + getter.error);
					m_gotPicture = true;
					yield break;
				}

				m_picture = getter.textureNonReadable;
				m_gotPicture = true;
			}

			/// <summary>
			/// Creates the coroutine host only once; the host survives scene loads so downloads
			/// started in one scene still complete.
			/// </summary>
			private static void CheckCreateCorutine()
			{
				if (m_coroutine) return;

				GameObject host = new GameObject("@facebook");
				Object.DontDestroyOnLoad(host);
				m_coroutine = host.AddComponent<Dummy>();
			}
		}
		#endregion

		/// <summary>
		/// Logical rights a request needs; GetStringPermissionsArray maps each to Graph permission
		/// names, several of them to none.
		/// </summary>
		internal enum Permissions
		{
			None,
			Me,
			Friends,
			InviteFriends,
			PostPicture,
			Share,
			Opponent
		}

		internal delegate void DoRequestDelegate(string url, Permissions permissions, Request.ResultDelegate del);
		internal delegate void DoPostDelegate(string url, WWWForm form, Permissions permissions, Request.ResultDelegate del);

		/// <summary>
		/// Shared state filled by the response handlers; m_players caches players looked up by ID
		/// who are neither the local user nor a friend.
		/// </summary>
		static Player m_me = null;
		static Dictionary<string, Player> m_friends = new Dictionary<string, Player>();
		static Dictionary<string, Player> m_players = new Dictionary<string, Player>();
		static bool m_hasFriendList = false;
		static bool m_hasPermissions = false;
		static List<Request> m_requests = new List<Request>(64);
		static List<AuthorizationData> m_authorizations = new List<AuthorizationData>(4);
		/// <summary>
		/// True from the start of a login until its callback; while set, ManualUpdate leaves the
		/// authorization queue untouched.
		/// </summary>
		static bool m_onAuthorization = false;
		static bool m_authCancelled = false;
		static Permissions m_authPermissions = Permissions.None;
		static bool m_defaultRequestDone = false;
		static bool m_friendListRequestDone = false;
		/// <summary>
		/// Change counter: raised when the local player is created and when the friend list first
		/// arrives or grows.
		/// </summary>
		static int m_passport = 0;
		static List<string> m_permissions = new List<string>();
		static bool m_initialized = false;
		static bool m_initCalled = false;

		#region public properties
		public static bool initialized
		{ get { return m_initialized; } }
		public static bool connected
		{ get { return isAuthorized(); } }
		public static bool connecting
		{ get { return isAuthorizing(); } }
		public static int passport
		{ get { return m_passport; } }
		public static bool hasFriendList
		{ get { return m_hasFriendList; } }
		public static bool hasPlayer
		{ get { return (m_me == null) ? false : true; } }
		/// <summary>
		/// All four must hold; with no player, hasPlayer is false and evaluation stops before
		/// player.gotPicture is read.
		/// </summary>
		public static bool allDataReceived
		{ get { return connected && m_hasFriendList && hasPlayer && player.gotPicture; } }
		public static Player player
		{ get { return m_me; } }
		public static string meID
		{ get { return connected ? AccessToken.CurrentAccessToken.UserId : null; } }
		public static string accessToken
		{ get { return (m_initialized) ? AccessToken.CurrentAccessToken.TokenString : string.Empty; } }
		/// <summary>
		/// Each of these returns a fresh copy, so callers may keep or modify it without touching
		/// the internal dictionary.
		/// </summary>
		public static Player[] friendsArray
		{
			get
			{
				Player[] players = new Player[m_friends.Count];
				m_friends.Values.CopyTo(players, 0);
				return players;
			}
		}
		public static Dictionary<string, Player> friends
		{ get { return new Dictionary<string, Player>(m_friends); } }
		public static string[] friendIDs
		{
			get
			{
				string[] ids = new string[m_friends.Keys.Count];
				m_friends.Keys.CopyTo(ids, 0);
				return ids;
			}
		}
		#endregion

		#region public methods
		/// <summary>
		/// Runs only once; m_initCalled also gates isAuthorized, so before Init every connection
		/// check reports false. If already logged in, permissions and the local profile are
		/// requested right away instead of waiting for ManualUpdate.
		/// </summary>
		public static void Init()
		{
			if (m_initialized || m_initCalled) return;

			m_initCalled = true;

			if (FB.IsInitialized)
			{
				m_initialized = true;
				if (Facebook.isLoggedIn)
					DoDefaultRequests();
			}
			else
			{
				FB.Init(
					() =>
					{
						m_initialized = true;

						if (Facebook.isLoggedIn)
							DoDefaultRequests();
					}, null);
			}
		}

		/// <summary>
		/// When not yet logged in, isAuthorized is false, so HasPermissions fails and the callback
		/// is always queued rather than run at once; that is why setting Processing after the call
		/// is not overwritten. A cancelled login is treated like success and then resolved by the
		/// actual login state, giving Done or Cancelled.
		/// </summary>
		public static ActionStatus Login()
		{
			ActionStatusInternal status = new ActionStatusInternal();

			if (!m_initialized) return status;

			if (isAuthorized())
			{
				status.SetStatus(ActionStatus.Status.Done);
				return status;
			}

			DoActionWithPermissions(
				(string error) =>
				{
					if (string.IsNullOrEmpty(error) || m_authCancelled)
						status.SetStatus(Facebook.isLoggedIn ? ActionStatus.Status.Done : ActionStatus.Status.Cancelled);
					else
					{
						status.SetStatus(ActionStatus.Status.Error);
						status.SetError(error);
					}
				},
				Permissions.Friends);
			status.SetStatus(ActionStatus.Status.Processing);
			return status;
		}

		/// <summary>
		/// InviteFriends maps to no Graph permission names, so the queued action only waits for a
		/// login before the SDK request dialog opens.
		/// </summary>
		public static void InviteFriends()
		{
			if (!m_initialized) return;

			DoActionWithPermissions(
				(string postError) =>
				{
					if (postError != null)
					{
						Error("picture post error: " + postError);
						return;
					}

					FB.AppRequest("Stop zombie apocalypse!", null, null, null, null, string.Empty, "Invite to Dead Route", null);
				},
				Permissions.InviteFriends);
		}

		/// <summary>
		/// The PNG is encoded immediately, and the texture is destroyed when the upload finishes
		/// whether or not it succeeded, so the caller hands it over and must not use it afterwards.
		/// </summary>
		public static ActionStatus PostPicture(Texture2D picture, string text)
		{
			ActionStatusInternal status = new ActionStatusInternal();

			if (!m_initialized) return status;

			if (!picture || text == null)
				return status;

			WWWForm form = new WWWForm();
			form.AddField("privacy", "{\"value\":\"EVERYONE\"}");
			form.AddField("message", text);
			form.AddBinaryData("picture", picture.EncodeToPNG());

			status.SetStatus(ActionStatus.Status.Processing);

			DoPost("me/photos?", form, Permissions.PostPicture,
				(string data, bool error) =>
				{
					Object.Destroy(picture);

					if (!error)
						status.SetStatus(ActionStatus.Status.Done);
					else
					{
						Error("picture post error: " + ((data != null) ? data : string.Empty));
						status.SetStatus(ActionStatus.Status.Error);
						status.SetError("error");
					}
				});

			return status;
		}

		/// <summary>
		/// Lookup order is the cache of other players, then the local user, then friends; only on a
		/// miss is a new Player created, which starts its own name and picture request, and it is
		/// cached so repeated calls share one request.
		/// </summary>
		public static Player GetPlayerData(string playerID)
		{
			if (!connected) return null;

			Player player;
			if (m_players.TryGetValue(playerID, out player))
				return player;

			if (m_me && m_me.id == playerID)
				return m_me;

			if (m_friends.TryGetValue(playerID, out player))
				return player;

			player = new Player(playerID, DoRequest);
			m_players.Add(playerID, player);

			return player;
		}
		#endregion

		/// <summary>
		/// Must be called every frame after Init; it advances the authorization queue, starts or
		/// completes queued requests, and triggers the default and friend list requests once login
		/// and the permission list exist.
		/// </summary>
		public static void ManualUpdate()
		{
			if (!m_initialized) return;

			if (m_onAuthorization == false)
			{
				// A login flagged as pending but not yet started is attempted before the queue is
				// looked at.
				if (m_authPermissions != Permissions.None)
					DoAuthorizeWithPermissions(m_authPermissions);
				else
					while (m_authorizations.Count > 0)
					{
						AuthorizationData data = m_authorizations[0];
						if (!HasPermissions(data.permissions))
						{
							if (data.requested == false)
							{
								DoAuthorizeWithPermissions(data.permissions);
								data.requested = true;
								break;
							}

							foreach (var a in data.actions)
								if (a != null)
									a("authorization error");

							m_authorizations.RemoveAt(0);
							continue;
						}
						foreach (var a in data.actions)
							if (a != null)
								a(null);

						m_authorizations.RemoveAt(0);
					}
			}

			// First visit to a request hands its start to the permission system, which may call
			// req.DoRequest at once or later; it is flagged so it is only queued once. Later
			// visits fire and remove it when its WWW is done, with i stepped back so the following
			// element is not skipped.
			for (int i = 0; i < m_requests.Count; ++i)
			{
				Request req = m_requests[i];
				if (req.onProcessing == false)
				{
					DoActionWithPermissions((string error) =>
					{
						if (req == null) return;
						if (error == null) req.DoRequest();
						else
						{
							req.OnError(error);
							m_requests.Remove(req);
						}
					}, req.permissions);
					req.SetOnProcessing();
					continue;
				}

				if (!req.done) continue;

				req.Fire();
				m_requests.RemoveAt(i);
				--i;
			}

			if (!m_defaultRequestDone && isAuthorized())
			{
				m_defaultRequestDone = true;
				DoDefaultRequests();
			}

			// The friend list waits until the permission list has been read (PermissionsHandler
			// sets m_hasPermissions even on error), so the Friends check sees the granted
			// user_friends.
			if (!m_friendListRequestDone && m_hasPermissions && isAuthorized())
			{
				m_friendListRequestDone = true;
				DoFriendListRequest();
			}
		}

		#region private methods
		private static void DoRequestPlayerID()
		{
			DoRequest("me?fields=id,first_name,last_name", Permissions.Me, MeHandler);
		}

		private static void DoRequestPlayers()
		{
			DoRequest("me/friends?limit=500", Permissions.Friends, FriendsHandler);
		}

		private static void DoRequestPermissions()
		{
			DoRequest("me/permissions", Permissions.Me, PermissionsHandler);
		}

		/// <summary>
		/// Sets the flag itself so a call from Init does not repeat the requests in ManualUpdate.
		/// </summary>
		private static void DoDefaultRequests()
		{
			m_defaultRequestDone = true;
			DoRequestPermissions();
			DoRequestPlayerID();
		}

		private static void DoFriendListRequest()
		{
			m_friendListRequestDone = true;
			DoRequestPlayers();
		}

		private static void DoRequest(string url, Permissions permissions, Request.ResultDelegate del)
		{
			m_requests.Add(new Request(url, permissions, del));
		}

		private static void DoPost(string url, WWWForm form, Permissions permissions, Request.ResultDelegate del)
		{
			m_requests.Add(new Request(url, form, permissions, del));
		}

		private static void MeHandler(string data, bool error)
		{
			if (error)
			{
				Error("me: " + ((data != null) ? data : string.Empty));
				return;
			}

			// Only the first successful reply creates the local player; later replies are ignored.
			if (m_me != null) return;

			JsonData json = GetJSONData(data);
			if (json == false || json.isObject == false)
				return;

			string id, firstName, lastName;

			if (json.GetString("id", out id) == false ||
				json.GetString("first_name", out firstName) == false ||
				json.GetString("last_name", out lastName) == false)
				return;

			m_me = new Player(id, firstName, lastName, DoRequest, DoPost);
			m_me.RequestPicture();

			++m_passport;
		}

		/// <summary>
		/// The friend list arrives as an array under data, unwrapped by GetJSONData. Names are
		/// split at the first space: "Ann Lee Smith" gives first "Ann" and last "Lee Smith"; "Bob "
		/// gives "Bob" and an empty last name; a space at index 0 or no space keeps the whole name
		/// as first name. IDs already present are skipped, so repeated replies only add new
		/// friends.
		/// </summary>
		private static void FriendsHandler(string data, bool error)
		{
			if (error)
			{
				Error("friends: " + ((data != null) ? data : string.Empty));
				return;
			}

			JsonData json = GetJSONData(data);
			if (json == false || json.isArray == false)
				return;

			int friendCount = m_friends.Count;

			foreach (JsonValue j in json.GetArrayEnumerator())
			{
				if (j.isObject == false) continue;

				JsonData friend = j.GetData();

				string id, name;

				if (friend.GetString("id", out id) == false ||
					friend.GetString("name", out name) == false)
					continue;

				if (m_friends.ContainsKey(id)) continue;

				string firstName;
				string lastname = string.Empty;

				int space = name.IndexOf(" ");
				if (space <= 0)
					firstName = name;
				else
				{
					firstName = name.Substring(0, space);

					if (space + 1 < name.Length)
						lastname = name.Substring(space + 1);
				}

				m_friends.Add(id, new Player(id, firstName, lastname, DoRequest, DoPost));
			}

			if (friendCount != m_friends.Count || !m_hasFriendList)
				++m_passport;
			m_hasFriendList = true;
		}

		/// <summary>
		/// The list is cleared before parsing, so any failure leaves no permissions recorded; only
		/// entries whose status is exactly "granted" are kept.
		/// </summary>
		private static void PermissionsHandler(string data, bool error)
		{
			m_permissions.Clear();
			m_hasPermissions = true;

			if (error)
			{
				Error("permissions: " + ((data != null) ? data : string.Empty));
				return;
			}

			JsonData json = GetJSONData(data);
			if (json == false || json.isArray == false) return;

			foreach (JsonValue j in json.GetArrayEnumerator())
			{
				if (j.isObject == false)
					return;

				JsonData entry = j.GetData();

				string name, status;
				if (entry.GetString("permission", out name) == false ||
					entry.GetString("status", out status) == false ||
					status != "granted")
					continue;

				m_permissions.Add(name);
			}
		}

		/// <summary>
		/// Runs the action at once when the rights are already held; otherwise it joins an existing
		/// queue entry for the same Permissions value or opens a new one, so each value produces at
		/// most one login.
		/// </summary>
		private static void DoActionWithPermissions(System.Action<string> action, Permissions permissions)
		{
			if (action == null) return;

			if (HasPermissions(permissions))
			{
				action(null);
				return;
			}

			foreach (AuthorizationData authorization in m_authorizations)
			{
				if (authorization.permissions != permissions) continue;
				authorization.actions.Add(action);
				return;
			}

			AuthorizationData data = new AuthorizationData();
			data.permissions = permissions;
			data.actions.Add(action);
			m_authorizations.Add(data);
		}

		/// <summary>
		/// The newly needed names are merged with every permission already granted, so the login
		/// request repeats rights already held. Example: Friends with publish_actions granted asks
		/// for user_friends and publish_actions. With nothing to ask and already logged in, it
		/// returns without starting a login.
		/// </summary>
		private static void DoAuthorizeWithPermissions(Permissions permissions)
		{
			if (m_onAuthorization == true)
			{
				Error("on authorization");
				return;
			}

			m_authPermissions = Permissions.None;

			List<string>
				permList = new List<string>(GetStringPermissionsArray(permissions));

			foreach (string p in m_permissions)
				if (!permList.Contains(p))
					permList.Add(p);

			if (permList.Count == 0 && isAuthorized())
				return;

			m_onAuthorization = true;
			m_authPermissions = permissions;

			FB.LogInWithReadPermissions(
				permList,
				(ILoginResult result) =>
				{
					// On success the requested names are added to m_permissions, so HasPermissions
					// passes without waiting for a new permissions reply.
					m_onAuthorization = false;
					m_authCancelled = result.Cancelled;

					if (string.IsNullOrEmpty(result.Error))
					{
						AddPermissions(m_authPermissions);
						m_authPermissions = Permissions.None;
					}
					else
					{
						m_authPermissions = Permissions.None;
						Error(result.Error);
					}
				});
		}

		private static void AddPermissions(Permissions p)
		{
			foreach (string s in GetStringPermissionsArray(p))
				if (!m_permissions.Contains(s))
					m_permissions.Add(s);
		}
		#endregion

		#region internal methods
		static bool isLoggedIn
		{ get { return FB.IsLoggedIn; } }

		static bool isLoggingIn
		{ get { return m_onAuthorization; } }

		static bool isAuthorized()
		{ return m_initCalled ? isLoggedIn : false; }

		static bool isAuthorizing()
		{ return m_initCalled ? isLoggingIn : false; }

		/// <summary>
		/// Requires a login; a value mapping to no names, such as Me, passes on login alone.
		/// </summary>
		internal static bool HasPermissions(Permissions permissions)
		{
			if (!isAuthorized()) return false;

			foreach (string p in GetStringPermissionsArray(permissions))
				if (!m_permissions.Contains(p))
					return false;

			return true;
		}

		static string[] GetStringPermissionsArray(Permissions permissions)
		{
			switch (permissions)
			{
			case Permissions.Me:
				return new string[] { };
			case Permissions.Friends:
				return new string[] { "user_friends" };
			case Permissions.InviteFriends:
				return new string[] { };
			case Permissions.PostPicture:
				return new string[] { "publish_actions" };
			case Permissions.Share:
				return new string[] { "publish_actions" };
			}
			return new string[] { };
		}

		static string GetStringPermissions(string[] permArray)
		{
			if (permArray == null) return string.Empty;
			string result = string.Empty;
			foreach (string perm in permArray)
			{
				if (result.Length > 0)
					result += ',';
				result += perm;
			}

			return result;
		}
		#endregion

		#region responser
		/// <summary>
		/// One queued Graph call: the URL is built in the constructor, the WWW is created only by
		/// DoRequest, and Fire delivers the outcome to the handler exactly when the WWW is done.
		/// </summary>
		internal class Request
		{
			internal delegate void ResultDelegate(string data, bool error);

			const string FB_URL = "https://graph.facebook.com/v2.2/";

			string m_url;
			Permissions m_permissions;
			ResultDelegate m_delegate;
			WWWForm m_form;
			WWW m_www;
			bool m_onProcessing;

			#region internal properties
			internal Request(string urlData, Permissions permissions, ResultDelegate rd)
			{
				m_url = FB_URL + urlData;
				m_permissions = permissions;
				m_delegate = rd;
			}

			internal Request(string url, WWWForm form, Permissions permissions, ResultDelegate rd)
			{ 
				m_url = FB_URL + url;
				m_permissions = permissions;
				m_form = form;
				m_delegate = rd;
			}

			internal Permissions permissions
			{ get { return m_permissions; } }

			internal bool onProcessing
			{ get { return m_onProcessing; } }

			internal bool done
			{ get { return m_www != null && m_www.isDone; } }

			internal void SetOnProcessing()
			{
				m_onProcessing = true;
			}
			#endregion

			#region internal methods
			/// <summary>
			/// The token is appended with '&amp;' when the path already has a query, as
			/// "me/friends?limit=500" does, and with '?' otherwise; requests with Permissions.None
			/// are sent without a token.
			/// </summary>
			internal void DoRequest()
			{
				string url = m_url;
				if (m_permissions != Permissions.None)
					url += (((m_url.Contains("?")) ? '&' : '?') + "access_token=" + accessToken);

				if (m_form != null)
					m_www = new WWW(url, m_form);
				else
					m_www = new WWW(url);
			}

			internal void OnError(string error)
			{
				if (m_delegate != null)
					m_delegate(error, true);
			}

			/// <summary>
			/// On a transport error the handler receives the WWW error text with error set to true,
			/// not the response body.
			/// </summary>
			internal void Fire()
			{
				if (!m_www.isDone) return;

				if (m_www.error == null)
				{
					if (m_delegate != null)
						m_delegate(m_www.text, false);
				}
				else
				{
					dri.App.Error("www error:" + m_www.error);
					if (m_delegate != null)
						m_delegate(m_www.error, true);
				}
			}
			#endregion
		}
		#endregion

		#region tools
		/// <summary>
		/// Graph replies wrap their payload in data, so that member is returned when present; a
		/// reply with neither data nor error is returned whole, as for a profile object. An error
		/// member is logged and turns the result into null, which the handlers treat as failure.
		/// </summary>
		static JsonData GetJSONData(string sjson)
		{
			JsonData json = JsonData.ParseJson(sjson);
			if (json == null) return null;
			JsonData data = json.GetData("data");
			if (data) return data;
			JsonData error = json.GetData("error");
			if (!error) return json;
			string message;
			if (error.GetString("message", out message))
			{
				Error("facebook error: " + message);
				return null;
			}

			Error("facebook error: no message");
			return null;
		}

		static void Error(string error)
		{ dri.App.Error("facebook error:" + error); }
		#endregion
	}
}
