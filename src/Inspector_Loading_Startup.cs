using UnityEngine;

/// <summary>
/// Prefab holding the startup loading's look.
/// </summary>
public class Inspector_Loading_Startup : MonoBehaviour
{
    /// <summary>
    /// Name of the loading's look.
    /// </summary>
    public string _StartupLoading;
}
