using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 价格显示: shows a price of the price table: the amount, the currency's icon and an optional word
/// after it; a price in money shows 元.
/// </summary>
public class PriceItem : MonoBehaviour
{
    public Text priceLabel;
    public Image currencyIcon;

    public void Refresh(int priceId, string word = "")
    {
        Refresh(PayTools.GetPrice(priceId), word);
    }

    public void Refresh(PayPrice price, string word = "")
    {
        if (price.payType == PayType.Currency)
        {
            priceLabel.text = (int)price.payNum + word;
            currencyIcon.gameObject.SetActive(true);
            ImageUtil.SetSprite(currencyIcon, ItemManager.instance.GetItem(price.itemId).spriteName);
        }
        else
        {
            priceLabel.text = price.payNum + LanguageManager.GetString("元") + word;
            currencyIcon.gameObject.SetActive(false);
        }
    }
}
