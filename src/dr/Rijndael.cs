using System.Security.Cryptography;
using System.Text;

namespace dr
{
	/// <summary>
	/// AES-CBC (PKCS7) with a 256-bit key derived from the password and the salt (PBKDF2-SHA1, 1000 rounds) and the
	/// vector's first 16 UTF-8 bytes as IV.
	/// </summary>
	public class Rijndael
	{
		const int ITERATIONS = 1000;
		const int KEY_SIZE = 32;

		byte[] m_salt;
		byte[] m_iv = new byte[16];

		public Rijndael(string salt, string vector)
		{
			m_salt = Encoding.UTF8.GetBytes(salt);
			byte[] v = Encoding.UTF8.GetBytes(vector);
			System.Array.Copy(v, m_iv, System.Math.Min(v.Length, m_iv.Length));
		}

		public bool Encrypt(byte[] data, string password, out byte[] result)
		{
			return Transform(data, password, true, out result);
		}

		/// <summary>
		/// False when the data was not encrypted with this password.
		/// </summary>
		public bool Decrypt(byte[] data, string password, out byte[] result)
		{
			return Transform(data, password, false, out result);
		}

		bool Transform(byte[] data, string password, bool encrypt, out byte[] result)
		{
			result = null;
			using (Aes aes = Aes.Create())
			{
				aes.Key = Rfc2898DeriveBytes.Pbkdf2(password, m_salt, ITERATIONS, HashAlgorithmName.SHA1, KEY_SIZE);
				aes.IV = m_iv;
				try
				{
					using (ICryptoTransform t = encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor())
						result = t.TransformFinalBlock(data, 0, data.Length);
				}
				catch (CryptographicException)
				{
					return false;
				}
			}
			return true;
		}
	}
}
