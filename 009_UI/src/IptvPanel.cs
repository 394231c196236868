/*
 * Base panel for directional and confirm input routed through IptvManager. Each panel registers
 * with the manager on enable and leaves it on disable. buttonList holds the navigable Buttons and
 * Toggles. The press handlers return false and the hold and cancel hooks do nothing unless a
 * subclass overrides them.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class IptvPanel : MonoBehaviour
{
    public int defaultButtonIndex = 0;
    public List<Selectable> buttonList = new List<Selectable>();

    [HideInInspector]
    public GameObject fingerContainer;

    [ContextMenu("获取所有Button")]
    public void FindAllButtons()
    {
        buttonList.Clear();
        // Passing true includes inactive children. Only Button and Toggle are kept, so other
        // Selectables such as sliders are left out.
        Selectable[] localButtonList = GetComponentsInChildren<Selectable>(true);
        for (int i = 0; i < localButtonList.Length; i++)
        {
            if ((localButtonList[i] is Button) || (localButtonList[i] is Toggle))
            {
                buttonList.Add(localButtonList[i]);
            }
        }
    }

    public virtual void OnEnable()
    {
        // The manager may not exist yet, and this guard skips registration in that case.
        if (IptvManager.Instance)
        {
            IptvManager.Instance.InitButtons(this, true);
        }
    }

    public virtual void OnDisable()
    {
        if (IptvManager.Instance)
        {
            IptvManager.Instance.outPanel(this);
        }
    }

    public virtual bool OnPressedLeft()
    {
        return false;
    }

    public virtual bool OnPressedRight()
    {
        return false;
    }

    public virtual bool OnPressedUp()
    {
        return false;
    }

    public virtual bool OnPressedDown()
    {
        return false;
    }

    public virtual bool OnPressedConfirm()
    {
        return false;
    }

    public virtual void OnHoldLeft()
    {

    }

    public virtual void OnHoldRight()
    {

    }

    public virtual void OnHoldUp()
    {

    }

    public virtual void OnHoldDown()
    {

    }

    public virtual void OnHoldConfirm()
    {

    }

    public virtual void Cancel()
    {

    }

	/// <summary>
	/// An index counts as usable only if it is in range, non-null, active in the hierarchy and
	/// reported visible by IptvManager. The checks short-circuit in that order, so the list is
	/// never indexed out of range.
	/// </summary>
	public bool CheckButtonEnable(int index)
	{
		return index >= 0 && index < buttonList.Count && buttonList[index] != null && buttonList[index].gameObject.activeInHierarchy && IptvManager.Instance.CheckUIComponentVisible (buttonList [index].transform.position);
	}

}
