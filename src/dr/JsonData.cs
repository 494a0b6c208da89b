using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace dr
{
	/// <summary>
	/// A parsed JSON value (object, array or plain value). True when parsed and not JSON null. The Get* methods
	/// return false, with a default out value, when the key is missing or holds another kind of value.
	/// </summary>
	public class JsonData
	{
		JToken m_token;

		internal JsonData(JToken token)
		{
			m_token = token;
		}

		public bool isObject { get { return m_token.Type == JTokenType.Object; } }
		public bool isArray { get { return m_token.Type == JTokenType.Array; } }

		/// <summary>
		/// Null when the text is not JSON.
		/// </summary>
		public static JsonData ParseJson(string json)
		{
			if (string.IsNullOrEmpty(json))
				return null;
			try
			{
				return new JsonData(JToken.Parse(json));
			}
			catch (JsonException)
			{
				return null;
			}
		}

		public static implicit operator bool(JsonData data)
		{
			return (object)data != null && data.m_token.Type != JTokenType.Null;
		}

		/// <summary>
		/// The key's value of any kind, or null.
		/// </summary>
		public JsonData GetData(string key)
		{
			JToken t = Get(key);
			return t != null ? new JsonData(t) : null;
		}

		public bool GetObject(string key, out JsonData data)
		{
			return GetOfType(key, JTokenType.Object, out data);
		}

		public bool GetArray(string key, out JsonData data)
		{
			return GetOfType(key, JTokenType.Array, out data);
		}

		public bool GetString(string key, out string value)
		{
			JToken t = Get(key);
			bool ok = t != null && t.Type == JTokenType.String;
			value = ok ? (string)t : null;
			return ok;
		}

		/// <summary>
		/// Reads integer and float numbers (floats are rounded).
		/// </summary>
		public bool GetInt(string key, out int value)
		{
			JToken t = Get(key);
			bool ok = t != null && (t.Type == JTokenType.Integer || t.Type == JTokenType.Float);
			value = ok ? (int)t : 0;
			return ok;
		}

		public bool GetBool(string key, out bool value)
		{
			JToken t = Get(key);
			bool ok = t != null && t.Type == JTokenType.Boolean;
			value = ok && (bool)t;
			return ok;
		}

		/// <summary>
		/// The elements of an array (none for other values).
		/// </summary>
		public IEnumerable<JsonValue> GetArrayEnumerator()
		{
			if (m_token.Type != JTokenType.Array)
				yield break;
			foreach (JToken t in m_token.Children())
				yield return new JsonValue(t);
		}

		/// <summary>
		/// The key/value pairs of an object (none for other values).
		/// </summary>
		public IEnumerable<JsonValue> GetObjectEnumerator()
		{
			if (m_token.Type != JTokenType.Object)
				yield break;
			foreach (JToken t in m_token.Children())
				yield return new JsonValue(t);
		}

		JToken Get(string key)
		{
			JObject obj = m_token as JObject;
			JToken t;
			if (obj == null || !obj.TryGetValue(key, out t))
				return null;
			return t;
		}

		bool GetOfType(string key, JTokenType type, out JsonData data)
		{
			JToken t = Get(key);
			bool ok = t != null && t.Type == type;
			data = ok ? new JsonData(t) : null;
			return ok;
		}
	}
}
