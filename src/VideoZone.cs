/// <summary>
/// A rewarded-video zone of an ad system: its name in the game, its id in the ad system and the reward currency.
/// </summary>
public class VideoZone
{
    string m_name;
    string m_id;
    string m_currency;

    public string name { get { return m_name; } }
    public string id { get { return m_id; } }
    public string currency { get { return m_currency; } }

    public VideoZone(string name, string id, string currency)
    {
        m_name = name;
        m_id = id;
        m_currency = currency;
    }

    public static implicit operator bool(VideoZone zone)
    {
        return zone != null;
    }
}
