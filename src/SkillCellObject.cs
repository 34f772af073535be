/*
 * Drives one skill row in the skill list. SetSkillCellInfo copies a skill's live data and static
 * info into the row and draws all of it: level, name, description, current and next ability
 * values, cost, lock or max state, and material counter. UpdateData lets a refresh code redraw
 * only the cost button, the unlock state or the material counter. SkillUpgrade spends gold or
 * magic stone, SkillUpgradeProcess then buys or levels the skill and redraws it, and UnlockCheck
 * redraws once more. All of these share the m_bUpgradeComplete flag, which keeps the row in its
 * max-level state once it is set.
 */
using UnityEngine;
using System;
using DefineStruct;
using HDTextLanguage;

public class SkillCellObject : CellBase
{
    #region Variables
    /// <summary>
    /// Per-player state of this skill (index, level, unlock flag, upgrade cost), read by every draw
    /// method and set by SetSkillCellInfo.
    /// </summary>
    public DefineStruct.HeroSkillData m_SkilLiveData;
    /// <summary>
    /// Static definition of the skill: unlock currency type, skill index, text keys and unlock
    /// condition.
    /// </summary>
    public DefineStruct.HeroSkillInfo m_SkillInfo;

    public UILabel LevelLabel;
    public UILabel TextLabel;
    public UIButton UpgradeButton;
    public UISprite UpgradeButtonSprite;
	public UILabel UpgradeButtonLabel;
    public UILabel AbilityNowLabel;
    public UILabel AbilityPlusLabel;
    public UILabel SkillNameLabel;

    public GameObject UnlockSprite;
    public UILabel UnlockLabel;

    public UISprite SkillSprite;

    public GameObject GoldSpriteObject;
    public GameObject CashSpriteObject;

    public string m_strItem1;
    public string m_strItem2;

    /// <summary>
    /// Copy of m_SkilLiveData.nIndex taken in SetSkillCellInfo and used to pick the skill icon.
    /// </summary>
    int index;

    private DataManager DM;

    /// <summary>
    /// Set when the displayed level reaches the skill's entry in DM.SkillUpgradeMax, or when an
    /// upgrade call fails. Nothing in this class sets it back to false, and while it is set
    /// SkillUpgrade spends nothing.
    /// </summary>
    bool m_bUpgradeComplete = false;
    /// <summary>
    /// Records that UnlockCheck has already seen the skill unlocked; the row is redrawn whether or
    /// not it is set.
    /// </summary>
    bool m_bUnlockFlag = false;

    public GameObject LevelUpCompleteSprite;
    public UILabel LevelUpCompleteLabel;

    public UILabel GoldLabel;

    public UILabel MaterialCountLabel;
    #endregion

    #region Private Methods
    /// <summary>
    /// Caches the DataManager and applies the shared font to each label before any text is written.
    /// MaterialCountLabel goes through SetForceFont instead of SetFont.
    /// </summary>
    private void Awake()
    {
        DM = DataManager.instance;
        TextManager.instance.SetFont(LevelLabel);
        TextManager.instance.SetFont(TextLabel);

        TextManager.instance.SetFont(UpgradeButtonLabel);
        TextManager.instance.SetFont(AbilityNowLabel);
        TextManager.instance.SetFont(AbilityPlusLabel);
        TextManager.instance.SetFont(SkillNameLabel);
        TextManager.instance.SetFont(UnlockLabel);

        TextManager.instance.SetFont(GoldLabel);
        TextManager.instance.SetFont(LevelUpCompleteLabel);

        TextManager.instance.SetForceFont(MaterialCountLabel);

        // The max-level caption does not depend on the skill, so it is filled once here; GoldLabel
        // starts with the gold caption and SetSkillCellInfo swaps it for magic stone skills.
        LevelUpCompleteLabel.text = HDTextLanguage.TextManager.instance.GetText ("SkillUpgradeMaxText");

		GoldLabel.text = HDTextLanguage.TextManager.instance.GetText ("Gold");

    }

	/// <summary>
	/// Routes a refresh code to one partial redraw: 0 recolours the upgrade button for the player's
	/// funds, 1 redraws the row once the skill is unlocked, and 2 updates the material counter. Any
	/// other code does nothing.
	/// </summary>
	public override void UpdateData(int refreshType)
    {
        switch (refreshType)
        {
            case 0:
                GoldCheckUpdate();
                break;
            case 1:
                UnlockCheck ();
                break;
            case 2:
                ItemCountCheck ();
                break;
            default:
                break;
        }
	}

	/// <summary>
	/// Picks the upgrade button sprite by comparing the skill's cost with the currency its unlock
	/// type uses: type 1 reads magic stone and any other type reads gold. Example: a gold skill
	/// costing 500 gets "ui_skillupgrade_1" with 400 gold and "ui_6" with exactly 500, because the
	/// test is &gt;=. The button's normalSprite is set along with the sprite so that its normal
	/// state shows the same image.
	/// </summary>
	public void GoldCheckUpdate()
	{
		long playerMoney = (m_SkillInfo.nSkillUnlockType == 1)? DataManager.instance.m_nMagicStone : DataManager.instance.m_nGold;

		if (playerMoney >= m_SkilLiveData.nSkillUpCost) {
			UpgradeButtonSprite.spriteName = "ui_6";
			UpgradeButton.normalSprite = "ui_6";
		} else {
			UpgradeButtonSprite.spriteName = "ui_skillupgrade_1";
			UpgradeButton.normalSprite = "ui_skillupgrade_1";
		}
	}

	/// <summary>
	/// Shared format for the material counter, filled as owned/required; 3 owned of 10 needed shows
	/// "3/10".
	/// </summary>
	string materialText = "{0}/{1}";

    /// <summary>
    /// For an unlocked skill, indices 23 to 26 each show the count from their own DM material field
    /// against the matching CommonHeader requirement, and every other index hides the counter. For
    /// a locked skill the counter is hidden only when the index is below 23 or equals 27; for any
    /// other index it keeps its current state.
    /// </summary>
    public void ItemCountCheck()
    {
        if (m_SkilLiveData.bSkillUnlockStateFlag)
        {
            switch (m_SkillInfo.nSkillIndex)
            {
                case 23:
                    MaterialCountLabel.gameObject.SetActive (true);
                    MaterialCountLabel.text = string.Format(materialText, DM.SkillItemWeaponMaterial, CommonHeader.WeaponMaterialCondition);                    
                    break;
                case 24:                    
                    MaterialCountLabel.gameObject.SetActive (true);
                    MaterialCountLabel.text = string.Format(materialText, DM.SkillItemArmorMaterial, CommonHeader.ArmorMaterialCondition);
                    break;
                case 25:                    
                    MaterialCountLabel.gameObject.SetActive (true);
                    MaterialCountLabel.text = string.Format(materialText, DM.SkillItemShieldMaterial, CommonHeader.ShieldMaterialCondition);
                    break;
                case 26:
                    MaterialCountLabel.gameObject.SetActive (true);
                    MaterialCountLabel.text = string.Format(materialText, DM.SkillItemHelmetMaterial, CommonHeader.HelmetMaterialCondition);
                    break;
                default:
                    MaterialCountLabel.gameObject.SetActive(false);
                    break;
            }
        }
        else
        {
            if (m_SkillInfo.nSkillIndex < 23 || m_SkillInfo.nSkillIndex == 27)
            {
                MaterialCountLabel.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Redraws the whole row through SetSkillCellInfo whenever the skill is unlocked and sets
    /// m_bUnlockFlag on the first such call; a locked skill is left untouched.
    /// </summary>
    public void UnlockCheck()
    {
        if (m_SkilLiveData.bSkillUnlockStateFlag && !m_bUnlockFlag)
        {
            SetSkillCellInfo(m_SkilLiveData, m_SkillInfo);
            m_bUnlockFlag = true;
        }
        else if (m_SkilLiveData.bSkillUnlockStateFlag)
        {
            
            SetSkillCellInfo(m_SkilLiveData, m_SkillInfo);

        }
    }

    /// <summary>
    /// Stores both inputs and redraws everything. Unlock type 0 is treated as a gold skill and any
    /// other value as a magic stone skill, and each branch then splits into max-level, unlocked and
    /// locked states. The displayed level is the stored level plus one, and the max test compares
    /// that value with DM.SkillUpgradeMax for the skill's index: with a max of 10, stored level 9
    /// marks the row complete.
    /// </summary>
    public void SetSkillCellInfo(DefineStruct.HeroSkillData SkillData, DefineStruct.HeroSkillInfo SkillInfo)
    {

        m_SkilLiveData = SkillData;
        m_SkillInfo = SkillInfo;
        index = m_SkilLiveData.nIndex;
        // Icon names are one-based, so nIndex 4 loads "ui_skillSprite5".
        SkillSprite.spriteName = "ui_skillSprite" + (index + 1);

        if (SkillInfo.nSkillUnlockType == 0)
        {
            GoldSpriteObject.SetActive(true);
            CashSpriteObject.SetActive(false);

            GoldLabel.text = HDTextLanguage.TextManager.instance.GetText ("Gold");

            // Stored level 0 shows as "LV.1".
            LevelLabel.text = string.Format("LV." + (m_SkilLiveData.nSkillLevel + 1));
            TextLabel.text = HDTextLanguage.TextManager.instance.GetText(m_SkillInfo.strSkillText);
            SkillNameLabel.text = HDTextLanguage.TextManager.instance.GetText(m_SkillInfo.strSkillName);
            UpgradeButtonLabel.text = string.Format(CommonHeader.GoldFormat, m_SkilLiveData.nSkillUpCost);

            // Sets the complete flag only when the displayed level equals the configured maximum
            // and leaves it alone otherwise, so a row that has reached max stays there.
            if (DM.SkillUpgradeMax[m_SkilLiveData.nIndex] == (m_SkilLiveData.nSkillLevel + 1))
            {
                m_bUpgradeComplete = true;
            }

            if (m_bUpgradeComplete)
            {
                LevelLabel.text = string.Format("LV." + (m_SkilLiveData.nSkillLevel + 1));
                TextLabel.text = HDTextLanguage.TextManager.instance.GetText(m_SkillInfo.strSkillText);

                // AttackSpeedUp and AreaOfEffectFreeze show the raw ability value; every other
                // type truncates it with an int cast, so 12.7 shows as 12.
                switch ((DefineEnum.SkillType)m_SkilLiveData.nIndex)
                {
                    case DefineEnum.SkillType.AttackSpeedUp:
                    case DefineEnum.SkillType.AreaOfEffectFreeze:
                        AbilityNowLabel.text =
                            String.Format(HDTextLanguage.TextManager.instance.GetText(m_SkillInfo.strSkillNextText),
                                DM.GetSkillAbilityNow(m_SkilLiveData.nIndex, m_SkilLiveData.nSkillLevel + 1));
                        break;
                    default:
                        AbilityNowLabel.text =
                            String.Format(HDTextLanguage.TextManager.instance.GetText(m_SkillInfo.strSkillNextText),
                                (int)DM.GetSkillAbilityNow(m_SkilLiveData.nIndex, m_SkilLiveData.nSkillLevel + 1));
                        break;
                }

                UpgradeButtonLabel.text = string.Format(CommonHeader.GoldFormat, m_SkilLiveData.nSkillUpCost);

                // Max state hides the lock panel and the upgrade button, shows the max-level
                // marker, and gives no next-level preview.
                UnlockSprite.SetActive(false);
                LevelUpCompleteSprite.SetActive(true);
                UpgradeButton.gameObject.SetActive(false);

                AbilityPlusLabel.text = string.Empty;
            }
            else
            {
                // Unlocked and below max: shows the ability at the displayed level next to a ▶
                // preview of the next level, read as GetSkillAbilityNow with level+1 and level+2.
                // Stored level 3 therefore shows the values for levels 4 and 5.
                if (m_SkilLiveData.bSkillUnlockStateFlag)
                {
                    switch ((DefineEnum.SkillType)m_SkilLiveData.nIndex)
                    {
                        case DefineEnum.SkillType.AttackSpeedUp:
                        case DefineEnum.SkillType.AreaOfEffectFreeze:
                            AbilityNowLabel.text =
                                String.Format(HDTextLanguage.TextManager.instance.GetText(m_SkillInfo.strSkillNextText),
                                    DM.GetSkillAbilityNow(m_SkilLiveData.nIndex, m_SkilLiveData.nSkillLevel + 1));
                            AbilityPlusLabel.text = "▶" + String.Format(HDTextLanguage.TextManager.instance.GetText(m_SkillInfo.strSkillNextText),
                                    DM.GetSkillAbilityNow(m_SkilLiveData.nIndex, m_SkilLiveData.nSkillLevel + 2));
                            break;
                        default:
                            AbilityNowLabel.text =
                                String.Format(HDTextLanguage.TextManager.instance.GetText(m_SkillInfo.strSkillNextText),
                                    (int)DM.GetSkillAbilityNow(m_SkilLiveData.nIndex, m_SkilLiveData.nSkillLevel + 1));
                            AbilityPlusLabel.text = "▶" + String.Format(HDTextLanguage.TextManager.instance.GetText(m_SkillInfo.strSkillNextText),
                                    (int)DM.GetSkillAbilityNow(m_SkilLiveData.nIndex, m_SkilLiveData.nSkillLevel + 2));
                            break;
                    }
                }
                else
                {
                    // Locked: only the value at the displayed level is shown, and the preview is
                    // cleared.
                    switch ((DefineEnum.SkillType)m_SkilLiveData.nIndex)
                    {
                        case DefineEnum.SkillType.AttackSpeedUp:
                        case DefineEnum.SkillType.AreaOfEffectFreeze:
                            AbilityNowLabel.text =
                                String.Format(HDTextLanguage.TextManager.instance.GetText(m_SkillInfo.strSkillNextText),
                                    DM.GetSkillAbilityNow(m_SkilLiveData.nIndex, m_SkilLiveData.nSkillLevel + 1));
                            AbilityPlusLabel.text = string.Empty;
                            break;
                        default:
                            AbilityNowLabel.text =
                                String.Format(HDTextLanguage.TextManager.instance.GetText(m_SkillInfo.strSkillNextText),
                                    (int)DM.GetSkillAbilityNow(m_SkilLiveData.nIndex, m_SkilLiveData.nSkillLevel + 1));
                            AbilityPlusLabel.text = string.Empty;
                            break;
                    }
                }

                // Unlocked rows get the upgrade button. Locked rows get the lock panel, whose text
                // fills SkillLockText with nSkillUnlockCondition.
                if (m_SkilLiveData.bSkillUnlockStateFlag && !m_bUpgradeComplete)
                {
                    UnlockSprite.SetActive(false);
                    UpgradeButton.gameObject.SetActive(true);
                }
                else if (!m_bUpgradeComplete)
                {
                    UpgradeButton.gameObject.SetActive(false);
                    UnlockSprite.SetActive(true);

                    UnlockLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("SkillLockText"), m_SkillInfo.nSkillUnlockCondition);
                }
            }
        }
        else
        {
            // Magic stone skills swap the currency icon and caption. The rest of this branch
            // mirrors the gold branch, except that a locked skill is offered for purchase instead
            // of showing a lock.
            GoldSpriteObject.SetActive(false);
            CashSpriteObject.SetActive(true);

            GoldLabel.text = HDTextLanguage.TextManager.instance.GetText ("Common_MagicStone");
            SkillNameLabel.text = HDTextLanguage.TextManager.instance.GetText(m_SkillInfo.strSkillName);
            TextLabel.text = HDTextLanguage.TextManager.instance.GetText(m_SkillInfo.strSkillText);
            // A locked magic stone skill shows its cost on the upgrade button and no level text,
            // so pressing the button buys it through SkillUpgradeProcess. Here the ability value
            // is shown uncast for every type.
            if (!SkillData.bSkillUnlockStateFlag)
            {
                LevelLabel.text = string.Empty;
                UpgradeButton.gameObject.SetActive(true);
                UnlockSprite.SetActive(false);


                AbilityNowLabel.text = String.Format(HDTextLanguage.TextManager.instance.GetText(m_SkillInfo.strSkillNextText),
                    DM.GetSkillAbilityNow(m_SkilLiveData.nIndex, m_SkilLiveData.nSkillLevel + 1));
                AbilityPlusLabel.text = string.Empty;
                SkillSprite.spriteName = "ui_skillSprite" + (index + 1);
                UpgradeButtonLabel.text = string.Format(CommonHeader.GoldFormat, m_SkilLiveData.nSkillUpCost);

                MaterialCountLabel.gameObject.SetActive (false);
            }
            else
            {
                // Same max test as the gold branch, made before the material counter and labels
                // are drawn.
                if (DM.SkillUpgradeMax[m_SkilLiveData.nIndex] == (m_SkilLiveData.nSkillLevel + 1))
                {
                    m_bUpgradeComplete = true;
                }

                // Same counter mapping that ItemCountCheck uses for an unlocked skill.
                switch (m_SkillInfo.nSkillIndex)
                {
                    case 23:
                        MaterialCountLabel.gameObject.SetActive (true);
                        MaterialCountLabel.text = string.Format(materialText, DM.SkillItemWeaponMaterial, CommonHeader.WeaponMaterialCondition);                        
                        break;
                    case 24:
                        MaterialCountLabel.gameObject.SetActive (true);
                        MaterialCountLabel.text = string.Format(materialText, DM.SkillItemArmorMaterial, CommonHeader.ArmorMaterialCondition);
                        break;
                    case 25:
                        MaterialCountLabel.gameObject.SetActive (true);
                        MaterialCountLabel.text = string.Format(materialText, DM.SkillItemShieldMaterial, CommonHeader.ShieldMaterialCondition);
                        break;
                    case 26:
                        MaterialCountLabel.gameObject.SetActive (true);
                        MaterialCountLabel.text = string.Format(materialText, DM.SkillItemHelmetMaterial, CommonHeader.HelmetMaterialCondition);
                        break;
                    default:
                        MaterialCountLabel.gameObject.SetActive(false);
                        break;
                }

                if (m_bUpgradeComplete)
                {
                    LevelLabel.text = "LV." + (m_SkilLiveData.nSkillLevel + 1);
                    TextLabel.text = HDTextLanguage.TextManager.instance.GetText(m_SkillInfo.strSkillText);

                    switch ((DefineEnum.SkillType)m_SkilLiveData.nIndex)
                    {
                        case DefineEnum.SkillType.AttackSpeedUp:
                        case DefineEnum.SkillType.AreaOfEffectFreeze:
                            AbilityNowLabel.text =
                                String.Format(HDTextLanguage.TextManager.instance.GetText(m_SkillInfo.strSkillNextText),
                                    DM.GetSkillAbilityNow(m_SkilLiveData.nIndex, m_SkilLiveData.nSkillLevel + 1));
                            break;
                        default:
                            AbilityNowLabel.text =
                                String.Format(HDTextLanguage.TextManager.instance.GetText(m_SkillInfo.strSkillNextText),
                                    (int)DM.GetSkillAbilityNow(m_SkilLiveData.nIndex, m_SkilLiveData.nSkillLevel + 1));
                            break;
                    }
                    AbilityPlusLabel.text = string.Empty;
                    UpgradeButtonLabel.text = string.Format(CommonHeader.GoldFormat, m_SkilLiveData.nSkillUpCost);

                    UnlockSprite.SetActive(false);
                    LevelUpCompleteSprite.SetActive(true);
                    UpgradeButton.gameObject.SetActive(false);

                    AbilityPlusLabel.text = string.Empty;
                }
                else
                {
                    switch ((DefineEnum.SkillType)m_SkilLiveData.nIndex)
                    {
                        case DefineEnum.SkillType.AttackSpeedUp:
                        case DefineEnum.SkillType.AreaOfEffectFreeze:
                            AbilityNowLabel.text =
                                String.Format(HDTextLanguage.TextManager.instance.GetText(m_SkillInfo.strSkillNextText),
                                    DM.GetSkillAbilityNow(m_SkilLiveData.nIndex, m_SkilLiveData.nSkillLevel + 1));
                            AbilityPlusLabel.text = "▶" + String.Format(HDTextLanguage.TextManager.instance.GetText(m_SkillInfo.strSkillNextText),
                                    DM.GetSkillAbilityNow(m_SkilLiveData.nIndex, m_SkilLiveData.nSkillLevel + 2));
                            break;
                        default:
                            AbilityNowLabel.text =
                                String.Format(HDTextLanguage.TextManager.instance.GetText(m_SkillInfo.strSkillNextText),
                                    (int)DM.GetSkillAbilityNow(m_SkilLiveData.nIndex, m_SkilLiveData.nSkillLevel + 1));
                            AbilityPlusLabel.text = "▶" + String.Format(HDTextLanguage.TextManager.instance.GetText(m_SkillInfo.strSkillNextText),
                                    (int)DM.GetSkillAbilityNow(m_SkilLiveData.nIndex, m_SkilLiveData.nSkillLevel + 2));
                            break;
                    }

                    UnlockSprite.SetActive(false);
                    UpgradeButtonLabel.text = string.Format(CommonHeader.GoldFormat, m_SkilLiveData.nSkillUpCost);
                }

                // Level text is written again after both branches, so it shows the stored level
                // plus one either way.
                LevelLabel.text = "LV." + (m_SkilLiveData.nSkillLevel + 1);
            }
        }

		// Runs on every path so the button sprite matches the cost just written.
		GoldCheckUpdate ();
    }

    /// <summary>
    /// Plays the upgrade effect on the icon first. It then buys a locked skill through
    /// DM.BuySkillType, which always counts as success, or asks DM.SkillUpgrade for the next level
    /// and uses its result. On success it redraws level, values, cost and the material counter, and
    /// plays the sound and level-up effects. On failure it puts the row into its max state. Callers
    /// deduct the cost before calling.
    /// </summary>
    private void SkillUpgradeProcess()
    {
        EffectManager.instance.UIEffect(DefineEnum.EffectType.CharacterUpgradeEffect, SkillSprite.transform, Vector3.zero);
        bool isSucceed = false;
        if (!m_SkilLiveData.bSkillUnlockStateFlag)
        {
            DM.BuySkillType((DefineEnum.SkillType)m_SkilLiveData.nIndex);
            isSucceed = true;
        }
        else
        {
            // The requested level is the stored level plus one, which is the level the row
            // currently displays.
            isSucceed = DM.SkillUpgrade(m_SkilLiveData.nIndex, m_SkilLiveData.nSkillLevel + 1);
        }
        if (isSucceed)
        {
            LevelLabel.text = "LV." + (m_SkilLiveData.nSkillLevel + 1);
            TextLabel.text = HDTextLanguage.TextManager.instance.GetText(m_SkillInfo.strSkillText);

            switch ((DefineEnum.SkillType)m_SkilLiveData.nIndex)
            {
                case DefineEnum.SkillType.AttackSpeedUp:
                case DefineEnum.SkillType.AreaOfEffectFreeze:
                    AbilityNowLabel.text =
                        String.Format(HDTextLanguage.TextManager.instance.GetText(m_SkillInfo.strSkillNextText),
                            DM.GetSkillAbilityNow(m_SkilLiveData.nIndex, m_SkilLiveData.nSkillLevel + 1));
                    AbilityPlusLabel.text = "▶" + String.Format(HDTextLanguage.TextManager.instance.GetText(m_SkillInfo.strSkillNextText),
                            DM.GetSkillAbilityNow(m_SkilLiveData.nIndex, m_SkilLiveData.nSkillLevel + 2));
                    break;
                default:
                    AbilityNowLabel.text =
                        String.Format(HDTextLanguage.TextManager.instance.GetText(m_SkillInfo.strSkillNextText),
                            (int)DM.GetSkillAbilityNow(m_SkilLiveData.nIndex, m_SkilLiveData.nSkillLevel + 1));
                    AbilityPlusLabel.text = "▶" + String.Format(HDTextLanguage.TextManager.instance.GetText(m_SkillInfo.strSkillNextText),
                            (int)DM.GetSkillAbilityNow(m_SkilLiveData.nIndex, m_SkilLiveData.nSkillLevel + 2));
                    break;
            }
            UpgradeButtonLabel.text = string.Format(CommonHeader.GoldFormat, m_SkilLiveData.nSkillUpCost);

            //SKILL UPGRADE SOUND
            HDSound.SoundManager.instance.SoundPlay(HDSound.eSound.Sound_LevelUp);

            // Both effects target the first entry of DataManager.HeroManager, so that entry must
            // exist.
            EffectManager.instance.PlayEffect(DefineEnum.EffectType.LevelUpEffect, DataManager.instance.HeroManager[0].transform.localPosition);
            EffectManager.instance.HudEffect(DefineEnum.EffectType.SkillUpEffect, DataManager.instance.HeroManager[0].transform, 0, false);

            switch (m_SkillInfo.nSkillIndex)
            {
                case 23:                    
                    MaterialCountLabel.gameObject.SetActive (true);
                    MaterialCountLabel.text = string.Format(materialText, DM.SkillItemWeaponMaterial, CommonHeader.WeaponMaterialCondition);
                    break;
                case 24:
                MaterialCountLabel.gameObject.SetActive (true);
                    MaterialCountLabel.text = string.Format(materialText, DM.SkillItemArmorMaterial, CommonHeader.ArmorMaterialCondition);
                    break;
                case 25:
                MaterialCountLabel.gameObject.SetActive (true);
                    MaterialCountLabel.text = string.Format(materialText, DM.SkillItemShieldMaterial, CommonHeader.ShieldMaterialCondition);
                    break;
                case 26:
                    MaterialCountLabel.gameObject.SetActive (true);
                    MaterialCountLabel.text = string.Format(materialText, DM.SkillItemHelmetMaterial, CommonHeader.HelmetMaterialCondition);
                    break;
                default:
                    MaterialCountLabel.gameObject.SetActive(false);
                    break;
            }

        }
        else
        {
            // A failed upgrade is handled as reaching the cap: the flag blocks further spending
            // and the controls switch to the max state.
            m_bUpgradeComplete = true;
            LevelLabel.text = "LV." + (m_SkilLiveData.nSkillLevel + 1);
            TextLabel.text = HDTextLanguage.TextManager.instance.GetText(m_SkillInfo.strSkillText);

            switch ((DefineEnum.SkillType)m_SkilLiveData.nIndex)
            {
                case DefineEnum.SkillType.AttackSpeedUp:
                case DefineEnum.SkillType.AreaOfEffectFreeze:
                    AbilityNowLabel.text =
                        String.Format(HDTextLanguage.TextManager.instance.GetText(m_SkillInfo.strSkillNextText),
                            DM.GetSkillAbilityNow(m_SkilLiveData.nIndex, m_SkilLiveData.nSkillLevel + 1));
                    break;
                default:
                    AbilityNowLabel.text =
                        String.Format(HDTextLanguage.TextManager.instance.GetText(m_SkillInfo.strSkillNextText),
                            (int)DM.GetSkillAbilityNow(m_SkilLiveData.nIndex, m_SkilLiveData.nSkillLevel + 1));
                    break;
            }
            AbilityPlusLabel.text = string.Empty;
            UpgradeButtonLabel.text = string.Format(CommonHeader.GoldFormat, m_SkilLiveData.nSkillUpCost);

            UnlockSprite.SetActive(false);
            LevelUpCompleteSprite.SetActive(true);
            UpgradeButton.gameObject.SetActive(false);

            AbilityPlusLabel.text = string.Empty;
        }
    }

    /// <summary>
    /// Button handler. Magic stone skills (type 1) spend only when the row is below max and
    /// affordable; otherwise the store popup opens, including for a maxed row. Other skills spend
    /// gold under the same test and show nothing when it fails. The cost is taken before
    /// SkillUpgradeProcess runs. UnlockCheck then runs on every path and redraws the row if the
    /// skill is flagged unlocked.
    /// </summary>
    public void SkillUpgrade()
    {
        if (m_SkillInfo.nSkillUnlockType == 1) // cash
        {
            // The comparison is >=, so a cost of 300 with exactly 300 magic stone passes.
            if (!m_bUpgradeComplete && DM.m_nMagicStone >= m_SkilLiveData.nSkillUpCost)
            {
                DM.UseMagicStone(m_SkilLiveData.nSkillUpCost);
                SkillUpgradeProcess();
            }
            else
            {
                DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.GotoStorePopup,DefineEnum.PopupAddType.Overlap);
            }
        }
        else //일반 스킬
        {
            if (!m_bUpgradeComplete && DM.m_nGold >= m_SkilLiveData.nSkillUpCost)
            {
                DM.UseGold(m_SkilLiveData.nSkillUpCost);
                SkillUpgradeProcess();
            }
        }

        UnlockCheck();
    }
    #endregion
}
