/// <summary>
/// Loading shown at startup.
/// </summary>
public class Loading_Startup : Loading
{
    object m_params = null;

    /// <summary>
    /// param: the inspector's _StartupLoading.
    /// </summary>
    public void Init(object param)
    {
        m_params = param;
        SetImage(param);
    }
}
