using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 图片工具: sets an image's sprite by name (Resources/Sprites/name).
/// </summary>
public static class ImageUtil
{
    public static void SetSprite(this Image image, string spriteName)
    {
        image.sprite = Resources.Load<Sprite>("Sprites/" + spriteName);
    }
}
