/*
 * A skill slot that shows an icon, optionally tinted, switches between selected and unselected
 * backgrounds, and plays an upgrade effect that Update turns off after EffectTime seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillDisplayItem : MonoBehaviour
{		
		public int DisplayId;
		public Image SkillIcon;
		public GameObject BgUnselected;
		public GameObject BgSelected;
		[HowinInspectorLabel("技能升级特效")]
		public GameObject UpEffect;
		[HowinInspectorLabel("特效持续时间")]
		public float EffectTime = 2f;
		private bool isShow = false;
		private float tempTime;
		
		public void RefreshIcon(string skillIconName)
		{
				ImageUtil.SetSprite(SkillIcon, skillIconName);
		}
		
		public void RefreshIcon(string skillIconName, string skillColor)
		{
				ImageUtil.SetSprite(SkillIcon, skillIconName);
				Color tmpColor;
				ColorUtility.TryParseHtmlString(skillColor, out tmpColor);
				SkillIcon.color = tmpColor;
		}
		
		public void RefreshSelect(bool isSelected)
		{
				BgSelected.SetActive(isSelected);
				BgUnselected.SetActive(!isSelected);
		}
		
		/// <summary>
		/// Calling this again while the effect is active restarts the countdown from EffectTime.
		/// </summary>
		public void ShowUpEffect()
		{
				UpEffect.SetActive(true);
				tempTime = EffectTime;
				isShow = true;
		}
		
		void Update()
		{
				if (isShow)
				{
						tempTime -= Time.deltaTime;
						if (tempTime <= 0)
						{
								UpEffect.SetActive(false);
								isShow = false;
						}
				}
		}
}
