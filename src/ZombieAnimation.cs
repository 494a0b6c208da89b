/// <summary>
/// Unqualified ZombieAnimation class deriving from dr.ZombieAnimation with nothing added.
/// </summary>
public class ZombieAnimation : dr.ZombieAnimation
{
}
