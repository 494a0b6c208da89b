using UnityEngine;

namespace dr
{
	/// <summary>
	/// Particle effects spawned in the level.
	/// </summary>
	public static class Particles
	{
		public static void EmitParticles(GameObject prefab, Vector3 pos)
		{
			if (prefab)
				Object.Instantiate(prefab, pos, Quaternion.identity);
		}
	}
}
