// Stand-in for the ad service SDK (ChartboostSDK): a named place in the game where an ad may show.
using System.Collections.Generic;

namespace ChartboostSDK
{
	/// <summary>A named ad location; one instance per name, ToString() gives the name.</summary>
	public sealed class CBLocation
	{
		#region named locations
		public static readonly CBLocation Default = locationFromName("Default");
		public static readonly CBLocation Startup = locationFromName("Startup");
		public static readonly CBLocation GameScreen = locationFromName("GameScreen");
		public static readonly CBLocation LevelComplete = locationFromName("LevelComplete");
		public static readonly CBLocation Pause = locationFromName("Pause");
		public static readonly CBLocation ItemStore = locationFromName("ItemStore");
		public static readonly CBLocation IAPStore = locationFromName("IAPStore");
		public static readonly CBLocation Settings = locationFromName("Settings");
		#endregion

		#region factory
		/// <summary>The location with this name, made on first use.</summary>
		public static CBLocation locationFromName(string name)
		{
			if (name == null)
				name = string.Empty;

			if (m_locations == null)
				m_locations = new Dictionary<string, CBLocation>();

			CBLocation location;
			if (!m_locations.TryGetValue(name, out location))
			{
				location = new CBLocation(name);
				m_locations.Add(name, location);
			}
			return location;
		}
		#endregion

		#region object
		/// <summary>The location's name.</summary>
		public override string ToString()
		{
			return m_name;
		}

		private CBLocation(string name)
		{
			m_name = name;
		}
		#endregion

		#region fields
		private static Dictionary<string, CBLocation> m_locations;
		private readonly string m_name;
		#endregion
	}
}
