using System.Text;

namespace dr.utils
{
	/// <summary>
	/// Text to bytes and back, as UTF-8.
	/// </summary>
	public static class Array
	{
		public static string BytesToString(byte[] bytes)
		{
			return Encoding.UTF8.GetString(bytes);
		}

		public static byte[] StringToBytes(string s)
		{
			return Encoding.UTF8.GetBytes(s);
		}
	}
}
