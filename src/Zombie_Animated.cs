/// <summary>
/// Zombie_Animated inherits all of dr.Zombie_Animated, adding no members.
/// </summary>
public class Zombie_Animated : dr.Zombie_Animated
{
}
