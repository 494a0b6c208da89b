using UnityEngine;

/// <summary>
/// Prefab holding a level loading's look (Resources "Loading/...").
/// </summary>
public class Inspector_Loading_Level : MonoBehaviour
{
    /// <summary>
    /// Name of the loading's look.
    /// </summary>
    public string _LevelLoading;
}
