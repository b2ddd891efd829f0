using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Shows the loading screen prefab, if any, and loads a scene.
/// </summary>
public static class Loader
{
    public static void LoadScene(GameObject loaderPrefab, string name)
    {
        ShowLoader(loaderPrefab);
        SceneManager.LoadScene(name);
    }

    public static void LoadScene(GameObject loaderPrefab, int index)
    {
        ShowLoader(loaderPrefab);
        SceneManager.LoadScene(index);
    }

    static void ShowLoader(GameObject loaderPrefab)
    {
        if (loaderPrefab != null)
        {
            Object.Instantiate(loaderPrefab);
        }
    }
}
