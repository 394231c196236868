/*
 * Drives the pet selection screen. It pages through pet item ids from 31 to 31 + pet count - 1 and
 * shows each pet's model or sprite, skills and evolution grade. It also shows the buy, upgrade,
 * evolve or one-key controls that fit the pet's owned and level state, plus the diamond and coin
 * counts. Show stores the pet id, origin and close callback on the instance set in Awake and calls
 * initPage, which leads to RefreshPage. Paging, slider swipes, item-count events, upgrade events
 * and download completion all rerun RefreshPage. Purchases and upgrades go to PayTools and the pet
 * attribute object, and the screen redraws when the matching game events arrive.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
public class PetChooseUI : IptvPanel {

	/// <summary>
	/// Set in Awake; Show dereferences it, so Awake must have run before Show is called.
	/// </summary>
	public static PetChooseUI instance;
	private PetAttribute petAttribute;
	private PetManager petManager;
	/// <summary>
	/// Item id of the shown pet. Paging keeps it between 31 and 31 + pet count - 1, but RefreshPage
	/// also handles 30 and 31 + count as gift-only slots.
	/// </summary>
	private int petId=0;
	private Item petItem;
    [HideInInspector]
	public float tempPlayTime = 3f;

	public Text DiamondCount; 

	public Text CoinCount;

	public Text PetName;

	public Text TargetRoleName;

	public Text PetDesLbl;

	public Image PetQualityIcon;

	public Image[] Nodes;

	public GameObject BuyInfo;

	public GameObject UpInfo;

	public PriceItem BuyPrice;

	public PriceItem UpgradePrice;

	public PriceItem OneKeyEvoPrice; //一键进化的价格显示面板

	public PriceItem EvoPrice; //进化星星价格显示面板

	public PriceItem PriceBtnBott;

	public GameObject BtnBuy;

	public GameObject BtnUpgrade;

	public GameObject BtnEvo;

	public Text UpBtnLbl;

	public GameObject BtnOneKeyEvo;

	public SkillDisplayItem[] SkillItems;

	public Text SkillName;

	public Text SkillDes;

	public Text SkillType;

	public Text SkillLevel;

	public Text BottomBtnLbl;

	public Hearts LevelStarts;

	public Image CurQuality;

	public Image NextQuality;

	public GameObject BtnBottom;

	public GameObject MaxAttribute;

	public GameObject ModelShow;

	public GameObject MoveStar;

	public Vector3[] StarTargetPos;

	public Image BoatImg;

	public GameObject UpEffect;

    public GameObject UpgradeEffect;

	public GameObject MaxIcon;

	public SplineMoveAni[] StarPaths;

	public PriceItem GiftPrice;

	public GameObject CenterPart;

	public GameObject BottomPart;

	public GameObject PetGiftsIcon;

    public GameObject DownloadPart;

	public Image PetModelImg;

    public GameObject curQuad;

    public GameObject nextQuad;

    public GameObject maxQuad;

    public Image curPetImg;

    public Image nextPetImg;

    public Image maxPetImg;

    private SimpleTweenAni buyInfoAni;

    private SimpleTweenAni upInfoAni;

    private OpenUIFrom enterFrom;

    /// <summary>
    /// Id of the pet whose preview was last built. initPage sets -1, so RefreshModel builds a fresh
    /// model and RefreshCommonPart snaps the top panels instead of animating them.
    /// </summary>
    private int prePetId = 0;

    private bool isStarAni = false; //是否正在升级和进化

    /// <summary>
    /// Set by OnPetUpCountChange for plain upgrades; RefreshPage reads it once to preselect the
    /// skill that was just improved, then clears it.
    /// </summary>
    private bool isUpgrade = false; //是否是升级

    private int selectSkillIndex = 0; //当前被选中的SkillIndex

    private bool isShowGift = false; //是否介绍了钱包

    /// <summary>
    /// Set when an upgrade event reports the pet at max level; RefreshMaxAttribute consumes it to
    /// show the max panel and rebuild the preview one time.
    /// </summary>
    private bool isFirstUpToMax = false;

    /// <summary>
    /// Run by OnClose only when the screen was opened from GameRun; it is also handed on to
    /// PreviewPanel.
    /// </summary>
    private CallBack_Void closeCallback;

    void Awake()
    {
        instance = this;
        // These listeners stay registered while the panel is hidden, until OnDestroy removes them.
        // That is why the slider and upgrade handlers check visibility themselves.
        GameEventDispatcher.addListener("UISliderEvent", OnSliderListener);
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCoutEvent);
        GameEventDispatcher.addListener("PetUpgradeChangeEventTag", OnPetUpCountChange);
    }

    void OnDestroy()
    {
        GameEventDispatcher.removeListener("UISliderEvent", OnSliderListener);
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCoutEvent);
        GameEventDispatcher.removeListener("PetUpgradeChangeEventTag", OnPetUpCountChange);
    }

    void Update()
    {
        // Each time the countdown reaches zero and a controller exists, the select animation
        // replays and the countdown restarts. Without a controller it stays at or below zero and
        // is rechecked every frame.
        if (!isShowGift)
        {
            tempPlayTime -= Time.deltaTime;
            if (tempPlayTime <= 0)
            {
                if (petAnisCtrl != null)
                {
                    tempPlayTime = petAnisCtrl.LoopSelectInterval;
                    petAnisCtrl.PlayUISelect(petId, true);
                }
            }
        }
    }

    public static void Show(int _petId, OpenUIFrom from = OpenUIFrom.UISelectRole, int depth=0, CallBack_Void callback = null)
    {
        // The fields are set after ShowPanel, on the instance recorded in Awake, and initPage then
        // reads them.
        UIManager.instance.ShowPanel(PanelNames.PetChoosePanel, depth);
        instance.petId = _petId;
        instance.closeCallback = callback;
        instance.enterFrom = from;
        instance.initPage ();
    }

	[HideInInspector]
	public PetAnimsCtrl petAnisCtrl;

	/// <summary>
	/// 初始化界面
	/// </summary>
    void initPage()
    {
        // prePetId -1 forces a new preview model and keeps the top info panels from animating on
        // the first display.
        prePetId = -1;
        isStarAni = false;
        isUpgrade = false;
        isShowGift = false;
        isFirstUpToMax = false;
        UpEffect.SetActive(false);
        UpgradeEffect.SetActive(false);
        // The tweens are fetched here because playTopPartAni, called just below, needs them.
        buyInfoAni = BuyInfo.GetComponent<SimpleTweenAni>();
        upInfoAni = UpInfo.GetComponent<SimpleTweenAni>();

        Item item = ItemManager.instance.GetItem(petId);
        // Snaps the buy and upgrade info panels straight to the owned or unowned position, with no
        // animation.
        playTopPartAni(false, item.Count > 0);


        // If the model asset is downloaded, the 3D pet is placed in the demo scene. Otherwise the
        // scene slot is cleared, the pet sprite is shown instead, and the download section
        // appears.
        bool isLoadedPet = PetModelManager.SharedPetModelManager().IsLoadPetModel(petId);
        if (isLoadedPet)
        {
            DemoSceneManager.instance.SetChoicePet(petId);
        }
        else
        {
            UI_TransformExtension.DeleteAllChild(DemoSceneManager.instance.petPos);
            ImageUtil.SetSprite(PetModelImg, item.spriteName);
        }
        DownloadPart.SetActive(!isLoadedPet);
        RefreshPage();
        RefreshCurrency();

        if (!DataController.IsIos)
            GMGSDKAssist.AndroidPlayVideo(5, 0, 0,null);
    }
    public GameObject getFreeDiamondBtn;
    void RefreshPage()
    {
        // Id 30 is one below the pet range and 31 + count is one past it. For these ids only the
        // gift icon is refreshed and the pet panels are left as they were.
        if (petId == 30 || petId == 31 + PetManager.SharedPetManager().GetPetCount())
        {
            if (petAnisCtrl != null)
                petAnisCtrl.HideUIEffect ();
            RefreshGift(true);
        }
        else
        {
            RefreshGift(false);

            // petId - 31 is the zero-based pet index; id 33 passes 2.
            MusicManager.instance.PlayPetSelect(petId - 31);

            petManager = PetManager.SharedPetManager();
            petAttribute = petManager.GetPetAttribute(petId);
            petItem = petManager.GetPetItem(petId);
            //显示默认优先技能
            if (isUpgrade)
            {
                isUpgrade = false;
                // Preselects the skill improved by the upgrade, using Level % 5. Remainders 2, 3
                // and 4 give skills 0, 1 and 2 (level 7 → 2 → skill 0), and a multiple of 5 gives
                // skill 3. A remainder of 1 leaves the index unchanged.
                if (petItem.Level % 5 >= 2)
                    selectSkillIndex = petItem.Level % 5 - 2;
                else if (petItem.Level % 5 == 0)
                    selectSkillIndex = 3;

                SkillItems[selectSkillIndex].ShowUpEffect();
            }
            else {
                selectSkillIndex = 0;
            }

            // Runs before RefreshModel so that RefreshCommonPart still sees the previous prePetId
            // when deciding whether to animate the top panels.
            RefreshPetInfo();
            // A loaded model is shown through the three quads. Otherwise the quads are hidden and
            // the pet sprite fills all three image slots.
            if (PetModelManager.SharedPetModelManager().IsLoadPetModel(petId))
            {
                curQuad.SetActive(true);
                nextQuad.SetActive(true);
                maxQuad.SetActive(true);
                curPetImg.gameObject.SetActive(false);
                nextPetImg.gameObject.SetActive(false);
                maxPetImg.gameObject.SetActive(false);
                RefreshModel();
                RefreshEvoState();
            }
            else
            {
                DemoSceneManager.instance.PrevBox.Reset();
                // prePetId is updated here because RefreshModel, which normally updates it, is
                // skipped for a pet that is not downloaded.
                if (prePetId != petId)
                    prePetId = petId;

                Item petItem = ItemManager.instance.GetItem(petId);
                curQuad.SetActive(false);
                nextQuad.SetActive(false);
                maxQuad.SetActive(false);
                curPetImg.gameObject.SetActive(true);
                ImageUtil.SetSprite(curPetImg, petItem.spriteName);
                nextPetImg.gameObject.SetActive(true);
                ImageUtil.SetSprite(nextPetImg, petItem.spriteName);
                maxPetImg.gameObject.SetActive(true);
                ImageUtil.SetSprite(maxPetImg, petItem.spriteName);
            }

            RefreshSkillItem(); //刷新技能面板
            RefreshNodels();

            // The free diamond button appears only on iPhone or in iOS test mode, and only while
            // the shown pet is not owned.
            if ((Application.platform == RuntimePlatform.IPhonePlayer || TestIOS.instance.isTestIOS) && ItemManager.instance.GetItem(petId).Count < 1)
            {
                getFreeDiamondBtn.SetActive(true);
            }
            else
            {
                getFreeDiamondBtn.SetActive(false);
            }
        }
    }

    public Text textBuyBtn;

    void RefreshGift(bool showGift)
    {
        // The gift icon stays visible until every pet is owned.
        PetGiftsIcon.SetActive(!PetManager.SharedPetManager().IsAllPetGot());
	}

	/// <summary>
	/// 刷新宠物面板的基本信息
	/// </summary>
	void RefreshPetInfo()
	{
		//Top  默认全部隐藏
		BtnBuy.SetActive (false);
		BtnUpgrade.SetActive (false);
		BtnEvo.SetActive (false);
		BtnOneKeyEvo.SetActive (false);
		//bottom
		BtnBottom.SetActive (false);
		MaxAttribute.SetActive (false);
		ModelShow.SetActive (true);
		MaxIcon.SetActive (false);	
        // RefreshCommonPart may turn BtnOneKeyEvo, BtnBottom and MaxIcon back on, so it must
        // follow the reset above.
        RefreshCommonPart ();

		// Exactly one state is filled in, checked in this order: not owned → buy, max level → max,
		// evolvable → evolve, otherwise → upgrade.
		if (petItem.Count <= 0) 
		{
			RefreshBuyAttribute ();					
		} 
		else 
		{
			if (petManager.IsPetMaxLevel (petId)) 
			{			
				RefreshMaxAttribute ();
			} 
			else 
			{
				if (petManager.IsPetEvolvable (petId)) 
				{
					RefreshEvoAttribute ();									
				} 
				else 
				{					
					RefreshUpgradeAttribute ();					
				}
			}
		}
	}

    /// <summary>
    /// 刷新进化状态
    /// </summary>
    void RefreshEvoState()
    {
        // Evo level 1 shows part B and 2 shows part A; any other value, including 3, shows S.
        switch (petAttribute.m_EvoLevel)
        {
            case 1:
                {
                    petAnisCtrl.ShowEvoPart(PetEvoQuality.B);
                }
                break;
            case 2:
                {
                    petAnisCtrl.ShowEvoPart(PetEvoQuality.A);
                }
                break;
            default:
                {
                    petAnisCtrl.ShowEvoPart(PetEvoQuality.S);
                }
                break;
        }

        //仅仅刷新资质，不带表演
        DemoSceneManager.instance.PrevBox.RefreshEvoState(false, petAttribute.m_EvoLevel);
    }


    /// <summary>
    /// 刷新通用部分
    /// </summary>
    void RefreshCommonPart()
    {
        //当前进化等级
        if (petAttribute.m_EvoLevel == 1)
        {
            // Current and next grade icons are B→A at evo level 1, A→S at 2, and S→S plus the max
            // icon at 3. Other values leave the icons unchanged.
            ImageUtil.SetSprite(CurQuality, "jl_B");
            ImageUtil.SetSprite(NextQuality, "jl_A");
        }
        else if (petAttribute.m_EvoLevel == 2)
        {
            ImageUtil.SetSprite(CurQuality, "jl_A");
            ImageUtil.SetSprite(NextQuality, "jl_S");
        }
        else if (petAttribute.m_EvoLevel == 3)
        {
            ImageUtil.SetSprite(CurQuality, "jl_S");
            ImageUtil.SetSprite(NextQuality, "jl_S");
            MaxIcon.SetActive(true);
        }

        // Below the max evo level, both the one-key button and the bottom button show the one-key
        // price. RefreshBuyAttribute later overwrites PriceBtnBott, and RefreshMaxAttribute hides
        // BtnBottom.
        if (petAttribute.m_EvoLevel < petAttribute.GetMaxEvoLevel())
        {
            BtnOneKeyEvo.SetActive(true);
            OneKeyEvoPrice.Refresh(petAttribute.GetOneKeyEvoPrice(), DataController.instance.AddButtonWord(false));
            BtnBottom.SetActive(true);
            PriceBtnBott.Refresh(petAttribute.GetOneKeyEvoPrice(), DataController.instance.AddButtonWord(false));
        }
        else
        {
            BtnOneKeyEvo.SetActive(false);
            BtnBottom.SetActive(false);
        }

        //前一个宠物
        if (petItem.Count <= 0)
        {
            // Unowned pet: the top panels animate back only when the previous pet was owned;
            // otherwise they snap.
            bool bl = prePetId != -1 && ItemManager.instance.GetItem(prePetId).Count > 0;
            playTopPartAni(bl, false);
        }
        else {
            // Owned pet: the top panels animate forward when the previous pet was unowned, or when
            // the same pet is shown again at level 1; otherwise they snap.
            bool bl = (prePetId != -1 && prePetId != petId && ItemManager.instance.GetItem(prePetId).Count <= 0) || (prePetId == petId && petItem.Level == 1);
            playTopPartAni(bl, true);
        }

		// The boat sprite shows whether this pet is the selected pet; OnBoatClick toggles that
		// selection.
		string boatSpriteName = petManager.GetSelectedPetId () == petId ? "jl_yichuzhan" : "jl_chuzhan";
		ImageUtil.SetSprite (BoatImg, boatSpriteName);		
	}

    void RefreshBuyAttribute()
    {
		//购买按钮有效
        PetName.text = petItem.name;
        TargetRoleName.text = ItemManager.instance.GetItem(petAttribute.m_Config.targetRoleId).name;
        PetDesLbl.text = petItem.description;
        ImageUtil.SetSprite(PetQualityIcon, petAttribute.m_Config.QualityImg);

        BtnBuy.SetActive (true);
        // An unowned pet is priced from its pay config, shown both in the top price and on the
        // bottom button.
        BuyPrice.Refresh (petAttribute.m_Config.payConfigId, "");
        PriceBtnBott.Refresh (petAttribute.m_Config.payConfigId, "");			
		BottomBtnLbl.text = DataController.instance.GetButtonWord(false);
        textBuyBtn.text = DataController.instance.GetButtonWord(false);
    }

	/// <summary>
	/// 刷新升级属性
	/// </summary>
	void RefreshUpgradeAttribute()
	{		
		BtnUpgrade.SetActive (true);
		UpgradePrice.gameObject.SetActive (true);
		UpBtnLbl.text = LanguageManager.GetString("升 级");
        PayPrice pp = new PayPrice(petAttribute.GetPetUpgradeItem());
        UpgradePrice.Refresh(pp, DataController.instance.AddButtonWord(false));
		BottomBtnLbl.text = LanguageManager.GetString("一键进化");
		int level = petItem.Level;
		// The stars count levels within the current block of five: level 7 shows 7 % 5 = 2 stars,
		// and level 10 would show 0.
		LevelStarts.UpdateHearts (level %= 5);
	}

	void RefreshEvoAttribute()
	{
		// Evolvable and max-level pets show all five stars.
		LevelStarts.UpdateHearts (5);
		BtnEvo.SetActive (true);
        EvoPrice.Refresh(petAttribute.GetEvoPriceId(), DataController.instance.AddButtonWord(false));
		BottomBtnLbl.text = LanguageManager.GetString("一键进化");

	}

	void RefreshMaxAttribute()
	{
		LevelStarts.UpdateHearts (5);
		BtnBottom.SetActive (false);
		ModelShow.SetActive (false);
		// The upgrade button stays visible with its price hidden and its label set to the
		// max-level text.
		BtnUpgrade.SetActive (true);
		UpgradePrice.gameObject.SetActive (false);
		UpBtnLbl.text = LanguageManager.GetString("已满级");
		// The max panel and the rebuilt preview with evolution effect run only once, right after
		// the upgrade event that reached max.
		if (isFirstUpToMax) 
		{
			isFirstUpToMax = false;
			MaxAttribute.SetActive (true);
			DemoSceneManager.instance.PrevBox.CreatePet(petId, true, petAttribute.m_EvoLevel);
            DemoSceneManager.instance.PrevBox.RefreshEvoState(true, petAttribute.m_EvoLevel);
		}
	}

	/// <summary>
	/// 刷新钻石和金币数量
	/// </summary>
	void RefreshCurrency()
	{
		DiamondCount.text = "" + ItemManager.instance.GetItem (ItemID.Diamond).Count;
		CoinCount.text = "" + ItemManager.instance.GetItem (ItemID.Coin).Count;
	} 

    void RefreshModel()
    {
        if (prePetId != petId)
        {
            // The preview is rebuilt only when the pet changed since the last build, so refreshing
            // the same pet keeps the existing model.
            DemoSceneManager.instance.PrevBox.CreatePet(petId, false, petAttribute.m_EvoLevel);
            prePetId = petId;
        }
    }

    /// <summary>
    /// 技能刷新
    /// </summary>
    void RefreshSkillItem()
    {
        // Skills 0 and 1 get only an icon, while later skills also get a colour. Selection matches
        // each item's DisplayId, not its array position.
        for(int i = 0; i < SkillItems.Length; i++)
        {
            PetSkill itemSkill = petAttribute.GetSkill(i);

            if (i < 2)
                SkillItems[i].RefreshIcon(itemSkill.skillSpriteName);
            else
                SkillItems[i].RefreshIcon(itemSkill.skillSpriteName, itemSkill.skillColor);
            SkillItems[i].RefreshSelect(SkillItems[i].DisplayId == selectSkillIndex);
        }

        // Skill 0 is labelled active; every other index is labelled passive.
        SkillType.text = selectSkillIndex == 0 ? LanguageManager.GetString("【主动】") : LanguageManager.GetString("【被动】");

        PetSkill curSkill = petAttribute.GetSkill(selectSkillIndex);
        SkillName.text = curSkill.m_Name;


        // The effect grows linearly with level. For example, base 0.5, increment 0.25 at level 2
        // gives 0.5 × (1 + 0.5) = 0.75.
        float skillEffect = curSkill.m_baseEffect * (1 + curSkill.m_Increment * petAttribute.Level); //基础触发数值
        // Skills 1 and 2 show a percentage truncated to a whole number (0.75 → 75%); the other
        // skills print the raw value.
        if (selectSkillIndex == 1 || selectSkillIndex == 2)
        {
            skillEffect = (int)(skillEffect*100);
            SkillDes.text = (curSkill.m_Description + " <color=#FFFF00>" + skillEffect + "%</color> " + curSkill.m_DescriptionAdd);
        }
        else
        {
            SkillDes.text = curSkill.m_Description + " <color=#FFFF00>" + skillEffect + "</color> " + curSkill.m_DescriptionAdd;
        }

        //技能等级
        int evoLevel = petAttribute.m_EvoLevel;
        // The shown level is the evo level plus one for skills already improved in the current
        // block of five. At Level 8 (8 % 5 = 3), skills 0 and 1 show evo + 1; at a multiple of 5
        // all of skills 0–3 do; at remainder 1 none do.
        int skillLevel = petAttribute.Level % 5;
        if (skillLevel >= 2)
        {
            if (selectSkillIndex <= skillLevel - 2)
                evoLevel++;
        }
        else if (skillLevel == 0)
        {
            if (selectSkillIndex <= 3)
                evoLevel++;
        }
        SkillLevel.text = LanguageManager.GetString("等级") + evoLevel;

    }

    void RefreshNodels()
    {
        // Node i stands for pet id 31 + i and shows one of three sprites: current, owned or not
        // owned. Nodes needs at least GetPetCount entries.
        for (int i=0; i < petManager.GetPetCount(); i++)
        {
            int index = 31 + i;
            if (index == petId)
            {
                ImageUtil.SetSprite(Nodes[i], "xuanren_yuanquan3");
            }
            else
            {
                Item item = ItemManager.instance.GetItem(index);
                if (item.Count > 0)
                {
                    ImageUtil.SetSprite(Nodes[i], "xuanren_yuanquan2");
                }
                else
                {
                    ImageUtil.SetSprite(Nodes[i], "xuanren_yuanquan1");
                }
            }
        }
    }

    /// <summary>
    /// showUpInfo picks the owned layout (tween 'to') or the unowned layout (tween 'from'). playAni
    /// tweens there; otherwise the panels jump to that end position.
    /// </summary>
    void playTopPartAni(bool playAni, bool showUpInfo)
    {
        if (showUpInfo)
        {
            if (playAni)
            {
                buyInfoAni.PlayForward();
                upInfoAni.PlayForward();
            }
            else
            {
                BuyInfo.transform.localPosition = buyInfoAni.to;
                UpInfo.transform.localPosition = upInfoAni.to;
            }
        }
        else {
            if (playAni)
            {
                buyInfoAni.PlayReverse();
                upInfoAni.PlayReverse();
            }
            else
            {
                BuyInfo.transform.localPosition = buyInfoAni.from;
                UpInfo.transform.localPosition = upInfoAni.from;
            }
        }
    }

    PetAnimsCtrl CreatePetModel(Transform cPos, bool playSelect)
    {
        // Clears cPos and parents a fresh choose-type model there. If requested and the model has
        // a controller, it starts the select animation and resets the Update countdown. The
        // returned controller is null when the model has none.
        UI_TransformExtension.DeleteAllChild(cPos);
        GameObject go = PetModelManager.SharedPetModelManager().GetPetModel(petId,ModelType.CHOOSE);
        go.transform.SetParentAndInit(cPos);
        PetAnimsCtrl ctrl = go.GetComponent<PetAnimsCtrl>();
        if (playSelect && ctrl != null)
        {
            ctrl.PlayUISelect(petId, true);
            tempPlayTime = ctrl.LoopSelectInterval;
        }
        return ctrl;
    } 


	public void OnBuyPetClick(string _Pos)
	{
		AldeniaManager.instance.logSender.SendPageLog (false, "宠物界面", "购买按钮", "位置：" + _Pos + " 宠物ID" +petId);
        // Buys one unit; the page updates when the resulting item-count event arrives.
        PayTools.BuyItem(petId, petAttribute.m_Config.payConfigId, 1, PayPos.PetUI);
    }

    public void OnUpgradeClick()
    {
        AldeniaManager.instance.logSender.SendPageLog(false, "宠物界面", "升级按钮", "宠物ID" + petId);
        // The click is logged even when ignored. While the star animation runs, a new upgrade
        // cannot start before the previous refresh.
        if (isStarAni)
            return;

        if (!petManager.IsPetMaxLevel(petId))
        {
            // Records the intended purchase from the current level to level + 1.
            LogSender.SaveIntentPayInfo(PayReason.PetUpgrade, petId, petItem.Level+1, petItem.Level, PayPos.PetUI);
            
            petAttribute.OnBuyUpgradeCount();
        }
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(PanelNames.PetChoosePanel, false);
        UI_TransformExtension.DeleteAllChild(DemoSceneManager.instance.petPos);
        // Each origin has its own return path; the close callback runs only for GameRun.
        if (enterFrom == OpenUIFrom.UIFight)
        {
            DemoSceneManager.instance.SetChoiceRole(GameDataManager.getCurrentRoleId(), false);
            DemoSceneManager.instance.ToggleCameraAni(true, false);
            UIFightValuePanel.Show(GameDataManager.getCurrentRoleId(), false);
        }
        else if (enterFrom == OpenUIFrom.UISelectRole)
        {
            RolesPanel.Show(100, true);
        }
        else if (enterFrom == OpenUIFrom.GameRun)
        {
            if (closeCallback != null)
                closeCallback();
        }
    }

    public void OnNextClick()
    {
        MusicManager.instance.PlayBtnClick();
        // Wraps forward. With 5 pets, ids run 31–35 and 35 goes back to 31.
        if (petId < 31 + petManager.GetPetCount() - 1)
        {
            petId++;
        }
        else {
            petId = 31;
        }

        bool isLoadedPet = PetModelManager.SharedPetModelManager().IsLoadPetModel(petId);
        if (isLoadedPet)
        {
            DemoSceneManager.instance.SetChoicePet(petId);
        }
        else {
            UI_TransformExtension.DeleteAllChild(DemoSceneManager.instance.petPos);
            ImageUtil.SetSprite(PetModelImg, ItemManager.instance.GetItem(petId).spriteName);
        }
        DownloadPart.SetActive(!isLoadedPet);
        RefreshPage();
    }

    public void OnPreClick()
    {
        MusicManager.instance.PlayBtnClick();
        // Wraps backward, from 31 to the last id, 31 + count - 1.
        if (petId > 31)
        {
            petId--;
        }
        else
        {
            petId = 31 + petManager.GetPetCount() - 1;
        }

        bool isLoadedPet = PetModelManager.SharedPetModelManager().IsLoadPetModel(petId);
        if (isLoadedPet)
        {
            DemoSceneManager.instance.SetChoicePet(petId);
        }
        else
        {
            UI_TransformExtension.DeleteAllChild(DemoSceneManager.instance.petPos);
            ImageUtil.SetSprite(PetModelImg, ItemManager.instance.GetItem(petId).spriteName);
        }
        DownloadPart.SetActive(!isLoadedPet);
        RefreshPage();
    }

    public void OnSliderListener(object sender, GameEvent evt)
    {
        // Swipes count only while this panel is on top.
        if (UIManager.instance.GetTopPanel() != gameObject.gameObject)
        {
            return;
        }

        UISliderEvent sliderEvt = (UISliderEvent)evt;
        if (sliderEvt.isRight)
        {
            OnNextClick();
        }
        else
        {
            OnPreClick();
        }
    }

    public void OnItemCoutEvent(object sender, GameEvent evt)
    {
        ItemCountChangeEvent itemCountEvt = (ItemCountChangeEvent)evt;
        int itemid = (int)itemCountEvt.itemId;
        Item curItem = ItemManager.instance.GetItem(itemid);
		// Any pet item change shows a tip and refreshes the page. When it is the shown pet,
		// OnBoatClick also runs and toggles that pet's selection.
		if (curItem.tag == "pet" && petId != -1)
		{
			UIManagerExtension.showMyTips (UIManager.instance, "恭喜你获得" + curItem.name);
            RefreshPage();
            if (itemid == petId)
                OnBoatClick();
		}

        // Only diamond and coin changes update the currency labels.
        if (curItem.itemId == (int)ItemID.Diamond || curItem.itemId == (int)ItemID.Coin)
        {
            RefreshCurrency();
        }
    }

    public void OnPetUpCountChange(object sender, GameEvent evt)
    {
        if (!this.gameObject.activeSelf)
            return;
        PetUpgradeChangeEvent evtPet = (PetUpgradeChangeEvent)evt;
        // Consumed by RefreshMaxAttribute on the next refresh that reaches the max branch.
        isFirstUpToMax = PetManager.SharedPetManager().IsPetMaxLevel(evtPet.petId);

        int petLevel = ItemManager.instance.GetItem(evtPet.petId).Level;
        ShowUpgradeEffect();
        // Level % 5 == 1 takes the evolve branch below; every other remainder is treated as a
        // plain upgrade.
        isUpgrade = petLevel % 5 == 1 ? false : true;
        if (petLevel % 5 == 0 || petLevel % 5 > 1)
        {
            if (!isStarAni)
            {
                isStarAni = true;
                // Remainders 2–4 send a star to positions 0–2, and a multiple of 5 sends it to
                // position 3, matching the skill RefreshPage preselects; level 9 → 4 → position 2.
                // OnStarMoveEnd does the refresh for this path.
                int pos = (petLevel) % 5 == 0 ? 3 : petLevel % 5 - 2;
                UpEffect.transform.localPosition = StarTargetPos[pos];
                MoveStar.SetActive(true);
                StarPaths[pos].Play();
            }

            if (petAnisCtrl != null)
            {
                petAnisCtrl.HideUIEffect();
                petAnisCtrl.PlayUpgrade(petId);
                tempPlayTime = petAnisCtrl.LoopSelectInterval;
            }
        }
        else
        {
            if ((ItemManager.instance.GetItem(petId).Level % 5 == 1))
            {
                if (petAnisCtrl != null)
                {
                    petAnisCtrl.HideUIEffect();
                    petAnisCtrl.PlayEvo(petId);
                    tempPlayTime = petAnisCtrl.LoopSelectInterval;
                    // The refresh waits 0.3 s after the evolve animation starts; without a
                    // controller it happens at once.
                    Invoke("RefreshPage", 0.3f);
                }
                else
                {
                    RefreshPage();
                }
            }
            else
            {
                if (petAnisCtrl != null)
                {
                    petAnisCtrl.HideUIEffect();
                    petAnisCtrl.PlayUpgrade(petId);
					tempPlayTime = petAnisCtrl.LoopSelectInterval;
                }
                RefreshPage();
            }
        }
    }

    public void OnStarMoveEnd()
    {
        // Ends the star sequence started in OnPetUpCountChange. Clearing isStarAni lets upgrade
        // and evolve clicks through again.
        UIManager.instance.showAlertTip(LanguageManager.GetString("升级成功"));
        MoveStar.gameObject.SetActive(false);
        showUpEffect();
        isStarAni = false;
        RefreshPage();
    }

    void showUpEffect()
    {
        // Turning the effect off first restarts it even while it is still active.
        UpEffect.SetActive(false);
        UpEffect.SetActive(true);
    }

    void ShowUpgradeEffect()
    {
        UpgradeEffect.SetActive(false);
        UpgradeEffect.SetActive(true);
    }

    public void OnClickSkill(int displayId)
    {
        AldeniaManager.instance.logSender.SendPageLog(false, "宠物界面", "技能按钮", "宠物ID"+petId);
        selectSkillIndex = displayId;
        RefreshSkillItem();
        // The preview panel opens above with the same origin and close callback, so closing from
        // there can follow the same return path.
        PreviewPanel.Show(petId, PreviewType.预览宠物, 800, enterFrom, closeCallback);
    }

    public int getCurSkillIndex()
    {
        return selectSkillIndex;
    }

    public void setCurSkillIndex(int index)
    {
        // Lets other panels change the selected skill and redraw the skill section.
        selectSkillIndex = index;
        RefreshSkillItem();
    }

    public void OnEvoPet()
    {
        // Blocked while the star animation runs.
        if (isStarAni)
            return;
        petAttribute.AddEvoLevel(PayPos.PetUI);
    }

	public void OneKeyUpgrade(string _pos)
	{
        AldeniaManager.instance.logSender.SendPageLog(false, "宠物界面", "一键满级按钮", "位置："+ _pos +" 宠物ID"+petItem.itemId);
        if (isStarAni)
            return;
		// For an owned pet, this records the deal and stops at max level. Otherwise it logs the
		// intended jump from the current level to the evo target level and runs the one-key
		// upgrade. An unowned pet is bought instead, with the same position tag.
		if (petItem.Count > 0) {
            DataController.instance.SaveUpgradeItemId(DealReason.OnKeyEvolution, petItem.itemId);
            if (petManager.IsPetMaxLevel(petId))
                return;
            LogSender.SaveIntentPayInfo(PayReason.PetUpgrade, petId, petItem.Level, petAttribute.GetEvoTargetLevel(petAttribute.m_EvoLevel), PayPos.PetUI);
            petAttribute.OneKeyUpgradePet(PayPos.PetUI);
        }
        else
        {
            OnBuyPetClick(_pos);
        }
    }

    public void OnBoatClick()
    {
        Item curItem = ItemManager.instance.GetItem(petId);
        if (curItem.Count > 0)
        {
            // Clicking the already selected pet clears the selection to -1. Clicking any other
            // owned pet selects it, saves the id through GameDataManager and plays the upgrade
            // animation.
            if (petManager.GetSelectedPetId() == petId)
            {
                petManager.SetSelectedPetId(-1);
                DortanorLog.Log(new object[] { "PETID IS -1" });
                ImageUtil.SetSprite(BoatImg, "jl_chuzhan");
            }
            else
            {
                petManager.SetSelectedPetId(petId);
                DortanorLog.Log(new object[] { "PETID IS " + petId });
                GameDataManager.setVal((G_DataType)106, petId);
                if (petAnisCtrl != null)
                    petAnisCtrl.PlayUpgrade(petId);
                ImageUtil.SetSprite(BoatImg, "jl_yichuzhan");
            }
        }
        else {
            // An unowned pet opens a purchase notice instead; confirming it buys through
            // closeNotice.
            String tip = "是否立即购买" + curItem.name+"?";
            PayConfigItem payConfig = PayConfigManager.getPayConfig(petAttribute.m_Config.payConfigId);
            NoticeUI.Show(tip, closeNotice, payConfig, true, UIManager.instance.GetTopPanelZ() + 500);
        }
    }

    void closeNotice(bool buy)
    {
        if (buy)
        {
            OnBuyPetClick("购买拦截框");
        }
    }

    public void OpenStore()
    {
        MusicManager.instance.PlayBtnClick();

        StoreUI.Show(UIManager.instance.GetTopPanelZ() + 200);
    }

    public void OnOpenGifts()
    {
        chongwulibao.Show(UIManager.instance.GetTopPanelZ() + 1000, null);
    }



    public void OnRotateBtnDown(bool isRight)
    {
        if (DemoSceneManager.instance.canRotatePet()) {
            DemoSceneManager.instance.rotatePet(isRight);            
        }
    }

    public void OnRotateBtnUp()
    {
        DemoSceneManager.instance.isRotatePet = false;
    }

    public void OnDownloadPet()
    {
        bool isLoadedPet = PetModelManager.SharedPetModelManager().IsLoadPetModel(petId);
        if (!isLoadedPet)
        {
            if (!PaymentManager.instance.paymentSdk.isHaveInternet)
            {
                UIManagerExtension.showMyTips(UIManager.instance, "网络未连接");
            }
            else
            {
                // Starts the load and opens the progress panel, which receives DownloadEnd as its
                // completion callback. With no connection, only a tip is shown.
                StartCoroutine("LoadPet", petId);
                DownloadPetPanel.Show(petId, UIManager.instance.GetTopPanelZ() + 500, DownloadEnd);
            }
        }
        else {
            DortanorLog.Log(new object[] { "宠物已下载" });
        }
    }

    IEnumerator LoadPet(int petId)
    {
        
        // Runs the model manager's loader as a coroutine on that manager and waits for it to
        // finish.
        yield return PetModelManager.SharedPetModelManager().StartCoroutine("LoadPetAsset", petId);
    }

    void DownloadEnd()
    {
        // Repeats the loaded check used when paging. If the model is still missing, the sprite and
        // the download section stay visible.
        bool isLoadedPet = PetModelManager.SharedPetModelManager().IsLoadPetModel(petId);
        if (isLoadedPet)
        {
            DemoSceneManager.instance.SetChoicePet(petId);
        }
        else
        {
            UI_TransformExtension.DeleteAllChild(DemoSceneManager.instance.petPos);
            ImageUtil.SetSprite(PetModelImg, ItemManager.instance.GetItem(petId).spriteName);
        }
        DownloadPart.SetActive(!isLoadedPet);
        RefreshPage();
    }
}
