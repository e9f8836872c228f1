using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in keeps its state in statics, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example's scenes and types its commands, as a player would.</summary>
static class Play
{
    public static void Launch(int scene, bool fresh = true)
    {
        if (fresh)
            PlayerPrefs.DeleteAll();
        Program.Launch(scene);
    }

    public static void Do(params string[] commands)
    {
        foreach (string c in commands)
            Program.Run(c);
    }

    public static T Find<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    public static bool Shown(string name)
    {
        return GameObject.Find(name);
    }

    public static string Scene
    {
        get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; }
    }
}
