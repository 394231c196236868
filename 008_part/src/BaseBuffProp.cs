/*
 * A trigger pickup that gives a timed buff to the first qualifying character that touches it, then
 * hides and comes back by itself. OnEnable shows it with the reward item and resets the respawn
 * timer. OnTriggerEnter hands the buff over and calls activeThis(false), which sets isTriggerd.
 * Update counts up while isTriggerd is set and then reactivates the pickup with the normal model.
 * activeThis keeps isTriggerd, the BoxCollider and model visibility in step. Serialize and
 * DeSerialize copy the transform, collider size and buff settings to and from BuffPropInfo.
 */
using UnityEngine;

[System.Serializable]
public class BaseBuffProp : MonoBehaviour {
	
	
	//------Editor
	public BuffPropType type;
	public int spawnID;
	
	/// <summary>
	/// 隐藏模型
	/// </summary>
	public Transform needhideModel;
	
	
	/// <summary>
	/// boss通关钥匙奖励道具
	/// </summary>
	public Transform rewardItem;
	
	/// <summary>
	/// True while the pickup is hidden. It blocks further pickups and drives the respawn countdown
	/// in Update.
	/// </summary>
	private bool isTriggerd = false;

	//---------param
	public float buffKeepDuration = 3f;
	public float showRate = 100;
	
	public bool isShow = true;
	
	public float autoCreateTime = 2f;

    public int rewardRate = 70;
	
	private float curReCreateTime = 0f;

	[HideInInspector]
	public bool isRandomRate;
    public bool isReward;
	
	[HideInInspector]
	public string money;
	
	void OnEnable()
	{
		curReCreateTime = 0;
		activeThis(true, true);
		// Random.Range with ints returns 0 to 99, so a rewardRate of 70 gives true for 70 of the
		// 100 values.
		isRandomRate = Random.Range(0,100) < rewardRate;
	}
	
	/// <summary>
	/// isActive false hides every model and disables the collider. isActive true shows either the
	/// reward item or the normal model, chosen by isRewardItem. When rewardItem is assigned,
	/// needhideModel must also be assigned.
	/// </summary>
	void activeThis(bool isActive, bool isRewardItem)
	{
		isTriggerd = !isActive;
		GetComponent<BoxCollider>().enabled = isActive;
		//需要隐藏模型
		if(rewardItem != null)
		{
			if(!isActive)
			{
				needhideModel.gameObject.SetActive(false);
				rewardItem.gameObject.SetActive(false);
			}
			else
			{
				needhideModel.gameObject.SetActive(!isRewardItem);
				rewardItem.gameObject.SetActive(isRewardItem);
			}
		}
		else
		{
			if(needhideModel != null)
				needhideModel.gameObject.SetActive(isActive);
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(isTriggerd)
			return;

        // && binds before ||, so this passes for an object tagged Player and named "Player", or
        // for any Npc-tagged object. Either one must carry a CharacterControl.
        if (other.CompareTag("Player") && other.gameObject.name == "Player" || other.CompareTag("Npc"))//如果碰的是玩家角色的话。。。
        {
            CharacterControl cc = other.GetComponent<CharacterControl>();

            // A character that already holds a buff leaves the pickup untouched, so it stays
            // available to others.
            if (!cc.isBuffProp)
            {
                cc.SetBuffProp(type, buffKeepDuration);
                HowinLog.Log("OnCharacterGotBuff:" + other.name + "__" + type);
                activeThis(false, false);
            }
        }
	}
	
	void Update () {
		if(isTriggerd)
		{
			curReCreateTime += Time.deltaTime;
			// With autoCreateTime 2, the pickup reappears about 2 seconds of game time after it is
			// taken.
			if(curReCreateTime >= autoCreateTime)
			{
				curReCreateTime = 0;
				isReward = false;
				activeThis(true, false);
			}
		}
	}
	
	public BuffPropInfo Serialize()
	{
		return new BuffPropInfo{
			localPosition = transform.localPosition,
			localRotation = transform.localRotation,
			localScale = transform.localScale,
			spawnID = spawnID,
			type = type,
			colliderSize = GetComponent<BoxCollider>().size,
			buffKeepDuration = this.buffKeepDuration,
			showRate = this.showRate,
			isShow = isShow
		};
	}
	
	public void DeSerialize(BuffPropInfo info)
	{
		Transform tran = transform;
		tran.localPosition = info.localPosition;
		tran.localRotation = info.localRotation;
		tran.localScale = info.localScale;
		
		BoxCollider collider = GetComponent<BoxCollider>();
		collider.size = info.colliderSize;
		
		buffKeepDuration = info.buffKeepDuration;
		showRate = info.showRate;
		isShow = info.isShow;
		type = info.type;
		
		// Clearing isTriggerd lets triggers register again and stops the respawn countdown.
		// Collider and model visibility change only through activeThis.
		isTriggerd = false;
	}
}
