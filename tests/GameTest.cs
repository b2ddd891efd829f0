using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the example's build list afresh and keeps what the host prints.
/// </summary>
public abstract class GameTest
{
    protected readonly List<string> printed = new List<string>();

    protected GameTest()
    {
        Scenes.Setup();
        Host.Print = printed.Add;
    }

    /// <summary>
    /// Loads a build scene at once, after the splash's objects that stay (the sound manager with its
    /// clips), and runs its first frame (Start).
    /// </summary>
    protected static void Load(int index)
    {
        Host.LoadNow(0);
        Host.LoadNow(index);
        Host.Frame(Program.FRAME);
    }

    protected static void Run(params string[] commands)
    {
        foreach (string c in commands)
        {
            Program.Run(c);
        }
    }

    protected static T Get<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    protected static string Frame(exSprite s)
    {
        return s.atlas.elements[s.index].name;
    }

    protected static string Scene()
    {
        return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
    }
}
