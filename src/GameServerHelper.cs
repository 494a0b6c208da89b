using dr;

/// <summary>
/// Uploads the player's preferences to the game server when they change.
/// </summary>
public static class GameServerHelper
{
    static int m_lastSentVersion = -1;

    /// <summary>
    /// The prefs' version counter at the last upload (-1 before any).
    /// </summary>
    public static int lastSentVersion { get { return m_lastSentVersion; } }

    /// <summary>
    /// Sends the stored prefs when forced or when their version grew since the last upload.
    /// </summary>
    public static void SendGameData(bool force)
    {
        int version = App.prefs.versionCounter;
        if (!force && version <= m_lastSentVersion)
            return;

        GameServer_Azure.SendGameData(App.prefs.data);
        m_lastSentVersion = version;
    }

    /// <summary>
    /// Called on resume. The server answers at once and keeps no connection, so there is no timer to drop.
    /// </summary>
    public static void DropConnectionTimer()
    {
    }
}
