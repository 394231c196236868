/*
 * Fills one speaker slot of the story dialogue. Init loads a model by the entry's modelId, parents
 * it under RolePos on the UI layer, sets the name label and plays the position and background
 * tweens. PlayBack hides both tweened objects and removes every child of RolePos. A modelId of 0
 * uses the picked role, -1, -2 and -3 load fixed prefabs, and ids from 100 up to the role count
 * use role models; any other id only logs an error.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class StoryItem : MonoBehaviour
{
    public Transform RolePos;
    public UnityEngine.UI.Text NameLbl;

    public TalkContent talk;

    public GameObject Bg;
    SimpleTweenAni posAni;
	SimpleTweenAni bgAni;
	
	float delayTime = 0;

    GameObject curModel;
    
    public void Init(TalkContent tc)
    {
        NameLbl.gameObject.SetActive(true);
        posAni = RolePos.GetComponent<SimpleTweenAni>();
		bgAni = Bg.GetComponent<SimpleTweenAni>();
		// Kept only for clearPos, so its delay matches the position tween's length.
		delayTime = posAni.duration;
        
        // Read even for non-role models, because a RoleName of "0" also uses it.
        int roleId = GameDataManager.getVali(G_DataType.RolePicked);
        
        if (tc.modelId == 0)
		{
			//使用主角
            curModel = RolePos.AddChild(RoleManager.instance.GetRoleModelWithWeapon(roleId),1.0f);
			curModel.GetComponent<UIAnimatorControl>().HideOpenParticle();
			curModel.SetRecursivelyLayer(LayerMask.NameToLayer("UI"));
			StartCoroutine(playModelAni(roleId));
		}
        else if (tc.modelId == -1)
		{
			//使用宠物
            curModel = RolePos.AddChild(Resources.Load("ModelLevel/PET1") as GameObject,2f);
            curModel.SetRecursivelyLayer(LayerMask.NameToLayer("UI"));
        }
		else if(tc.modelId == -2)
		{
			//大怪兽
            curModel = RolePos.AddChild(Resources.Load("ModelLevel/guaiwu-2") as GameObject,1.5f);
            curModel.SetRecursivelyLayer(LayerMask.NameToLayer("UI"));
		}
		else if(tc.modelId == -3)
		{
			//大怪兽
            curModel = RolePos.AddChild(Resources.Load("ModelLevel/guaiwu-1") as GameObject,1.5f);
			curModel.SetRecursivelyLayer(LayerMask.NameToLayer("UI"));
		}
        else
        {
			// For example, with 3 roles the ids 100, 101 and 102 are accepted.
			if(tc.modelId >= 100 && tc.modelId < 100 + RoleManager.instance.GetRoleCount())
			{
                 curModel = RolePos.AddChild(RoleManager.instance.GetRoleModelWithWeapon(tc.modelId),1.0f);
				curModel.GetComponent<UIAnimatorControl>().HideOpenParticle();
                curModel.SetRecursivelyLayer(LayerMask.NameToLayer("UI"));
				StartCoroutine(playModelAni(tc.modelId));
			}
			else
			{
            	// No model is added, but the name label and tweens still run.
            	HowinLog.Error("没有modelId为"+tc.modelId+"的模型!");
			}
        }
        // 字符串，表示这个人
        if (tc.RoleName == "0")
        {
            NameLbl.text = ItemManager.instance.GetItem(roleId).name;
        }
        else
        {
            NameLbl.text = tc.RoleName;
        }
        posAni.PlayForward();
        bgAni.PlayForward();
        posAni.gameObject.SetActive(true);
        bgAni.gameObject.SetActive(true);
    }
	
	
	/// <summary>
	/// Waits one frame before starting the idle animation, and rechecks curModel because other
	/// calls may run during the wait.
	/// </summary>
	IEnumerator playModelAni(int modelId)
	{
		yield return new WaitForEndOfFrame();
		
		if(curModel != null)
			curModel.GetComponent<UIAnimatorControl>().PlayIdle(modelId);
	}


    public void PlayBack()
    {
        posAni.gameObject.SetActive(false);
        bgAni.gameObject.SetActive(false);
        // This removes the model added by Init as well as any other children.
        RolePos.DeleteAllChild();
    }

	public void InitTween()
	{
		
	}
	
	/// <summary>
	/// Removes the slot's children after delayTime, the position tween's duration.
	/// </summary>
	IEnumerator clearPos()
	{
		yield return new WaitForSeconds(delayTime);
		RolePos.DeleteAllChild ();	
	}

    /// <summary>
    /// Lets Init run from the inspector with the serialized talk entry.
    /// </summary>
    [ContextMenu("测试动画")]
    public void TestTween()
    {
        Init(talk);
    }
}
