/*
 * Holds one typed value: strings go in m_string, and every numeric kind, with bool as 1 or 0, goes
 * in one double. The getters convert on read.
 */
using System.Globalization;

namespace dr.stat
{
	/// <summary>
	/// One property of a statistics event: a string, float, int or bool value. Numbers read as any number type.
	/// </summary>
	public class EventProperty
	{
		public enum ValueType
		{
			String,
			Float,
			Int,
			Bool,
		}

		ValueType m_type;
		string m_string;
		double m_number;

		public EventProperty(string value) { m_type = ValueType.String; m_string = value; }
		public EventProperty(float value) { m_type = ValueType.Float; m_number = value; }
		public EventProperty(int value) { m_type = ValueType.Int; m_number = value; }
		public EventProperty(bool value) { m_type = ValueType.Bool; m_number = value ? 1 : 0; }

		public ValueType valueType { get { return m_type; } }
		public string stringValue { get { return GetValueAsString(); } }
		public float floatValue { get { return (float)m_number; } }
		/// <summary>
		/// Reading converts whatever is stored: intValue of 2.7f gives 2, and a string property
		/// reads as 0 and false.
		/// </summary>
		public int intValue { get { return (int)m_number; } }
		public bool boolValue { get { return m_number != 0; } }

		public string GetValueAsString()
		{
			switch (m_type)
			{
			case ValueType.String: return m_string;
			// Invariant culture keeps the decimal point fixed, e.g. 1.5 prints as "1.5" under any
			// locale.
			case ValueType.Float: return floatValue.ToString(CultureInfo.InvariantCulture);
			case ValueType.Int: return intValue.ToString(CultureInfo.InvariantCulture);
			default: return boolValue ? "true" : "false";
			}
		}
	}
}
