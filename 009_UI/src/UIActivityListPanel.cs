/*
 * Closes itself by its panel name and opens the lottery panel at Z 0.
 */
using UnityEngine;

public class UIActivityListPanel : MonoBehaviour
{
    public const string Name = "ActivityListPanel";

    public void OnClose()
	{
		UIManager.instance.HidePanel(Name, false);
	}

    public void OnEnterModel1()
    {
    }


    public void OnEnterLottery()
    {
		UIManager.instance.ShowPanel("LotteryPanel", 0);
    }


}
