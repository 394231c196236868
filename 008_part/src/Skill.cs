/*
 * A serializable skill config entry; Duration and GetCDTime add a per-level bonus from
 * comma-separated lists to the base values, and the item is looked up lazily.
 */
using UnityEngine;
using System;
[Serializable]
public class Skill
{
	public int skillID = 1;
	public int itemID = 1;
	public int durationType = 1;
	public float duration = 10f;
	public float cdTime = 10f;
	public string durationLvlAdd = "2,3,5,6";
	public string cdTimeLvlAdd = "-2,-3,-5,-6";
	public string name
	{
		get
		{
			return SkillItem.name;
		}
	}
	private Item skillItem;
	public Item SkillItem
	{
		get
		{
			if (skillItem == null)
			{
				skillItem = ItemManager.instance.GetItem(itemID);
			}
			return skillItem;
		}
	}
	public float Duration
	{
		get
		{
			int level = SkillItem.Level;
			// Level 1 reads the first entry. "20%" turns a 10 s duration into 12 s, and "2" also
			// gives 12 s.
			string text = durationLvlAdd.Split(',')[level - 1];
			if (text.IndexOf("%") > 0)
			{
				return duration * (1f + float.Parse(text.Substring(0, text.IndexOf("%"))) * 0.01f);
			}
			return duration + float.Parse(text);
		}
	}
	public float GetCDTime(int level)
	{
		try
		{
			string text = cdTimeLvlAdd.Split(',')[level - 1];
			if (text.IndexOf("%") > 0)
			{
				return cdTime * (1f + float.Parse(text.Substring(0, text.IndexOf("%"))) * 0.01f);
			}
			return cdTime + float.Parse(text);
		}
		catch (Exception ex)
		{
			Debug.LogWarning(ex.Message);
			return 0f;
		}
	}
}
