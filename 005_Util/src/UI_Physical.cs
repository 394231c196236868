/*
 * Battery UI that, while enabled, rewrites a label about every 0.2 seconds with current and
 * maximum physical points, adding the recovery countdown when below maximum. Once
 * ModelLevelManager reports permanent, it hides the buy button and stops the refresh coroutine.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// 电池UI
/// </summary>
public class UI_Physical : MonoBehaviour
{
    public Transform button;
    public UnityEngine.UI.Text physicalLabel;
	// Use this for initialization
	void OnEnable()
	{
	    // Started by name so that stopUpdatePhysicalMessage can stop it with the matching string.
	    StartCoroutine("showPhysicalMessage");

        if (ModelLevelManager.instance.isPermanent())
        {
            stopUpdatePhysicalMessage();
        }
	}
	
    /// <summary>
    /// 购买电池时
    /// </summary>
    public void OnClickBuyPhysicalButton()
    {
        
    }

    void stopUpdatePhysicalMessage()
    {
        button.gameObject.SetActive(false);
        StopCoroutine("showPhysicalMessage");
    }

    IEnumerator showPhysicalMessage()
    {
        while (true)
        {
            if(ModelLevelManager.instance.getPhysicalNumber() == ModelLevelManager.instance.getMaxPhysicalNumber())
            {
                physicalLabel.text = ModelLevelManager.instance.getPhysicalNumber() + "/" + ModelLevelManager.instance.getMaxPhysicalNumber();
            }
            else
            {
                // Below maximum, for example 3 of 5, the text becomes "3/5 " followed by the
                // remaining recovery time string.
                physicalLabel.text = ModelLevelManager.instance.getPhysicalNumber() + "/" + ModelLevelManager.instance.getMaxPhysicalNumber() + " " + ModelLevelManager.instance.getRemainTimeForRecoverPhysicalString();
            }

            if (ModelLevelManager.instance.isPermanent())
            {
                stopUpdatePhysicalMessage();
            }
            // The pause keeps the label refresh to roughly five updates per second.
            yield return new WaitForSeconds(0.2f);
        }
    }
}
