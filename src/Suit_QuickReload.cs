/// <summary>
/// Suit variant whose only behaviour is reporting SuitType.QuickReload as its type.
/// </summary>
public class Suit_QuickReload : dr.Suit
{
    public override SuitType suitType
    {
        get { return SuitType.QuickReload; }
    }
}
