using System;

namespace dr
{
	/// <summary>
	/// Unique id of a prefab (level, location...). Equal when the ids are; true when the id is not empty.
	/// </summary>
	[Serializable]
	public class UID
	{
		public string id;

		public UID()
		{
		}

		public UID(string id)
		{
			this.id = id;
		}

		public override bool Equals(object obj)
		{
			UID other = obj as UID;
			return (object)other != null && id == other.id;
		}

		public override int GetHashCode()
		{
			return id != null ? id.GetHashCode() : 0;
		}

		public override string ToString()
		{
			return id;
		}

		public static bool operator ==(UID a, UID b)
		{
			if ((object)a == null)
				return (object)b == null;
			return a.Equals(b);
		}

		public static bool operator !=(UID a, UID b)
		{
			return !(a == b);
		}

		public static implicit operator bool(UID uid)
		{
			return (object)uid != null && !string.IsNullOrEmpty(uid.id);
		}
	}
}
