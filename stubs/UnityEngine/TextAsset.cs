// Part of the plain stand-in for the Unity engine.
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// A text file loaded from Resources.
    /// </summary>
    public class TextAsset : Object
    {
        #region Fields
        string m_text;
        #endregion

        #region Construction
        public TextAsset() : this(string.Empty)
        {
        }

        public TextAsset(string text)
        {
            m_text = text ?? string.Empty;
        }
        #endregion

        #region Properties
        public string text
        {
            get { return m_text; }
        }

        public byte[] bytes
        {
            get { return Encoding.UTF8.GetBytes(m_text); }
        }

        public override string ToString()
        {
            return m_text;
        }
        #endregion
    }
}
