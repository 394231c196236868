/*
 * Shows an item's sprite and a "×N" count label, and hides the label when showCount is false.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChItemPref : MonoBehaviour {

    public Image Icon;
    public Text CountLbl;

    public void Show(Item item, bool showCount)
    {
        ImageUtil.SetSprite(Icon, item.spriteName);
        CountLbl.text = "×" + item.Count;
        CountLbl.gameObject.SetActive(showCount);
    }

}
