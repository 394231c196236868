using UnityEngine;

/// <summary>
/// 角色升级界面: opened for one role (roleId 100 and up) from the main menu and the pause panel.
/// </summary>
public class RoleUpgradePanel : MonoBehaviour
{
    public static RoleUpgradePanel instance;

    public int roleId;

    void Awake()
    {
        instance = this;
    }

    public static void Show(int roleId)
    {
        UIManager.instance.ShowPanel(PanelNames.RoleUpgradePanel);
        if (instance != null)
            instance.roleId = roleId;
    }
}
