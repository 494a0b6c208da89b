// Part of the plain stand-in for the Unity engine.
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;

namespace UnityEngine
{
	/// <summary>Fields and files for a POST made by WWW: url-encoded without files, multipart/form-data with them.</summary>
	public class WWWForm
	{
		readonly List<(string name, string value, byte[] data, string fileName, string mimeType)> m_fields = new List<(string, string, byte[], string, string)>();

		public void AddField(string fieldName, string value) => m_fields.Add((fieldName, value ?? "", null, null, null));

		/// <summary>Adds a file part; the file name defaults to the field name + ".dat", the type to application/octet-stream.</summary>
		public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null) =>
			m_fields.Add((fieldName, null, contents ?? new byte[0], fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));

		internal HttpContent Content()
		{
			if (m_fields.TrueForAll(f => f.data == null))
				return new FormUrlEncodedContent(m_fields.Select(f => new KeyValuePair<string, string>(f.name, f.value)));
			MultipartFormDataContent multipart = new MultipartFormDataContent();
			foreach (var f in m_fields)
				if (f.data == null)
					multipart.Add(new StringContent(f.value), f.name);
				else
					multipart.Add(new ByteArrayContent(f.data) { Headers = { ContentType = MediaTypeHeaderValue.Parse(f.mimeType) } }, f.name, f.fileName);
			return multipart;
		}
	}
}
