/*
 * Shows a skill splash for a role or weapon item. Init turns on the matching picture and loads the
 * caption sprite. Once enabled, the panel waits desTime seconds, resumes the game through
 * LTUIInterface and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameSkillPanel : MonoBehaviour 
{

    public GameObject[] roleIms;

    public GameObject[] armorIms;

    public float desTime = 2f;

    public Image skillTextImage;



    public void Init(int itemId)
    {
        Item item = ItemManager.instance.GetItem(itemId);
        this.transform.localPosition = new Vector3(0,0,-500);
        int id ;
        //角色
        if(item.tag == "role")
        {
            // Role ids are offset from 100: item 101 turns on roleIms[1] and loads sprite
            // roleSkill2. An id below 100, or one past the array, throws here.
            id = itemId - 100; 
            roleIms[id].SetActive(true);

            ImageUtil.SetSprite(skillTextImage, "roleSkill" + ( id+ 1 ));
        }
        //武器
        else
        {
            // Any tag other than role is handled as a weapon, offset from 1100: item 1100 turns on
            // armorIms[0] and loads armorSkill1.
            id = itemId - 1100;
            armorIms[id].SetActive(true);

            UIArmorConfig armorConfig =  UIArmorManager.instance.GetArmorConfig(id + 1100);
            UISkillConfig skillConfig = UISkillManager.instance.GetSkillConfig(armorConfig.mainSkillId);

            ImageUtil.SetSprite(skillTextImage, "armorSkill" + (id +1 ));
        }

        skillTextImage.SetNativeSize();
    }

    void OnEnable()
    {
        this.Invoke("DestroyObj",desTime);
    }

    void DestroyObj( )
    {
        //继续游戏
        LTUIInterface.instance.ResumeGame();
        Destroy(this.gameObject);
    }
	
}
