using UnityEngine;

/// <summary>
/// 角色模型容器: a child of the player that holds the current role's model (Players/Player_N),
/// its pet and its mech. Init creates the model, joins its PlayerModelController to PlayerControl
/// and then calls back; the level starts from that callback.
/// </summary>
public class ShipsControl : MonoBehaviour
{
	public static ShipsControl instance;

	//模型的父节点
	public GameObject PlayerContainer;
	[HideInInspector]
	public PlayerModelController playerModelCtrl;
	[HideInInspector]
	public GameObject playerModel;
	[HideInInspector]
	public GameObject petModel;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// 创建角色和宠物, 完成后回调
	/// </summary>
	public void Init(CallBack_Void callback)
	{
		instance = this;
		if (PlayerContainer == null)
			PlayerContainer = gameObject;
		CreatePlayer();
		CreatePet();
		// 血量按角色等级设置 (翅膀特效来自刚创建的模型)
		Healthy healthy = PlayerControl.Instance.character.healthy;
		if (healthy != null)
			healthy.Init();
		if (callback != null)
			callback();
	}

	void CreatePlayer()
	{
		int roleIndex = GameDataManager.getCurrentRoleIndex();
		if (playerModel != null)
			Destroy(playerModel);
		playerModel = Instantiate(Resources.Load(PathConfig.PLAYER_MODEL_RESOURCE_PATH + (roleIndex + 1), typeof(GameObject))) as GameObject;
		playerModel.transform.parent = PlayerContainer.transform;
		playerModel.transform.localPosition = Vector3.zero;
		playerModel.transform.localRotation = Quaternion.identity;

		playerModelCtrl = playerModel.GetComponent<PlayerModelController>();
		if (playerModelCtrl == null)
			playerModelCtrl = playerModel.AddComponent<PlayerModelController>();
		playerModelCtrl.roleIndex = roleIndex;
		playerModelCtrl.Init(PlayerControl.Instance);
		HowinLog.Log("Player created: role " + (roleIndex + 1));
	}

	/// <summary>
	/// 游戏中升级/更换角色: 重新创建模型
	/// </summary>
	public void UpgradeRoleInGame()
	{
		CreatePlayer();
		PlayerControl.Instance.playerAnimCtrl.SetRunSpeed(PlayerControl.Instance.currentSpeed / PlayerControl.Instance.startSpeed);
		playerModelCtrl.PlayRunAni();
	}

	/// <summary>
	/// 创建当前出战的宠物, 跟在角色身边
	/// </summary>
	public void CreatePet()
	{
		if (petModel != null)
			Destroy(petModel);
		petModel = null;
		int petIndex = GameDataManager.getCurrentPetIndex();
		if (petIndex < 0 || PetModelManager.SharedPetModelManager() == null)
			return;
		petModel = PetModelManager.SharedPetModelManager().GetPetModel(petIndex, ModelType.GAME);
		if (petModel != null)
		{
			petModel.transform.parent = transform;
			petModel.transform.localPosition = Vector3.zero;
		}
	}

	/// <summary>
	/// 召唤机甲: 按存档装上武器
	/// </summary>
	public void CallMech()
	{
		playerModelCtrl.CheckWeapon();
	}
}
