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
        // the build to run, GAME_BUILD=IPTV or iOS (its flags in XML/DataController_<build>.xml);
        // unset, the Android phone build. The iOS build runs on an iPhone.
        DataController.Load(Environment.GetEnvironmentVariable("GAME_BUILD"));
        Application.platform = DataController.IsIos ? RuntimePlatform.IPhonePlayer : RuntimePlatform.Android;
        EngineLoop.Scenes = SceneNames;
        EngineLoop.SceneBuilder = BuildScene;
        EngineLoop.LoadScene(0);
    }

    static void BuildScene(Scene scene)
    {
        switch (scene.buildIndex)
        {
            case 0:
                // registers the game's side of the UI bridge and keeps itself across scenes
                Root<ProjectControl>("ProjectControl");
                Root<VipManager>("VipManager");
                Root<LoadingGameUI>("LoadingGameUI").gameObject.AddComponent<DontDestroy>();
                // the reward orders the SDK sends by message ("MissionOrders"), kept across scenes
                Root<MissionOrderLogic>("MissionOrderLogic").gameObject.AddComponent<DontDestroy>();
                // the equipment and role tables (002, 007), kept across scenes
                GameObject tables = Root<UIArmorManager>("GameManagers").gameObject;
                tables.AddComponent<UISkillManager>();
                tables.AddComponent<DeviceManager>();
                tables.AddComponent<RolePropertyManager>();
                tables.AddComponent<MechPropertyManager>();
                tables.AddComponent<RoleBulletPropertyManager>();
                tables.AddComponent<DontDestroy>();
                // the stages, their stories, offers and bosses (005, 009), kept across scenes
                GameObject stages = Root<ModelLevelManager>("ModelLevelManager").gameObject;
                stages.AddComponent<StoryManager>();
                stages.AddComponent<UIPushManager>();
                stages.AddComponent<UIBossActionManager>();
                stages.AddComponent<DontDestroy>();
                // the pets' models and egg rewards (006), kept across scenes (PetModelManager.Start);
                // the scene has a Spine slot a pet, left empty (loaded from Resources)
                PetModelManager pets = Root<PetModelManager>("PetModelManager");
                pets.m_PetSpines = new GameObject[3];
                pets.gameObject.AddComponent<PetRewardManager>();
                // the store's and gifts' services (009), kept across scenes: the iOS test switch,
                // the gift pop-ups, the monthly gift, and the remote control's navigation, whose UI
                // camera looks at the UI from in front and is no scene camera
                GameObject services = Root<TestIOS>("UIServices").gameObject;
                services.AddComponent<GiftsPushManager>();
                services.AddComponent<MonthGiftMgr>();
                IptvManager iptv = services.AddComponent<IptvManager>();
                services.AddComponent<DontDestroy>();
                EngineLoop.FillUnsetReferences(services);
                iptv.UICamera.enabled = false;
                iptv.UICamera.transform.position = new Vector3(0f, 0f, -1000f);
                break;
            case 1:
                // the menu's backdrop (StartSceneCtrl), which plays the opening video on a first run
                GameObject menu = GameObject.Instantiate(Resources.Load<GameObject>("MenuScene"));
                menu.name = "MenuScene";
                menu.GetComponent<StartSceneCtrl>().CGStartPrefab = Resources.Load<GameObject>("CGStartPrefab");
                // the menu's 3D preview stage (DemoSceneManager, its PreviewBox and the role render)
                GameObject stage = GameObject.Instantiate(Resources.Load<GameObject>("DemoScene"));
                stage.name = "DemoScene";
                Root<KillBeastManager>("KillBeastManager").RefreshTimeHour = new float[] { 2, 4, 8 };
                // the online reward's button (Online_Reward_Mananger), its effect lit when due
                GameObject.Instantiate(Resources.Load<GameObject>("Online_Reward_Mananger")).name = "Online_Reward_Mananger";
                break;
            case 2:
                // the level: GameControl and its managers, the player, the camera (GameScene.prefab),
                // and the levels' roads (GameScene/LevelConfigManager)
                GameObject.Instantiate(Resources.Load<GameObject>("GameScene/LevelConfigManager")).name = "LevelConfigManager";
                GameObject game = GameObject.Instantiate(Resources.Load<GameObject>("GameScene"));
                game.name = "GameScene";
                // the opening cutscene's clip (missing art) on its Animation, as long as the HUD
                // takes to come up
                StartCGCtrl cg = game.GetComponentInChildren<StartCGCtrl>();
                cg.anim.clip = cg.CGAnim;
                cg.CGAnim.length = 5f;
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
