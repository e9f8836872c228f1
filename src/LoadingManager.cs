/*
 * Passes a build index straight to SceneManager.LoadScene, where 2 is Game.
 */
using UnityEngine.SceneManagement;

public static class LoadingManager
{
    public static void LoadScene(int id)
    {
        SceneManager.LoadScene(id);
    }
}
