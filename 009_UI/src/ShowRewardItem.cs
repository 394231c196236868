/*
 * Cycles an image through a list of sprite names, one step per ShowIconAni call. It kills the
 * image's tweens when the object is disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class ShowRewardItem : MonoBehaviour {
    public Image showIcom;
    public List<string> showIconName;

    int showIconIndex = 0;
    public void ShowIconAni()
    {
        if (showIconName == null)
        {
            return; 
        }
        // The index is incremented before use, so the first call shows the second name. The modulo
        // wraps the index around the list.
        showIconIndex++;
        ImageUtil.SetSprite(showIcom, showIconName[showIconIndex% showIconName.Count]);
    }

    void OnDisable()
    {
        showIcom.transform.DOKill(false);
    }
}
