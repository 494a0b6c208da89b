/// <summary>
/// DR_FunItem is dr.FunItem under a new name, with no added members.
/// </summary>
public class DR_FunItem : dr.FunItem
{
}
