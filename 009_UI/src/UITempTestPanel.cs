/*
 * Pressing X or C shows a numbered test tip with true or false; the counter cycles 0 to 100.
 */
using UnityEngine;

public class UITempTestPanel : MonoBehaviour {


	int xx=0;
	public void Update()
	{
		if(Input.GetKeyDown(KeyCode.X))
		{
			xx++;
			xx%=101;
			UIManager.instance.showMyTips(xx + "--提示信息提示信息！", true);
		}
		if(Input.GetKeyDown(KeyCode.C))
		{
			xx++;
			xx%=101;
			UIManager.instance.showMyTips(xx + "--提示信息提示信息！",false);
		}
	}

}
