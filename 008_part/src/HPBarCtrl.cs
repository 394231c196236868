/*
 * Drives a camera-facing health bar drawn by a layered shader, with full health split into
 * fullLevel equal layers colored from hpbarLevels. SetHPLevels must run before SetValue or Update,
 * since both divide by eachLevelRate. SetValue takes health as a 0–1 fraction, picks the layer,
 * sets fills and colors and restarts the fade timer. Update eases curValue toward it, fades
 * unprotected bars, faces the camera and enlarges the bar with distance.
 */
using UnityEngine;

[System.Serializable]
public class HPBarLevel
{
    public float levelStartHp;   
    public Color levelColor;
}


public class HPBarCtrl : MonoBehaviour
{
    public float hideTime = 1;
    public bool isProtectObjHPBar = true;
    
    public MonsterControl master;


    public Renderer rendererHP;
    public SpriteRenderer dikuang;
    public Vector3 offSet;
    public Transform bar;
    
    private bool inited=false;
    private Transform self;
    private Transform camTrans;

    private float tempAlpha;
    private Color tempColor;

    private Material matHP;
    private Vector3 oriLocalScale;
    private Vector3 initLocalScale;

    [HowinInspectorLabel("缩放系数")]
    public float scalefactor = 0.01f;

    [HowinInspectorLabel("最小缩放距离")]
    public float minDis =100;
    [HowinInspectorLabel("最大缩放距离")]
    public float maxDis = 600;

    public HPBarLevel[] hpbarLevels;
    private int fullLevel;//保存满血时候的等级
    private float eachLevelRate;//每个等级的比例
    private float disToCamera;
    private float curValue;
    private float targetValue;   
    public float showTime;

    private int curHpLevel = 0;//记录当前的血量等级
    private int preHpLevel = 0;//保存之前的血量等级

    /// <summary>
    ///  根据怪物类型生成对应的血量层数 血量颜色区间
    /// </summary>
    /// <param name="fullHp"></param>
    public void SetHPLevels(float fullHp)
    {
        // Keeps overwriting, so with ascending thresholds fullLevel counts those below fullHp,
        // e.g. starts 0, 1000, 5000 with fullHp 3000 give 2 layers and eachLevelRate 0.5.
        for (int i = 0; i < hpbarLevels.Length; i++)
        {
            if (fullHp > hpbarLevels[i].levelStartHp)
            {
                fullLevel = i + 1;
            }
        }

        if (fullLevel == 0) fullLevel = 1;

        eachLevelRate = 1.0F / fullLevel;
    }
    void Awake()
    {
        Init();
    }
    public void Init()
    {
        if (!inited)
        {
            self = transform;

            matHP = rendererHP.material;

            oriLocalScale = self.localScale;
            initLocalScale = self.localScale;

            inited = true;
        }
    }

    public void SetMaster(MonsterControl monster,float value)
    {
        self.parent = monster.HPTrans;
        // Multiplies the scale captured at Init, so reusing a bar does not compound the scale.
        self.localScale = initLocalScale * monster.hpScale;
        self.localPosition = offSet;

        if (master != null)
            master.HPBar = null;

        if (monster != null)
        {
            master = monster;
            master.HPBar = this;
        }
        
      curValue = value;
      targetValue = curValue;

        // Base for Update's distance scaling, so the monster's hpScale stays under it.
        oriLocalScale = self.localScale;
    }

    public void SetInitValue(float curvalue,float targetvalue)
    {
        curValue = curvalue;
        targetValue = targetvalue;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 更新血条显示，渐隐渐显。
    /// </summary>
    public void Update()
    {
        if (camTrans == null && Camera.main == null)
        {
            return;
        }

        curValue = Mathf.Lerp(curValue, targetValue, Time.deltaTime * 5);
        // Fill of the lagging layer is curValue's remainder within one layer: 0.6 at rate 0.5
        // gives int(1.2)=1 and (0.6-0.5)/0.5 = 0.2.
        matHP.SetFloat("_FillAmount2", (curValue - eachLevelRate * (int)(curValue / eachLevelRate)) / eachLevelRate);

        if (curHpLevel == 0) matHP.SetFloat("_FillAmount3", (curValue - eachLevelRate * (int)(curValue / eachLevelRate)) / eachLevelRate);

        showTime += Time.deltaTime;

        // Unprotected bars hide once hideTime passes without SetValue; until then alpha falls
        // linearly, e.g. hideTime 1 and showTime 0.25 give 0.75.
        if (showTime > hideTime&&!isProtectObjHPBar)
        {
            gameObject.SetActive(false);
        }
        else if (gameObject.activeSelf&&!isProtectObjHPBar)
        {
            tempAlpha = 1 - showTime / hideTime;
            tempColor=new Color(1,1,1,tempAlpha);
            if(dikuang!=null)dikuang.color = tempColor;
            matHP.SetFloat("_Alpha", tempAlpha);
        }      


        if (camTrans == null)
        {
            camTrans = Camera.main.transform;
        }

        // Copies the camera rotation, then turns 180 degrees about local Y, keeping the bar
        // aligned to the view.
        self.eulerAngles = camTrans.eulerAngles;
        self.Rotate(0, 180, 0);

        self.localScale = oriLocalScale + Vector3.one * GetScaleByDisToCamera();
    }

    private float GetScaleByDisToCamera()
    {
        // Depth along the camera's forward axis; strictly between minDis and maxDis the added
        // scale grows linearly, e.g. depth 300, minDis 100, factor 0.01 add 2 per axis, otherwise
        // nothing.
        disToCamera = camTrans.InverseTransformPoint(self.position).z;
        if (disToCamera > minDis && disToCamera < maxDis)
        {
            return (disToCamera - minDis) * scalefactor;
        }

        return 0;
    }
    
    public void SetValue(float value)
    {    
        targetValue = value;

        // Full health would give curHpLevel = fullLevel, past the top layer; with 2 layers 1/0.5 =
        // 2 but 0.999/0.5 = 1.
        if (value == 1F)
        {
            targetValue = value=0.999f;
        }
       
        showTime = 0;

        if(dikuang!=null)dikuang.color = Color.white;

        curHpLevel = (int)(value / eachLevelRate);

        // Entering another layer restarts the lagging fill from that layer's top, e.g. rate 0.5,
        // 0.7 to 0.4 sets curValue 0.5, which Update eases to 0.4.
        if (preHpLevel != curHpLevel)
        {
            preHpLevel = curHpLevel;
            matHP.SetFloat("_FillAmount2", 1);
            curValue = (curHpLevel + 1) * eachLevelRate;
        }
        matHP.SetFloat("_FillAmount1", (value - eachLevelRate * curHpLevel) / eachLevelRate);
        matHP.SetColor("_Color1", hpbarLevels[curHpLevel].levelColor);
        matHP.SetFloat("_Alpha", 1);

        if (curHpLevel == 0)
        {
            
        }
        else
        {
            // The layer below is drawn full in the lower level's color, revealed as the current
            // layer drains.
            matHP.SetFloat("_FillAmount3", 1);
            matHP.SetColor("_Color3", hpbarLevels[curHpLevel - 1].levelColor);
        }

        if (gameObject.activeSelf == false)
        {
            gameObject.SetActive(true);
            if (camTrans == null)
            {
                camTrans = Camera.main.transform;
            }

            self.eulerAngles = camTrans.eulerAngles;
            self.Rotate(0, 180, 0);
        }
    }
}
