/*
 * Click handler that opens the iOS join-group view, only on iPhone or when TestIOS testing is
 * enabled.
 */
using UnityEngine;

public class GetFuLiBtn : MonoBehaviour {

    public void OnClickToGetFuLi()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || TestIOS.instance.isTestIOS)
        {
            IOSSDKManager.instance.ShowJoinGroupView();
        }
    }
}
