/// <summary>
/// Suit variant whose only behaviour is reporting SuitType.MegaReward as its type.
/// </summary>
public class Suit_MegaReward : dr.Suit
{
    public override SuitType suitType
    {
        get { return SuitType.MegaReward; }
    }
}
