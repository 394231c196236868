/*
 * Loads, caches and instantiates pet prefabs and models, and acts as a singleton that survives
 * scene loads and is reached through SharedPetModelManager. Initialize sizes four parallel arrays
 * indexed by pet slot. It fills them from Resources, or, for every slot after the first, from
 * asset bundles downloaded one at a time through the shared m_PetAssetFromWWW. Each Get method
 * maps an id of 31 or more down by 31, then instantiates from the cached arrays or from Resources.
 * InitAllPetPrefabs later fills the slots that are still empty, reports progress through loadIndex
 * and a callback, and CancelDownLoadPetAsset stops the download in flight.
 */
using System.Collections;
using UnityEngine;

public class PetModelManager : MonoBehaviour
{
    public const string PREFAB_PATH = "Pets/";
    public const string Pet_PREFAB_PATH = "Pets/Prefab/";
    public const string Model_PATH = "Pets/Model/";
    public const string PetSpine_PATH = "Pets/PetSpine/";
    /// <summary>
    /// Appended to the configured server URL in Initialize, so a base of "base/" becomes
    /// "base/V1/".
    /// </summary>
    public string VERSION = "V1";
    public bool isLoadLocal;
    public GameObject m_EggPrefab;
    public GameObject m_SuperEggPrefab;
    public GameObject m_EggShadowPrefab;
    /// <summary>
    /// These four arrays share one index, the pet slot, which is the id after any 31 offset is
    /// removed; InitPetPrefabs gives them all the same length.
    /// </summary>
    public GameObject[] m_PetModels;
    public GameObject[] m_PetGameModels;
    public GameObject[] m_PetPrefabs;
    public GameObject[] gamePetPrefabs;
    /// <summary>
    /// A single download handle shared by every loading coroutine; LoadModelFormWWW reads whatever
    /// it holds, so only one download can be in progress at a time.
    /// </summary>
    public WWW m_PetAssetFromWWW;
    private static PetModelManager m_Instance;
    /// <summary>
    /// Set to 31 plus the slot during the initial load, so slot 2 gives 33.
    /// </summary>
    public int curLoadId = 0;
    public GameObject[] m_PetSpines;

    private string m_ServerURL = "http://assets.example/u3d/GameModules/Pet/226/";

    private LoadModelCallBack m_LoadModelcb;

    /// <summary>
    /// Counts downloads finished in the current InitAllPetPrefab_Cor pass; GetLoadIndex exposes it.
    /// </summary>
    private int loadIndex;

    public delegate void LoadModelCallBack();

    /// <summary>
    /// 1 or 2 tells CancelDownLoadPetAsset which named coroutine to stop; 0 means none.
    /// </summary>
    private int coroutineId = 0;

    public void Awake()
    {
        // The static instance is set here, so SharedPetModelManager returns null until Awake has
        // run.
        m_Instance = this;
    }

    //----------------------------------------------------------------
    public void Start()
    {
        DontDestroyOnLoad(this);
    }

    public static PetModelManager SharedPetModelManager()
    {
        return m_Instance;
    }

    //----------------------------------------------------------------
    public void Initialize()
    {
        InitPetPrefabs();
        // Requires PetManager's configs to be ready; the configured URL replaces the default
        // before VERSION is appended.
        m_ServerURL = PetManager.SharedPetManager().m_PetConfigs.ServerURL;
        m_ServerURL = m_ServerURL + VERSION + "/";
    }

    //------------------
    private void InitPetPrefabs()
    {
        // Work proceeds only when the array exists and is empty; once filled, its length is
        // nonzero, so repeat calls do nothing.
        if (m_PetModels == null || m_PetModels.Length != 0)
        {
            return;
        }

        int petTotalCount = PetManager.SharedPetManager().m_PetConfigs.m_TotalPetCount;

        m_PetPrefabs = new GameObject[petTotalCount];
        m_PetModels = new GameObject[petTotalCount];
        gamePetPrefabs = new GameObject[petTotalCount];
        m_PetGameModels = new GameObject[petTotalCount];

        // isLoadLocal chooses between loading everything synchronously from Resources and the
        // coroutine that downloads bundles.
        if (!isLoadLocal)
        {
            StartCoroutine("InitPetPrefab_Cor");
        }
        else
        {
            for (int i = 0; i < m_PetPrefabs.Length; i++)
            {
                m_PetPrefabs[i] = Resources.Load(PREFAB_PATH + "Prefab/Pet_UI_" + (i + 1), typeof(GameObject)) as GameObject;

                gamePetPrefabs[i] = Resources.Load(PREFAB_PATH + "Prefab/Pet_Game_" + (i + 1), typeof(GameObject)) as GameObject;
                // In local mode both model arrays get the same Model/Pet_Game_n asset.
                m_PetModels[i] = Resources.Load(PREFAB_PATH + "Model/Pet_Game_" + (i + 1), typeof(GameObject)) as GameObject;
                m_PetGameModels[i] = Resources.Load(PREFAB_PATH + "Model/Pet_Game_" + (i + 1), typeof(GameObject)) as GameObject;
            }
        }
    }

    private IEnumerator InitPetPrefab_Cor()
    {
        for (int i = 0; i < m_PetPrefabs.Length; i++)
        {
            curLoadId = 31 + i;
            m_PetPrefabs[i] = Resources.Load(PREFAB_PATH + "Prefab/Pet_UI_" + (i + 1), typeof(GameObject)) as GameObject;

            gamePetPrefabs[i] = Resources.Load(PREFAB_PATH + "Prefab/Pet_Game_" + (i + 1), typeof(GameObject)) as GameObject;

            // Slot 0 always comes from Resources and is never downloaded.
            if (i == 0)
            {
                m_PetModels[i] = m_PetGameModels[i] = Resources.Load(PREFAB_PATH + "Model/Pet_Game_" + (i + 1), typeof(GameObject)) as GameObject;
                Resources.UnloadUnusedAssets();
                continue;
            }

            PetAttribute petAttr = PetManager.SharedPetManager().GetPetAttribute(i);

            // A pet with no age is skipped unless the atlas is loaded; its slots stay null until
            // InitAllPetPrefabs fills them.
            if (petAttr.m_Age <= 0 && !PetManager.SharedPetManager().IsPetAtlasLoad)
            {
                continue;
            }

            // Unity caches the bundle by URL and version, so raising the configured version forces
            // a fresh download.
            m_PetAssetFromWWW = WWW.LoadFromCacheOrDownload(m_ServerURL + GetPetAssetBundleFileName(i), petAttr.m_Config.m_Version);

            // The coroutine waits for the download to finish before reading the bundle; the next
            // pet starts only after this one is done.
            yield return m_PetAssetFromWWW;
            LoadModelFormWWW(i);
        }
    }

    public void LoadModelFormWWW(int petid)
    {
        // An empty error means success; on failure both slots stay null, which IsAllPetLoaded and
        // GetNullModelCount then report.
        if (string.IsNullOrEmpty(m_PetAssetFromWWW.error))
        {
            m_PetModels[petid] = m_PetAssetFromWWW.assetBundle.LoadAsset("Pet_UI_" + (petid + 1)) as GameObject;

            m_PetGameModels[petid] = m_PetAssetFromWWW.assetBundle.LoadAsset("Pet_Game_" + (petid + 1)) as GameObject;
        }
        else
        {
            Debug.LogError("LoadFromCache ----->" + m_ServerURL + GetPetAssetBundleFileName(petid) + " Error. " + m_PetAssetFromWWW.error);
        }
    }

    public string GetPetAssetBundleFileName(int petId)
    {
        // Id 33 becomes slot 2 and yields "pet3.unity3d"; id 0 yields "pet1.unity3d".
        if (petId >= 31)
        {
            petId -= 31;
        }

        return "pet" + (petId + 1) + ".unity3d";
    }

    public GameObject GetPetEggModel(int id)
    {
        GameObject newModel = null;
        if (id >= 31)
        {
            id -= 31;
        }

        if (m_EggPrefab == null)
        {
            m_EggPrefab = Resources.Load("Pets/PetEgg", typeof(GameObject)) as GameObject;
        }

        if (m_EggPrefab != null)
        {
            newModel = Instantiate(m_EggPrefab) as GameObject;
            newModel.name = "PetEgg";
            Resources.UnloadUnusedAssets();
            return newModel;
        }
        else
        {
            return null;
        }
    }

    public GameObject GetPetShadowModel(int id)
    {
        if (id >= 31)
        {
            id -= 31;
        }
        // Unlike the egg method above, this loads a prefab per pet: slot 1 loads "Pets/PetEgg2".
        var prefab = Resources.Load("Pets/PetEgg" + (id + 1), typeof(GameObject)) as GameObject;
        var go = Instantiate(prefab) as GameObject;
        go.name = "PetEgg";
        Resources.UnloadUnusedAssets();

        return go;
    }

    public GameObject GetUIPetShadow(int id)
    {
        if (id >= 31)
        {
            id -= 31;
        }
        var prefab = Resources.Load("Pets/Pet_UI_Egg_" + (id + 1), typeof(GameObject)) as GameObject;
        var go = Instantiate(prefab) as GameObject;
        go.name = "PetEgg";
        Resources.UnloadUnusedAssets();

        return go;
    }

    public GameObject GetSuperPetEggModel(int id)
    {
        GameObject newModel = null;
        if (id >= 31)
        {
            id -= 31;
        }

        if (m_SuperEggPrefab == null)
        {
            m_SuperEggPrefab = Resources.Load("Pets/SuperEgg", typeof(GameObject)) as GameObject;
        }

        if (m_SuperEggPrefab != null)
        {
            newModel = Instantiate(m_SuperEggPrefab) as GameObject;
            newModel.name = "PetEgg";
            Resources.UnloadUnusedAssets();
            return newModel;
        }
        else
        {
            return null;
        }
    }

    public GameObject GetPetEggShadowModel(int id)
    {
        GameObject newModel = null;
        if (id >= 31)
        {
            id -= 31;
        }

        if (m_EggShadowPrefab == null)
        {
            m_EggShadowPrefab = Resources.Load("Pets/PetEggShadow", typeof(GameObject)) as GameObject;
        }

        if (m_EggShadowPrefab != null)
        {
            newModel = Instantiate(m_EggShadowPrefab) as GameObject;
            newModel.name = "PetEgg";
            Resources.UnloadUnusedAssets();
            return newModel;
        }
        else
        {
            return null;
        }
    }

    public GameObject GetCurUIPetModel()
    {
        return GetUIPetModel(PetManager.SharedPetManager().GetSelectedPetId());
    }

    public GameObject GetUIPetModel(int id)
    {
        return GetPetModel(id, ModelType.UI);
    }

    public GameObject GetCurPetModel()
    {
        return GetPetModel(PetManager.SharedPetManager().GetSelectedPetId());
    }

    /// <summary>
    /// Returns null while the pet's model slot is empty, so callers must check the result before
    /// using it.
    /// </summary>
    public GameObject GetPetModel(int id, ModelType type = ModelType.UI)
    {
        if (id >= 31)
        {
            id -= 31;
        }

        PetAttribute petAttr = PetManager.SharedPetManager().GetPetAttribute(id);

        if (m_PetModels[id] == null)
        {
            return null;
        }

        if (id >= 0 && id < m_PetModels.Length && m_PetModels[id] != null)
        {
            // The UI variant wraps the game model in the UI prefab, initializes its animation
            // controller and moves it to the UI layer; the game variant wraps it in the game
            // prefab and sends AutoFit instead.
            if (type == ModelType.UI)
            {
                GameObject prefabModel = Instantiate(m_PetPrefabs[id]) as GameObject;
                GameObject attackModel = Instantiate(m_PetGameModels[id]) as GameObject;
                // Parenting first and then resetting the local transform puts the model exactly at
                // the prefab's origin with unit scale.
                attackModel.transform.parent = prefabModel.transform;
                attackModel = InitChildModelTransform(attackModel);
                prefabModel.GetComponent<PetAnimsCtrl>().Init();
                return InitUIModel(prefabModel);
            }
            else
            {
                GameObject prefabModel = Instantiate(gamePetPrefabs[id]) as GameObject;
                GameObject attackModel = Instantiate(m_PetGameModels[id]) as GameObject;
                attackModel.transform.parent = prefabModel.transform;
                attackModel = InitChildModelTransform(attackModel);
                // SendMessage with the default options logs an error if no component on the prefab
                // handles AutoFit.
                prefabModel.SendMessage("AutoFit");
                return prefabModel;
            }
        }
        else
        {
            return null;
        }
    }

    private GameObject InitChildModelTransform(GameObject model)
    {
        model.transform.localPosition = Vector3.zero;
        model.transform.localRotation = Quaternion.identity;
        model.transform.localScale = Vector3.one;
        return model;
    }

    public GameObject InitUIModel(GameObject model)
    {
        // Expects the model's first child to have a direct child named "cushion"; when one is
        // found, its mesh is made visible.
        Transform tf = model.transform.GetChild(0).FindChild("cushion");

        if (tf != null)
        {
            tf.GetComponent<MeshRenderer>().enabled = true;
        }

        if (model != null)
            GameUtil.SetGameObjectLayer(model, LayerMask.NameToLayer("UI"));
        return model;
    }

    public GameObject GetPetModelInLevel(int id, ModelType type = ModelType.UI)
    {
        if (id >= 31)
        {
            id -= 31;
        }

        // While a pet's game model is not yet downloaded, a "Pets/Pet_UI_Egg_n" placeholder stands
        // in for it; the id is already below 31, so GetUIPetShadow uses it unchanged.
        if (m_PetGameModels[id] == null)
        {
            return GetUIPetShadow(id);
        }
        else
        {
            return GetPetModel(id, type);
        }
    }

    private IEnumerator LoadPetAsset(int petID)
    {
        if (petID >= 31)
        {
            petID -= 31;
        }

        string fileName = GetPetAssetBundleFileName(petID);
        coroutineId = 1;
        m_PetAssetFromWWW = WWW.LoadFromCacheOrDownload(m_ServerURL + fileName,
            PetManager.SharedPetManager().GetPetAttribute(petID).m_Config.m_Version);

        yield return m_PetAssetFromWWW;
        LoadModelFormWWW(petID);
    }

    public void InitAllPetPrefabs(LoadModelCallBack callBack)
    {
        m_LoadModelcb = callBack;
        // The string overload is used so CancelDownLoadPetAsset can stop this coroutine by name.
        StartCoroutine("InitAllPetPrefab_Cor");
    }

    private IEnumerator InitAllPetPrefab_Cor()
    {
        for (int i = 0; i < m_PetPrefabs.Length; i++)
        {
            if (i == 0)
            {
                loadIndex = 0;
            }

            // Slots already holding a model are skipped, so only missing pets are downloaded and
            // loadIndex counts only those.
            if (m_PetModels[i] != null)
            {
                continue;
            }

            PetAttribute petAttr = PetManager.SharedPetManager().GetPetAttribute(i);

            coroutineId = 2;
            m_PetAssetFromWWW = WWW.LoadFromCacheOrDownload(m_ServerURL + GetPetAssetBundleFileName(i), petAttr.m_Config.m_Version);

            yield return m_PetAssetFromWWW;
            // loadIndex rises before the result is checked, so it counts failed downloads as well.
            loadIndex++;
            LoadModelFormWWW(i);
        }

        // The callback runs only after the loop completes; if the coroutine is stopped by
        // CancelDownLoadPetAsset, it never runs.
        if (m_LoadModelcb != null)
        {
            m_LoadModelcb();
        }
    }

    public int GetLoadIndex()
    {
        return loadIndex;
    }

    public void CancelDownLoadPetAsset()
    {
        // The current download is disposed whichever coroutine owns it; with coroutineId 0,
        // nothing else happens.
        m_PetAssetFromWWW.Dispose();

        if (coroutineId == 1)
        {
            StopCoroutine("LoadPetAsset");
            coroutineId = 0;
        }
        else if (coroutineId == 2)
        {
            StopCoroutine("InitAllPetPrefab_Cor");
            coroutineId = 0;
        }
    }

    /// <param name="petId"></param>
    /// <returns></returns>
    public bool IsLoadPetModel(int petId)
    {
        // Expects an id of 31 or more: id 35 checks slot 4.
        return m_PetGameModels[petId - 31] != null;
    }

    public bool IsAllPetLoaded()
    {
        // m_PetPrefabs and m_PetModels have the same length after InitPetPrefabs, so this walks
        // every model slot.
        for (int i = 0; i < m_PetPrefabs.Length; i++)
        {
            if (m_PetModels[i] == null)
            {
                return false;
            }
        }

        return true;
    }

    public int GetNullModelCount()
    {
        int count = 0;
        for (int i = 0; i < m_PetModels.Length; i++)
        {
            if (m_PetModels[i] == null)
            {
                count++;
            }
        }

        return count;
    }

    public GameObject getPetSpine(int id)
    {
        GameObject _obj = null;
        if (id >= 31)
            id -= 31;
        // The cached spine array is used first; otherwise the prefab is loaded from
        // "Pets/PetSpine/petN", where N is the slot plus one.
        if (m_PetSpines[id] != null)
        {
            _obj = Instantiate(m_PetSpines[id]) as GameObject;
        }
        else
        {
            string path = PetSpine_PATH + "pet" + (id + 1);
            GameObject prefab = Resources.Load(path, typeof(GameObject)) as GameObject;
            if (prefab == null)
            {
                Debug.LogError(path + " does not exist.");
            }
            _obj = Instantiate(prefab) as GameObject;

            Resources.UnloadUnusedAssets();
        }
        _obj.name = "PetSpine";

        return _obj;
    }
}
