// Part of the plain stand-in for the Unity engine.
using System;

namespace UnityEngine
{
	/// <summary>Frame timing, advanced by EngineLoop.RunFrame (all times are simulated from the frame deltas).</summary>
	public static class Time
	{
		static float m_timeScale = 1f;

		/// <summary>Seconds the last frame took, scaled by timeScale.</summary>
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }

		/// <summary>Scaled game time since the start.</summary>
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float realtimeSinceStartup => unscaledTime;
		public static int frameCount { get; private set; }
		public static float timeScale { get => m_timeScale; set => m_timeScale = Math.Max(value, 0f); }

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			deltaTime = dt * m_timeScale;
			time += deltaTime;
			unscaledTime += dt;
		}

		internal static void Reset()
		{
			deltaTime = unscaledDeltaTime = time = unscaledTime = 0f;
			m_timeScale = 1f;
			frameCount = 0;
		}
	}
}
