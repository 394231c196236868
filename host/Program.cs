// The start: plays the engine's part. It loads the boot scene, runs frames for the seconds given
// (`dotnet run --project host -- 10`), and whenever the game loads a scene it creates that scene's
// root objects, the first-commit components that nothing in the code creates.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static readonly string[] SceneNames = { "Loading", "Menu", "Game" };

    public static void Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 5f;
        Start();
        EngineLoop.Run(seconds);
        Debug.Log("[host] ran " + seconds + " s; scene " + SceneManager.GetActiveScene().name);
    }

    // a fresh engine with the boot scene loaded
    public static void Start()
    {
        EngineLoop.Reset();
        EngineLoop.Scenes = SceneNames;
        EngineLoop.SceneBuilder = BuildScene;
        EngineLoop.LoadScene(0);
    }

    static void BuildScene(Scene scene)
    {
        switch (scene.buildIndex)
        {
            case 0:
                Root<VipManager>("VipManager");
                Root<LoadingGameUI>("LoadingGameUI").gameObject.AddComponent<DontDestroy>();
                break;
        }
    }

    // a root object with its component, the unset references filled as the editor's scene has them
    static T Root<T>(string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        T component = go.AddComponent<T>();
        EngineLoop.FillUnsetReferences(go);
        go.SetActive(true);
        return component;
    }
}
