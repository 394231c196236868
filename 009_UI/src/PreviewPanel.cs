/*
 * Previews one device, pet or weapon item, chosen by PreviewType, with a single button that buys
 * it or upgrades it in one step depending on ownership and level. Show stores the item id, type,
 * entry source and callback, and initPage then fills the texts and starts initDelay. initDelay
 * optionally plays the open tweens, shows the model in DemoSceneManager's PrevBox and schedules a
 * skill sound. Listeners added in Awake refresh the button when the previewed item changes count
 * or level. OnClose reverses the tweens, reopens the chooser the preview came from unless it was
 * entered from GameLevels, and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

public class PreviewPanel : IptvPanel 
{
		/// <summary>
		/// Assigned in Awake; static Show and Hide reach the panel only through this reference.
		/// </summary>
		private static PreviewPanel instance;
	
		public Text ItemName;
		public Text SkillName;
		public GameObject PreWindow;
        [HowinInspectorLabel("动画过渡")]
        public bool UseAni;
		public SimpleTweenAni[] OpenAnis;
		public GameObject BuyBtn;
		public Text BtnText;
		public PriceItem BuyPrice;
		public float[] shenggaungbangAudioWaitTime;
		public float[] petAudioWaitTime;
		public float[] weaponAudioWaitTime;
	
		private void Awake()
		{
				instance = this;
            // These listeners stay registered for the component's whole lifetime, not just while
            // the panel is visible, so every handler compares the event's id with tItemId before
            // acting.
            GameEventDispatcher.addListener("ItemCountChangeEvent", new OnGameEvent(OnItemCountChange));
            GameEventDispatcher.addListener("ItemUpgradeEvent", new OnGameEvent(OnItemUpgrade));
				GameEventDispatcher.addListener("PetUpgradeChangeEventTag", new OnGameEvent(OnPetUpCountChange));
				GameEventDispatcher.addListener("EquipUpgradeEvent", new OnGameEvent(OnEquipUpgrade));
		}
	
		private void OnDestroy()
		{
				// Each removal builds a new delegate over the same instance method; C# delegate
				// equality matches it to the one added in Awake.
				GameEventDispatcher.removeListener("ItemCountChangeEvent", new OnGameEvent(OnItemCountChange));
				GameEventDispatcher.removeListener("ItemUpgradeEvent", new OnGameEvent(OnItemUpgrade));
				GameEventDispatcher.removeListener("PetUpgradeChangeEventTag", new OnGameEvent(OnPetUpCountChange));
				GameEventDispatcher.removeListener("EquipUpgradeEvent", new OnGameEvent(OnEquipUpgrade));
		}
	
		private int tItemId;
		private PreviewType pType;
		private OpenUIFrom enterFrom;
		private CallBack_Void gameRunCallback;
	
		/// <summary>
		/// Start, hold and end positions passed to showMyTips for every tip this panel raises.
		/// </summary>
		private Vector3 tFromPos = new Vector3(0f, 270f, -800f);
		private Vector3 tStayPos = new Vector3(0f, 440f, -800f);
		private Vector3 tToPos = new Vector3(0f, 570f, -800f);
	
		/// <summary>
		/// Copied from PetChooseUI when a pet is previewed from outside GameLevels, and written
		/// back to it in closeDelay so the chooser keeps its selected skill.
		/// </summary>
		private int petSkillIndex = 0;
	
		/// <summary>
		/// Every field must be assigned before initPage runs, because initPage and the coroutines
		/// it starts read all of them. The defaults are depth 0 and entry from UISelectRole.
		/// </summary>
		public static void Show(int _itemid, PreviewType pType, int depth = 0, OpenUIFrom _from = OpenUIFrom.UISelectRole, CallBack_Void _gameRunCallback = null)
		{
				UIManager.instance.ShowPanel(PanelNames.PreviewPanel, depth);
				instance.tItemId = _itemid;
				instance.pType = pType;
				instance.enterFrom = _from;
				instance.gameRunCallback = _gameRunCallback;
				instance.initPage();
		}
	
		public static void Hide()
		{
				UIManager.instance.HidePanel(PanelNames.PreviewPanel, true);
		}
	
		/// <summary>
		/// The skill text comes from the device config's SkillName, from the weapon skill's name,
		/// or, for pets, from either a fixed label when entered from GameLevels or the skill at the
		/// chooser's current index. Each branch then sets the button through its refresh method.
		/// </summary>
		private void initPage()
		{
				ItemName.text = ItemManager.instance.GetItem(tItemId).name;
				switch (pType)
				{
			case PreviewType.预览神光棒:
					SkillName.text = DeviceManager.instance.GetDeviceConfig(tItemId).SkillName;
					refreshDeviceInfo();
					break;
			case PreviewType.预览宠物:
					if (enterFrom == OpenUIFrom.GameLevels)
					{
							SkillName.text = LanguageManager.GetString("宠物");
					}
					else
					{
							petSkillIndex = PetChooseUI.instance.getCurSkillIndex();
							SkillName.text = PetManager.SharedPetManager().GetPetSkills(tItemId)[petSkillIndex].m_Name;
					}
					refreshPetInfo();
					break;
			case PreviewType.预览武器:
					SkillName.text = EquipManagerV2.instance.GetEquipAttribute(tItemId).m_Skill.m_Name;
					refreshWeaponInfo();
					break;
				}
				StartCoroutine("initDelay");
		}
	
		/// <summary>
		/// The button has three states. If the pet is not owned (Count &lt;= 0), it shows the buy
		/// label and the purchase price with no suffix. If it is owned but below max evolution, it
		/// shows one-key evolve with the price from getPriceId. At max evolution, it shows the
		/// full-level label and hides the price object.
		/// </summary>
		private void refreshPetInfo()
		{
				Item tItem = ItemManager.instance.GetItem(tItemId);
				if (tItem.Count <= 0)
				{
						BtnText.text = LanguageManager.GetString("立即购买");
						BuyPrice.Refresh(getPriceId(), "");
				}
				else
				{
						PetAttribute tPetAtt = PetManager.SharedPetManager().GetPetAttribute(tItemId);
						if (tPetAtt.m_EvoLevel < tPetAtt.GetMaxEvoLevel())
						{
								BtnText.text = LanguageManager.GetString("一键进化");
								BuyPrice.Refresh(getPriceId(), DataController.instance.AddButtonWord(false));
						}
						else
						{
								BtnText.text = LanguageManager.GetString("已满级");
								BuyPrice.gameObject.SetActive(false);
						}
				}
		}
	
		/// <summary>
		/// Follows the same three states as refreshPetInfo, but the level test is
		/// DeviceManager.IsDeviceMaxLevel and the owned label is the one-key max label.
		/// </summary>
		private void refreshDeviceInfo()
		{
				Item tItem = ItemManager.instance.GetItem(tItemId);
				if (tItem.Count <= 0)
				{
						BtnText.text = LanguageManager.GetString("立即购买");
						BuyPrice.Refresh(getPriceId(), "");
				}
				else
				{
						if (!DeviceManager.instance.IsDeviceMaxLevel(tItemId))
						{
								BtnText.text = LanguageManager.GetString("一键满级");
								BuyPrice.Refresh(getPriceId(), DataController.instance.AddButtonWord(false));
						}
						else
						{
								BtnText.text = LanguageManager.GetString("已满级");
								BuyPrice.gameObject.SetActive(false);
						}	
				}
		}
	
		/// <summary>
		/// Mirrors refreshPetInfo, using the equipment's evolution level from EquipManagerV2.
		/// </summary>
		private void refreshWeaponInfo()
		{
				Item tItem = ItemManager.instance.GetItem(tItemId);
				if (tItem.Count <= 0)
				{
						BtnText.text = LanguageManager.GetString("立即购买");
						BuyPrice.Refresh(getPriceId(), "");
				}
				else
				{
						EquipAttribute tEquipAtt = EquipManagerV2.instance.GetEquipAttribute(tItemId);
						if (tEquipAtt.m_EvoLevel < tEquipAtt.GetMaxEvoLevel())
						{
								BtnText.text = LanguageManager.GetString("一键进化");
								BuyPrice.Refresh(getPriceId(), DataController.instance.AddButtonWord(false));
						}
						else
						{
								BtnText.text = LanguageManager.GetString("已满级");
								BuyPrice.gameObject.SetActive(false);
						}
				}
		}
	
		/// <summary>
		/// When UseAni is set, the window is hidden while every open tween plays, and the wait uses
		/// only the first tween's duration. The sound index and wait-time slot are the item id
		/// minus a base per type: 300 for devices, 31 for pets, 850 for weapons. For example, pet
		/// 33 uses index 2 and petAudioWaitTime[2], so each id must lie within its array's range.
		/// </summary>
		private IEnumerator initDelay()
		{
          if (UseAni)
          {
			    PreWindow.SetActive(false);
			    foreach (var ani in OpenAnis)
			    {
				    ani.PlayForward();
			    }
			    yield return new WaitForSeconds(OpenAnis[0].duration);
          }

				switch (pType)
				{
			case PreviewType.预览神光棒:
					DemoSceneManager.instance.PrevBox.ShowDevice(tItemId);
                StartCoroutine(PlayPreviewAudio("神光棒技能音效组", tItemId - 300, shenggaungbangAudioWaitTime[tItemId - 300]));
					break;
			case PreviewType.预览宠物:
					DemoSceneManager.instance.PrevBox.ShowPet(tItemId);
                StartCoroutine(PlayPreviewAudio("宠物技能音效组", tItemId - 31, petAudioWaitTime[tItemId - 31]));
					break;
			case PreviewType.预览武器:
					DemoSceneManager.instance.PrevBox.ShowWeapon(tItemId);
                StartCoroutine(PlayPreviewAudio("武器技能音效组", tItemId - 850, weaponAudioWaitTime[tItemId - 850]));
					break;
				}
				// PreWindow becomes visible one frame after the model is shown, whether or not the
				// tweens ran.
				yield return new WaitForEndOfFrame();
				PreWindow.SetActive(true);
				yield break;
		}
		
		/// <summary>
		/// Waits the given number of seconds, then plays the clip at index from the named sound
		/// group through MusicManager.
		/// </summary>
		private IEnumerator PlayPreviewAudio(string voice, int index, float time)
		{
				yield return new WaitForSeconds(time);
				MusicManager.PlayOneShotUI(voice, true, index);
		}

		public void OnClose()
		{
				StartCoroutine("closeDelay");
		}
	
		/// <summary>
		/// The window is hidden and PrevBox reset before the reverse tweens, so the model is
		/// already gone during the close animation. Outside GameLevels, pets reopen PetChooseUI and
		/// restore petSkillIndex after Show, weapons reopen DemoWeaponUI, and devices reopen
		/// nothing.
		/// </summary>
		private IEnumerator closeDelay()
		{
				PreWindow.SetActive(false);
				DemoSceneManager.instance.PrevBox.Reset();
              if (UseAni)
              {
				    foreach (var ani in OpenAnis)
				    {
					    ani.PlayReverse();
				    }
				    yield return new WaitForSeconds(OpenAnis[0].duration);
              }

				if (enterFrom != OpenUIFrom.GameLevels)
				{
    				switch (pType)
    				{
    					    case PreviewType.预览神光棒:
    						    break;
    					    case PreviewType.预览宠物:
    							    PetChooseUI.Show(tItemId, enterFrom, 0, gameRunCallback);
    							    PetChooseUI.instance.setCurSkillIndex(petSkillIndex);
    						    break;
    					    case PreviewType.预览武器:
    							    DemoWeaponUI.Show(tItemId, enterFrom, 0, gameRunCallback);
    						    break;
    				}
    		}

				PreviewPanel.Hide();
		}
	
		/// <summary>
		/// Returns payConfigId while the item is not owned; otherwise it returns the one-step
		/// price, which is OneKeyPriceID for devices and GetOneKeyEvoPrice for pets and weapons. An
		/// unhandled PreviewType yields 0.
		/// </summary>
		private int getPriceId()
		{
				int id = 0;
				switch (pType)
				{
			case PreviewType.预览神光棒:
					if (ItemManager.instance.GetItem(tItemId).Count <= 0)
							id = DeviceManager.instance.GetDeviceConfig(tItemId).payConfigId;
					else
							id = DeviceManager.instance.GetDeviceConfig(tItemId).OneKeyPriceID;
								break;
			case PreviewType.预览宠物:
					if (ItemManager.instance.GetItem(tItemId).Count <= 0)
							id = PetManager.SharedPetManager().GetPetAttribute(tItemId).m_Config.payConfigId;
					else
							id = PetManager.SharedPetManager().GetPetAttribute(tItemId).GetOneKeyEvoPrice();
					break;
			case PreviewType.预览武器:
					if (ItemManager.instance.GetItem(tItemId).Count <= 0)
							id = EquipManagerV2.instance.GetEquipAttribute(tItemId).m_Config.payConfigId;
					else
							id = EquipManagerV2.instance.GetEquipAttribute(tItemId).GetOneKeyEvoPrice();	
					break;
				}
				return id;
		}
	
		/// <summary>
		/// If the item is not owned, this logs the click and buys one unit. If it is owned, pets
		/// and weapons below max evolution log the click, record the intended payment from the
		/// current Level to GetEvoTargetLevel, and start a one-key upgrade; devices below max call
		/// UpgradeMaxItem up to DeviceMaxLevel. At max level nothing happens, and results return
		/// through the event handlers below.
		/// </summary>
		public void OnBuyClick()
		{
				switch (pType)
				{
			case PreviewType.预览宠物:
					Item tPetItem = ItemManager.instance.GetItem(tItemId);
					if (tPetItem.Count <= 0)
					{
						AldeniaManager.instance.logSender.SendPageLog(false, "预览物品界面", "购买按钮", "宠物" + tPetItem.name);
							PayTools.BuyItem(tItemId, getPriceId(), 1, PayPos.预览物品);
					}
					else
					{
							PetAttribute tPetAtt = PetManager.SharedPetManager().GetPetAttribute(tItemId);
							if (tPetAtt.m_EvoLevel < tPetAtt.GetMaxEvoLevel())
							{
									AldeniaManager.instance.logSender.SendPageLog(false, "预览物品界面", "一键满级按钮", "宠物" + tPetItem.name);
									LogSender.SaveIntentPayInfo(PayReason.龙穴, tItemId, tPetItem.Level, tPetAtt.GetEvoTargetLevel(tPetAtt.m_EvoLevel), PayPos.预览物品, "");
									tPetAtt.OneKeyUpgradePet(PayPos.预览物品);
							}
					}
					break;
			case PreviewType.预览神光棒:
					Item tDeviceItem = ItemManager.instance.GetItem(tItemId);
					if (tDeviceItem.Count <= 0)
					{
							AldeniaManager.instance.logSender.SendPageLog(false, "预览物品界面", "购买按钮", "神光棒" + tDeviceItem.name);
							PayTools.BuyItem(tItemId, getPriceId(), 1, PayPos.预览物品);
					}
					else
					{
    						if (!DeviceManager.instance.IsDeviceMaxLevel(tItemId))
    						{
    								AldeniaManager.instance.logSender.SendPageLog(false, "预览物品界面", "一键满级按钮", "神光棒" + tDeviceItem.name);
    							DeviceConfig dConfig = DeviceManager.instance.GetDeviceConfig(tItemId);
    							PayTools.UpgradeMaxItem(tItemId, dConfig.OneKeyPriceID, DeviceManager.instance.DeviceMaxLevel, PayPos.预览物品);
    			      }
					}
					break;
			case PreviewType.预览武器:
					Item tEquipItem = ItemManager.instance.GetItem(tItemId);
					if (tEquipItem.Count <= 0)
					{
						AldeniaManager.instance.logSender.SendPageLog(false, "预览物品界面", "购买按钮", "武器" + tEquipItem.name);
							PayTools.BuyItem(tItemId, getPriceId(), 1, PayPos.预览物品);
					}
					else
					{
							EquipAttribute tEquipAtt = EquipManagerV2.instance.GetEquipAttribute(tItemId);
							if (tEquipAtt.m_EvoLevel < tEquipAtt.GetMaxEvoLevel())
							{
									AldeniaManager.instance.logSender.SendPageLog(false, "预览物品界面", "一键满级按钮", "武器" + tEquipItem.name);
									LogSender.SaveIntentPayInfo(PayReason.龙穴, tItemId, tEquipItem.Level, tEquipAtt.GetEvoTargetLevel(tEquipAtt.m_EvoLevel), PayPos.预览物品, "");
									tEquipAtt.OneKeyUpgradeEquip(PayPos.预览物品);
							}
					}
					break;
				}
		}

		/// <summary>
		/// When the previewed item's count changes, a tip names it. Pets and devices then refresh
		/// the button, an equip tag closes the panel, and any other tag only shows the tip.
		/// </summary>
		private void OnItemCountChange(object sender, GameEvent evt)
		{
				ItemCountChangeEvent tEvt = (ItemCountChangeEvent)evt;
				if ((int)tEvt.itemId == tItemId)
				{
						Item tItem = ItemManager.instance.GetItem(tItemId);
						UIManager.instance.showMyTips("恭喜你获得" + tItem.name, true, tFromPos, tStayPos, tToPos);
						if (tItem.tag == "pet")
								refreshPetInfo();
						if (tItem.tag == "device")
								refreshDeviceInfo();
						if (tItem.tag == "equip")
                            OnClose();
				}
		}
	
		/// <summary>
		/// Shows the evolution tip for the previewed pet and refreshes the button, which may switch
		/// it to the full-level state.
		/// </summary>
		private void OnPetUpCountChange(object sender, GameEvent evt)
		{
				PetUpgradeChangeEvent tEvt = (PetUpgradeChangeEvent)evt;
				if (tEvt.petId == tItemId)
				{
						UIManager.instance.showMyTips("进化成功", true, tFromPos, tStayPos, tToPos);
						refreshPetInfo();
				}
		}
	
		/// <summary>
		/// Only items tagged device respond here, and they always show the full-level tip.
		/// </summary>
		private void OnItemUpgrade(object sender, GameEvent evt)
		{
				ItemUpgradeEvent tEvt = (ItemUpgradeEvent)evt;
				if ((int)tEvt.itemId == tItemId)
				{
						Item tItem = ItemManager.instance.GetItem(tItemId);
						if (tItem.tag == "device")
						{
								UIManager.instance.showMyTips("已满级", true, tFromPos, tStayPos, tToPos);
								refreshDeviceInfo();
						}
				}
		}
	
		/// <summary>
		/// Matches on equipId, then shows the evolution tip and refreshes the weapon button state.
		/// </summary>
		private void OnEquipUpgrade(object sender, GameEvent evt)
		{
				EquipUpgradeEvent tEvt = (EquipUpgradeEvent)evt;
				if (tEvt.equipId == tItemId)
				{
						UIManager.instance.showMyTips("进化成功", true, tFromPos, tStayPos, tToPos);
						refreshWeaponInfo();
				}
		}
}
