using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuExample : MonoBehaviour
{

    /// <summary>
    /// Loads scene
    /// </summary>
    /// <param name="sceneName"></param>
    public void ChangeScene(string sceneName)
    {
        // Loads in single mode, which replaces the current scene. sceneName must be in the build
        // settings.
        SceneManager.LoadScene(sceneName);
    }


}
