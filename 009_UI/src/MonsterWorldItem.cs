/*
 * Shows a temporary speech bubble over a world position and removes it after a delay.
 */
using UnityEngine;
using UnityEngine.UI;

public class MonsterWorldItem : MonoBehaviour {

    public Image talkBac;             //对话框图标
    public Text talkText;             //对话框文字

    /// <summary>
    /// 初始化世界对话框
    /// </summary>
    /// <param name="worldPosition"></param>
    /// <param name="content"></param>
    /// <param name="destroyTime"></param>
    public void Init(Vector3 worldPosition, string content, float destroyTime, Vector3 scale,int talkType = 0)
    {
        Vector3 _top = Camera.main.WorldToScreenPoint(worldPosition);

        // talkType 0 picks one bubble sprite; any other value picks the other.
        ImageUtil.SetSprite(talkBac, talkType == 0 ? "baozakuang" : "duihuakuang");
        // The screen fraction is mapped to a range centered on zero, 854 wide and 480 tall. A
        // point at screen center lands at (0, 0), and one at the right edge lands at x = 427.
        this.transform.localPosition = new Vector3((_top.x / Screen.width - 0.5f) * 854,
                                                                                    (_top.y / Screen.height - 0.5f) * 480, 0);
        this.transform.localScale = scale;
        talkText.text = content;
        // Invoke finds DestroySelf by name, so renaming that method stops the bubble from being
        // removed.
        Invoke("DestroySelf", destroyTime);
    }

    void DestroySelf()
    {
        Destroy(gameObject);
    }

} 
