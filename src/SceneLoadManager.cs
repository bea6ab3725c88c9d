using UnityEngine.SceneManagement;

/// <summary>
/// Lazily created singleton that changes scenes. Pooled objects belong to the scene that made them
/// and are destroyed with it, so every scene change empties PoolManager; otherwise GetObject would
/// hand out destroyed objects in the next scene.
/// </summary>
public class SceneLoadManager
{
    private static SceneLoadManager instance;
    public static SceneLoadManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SceneLoadManager();
            }
            return instance;
        }
    }

    private SceneLoadManager()
    {
    }

    /// <summary>
    /// Scene change from inside the game (menus, fight results). The new scene replaces the current
    /// one at the end of this frame.
    /// </summary>
    public void LoadScene(string sceneName)
    {
        LoadSceneImmediately(sceneName);
    }

    /// <summary>
    /// Scene change from the loading screen, whose progress bar has already run to the end, so
    /// nothing more is shown before the switch.
    /// </summary>
    public void LoadSceneImmediately(string sceneName)
    {
        PoolManager.Instance.ClearAll();
        SceneManager.LoadScene(sceneName);
    }
}
