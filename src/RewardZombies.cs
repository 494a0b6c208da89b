/*
 * Holds inspector-assigned points, zombies, animation clips, objects, three timings, a camera and
 * sounds; it declares fields only and has no behavior.
 */
using UnityEngine;
using dr;
using dri;

public class RewardZombies: MonoBehaviour
{
	public	Transform[]		_ZombiePoints;
	public	Zombie_Animated[]	_Zombies;
	public	AnimationClip[] _ZombieAnimations;
	public	GameObject		_Dumpster;
	public	GameObject		_MissingBonus;
	
	public	float		_ZombieHideTime;
	public	float		_ShowContinueTime;
	public	float		_ZombieBurstShowTime;
	
	public	Camera 		_Camera;
	public	AudioClip	_DumpsterSound;
	public	AudioClip	_ZombieBurstSound;
	public	AudioClip	_WinSound;
}
