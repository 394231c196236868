/*
 * Implements VipInterface: adds a UIAnimatorControl to a model and plays idle, and returns a role
 * model only for items tagged role, otherwise null.
 */
using UnityEngine;


public class VipImp : VipInterface
{
    public void PlayUISelect(GameObject player)
    {
        var animator = player.AddComponent<UIAnimatorControl>();
        animator.PlayIdle(0);
    }


    public GameObject GetModelById(int id)
    {
        Item item = ItemManager.instance.GetItem(id);
        if (item.tag == "role")
        {
            return RoleManager.instance.getRoleModel((int)id);
        }
        return null;
    }

    public void OnVIPLevelUp()
    {
    }
}
