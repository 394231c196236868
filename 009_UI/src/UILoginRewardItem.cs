/*
 * One daily-reward slot: Init sets the claimed marker, icon and localized name, then CreateModel
 * may replace the icon with a 3D role, pet or weapon model chosen by item id range.
 * ShowGetRewardAni moves an object built from the icon toward a point while shrinking it away.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UILoginRewardItem : MonoBehaviour
{
    public GameObject HasGetObj;//已领取
    public Image Icon;//奖励物品展示物品

    public Text rewardName;

    public Transform RolePos;        //玩家角色位
    public Transform PetPos;    //宠物位置
    public Transform WeaponPos;    //武器位置

    private GameObject aniObj;

    public void Init(UILoginRewardConfig config, int getAttr)
    {
        HasGetObj.SetActive(getAttr == 2);
        Icon.gameObject.SetActive(true);
        ImageUtil.SetSprite(Icon, config.SpriteName);
        rewardName.text = LanguageManager.GetString(config.Name);
    }

    /// <summary>
    /// The target is converted into this item's space by subtracting its local position; the move
    /// and the shrink both take one second, and the object is destroyed when the move completes.
    /// </summary>
    public void ShowGetRewardAni(Vector3 target)
    {
        aniObj = transform.AddChild(Icon.gameObject, 1);
        aniObj.transform.DOLocalMove(target - transform.localPosition, 1).OnStepComplete(DestroyAniObj);
        aniObj.transform.DOScale(Vector3.zero, 1);
    }

    private void DestroyAniObj()
    {
        if (aniObj != null)
        {
            Destroy(aniObj);
        }
    }

    /// <summary>
    /// Clears all three anchors first so a slot never keeps an earlier model; an id outside every
    /// range leaves the icon that Init made visible.
    /// </summary>
    public void CreateModel(int itemid)
    {
        if (RolePos != null) RolePos.transform.DeleteAllChild();
        if (PetPos != null) PetPos.transform.DeleteAllChild();
        if (WeaponPos != null) WeaponPos.transform.DeleteAllChild();

        // Role ids start at 100, so a role model plays select animation index itemid minus 100.
        if (itemid >= 100 && itemid < 100 + RoleManager.instance.GetRoleCount()) //角色
        {
            GameObject go = RolePos.AddChild(RoleManager.instance.GetRoleModelWithWeapon(itemid), 1);
            go.SetRecursivelyLayer(LayerMask.NameToLayer("UI"));
            UIAnimatorControl anim = go.GetComponent<UIAnimatorControl>();
            anim.PlaySelectNow(itemid - 100);
            Icon.gameObject.SetActive(false);
        }
        else if (itemid >= 31 && itemid < 31 + PetManager.SharedPetManager().GetPetCount()) //宠物
        {
            GameObject go = PetModelManager.SharedPetModelManager().GetPetModel(itemid);
            go.transform.SetParentAndInit(PetPos);
            PetAnimsCtrl anim = go.GetComponent<PetAnimsCtrl>();
            if (anim != null) anim.PlayUISelect(itemid, false);
            Icon.gameObject.SetActive(false);
        }
        else if (itemid >= 850 && itemid < 850 + EquipManagerV2.instance.GetEquipCount()) //武器
        {
            // A weapon id maps to a role id, so 850 gives role 100 and 852 gives role 102; that
            // role's model is shown after EquipWeapon(false).
            int roleid = itemid - 850 + 100;
            GameObject go = WeaponPos.AddChild(RoleManager.instance.GetRoleModelWithWeapon(roleid), 1);
            go.SetRecursivelyLayer(LayerMask.NameToLayer("UI"));
            UIAnimatorControl anim = go.GetComponent<UIAnimatorControl>();
            anim.EquipWeapon(false);
            anim.PlaySelectNow(roleid - 100);
            Icon.gameObject.SetActive(false);
        }
    }
}
