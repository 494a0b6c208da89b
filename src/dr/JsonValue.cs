using Newtonsoft.Json.Linq;

namespace dr
{
	/// <summary>
	/// An element met while enumerating a JsonData: an array element or an object's key/value pair.
	/// </summary>
	public class JsonValue
	{
		JToken m_token;

		internal JsonValue(JToken token)
		{
			m_token = token;
		}

		public bool isObject { get { return m_token.Type == JTokenType.Object; } }
		public bool isPair { get { return m_token.Type == JTokenType.Property; } }

		/// <summary>
		/// The value as JsonData (a pair gives its value).
		/// </summary>
		public JsonData GetData()
		{
			JProperty p = m_token as JProperty;
			return new JsonData(p != null ? p.Value : m_token);
		}

		public bool GetPairKey(out string key)
		{
			JProperty p = m_token as JProperty;
			key = p != null ? p.Name : null;
			return p != null;
		}

		public bool GetPairValue_Float(out float value)
		{
			JProperty p = m_token as JProperty;
			value = 0f;
			return p != null && ToFloat(p.Value, out value);
		}

		public bool GetValue_Float(out float value)
		{
			return ToFloat(m_token, out value);
		}

		static bool ToFloat(JToken t, out float value)
		{
			bool ok = t.Type == JTokenType.Integer || t.Type == JTokenType.Float;
			value = ok ? (float)t : 0f;
			return ok;
		}
	}
}
