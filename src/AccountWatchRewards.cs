/// <summary>
/// Empty subclass making dr.Account.InspectorWatchRewards available outside the dr namespace.
/// </summary>
public class AccountWatchRewards : dr.Account.InspectorWatchRewards
{
}
