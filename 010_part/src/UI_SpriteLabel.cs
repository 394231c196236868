/*
 * Builds a row of UI Image children, one per character of mText, each showing the sprite named
 * spriteName followed by that character. One step between characters is the child's rect width
 * plus xSpace, placed by alignment. ExecuteInEditMode lets the layout run in the editor too.
 * UI_ImageExtension resizes an Image to a given longest side while keeping its native aspect
 * ratio.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class UI_SpriteLabel : MonoBehaviour
{
    public enum AlignmentType
    { 
        left,
        center,
        right
    }
    public AlignmentType alignment = AlignmentType.left;

    public string spriteName;
    public GameObject imagePrefab;

    public string mText = "";
    public int xSpace;

    [ExecuteInEditMode]
    public void CreateLabel()
    {
        // An empty string only clears the existing children.
        if (mText == null)
            return;
        this.transform.DeleteAllChild();

        char[] charArray = mText.ToCharArray();
        for (int i = 0; i < charArray.Length; i++)
        {
            string tempChar = charArray[i].ToString();
            if (tempChar == "")
                continue;

            // Each character gets a fresh child made from imagePrefab. Its rect width, read after
            // SetSprite, sets the step size.
            GameObject prefab = this.transform.AddChild(imagePrefab).gameObject;
 
            Image _sprite = prefab.GetComponent<Image>();
            _sprite.SetSprite(spriteName + tempChar);
            prefab.gameObject.name = i + "";
            
            if (alignment == AlignmentType.left)
            {
                // Grows towards positive x: with width 20 and xSpace 5, the offsets are 0, 25 and
                // 50.
                prefab.transform.localPosition = new Vector3(i * (xSpace + _sprite.rectTransform.rect.width), 0, 0);
            }
            else if (alignment == AlignmentType.center)
            {
                // For three characters the offsets are -1, 0 and 1 steps, where one step
                // is width plus xSpace.
                prefab.transform.localPosition = new Vector3((i - (charArray.Length - 1) / 2f) * (xSpace + _sprite.rectTransform.rect.width), 0, 0);
            }
            else if (alignment == AlignmentType.right)
            {
                // Puts the last character at the origin: with three characters the offsets are -2,
                // -1 and 0 steps.
                prefab.transform.localPosition = new Vector3((i - charArray.Length + 1) * (xSpace + _sprite.rectTransform.rect.width), 0, 0);
            }
        }

    }

    void OnWizardUpdate()
    {
        CreateLabel();
    }

    //显示文字
    [ContextMenu("显示文字")]
    public void ShowLabel()
    {
        CreateLabel();
    }

    /// <summary>
    /// 数字更新
    /// </summary>
    /// <param name="content"></param>
    public void ShowContent(string content)
    {
        // Replaces the text and rebuilds all children at once.
        mText = content;
        CreateLabel();
    }
}


public static class UI_ImageExtension
{
    /// <summary>
    /// 等比缩放到指定尺寸
    /// </summary>
    /// <param name="im"></param>
    /// <param name="size">像素点的宽或高</param>
    public static void SetSizeByScale(this Image im, float size)
    {
        //等比缩放
        im.SetNativeSize();
        // SetNativeSize runs first so the preferred sizes match the sprite. The longer side is
        // then set to size and the other side scaled by the ratio: a 200x100 sprite with size 50
        // becomes 50x25. Square sprites take the first branch.
        float tempWidth = im.preferredWidth;
        float tempHeight = im.preferredHeight;
        if (tempWidth >= tempHeight)
        {
            float temp = (float)im.preferredHeight / (float)im.preferredWidth;
            im.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size);
            im.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, temp * size);
        }
        else
        {
            float temp = (float)im.preferredWidth / (float)im.preferredHeight;
            im.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size);
            im.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, temp * size);
        }
    }
}
