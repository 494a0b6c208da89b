using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The game's driver, held by the "Core/Main" prefab: hands the frame, the application events and scene loads to App.
/// </summary>
public class Main : MonoBehaviour
{
    void Awake()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    void Update()
    {
        App.OnBeginFrame();
    }

    void LateUpdate()
    {
        App.OnEndFrame();
    }

    void OnApplicationPause(bool pause)
    {
        App.OnApplicationPause(pause);
    }

    void OnApplicationQuit()
    {
        App.OnApplicationQuit();
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        App.OnLevelWasLoaded(scene);
    }
}
