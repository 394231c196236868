/*
 * Splits an underscore string into page id, show count, percentage and page type; any other part
 * count logs an error and leaves all four at 0.
 */
using UnityEngine;

public class PushShowPage
{
	public int pageId ;
	public int showCount;
	public int showPercentage;
	public int pageType;
	public PushShowPage(string pushdata)
	{
		string[] strs = pushdata.Split('_');
		if (strs.Length != 4)
		{
			HowinLog.Error("显示页面数据格式错误");
		}
		else
		{
			pageId = strs[0].ToInt();
			showCount = strs[1].ToInt();
			showPercentage = strs[2].ToInt();
			pageType = strs[3].ToInt();
		}
	}
}
