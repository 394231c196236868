/*
 * Keeps role definitions and per-level role attributes, loaded from two config lists into
 * dictionaries, behind a lazily created singleton. Lookups first turn ids below 100 into ids from
 * 100 up by adding 100. getRoleLevelAttr then goes from the role's levelInfoIds to a
 * level-attribute entry. Other methods combine these with the current role id from GameDataManager
 * and with item counts and levels from ItemManager to answer unlock, level and bonus queries, and
 * load role prefabs from Resources. Initialize must run before any lookup; until then both
 * dictionaries are empty and GetRoleCount is 0.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class RoleAttr
{
    public int roleId = 0;
    public int unlockPayConfigId = 0;
    public string levelInfoIdsStr = "";
    public List<int> levelInfoIds;
    public string attr1 = "";
    public string attr2 = "";
    public string attr3 = "";
    public string attr4 = "";
    public string attr5 = "";
    public string QualityImg;
    public int oneKeyUpgradePrice = 0;
    public string skill = "";
    public string prefabName = "";
    public string name = "";

    public void Init()
    {
        if(!string.IsNullOrEmpty(levelInfoIdsStr))
        {
            // A string such as "3,4,5" appends 3, 4 and 5 to levelInfoIds, one id per role level
            // in order. An entry that fails to parse is logged and skipped, so every later id
            // moves down one level.
            string[] idS = levelInfoIdsStr.Split(',');
            int count = idS.Length;
            int id;
            for (int i = 0; i < count; i++)
            {
                if (int.TryParse(idS[i], out id))
                {
                    levelInfoIds.Add(id);
                }
                else
                {
                    Debug.LogError("解析人物等级信息出错");
                }
            }
        }
    }
}

[System.Serializable]
public class RoleLevelAttr
{
    public int id = -1;
    public float blood = 0;
    public float damage = 0;
    public float crit = 0;
    public float propDropAddRate = 0;
    public int upgradePayConfigId = 0;

    public void Init()
    {

    }
}

public class RoleManager
{
    private const string Role_Att_File_Name = "roleAttrs";
    private const string Role_Level_Attr_File_Name = "roleLevelAttrs";

    private Dictionary<int, RoleAttr> mRoleAttrs = new Dictionary<int, RoleAttr>();
    private Dictionary<int, RoleLevelAttr> mRoleLevelAttrs = new Dictionary<int, RoleLevelAttr>();
    public int curRoleLevel = 1;
    public int curRoleId;
    private float[] PropAdd = { 0.0f, 0.0f, 0.0f, 0.3f, 0.5f };

    private static RoleManager _instance;

    public void Initialize()
    {
        // 加载配置文件
        // 加载角色信息
        List<RoleAttr> roleAttrList = new List<RoleAttr>();
        // The loader fills the local list and registers OnCfgUpdateResult. Storing through the
        // indexer lets a later entry with the same roleId replace an earlier one instead of
        // throwing.
        FileUtil.loadConfig<List<RoleAttr>>(Role_Att_File_Name, ref roleAttrList, OnCfgUpdateResult, false);
        if (roleAttrList != null && roleAttrList.Count > 0)
        {
            int count = roleAttrList.Count;
            for (int i = 0; i < count; i++)
            {
                RoleAttr roleAttr = roleAttrList[i];
                roleAttr.Init();
                mRoleAttrs[roleAttr.roleId] = roleAttr;
            }
        }
        else
        {
            Debug.LogError("加载人物配置文件出错");
        }

        // 加载等级配置信息
        List<RoleLevelAttr> roleLevelAttrList = new List<RoleLevelAttr>();
        // Level entries are keyed by their own id, which is the value RoleAttr.levelInfoIds refers
        // to.
        FileUtil.loadConfig<List<RoleLevelAttr>>(Role_Level_Attr_File_Name, ref roleLevelAttrList, OnCfgUpdateResult, false);
        if (roleLevelAttrList != null && roleLevelAttrList.Count > 0)
        {
            int length = roleLevelAttrList.Count;
            for (int i = 0; i < length; i++)
            {
                RoleLevelAttr roleLevelAttr = roleLevelAttrList[i];
                roleLevelAttr.Init();
                mRoleLevelAttrs[roleLevelAttr.id] = roleLevelAttr;
            }
        }
        else
        {
            Debug.LogError("加载人物等级配置文件出错");
        }
    }

    void OnCfgUpdateResult(string cfgName)
    {
        // An update to either file reloads both, overwriting existing keys.
        if (cfgName == Role_Att_File_Name || cfgName == Role_Level_Attr_File_Name)
        {
            Initialize();
        }
    }

    public static RoleManager instance
    {
        get 
        {
            // Creates the instance on first access without loading any config; Initialize has to
            // be called separately.
            if(_instance == null)
            {
                _instance = new RoleManager();
            }
            return _instance;
        }
    }


	public float PlayerRideSharkTimeAdd()
	{
		return 0;
	}

	public float PlayerScoreAdd()
	{
		int RoleID = GameDataManager.getCurrentRoleId();
		// The bonus is tied to a fixed role id: 102 gets 0.3 and every other role gets 0.
		if (RoleID == 102)
		{
			return 0.3f;
		}
		else
		{
			return 0.0f;
		}
	}
	

	public float PlayerItemDropAdd()
	{
		int RoleID = GameDataManager.getCurrentRoleId();
		// Only role 103 gets the 0.3 drop bonus; every other role gets 0.
		if (RoleID == 103)
		{
			return 0.3f;
		}
		else
		{
			return 0.0f;
		}

	}


	public bool PlayerResurrectAdd(int resurrectCount)
	{
		if (ItemManager.instance == null)
		{
			return false;
		}

		// Also stores the current role id in curRoleId. The result is true only for role 105 when
		// resurrectCount is zero or less.
		curRoleId = GameDataManager.getCurrentRoleId();
		if (curRoleId == 105)
		{
			if (resurrectCount <= 0)
			{
				return true;
			}
		}
		return false;
	}

	public float PlayerSingleRoundCoinAdd()
	{
		if (ItemManager.instance == null)
		{
			return 0.0f;
		}

		int roleId = GameDataManager.getCurrentRoleId();
		Item roleItem = ItemManager.instance.GetItem(roleId);
		
		// Returns the blood field of the current role's level attributes. A null result from
		// getRoleLevelAttr makes the next line throw NullReferenceException.
		RoleLevelAttr roleLevelAttr = getRoleLevelAttr(roleId,roleItem.Level);

		return roleLevelAttr.blood;
	}
	

	public float PlayerUserPropTimeAdd()
	{
		if (ItemManager.instance == null)
		{
			return 0.0f;
		}
		
		int roleId = GameDataManager.getCurrentRoleId();
		Item roleItem = ItemManager.instance.GetItem(roleId);
		
		// Returns the crit field of the current role's level attributes; a null lookup throws on
		// the next line.
		RoleLevelAttr roleLevelAttr = getRoleLevelAttr(roleId, roleItem.Level);

		return roleLevelAttr.crit;
	}

    /// <summary>
    /// 根据英雄Id获取英雄属性
    /// </summary>
    /// <param name="roleId"></param>
    /// <returns></returns>
    public RoleAttr getRoleAttr(int roleId)
    {
        // Ids below 100 are read as 0-based indexes, so 2 becomes 102. The same rule repeats in
        // most methods below.
        if (roleId < 100)
        {
            roleId += 100;
        }

        if (mRoleAttrs.ContainsKey(roleId))
        {
            return mRoleAttrs[roleId];
        }
        else
        {
            // A missing id is only logged, and callers get null rather than an exception.
            Debug.LogError("没有找到ID为 ： "+roleId+" 的人物属性");
            return null;
        }
    }

    /// <summary>
    /// 根据英雄Id和等级获取英雄的等级属性
    /// </summary>
    /// <param name="roleId"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public RoleLevelAttr getRoleLevelAttr(int roleId, int level)
    {
        if (roleId < 100)
        {
            roleId += 100;
        }

        RoleAttr roleAttr = this.getRoleAttr(roleId);
        if(roleAttr!=null)
        {
            // The level is 1-based: level 1 reads levelInfoIds[0]. A level outside the list throws
            // ArgumentOutOfRangeException rather than returning null.
            int levelInfoId = roleAttr.levelInfoIds[level-1];
            if (mRoleLevelAttrs.ContainsKey(levelInfoId))
            {
                return mRoleLevelAttrs[levelInfoId];
            }
            else
            {
                Debug.LogError("没有找到角色ID为 ： "+ roleId +",等级 "+level + " 的等级属性");
            }
        }
        return null;
    }

	public GameObject getRoleModel(int roleId)
	{
        if (roleId < 100)
        {
            roleId += 100;
        }

        // Instantiates the role's model and the shared player prefab, then parents the model under
        // the player at local origin and returns the player.
        GameObject model = GetPlayerModel(roleId);
        GameObject player = GetPlayerPrefab();
        model.transform.parent = player.transform;
        model.transform.localPosition = Vector3.zero;
        return player;
	}


    /// <summary>
    /// 根据id获取模型
    /// </summary>
    /// <param name="roleId"></param>
    /// <returns></returns>
    public GameObject GetPlayerModel(int roleId)
    {
        if (roleId < 100)
        {
            roleId += 100;
        }
        // An out-of-range id is only logged and the lookup still runs; a null RoleAttr then makes
        // attr.prefabName throw.
        if (roleId < 100 || roleId > 106)
        {
            Debug.LogError("try to get modelid " + roleId);
        }

        RoleAttr attr = this.getRoleAttr(roleId);
        GameObject roleModel = Resources.Load(attr.prefabName, typeof(GameObject)) as GameObject;
        // Returns a new scene instance, unlike GetPlayerPrefab(int), which returns the asset
        // itself.
        return (GameObject)GameObject.Instantiate((GameObject)roleModel);
    }


    public GameObject GetRoleModelWithWeapon(int roleId)
    {

        if (roleId < 100)
        {
            roleId += 100;
        }
        if (roleId < 100 || roleId >= 100+GetRoleCount())
        {
            Debug.LogError("try to get modelid " + roleId);
        }
         
        // The path comes from the id rather than from prefabName: role 102 gives suffix 3.
        string modelPath = "Players/PlayerModel/PlayerPrefab" + (roleId - 100 + 1);
        return Resources.Load(modelPath, typeof(GameObject)) as GameObject;
    }

    /// <summary>
    /// 根据 roleId 获取到对应 Player预设体
    /// </summary>
    /// <param name="roleId"></param>
    /// <returns></returns>
    public GameObject GetPlayerPrefab(int roleId)
    {
        if (roleId < 100)
        {
            roleId += 100;
        }
        if (roleId < 100 || roleId > 105)
        {
            Debug.LogError("try to get modelid " + roleId);
        }

        RoleAttr attr = this.getRoleAttr(roleId);
        GameObject roleModel = Resources.Load(attr.prefabName, typeof(GameObject)) as GameObject;
        // Returns the loaded asset without instantiating it.
        return roleModel;
    }

    /// <summary>
    /// 获取单个 Player预设体
    /// </summary>
    /// <returns></returns>
    public GameObject GetPlayerPrefab()
    {
        GameObject roleModel = Resources.Load("Players/PlayerPrefab/PlayerPrefab", typeof(GameObject)) as GameObject;
        return (GameObject)GameObject.Instantiate((GameObject)roleModel);
    }

    /// <summary>
    /// 判断英雄是否解锁
    /// </summary>
    /// <param name="roleId">Role id.</param>
    public bool IsRoleUnlock(int roleId)
    {
        if (roleId < 100)
        {
            roleId += 100;
        }
		// A role counts as unlocked when its item count is above zero; ItemManager.instance must
		// already exist.
		return ItemManager.instance.GetItem(roleId).Count > 0;
	}

	/// <summary>
	/// 判断是否所有的英雄都已解锁
	/// </summary>
	/// <returns><c>true</c>, if all role unlock was ised, <c>false</c> otherwise.</returns>
	public bool IsAllRoleUnlock()
	{
		// Indexes 0 to count - 1 map to ids 100 and up in IsRoleUnlock, so this relies on role ids
		// running without gaps from 100.
		for(int i = 0; i < GetRoleCount(); i++)
		{
			if(!instance.IsRoleUnlock(i))
			{
				return false;
			}
		}
		return true;
	}

    public RoleAttr GetRoleAttrsByItemID(int _itemId)
    {
        if (_itemId < 100)
        {
            _itemId += 100;
        }
        // Unlike getRoleAttr, a missing id throws KeyNotFoundException.
        return mRoleAttrs[_itemId];
    }

	/// <summary>
	/// Gets the locked role ids.
	/// </summary>
	/// <returns>The locked role ids.</returns>
	public List<int> GetLockedRoleIds()
	{
		List<int> list = new List<int>();
		// Walks ids from 100 to 100 + count - 1, which relies on the same gap-free numbering.
		for(int i = 100; i < 100 + GetRoleCount(); i++)
		{
			if(!IsRoleUnlock(i))
			{
				list.Add(i);
			}
		}
		return list;
	}

	/// <summary>
	/// Gets a half body sprite by role id.
	/// </summary>
	/// <returns>The half body sprite.</returns>
	/// <param name="roleId">Role identifier.</param>
	public string GetHalfBodySprite(int roleId){
		// The id is not normalized here: 101 gives suffix 2, while 1 would give a negative suffix.
		return "ultraman_role_" + (roleId - 100 + 1);
	}

	/// <summary>
	/// Gets the level of the role.
	/// </summary>
	/// <returns>The role level.</returns>
	/// <param name="roleId">Role identifier.</param>
	public int GetRoleLevel(int	roleId){
        if (roleId < 100)
        {
            roleId += 100;
        }
		int lvl = ItemManager.instance.GetItem (roleId).Level;
		// A level of zero or less, as for a role not yet owned, is reported as 1.
		if (lvl <= 0) {
			lvl = 1;
		}
		return lvl;
	}

	public bool IsAllRoleUpgradeToMax () 
	{
		// Checks the five ids 0–4, which map to roles 100–104, against the fixed level 5.
		for (int i = 0; i < 5; i++) 
		{
			if (instance.GetRoleLevel (i) < 5) 
			{
				return false;
			}
		}
		return true;
	}

	public bool CanCurRoleLevelUp () 
	{
		int cruId = GameDataManager.getCurrentRoleId();
		// The current role can level up only while its level is below the constant maximum of 5.
		if (GetRoleLevel (cruId) >= GetRoleMaxLevel()) 
		{
			return false;
		}
		return true;
	}
	
	public int GetRoleMaxLevel () 
	{
		return 5;
	}

	public int GetRoleCount()
	{
		// Counts the loaded role entries, which is 0 before Initialize.
		return mRoleAttrs.Count;
	}
    
}
