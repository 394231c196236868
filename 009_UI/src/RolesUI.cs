using UnityEngine;

/// <summary>
/// 角色界面: the menu scene's way into the roles panel (DemoRolesPanel) once the camera has
/// turned to the roles.
/// </summary>
public class RolesUI
{
    public static void Show()
    {
        UIManager.instance.ShowPanel(PanelNames.DemoRolesPanel, 0);
    }
}
