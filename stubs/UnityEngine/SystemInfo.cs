// Part of the plain stand-in for the Unity engine.
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Facts about the device.
    /// </summary>
    public static class SystemInfo
    {
        #region Fields
        static string m_deviceUniqueIdentifier;
        #endregion

        #region Properties
        /// <summary>A hex id that stays the same on this machine for this user.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (m_deviceUniqueIdentifier == null)
                {
                    byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                    m_deviceUniqueIdentifier = Convert.ToHexString(hash).ToLowerInvariant();
                }
                return m_deviceUniqueIdentifier;
            }
        }

        public static string deviceName
        {
            get { return Environment.MachineName; }
        }

        public static string deviceModel
        {
            get { return "PC"; }
        }

        public static string operatingSystem
        {
            get { return RuntimeInformation.OSDescription; }
        }

        public static int systemMemorySize
        {
            get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
        }
        #endregion
    }
}
