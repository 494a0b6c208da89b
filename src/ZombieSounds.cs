/// <summary>
/// Empty subclass giving dr.ZombieSounds an unqualified top-level name.
/// </summary>
public class ZombieSounds : dr.ZombieSounds
{
}
