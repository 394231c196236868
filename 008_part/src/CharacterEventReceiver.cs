using UnityEngine;

/// <summary>
/// 角色事件接收: turns the game's character events into the player's reactions — a hurt event
/// takes health through Healthy (not while invincible, shielded or dead), the death event stops
/// the character, a state change event switches its movement state, and touching a harmful
/// obstacle hurts it.
/// </summary>
public class CharacterEventReceiver : MonoBehaviour
{
	//撞到障碍物的伤害
	public float obstacleDamage = 1f;

	CharacterControl characterCtrl;
	Character character;

	void Start()
	{
		characterCtrl = GetComponent<CharacterControl>();
		character = GetComponent<Character>();
	}

	void OnEnable()
	{
		GameEventDispatcher.addListener(CharacterGetHurtEvent.Name, OnGetHurt);
		GameEventDispatcher.addListener(CharacterDieEvent.Name, OnDie);
		GameEventDispatcher.addListener(CharacterStateChangeEvent.Name, OnStateChange);
	}

	void OnDisable()
	{
		GameEventDispatcher.removeListener(CharacterGetHurtEvent.Name, OnGetHurt);
		GameEventDispatcher.removeListener(CharacterDieEvent.Name, OnDie);
		GameEventDispatcher.removeListener(CharacterStateChangeEvent.Name, OnStateChange);
	}

	bool IsProtected()
	{
		if (character.isDead || character.isInvicinble || character.isShield)
			return true;
		PlayerControl player = characterCtrl as PlayerControl;
		return player != null && player.attackCtrl != null && player.attackCtrl.isShield;
	}

	/// <summary>
	/// 受到伤害 (怪物、子弹、炸弹都发这个事件, 只有玩家受伤)
	/// </summary>
	public void OnGetHurt(object sender, GameEvent evt)
	{
		if (!characterCtrl.IsPlayer || !Master.IsGameRun)
			return;
		if (IsProtected())
			return;
		CharacterGetHurtEvent hurtEvt = evt as CharacterGetHurtEvent;
		character.healthy.OnHurt(hurtEvt.damage, Character.InvicinbleTime, characterCtrl);
	}

	/// <summary>
	/// 撞到伤人的障碍物
	/// </summary>
	public void OnCharacterGetObstacle()
	{
		GameEventDispatcher.dispatcherEvent(characterCtrl, new CharacterGetHurtEvent(obstacleDamage, true));
	}

	public void OnDie(object sender, GameEvent evt)
	{
		if (sender as CharacterControl != characterCtrl)
			return;
		characterCtrl.OnDead();
	}

	public void OnStateChange(object sender, GameEvent evt)
	{
		CharacterStateChangeEvent changeEvt = evt as CharacterStateChangeEvent;
		if (changeEvt.playerControl != characterCtrl)
			return;
		characterCtrl.SetCharacterState(changeEvt);
	}
}
