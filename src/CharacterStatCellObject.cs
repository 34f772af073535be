/*
 * One hero stat row of the character tab (lists CharacterStatTab and CharacterStatTabGoldCheck):
 * the stat's level, its value now and after the next level, and the gold price of that level.
 * The upgrade button buys one level through DataManager.CharacterStatLevelUp when the gold
 * suffices. A refresh request only marks the row; it redraws on its LateUpdate, after the level
 * has moved.
 */
using UnityEngine;
using HDSound;
using HDTextLanguage;

public class CharacterStatCellObject : CellBase
{
	public DefineEnum.HeroStatType eStatType;

	public UILabel NameLabel;
	public UILabel LevelLabel;
	public UILabel AbilityPlusLabel;
	public UILabel UpgradeButtonLabel;
	public UISprite UpgradeButtonSprite;

	private bool m_bRefreshFlag = true;
	private DataManager DM;

	void Start()
	{
		DM = DataManager.instance;
		TextManager.instance.SetFont(NameLabel);
		TextManager.instance.SetFont(LevelLabel);
		TextManager.instance.SetFont(UpgradeButtonLabel);
	}

	public override void UpdateData(int refreshType)
	{
		m_bRefreshFlag = true;
	}

	void LateUpdate()
	{
		if (m_bRefreshFlag)
		{
			m_bRefreshFlag = false;
			CellUpdate();
		}
	}

	int GetStatLevel()
	{
		switch (eStatType)
		{
			case DefineEnum.HeroStatType.Att: return DM.m_nHeroAttLevel;
			case DefineEnum.HeroStatType.SwordAtt: return DM.m_nHeroSwordLevel;
			case DefineEnum.HeroStatType.Hp: return DM.m_nHeroHpLevel;
			case DefineEnum.HeroStatType.Def: return DM.m_nHeroDefLevel;
			case DefineEnum.HeroStatType.CtPower: return DM.m_nHeroCriticalLevel;
			default: return DM.m_nHeroRecoveryLevel;
		}
	}

	string GetStatTextKey()
	{
		switch (eStatType)
		{
			case DefineEnum.HeroStatType.Att: return "CharacterInfo_AttackAbility";
			case DefineEnum.HeroStatType.SwordAtt: return "CharacterInfo_BlessAbility";
			case DefineEnum.HeroStatType.Hp: return "CharacterInfo_HpAbility";
			case DefineEnum.HeroStatType.Def: return "CharacterInfo_DefAbility";
			case DefineEnum.HeroStatType.CtPower: return "CharacterInfo_CriticalAbility";
			default: return "CharacterInfo_RecoveryAbility";
		}
	}

	void CellUpdate()
	{
		int cost = DM.GetHeroStatToUpgradeCostData(eStatType, 0);

		NameLabel.text = string.Format(TextManager.instance.GetText(GetStatTextKey()), DM.GetHeroStatToLevel(eStatType));
		LevelLabel.text = "LV." + GetStatLevel();
		AbilityPlusLabel.text = "▶" + string.Format(CommonHeader.GoldFormat, DM.GetHeroStatToUpgradeData(eStatType));
		UpgradeButtonLabel.text = string.Format(CommonHeader.GoldFormat, cost);
		UpgradeButtonSprite.spriteName = (DM.m_nGold >= cost) ? "ui_6" : "ui_skillupgrade_1";
	}

	public void UpgradeButtonClick()
	{
		if (DM.m_nGold < DM.GetHeroStatToUpgradeCostData(eStatType, 0))
		{
			return;
		}

		SoundManager.instance.SoundPlay(eSound.Sound_EquipLevelUp);
		DM.CharacterStatLevelUp(eStatType);
		DM.UpAddAchievementCount(DefineEnum.AchievementConditionType.CharacterUpgrade);
		ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.CharacterStatTab);
	}
}
