namespace dr
{
	/// <summary>
	/// Reads a level's progress kind. A null progress (a Normal level) is of no kind.
	/// </summary>
	public static class LevelProgressHelper
	{
		/// <summary>The level's progress, or null for a missing or Normal level.</summary>
		public static LevelProgress GetProgress(Level level)
		{
			if(!level || level._Type == Level.Type.Normal)
				return null;
			return new LevelProgress(level._Type, level._CupScores);
		}

		public static bool IsSurvival(LevelProgress progress)			{ return IsType(progress, Level.Type.Survival); }
		public static bool IsBattery(LevelProgress progress)			{ return IsType(progress, Level.Type.Battery); }
		public static bool IsDailyChallenge(LevelProgress progress)		{ return IsType(progress, Level.Type.DailyChallenge); }
		public static bool IsTournament(LevelProgress progress)			{ return IsType(progress, Level.Type.Tournament); }

		/// <summary>
		/// The best cup the score reaches: 0 bronze, 1 silver, 2 gold; -1 when none.
		/// </summary>
		public static int GetCupNumber(LevelProgress progress, int score)
		{
			int cup = -1;
			if(!progress)
				return cup;
			for(int i = 0; i < progress.cupScores.Length; ++i)
			{
				if(score >= progress.cupScores[i])
					cup = i;
			}
			return cup;
		}

		/// <summary>
		/// A survival level's result: the zombies killed by weapons and grenades; 0 for other levels.
		/// </summary>
		public static int GetSurvivalValue(LevelProgress progress, LevelStates states)
		{
			if(!IsSurvival(progress) || states == null)
				return 0;
			int value = 0;
			foreach(Enemy.EnemyType type in System.Enum.GetValues(typeof(Enemy.EnemyType)))
				value += states.GetKilledZombies_Weapon(type) + states.GetKilledZombies_Grenade(type);
			return value;
		}

		static bool IsType(LevelProgress progress, Level.Type type)
		{
			return progress && progress.type == type;
		}
	}
}
