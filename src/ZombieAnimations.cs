/// <summary>
/// ZombieAnimations is dr.ZombieAnimations under a top-level name, body empty.
/// </summary>
public class ZombieAnimations : dr.ZombieAnimations
{
}
