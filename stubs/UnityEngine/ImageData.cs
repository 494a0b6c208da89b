// Part of the plain stand-in for the Unity engine.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Reads image sizes from PNG/JPEG headers and writes blank PNGs.
    /// </summary>
    internal static class ImageData
    {
        #region Fields
        static readonly byte[] m_pngSignature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
        static uint[] m_crcTable;
        #endregion

        #region Reading
        internal static bool IsPng(byte[] data)
        {
            if (data == null || data.Length < 24)
                return false;
            for (int i = 0; i < m_pngSignature.Length; i++)
                if (data[i] != m_pngSignature[i])
                    return false;
            return true;
        }

        internal static bool TryReadSize(byte[] data, out int width, out int height)
        {
            width = height = 0;
            if (IsPng(data))
            {
                width = ReadInt32BE(data, 16);
                height = ReadInt32BE(data, 20);
                return width > 0 && height > 0;
            }
            return TryReadJpegSize(data, out width, out height);
        }

        static bool TryReadJpegSize(byte[] data, out int width, out int height)
        {
            width = height = 0;
            if (data == null || data.Length < 4 || data[0] != 0xFF || data[1] != 0xD8)
                return false;
            int i = 2;
            while (i + 9 < data.Length)
            {
                if (data[i] != 0xFF)
                    return false;
                byte marker = data[i + 1];
                int length = (data[i + 2] << 8) | data[i + 3];
                bool sof = marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC;
                if (sof)
                {
                    height = (data[i + 5] << 8) | data[i + 6];
                    width = (data[i + 7] << 8) | data[i + 8];
                    return width > 0 && height > 0;
                }
                i += 2 + length;
            }
            return false;
        }

        static int ReadInt32BE(byte[] data, int offset)
        {
            return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
        }
        #endregion

        #region Writing
        /// <summary>An 8-bit RGBA PNG of the size with every pixel transparent black.</summary>
        internal static byte[] EncodeBlankPng(int width, int height)
        {
            width = Math.Max(1, width);
            height = Math.Max(1, height);
            byte[] header = new byte[13];
            WriteInt32BE(header, 0, width);
            WriteInt32BE(header, 4, height);
            header[8] = 8;
            header[9] = 6;

            byte[] raw = new byte[(width * 4 + 1) * height];
            byte[] compressed;
            using (MemoryStream ms = new MemoryStream())
            {
                using (ZLibStream z = new ZLibStream(ms, CompressionLevel.Optimal, true))
                    z.Write(raw, 0, raw.Length);
                compressed = ms.ToArray();
            }

            using (MemoryStream png = new MemoryStream())
            {
                png.Write(m_pngSignature, 0, m_pngSignature.Length);
                WriteChunk(png, "IHDR", header);
                WriteChunk(png, "IDAT", compressed);
                WriteChunk(png, "IEND", new byte[0]);
                return png.ToArray();
            }
        }

        static void WriteChunk(Stream s, string type, byte[] data)
        {
            byte[] len = new byte[4];
            WriteInt32BE(len, 0, data.Length);
            s.Write(len, 0, 4);
            byte[] typeAndData = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type, 0, 4, typeAndData, 0);
            Buffer.BlockCopy(data, 0, typeAndData, 4, data.Length);
            s.Write(typeAndData, 0, typeAndData.Length);
            byte[] crc = new byte[4];
            WriteInt32BE(crc, 0, (int)Crc32(typeAndData));
            s.Write(crc, 0, 4);
        }

        static void WriteInt32BE(byte[] data, int offset, int value)
        {
            data[offset] = (byte)(value >> 24);
            data[offset + 1] = (byte)(value >> 16);
            data[offset + 2] = (byte)(value >> 8);
            data[offset + 3] = (byte)value;
        }

        static uint Crc32(byte[] data)
        {
            if (m_crcTable == null)
            {
                uint[] table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++)
                        c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    table[n] = c;
                }
                m_crcTable = table;
            }
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in data)
                crc = m_crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFFu;
        }
        #endregion
    }
}
