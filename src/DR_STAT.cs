using dr;
using dr.ex;
using dr.stat;

/// <summary>
/// Statistics events sent by the menus.
/// </summary>
public static class DR_STAT
{
    /// <summary>
    /// Sends "menu_" + screen, with no properties, to every statistics system.
    /// </summary>
    public static void OnMenuEnter(string screen)
    {
        StatSystem.SendEvent("menu_" + screen, new EventPropertyCollection());
    }
}
