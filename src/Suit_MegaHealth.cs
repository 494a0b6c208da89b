/// <summary>
/// Suit variant whose only behaviour is reporting SuitType.MegaHealth as its type.
/// </summary>
public class Suit_MegaHealth : dr.Suit
{
    public override SuitType suitType
    {
        get { return SuitType.MegaHealth; }
    }
}
