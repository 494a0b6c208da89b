namespace dr
{
	/// <summary>
	/// The account's current mission: rank = missions done so far, uid = the mission's index (= rank).
	/// </summary>
	public class MissionState
	{
		public MissionState(int rank, Mission mission, bool complete, bool missionCompleteShown)
		{
			m_rank = rank;
			m_mission = mission;
			m_complete = complete;
			m_missionCompleteShown = missionCompleteShown;
		}

		public int uid { get { return m_rank; } }
		public int rank { get { return m_rank; } }
		/// <summary>The mission to do, or null when every mission is done.</summary>
		public Mission mission { get { return m_mission; } }
		public bool complete { get { return m_complete; } }
		public bool missionCompleteShown { get { return m_missionCompleteShown; } }

		public void SetMissionCompleteShown()
		{
			m_missionCompleteShown = true;
		}

		int m_rank;
		Mission m_mission;
		bool m_complete;
		bool m_missionCompleteShown;
	}
}
