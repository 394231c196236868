/*
 * Extension methods on UIManager that spawn a new AlertItem tip under AlertTipPanel after making
 * room among the existing tips. With showSingle, every existing tip is destroyed. Otherwise, tips
 * still appearing are retargeted upward and tips already showing are pushed up one tip height. The
 * second overload also applies the caller's from, stay and to positions to every existing tip and
 * to the new one.
 */
using UnityEngine;
using System.Collections.Generic;

public static class UIManagerExtension
{
    public static void showMyTips(this UIManager um, string tips, bool showSingle = false)
    {
        // childCount is read once. Destroy only takes effect after the current frame's update, so
        // GetChild(i) stays valid throughout these loops.
        int childCount = um.AlertTipPanel.transform.childCount;
        if (childCount > 0)
        {
            if (showSingle)
            {
                for (int i = 0; i < childCount; i++)
                {
                    GameObject.Destroy(um.AlertTipPanel.transform.GetChild(i).gameObject);
                }
            }
            else
            {
                for (int i = 0; i < childCount; i++)
                {
                    Transform trans = um.AlertTipPanel.transform.GetChild(i);
                    AlertItem scriSwitchItem = trans.GetComponent<AlertItem>();
                    // The step between stacked tips is the prefab's height, not the height of the
                    // individual child.
                    float itemHeight = um.AlertTip.GetComponent<RectTransform>().rect.height;
                    float yPos = trans.localPosition.y;
                    switch (scriSwitchItem.TipState)
                    {
                        case TipMoveState.Appear:
                            // Tips earlier in the child list move further up. For example, with 3
                            // children and a height of 60, child 0 goes 180 above StayPos and
                            // child 2 goes 60 above it.
                            Vector3 targetPos = scriSwitchItem.StayPos + new Vector3(0, (childCount - i) * itemHeight, 0);
                            // The end position is raised by the same amount so the tip still exits
                            // above its new resting point. With default positions, this writes
                            // into that tip's ToPosDefault.
                            scriSwitchItem.ToPos += new Vector3(0, (childCount - i) * itemHeight, 0);
                            // Caps the raised end height at y = 700.
                            if (scriSwitchItem.ToPos.y > 700)
                                scriSwitchItem.ToPos = new Vector3(scriSwitchItem.ToPos.x, 700F, scriSwitchItem.ToPos.z);
                            scriSwitchItem.ChangeMoveTo(targetPos);
                            break;
                        case TipMoveState.Show:
                            // A showing tip jumps up one height immediately, with no tween.
                            trans.localPosition += new Vector3(0, itemHeight, 0);
                            if (trans.localPosition.y > scriSwitchItem.ToPos.y)
                            {
                                GameObject.Destroy(trans.gameObject);
                            }
                            break;
                        default:
                            break;
                    }
                    // This applies to every state, including tips that are already disappearing,
                    // and removes any tip now above its end height.
                    if (trans.localPosition.y > scriSwitchItem.ToPos.y)
                    {
                        GameObject.Destroy(trans.gameObject);
                    }
                }
            }
        }

        if (um.AlertTip != null)
        {
            // SetParent keeps the world transform, so the scale is reset afterwards. startAnim
            // sets the local position itself.
            GameObject goAT = GameObject.Instantiate(um.AlertTip);
            goAT.GetComponent<RectTransform>().SetParent(um.AlertTipPanel.transform);
            goAT.transform.localScale = Vector3.one;
            // Awake has already run at Instantiate, so tipLabel is ready. DontRequireReceiver
            // suppresses the error if no component has showTip.
            goAT.SendMessage("showTip", tips, SendMessageOptions.DontRequireReceiver);
        }
    }

    public static void showMyTips(this UIManager um, string tips, bool showSingle, Vector3 from, Vector3 stay, Vector3 to)
    {
        List<Vector3> positions = new List<Vector3>();
        positions.Add(from);
        positions.Add(stay);
        positions.Add(to);
        int childCount = um.AlertTipPanel.transform.childCount;
        if (childCount > 0)
        {
            if (showSingle)
            {
                for (int i = 0; i < childCount; i++)
                {
                    GameObject.Destroy(um.AlertTipPanel.transform.GetChild(i).gameObject);
                }
            }
            else
            {
                for (int i = 0; i < childCount; i++)
                {
                    Transform trans = um.AlertTipPanel.transform.GetChild(i);
                    AlertItem scriSwitchItem = trans.GetComponent<AlertItem>();
                    // Every existing tip is reset to the caller's positions before its state is
                    // checked. Any earlier raise of its ToPos is therefore overwritten, and the
                    // offsets below start again from the `to` point.
                    scriSwitchItem.setCustomPos(positions);
                    float itemHeight = um.AlertTip.GetComponent<RectTransform>().rect.height;
                    float yPos = trans.localPosition.y;
                    switch (scriSwitchItem.TipState)
                    {
                        case TipMoveState.Appear:
                            Vector3 targetPos = scriSwitchItem.StayPos + new Vector3(0, (childCount - i) * itemHeight, 0);
                            scriSwitchItem.ToPos += new Vector3(0, (childCount - i) * itemHeight, 0);
                            if (scriSwitchItem.ToPos.y > 700)
                                scriSwitchItem.ToPos = new Vector3(scriSwitchItem.ToPos.x, 700F, scriSwitchItem.ToPos.z);
                            scriSwitchItem.ChangeMoveTo(targetPos);
                            break;
                        case TipMoveState.Show:
                            trans.localPosition += new Vector3(0, itemHeight, 0);
                            if (trans.localPosition.y > scriSwitchItem.ToPos.y)
                            {
                                GameObject.Destroy(trans.gameObject);
                            }
                            break;
                        default:
                            break;
                    }
                    if (trans.localPosition.y > scriSwitchItem.ToPos.y)
                    {
                        GameObject.Destroy(trans.gameObject);
                    }
                }
            }
        }

        if (um.AlertTip != null)
        {
            GameObject goAT = GameObject.Instantiate(um.AlertTip);
            goAT.GetComponent<RectTransform>().SetParent(um.AlertTipPanel.transform);
            goAT.transform.localScale = Vector3.one;
            // Set before showTip so that startAnim uses the custom points.
            goAT.GetComponent<AlertItem>().setCustomPos(positions);
            goAT.SendMessage("showTip", tips, SendMessageOptions.DontRequireReceiver);
        }
    }
}
