using System;
using System.IO;
using UnityEngine;

namespace dr
{
	/// <summary>
	/// Files in the device's temporary folder.
	/// </summary>
	public static class FileUtils
	{
		public static string tempFolder { get { return Application.temporaryCachePath; } }

		/// <summary>
		/// False when the file cannot be written.
		/// </summary>
		public static bool SaveFile(string path, byte[] data)
		{
			try
			{
				File.WriteAllBytes(path, data);
				return true;
			}
			catch (Exception e)
			{
				DR_LOG.Error("FileUtils: " + e.Message);
				return false;
			}
		}
	}
}
