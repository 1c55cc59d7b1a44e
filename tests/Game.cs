using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts a scene on a fresh engine and an empty save folder, as the example does.</summary>
public static class Game
{
    public static void Open(int scene, int frames = 2)
    {
        Engine.Reset();
        Random.InitState(1);
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Scenes.Register();
        SceneManager.LoadScene(scene);
        Engine.Frames(frames);
    }

    public static void Reload(int scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Frames(2);
    }

    public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
}
