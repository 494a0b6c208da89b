using UnityEngine;

/// <summary>
/// The map's cloud-sync window prefab; nothing opens it.
/// </summary>
public class Window_CloudSync : MonoBehaviour
{
}
