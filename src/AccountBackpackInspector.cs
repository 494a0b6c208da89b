/// <summary>
/// Exposes dr.Account.InspectorBackpack as a top-level class, adding no members.
/// </summary>
public class AccountBackpackInspector : dr.Account.InspectorBackpack
{
}
