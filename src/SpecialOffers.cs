/// <summary>
/// SpecialOffers exposes the nested dr.Account.InspectorSpecialOffers type, adding nothing.
/// </summary>
public class SpecialOffers : dr.Account.InspectorSpecialOffers
{
}
