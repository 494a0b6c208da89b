/// <summary>
/// Top-level subclass of dr.Account.InspectorAccount that adds no members of its own.
/// </summary>
public class AccountInspector : dr.Account.InspectorAccount
{
}
