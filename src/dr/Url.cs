using System;
using UnityEngine;

namespace dr
{
	/// <summary>
	/// Opening and escaping web addresses.
	/// </summary>
	public static class Url
	{
		public static void Open(string url)
		{
			Application.OpenURL(url);
		}

		/// <summary>
		/// Percent-encodes the text for use inside a URL.
		/// </summary>
		public static string EscapeURL(string s)
		{
			return Uri.EscapeDataString(s);
		}
	}
}
