/// <summary>
/// Suit variant whose only behaviour is reporting SuitType.Default as its type.
/// </summary>
public class Suit_Default : dr.Suit
{
    public override SuitType suitType
    {
        get { return SuitType.Default; }
    }
}
