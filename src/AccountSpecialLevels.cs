/// <summary>
/// Inherits dr.Account.InspectorSpecialLevels unchanged, giving it an unqualified class name.
/// </summary>
public class AccountSpecialLevels : dr.Account.InspectorSpecialLevels
{
}
