/*
 * Forwards animation event calls from the model to its parent or grandparent by SendMessage, and
 * shakes the demo scene camera with DOTween. UIArmorModelController.PlaySelect adds this component
 * to its animator's object.
 */
using UnityEngine;
using DG.Tweening;

public class PlayerModelAniListener : MonoBehaviour
{
    public void ShowRoleEffect()
    {
        // Plain SendMessage requires a receiver, so Unity logs an error if the parent has no
        // matching method; the calls that use DontRequireReceiver stay silent.
        transform.parent.SendMessage("ShowRoleEffect");
    }
    public void ShowBakeEffect()
    {
        transform.parent.SendMessage("ShowRoleEffect");
    }

    public void ShowExistPar()
    {
        HowinLog.Log("showexitpar1");
        transform.parent.SendMessage("ShowExistPar");
    }
    public void HideExistPar()
    {
        HowinLog.Log("hideexitpar1");
        transform.parent.SendMessage("HideExistPar");
    }
    public void ShakeCamera()
    {
        HowinLog.Log("ShakeCamera");

        if (DemoSceneManager.instance != null)
        {
            DemoSceneManager.instance.scCamera.transform.DOShakePosition(1f, 5f);
        }
    }
    public void ShaderAniOver()
    {
        transform.parent.parent.SendMessage("ShaderAniOver",  SendMessageOptions.DontRequireReceiver );
    }
    public void HideAni()
    {
        HowinLog.Log("HideAni");
        transform.parent.SendMessage("HideAni",  SendMessageOptions.DontRequireReceiver );
    }
    public void ShowAni()
    {
        HowinLog.Log("ShowAni");
        transform.parent.parent.SendMessage("ShowAni",  SendMessageOptions.DontRequireReceiver );
    }
}
