/*
 * Keeps the hero's progression state on the shared DataManager and turns player actions into
 * changes to it. Stat purchases raise a per-stat level counter, rewrite the hero's live stat from
 * that level, and charge gold through per-stat cost lookups. The automatic upgrade loop repeats
 * the cheapest purchase until no stat is affordable. Story, kill and item tallies live in lists
 * indexed by slot, and any story completion rebuilds the gold bonus from every flag. Timed shop
 * buffs add seconds to a per-type timer, and one coroutine per active buff counts down during
 * play, updates its label and switches the buff off when time runs out.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class DataManager : MonoBehaviour
{
	#region statLevelUp

	/// <summary>
	/// Adds the given number of level steps to one stat without charging gold, then rewrites the
	/// hero's stat from the new total. Unlike the paying overload below, it counts no special
	/// mission and refreshes no missile sprites. A type outside the switch changes nothing.
	/// </summary>
	public void CharacterStatLevelUp(DefineEnum.HeroStatType type, int level)
	{
		switch (type)
		{
			case DefineEnum.HeroStatType.Att:
				m_nHeroAttLevel += level;
				HeroManager[0].Stat.Att = GetHeroStatToLevel(type);
				FairyTipTimeReset(DefineEnum.FairyTipType.AttackLevelUp);
				break;
			case DefineEnum.HeroStatType.SwordAtt:
				m_nHeroSwordLevel+= level;
				HeroManager[0].Stat.SwordEnergyAtt = GetHeroStatToLevel(type);
				FairyTipTimeReset(DefineEnum.FairyTipType.FairyAttackerLevelUp);
				break;
			case DefineEnum.HeroStatType.Hp:
				// The HP value at the old level is read before the level moves so that only the
				// difference is added to current HP. Example: old value 100 and new value 130 take
				// a living hero from 60 HP to 90.
				int hpPrev = (int)GetHeroStatToLevel(type);
				m_nHeroHpLevel += level;
				// A dead or dying hero keeps its current HP and only HPMax moves, so an upgrade
				// never revives it.
				if(HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DIE && HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DYING)
				{
					HeroManager[0].Stat.HP += GetHeroStatToLevel(type) - hpPrev;
				}
				HeroManager[0].Stat.HPMax = GetHeroStatToLevel(type);
				FairyTipTimeReset(DefineEnum.FairyTipType.HpLevelUp);
				break;
			case DefineEnum.HeroStatType.Def:
				m_nHeroDefLevel += level;
				HeroManager[0].Stat.Def = GetHeroStatToLevel(type);
				FairyTipTimeReset(DefineEnum.FairyTipType.DefLevelUp);
				break;
			case DefineEnum.HeroStatType.CtPower:
				m_nHeroCriticalLevel += level;
				// The looked-up value is scaled by 0.01 before it is stored, so 15 becomes 0.15.
				HeroManager[0].Stat.Critical = (float)GetHeroStatToLevel(type) * 0.01f;
				FairyTipTimeReset(DefineEnum.FairyTipType.DexLevelUp);
				break;
			case DefineEnum.HeroStatType.Heal:
				m_nHeroRecoveryLevel += level;
				HeroManager[0].Stat.Recovery = GetHeroStatToLevel(type);
				FairyTipTimeReset(DefineEnum.FairyTipType.FairyHealerLevelUp);
				break;
		}
	}

	/// <summary>
	/// Buys one level of one stat. Gold is charged before the level counter moves, so the cost
	/// lookup sees the state before the upgrade. No gold check is made here. The return value is
	/// always 0.
	/// </summary>
	public int CharacterStatLevelUp(DefineEnum.HeroStatType type)
	{
		//골드 감소 하면서 스텟 레벨상승
		UseGold(instance.GetHeroStatToUpgradeCostData(type, 0));
		AddSpecialMissionValue(DefineEnum.SpecialMissionType.CharUpgrade);

		switch (type)
		{
			case DefineEnum.HeroStatType.Att:
				m_nHeroAttLevel++;

				HeroManager[0].Stat.Att = GetHeroStatToLevel(type);
				FairyTipTimeReset(DefineEnum.FairyTipType.AttackLevelUp);
				// Only this overload refreshes the missile sprites after Att and SwordAtt
				// purchases; the level-adding overload above does not.
				HeroAttackMissileSpriteChange();
				break;
			case DefineEnum.HeroStatType.SwordAtt:
				m_nHeroSwordLevel++;

				HeroManager[0].Stat.SwordEnergyAtt = GetHeroStatToLevel(type);
				DroneMissileSpriteChange();
				FairyTipTimeReset(DefineEnum.FairyTipType.FairyAttackerLevelUp);
				break;
			case DefineEnum.HeroStatType.Hp:
				int hpPrev = (int)GetHeroStatToLevel(type);
				m_nHeroHpLevel++;
				
				if(HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DIE && HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DYING)
				{
					HeroManager[0].Stat.HP += GetHeroStatToLevel(type) - hpPrev;
				}
				HeroManager[0].Stat.HPMax = GetHeroStatToLevel(type);

				FairyTipTimeReset(DefineEnum.FairyTipType.HpLevelUp);
				break;
			case DefineEnum.HeroStatType.Def:
				m_nHeroDefLevel++;

				HeroManager[0].Stat.Def = GetHeroStatToLevel(type);
				FairyTipTimeReset(DefineEnum.FairyTipType.DefLevelUp);
				break;
			case DefineEnum.HeroStatType.CtPower:
				m_nHeroCriticalLevel++;

				HeroManager[0].Stat.Critical = (float)GetHeroStatToLevel(type) * 0.01f;
				FairyTipTimeReset(DefineEnum.FairyTipType.DexLevelUp);
				break;
			case DefineEnum.HeroStatType.Heal:
				m_nHeroRecoveryLevel++;

				HeroManager[0].Stat.Recovery = GetHeroStatToLevel(type);
				FairyTipTimeReset(DefineEnum.FairyTipType.FairyHealerLevelUp);
				break;
		}
		return 0;
	}

	/// <summary>
	/// Counts how many successive upgrades a gold budget covers, passing the running count as the
	/// cost argument. Example: budget 100 with costs 30, 40, 50 for arguments 0, 1, 2 leaves 70
	/// after the first step, and 70-40 is not negative, so the loop goes on. The second step leaves
	/// 30, and 30-50 is below zero, so the method returns 2. A budget below the first cost returns 0.
	/// </summary>
	public int GetHowManyStatUpgradeToGold(DefineEnum.HeroStatType type, int gold)
	{
		int usgold = gold;
		int rtncnt = 0;

		while(usgold >= GetHeroStatToUpgradeCostData(type, rtncnt))
		{
			usgold -= GetHeroStatToUpgradeCostData(type, rtncnt);
			rtncnt++;
			if(usgold - GetHeroStatToUpgradeCostData(type, rtncnt) < 0)
			{
				return rtncnt;
			}
		}
		
		return rtncnt;
	}

	/// <summary>
	/// Sums the prices of the next `level` upgrades. The cost lookup adds the current level itself,
	/// so it is passed the offsets 0 to level - 1 from there. Example: attack level 5 and level 3 add
	/// the lookups at 0, 1 and 2, the prices of the upgrades from levels 5, 6 and 7. A level of zero
	/// or less returns 0.
	/// </summary>
	public int GetHowManyGoldStatUpgrade(DefineEnum.HeroStatType type, int level)
	{
		int returncount = 0;
		int index = 0;
		int indexend = 0;
		switch (type)
		{
			case DefineEnum.HeroStatType.Att:
				index  = m_nHeroAttLevel - 1;
				break;
			case DefineEnum.HeroStatType.SwordAtt:
				index  = m_nHeroSwordLevel - 1;
				break;
			case DefineEnum.HeroStatType.Hp:
				index = m_nHeroHpLevel - 1;
				break;
			case DefineEnum.HeroStatType.Def:
				index = m_nHeroDefLevel - 1;
				break;
			case DefineEnum.HeroStatType.CtPower:
				index = m_nHeroCriticalLevel - 1;
				break;
			case DefineEnum.HeroStatType.Heal:
				index = m_nHeroRecoveryLevel - 1;
				break;
		}

		indexend = index + level;

		for(; index < indexend; index++)
		{
			returncount += GetHeroStatToUpgradeCostData(type, index - (indexend - level));
		}

		return returncount;
	}

	/// <summary>
	/// Prices a bundle of 20 levels on each of the six stats by adding six
	/// GetHowManyGoldStatUpgrade totals. It charges nothing.
	/// </summary>
	public int GetPackageStatUpgradeCost()
	{
		int retunCount = 0;

		retunCount += GetHowManyGoldStatUpgrade(DefineEnum.HeroStatType.Att, 20);
		retunCount += GetHowManyGoldStatUpgrade(DefineEnum.HeroStatType.SwordAtt, 20);
		retunCount += GetHowManyGoldStatUpgrade(DefineEnum.HeroStatType.Hp, 20);
		retunCount += GetHowManyGoldStatUpgrade(DefineEnum.HeroStatType.Def, 20);
		retunCount += GetHowManyGoldStatUpgrade(DefineEnum.HeroStatType.CtPower, 20);
		retunCount += GetHowManyGoldStatUpgrade(DefineEnum.HeroStatType.Heal, 20);

		return retunCount;
	}

	/// <summary>
	/// Spends gold greedily, one level at a time, on whichever stat is cheapest at that moment.
	/// Each purchase lowers gold and raises a level, so the next pass sees new prices. The loop
	/// stops when isUpgradePossible finds no affordable stat. Returns whether anything was bought.
	/// </summary>
	public bool HeroStatAutoUpgrade()
	{
		bool refresh = false;
		while(isUpgradePossible())
		{
			// The cheapest cost is no higher than any affordable cost, so whenever the loop guard
			// holds, this choice can be paid for.
			DefineEnum.HeroStatType type = GetUpgradePossibleLowCostStat();
			CharacterStatLevelUp(type);
			UpAddAchievementCount(DefineEnum.AchievementConditionType.CharacterUpgrade);
			refresh = true;
		}
		// The hero data refresh and the six level logs run once after the loop, not once per
		// purchase.
		if(refresh)
		{
			GameHeroDataInit();
			HDLogger.Instance.Value(LogValues.CHARACTER_UPGRADE_ATTACK, instance.m_nHeroAttLevel);
			HDLogger.Instance.Value(LogValues.CHARACTER_UPGRADE_DEFENCE, instance.m_nHeroDefLevel);
			HDLogger.Instance.Value(LogValues.CHARACTER_UPGRADE_HP, instance.m_nHeroHpLevel);
			HDLogger.Instance.Value(LogValues.CHARACTER_UPGRADE_HEAL, instance.m_nHeroRecoveryLevel);
			HDLogger.Instance.Value(LogValues.CHARACTER_UPGRADE_BREATH, instance.m_nHeroSwordLevel);
			HDLogger.Instance.Value(LogValues.CHARACTER_UPGRADE_CRITICAL, instance.m_nHeroCriticalLevel);
		}

		return refresh;
	}

	/// <summary>
	/// Returns true as soon as any one stat's cost at argument 0 fits in current gold. The order of
	/// the checks does not change the result.
	/// </summary>
	public bool isUpgradePossible()
	{
		if(m_nGold >= GetHeroStatToUpgradeCostData(DefineEnum.HeroStatType.Att, 0))
		{
			return true;
		}
		if(m_nGold >= GetHeroStatToUpgradeCostData(DefineEnum.HeroStatType.SwordAtt, 0))
		{
			return true;
		}
		if(m_nGold >= GetHeroStatToUpgradeCostData(DefineEnum.HeroStatType.Hp, 0))
		{
			return true;
		}
		if(m_nGold >= GetHeroStatToUpgradeCostData(DefineEnum.HeroStatType.Def, 0))
		{
			return true;
		}
		if(m_nGold >= GetHeroStatToUpgradeCostData(DefineEnum.HeroStatType.CtPower, 0))
		{
			return true;
		}
		if(m_nGold >= GetHeroStatToUpgradeCostData(DefineEnum.HeroStatType.Heal, 0))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Linear scan for the lowest cost, seeded with Att. The strict greater-than comparison keeps
	/// the earlier stat on a tie, so equal prices favour Att, then SwordAtt, Hp, Def, CtPower and
	/// Heal. Values of i above 5 match no case.
	/// </summary>
	private DefineEnum.HeroStatType GetUpgradePossibleLowCostStat()
	{
		int lowcost 	= GetHeroStatToUpgradeCostData(DefineEnum.HeroStatType.Att, 0);
		DefineEnum.HeroStatType statindex = DefineEnum.HeroStatType.Att;
		int getvalue = 0;

		for(int i = 0; i <(int)DefineEnum.HeroStatType.HeroStatTypeEnd; i++)
		{
			switch(i)
			{
				case 0://att
					getvalue = GetHeroStatToUpgradeCostData(DefineEnum.HeroStatType.Att, 0);
					if(lowcost > getvalue)
					{
						statindex = DefineEnum.HeroStatType.Att;
						lowcost = getvalue;
					}
					break;
				case 1://swordatt
					getvalue = GetHeroStatToUpgradeCostData(DefineEnum.HeroStatType.SwordAtt, 0);
					if(lowcost > getvalue)
					{
						statindex = DefineEnum.HeroStatType.SwordAtt;
						lowcost = getvalue;
					}
					break;
				case 2://hp
					getvalue = GetHeroStatToUpgradeCostData(DefineEnum.HeroStatType.Hp, 0);
					if(lowcost > getvalue)
					{
						statindex = DefineEnum.HeroStatType.Hp;
						lowcost = getvalue;
					}
					break;
				case 3://def
					getvalue = GetHeroStatToUpgradeCostData(DefineEnum.HeroStatType.Def, 0);
					if(lowcost > getvalue)
					{
						statindex = DefineEnum.HeroStatType.Def;
						lowcost = getvalue;
					}
					break;
				case 4://ctpower
					getvalue = GetHeroStatToUpgradeCostData(DefineEnum.HeroStatType.CtPower, 0);
					if(lowcost > getvalue)
					{
						statindex = DefineEnum.HeroStatType.CtPower;
						lowcost = getvalue;
					}
					break;
				case 5://heal
					getvalue = GetHeroStatToUpgradeCostData(DefineEnum.HeroStatType.Heal, 0);
					if(lowcost > GetHeroStatToUpgradeCostData(DefineEnum.HeroStatType.Heal, 0))
					{
						statindex = DefineEnum.HeroStatType.Heal;
						lowcost = getvalue;
					}
					break;
			}
		}

		return statindex;
	}

	#endregion
	#region Boss

	#endregion
	#region monster

	/// <summary>
	/// Kills are counted only outside Boss mode. Because the increment has no bounds check, index
	/// must lie within m_vMonsterDeathCountData.
	/// </summary>
	public void AddMonsterKill(int index)
	{
		if(eGameMode == DefineEnum.GameMode.Boss)
			return;
		m_vMonsterDeathCountData[index]++;
	}

	/// <summary>
	/// An index at or past the end of the list returns 0 instead of throwing.
	/// </summary>
	public int GetStoryMissionCount (int index)
	{
		if(index < m_vStoryData.Count)
		{
			return m_vStoryData[index].nWantedNowCount;
		}
		else
		{
			return 0;
		}
	}

	/// <summary>
	/// Progress of one story entry as a percentage rounded up. For example, 7 of 20 gives 35, and 1
	/// of 3 gives 34.
	/// </summary>
	public int GetStoryMissionPercent (int waveIndex)
	{
		
		if(waveIndex < m_vStoryData.Count)
		{
			return Mathf.CeilToInt((float)m_vStoryData[waveIndex].nWantedNowCount / (float)m_vStoryData[waveIndex].nWantedMaxCount * 100);
		}
		else
		{
			return 0;
		}
	}
	/// <summary>
	/// Marks every story entry below the current world as complete. Example: wave 35 gives 34/10f =
	/// 3.4, truncated to 3, so entries 0, 1 and 2 are filled; wave 1 gives 0 and touches nothing.
	/// Nothing is saved here.
	/// </summary>
	public void CouponStoryComplete()
	{
		int prevWave = (int)((m_nNowWave - 1)/10f); //0 ~ 9, 10 ~ 19
		for(int i = 0; i < prevWave; i++)
		{
			if(m_vStoryData.Count > i)
			{
				m_vStoryData[i].nWantedNowCount = m_vStoryData[i].nWantedMaxCount;
				m_vStoryData[i].bCompleteFlag = true;
				// The bonus is rebuilt from all flags on each call, so calling it inside the loop
				// ends at the same value as calling it once.
				SetStoryGoldBonus();
			}
		}
	}

	public int GetMonsterKill(int index)
	{
		if(index < m_vMonsterDeathCountData.Count)
		{
			return m_vMonsterDeathCountData[index];
		}
		else
		{
			return 0;
		}
	}

	/// <summary>
	/// Sums every per-monster kill counter; an empty list gives 0.
	/// </summary>
	public int GetAllMonsterKillCount()
	{
		int count = 0;
		for(int i = 0; i < m_vMonsterDeathCountData.Count; i++)
		{
			count += m_vMonsterDeathCountData[i];
		}
		return count;
	}

	public int GetAllItemGetCount()
	{
		int count = 0;
		for(int i = 0; i < m_vHeroItemData.Count; i++)
		{
			count += m_vHeroItemData[i].nItemCount;
		}
		return count;
	}

	#endregion

	#region story

	/// <summary>
	/// Flags one story entry, rebuilds the bonus and saves. The index must lie within m_vStoryData.
	/// </summary>
	public void CompeleteStory(int index)
	{
		m_vStoryData[index].bCompleteFlag = true;
		SetStoryGoldBonus();
		SaveDataFile();
	}

	/// <summary>
	/// Rebuilds the bonus from zero by adding 0.01 times nBonusGold for each completed entry. For
	/// example, completed bonuses 5 and 10 give 0.15, which StoryGoldBonus multiplies back to 15.
	/// </summary>
	public void SetStoryGoldBonus()
	{
		m_fStoryGoldBonus = 0;

		for(int i = 0; i < m_vStoryData.Count; i++)
		{
			if(m_vStoryData[i].bCompleteFlag)
			{
				m_fStoryGoldBonus += (float)m_vStoryData[i].nBonusGold * 0.01f;
			}
		}
	}

	public float StoryGoldBonus()
	{
		return m_fStoryGoldBonus * 100;
	}

	/// <summary>
	/// Maps a wave to a story index only on world boundaries. With WorldGap g, wave 3g gives 3, a
	/// wave not divisible by g gives -1, and boundaries past the tenth also give -1. Wave 0 gives
	/// 0.
	/// </summary>
	public int GetShowStoryIndex(int wave)
	{
		if(wave % CommonHeader.WorldGap == 0)
		{
			int index = wave / CommonHeader.WorldGap;
			if(index > 10)
				return -1;
			return index;
		}
		return -1;
	}

	#endregion
	#region gamestate
	/// <summary>
	/// Once a TELEPORT result is pending, further calls do nothing until m_eGameResultType is
	/// changed elsewhere. Any state other than WAIT is forced to END before the wave is set.
	/// </summary>
	public void GoGameWave(int index)
	{
		if(m_eGameResultType == DefineEnum.GameResultType.TELEPORT)
			return;

		if(m_eGameState != DefineEnum.GameState.WAIT)
		{
			m_eGameState = DefineEnum.GameState.END;
		}

		m_nNowWave = index;
		m_nSelectWave = index;
		GM.m_WaveCountLabel.text = m_nSelectWave + "WAVE";
		GM.WaveLabel.text = GM.m_WaveCountLabel.text;
		WorldMapStageRefresh(false);
		WorldMapStageMissionRefresh(m_nSelectWave);
		// The wave divided by 1000, rounded up: waves 1 to 1000 give 1, 1001 gives 2 and wave 0
		// gives 0.
		m_nTotalLevel = Mathf.CeilToInt((float)m_nNowWave / 1000f);
		m_eGameResultType = DefineEnum.GameResultType.TELEPORT;
	}

	/// <summary>
	/// Only Single mode changes eGameMode and starts loading here. A Boss request has no effect;
	/// GoBossWave is the method that sets Boss mode.
	/// </summary>
	public void StartGameMode(DefineEnum.GameMode eMode)
	{
		switch(eMode)
		{
			case DefineEnum.GameMode.Boss:
				break;
			case DefineEnum.GameMode.Single:
				eGameMode = eMode;
				GM.LoadingPageStart();
				break;
		}
	}

	/// <summary>
	/// Sets Boss mode, the boss stage of that wave and the LoadingFadeIn state before loading starts. Boss mode also stops
	/// AddMonsterKill from counting kills.
	/// </summary>
	public void GoBossWave(int bossWave)
	{
		eGameMode = DefineEnum.GameMode.Boss;
		BossStageIndex = Mathf.CeilToInt((float)bossWave / CommonHeader.WorldGap);
		m_eGameState = DefineEnum.GameState.LoadingFadeIn;
		GM.LoadingPageStart();
	}

	#endregion

	#region skill
	/// <summary>
	/// Recomputes each skill's runtime values from the upgrade table row for its next level,
	/// nSkillLevel + 1. AreaOfEffectAttack and GoldUp store the ability scaled by 0.01, so 25
	/// becomes 0.25; other skills keep the raw value. vHeroSkillInfo is read at the same indices,
	/// so it needs at least as many entries as m_vHeroSkillData.
	/// </summary>
	public void SetSkillInitialize()
	{
		for(int i = 0; i < m_vHeroSkillData.Count; i++)
		{
			DefineStruct.HeroSkillUpgradeInfo upgradeInfo = GetSkillUpgradeInfoToLevel(i, m_vHeroSkillData[i].nSkillLevel + 1);
			switch((DefineEnum.SkillType)i)
			{
				case DefineEnum.SkillType.AreaOfEffectAttack:
				case DefineEnum.SkillType.GoldUp:
					m_vHeroSkillData[i].fSkillAbility = upgradeInfo.nSkillAbility * 0.01f;
					break;
				default:
					m_vHeroSkillData[i].fSkillAbility = upgradeInfo.nSkillAbility;
					break;
			}
			m_vHeroSkillData[i].nSkillUpCost = upgradeInfo.nSkillUpCost;
			m_vHeroSkillData[i].nSkillCoolTime = upgradeInfo.nSkillCoolTime;
			m_vHeroSkillData[i].nUnlockCount = vHeroSkillInfo[i].nSkillUnlockCondition;
			m_vHeroSkillData[i].nSkillUnlockType = vHeroSkillInfo[i].nSkillUnlockType;
			// Only DefaultUnlock skills get their flag set here, and only when the last played
			// wave is strictly above the condition, so condition 10 needs wave 11. Skills with
			// other unlock types keep their current flag.
			switch(vHeroSkillInfo[i].nSkillUnlockType)
			{
				case (int)DefineEnum.SkillUnlockType.DefaultUnlock://기본 잠금해제
					m_vHeroSkillData[i].bSkillUnlockStateFlag = vHeroSkillInfo[i].nSkillUnlockCondition < m_nLastPlayWave;
					break;
			}
		}

	}

	public bool GetSkillOpenFlag(DefineEnum.SkillType eSkillType)
	{
		return m_vHeroSkillData[(int)eSkillType].bSkillUnlockStateFlag;
	}



	/// <summary>
	/// Linear search for the row whose skill index and level both match. When no row matches, the
	/// table's first row is returned, so that row's cost and ability are used. An empty table
	/// yields a newly constructed struct.
	/// </summary>
	public DefineStruct.HeroSkillUpgradeInfo GetSkillUpgradeInfoToLevel(int index, int level)
	{
		DefineStruct.HeroSkillUpgradeInfo defaultData = (vHeroSkillUpgradeInfo.Count != 0) ? vHeroSkillUpgradeInfo[0] : new DefineStruct.HeroSkillUpgradeInfo();

		for(int i = 0; i < vHeroSkillUpgradeInfo.Count; i++)
		{
			if(vHeroSkillUpgradeInfo[i].nSkillIndex == index)
			{
				if(vHeroSkillUpgradeInfo[i].nSkillLevel == level)
				{
					return vHeroSkillUpgradeInfo[i];
				}
			}
		}
		return defaultData;
	}

	public float GetSkillAbility(DefineEnum.SkillType eType)
	{
		return m_vHeroSkillData[(int)eType].fSkillAbility;
	}

	/// <summary>
	/// Same search as GetSkillUpgradeInfoToLevel, but it returns only the unscaled ability, or -1
	/// when no row matches.
	/// </summary>
	public float GetSkillAbilityNow(int Type, int SkillLevel)
	{
		int result = -1;
		
		for(int i = 0; i < vHeroSkillUpgradeInfo.Count; i++)
		{
			if(vHeroSkillUpgradeInfo[i].nSkillIndex == Type)
			{
				if(vHeroSkillUpgradeInfo[i].nSkillLevel == SkillLevel)
				{
					return vHeroSkillUpgradeInfo[i].nSkillAbility;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Raises a skill's level only when the table has a row for the given index and level, then
	/// rebuilds all skill values; no cost is charged here. It returns false when no row matches. It
	/// also returns false when the new level is one below SkillUpgradeMax, such as max 10 and new
	/// level 9. In that case the level has already risen, but the tip timer is not reset.
	/// </summary>
	public bool SkillUpgrade(int index, int level)
	{
		for(int i = 0; i < vHeroSkillUpgradeInfo.Count; i++)
		{
			if(vHeroSkillUpgradeInfo[i].nSkillIndex == index)
			{
				if(vHeroSkillUpgradeInfo[i].nSkillLevel == level)
				{
					m_vHeroSkillData[index].nSkillLevel++;
					SetSkillInitialize();
					DataManager.instance.UpAddAchievementCount(DefineEnum.AchievementConditionType.SkillUpgrade);
					if(SkillUpgradeMax[index] == m_vHeroSkillData[index].nSkillLevel + 1)
					{
						return false;
					}
					FairyTipTimeReset(DefineEnum.FairyTipType.SkillLevelUp);
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Checks default-unlock conditions against the last played wave. Skills that are already
	/// unlocked pass again and fire the refresh callback again.
	/// </summary>
	public void CheckSkillUnlock()
	{
		for(int i = 0; i < m_vHeroSkillData.Count; i++)
		{
			switch(vHeroSkillInfo[i].nSkillUnlockType)
			{
				case (int)DefineEnum.SkillUnlockType.DefaultUnlock://기본 잠금해제
					if(vHeroSkillInfo[i].nSkillUnlockCondition < m_nLastPlayWave)
					{
						setSkillUpCheckCommonMethod(i);
					}
					break;
			}
		}
	}

	/// <summary>
	/// Sets the unlock flag, then invokes the refresh callback if one is registered.
	/// </summary>
	private void setSkillUpCheckCommonMethod(int index)
	{
		m_vHeroSkillData[index].bSkillUnlockStateFlag = true;
		if(SkillButtonRefreshCallback != null)
		{
			SkillButtonRefreshCallback();
		}
	}

	/// <summary>
	/// Skills 0 to 3 are checked against gold and the rest against m_nMagicStone. A skill counts
	/// only if it is unlocked, affordable and its next level is still below SkillUpgradeMax, which
	/// is the same limit SkillUpgrade uses.
	/// </summary>
	public bool isSkillUpgradePossible()
	{
		for(int i = 0; i < m_vHeroSkillData.Count; i++)
		{
			if(i < 4)
			{
				if(m_vHeroSkillData[i].bSkillUnlockStateFlag == true
				   && m_vHeroSkillData[i].nSkillUpCost <= m_nGold
				   && m_vHeroSkillData[i].nSkillLevel + 1 < SkillUpgradeMax[i])
				{
					return true;
				}
			}
			else
			{
				if(m_vHeroSkillData[i].bSkillUnlockStateFlag == true
				   && m_vHeroSkillData[i].nSkillUpCost <= m_nMagicStone
				   && m_vHeroSkillData[i].nSkillLevel + 1 < SkillUpgradeMax[i])
				{
					return true;
				}
			}
		}
		return false;
	}
	#endregion

	#region dropitem
	/// <summary>
	/// An index at or past the end returns a newly constructed struct instead of throwing.
	/// </summary>
	public DefineStruct.DropItemInfo GetDropItemInfo(int index)
	{
		if(vDropItemInfo.Count <= index)
			return new DefineStruct.DropItemInfo();
		return vDropItemInfo[index];
	}

	/// <summary>
	/// index selects a monster row, and the row's nDropItemIndex must fall inside vDropItemInfo for
	/// anything to happen. For monster rows 0 to 3, an unlocked material skill also adds the drop
	/// count to that material's own counter. Once the counter reaches its CommonHeader condition,
	/// it pays a bonus of items.
	/// </summary>
	public int GetDropItem(int index)
	{
		if(vDropItemInfo.Count> vMonsterStat[index].nDropItemIndex)
		{
			 
			instance.UpAddAchievementCount(DefineEnum.AchievementConditionType.GetItem);

			switch(index)
			{
				case 0:
				{
					if(GetSkillOpenFlag(DefineEnum.SkillType.WeaponMaterialGet))
					{
						SkillItemWeaponMaterial += vMonsterStat[index].nDropItemCount;
						if (SkillItemWeaponMaterial >= CommonHeader.WeaponMaterialCondition) 
						{
							// Only whole tens pay out and the remainder carries over. Example: a
							// counter of 23 with ability 1.5 adds (int)(1.5*2) = 3 items and
							// leaves 3.
							int getCount = SkillItemWeaponMaterial / 10;
							m_vHeroItemData[vMonsterStat[index].nDropItemIndex].nItemCount += (int)((float)GetSkillAbility(DefineEnum.SkillType.WeaponMaterialGet) * (float)getCount);
							SkillItemWeaponMaterial -= (getCount * 10);
						}
					}
					break;
				}

				case 1:
				{
					if(GetSkillOpenFlag(DefineEnum.SkillType.ArmorMaterialGet))
					{
						SkillItemArmorMaterial += vMonsterStat[index].nDropItemCount;
						if (SkillItemArmorMaterial >= CommonHeader.ArmorMaterialCondition) 
						{
							int getCount = SkillItemArmorMaterial / 10;
							m_vHeroItemData[vMonsterStat[index].nDropItemIndex].nItemCount += (int)((float)GetSkillAbility(DefineEnum.SkillType.ArmorMaterialGet) * (float)getCount);
							SkillItemArmorMaterial -= (getCount * 10);
						}
					}
					break;
				}

				case 2:
				{
					if(GetSkillOpenFlag(DefineEnum.SkillType.ShieldMaterialGet))
					{					
						SkillItemShieldMaterial += vMonsterStat[index].nDropItemCount;
						if (SkillItemShieldMaterial >= CommonHeader.ShieldMaterialCondition) 
						{
							int getCount = SkillItemShieldMaterial / 10;
							m_vHeroItemData[vMonsterStat[index].nDropItemIndex].nItemCount += (int)((float)GetSkillAbility(DefineEnum.SkillType.ShieldMaterialGet) * (float)getCount);
							SkillItemShieldMaterial -= (getCount * 10);
						}
					}
					break;
				}

				case 3:
				{
					if(GetSkillOpenFlag(DefineEnum.SkillType.HelmetMaterialGet))
					{					
						SkillItemHelmetMaterial += vMonsterStat[index].nDropItemCount;
						if (SkillItemHelmetMaterial >= CommonHeader.HelmetMaterialCondition) 
						{
							int getCount = SkillItemHelmetMaterial / 10;
							m_vHeroItemData[vMonsterStat[index].nDropItemIndex].nItemCount += (int)((float)GetSkillAbility(DefineEnum.SkillType.HelmetMaterialGet) * (float)getCount);
							SkillItemHelmetMaterial -= (getCount * 10);
						}
					}
					break;
				}
			}

			// The base drop is added whether or not a bonus was paid. Then the equipment list, the
			// skill reddot list and the equipment new-button are refreshed and the data is saved.
			// The return value does not include the bonus.
			m_vHeroItemData[vMonsterStat[index].nDropItemIndex].nItemCount += vMonsterStat[index].nDropItemCount;
			ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.EquipmentItemRefresh);
			//SkillReddot
			ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.SKillItemCheck);
			instance.SetNewButtonActive(DefineEnum.GameNewButtonUIType.EQUIPMENT, instance.isEquipUpgradePossible());
			AddSpecialMissionValue(DefineEnum.SpecialMissionType.EquipMaterial, vMonsterStat[index].nDropItemCount);
			SaveDataFile();
			return vMonsterStat[index].nDropItemCount;
		}
		// An out-of-range drop index counts no achievement and returns 0.
		return 0;
	}

	/// <summary>
	/// Adds items with no monster row and no material skill bonus. The guard checks vDropItemInfo
	/// but writes m_vHeroItemData at the same index, so both lists must be at least that long.
	/// </summary>
	public void AddDropItem(int index, int count)//상점 아이템 보급
	{
		if(vDropItemInfo.Count > index)
		{
			instance.UpAddAchievementCount(DefineEnum.AchievementConditionType.GetItem);
			
			
			m_vHeroItemData[index].nItemCount += count;
			ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.EquipmentItemRefresh);
			instance.SetNewButtonActive(DefineEnum.GameNewButtonUIType.EQUIPMENT, instance.isEquipUpgradePossible());
			SaveDataFile();
		}
	}

	/// <summary>
	/// Replaces the count instead of adding to it, and counts no achievement.
	/// </summary>
	public void SetDropItem(int index, int count)
	{
		if(vDropItemInfo.Count > index)
		{
			m_vHeroItemData[index].nItemCount = count;
			ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.EquipmentItemRefresh);
			instance.SetNewButtonActive(DefineEnum.GameNewButtonUIType.EQUIPMENT, instance.isEquipUpgradePossible());
			SaveDataFile();
		}
	}

	/// <summary>
	/// -1 marks an out-of-range index, which callers must tell apart from an empty slot at 0.
	/// </summary>
	public int GetDroptItemCount(int index)
	{
		if(m_vHeroItemData.Count> index)
		{
			return m_vHeroItemData[index].nItemCount;
		}
		return -1;
	}

	/// <summary>
	/// The count is neither checked nor clamped, so nCount must not exceed the current count;
	/// EquipmentAutoUpgrade checks this before calling.
	/// </summary>
	public void UseItem(int nIndex, int nCount)
	{
		m_vHeroItemData[nIndex].nItemCount -= nCount;
		ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.EquipmentItemRefresh);
		instance.SetNewButtonActive(DefineEnum.GameNewButtonUIType.EQUIPMENT, instance.isEquipUpgradePossible());
		SaveDataFile();
	}
	#endregion

	#region boss

	/// <summary>
	/// Derives the boss wave from BossStageIndex. Stage 10 maps to wave WorldGap*10, and other
	/// stages map to stage*WorldGap modulo WorldGap*10. With a gap of 10, stages 3 and 13 both give
	/// wave 30. The last matching vWaveData row wins; if no row matches, waveData keeps its newly
	/// constructed value.
	/// </summary>
	public DefineStruct.MonsterStat GetBossMonsterBasicStat()
	{
		int waveIndex = 0;
		int monsterIndex = 0;

		if(BossStageIndex * CommonHeader.WorldGap == CommonHeader.WorldGap * 10)
		{
			waveIndex 		= CommonHeader.WorldGap * 10;
		}
		else
		{
			waveIndex 		= BossStageIndex  * CommonHeader.WorldGap % (CommonHeader.WorldGap * 10);
		}

		DefineStruct.WaveData waveData = new DefineStruct.WaveData();
		
		for(int i = 0 ; i < vWaveData.Count; i++)
		{
			if(vWaveData[i].nWave == waveIndex)
			{
				waveData = vWaveData[i];
			}
		}

		monsterIndex = waveData.nMonsterIndex;

		return vMonsterStat[monsterIndex];
	}

	/// <summary>
	/// BossStageIndex is one-based here: stage 1 reads entry 0.
	/// </summary>
	public DefineStruct.WorldBossMonsterInfo GetBossMonsterStat()
	{
		return vWorldBossMonsterInfo[BossStageIndex - 1];
	}

	#endregion

	#region button

	public void WaveButtonHide()
	{
		if(WaveButtonCallback != null)
		{
			WaveButtonCallback();
		}
	}

	/// <summary>
	/// The callback is cleared after it fires, so each registration triggers at most one attack.
	/// </summary>
	public void SuperSkillAttack()
	{
		if(SuperAttackSkillCallback != null)
		{
			SuperAttackSkillCallback();
		}
		SuperAttackSkillCallback = null;
	}
	#endregion

	#region buff
	/// <summary>
	/// Adds time to a store buff. With adFlag, the time also includes AddBuffTime multiplied by the
	/// stored add count, and that count rises to at most 1. The first ad extension therefore adds
	/// only the time, and later ones add the time plus AddBuffTime until the buff expires.
	/// </summary>
	public void UseBuffItem(DefineEnum.StoreBuffType eType, int time, bool adFlag=false)
	{
		if(adFlag)
		{
			m_vStoreBuffData[(int)eType].fTime += time + (m_vStoreBuffAddData[(int)eType] * CommonHeader.GetInstance().AddBuffTime[(int)eType]);
			if(m_vStoreBuffAddData[(int)eType] < 1)
			{
				m_vStoreBuffAddData[(int)eType]++;
			}
		}
		else
		{
			m_vStoreBuffData[(int)eType].fTime += time;
		}
		// If the buff was idle, it is marked in use, its effect is switched on and a countdown
		// starts. The flag keeps one coroutine per type, because a second one would subtract
		// deltaTime twice per frame. If the buff was already running, only the timer grows and the
		// popup flag is cleared so the popup can show again.
		if(!m_vStoreBuffData[(int)eType].bUseFlag)
		{
			m_vStoreBuffData[(int)eType].bUseFlag = true;
			
			switch(eType)
			{
				case DefineEnum.StoreBuffType.AutoSword:
					GM.AutoAttackBuff(true);
					break;
				case DefineEnum.StoreBuffType.AutoHeal:
					GM.AutoHealBuff(true);
					break;
				case DefineEnum.StoreBuffType.GameSpeed:
					GM.AccSpeedBuff(true);
					break;
			}
			StartCoroutine(BuffItemActive((int)eType));
		}
		else
		{
			m_vStoreBuffActiveFlag[(int)eType] = false;
		}
	}

	/// <summary>
	/// Ad extension for the buff in m_eNowBuffType. It follows the same add-count rule as the
	/// adFlag path but uses AdBuffTime as the base time.
	/// </summary>
	public void UseBuffItem()
	{
		m_vStoreBuffData[(int)m_eNowBuffType].fTime += CommonHeader.GetInstance().AdBuffTime + (m_vStoreBuffAddData[(int)m_eNowBuffType] * CommonHeader.GetInstance().AddBuffTime[(int)m_eNowBuffType]);
		if(m_vStoreBuffAddData[(int)m_eNowBuffType] < 1)
		{
			m_vStoreBuffAddData[(int)m_eNowBuffType]++;
		}
		if(!m_vStoreBuffData[(int)m_eNowBuffType].bUseFlag)
		{
			m_vStoreBuffData[(int)m_eNowBuffType].bUseFlag = true;
			
			switch(m_eNowBuffType)
			{
				case DefineEnum.StoreBuffType.AutoSword:
					GM.AutoAttackBuff(true);
					break;
				case DefineEnum.StoreBuffType.AutoHeal:
					GM.AutoHealBuff(true);
					break;
				case DefineEnum.StoreBuffType.GameSpeed:
					GM.AccSpeedBuff(true);
					break;
			}
			StartCoroutine(BuffItemActive((int)m_eNowBuffType));
		}
		else
		{
			m_vStoreBuffActiveFlag[(int)m_eNowBuffType] = false;
		}
	}

	/// <summary>
	/// Counts a buff down once per frame, and only while the state is PLAY, so pauses and loading
	/// freeze the timer. The label shows hours, minutes and seconds when at least an hour is left,
	/// with hours capped at 99; otherwise it shows minutes and seconds. Example: 5400
	/// seconds shows 1 hour 30 minutes, and 400000 seconds shows 99 hours.
	/// </summary>
	private IEnumerator BuffItemActive(int index)
	{
		while(m_vStoreBuffData[index].fTime > 0)
		{
			if(m_eGameState == DefineEnum.GameState.PLAY)
			{
				m_vStoreBuffData[index].fTime -= Time.deltaTime;
			}

			var time = TimeSpan.FromSeconds(m_vStoreBuffData[index].fTime);
			// A missing label ends the coroutine at once, without the reset steps after the loop.
			if(GM.BuffButtonTimeLabel[index] == null)
				yield break;
			if(time.TotalHours >= 1)
			{
				GM.BuffButtonTimeLabel[index].text = string.Format(CommonHeader.GetInstance().HourTimeFormat, time.TotalHours >= 99 ? 99 : (int)time.TotalHours, time.Minutes, time.Seconds);
			}
			else
			{
				GM.BuffButtonTimeLabel[index].text = string.Format(CommonHeader.GetInstance().TimeFormat, time.Minutes, time.Seconds);
			}

			// Runs only for the KR country code. Below 30 seconds, once per activation and while
			// m_bHideFlag is set, it shows the extend popup with the minutes the next ad would
			// add. The popup hides again below 25 seconds.
			if(m_eCountryCode == DefineEnum.HDCountryCode.KR)
			{
				if(m_vStoreBuffData[index].fTime < 30 && !m_vStoreBuffActiveFlag[index] && m_bHideFlag)
				{
					m_vStoreBuffActiveFlag[index] = true;
					if(eGameMode == DefineEnum.GameMode.Single)
					{
						GM.BuffAddPopup[index].SetActive(true);
						GM.BuffAddPopup[index].GetComponent<UISprite>().depth = BuffPopupDepth;
						GM.BuffAddPopupLabel[index].depth = BuffPopupDepth + 1 ;
						// Depth rises by 2 per popup, so each new popup and its label sit above
						// the previous ones.
						BuffPopupDepth += 2;
					}

					// Whole minutes after integer division, so 630 seconds shows 10. The value
					// includes the add-count bonus the next ad extension would apply.
					int AddTime = (CH.AdBuffTime + (m_vStoreBuffAddData[index] * CH.AddBuffTime[index])) / 60;

					GM.BuffAddPopupLabel[index].text = string.Format(buffStringFormat, AddTime);
				}
				if(m_vStoreBuffData[index].fTime < 25)
				{
					GM.BuffAddPopup[index].SetActive(false);
				}
			}


			yield return null;
		}
		// The expiry reset also sets m_vStoreBuffAddData back to 0, so the next ad extension again
		// starts without the AddBuffTime bonus.
		GM.BuffAddPopup[index].SetActive(false);
		m_vStoreBuffActiveFlag[index] = false;
		m_vStoreBuffData[index].bUseFlag = false;
		m_vStoreBuffData[index].fTime = 0;		
		GM.BuffButtonTimeLabel[index].text = "OFF";
		m_vStoreBuffAddData[index] = 0;
		switch((DefineEnum.StoreBuffType)index)
		{
			case DefineEnum.StoreBuffType.AutoSword:
				GM.AutoAttackBuff(false);
				break;
			case DefineEnum.StoreBuffType.AutoHeal:
				GM.AutoHealBuff(false);
				break;
			case DefineEnum.StoreBuffType.GameSpeed:
				GM.AccSpeedBuff(false);
				break;
		}
	}
	
	/// <summary>
	/// Restarts countdowns and re-enables effects for buffs stored as in use. A second call would
	/// start a second coroutine for each active buff.
	/// </summary>
	public void BuffItemActiveInitialize()
	{
		for(int i = 0; i < m_vStoreBuffData.Length; i++)
		{
			if(m_vStoreBuffData[i].bUseFlag)
			{
				switch((DefineEnum.StoreBuffType)i)
				{
					case DefineEnum.StoreBuffType.AutoSword:
						GM.AutoAttackBuff(true);
						break;
					case DefineEnum.StoreBuffType.AutoHeal:
						GM.AutoHealBuff(true);
						break;
					case DefineEnum.StoreBuffType.GameSpeed:
						GM.AccSpeedBuff(true);
						break;
				}
				StartCoroutine(BuffItemActive(i));
			}
		}
	}
	#endregion

	#region equipment
	/// <summary>
	/// One pass over slots 0 to 3, where material slot i pays for equipment type i. A slot that
	/// could afford several upgrades still gets only one per call.
	/// </summary>
	public void EquipmentAutoUpgrade()
	{

		for(int i = 0; i < (int)DefineEnum.EquipmentType.MAX; i++)
		{
			int equipMaterialNeed = GetEquipToIndex(i).nMaterialNeedCount;
			if(DataManager.instance.GetDroptItemCount(i) >= equipMaterialNeed)
			{
				UseItem(i, equipMaterialNeed);
				DataManager.instance.UpgradeEquip((DefineEnum.EquipmentType)i, 0);
				DataManager.instance.UpAddAchievementCount(DefineEnum.AchievementConditionType.BuyEquipment);
				ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.EquipmentAll);
				// Hero data is rebuilt after each upgrade, not once at the end.
				GameHeroDataInit();
			}
		}
	}
	#endregion
}
