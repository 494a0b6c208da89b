// Part of the plain stand-in for the Unity engine.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	/// <summary>Facts about the device.</summary>
	public static class SystemInfo
	{
		/// <summary>A hex id that stays the same on this machine for this user.</summary>
		public static string deviceUniqueIdentifier =>
			Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant();
		public static string deviceName => Environment.MachineName;
		public static string deviceModel => "PC";
	}
}
