/*
 * Base HUD in which every method does nothing and paused is always false. A subclass overrides
 * only what it needs, so callers can use any HUD without checks.
 */
using dr;
using UnityEngine;

public class HUD : MonoBehaviour
{
	public virtual void Init(Player player, LevelDesc level, GeneratedLevel generatedLevel, LevelProgress levelProgress, int levelTargetValue)
	{}
	
	public virtual bool paused 
	{
		get { return false; }
	}
	
	public virtual void ResetPlayer(Player player)
	{}

	public virtual void ManualUpdate() 
	{}
	
	public virtual void ManualDestroy()
	{}

    public virtual void OnAppPause()
    {}

    public virtual void ShowDeathScreen()
    {}

    public virtual void SetLevelProgress(float progress)
    {}
}
