/// <summary>
/// Loading shown before a level (or a plain scene when there is no level).
/// </summary>
public class Loading_Level : Loading
{
    object m_params = null;
    LevelDesc m_level = null;

    /// <summary>
    /// param: the inspector's _LevelLoading; level: the level being loaded, or null.
    /// </summary>
    public void Init(object param, LevelDesc level)
    {
        m_params = param;
        SetImage(param);
        m_level = level;
    }
}
