/// <summary>
/// Suit variant whose only behaviour is reporting SuitType.AdditionalHealth as its type.
/// </summary>
public class Suit_AdditionalHealth : dr.Suit
{
    public override SuitType suitType
    {
        get { return SuitType.AdditionalHealth; }
    }
}
