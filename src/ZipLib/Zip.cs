/*
 * Compresses and decompresses whole byte arrays in memory with GZip.
 */
using System.IO;
using System.IO.Compression;

namespace ZipLib
{
	/// <summary>
	/// GZip compression of byte arrays.
	/// </summary>
	public static class Zip
	{
		public static bool Compress(byte[] data, out byte[] result)
		{
			using (MemoryStream output = new MemoryStream())
			{
				// Disposing the GZip stream writes the last compressed block and the footer, so
				// output is read only after the stream closes.
				using (GZipStream gz = new GZipStream(output, CompressionMode.Compress))
					gz.Write(data, 0, data.Length);
				result = output.ToArray();
			}
			// Compress always reports true; null data throws instead.
			return true;
		}

		/// <summary>
		/// False when the data is not GZip.
		/// </summary>
		public static bool Decompress(byte[] data, out byte[] result)
		{
			result = null;
			// Only InvalidDataException is caught, giving false with result null; other exceptions
			// still propagate.
			try
			{
				using (GZipStream gz = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
				using (MemoryStream output = new MemoryStream())
				{
					gz.CopyTo(output);
					result = output.ToArray();
				}
				return true;
			}
			catch (InvalidDataException)
			{
				return false;
			}
		}
	}
}
