/*
 * Shows a crosshair icon at a screen position for a limited time. It mirrors the icon on
 * GameRunUI's cross whenever GameRunUI exists. If LTUIInterface already exists when the canvas is
 * enabled, the canvas disables itself and destroys its assigned event system object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShootCanvas : MonoBehaviour
{
    public static ShootCanvas instance;

    public GameObject CrossIcon;

    public GameObject EventSystemObj;

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        if (LTUIInterface.instance != null)
        {
            gameObject.SetActive(false);
            if (EventSystemObj != null)
                Destroy(EventSystemObj);
        }
        else
        {
            HideCross();
            // Clearing the timer stops Update from hiding the cross again later.
            tempTime = 0;
        }
    }

    float tempTime = 0;
    void Update()
    {
        // The timer counts down only while positive. Reaching zero hides the cross once, and
        // ShowCross starts the timer again.
        if(tempTime>0)
        {
            tempTime -= Time.deltaTime;
            if(tempTime <= 0)
            {
                HideCross();
            }
        }
    }

    public void ShowCross(Vector3 position,float showTime)
    {
        CrossIcon.SetActive(true);
        // Maps pixel coordinates into a 720 by 1280 local space centred on zero. The screen centre
        // gives (0, 0), and the top right corner gives (360, 640).
        Vector3 fixPos = new Vector3((position.x /Screen.width - 0.5f) * 720,(position.y /Screen.height - 0.5f) * 1280,0);
        CrossIcon.transform.localPosition = fixPos;
        tempTime = showTime;

        if (GameRunUI.instance != null)
        {
            GameRunUI.instance.cross.SetActive(true);
            GameRunUI.instance.Is_ShootLevel = true;
        }
    }

    public void HideCross()
    {      
        CrossIcon.SetActive(false);

        if (GameRunUI.instance != null)
        {
            GameRunUI.instance.cross.SetActive(false);
        }
    }
}
