/*
 * Displays one item slot: a sprite, a count label and, for fragment items, a fragment overlay. A
 * reward animation clones the slot and tweens the clone toward a target, then destroys it when the
 * first tween ends.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ItemPrefab : MonoBehaviour
{
  public Image icon;
  public Text count;
  public GameObject fragObj;

  public int size = 100;
  private GameObject aniObj;

  public void Init(Item item)
  {
    ImageUtil.SetSprite(icon, item.spriteName);
    // Fragment and whole role, armor or weapon items use scale 110; all other items use the size
    // field. A count of 5 shows "x5".
    if (item.tag == "roleFrag" || item.tag == "armorFrag" || item.tag == "weaponFrag")
    {
      fragObj.SetActive(true);
      icon.SetSizeByScale(110);
    }
    else if (item.tag == "role" || item.tag == "armor" || item.tag == "weapon")
    {
      icon.SetSizeByScale(110);
      fragObj.SetActive(false);
    }
    else
    {
      icon.SetSizeByScale(size);
      fragObj.SetActive(false);
    }
    count.text = "x" + item.Count;
  }

  public void Init(string name)
  {
    ImageUtil.SetSprite(icon, name);
    icon.SetSizeByScale(size);
    count.gameObject.SetActive(false);
  }

  public void ShowGetRewardAni(Vector3 target)
  {
    aniObj = transform.AddChild(gameObject, 1f);
    SimpleTweenAni[] aniList = aniObj.GetComponents<SimpleTweenAni>();
    // The first tween is given the offset from this item's local position to target.
    // ShowGetRewardAni needs at least two SimpleTweenAni components on the clone.
    aniList[0].to = target - transform.localPosition;
    aniList[0].finalEvent.AddListener(DestroyAniObj);
    aniList[0].enabled = true;
    aniList[1].enabled = true;
  }

  private void DestroyAniObj()
  {
    HowinLog.Log("DestroyAniObj");
    if (aniObj != null) {
      Destroy(aniObj);
    }
  }
}
