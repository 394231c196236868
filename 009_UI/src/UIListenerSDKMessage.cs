/*
 * LoginQHSuccess and LoginQHFail set a login flag stored through PlayerUtils under HasLogin as 1
 * or 0; the static property reads it back, false when unset.
 */
using UnityEngine;

public class UIListenerSDKMessage : MonoBehaviour
{
    /// <summary>
    /// 登陆了奇虎
    /// </summary>
    public void LoginQHSuccess()
    {
        isLoginSuccess = true;
    }

    public void LoginQHFail()
    {
        isLoginSuccess = false;
    }

    public static bool isLoginSuccess
    {
        get { return PlayerUtils.GetInt("HasLogin", 0) == 1; }
        set { PlayerUtils.Save("HasLogin", value ? 1 : 0); }
    }
}
