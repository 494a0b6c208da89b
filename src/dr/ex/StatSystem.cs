using System.Collections.Generic;
using dr.stat;

namespace dr.ex
{
	/// <summary>
	/// The statistics systems the game reports to; every event goes to all of them.
	/// </summary>
	public static class StatSystem
	{
		static List<IStatisticsSystem> m_systems = new List<IStatisticsSystem>();

		public static void AddSystem(IStatisticsSystem system)
		{
			m_systems.Add(system);
		}

		public static void SendEvent(string eventName, EventPropertyCollection properties)
		{
			foreach (IStatisticsSystem s in m_systems)
				s.SendEvent(eventName, properties);
		}

		/// <summary>
		/// Sends "install" once per install; the local prefs ("stat.installSent") remember it.
		/// </summary>
		public static void SendCheckedInstall()
		{
			PlayerPreferences.Prefs p = App.prefs.GetLocalPrefs("stat");
			if (p.GetBool("installSent"))
				return;

			SendEvent("install", new EventPropertyCollection());
			p.SetBool(true, "installSent");
			App.prefs.Save();
		}

		public static void OnApplicationPause(bool pause)
		{
			foreach (IStatisticsSystem s in m_systems)
				s.OnPause(pause);
		}

		public static void OnApplicationQuit()
		{
			foreach (IStatisticsSystem s in m_systems)
				s.OnQuit();
		}
	}
}
