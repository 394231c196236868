/*
 * Runs a tap-to-attack monster screen. Swipes, the red button and (in test mode) mouse clicks each
 * take one point from the current beast's health, which KillBeastManager holds; a hit also spawns
 * drop items, swings the hammer and extends a combo. Update polls all timers every frame. At zero
 * health the beast shakes, blinks and fades, and the end of the fade plays the chest tweens. The
 * chest callback starts a refresh countdown, and when that countdown runs out the next beast is
 * loaded. Show must run first, because initPage reads the saved state from the manager; coin
 * changes arrive as ItemCountChangeEvent and roll a digit display.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class KillBeastPanel : IptvPanel {

	/// <summary>
	/// While true, left and right mouse clicks in Update attack directly, and checkTouchPos accepts
	/// a touch at any position.
	/// </summary>
	public bool isTest=true;

	/// <summary>
	/// Assigned in Awake and used by the static Show to reach the live panel.
	/// </summary>
	public static KillBeastPanel instance;

	//击杀奖励-------------------------------------
    public Slider HealthSlider;
    public Transform CoinTipsContainer;
	public GameObject BeastCoinPrefab;
	public GameObject BeastRewardsContainer;
	public GameObject BeastRewardItemPrefab;
	public GameObject BeastGameObj;
	public Image BIcon;
	public Text HealthLabel;
	public Text BeastName;
	public Image BeastQuality;
	public SimpleTweenAni TsCurveTextBox;
	public Text BeastTextLbl;
	public GameObject QuestionLab;
	public string[] BeastText;
	public SimpleTweenAni TpCurveBeastIcon;
	public SimpleTweenAni TsCurveTextBoxAtFirst;
	public GameObject ChestEffect;
	public Image ChestObj;
	public GameObject RightPart;
	public Text TopText;
	public Text MidText;

	public Text MidTimeLab;//剩余刷新时间

	public ToggleSpriteAni RedBtnAni;
	public GameObject GreatTips;
	public GameObject PerfectTips;
	public GameObject Star_Bomb;
	public GameObject ComboTips;
	public SimpleTweenAni ComboTipsTsCurve;
	public Text ComboCountLab;
	public RotateNumAniV2[] RotateAnis;//滚动动画

	public GameObject HammerIdle;
	public GameObject HammerAttack;
	public GameObject HammerEffectObj;

	//Gm中可调节的参数
	//-------------------------------------------------

	//击杀部分
	[HowinInspectorLabel("攻击间隔")]
	public float attackInterval=0.1f;

	/// <summary>
	/// Bounds of the swipe area in the layout units computed by checkTouchPos, with x measured from
	/// the screen centre; a swipe must begin inside them to count.
	/// </summary>
	public float TouchLeft=-325;
	public float TouchRight=325;
	public float TouchUp=360;
	public float TouchBottom=-280;

	//小怪兽台词
	[HowinInspectorLabel("台词时间间隔")]
	public float TextChangeTime=3;

	[HowinInspectorLabel("台词空白时间")]
	public float WordChangeTime=0.2f;


	[HowinInspectorLabel("受伤抖动幅度")]
	public Vector3 ShakePos= new Vector3(0f,0.04f,0f);

	[HowinInspectorLabel("受伤抖动时间")]
	public float ShakeTime=0.5f;

	[HowinInspectorLabel("死亡抖动幅度")]
	public Vector3 BeastDiePos= new Vector3(0.02f,0f,0f);

	[HowinInspectorLabel("死亡抖动时间")]
	public float BeastDieTime=2f;

	[HowinInspectorLabel("死亡隐现次数")]
	public int BlinkCount=3;

	[HowinInspectorLabel("死亡隐现间隔")]
	public float BlinkInterval=0.2f;

	[HowinInspectorLabel("死亡时最后一次闪现间隔")]
	public float lastBinkInterval=0.2f;

	[HowinInspectorLabel("屏幕抖动幅度")]
	public Vector3 PanelShakePos= new Vector3(0.02f,0.02f,0f);

	[HowinInspectorLabel("屏幕抖动时间")]
	public float PanelShakeTime=0.2f;

	[HowinInspectorLabel("Great/Perfect停留时间")]
	public float GreatTipsShowTime=0.5f;

	//连击部分
	[HowinInspectorLabel("连击时限")]
	public float ComboTime=3;

	public float HammerBackTime = 0.4f;


//被击杀部分相关
	private float screenXScale;
	private float screenYScale;
	private bool movingFlag = false;
	private Vector3 lastPos;
	private Vector3 nowPos;
	/// <summary>
	/// Refresh cycle length in milliseconds, compared against elapsed TotalMilliseconds in
	/// initRefreshTime and timeCount.
	/// </summary>
	private int CYCLE_TIME= 0;
	/// <summary>
	/// Start of the countdown that timeCount measures from.
	/// </summary>
	private DateTime beginTime;

	/// <summary>
	/// Set for attackInterval after each hit; while set, onTouchScreen ignores new touch starts,
	/// which throttles swipe attacks.
	/// </summary>
	private bool stayFlag = false;
	private int remainTime;
	private float tempTextTime;
	private bool showTextFlag=true;
	private int comboCount = 0;
	private bool isComboing=false;
	private float tempComboTime;
	private float tempHammerTime;
	private int tempBlinkCount;

	private bool isHammerAttack=false;

	private KillBeastManager beastMgr;

	private KillBeastConfig beastCfg;
	/// <summary>
	/// Digit display value, which rollCoinNums moves toward curCoinNum a step per frame.
	/// </summary>
	private int lastCoinNum;
	private int curCoinNum;
	/// <summary>
	/// Copied from StartRefreshTimeCount; while true, Update calls timeCount every frame.
	/// </summary>
	private bool timeFlag=false;

	private bool guidEnd=false;
	/// <summary>
	/// True from the killing blow until the chest callback; OnClose does nothing while it is set.
	/// </summary>
	private bool chestIsOpening=false;

	/// <summary>
	/// ChestOpenCallback reads the start values of the first two entries to put the chest back, so
	/// it relies on at least two components in that order.
	/// </summary>
	private SimpleTweenAni[] chestOpenAnis;

	private string chestClostIcon = "dgs_baoxiang";
	private string chestOpenIcon = "dgs_baoxiang2";

	private string talkContent;

	private enum clickType
	{
		None=0,
		Preview=1,
		Open=2,
	}
	private List <BeastDropItem> rewardsList= new List<BeastDropItem>();

	private List<BeastCoinTips> coinTipsLit= new List<BeastCoinTips>();

	void Awake()
	{
		instance = this;
		// Factors that convert touch pixels to units of a layout 1280 high, used by checkTouchPos.
		screenXScale=1280f/Screen.height;
		screenYScale=1280f/Screen.height;
	}
		
	void Start () {
		// Removed again in OnDestroy, so a destroyed panel gets no coin events.
		GameEventDispatcher.addListener("ItemCountChangeEvent",onItemCountChange);
	}
		
	private void OnDestroy()
	{
		GameEventDispatcher.removeListener("ItemCountChangeEvent", onItemCountChange);
	}

	/// <summary>
	/// Shows the panel through UIManager and then rebuilds all state from the manager, so every
	/// opening restarts the timers, text and combo.
	/// </summary>
	public static void Show(int depth = 0)
	{
		UIManager.instance.ShowPanel(PanelNames.KillBeastPanel, depth);
		instance.initPage ();

	}

	public static void Hide()
	{
		UIManager.instance.HidePanel(PanelNames.KillBeastPanel, false);
	}


	private bool isBreak = false;


	void Update()
	{
		if(showTextFlag)
		{
			// Counts down to the next random line; showBeastText resets it to TextChangeTime, so
			// each hit also postpones the next change.
			tempTextTime-=Time.deltaTime;
			if(tempTextTime<=0)
			{
				showBeastText ();
			}		
		}

		if(timeFlag)
		{
			timeCount ();

		}
		onTouchScreen ();
		recordComboTime ();

		if(isHammerAttack)
		{
			tempHammerTime-=Time.deltaTime;
			if(tempHammerTime<=0)
			{
				hammerBack ();
				isHammerAttack=false;
			}
		}


		rollCoinNums ();
		// A left click attacks as a left swipe and a right click as a right swipe.
		if(isTest)
		{
			if(Input.GetMouseButtonDown(0))
			{
				appearKniefLight (true);
			}
			else if(Input.GetMouseButtonDown(1))
			{
				appearKniefLight (false);
			}
		}
	}

	/// <summary>
	/// Installs a new BeastImp, reads the cycle length, rebuilds the view and resets the combo.
	/// initRefreshTime must run before beginTime is read, because it may rewrite LastRecoverTime.
	/// </summary>
	void initPage()
	{
		beastMgr = KillBeastManager.instance;
		beastMgr.SetBeastInf(new BeastImp());
		CYCLE_TIME = beastMgr.GetRefreshCycleTime ();
		BeastGameObj.SetActive (true);

		initRefreshTime ();

		beginTime = beastMgr.LastRecoverTime;
		tempTextTime = TextChangeTime;
		// Needs BeastText to hold at least one line.
		BeastTextLbl. text = BeastText[0];
		//默认动画
		chestOpenAnis= ChestObj.GetComponents<SimpleTweenAni>();

		TsCurveTextBoxAtFirst.PlayForward ();
		// After WordChangeTime, replaces the first line once with a random one.
		StartCoroutine("changeBeastText");

		comboCount = 0;
		isComboing=false;
		tempComboTime = ComboTime;
		ComboTips.SetActive (false);

		initBeastAttr ();
		if(beastMgr.IsFirstEnterBeastToday())
		{
			beastMgr.LastEnterBeastGame = System.DateTime.Now;
		}

		chestIsOpening = false;
	}

	/// <summary>
	/// If more than CYCLE_TIME ms have passed and the reward was already taken, the next beast is
	/// loaded and the clock restarts. If that much time has passed but the reward is unclaimed,
	/// nothing changes, so the chest stays. Otherwise the countdown keeps running: with 90000 ms
	/// elapsed of a 300000 ms cycle, LastRecoverTime is rewritten to now minus 90000, leaving
	/// 210000 ms.
	/// </summary>
	void initRefreshTime()
	{
		DateTime lastTime = beastMgr.LastRecoverTime;
		TimeSpan timeInterval = DateTime.Now - lastTime;
		int intervalTime = (int)timeInterval.TotalMilliseconds;

		//需要刷新的情况
		if(intervalTime > CYCLE_TIME)
		{
			if(beastMgr.HasGotCurReward)
			{
				refreshPage();
				beastMgr.LastRecoverTime = System.DateTime.Now;
				beastMgr.StartRefreshTimeCount = false;
			}
		}
		//不需要刷新的情况
		else
		{
			beastMgr.StartRefreshTimeCount = true;
			beastMgr.LastRecoverTime = System.DateTime.Now.AddMilliseconds(-intervalTime);
		}
	}


	/// <summary>
	/// Steps 39 per frame when more than 20 behind, else 9, and clamps at the target. From 100
	/// toward 150 the value goes 139, then 148, then 150; the sound plays on each step.
	/// </summary>
	void rollCoinNums()
	{
		if(lastCoinNum<curCoinNum)
		{
			MusicManager.PlayOneShotUI("天天打怪兽音效",false, 2);
			int interval = curCoinNum-lastCoinNum;
			int speed= interval>20?39:9;
			lastCoinNum += speed;
			if(lastCoinNum>curCoinNum)
			{
				lastCoinNum = curCoinNum;
			}
			ShowCoinNums (lastCoinNum);
		}

	}

	/// <summary>
	/// The combo ends when ComboTime passes with no hit, since each attackBeast resets the timer;
	/// on expiry the normal icon replaces the hurt icon.
	/// </summary>
	void recordComboTime()
	{
		if(isComboing)
		{
			tempComboTime-=Time.deltaTime;
			if(tempComboTime<=0)
			{
				isComboing = false;
				comboCount = 0;
				ComboTips.SetActive(false);
				//切换回原来图标
				ImageUtil.SetSprite(BIcon,beastCfg.BeastIcon);
			}
		}
	}


	/// <summary>
	/// Advances the index, marks the new reward unclaimed and sets full health from the
	/// GetBeastConfig read after the index change, then rebuilds the view.
	/// </summary>
	void refreshPage()
	{
		beastMgr.CurBeastIndex+=1;
		beastMgr.HasGotCurReward = false;

		beastMgr.CurBeastHealth = beastMgr.GetBeastConfig ().BeastHealth;
		comboCount = 0;
		isComboing=false;
		tempComboTime = ComboTime;
		initBeastAttr ();

	}

	/// <summary>
	/// Health 7 of 20 shows "7/20" and a slider value of 0.35. When the beast is dead, TopText
	/// shows only while the reward is unclaimed.
	/// </summary>
	void refreshBeast()
	{
		int beastHealth= beastCfg.BeastHealth;
		int curBeastHealth= beastMgr.CurBeastHealth;
		
		HealthLabel.text = curBeastHealth+"/"+beastHealth;
		HealthSlider.value = curBeastHealth*1.0f/beastHealth;
		if(beastMgr.CurBeastHealth<=0)
		{
			RightPart.SetActive(false);
			RedBtnAni.enabled=false;
			TopText.gameObject.SetActive(!beastMgr.HasGotCurReward);
			if(beastMgr.HasGotCurReward)
			{
				clickFlag = clickType.None;
			}
		}
	}

	/// <summary>
	/// Builds one of three states: alive, dead with the chest unclaimed (countdown off), or dead
	/// and claimed (black silhouette of the next beast, countdown on). timeFlag then copies
	/// whichever countdown state was chosen.
	/// </summary>
	void initBeastAttr()
	{
		beastCfg = beastMgr.GetBeastConfig ();
		int curCoin=ItemManager.instance.GetItem(ItemID.Coin).Count;
		InitCoinsNum (curCoin);
		// The display starts equal to the real count, so opening the panel does not roll the
		// digits.
		lastCoinNum = curCoin;
		curCoinNum = curCoin;

		if(beastMgr.CurBeastHealth<=0)//Boss已死的状态，显示开宝箱
		{
			showTextFlag=false;
			TsCurveTextBox.gameObject.SetActive(false);
			RightPart.SetActive(false);
			RedBtnAni.enabled=false;
			TpCurveBeastIcon.StopAni();
			clickDisable = true;
			HammerIdle.SetActive(false);
			HammerAttack.SetActive(false);

			if(beastMgr.HasGotCurReward)
			{
				ImageUtil.SetSprite(BIcon,beastMgr.GetNextBeastConfig().BeastIcon);
				BIcon.color = Color.black;
				QuestionLab.SetActive(true);
				TopText.gameObject.SetActive(false);
				MidText.gameObject.SetActive(true);
				beastMgr.StartRefreshTimeCount=true;
			}
			else
			{
				ImageUtil.SetSprite(BIcon,"");
				QuestionLab.SetActive(false);
				TopText.gameObject.SetActive(true);
				MidText.gameObject.SetActive(false);
				beastMgr.StartRefreshTimeCount=false;
			}
		}
		else
		{
			showTextFlag=true;
			TsCurveTextBox.gameObject.SetActive(true);
			RightPart.SetActive(true);
			ImageUtil.SetSprite(BIcon,beastCfg.BeastIcon);
			BIcon.color = Color.white;
			BeastName.text =  beastCfg.BeastName;
			ImageUtil.SetSprite(BeastQuality,getSpriteName(beastCfg.BeastQuality));
			RedBtnAni.enabled=true;
			QuestionLab.SetActive(false);
			TopText.gameObject.SetActive(false);
			MidText.gameObject.SetActive(false);
			HammerIdle.SetActive(true);
			HammerAttack.SetActive(false);
			isHammerAttack=false;
			tempHammerTime = HammerBackTime;
			clickDisable = false;

			beastMgr.StartRefreshTimeCount = false;

			clickFlag = clickType.Preview;
			TpCurveBeastIcon.PlayForward();
		}

		timeFlag = beastMgr.StartRefreshTimeCount;

		refreshBeast ();
	}
		
	void createChestModel()
	{
	}

	/// <summary>
	/// A swipe counts only if it begins inside the area while no hit is throttled; it attacks on
	/// release, and judgeFinger picks the side.
	/// </summary>
	void onTouchScreen()
	{
		if(Input.touchCount>0&&Input.GetTouch(0).phase==TouchPhase.Began &&!movingFlag &&!stayFlag)
		{
			lastPos=Input.GetTouch(0).position;
			movingFlag=checkTouchPos(lastPos);
		}
		if(Input.touchCount>0&&Input.GetTouch(0).phase==TouchPhase.Ended &&movingFlag)
		{
			nowPos=Input.GetTouch(0).position;
			movingFlag=false;
			appearKniefLight(judgeFinger()<0);

		}
	}

	bool checkTouchPos(Vector3 _pos)
	{
		if(!beastMgr.BeastTutorialEnd)
		{
			return false;
		}

		bool flag= false;
		// Puts x relative to the screen centre and shifts y by 640, so the middle of the screen
		// maps to about (0, 0).
		Vector3 pos= new Vector3((_pos.x-Screen.width*0.5f)*screenXScale,_pos.y*screenYScale-640,0);
		// Since && binds tighter than ||, isTest passes any position.
		if(pos.x>=TouchLeft&&pos.x<=TouchRight&&pos.y>=TouchBottom&&pos.y<=TouchUp||isTest)
		{
			flag= true;
		}
		return flag;
	}

	/// <summary>
	/// Shared hit entry for swipes, the button and test clicks: once health is zero it does
	/// nothing; otherwise it shows a new line of text and deals one point through attackBeast.
	/// </summary>
	void appearKniefLight(bool isLeft =true)
	{
		if(beastMgr.CurBeastHealth<=0)
		{
			return;
		}
		showBeastText ();
		int hurt = 1;

		int atkIndex=0;
		//可以上下摆动的情况
		if(isLeft)
		{
			atkIndex=0;
		}

		else
		{
			atkIndex=1;
		}

		attackBeast(hurt);

	}

	/// <summary>
	/// Returns -1 for a swipe down-left or up-right and 1 otherwise. From (100,100) to (50,40), dx
	/// is -50 and dy is -60, so it returns -1, which onTouchScreen turns into a left attack.
	/// </summary>
	int judgeFinger()
	{
		int result=-1;
		if((nowPos.x-lastPos.x)<0)
		{
			result = (nowPos.y-lastPos.y)<0? -1:1;
		}
		else
		{
			result = (nowPos.y-lastPos.y)>0? -1:1;
		}
		return result;
	}
	/// <summary>
	/// Set by the red button and cleared by blinkBeastIcon after attackInterval, so the button
	/// attacks at most once per interval; it is forced true while the beast is dead.
	/// </summary>
	private bool clickDisable = false;
	void attackBeast(int hurt)
	{
		if(beastMgr.CurBeastHealth<=0)
		{
			return;
		}

		// Health is clamped at zero, so the label and slider never show a negative value.
		beastMgr.CurBeastHealth-=hurt;
		MusicManager.PlayOneShotUI("天天打怪兽音效",false, 1);
		if(beastMgr.CurBeastHealth<=0)
		{
			beastMgr.CurBeastHealth = 0;
		}

		// Shakes the beast and holds stayFlag for attackInterval, blocking new swipes until it
		// ends.
		StartCoroutine ("blinkBeastIcon");
		HealthLabel.text = beastMgr.CurBeastHealth+"/"+beastCfg.BeastHealth;
		HealthSlider.value = beastMgr.CurBeastHealth*1.0f/(beastCfg.BeastHealth);

		if(beastMgr.CurBeastHealth<=0)
		{
			HammerIdle.SetActive(false);
			HammerAttack.SetActive(false);
			HammerEffectObj.SetActive(false);

			showBeastDie();
		}
		else
		{
			// Each hit that leaves the beast alive spawns two drop items.
			for(int i =0;i<2;i++)
			{
				showDropReward();
			}
			ImageUtil.SetSprite(BIcon,beastCfg.BeastHurtIcon);
			HammerIdle.SetActive(false);
			HammerAttack.SetActive(true);
			resetHammerAni();
			tempHammerTime = HammerBackTime;
			isHammerAttack = true;
		}

		// Every hit, the killing one included, restarts the combo window.
		isComboing = true;
		tempComboTime = ComboTime;
		showComboTips ();

	}



	/// <summary>
	/// Restores the idle hammer only while the beast lives, so after a kill both hammers stay
	/// hidden.
	/// </summary>
	void hammerBack()
	{
		if(beastMgr.CurBeastHealth>0)
		{
			HammerAttack.SetActive(false);
			HammerIdle.SetActive(true);
		}
	}


	/// <summary>
	/// The first hit only starts the count, and the label shows the hits after it, so the third hit
	/// shows 2. Shown values 10 and 20 raise Great; multiples of 30 raise Perfect instead.
	/// </summary>
	void showComboTips()
	{
		comboCount++;
		if(comboCount<2)
			return;
		ComboTips.SetActive (true);
		ComboCountLab.text = (comboCount-1)+"";
		ComboTipsTsCurve.PlayForward ();
		if((comboCount-1)%10==0)
		{
			if((comboCount-1)%30==0)
			{
				PerfectTips.SetActive (true);
				PerfectTips.GetComponent<SimpleTweenAni>().PlayForward ();//ani为飞入动画
			}
			else
			{
				GreatTips.SetActive (true);
				GreatTips.GetComponent<SimpleTweenAni>().PlayForward ();
			}

		}
	}

	IEnumerator blinkBeastIcon()
	{
		stayFlag=true;
		BeastGameObj.transform.DOShakePosition(ShakeTime, ShakePos, 10, 90,false);
		yield return new WaitForSeconds (attackInterval);
		stayFlag=false;
		clickDisable = false;
	}

	void showDropReward()
	{
		GameObject itemObj = BeastRewardsContainer.transform.AddChild(BeastRewardItemPrefab,1);
		BeastDropItem item = itemObj.GetComponent<BeastDropItem> ();
		item.Show ();
	}

	/// <summary>
	/// Runs on the killing blow: stops the text and the icon tween, shakes for BeastDieTime, starts
	/// the blinking and schedules the fade to transparent.
	/// </summary>
	void showBeastDie()
	{
		showTextFlag = false;
		TsCurveTextBox.gameObject.SetActive(false);
		TpCurveBeastIcon.StopAni ();

		TpCurveBeastIcon.enabled = false;
		BeastGameObj.transform.DOShakePosition(BeastDieTime, BeastDiePos, 10, 90,false);

		// The fade delay matches the blink loop only when lastBinkInterval equals BlinkInterval;
		// with the defaults, 0.2*3*2 gives 1.2 s before the fade over BeastDieTime begins.
		Color color = BIcon.color;
		//隐现加消失总时间为：BlinkInterval*BlinkCount*2f
		BIcon.DOColor(new Color(color.r,color.g,color.b,0),BeastDieTime).SetDelay(BlinkInterval*BlinkCount*2f).OnComplete(OnBeastDisappear);
		tempBlinkCount = BlinkCount;
		StartCoroutine("beastBlink");
		chestIsOpening = true;
	}



	/// <summary>
	/// Each pass hides and then shows the beast, waiting BlinkInterval before each step, or
	/// lastBinkInterval on the final pass.
	/// </summary>
	IEnumerator beastBlink()
	{
		while(tempBlinkCount>0)
		{
			if(tempBlinkCount>1)
			{
				yield return new WaitForSeconds (BlinkInterval);
			}
			else
			{
				yield return new WaitForSeconds (lastBinkInterval);
			}
			BeastGameObj.SetActive (false);
			if(tempBlinkCount>1)
			{
				yield return new WaitForSeconds (BlinkInterval);
			}
			else
			{
				yield return new WaitForSeconds (lastBinkInterval);
			}
			BeastGameObj.SetActive (true);
			tempBlinkCount--;
		}
	}

	/// <summary>
	/// Called when the fade ends: refreshBeast switches to the dead layout, then every chest tween
	/// plays.
	/// </summary>
	public void OnBeastDisappear()
	{
		refreshBeast ();
		TpCurveBeastIcon.StopAni ();
		foreach (SimpleTweenAni ani in chestOpenAnis)
			ani.PlayForward ();//弹性放大
	}

	/// <summary>
	/// Remaining time is CYCLE_TIME minus the time elapsed since beginTime. If the elapsed time is
	/// negative or beyond the cycle, beginTime resets to now, but this frame still uses the old
	/// value. The label splits the milliseconds: 3725000 shows 01:02:05.
	/// </summary>
	void timeCount()
	{
		TimeSpan timeInterval = DateTime.Now - beginTime;
		int intervalTime = (int)timeInterval.TotalMilliseconds;
		if(intervalTime<0 || intervalTime>CYCLE_TIME)
		{
			beginTime = System.DateTime.Now;
		}
		remainTime = CYCLE_TIME-intervalTime;

		// On expiry the countdown stops and the next beast loads; the label is still written this
		// frame from the non-positive value.
		if(remainTime<=0)
		{
			beastMgr.LastRecoverTime = System.DateTime.Now;
			beastMgr.StartRefreshTimeCount=false;
			timeFlag = false;
			refreshPage ();
		}


		int hour = remainTime/(1000*60*60);
		int min=(remainTime/(1000*60)%60);
		int sec = (remainTime/ 1000 % 60);
		MidTimeLab.text= hour.ToString("D2")+":"+min.ToString("D2")+":"+sec.ToString("D2");
	}

	/// <summary>
	/// Reuses the first Available tip. Only when none is free does it create one and keep it in the
	/// pool, which never shrinks.
	/// </summary>
	public void ShowCoinNumTips(int num,Vector3 fromPos)
	{
		foreach(BeastCoinTips coinTips in coinTipsLit)
		{
			if(coinTips.Available)
			{
				coinTips.FromPos = fromPos;
				coinTips.Show(num);
				return;
			}
		}
		GameObject tips = CoinTipsContainer.AddChild(BeastCoinPrefab);
		BeastCoinTips btips= tips.GetComponent<BeastCoinTips>();
		btips.FromPos = fromPos;
		btips.Show(num);
		coinTipsLit.Add(btips);
	}

	void showBeastText()
	{
		tempTextTime = TextChangeTime;
		TsCurveTextBox.PlayForward();
		int index = UnityEngine.Random.Range(0,BeastText.Length);
		BeastTextLbl.text =BeastText[index];
	}

	IEnumerator changeBeastText()
	{
			yield return new WaitForSeconds(WordChangeTime);
			int index = UnityEngine.Random.Range(0,BeastText.Length);
			BeastTextLbl.text =BeastText[index];
	}

	/// <summary>
	/// Any other quality returns the initial default value.
	/// </summary>
	string getSpriteName(string quality)
	{
		string spriteName="";
		switch(quality)
		{
		case "B":
				spriteName="jl_B";
			break;
		case "A":
			spriteName="jl_A";
			break;
		case "S":
			spriteName="jl_S";
			break;
		}
		return spriteName;
	}

	/// <summary>
	/// Invoked by name one second after chestMoveToCenter.
	/// </summary>
	public void OnChestOpen()
	{
		TopText.gameObject.SetActive(false);
		BeastRewardPanel.Show(beastCfg.GetBeastRewards(),true,LanguageManager.GetString("击杀奖励"),LanguageManager.GetString("领取"),BeastRewardItemBg.金色,ChestOpenCallback,300);
	}

	/// <summary>
	/// Ignores result. Shows the next beast as a silhouette, sets the digits directly, starts the
	/// next cycle from now and marks the reward claimed, so later coin events no longer roll the
	/// digits.
	/// </summary>
	private void ChestOpenCallback(bool result)
	{
		ImageUtil.SetSprite(BIcon,beastMgr.GetNextBeastConfig().BeastIcon);
		BIcon.color = Color.black;
		QuestionLab.SetActive(true);
		MidText.gameObject.SetActive(true);
		ChestEffect.SetActive (false);
		int curCoin=ItemManager.instance.GetItem(ItemID.Coin).Count;
		InitCoinsNum (curCoin);

		beastMgr.LastRecoverTime = System.DateTime.Now;
		// Incremented before GetRefreshCycleTime, so the new cycle length is read.
		beastMgr.CycleTimeIndex+=1;

		CYCLE_TIME = beastMgr.GetRefreshCycleTime ();
		beginTime = System.DateTime.Now ;
		beastMgr.StartRefreshTimeCount=true;
		timeFlag=true;
		chestIsOpening = false;

		beastMgr.HasGotCurReward = true;
		// Puts the chest back at the start of its open tweens, with the closed sprite, ready for
		// the next kill.
		ChestObj.transform.localPosition = chestOpenAnis[0].from;
		ChestObj.transform.localScale=chestOpenAnis[1].from;

		ImageUtil.SetSprite(ChestObj,chestClostIcon);
	}

	/// <summary>
	/// Fires after the Great or Perfect fly-in; the burst and both tips hide after
	/// GreatTipsShowTime.
	/// </summary>
	public void OnTipsAniEnd()
	{
		Star_Bomb.SetActive (true);
		StartCoroutine ("stayGreatTips");
	}

	IEnumerator stayGreatTips()
	{
		yield return new WaitForSeconds(GreatTipsShowTime);
		GreatTips.SetActive (false);
		PerfectTips.SetActive (false);
		Star_Bomb.SetActive (false);
	}

	/// <summary>
	/// Digit i is nums / 10^i % 10, so RotateAnis[0] holds the units: 4821 gives 1, 2, 8, 4 and
	/// zeros above. InitCoinsNum calls MoveToNum, while ShowCoinNums only sets targetNum.
	/// </summary>
	private void InitCoinsNum(int nums)
	{
		if (nums > 999999)
			nums = 999999;
		int rotateAnisCount = RotateAnis.Length;
		int curNum=0;
		for (int i = 0; i < rotateAnisCount; i++)
		{
			curNum = nums / (int)Mathf.Pow(10,i) % 10;
			RotateAnis[i].MoveToNum(curNum);
		}
	}

	private void ShowCoinNums(int nums)
	{
		if (nums > 999999)
			nums = 999999;
		int rotateAnisCount = RotateAnis.Length;
		int curNum=0;
		for(int i=0;i<rotateAnisCount;i++)
		{
			curNum = nums / (int)Mathf.Pow(10,i) % 10;
			RotateAnis[i].targetNum=curNum;
		}
	}

	/// <summary>
	/// Only updates the roll target while the reward is unclaimed; after a claim, ChestOpenCallback
	/// sets the digits itself.
	/// </summary>
	void onItemCountChange(object sender,GameEvent evt)
	{
		ItemCountChangeEvent itemEvt = evt as ItemCountChangeEvent;
		if(itemEvt.itemId==ItemID.Coin)
		{
			if(!beastMgr.HasGotCurReward)
			{
				int coinCount= ItemManager.instance.GetItem(ItemID.Coin).Count;
				curCoinNum = coinCount;
			}
		}
	}

	/// <summary>
	/// Turning the effect off and on again restarts it on each hammer swing.
	/// </summary>
	public void onHammerRotateEnd()
	{
		HammerEffectObj.SetActive (false);
		HammerEffectObj.SetActive (true);
	}

	private void resetHammerAni()
	{
		HammerAttack.GetComponent<SimpleTweenAni>().PlayForward();

	}

	public void chestMoveToCenter()
	{
		ImageUtil.SetSprite(ChestObj,chestOpenIcon);
		Invoke ("OnChestOpen", 1);
	}
		

	private void showGuidTip()
	{
		
	}
	IEnumerator ShowContent(){
		yield return null;
	}
	private clickType clickFlag;

	public void OnClickChest()
	{
		switch(clickFlag)
		{
		case clickType.None:
			break;
		case clickType.Open:
			break;
		case clickType.Preview:
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Picks a side at random with even odds. If the beast is already dead, appearKniefLight
	/// returns early and clickDisable stays true.
	/// </summary>
	public void OnRedBtnClick()
	{
		if(!clickDisable)
		{
			MusicManager.PlayOneShotUI ("天天打怪兽音效",false, 0);
			int rand = UnityEngine.Random.Range(0,100);
			appearKniefLight(rand<50);
			clickDisable=true;
		}
	}


	/// <summary>
	/// Refused from the kill until the chest callback; otherwise it stops all coroutines, the
	/// blinking included, before hiding.
	/// </summary>
	public void OnClose()
	{
		if(chestIsOpening) return;
		StopAllCoroutines();
		Hide ();
	}


	void OnGUI(){
	}

	/// <summary>
	/// Moves beginTime so 2000 ms of the cycle remain; for a 300000 ms cycle, 298000 ms count as
	/// already elapsed.
	/// </summary>
	[ContextMenu("改变刷新时间")]
	public void  ChangeRereshTime()
	{
		beginTime = System.DateTime.Now.AddMilliseconds(-CYCLE_TIME+2000);
	}
}
