/*
 * Loads the named scene in single mode, which closes all currently loaded scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneNavigation : MonoBehaviour
{
    public void GoToScene(string name)
    {
        SceneManager.LoadScene(name, LoadSceneMode.Single);
    }
}
