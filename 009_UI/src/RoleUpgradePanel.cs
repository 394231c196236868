using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 角色升级界面: opened for one role (roleId 100 and up) from the main menu and the pause panel.
/// </summary>
public class RoleUpgradePanel : MonoBehaviour
{
    public static RoleUpgradePanel instance;

    public int roleId;
    public Button[] propertyBtns;   // one upgrade button a property, in RolePropertyId order

    void Awake()
    {
        instance = this;
        for (int i = 0; i < propertyBtns.Length; i++)
        {
            int propertyId = i;
            propertyBtns[i].onClick.AddListener(() => OnUpgradeProperty(propertyId));
        }
    }

    public void OnUpgradeProperty(int propertyId)
    {
        MusicManager.instance.PlayBtnClick();
        RolePropertyManager.instance.UpgradeProperty(roleId, propertyId, (PayPos)LogPageManager.Instance.TopPageId);
    }

    // 一键升级: every unlocked property up to the role's level
    public void OnOneKeyUpgrade()
    {
        MusicManager.instance.PlayBtnClick();
        RolePropertyManager.instance.GetRoleProperty(roleId).OnekeyUpgradeProperty(roleId, (PayPos)LogPageManager.Instance.TopPageId);
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(PanelNames.RoleUpgradePanel);
    }

    public static void Show(int roleId)
    {
        UIManager.instance.ShowPanel(PanelNames.RoleUpgradePanel);
        if (instance != null)
            instance.roleId = roleId;
    }
}
