/*
 * Hurdle (wave milestone) reward (DataManager.HudleReward, back in the lobby after a wave): RewardSetting
 * credits every reward of the milestone, marks it taken before saving and shows each in a reward slot;
 * the OK button closes the popup.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The reward slots are filled only by RewardSetting, so it is called after the popup is created.
/// </summary>
public class HudleRewardPopup : DormeBex.PopupBase
{
	public UILabel OkLabel;
	public UISprite[] RewardSprites;
	public UILabel[] RewardLabels;

	// PlayRewardType 순서의 보상 스프라이트.
	private string[] RewardSpriteNames = { "ui_12", "ui_14", "ui_itemupgrade_7", "ui_itemupgrade_8", "ui_itemupgrade_10", "ui_itemupgrade_9", "ui_buffSprite4", "ui_buffSprite3", "ui_buffSprite2", "ui_buffSprite1" };

	protected override void InitializePopup()
	{
		m_MeObject = gameObject;

		SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);

		HDTextLanguage.TextManager.instance.SetFont(OkLabel);
		OkLabel.text = HDTextLanguage.TextManager.instance.GetText("Common_Okay");
		// Every slot label gets the current language font, whether or not it will be used.
		for (int i = 0; i < RewardLabels.Length; i++)
		{
			HDTextLanguage.TextManager.instance.SetFont(RewardLabels[i]);
		}
	}

	public void RewardSetting(List<DefineStruct.HudleRewardInfo> info)
	{
		DataManager DM = DataManager.instance;
		for (int i = 0; i < info.Count; i++)
		{
			// Each count is credited as is. A reward type not listed credits nothing but still
			// fills a slot below.
			int count = info[i].nRewardCount;
			switch (info[i].eRewardType)
			{
				case DefineEnum.PlayRewardType.Gold:				DM.StoreAndAchievAddGold(count);	break;
				case DefineEnum.PlayRewardType.MagicStone:			DM.AddMagicStone(count, false);	break;
				case DefineEnum.PlayRewardType.EquipWeaponMaterial:	DM.AddDropItem(0, count);	break;
				case DefineEnum.PlayRewardType.EquipArmorMaterial:	DM.AddDropItem(1, count);	break;
				case DefineEnum.PlayRewardType.EquipShieldMaterial:	DM.AddDropItem(2, count);	break;
				case DefineEnum.PlayRewardType.EquipHelmet:			DM.AddDropItem(3, count);	break;
				case DefineEnum.PlayRewardType.BuffAutoHeal:		DM.UseBuffItem(DefineEnum.StoreBuffType.AutoHeal, count, false);	break;
				case DefineEnum.PlayRewardType.BuffAutoSword:		DM.UseBuffItem(DefineEnum.StoreBuffType.AutoSword, count, false);	break;
				case DefineEnum.PlayRewardType.BuffGameGold:		DM.UseBuffItem(DefineEnum.StoreBuffType.Gold, count, false);	break;
				case DefineEnum.PlayRewardType.BuffGameSpeed:		DM.UseBuffItem(DefineEnum.StoreBuffType.GameSpeed, count, false);	break;
			}
		}
		// The milestone is marked taken and saved before anything is drawn, so it is recorded even
		// if the popup is closed at once.
		DM.vHudleRewardData.Find(data => data.RewardInfo == info).bCompleteFlag = true;
		DM.SaveDataFile();

		// Slots past info.Count are hidden. With 3 rewards and 4 slots, slots 0–2 show and slot 3
		// hides.
		for (int i = 0; i < RewardLabels.Length; i++)
		{
			RewardSprites[i].gameObject.SetActive(i < info.Count);
			RewardLabels[i].gameObject.SetActive(i < info.Count);
			if (i < info.Count)
			{
				// The reward type's enum value indexes RewardSpriteNames, e.g. a type with value 2
				// shows "ui_itemupgrade_7".
				RewardSprites[i].spriteName = RewardSpriteNames[(int)info[i].eRewardType];
				// Counts use the same CommonHeader.GoldFormat as gold amounts.
				RewardLabels[i].text = string.Format(CommonHeader.GoldFormat, info[i].nRewardCount);
			}
		}
	}
}
