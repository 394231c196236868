/*
 * Runs a nine-piece puzzle that unlocks role 101 or 106 through reward videos. Each successful
 * video reveals one random hidden piece, saves that piece's flag in PlayerPrefs and raises a
 * shared PlayerPrefs counter. When the counter reaches the count given by DataController, the role
 * item is granted, its model is shown and the counter resets. Otherwise the video buttons are
 * disabled briefly and RefreshPage redraws the grid from the saved flags. A next button lets the
 * player preview the other role's grid.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class LightATMPanel : IptvPanel
{
    public Text NextRoleName;
    /// <summary>
    /// These two texts also act as state: OnClickNextRoleBtn compares NextRoleName.text against
    /// them to tell which grid is being shown.
    /// </summary>
    private string NextRoleString101 = "下一个 艾克斯";
    private string NextRoleString106 = "上一个 迪迦";
    public Text getRoleName;
    public static LightATMPanel instance;
    public GameObject objModelContent;
    public Transform transModelFather;
    public Vector3 m_ModelPos;

    public GameObject dijiaATMobj;
    public Transform dijiaATMParent;
    public GameObject aikesiATMobj;
    public Transform aikesiATMParent;

    private const string dijiaATM = "_dijiaATM";
    private const string aikesiATM = "_aikesiATM";

    //为了兼容之前版本保存信息用的key
    private static string currentUnlockRoleCount = "_currentUnlockRoleCount";//当前解锁倒数
    /// <summary>
    /// One counter shared by both roles, defaulting to 0 when the key has never been saved.
    /// </summary>
    public static int CurrentUnlockRoleCount
    {
        get
        {
            return PlayerPrefs.GetInt(currentUnlockRoleCount,0);
        }
        set
        {
            PlayerPrefs.SetInt(currentUnlockRoleCount, value);
        }
    }
    /// <summary>
    /// Pieces of the current grid that are still hidden, from which CheckSaveGrid picks the next
    /// one to reveal.
    /// </summary>
    private List<GameObject> unlockList = new List<GameObject>();

    public GameObject videoADButton;
    public GameObject androidvideoADButton;
    public GameObject confirmButton;
    public GameObject nextButton;
    public GameObject freeGetButton;

    public Text countText;
    public Text descText;
    public Text nameText;
    public GameObject[] countDesc;

    /// <summary>
    /// A single shared effect object, reparented onto whichever piece was revealed last.
    /// </summary>
    public GameObject lightEffect;
    [HowinInspectorLabel("闪光特效持续时间")]
    public float ligntEffectTime = 1.0f;

    /// <summary>
    /// Remembers the granted role so that the ShowModel coroutine knows which grid and model to
    /// handle after its delays.
    /// </summary>
    private int unlockRoleID;
    void Awake()
    {
        instance = this;
    }

    public static void Show()
    {
        UIManager.instance.ShowPanel("LightATMPanel");
        instance.RefreshPage();
    }

    /// <summary>
    /// Leaves right away when DataController reports that video unlocking is no longer available.
    /// </summary>
    void RefreshPage()
    {
        if (!DataController.instance.IsIOSVideoGetRole())
        {
            OnClose();
            return;
        }
        RoleAttr role = RoleManager.instance.GetRoleAttrsByItemID(DataController.instance.GetIOSVideoCurrentRoleID());
        nameText.text = role.name;
        descText.text = "还有   次，获得";
        // Remaining count shown as 9 minus the counter, so after three videos it shows 6.
        countText.text = (9-CurrentUnlockRoleCount).ToString();

        confirmButton.SetActive(false);
        getRoleName.gameObject.SetActive(false);
        lightEffect.SetActive(false);
        ShowATM();
    }

    void ShowATM()
    {
        int roleid = DataController.instance.GetIOSVideoCurrentRoleID();
        int nexunlockID = DataController.instance.IOSNexunlockRole();
        // The next button is hidden when the next unlock is role 106 or when role 106 is current;
        // any role other than 101 or 106 changes no grid and leaves unlockList as it was.
        if (nexunlockID == 106)
        {
            nextButton.SetActive(false);
        }

        switch(roleid)
        {
            case 101:
                dijiaATMobj.SetActive(true);
                aikesiATMobj.SetActive(false);
                NextRoleName.text = NextRoleString101;
                ShowPuzzle(dijiaATM, dijiaATMParent);
                AddUnlockList(dijiaATMParent);
                break;
            case 106:
                aikesiATMobj.SetActive(true);
                dijiaATMobj.SetActive(false);
                nextButton.SetActive(false);
                NextRoleName.text = NextRoleString106;
                ShowPuzzle(aikesiATM, aikesiATMParent);
                AddUnlockList(aikesiATMParent);
                break;
        }       
    }

    /// <summary>
    /// Reads exactly nine children by position, so _trans must hold at least nine; flag 1 under key
    /// name+i shows a piece, and any other value hides it.
    /// </summary>
    void ShowPuzzle(string _atmName, Transform _trans)
    {
        for (int i = 0; i < 9; i++)
        {
            if (PlayerPrefs.GetInt(_atmName + i, 0) == 1)
            {
                if (_trans.childCount > 0)
                {
                    _trans.GetChild(i).gameObject.SetActive(true);
                }
            }
            else
            {
                _trans.GetChild(i).gameObject.SetActive(false);
            } 
        }
    }
    /// <summary>
    /// Must run after ShowPuzzle, since it reads activeSelf to collect the pieces that are still
    /// hidden.
    /// </summary>
    void AddUnlockList(Transform _trans)
    {
        unlockList = new List<GameObject>();
        if (_trans != null && _trans.childCount >0)
        {
            for (int i = 0; i < _trans.childCount; i++)
            {
                if (!_trans.GetChild(i).gameObject.activeSelf)
                {
                    unlockList.Add(_trans.GetChild(i).gameObject);
                }
            }
        }
    }
    /// <summary>
    /// Needs at least one hidden piece; Random.Range with ints excludes the upper bound, so index
    /// runs from 0 to Count-1.
    /// </summary>
    void CheckSaveGrid(int roleIndex)
    {
        int index = Random.Range(0, unlockList.Count);
        unlockList[index].SetActive(true);
        unlockList[index].GetComponent<DOTweenAnimation>().DOPlayForward();

        StartCoroutine(SetLightEffect(unlockList[index].transform));
        if (roleIndex == 101)
        {
            // The saved key uses the piece's own FragnentInNineGrid index, not its position in
            // unlockList; the revealed piece stays in unlockList until RefreshPage rebuilds it.
            PlayerPrefs.SetInt(dijiaATM+unlockList[index].GetComponent<FragnentInNineGrid>().index,1);
        }
        else if (roleIndex ==106)
        {
            PlayerPrefs.SetInt(aikesiATM + unlockList[index].GetComponent<FragnentInNineGrid>().index, 1);
        }
    }

    /// <summary>
    /// Toggles the preview between the two grids; it does not change which role is being unlocked.
    /// </summary>
    public void OnClickNextRoleBtn()
    {
        MusicManager.instance.PlayBtnClick();

        int currentRoleID = DataController.instance.GetIOSVideoCurrentRoleID();

        if (NextRoleName.text == NextRoleString101)
        {
            dijiaATMobj.SetActive(false);
            aikesiATMobj.SetActive(true);
            NextRoleName.text = NextRoleString106;
            for(int i = 0; i < countDesc.Length; i++)
            {
                countDesc[i].gameObject.SetActive(false);
            }
            getRoleName.gameObject.SetActive(true);
            getRoleName.text = "艾克斯";
            // While role 101 is still being unlocked, the second grid offers only the free-get
            // button, which just shows a tip.
            if (currentRoleID != 101)
            {
                SetViedoBtnActive(true);
                confirmButton.SetActive(false);
            }
            else
            {
                SetViedoBtnActive(false);
                confirmButton.SetActive(false);
                freeGetButton.SetActive(true);
            }
        }
        else
        {
            // Going back to the first grid happens only while role 101 is current.
            if (currentRoleID == 101)
            {
                SetViedoBtnActive(true);
                confirmButton.SetActive(false);
                dijiaATMobj.SetActive(true);
                aikesiATMobj.SetActive(false);
                freeGetButton.SetActive(false);
                NextRoleName.text = NextRoleString101;
                for (int i = 0; i < countDesc.Length; i++)
                {
                    countDesc[i].gameObject.SetActive(true);
                }
                getRoleName.gameObject.SetActive(false);
            }
        }
    }

    public void OnClickfreeGetButton()
    {
        MusicManager.instance.PlayBtnClick();
        UIManager.instance.showAlertTip("请先解锁迪迦奥特曼！");
    }
    public void OnClickVideoBtn()
    {
        MusicManager.instance.PlayBtnClick();
        IosFreeVideoManager.PlayVideo(-7, 0, 0, (bool result) => {

            if (result)
            {
                LightATMCallBack();
            }
        });
    }

    /// <summary>
    /// Android counterpart of OnClickVideoBtn, with the same arguments and the same success path.
    /// </summary>
    public void OnclickAndroidVideo()
    {
        GMGSDKAssist.AndroidPlayVideo(-7, 0, 0, (bool result) =>
        {
            if (result)
            {
                LightATMCallBack();
            }
        });
    }

    /// <summary>
    /// Runs only after a successful video.
    /// </summary>
    void LightATMCallBack()
    {
        CurrentUnlockRoleCount++;
        CheckSaveGrid(DataController.instance.GetIOSVideoCurrentRoleID());
        countText.text = (9-CurrentUnlockRoleCount).ToString();

        // Example: with a required count of 9, the ninth success grants the role and resets the
        // counter to 0 for the next role.
        if (CurrentUnlockRoleCount >= DataController.instance.GetIOSVideoCurrentRoleCount())
        {
            unlockRoleID = DataController.instance.GetIOSVideoCurrentRoleID();
            Item item = ItemManager.instance.GetItem(DataController.instance.GetIOSVideoCurrentRoleID());
            // Adding 1 minus the current count leaves exactly one: a count of 0 adds 1, and a
            // count of 1 adds 0.
            ItemManager.instance.AddItem(DataController.instance.GetIOSVideoCurrentRoleID(), 1 - item.Count);
            // Started by name, so StopAllCoroutines in OnClose also stops it.
            StartCoroutine("ShowModel");

            CurrentUnlockRoleCount = 0;
        }
        else
        {
            // Disabled until CloseDelay rebuilds unlockList, so a quick second video cannot pick a
            // piece that is already revealed.
            videoADButton.GetComponent<Button>().enabled = false;
            androidvideoADButton.GetComponent<Button>().enabled = false;

            StartCoroutine(CloseDelay());

        }
    }

    /// <summary>
    /// Owning item 106 hides the next button each time the panel is enabled.
    /// </summary>
    public override void OnEnable()
    {
        base.OnEnable();
        if(ItemManager.instance.GetItem(106).Count > 0)
            IsGetNextRoleAward();
    }

    /// <summary>
    /// The 0.3-second wait lets the reveal play first; the buttons are then disabled so that no
    /// further video or preview can start while the model is shown.
    /// </summary>
    IEnumerator ShowModel()
    {
        yield return new WaitForSeconds(0.3f);
        videoADButton.GetComponent<Button>().enabled = false;
        androidvideoADButton.GetComponent<Button>().enabled = false;
        nextButton.GetComponent<Button>().enabled = false;
        switch (unlockRoleID)
        {
            case 101:
                dijiaATMobj.SetActive(false);
                break;
            case 106:
                aikesiATMobj.SetActive(false);
                //显示过奥特曼的奖励之后就不在显示跳转界面按钮了
                RolesPanel.isShowRoleGift = false;
                RolesPanel.instance.CheckIsShowRoleGift();
                break;
        }

        GameObject role = RoleManager.instance.getRoleModel(unlockRoleID);

        UI_TransformExtension.SetRecursivelyLayer(role, LayerMask.NameToLayer("UI"));
        UIAnimatorControl control = role.GetComponent<UIAnimatorControl>();
        // The animation index is the role id minus 100, so 101 gives 1 and 106 gives 6.
        control.PlaySelect(unlockRoleID - 100, true, true);

        SetModelATM(role.transform, unlockRoleID);
        yield return new WaitForSeconds(1.1f);
        Item item = ItemManager.instance.GetItem(unlockRoleID);

        RoleAttr ra = ((RoleManager)RoleManager.instance).getRoleAttr(unlockRoleID);
        UIManager.instance.showAlertTip("恭喜获得:"+item.name);
        getRoleName.gameObject.SetActive(true);
        getRoleName.text = item.name;
        nextButton.SetActive(false);
        for (int i =0;i< countDesc.Length;i++)
        {
            countDesc[i].gameObject.SetActive(false);
        }
        confirmButton.SetActive(true);
        SetViedoBtnActive(false);
    }
    /// <summary>
    /// Only one of the two video buttons is ever shown, chosen by platform; the other one is always
    /// hidden.
    /// </summary>
    void SetViedoBtnActive(bool isActice)
    {
        if (DataController.IsIos)
        {
            videoADButton.SetActive(isActice);
            androidvideoADButton.SetActive(false);
        }
        else
        {
            videoADButton.SetActive(false);
            androidvideoADButton.SetActive(isActice);
        }
    }
    public void IsGetNextRoleAward()
    {
        nextButton.SetActive(false);
    }

    /// <summary>
    /// Reparents the model and then sets its final local position, so (0, 105, -1000) is relative
    /// to transModelFather; it is turned 180 degrees about y and scaled by 100.
    /// </summary>
    void SetModelATM(Transform tranModel, int _itemID)
    {
        tranModel.localPosition = Vector3.zero;
        tranModel.SetParent(transModelFather);
        tranModel.localPosition = Vector3.zero;
        tranModel.Rotate(0, 180, 0);
        tranModel.localScale = new Vector3(100, 100, 100);
        tranModel.localPosition = new Vector3(0, 105, -1000);
        objModelContent.SetActive(true);
    }


    /// <summary>
    /// After 1.2 seconds the buttons are re-enabled and RefreshPage rereads the saved flags, which
    /// redraws the grid and rebuilds unlockList.
    /// </summary>
    IEnumerator CloseDelay()
    {
        yield return new WaitForSeconds(1.2f);
        videoADButton.GetComponent<Button>().enabled = true;
        androidvideoADButton.GetComponent<Button>().enabled = true;
        RefreshPage();
    }

    public void OnClose()
    {
        // Stops any pending ShowModel, CloseDelay or light-effect coroutine so that none of them
        // changes the panel after it is hidden.
        StopAllCoroutines();
        UIManager.instance.HidePanel("LightATMPanel");
    }

    /// <summary>
    /// Hides the effect again after ligntEffectTime seconds; if another reveal happens before then,
    /// the effect moves to the new piece.
    /// </summary>
    IEnumerator SetLightEffect(Transform _trans)
    {
        lightEffect.transform.SetParent(_trans);
        lightEffect.transform.localPosition = Vector3.zero;
        lightEffect.SetActive(true);
        yield return new WaitForSeconds(ligntEffectTime);
        lightEffect.SetActive(false);
    }
}
