/// <summary>
/// The player of a game level as HUD.Init and HUD.ResetPlayer take it; it holds nothing of its own.
/// </summary>
public class Player
{
}
