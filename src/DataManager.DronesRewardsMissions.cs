/*
 * Runs the mini-drone, reward, mission, story, world-map and projectile side of DataManager: drone
 * level and cost arithmetic, a round-robin monster object pool, pausing, the sequential
 * play-reward chain, story entry generation, special-mission progress toasts, stage reward checks,
 * ad cooldown timing, and placing pooled missiles and mines. Most methods read or change shared
 * DataManager fields such as m_vDroneInfoList, NowPlayRewardIndex, nNowMissionIndex and
 * fStoryNewButtonTime. Several pairs depend on call order. MonsterPoolInitialize must run before
 * GetMonsterObject or MonsterPoolClear. PlayRewardInitialize sets the index that NowPlayRewardData
 * and GetPlayReward read, and GetPlayReward calls it again after each grant.
 */
using DefineEnum;
using DefineStruct;
using DormeBex;
using HDSound;
using HDTextLanguage;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class DataManager : MonoBehaviour
{
	/// <summary>
	/// Scans vFairyLevelInfo linearly and returns the level of the first entry matching both fairy
	/// type and skill index; an unmatched pair reads as level 0.
	/// </summary>
	public int GetFairyNowLevel(DefineEnum.FairyType eType, int index)
	{
		for (int i = 0; i < this.vFairyLevelInfo.Count; i++)
		{
			if (this.vFairyLevelInfo[i].nFiaryType == eType && this.vFairyLevelInfo[i].nFiarySkillType == index)
			{
				return this.vFairyLevelInfo[i].nFairyNowLevel;
			}
		}
		return 0;
	}

	/// <summary>
	/// Hands out pool slots in turn, wrapping before the read so the index stays below
	/// MonsterPoolMaxCount; with a max of 3, successive calls return slots 0, 1, 2, 0.
	/// </summary>
	public GameObject GetMonsterObject()
	{
		GameObject result = null;
		if (this.MonsterPoolIndex >= CommonHeader.GetInstance().MonsterPoolMaxCount)
		{
			this.MonsterPoolIndex = 0;
		}
		result = this.MonsterPoolArray[this.MonsterPoolIndex].mObject;
		this.MonsterPoolIndex++;
		return result;
	}

	/// <summary>
	/// Builds one instance of the monster prefab per pool slot under GM.MonsterPoolParent and
	/// rewinds the round-robin index; calling it again replaces the array with fresh instances.
	/// </summary>
	public void MonsterPoolInitialize()
	{
		this.MonsterPoolArray = new DefineStruct.MonsterPoolObject[CommonHeader.GetInstance().MonsterPoolMaxCount];
		for (int i = 0; i < CommonHeader.GetInstance().MonsterPoolMaxCount; i++)
		{
			this.MonsterPoolArray[i] = new DefineStruct.MonsterPoolObject();
			this.MonsterPoolArray[i].bUseFlag = false;
			this.MonsterPoolArray[i].mObject = (UnityEngine.Object.Instantiate(Resources.Load("Prefab/Object/Monster/monster")) as GameObject);
			this.MonsterPoolArray[i].mObject.transform.parent = GM.MonsterPoolParent.transform;
		}
		this.MonsterPoolIndex = 0;
	}

	/// <summary>
	/// Only deactivates every pooled object; MonsterPoolIndex and bUseFlag are left as they are.
	/// </summary>
	public void MonsterPoolClear()
	{
		for (int i = 0; i < CommonHeader.GetInstance().MonsterPoolMaxCount; i++)
		{
			this.MonsterPoolArray[i].mObject.SetActive(false);
		}
	}

	/// <summary>
	/// Types 0 to 9 scale with DroneLevelIncreaseValue[type]; types 10 and up use
	/// MiniDronePlusAttIncreaseValue[type - 10] and add 100 after truncation. level previews extra
	/// levels: level 4, level 1 and a multiplier of 2.5 give (int)12.5 = 12.
	/// </summary>
	public int GetMiniDroneAttValue(DefineEnum.MiniDroneType eType, int level = 0)
	{
		if ((int)eType <= 9)
		{
			return (int)((float)(this.m_vDroneInfoList[eType].nDroneLevel + level) * CommonHeader.DroneLevelIncreaseValue[(int)eType]);
		}
		return (int)((float)(this.m_vDroneInfoList[eType].nDroneLevel + level) * CommonHeader.MiniDronePlusAttIncreaseValue[(int)eType - 10]) + 100;
	}

	/// <summary>
	/// Raises the level only; charging the cost is left to the caller.
	/// </summary>
	public void SetMiniDroneLevelUp(DefineEnum.MiniDroneType eType)
	{
		this.m_vDroneInfoList[eType].nDroneLevel++;
	}

	/// <summary>
	/// Only types 0 to 9 have a scene object in GM.MiniDroneObjects to switch on; the level also
	/// rises by one, so a drone bought at level 0 starts at 1.
	/// </summary>
	public void BuyMiniDrone(DefineEnum.MiniDroneType eType)
	{
		this.m_vDroneInfoList[eType].bDroneUnlockFlag = true;
		if ((int)eType <= 9)
		{
			this.GM.MiniDroneObjects[(int)eType].SetActive(true);
		}
		this.m_vDroneInfoList[eType].nDroneLevel++;
	}

	/// <summary>
	/// A locked drone costs its open price; once unlocked, types 0 to 9 cost (level + level) times
	/// DroneCostIncreaseValue, e.g. level 3 and step 50 gives 150, while types 10 and up keep the
	/// flat MiniDronePlusCostValue either way.
	/// </summary>
	public int GetMiniDroneLevelUpCost(DefineEnum.MiniDroneType eType, int level = 0)
	{
		if (!this.m_vDroneInfoList[eType].bDroneUnlockFlag)
		{
			if ((int)eType <= 9)
			{
				return CommonHeader.DroneOpenCost[(int)eType];
			}
			return CommonHeader.MiniDronePlusCostValue[(int)eType - 10];
		}
		else
		{
			if ((int)eType <= 9)
			{
				return (this.m_vDroneInfoList[eType].nDroneLevel + level) * CommonHeader.DroneCostIncreaseValue[(int)eType];
			}
			return CommonHeader.MiniDronePlusCostValue[(int)eType - 10];
		}
	}

	/// <summary>
	/// Tests mini-drone types 0 to 8 against m_nGold, counting the open price of locked ones, and
	/// returns true at the first affordable cost.
	/// </summary>
	public bool isUpgradePossibleDrone()
	{
		for (int i = 0; i < 9; i++)
		{
			if (this.GetMiniDroneLevelUpCost((DefineEnum.MiniDroneType)i, 0) <= this.m_nGold)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns null for a type missing from m_vDroneInfoList; the other drone methods here index it
	/// directly.
	/// </summary>
	public DefineStruct.DronelInfo GetMiniDroneInfo(DefineEnum.MiniDroneType eType)
	{
		if (this.m_vDroneInfoList.ContainsKey(eType))
		{
			return this.m_vDroneInfoList[eType];
		}
		return null;
	}

	public bool GetMiniDroneUnlockFlag(DefineEnum.MiniDroneType eType)
	{
		return this.m_vDroneInfoList[eType].bDroneUnlockFlag;
	}

	/// <summary>
	/// The early return keeps a repeated call from pausing or resuming units twice. GameSpeedBackup
	/// is only overwritten by a nonzero speed, so resuming restores the last running speed. Only
	/// HeroManager[0] is paused among heroes.
	/// </summary>
	public void GamePause(bool flag)
	{
		if (this.m_bGamePause == flag)
		{
			return;
		}
		this.m_bGamePause = flag;
		if (flag)
		{
			for (int i = 0; i < this.MonsterManager.Count; i++)
			{
				this.MonsterManager[i].Pause(true);
			}
			this.HeroManager[0].Pause(true);
			if (this.GameSpeed != 0f)
			{
				this.GameSpeedBackup = this.GameSpeed;
			}
			this.GameSpeed = 0f;
			Time.timeScale = 0f;
		}
		else
		{
			Time.timeScale = 1f;
			this.GameSpeed = this.GameSpeedBackup;
			for (int j = 0; j < this.MonsterManager.Count; j++)
			{
				this.MonsterManager[j].Pause(false);
			}
			this.HeroManager[0].Pause(false);
		}
	}

	/// <summary>
	/// Points NowPlayRewardIndex at the first unclaimed reward, e.g. flags [true, true, false] give
	/// index 2; when all are claimed the flag is set and the index is left unchanged.
	/// </summary>
	public void PlayRewardInitialize()
	{
		this.PlayRewardAllCompleteFlag = true;
		for (int i = 0; i < this.m_vPlayRewardData.Count; i++)
		{
			if (!this.m_vPlayRewardData[i].bRewardCompleteFlag)
			{
				this.PlayRewardAllCompleteFlag = false;
				this.NowPlayRewardIndex = i;
				break;
			}
		}
	}

	/// <summary>
	/// index offsets from the current reward to preview later ones; check NextPlayRewardBeFlag
	/// first, as there is no bounds check here.
	/// </summary>
	public DefineStruct.PlayRewardData NowPlayRewardData(int index = 0)
	{
		return this.m_vPlayRewardData[this.NowPlayRewardIndex + index];
	}

	/// <summary>
	/// True when the entry index steps ahead exists: with 5 rewards and the current index 3, index
	/// 1 gives 5 &gt; 4 (true) and index 2 gives 5 &gt; 5 (false).
	/// </summary>
	public bool NextPlayRewardBeFlag(int index = 1)
	{
		return this.m_vPlayRewardData.Count > this.NowPlayRewardIndex + index;
	}

	/// <summary>
	/// Grants the current reward by type: the four material types add to m_vHeroItemData slots 0 to
	/// 3, and buff types start the matching buff for nRewardCount. Types not listed grant nothing
	/// but are still marked claimed. The entry is marked and saved before PlayRewardInitialize
	/// recomputes the index, which also skips later entries already claimed, and only then is GM
	/// told to advance.
	/// </summary>
	public void GetPlayReward()
	{
		switch (this.m_vPlayRewardData[this.NowPlayRewardIndex].eRewardType)
		{
		case DefineEnum.PlayRewardType.Gold:
			this.StoreAndAchievAddGold(this.m_vPlayRewardData[this.NowPlayRewardIndex].nRewardCount);
			break;
		case DefineEnum.PlayRewardType.MagicStone:
			this.AddMagicStone(this.m_vPlayRewardData[this.NowPlayRewardIndex].nRewardCount, false);
			break;
		case DefineEnum.PlayRewardType.EquipWeaponMaterial:
			this.m_vHeroItemData[0].nItemCount += this.m_vPlayRewardData[this.NowPlayRewardIndex].nRewardCount;
			break;
		case DefineEnum.PlayRewardType.EquipArmorMaterial:
			this.m_vHeroItemData[1].nItemCount += this.m_vPlayRewardData[this.NowPlayRewardIndex].nRewardCount;
			break;
		case DefineEnum.PlayRewardType.EquipShieldMaterial:
			this.m_vHeroItemData[2].nItemCount += this.m_vPlayRewardData[this.NowPlayRewardIndex].nRewardCount;
			break;
		case DefineEnum.PlayRewardType.EquipHelmet:
			this.m_vHeroItemData[3].nItemCount += this.m_vPlayRewardData[this.NowPlayRewardIndex].nRewardCount;
			break;
		case DefineEnum.PlayRewardType.BuffAutoSword:
			this.UseBuffItem(DefineEnum.StoreBuffType.AutoSword, this.m_vPlayRewardData[this.NowPlayRewardIndex].nRewardCount, false);
			break;
		case DefineEnum.PlayRewardType.BuffAutoHeal:
			this.UseBuffItem(DefineEnum.StoreBuffType.AutoHeal, this.m_vPlayRewardData[this.NowPlayRewardIndex].nRewardCount, false);
			break;
		case DefineEnum.PlayRewardType.BuffGameSpeed:
			this.UseBuffItem(DefineEnum.StoreBuffType.GameSpeed, this.m_vPlayRewardData[this.NowPlayRewardIndex].nRewardCount, false);
			break;
		case DefineEnum.PlayRewardType.BuffGameGold:
			this.UseBuffItem(DefineEnum.StoreBuffType.Gold, this.m_vPlayRewardData[this.NowPlayRewardIndex].nRewardCount, false);
			break;
		}
		this.m_vPlayRewardData[this.NowPlayRewardIndex].bRewardCompleteFlag = true;
		this.NowPlayRewardIndex++;
		this.PlayRewardTime = 0f;
		this.SaveDataFile();
		this.PlayRewardInitialize();
		this.GM.PlayRewardNextProcess();
	}

	/// <summary>
	/// Performs the same claim, save and advance steps as GetPlayReward but grants nothing itself.
	/// </summary>
	public void GetPlayRewardGold()
	{
		this.m_vPlayRewardData[this.NowPlayRewardIndex].bRewardCompleteFlag = true;
		this.NowPlayRewardIndex++;
		this.PlayRewardTime = 0f;
		this.SaveDataFile();
		this.PlayRewardInitialize();
		this.GM.PlayRewardNextProcess();
	}

	/// <summary>
	/// Calls GetSkeletonData on each monster prefab's SkeletonAnimation asset so its skeleton data
	/// is built up front; the returned data is discarded.
	/// </summary>
	public void UseMonsterSkeletonDataLoad()
	{
		for (int i = 0; i < ResourceManager.GetInstance().MonsterObjectList.Count; i++)
		{
			GameObject monsterObject = ResourceManager.GetInstance().MonsterObjectList[i].MonsterObject as GameObject;
			monsterObject.GetComponent<SkeletonAnimation>().skeletonDataAsset.GetSkeletonData(false);
		}
	}

	public void AttackHealActiveSetting(bool flag)
	{
	}

	/// <summary>
	/// Appends story entries only from the current count up to ceil(m_nLastPlayWave / StoryGap),
	/// e.g. wave 25 with gap 10 gives 3, so existing entries keep their progress. levelIndex is 0
	/// for waves 1 to 1000 and 1 for 1001 to 2000, and it multiplies the wanted count. Templates
	/// cycle through table entries 0 to 99 by i % 100.
	/// </summary>
	public void Storyinitialize()
	{
		int storyCount = Mathf.CeilToInt((float)this.m_nLastPlayWave / (float)CommonHeader.GetInstance().StoryGap);
		int levelIndex = Mathf.CeilToInt((float)DataManager.instance.m_nLastPlayWave / 1000f) - 1;
		for (int i = this.m_vStoryData.Count; i < storyCount; i++)
		{
			DefineStruct.StoryInfo storyInfo = new DefineStruct.StoryInfo();
			DefineStruct.StoryInfo tableInfo = this.vStoryInfo[i % 100];
			// The wanted indices are copied into a new array so later edits to an entry do not
			// change the shared table template.
			storyInfo.nWantedIndex = new int[5];
			for (int j = 0; j < tableInfo.nWantedIndex.Length; j++)
			{
				storyInfo.nWantedIndex[j] = tableInfo.nWantedIndex[j];
			}
			storyInfo.strTitleText = tableInfo.strTitleText;
			storyInfo.strText = tableInfo.strText;
			storyInfo.strQuestText = tableInfo.strQuestText;
			storyInfo.bCompleteFlag = tableInfo.bCompleteFlag;
			storyInfo.bStoryScenePlayFlag = tableInfo.bStoryScenePlayFlag;
			storyInfo.nWorldIndex = tableInfo.nWorldIndex;
			storyInfo.nWantedMaxCount = tableInfo.nWantedMaxCount * (levelIndex + 1);
			storyInfo.nBonusGold = tableInfo.nBonusGold;
			storyInfo.nScenarioIndex = tableInfo.nScenarioIndex;
			storyInfo.strProgression = tableInfo.strProgression;
			storyInfo.nPortrait = tableInfo.nPortrait;
			storyInfo.nIndex = i;
			this.m_vStoryData.Add(storyInfo);
		}
		// With the timer already at or past the threshold, the coroutine's loop does not run and
		// it only clamps the timer back to CH.StoryExclamationIconActiveTime.
		if (this.fStoryNewButtonTime >= CH.StoryExclamationIconActiveTime)
		{
			base.StartCoroutine(this.StoryNewButtonTimeProcess());
		}
	}

	/// <summary>
	/// True while nNowMissionIndex still points inside m_vSpecialMissionList.
	/// </summary>
	public bool GetPossibleSpecialMission()
	{
		return this.m_vSpecialMissionList.Count > this.nNowMissionIndex;
	}

	/// <summary>
	/// Past the end of the list, entry 0 is returned so callers always receive a mission to
	/// display.
	/// </summary>
	public DefineStruct.SpecialMissionInfo GetNowSpecialMissionData()
	{
		if (this.m_vSpecialMissionList.Count > this.nNowMissionIndex)
		{
			return this.m_vSpecialMissionList[this.nNowMissionIndex];
		}
		return this.m_vSpecialMissionList[0];
	}

	/// <summary>
	/// Adds value to the current mission's progress only if eType matches it, then shows a toast at
	/// 50% and at completion, each once, and calls SpecialMissionCallback after every matching
	/// increment.
	/// </summary>
	public void AddSpecialMissionValue(DefineEnum.SpecialMissionType eType, int value = 1)
	{
		// Progress is ignored until m_nLastPlayWave passes WaveLockLimit[5].
		if (CommonHeader.GetInstance().WaveLockLimit[5] >= this.m_nLastPlayWave)
		{
			return;
		}
		if (this.GetPossibleSpecialMission() && eType == this.m_vSpecialMissionList[this.nNowMissionIndex].eMissionType)
		{
			this.nNowMissionCompleteValue += value;
			// Reaching the target triggers the completion branch even if the 50% toast never
			// appeared.
			if (this.nNowMissionCompleteValue >= this.m_vSpecialMissionList[this.nNowMissionIndex].nMissionCompleteValue)
			{
				// CompleteMessageFlag keeps the completion toast and mission badge from repeating;
				// setting CompleteSpecialMission50Flag here also stops a later 50% toast.
				if (!this.CompleteMessageFlag)
				{
					this.SetNewButtonActive(DefineEnum.GameNewButtonUIType.MISSION, true);
					this.CompleteMessageFlag = true;
					this.CompleteSpecialMission50Flag = true;
					PopupManager.instance.DeletePrevToast();
					// The localized text is formatted with 100 as the percentage; a mission type
					// not listed shows no toast.
					switch (this.m_vSpecialMissionList[this.nNowMissionIndex].eMissionType)
					{
					case DefineEnum.SpecialMissionType.TouchAttack:
						PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("MissionToastText_TouchAttack"), 100));
						break;
					case DefineEnum.SpecialMissionType.TouchHeal:
						PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("MissionToastText_TouchHeal"), 100));
						break;
					case DefineEnum.SpecialMissionType.WaveClear:
						PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("MissionToastText_WaveClear"), 100));
						break;
					case DefineEnum.SpecialMissionType.CharUpgrade:
						PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("MissionToastText_CharUpgrade"), 100));
						break;
					case DefineEnum.SpecialMissionType.Rune:
						PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("MissionToastText_Rune"), 100));
						break;
					case DefineEnum.SpecialMissionType.EquipMaterial:
						PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("MissionToastText_EquipMaterial"), 100));
						break;
					case DefineEnum.SpecialMissionType.MonsterHunt:
						PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("MissionToastText_Monster"), 100));
						break;
					case DefineEnum.SpecialMissionType.HeroAttack:
						PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("MissionToastText_HeroAttack"), 100));
						break;
					case DefineEnum.SpecialMissionType.HeroDamage:
						PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("MissionToastText_HeroDamage"), 100));
						break;
					case DefineEnum.SpecialMissionType.BossHunt:
						PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("MissionToastText_BossHunt"), 100));
						break;
					case DefineEnum.SpecialMissionType.SkillUse:
						PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("MissionToastText_SkillUse"), 100));
						break;
					}
				}
				// Clamps progress to the target so overshoot is not stored, e.g. target 40 with
				// progress 43 is saved as 40.
				this.nNowMissionCompleteValue = this.m_vSpecialMissionList[this.nNowMissionIndex].nMissionCompleteValue;
			}
			else if (!this.CompleteSpecialMission50Flag && (float)this.nNowMissionCompleteValue / (float)this.m_vSpecialMissionList[this.nNowMissionIndex].nMissionCompleteValue >= 0.5f)
			{
				// The ratio uses float division, so target 40 crosses at progress 20 (20 / 40 =
				// 0.5).
				this.CompleteSpecialMission50Flag = true;
				switch (this.m_vSpecialMissionList[this.nNowMissionIndex].eMissionType)
				{
				case DefineEnum.SpecialMissionType.TouchAttack:
					PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("MissionToastText_TouchAttack"), 50));
					break;
				case DefineEnum.SpecialMissionType.TouchHeal:
					PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("MissionToastText_TouchHeal"), 50));
					break;
				case DefineEnum.SpecialMissionType.WaveClear:
					PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("MissionToastText_WaveClear"), 50));
					break;
				case DefineEnum.SpecialMissionType.CharUpgrade:
					PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("MissionToastText_CharUpgrade"), 50));
					break;
				case DefineEnum.SpecialMissionType.Rune:
					PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("MissionToastText_Rune"), 50));
					break;
				case DefineEnum.SpecialMissionType.EquipMaterial:
					PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("MissionToastText_EquipMaterial"), 50));
					break;
				case DefineEnum.SpecialMissionType.MonsterHunt:
					PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("MissionToastText_Monster"), 50));
					break;
				case DefineEnum.SpecialMissionType.HeroAttack:
					PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("MissionToastText_HeroAttack"), 50));
					break;
				case DefineEnum.SpecialMissionType.HeroDamage:
					PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("MissionToastText_HeroDamage"), 50));
					break;
				case DefineEnum.SpecialMissionType.BossHunt:
					PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("MissionToastText_BossHunt"), 50));
					break;
				case DefineEnum.SpecialMissionType.SkillUse:
					PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("MissionToastText_SkillUse"), 50));
					break;
				}
			}
			// Runs for every matching increment, whether or not a toast was shown.
			if (this.SpecialMissionCallback != null)
			{
				this.SpecialMissionCallback();
			}
		}
	}

	/// <summary>
	/// Indexes m_vHeroSkillData by the enum's integer value.
	/// </summary>
	public bool GetBuySkillType(DefineEnum.SkillType eItem)
	{
		return this.m_vHeroSkillData[(int)eItem].bSkillUnlockStateFlag;
	}

	public void BuySkillType(DefineEnum.SkillType eItem)
	{
		this.m_vHeroSkillData[(int)eItem].bSkillUnlockStateFlag = true;
	}

	/// <summary>
	/// Returns null for indices above CommonHeader.OpenLimitStage; unlike the methods below, index
	/// is used as is, without subtracting 1.
	/// </summary>
	public DefineStruct.StageInfo GetWorldMapStageInfo(int index)
	{
		if (CommonHeader.OpenLimitStage >= index)
		{
			return this.m_vStageInfoList[index];
		}
		return null;
	}

	/// <summary>
	/// Converts the 1-based stage to 0-based and re-initializes all three mission slots shown on
	/// the world map.
	/// </summary>
	public void WorldMapStageMissionRefresh(int stage)
	{
		this.GM.StageMissionObjects[0].StageMissionInit(0, stage - 1);
		this.GM.StageMissionObjects[1].StageMissionInit(1, stage - 1);
		this.GM.StageMissionObjects[2].StageMissionInit(2, stage - 1);
	}

	/// <summary>
	/// Hides both the clear and normal selection sprites on every stage of every cell, so no stage
	/// appears selected.
	/// </summary>
	public void WorldMapStageSelectSpriteReset()
	{
		for (int i = 0; i < this.GM.WorldmapStageCell.Length; i++)
		{
			for (int j = 0; j < this.GM.WorldmapStageCell[i].StageObjects.Length; j++)
			{
				this.GM.WorldmapStageCell[i].StageObjects[j].SelectClearSprite.SetActive(false);
				this.GM.WorldmapStageCell[i].StageObjects[j].SelectNormalSprite.SetActive(false);
			}
		}
	}

	public void WorldMapStageRefresh(bool rewardFlag = false)
	{
		for (int i = 0; i < this.GM.WorldmapStageCell.Length; i++)
		{
			for (int j = 0; j < this.GM.WorldmapStageCell[i].StageObjects.Length; j++)
			{
				this.GM.WorldmapStageCell[i].StageObjects[j].StageRefresh(rewardFlag);
			}
		}
	}

	/// <summary>
	/// Adds 1 to the stored clear count to ask whether clearing the current wave now would unlock
	/// any of the three unclaimed rewards: stored 2 with conditions [3, 5, 10] gives 3 &gt;= 3,
	/// true.
	/// </summary>
	public bool GetPossibleRewardWave()
	{
		DefineStruct.StageInfo stageInfo = this.m_vStageInfoList[this.m_nNowWave - 1];
		int clearCount = stageInfo.nStageClearCount + 1;
		return (clearCount >= stageInfo.StageRewardCondition[0] && !stageInfo.StageRewardFlag[0]) || (clearCount >= stageInfo.StageRewardCondition[1] && !stageInfo.StageRewardFlag[1]) || (clearCount >= stageInfo.StageRewardCondition[2] && !stageInfo.StageRewardFlag[2]);
	}

	/// <summary>
	/// Same test for a 1-based stage index, but using the stored clear count without the extra
	/// clear.
	/// </summary>
	public bool GetPossibleRewardWaveFromIndex(int stageIndex)
	{
		DefineStruct.StageInfo stageInfo = this.m_vStageInfoList[stageIndex - 1];
		return (stageInfo.nStageClearCount >= stageInfo.StageRewardCondition[0] && !stageInfo.StageRewardFlag[0]) || (stageInfo.nStageClearCount >= stageInfo.StageRewardCondition[1] && !stageInfo.StageRewardFlag[1]) || (stageInfo.nStageClearCount >= stageInfo.StageRewardCondition[2] && !stageInfo.StageRewardFlag[2]);
	}

	/// <summary>
	/// Skips the request while AchievementPopFlag is set; the GM coroutine runs on this
	/// DataManager.
	/// </summary>
	public void StartAchievementPop(string comment)
	{
		if (!this.AchievementPopFlag)
		{
			base.StartCoroutine(this.GM.StartAchievementPop(comment));
		}
	}

	/// <summary>
	/// Requires the timer to have reached the threshold and more than one entry, and checks every
	/// entry except the last: with 3 entries only 0 and 1 are checked.
	/// </summary>
	public bool isStoryPossible()
	{
		if (this.fStoryNewButtonTime >= CH.StoryExclamationIconActiveTime && this.m_vStoryData.Count > 1)
		{
			for (int i = 0; i < this.m_vStoryData.Count - 1; i++)
			{
				if (!this.m_vStoryData[i].bCompleteFlag)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Time.deltaTime is scaled, so the count halts while GamePause has Time.timeScale at 0; the
	/// final assignment trims overshoot to exactly the threshold.
	/// </summary>
	private IEnumerator StoryNewButtonTimeProcess()
	{
		while (this.fStoryNewButtonTime < CH.StoryExclamationIconActiveTime)
		{
			this.fStoryNewButtonTime += Time.deltaTime;
			yield return null;
		}
		this.fStoryNewButtonTime = CH.StoryExclamationIconActiveTime;
		yield break;
	}

	public void PetAnimation(int FairyType, DefineEnum.FairyAnimationType eType)
	{
	}

	/// <summary>
	/// Finds the boss of the next multiple-of-10 wave within the current 1000-wave level: wave 1234
	/// gives 233, and 233 + 10 - 3 = 240; wave 1241 gives 250. The first non-Normal row for that
	/// wave wins, and a default MonsterStat is returned when none exists.
	/// </summary>
	public DefineStruct.MonsterStat GetNowWorldBossInfo()
	{
		int waveInLevel = (this.m_nNowWave - 1) % 1000;
		DefineStruct.MonsterStat result = default(DefineStruct.MonsterStat);
		for (int i = 0; i < this.vWaveData.Count; i++)
		{
			if (this.vWaveData[i].nWave == waveInLevel + 10 - waveInLevel % 10)
			{
				DefineStruct.WaveData waveData = this.vWaveData[i];
				if (waveData.eStrongType != DefineEnum.MonsterStrongType.Normal)
				{
					return this.vMonsterStat[waveData.nMonsterIndex];
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Opens at most one popup per call, for the first unclaimed reward in list order whose wave
	/// has been reached, and marks it claimed at once so the next call moves on.
	/// </summary>
	public bool HudleReward()
	{
		for (int i = 0; i < this.vHudleRewardData.Count; i++)
		{
			if (!this.vHudleRewardData[i].bCompleteFlag && this.m_nLastPlayWave >= this.vHudleRewardData[i].nWaveIndex)
			{
				GameObject gameObject = PopupManager.instance.CreatePopup(DefineEnum.PopupType.HudleRewardPopup, DefineEnum.PopupAddType.Overlap);
				gameObject.GetComponent<HudleRewardPopup>().RewardSetting(this.vHudleRewardData[i].RewardInfo);
				this.vHudleRewardData[i].bCompleteFlag = true;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Purchasable only when fairy slot 1 is in the Purchase state in both the attacker and healer
	/// lists.
	/// </summary>
	public bool GetFairyPackageBuyPossible()
	{
		return this.vAttackerFairyInfo[1].ePurchaseState == DefineEnum.FairyState.Purchase && this.vHealerFairyInfo[1].ePurchaseState == DefineEnum.FairyState.Purchase;
	}

	/// <summary>
	/// Same test as GetFairyPackageBuyPossible, for slot 4.
	/// </summary>
	public bool GetFairyPackage2BuyPossible()
	{
		return this.vAttackerFairyInfo[4].ePurchaseState == DefineEnum.FairyState.Purchase && this.vHealerFairyInfo[4].ePurchaseState == DefineEnum.FairyState.Purchase;
	}

	/// <summary>
	/// Allowed when the cycle time was never set (0) or at least 3600 seconds of TotalPlayTime have
	/// passed since it: 5000 - 1000 = 4000 passes.
	/// </summary>
	public bool GetPackagePopupActivePossible()
	{
		return this.PackagePopupActiveTimeCycle == 0f || this.TotalPlayTime - this.PackagePopupActiveTimeCycle >= 3600f;
	}

	/// <summary>
	/// The two -1 terms cancel, so this sums nGoldMax for every monster row whose wave equals
	/// m_nLastPlayWave.
	/// </summary>
	public int GetLastWaveTotalGold()
	{
		int totalGold = 0;
		for (int i = 0; i < this.vWaveData.Count; i++)
		{
			if (this.vWaveData[i].nWave - 1 == this.m_nLastPlayWave - 1)
			{
				DefineStruct.WaveData waveData = this.vWaveData[i];
				totalGold += (int)((float)this.vMonsterStat[waveData.nMonsterIndex].nGoldMax);
			}
		}
		return totalGold;
	}

	/// <summary>
	/// Moves the stored time up to now only when it lies in the past; an index outside the array is
	/// ignored.
	/// </summary>
	public void setAdLimitTime(int index)
	{
		if (this.AdLimitTimeDate.Length > index && this.AdLimitTimeDate[index] < DateTime.Now)
		{
			this.AdLimitTimeDate[index] = DateTime.Now;
		}
	}

	/// <summary>
	/// An index outside the array reads as the current local time.
	/// </summary>
	public DateTime getAdLimitTime(int index)
	{
		if (this.AdLimitTimeDate.Length > index)
		{
			return this.AdLimitTimeDate[index];
		}
		return DateTime.Now;
	}

	/// <summary>
	/// Returns true regardless of the stored limit times.
	/// </summary>
	public bool getAdViewPossibleFlag()
	{
		return true;
	}

	/// <summary>
	/// Seconds left of a 300-second wait measured from the current buff type's stored time: stored
	/// 120 seconds ago gives 180, and the result goes negative once the wait is over.
	/// </summary>
	public double getAdWaitMinTime()
	{
		return 300.0 - (DateTime.Now - this.AdLimitTimeDate[(int)this.m_eNowBuffType]).TotalSeconds;
	}

	public bool getAdViewPossibleFlag(int index)
	{
		return true;
	}

	/// <summary>
	/// Same countdown as the parameterless overload, for an explicit slot index.
	/// </summary>
	public double getAdWaitMinTime(int index)
	{
		return 300.0 - (DateTime.Now - this.AdLimitTimeDate[index]).TotalSeconds;
	}

	/// <summary>
	/// Takes a pooled bonus missile, sizes it by DroneMissileSize, places it at z -0.5 under
	/// CharacterParent and aims it at the nearest monster.
	/// </summary>
	public void CreateBonusMissile(Vector3 StartPosition)
	{
		BonusMissile nowBonusMissile = this.GetNowBonusMissile();
		nowBonusMissile.transform.parent = this.GM.CharacterParent.transform;
		nowBonusMissile.transform.localScale = new Vector3(this.DroneMissileSize, this.DroneMissileSize);
		nowBonusMissile.transform.localPosition = new Vector3(StartPosition.x, StartPosition.y, -0.5f);
		nowBonusMissile.ShootMissile(this.GetNearMonsterObject(), this.MissileDirection);
	}

	/// <summary>
	/// Splits level - 1 into a sprite index (remainder by 100) and a size step (quotient by 100):
	/// level 215 gives sprite 14 and scale 0.11 + 2 * 0.02 = 0.15. Drones 0 to 2 set their own
	/// direction, 3 to 5 fire a direct missile without touching those flags, and the rest clear
	/// MissileDirectFlag. Every case aims at a random on-screen monster.
	/// </summary>
	public void CreateMiniDroneMissile(Vector3 StartPosition, int index, bool degreeflag)
	{
		BonusMissile nowMiniDroneMissile = this.GetNowMiniDroneMissile();
		int spriteIndex = (this.GetMiniDroneInfo((DefineEnum.MiniDroneType)index).nDroneLevel - 1) % 100;
		int sizeIndex = (this.GetMiniDroneInfo((DefineEnum.MiniDroneType)index).nDroneLevel - 1) / 100;
		nowMiniDroneMissile.spriteRenderer.sprite = ResourceManager.GetInstance().GetMiniDroneMissileSprite(spriteIndex);
		nowMiniDroneMissile.transform.parent = this.GM.CharacterParent.transform;
		nowMiniDroneMissile.transform.localScale = new Vector3(0.11f + (float)sizeIndex * 0.02f, 0.11f + (float)sizeIndex * 0.02f);
		nowMiniDroneMissile.transform.localPosition = new Vector3(StartPosition.x, StartPosition.y, -0.5f);
		switch (index)
		{
		case 0:
			nowMiniDroneMissile.MissileDirection = false;
			nowMiniDroneMissile.MissileDirectFlag = false;
			nowMiniDroneMissile.ShootMissile(this.GetRandomScreenInMonsterObject(), this.MissileDirection, index, degreeflag);
			break;
		case 1:
			nowMiniDroneMissile.MissileDirection = true;
			nowMiniDroneMissile.MissileDirectFlag = false;
			nowMiniDroneMissile.ShootMissile(this.GetRandomScreenInMonsterObject(), this.MissileDirection, index, degreeflag);
			break;
		case 2:
			nowMiniDroneMissile.MissileDirection = false;
			nowMiniDroneMissile.MissileDirectFlag = false;
			nowMiniDroneMissile.ShootMissile(this.GetRandomScreenInMonsterObject(), this.MissileDirection, index, degreeflag);
			break;
		case 3:
		case 4:
		case 5:
			nowMiniDroneMissile.ShootDirectMissile(this.GetRandomScreenInMonsterObject(), this.MissileDirection, index, degreeflag);
			break;
		default:
			nowMiniDroneMissile.MissileDirectFlag = false;
			nowMiniDroneMissile.ShootMissile(this.GetRandomScreenInMonsterObject(), this.MissileDirection, index, degreeflag);
			break;
		}
	}

	/// <summary>
	/// With DoubleAttack unlocked, a roll of 0 to 99 below the ability value fires a double
	/// missile, so ability 25 gives a 25% chance; that branch plays no gun sound, while the single
	/// shots do. Every shot starts 0.2 right and 0.19 above the hero.
	/// </summary>
	public void CreateHeroMissile()
	{
		if (this.GetSkillOpenFlag(DefineEnum.SkillType.DoubleAttack))
		{
			int roll = UnityEngine.Random.Range(0, 100);
			if (roll < (int)this.GetSkillAbility(DefineEnum.SkillType.DoubleAttack))
			{
				HeroMissile nowHeroMissile = this.GetNowHeroMissile();
				nowHeroMissile.DoubleSetting(true);
				nowHeroMissile.transform.parent = this.GM.CharacterParent.transform;
				nowHeroMissile.transform.localScale = new Vector3(this.HeroMissileSize, this.HeroMissileSize);
				nowHeroMissile.transform.localPosition = new Vector3(this.HeroManager[0].gameObject.transform.localPosition.x + 0.2f, this.HeroManager[0].gameObject.transform.localPosition.y + 0.19f, 0f);
				nowHeroMissile.ShootMissile(this.GetNearMonsterObject());
				return;
			}
			HeroMissile nowHeroMissile2 = this.GetNowHeroMissile();
			nowHeroMissile2.DoubleSetting(false);
			nowHeroMissile2.transform.parent = this.GM.CharacterParent.transform;
			nowHeroMissile2.transform.localScale = new Vector3(this.HeroMissileSize, this.HeroMissileSize);
			nowHeroMissile2.transform.localPosition = new Vector3(this.HeroManager[0].gameObject.transform.localPosition.x + 0.2f, this.HeroManager[0].gameObject.transform.localPosition.y + 0.19f, 0f);
			nowHeroMissile2.ShootMissile(this.GetNearMonsterObject());
			SoundManager.instance.SoundPlay(eSound.GunShoot);
		}
		else
		{
			HeroMissile nowHeroMissile3 = this.GetNowHeroMissile();
			nowHeroMissile3.DoubleSetting(false);
			nowHeroMissile3.transform.parent = this.GM.CharacterParent.transform;
			nowHeroMissile3.transform.localScale = new Vector3(this.HeroMissileSize, this.HeroMissileSize);
			nowHeroMissile3.transform.localPosition = new Vector3(this.HeroManager[0].gameObject.transform.localPosition.x + 0.2f, this.HeroManager[0].gameObject.transform.localPosition.y + 0.19f, 0f);
			nowHeroMissile3.ShootMissile(this.GetNearMonsterObject());
			SoundManager.instance.SoundPlay(eSound.GunShoot);
		}
	}

	/// <summary>
	/// Fires from the same hero offset without a target monster.
	/// </summary>
	public void CreateHeroMissileToLand()
	{
		HeroMissile nowHeroMissile = this.GetNowHeroMissile();
		nowHeroMissile.transform.parent = this.GM.CharacterParent.transform;
		nowHeroMissile.transform.localScale = new Vector3(this.HeroMissileSize, this.HeroMissileSize);
		nowHeroMissile.transform.localPosition = new Vector3(this.HeroManager[0].gameObject.transform.localPosition.x + 0.2f, this.HeroManager[0].gameObject.transform.localPosition.y + 0.19f, 0f);
		nowHeroMissile.ShootMissile();
		SoundManager.instance.SoundPlay(eSound.GunShoot);
	}

	/// <summary>
	/// Does nothing when no monster is found. The sprite is chosen by mine type, and other types
	/// keep the sprite already set. The mine starts at 0.001 scale and aims at the monster's
	/// position captured at creation.
	/// </summary>
	public void CreateHeroMine(DefineEnum.HeroAttackMethodType eType)
	{
		MonsterObject nearMonsterObject = this.GetNearMonsterObject();
		if (nearMonsterObject != null)
		{
			MineObject mineObject = this.GetMineObject();
			mineObject.attackMethodType = eType;
			switch (eType)
			{
			case DefineEnum.HeroAttackMethodType.Mine:
				mineObject.mineSprite.spriteName = "mine1";
				break;
			case DefineEnum.HeroAttackMethodType.Mine2:
				mineObject.mineSprite.spriteName = "mine2";
				break;
			case DefineEnum.HeroAttackMethodType.Mine3:
				mineObject.mineSprite.spriteName = "mine3";
				break;
			}
			mineObject.transform.parent = this.GM.CharacterParent.transform;
			mineObject.transform.localScale = new Vector3(0.001f, 0.001f);
			mineObject.transform.localPosition = new Vector3(this.HeroManager[0].gameObject.transform.localPosition.x + 0.22f, this.HeroManager[0].gameObject.transform.localPosition.y, 0f);
			mineObject.ShootMissile(nearMonsterObject.Monstertransform.localPosition);
		}
	}

	/// <summary>
	/// Plays the vaccine effect at a fixed user-space point converted to Unity coordinates, then
	/// hits every monster on screen.
	/// </summary>
	public void CreateVaccine()
	{
		EffectManager.instance.PlayEffect(DefineEnum.EffectType.VaccineEffect, Util.instance.UserToUnityPosition(new Vector3(150f, 950f, 0f)));
		this.AttackAllMonsterInScreenFromVaccine();
	}

	/// <summary>
	/// Same fixed-point effect as CreateVaccine, followed by the shield attack on all on-screen
	/// monsters.
	/// </summary>
	public void CreateShieldAttack()
	{
		EffectManager.instance.PlayEffect(DefineEnum.EffectType.ShieldAttackEffect, Util.instance.UserToUnityPosition(new Vector3(150f, 950f, 0f)));
		this.AttackAllMonsterInScreenFromShieldAttack();
	}
}
