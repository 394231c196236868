/*
 * Armor summon popup for the current role. Show pauses the game, plays a tutorial sound and builds
 * the page with either the buy view or the summon view. Summoning calls the weapon, hides the
 * panel and resumes the game; closing is refused while the armor is owned. A successful purchase
 * goes straight to CallArmor.
 */
using UnityEngine;
using UnityEngine.UI;

public class CallArmorPanel : MonoBehaviour
{
    public static CallArmorPanel instance;

    public Animator panelAnimator;
    public PriceItem priceItem;
    private bool canBuy = false;
    private int armorId = 1100;

    public GameObject callObj;
    public GameObject buyObj;
    public GameObject guidObj;

    public Image armorIcon;

    public Transform armorPos;
    public Text armorNameText;
    GameObject armorModel;
    Item armorItem;

    void Awake()
    {
        instance = this;
    }

    public static void Show(bool _canBuy)
    {
        UIManager.instance.ShowPanel(PanelNames.CallArmorPanel);
        instance.canBuy = _canBuy;
        instance.RefreshPage();
        LTUIInterface.instance.mInf.PauseGame();
        MusicManager.instance.PlayTutorialSound(1);
    }


    void RefreshPage()
    {
        // The tutorial guide is shown once; clearing the flag keeps it from appearing again.
        if (LTUIInterface.instance.IsCallArmorTutorial)
        {
            guidObj.SetActive(true);
            LTUIInterface.instance.IsCallArmorTutorial = false;
        }

        if (armorModel != null)
        {
            GameObject.Destroy(armorModel);
        }

        // Armor id for the current role: role index 0 gives ItemID.Item1100, and index 1 gives the
        // next id.
        armorId = (int)ItemID.Item1100 + (int)GameDataManager.getCurrentRoleIndex();
        armorItem = ItemManager.instance.GetItem(armorId);
        armorNameText.text = armorItem.name;
        armorModel = UI_TransformExtension.AddChild(armorPos, UIArmorManager.instance.GetLevelPrefab(armorId, armorItem.Level), 1f);
        UIArmorModelController armorController = armorModel.GetComponent<UIArmorModelController>();
        // The weapon is shown only above level 1.
        if (ItemManager.instance.GetItem(armorId).Level > 1)
        {
            armorController.ShowWeapon(true);
        }
        else
        {
            armorController.ShowWeapon(false);
        }
        armorController.PlaySelect(armorId - (int)ItemID.Item1100, true, true);

        if (canBuy)
        {
            // Buy view: the PlayBig trigger animates the panel, and the price comes from the armor
            // config's buyPrice.
            panelAnimator.SetTrigger("PlayBig");
            buyObj.SetActive(true);
            callObj.SetActive(false);
            UIArmorConfig info = UIArmorManager.instance.GetArmorConfig(armorId);
            int buyPrice = info.buyPrice;
            priceItem.Refresh(buyPrice, "");


        }
        else
        {
            buyObj.SetActive(false);
            callObj.SetActive(true);
        }
    }

    public void OnClose()
    {
        // Owned armor blocks closing with an alert asking to summon instead. Otherwise the
        // PlaySmall trigger runs and the game resumes.
        if (armorItem.Count > 0)
        {
            UIManager.instance.showAlertTip("请召唤机甲");
            return;
        }
        else
        {
            MusicManager.instance.PlayBtnClick();
            panelAnimator.SetTrigger("PlaySmall");
            LTUIInterface.instance.mInf.ResumeGame();
        }
    }

    public void CallArmor()
    {
        MusicManager.instance.PlayBtnClick();
        // Summoning is allowed when the armor is owned or the current level id is 3 or less, for
        // example level 2 without armor.
        if (armorItem.Count > 0 ||ModelLevelManager.instance.CurLevelID<=3)
        {
            LTUIInterface.instance.mInf.CallWeapon();
            MusicManager.instance.StopUIMusic();
            UIManager.instance.HidePanel(PanelNames.CallArmorPanel, true);
            LTUIInterface.instance.mInf.ResumeGame();
        }
        else
        {
            MusicManager.instance.PlayNotArmor();
            UIManager.instance.showAlertTip("未拥有机甲，购买后即可召唤。");
            // With Count at 0, OnClose takes its resume path.
            OnClose();

        }
    }

    public void OnBuyArmor()
    {
        UIArmorConfig config = UIArmorManager.instance.GetArmorConfig(armorId);
        PayTools.BuyItem(armorId, config.buyPrice, 1, PayPos.GetArmorPanel, OnBuyResult);
    }

    void OnBuyResult(bool result)
    {
        if (result)
        {
            CallArmor();
        }
    }

    //引导结束调用
    public void OnEventOver()
    {
        HowinLog.Log(new object[] { "OnEventOver" });
        // Hides the panel without calling ResumeGame.
        UIManager.instance.HidePanel(PanelNames.CallArmorPanel, true);
    }
}
