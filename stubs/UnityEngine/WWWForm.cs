// Part of the plain stand-in for the Unity engine.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// Fields and files for a POST made by WWW: url-encoded without files, multipart/form-data with them.
    /// </summary>
    public class WWWForm
    {
        #region Types
        internal struct Field
        {
            public string name;
            public string value;
            public byte[] data;
            public string fileName;
            public string mimeType;
        }
        #endregion

        #region Fields
        readonly List<Field> m_fields = new List<Field>();
        bool m_hasBinary;
        #endregion

        #region Methods
        public void AddField(string fieldName, string value)
        {
            Field f = new Field();
            f.name = fieldName;
            f.value = value ?? string.Empty;
            m_fields.Add(f);
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>Adds a file part; the file name defaults to the field name + ".dat", the type to application/octet-stream.</summary>
        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
        {
            Field f = new Field();
            f.name = fieldName;
            f.data = contents ?? new byte[0];
            f.fileName = fileName ?? fieldName + ".dat";
            f.mimeType = mimeType ?? "application/octet-stream";
            m_fields.Add(f);
            m_hasBinary = true;
        }
        #endregion

        #region Properties
        internal IReadOnlyList<Field> fields
        {
            get { return m_fields; }
        }

        internal bool hasBinary
        {
            get { return m_hasBinary; }
        }
        #endregion
    }
}
