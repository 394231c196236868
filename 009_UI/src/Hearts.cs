/*
 * Draws a row of life icons. The child named i+1 gets the fore sprite while i is below life, and
 * the back sprite otherwise; with life 2, children 1 and 2 are full. A missing child name throws.
 */
using UnityEngine;
using UnityEngine.UI;
public class Hearts : MonoBehaviour
{
    public string ForeImgName;
    public string BackImgName;
	public void UpdateHearts(int life)
    {
        gameObject.SetActive(true);
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.FindChild((i + 1).ToString());

            ImageUtil.SetSprite(child.GetComponent<Image>(),i<life?ForeImgName:BackImgName);
        }
    }

    void HideAll()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
    }


	
}
