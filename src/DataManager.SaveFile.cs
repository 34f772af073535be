/*
 * Saving and loading the player's progress. SaveDataFile writes, with a BinaryWriter, the state that
 * the game reads after loading and never works out again to Application.persistentDataPath/SaveData.Data,
 * the data file version first; ReadDataFile reads it back in the same order at startup (no file: a new
 * game). Lists built from the tables by LocalDataRead get only their progress values back, by position.
 * Every SaveBackupDataCount saves (the first one included) the file is also copied to the backup path
 * that InternalStoragePathLoad sets; m_bBackupFileLoadFlag makes the next load read that backup, if it exists.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

public partial class DataManager : MonoBehaviour
{
	/// <summary>
	/// Saves progress as one flat binary stream and restores it field by field in the same order,
	/// so writer and reader must stay in lockstep: adding, removing or changing the width of one
	/// field shifts every value read after it. Single values are written directly, and each list or
	/// dictionary is written as its count followed by its entries. The reader walks the entries by
	/// position and, for most lists, keeps only those that fit the tables already in memory.
	/// SaveDataFile does nothing until ReadDataFile has finished and set LoadDataFileCompleteFlag,
	/// so a load must come first.
	/// </summary>
	public void SaveDataFile()
	{
		// 불러오기 전(빈 상태)과 초기화로 저장 파일을 지운 뒤(NotSaveFlag)에는 쓰지 않는다.
		if (NotSaveFlag || !LoadDataFileCompleteFlag || m_bNowSavingFlag)
			return;

		// The flag is set before any file work and cleared in the finally block, so a call made
		// during a save returns at once, and an exception cannot leave saving blocked for good.
		m_bNowSavingFlag = true;
		string path = Path.Combine(Application.persistentDataPath, "SaveData.Data");
		try
		{
			// File.Create replaces whatever the file held. The using block closes the writer
			// before the backup copy below, so the copy sees the finished file.
			using (BinaryWriter bw = new BinaryWriter(File.Create(path)))
			{
				// Pre-increment stores the new number, so a version loaded as 41 is written as 42.
				// The reader takes this value with ReadInt64, so the field's type must keep that
				// 8-byte width.
				bw.Write(++SaveDataFileVersion);

				// 재화와 소모품.
				bw.Write(m_nGold);
				bw.Write(m_nMagicStone);
				bw.Write(m_nMagicPowder);
				// Gold and accumulated gold are read back as Int64 and the other currencies as
				// Int32, so each field's type must keep the width its reader expects.
				bw.Write(m_nAccGold);
				bw.Write(m_nAccMagicStone);
				bw.Write(m_nBuyAccMagicStone);
				bw.Write(m_nFreeRevivalCount);
				bw.Write(BossTicket);
				bw.Write(EmergencyEscapeTicket);
				bw.Write(SkillItemWeaponMaterial);
				bw.Write(SkillItemArmorMaterial);
				bw.Write(SkillItemShieldMaterial);
				bw.Write(SkillItemHelmetMaterial);

				// 영웅 스탯 레벨과 장비 단계.
				bw.Write(m_nHeroAttLevel);
				bw.Write(m_nHeroSwordLevel);
				bw.Write(m_nHeroHpLevel);
				bw.Write(m_nHeroDefLevel);
				bw.Write(m_nHeroCriticalLevel);
				bw.Write(m_nHeroRecoveryLevel);
				// The four equipment slots are written by casting 0..3 to EquipmentType, with no
				// count before them. The reader uses the same fixed four, so a change in slot
				// count changes the file layout.
				for (int i = 0; i < 4; ++i)
					bw.Write(m_vEquipStorage[(DefineEnum.EquipmentType)i]);

				// 업적 카운터.
				bw.Write(m_nDeathAfterLiveCount);
				bw.Write(m_nTouchHealCount);
				bw.Write(m_nDeathCount);
				bw.Write(m_nSkillUseCount);
				bw.Write(m_nCharacterUpgradeCount);
				bw.Write(m_nSkillUpgradeCount);
				bw.Write(m_nMonsterKillCount);
				bw.Write(m_nGetItemCount);
				bw.Write(m_nGetRuneCount);
				bw.Write(m_nTreasureBoxGetCount);
				bw.Write(m_nWatchAdCount);
				bw.Write(m_nEquipmentUpgradeCount);
				bw.Write(m_nAchievementCompleteCount);

				// 진행 상황과 설정.
				bw.Write(m_nLastPlayWave);
				// Both times are read back with ReadSingle, so they must stay float.
				bw.Write(TotalPlayTime);
				bw.Write(PlayRewardTime);
				bw.Write(m_nTutorialProgress);
				bw.Write(m_bFirstPlayFlag);
				// The country enum is stored as its int value and cast back on load.
				bw.Write((int)m_eCountryCode);
				bw.Write(m_bBGMFlag);
				bw.Write(m_bSoundFlag);
				bw.Write(m_bPushNotificationFlag);
				// 저장한 시각이 마지막 접속 시각: 다음 실행이 10분 이상 뒤면 컴백 보상 버튼이 켜진다.
				bw.Write(EvriRen.NTPClient.CurrentTime().ToBinary());
				// This is always the constant true, and load assigns it to ComebackRewardFlag. Any
				// game loaded from a file therefore starts with that flag set, while a new game
				// sets it false.
				bw.Write(true);
				// The string is written length-prefixed and read back with ReadString.
				// BinaryWriter throws on a null string, so the ID must hold a value here.
				bw.Write(UniqueID);
				bw.Write(nNowMissionIndex);
				bw.Write(nNowMissionCompleteValue);
				bw.Write(CompleteSpecialMission50Flag);
				bw.Write(nStageClearBeforePlayCount);
				bw.Write(BossStagePlayCount);
				bw.Write(bReviewPopupCompleteFlag);
				bw.Write(fStoryNewButtonTime);

				// 표로 만든 목록의 진행 값 (개수, 그리고 차례대로).
				bw.Write(m_vHeroSkillData.Count);
				foreach (DefineStruct.HeroSkillData data in m_vHeroSkillData)
				{
					bw.Write(data.nSkillLevel);
					bw.Write(data.bSkillUnlockStateFlag);
				}
				bw.Write(m_vHeroItemData.Count);
				foreach (DefineStruct.DropItemInfo data in m_vHeroItemData)
					bw.Write(data.nItemCount);
				bw.Write(m_vRuneInfoList.Count);
				for (int i = 0; i < m_vRuneInfoList.Count; ++i)
				{
					// Runes are reached by casting 0..Count-1 to RuneType, so the stored order
					// follows the enum values, not the dictionary's enumeration order.
					bw.Write(m_vRuneInfoList[(DefineEnum.RuneType)i].nRuneLevel);
					bw.Write(m_vRuneInfoList[(DefineEnum.RuneType)i].nRuneCount);
				}
				// 업적은 종류마다 사슬의 몇 번째(nOrder)인지, 완료 여부와 진행 수치.
				bw.Write(m_vAchievementData.Count);
				for (int i = 0; i < m_vAchievementData.Count; ++i)
				{
					DefineStruct.AchievementInfo info = m_vAchievementData[(DefineEnum.AchievementConditionType)i];
					bw.Write(info.nOrder);
					bw.Write(info.bCompleteFlag);
					// The reader takes this count with ReadInt64, so it is a long.
					bw.Write(info.nRewardConditionCount);
				}
				bw.Write(vGPAchievementInfo.Count);
				foreach (DefineStruct.GPAchievementInfo info in vGPAchievementInfo)
					bw.Write(info.bCompleteFlag);
				bw.Write(m_vStoryData.Count);
				foreach (DefineStruct.StoryInfo info in m_vStoryData)
				{
					bw.Write(info.nWantedMaxCount);
					bw.Write(info.nWantedNowCount);
					bw.Write(info.bCompleteFlag);
					bw.Write(info.bStoryScenePlayFlag);
				}
				bw.Write(m_vMonsterDeathCountData.Count);
				// The reader stores each pair by key, so the enumeration order of the dictionary
				// does not matter.
				foreach (KeyValuePair<int, int> pair in m_vMonsterDeathCountData)
				{
					bw.Write(pair.Key);
					bw.Write(pair.Value);
				}
				bw.Write(vAttackerFairyInfo.Count);
				foreach (DefineStruct.FairyInfo info in vAttackerFairyInfo)
					bw.Write((int)info.ePurchaseState);
				bw.Write(vHealerFairyInfo.Count);
				foreach (DefineStruct.FairyInfo info in vHealerFairyInfo)
					bw.Write((int)info.ePurchaseState);
				bw.Write(vFairyLevelInfo.Count);
				foreach (DefineStruct.FairyLevelInfo info in vFairyLevelInfo)
					bw.Write(info.nFairyNowLevel);
				bw.Write(m_vPlayRewardData.Count);
				foreach (DefineStruct.PlayRewardData data in m_vPlayRewardData)
					bw.Write(data.bRewardCompleteFlag);
				bw.Write(vHudleRewardData.Count);
				foreach (DefineStruct.HudleRewardData data in vHudleRewardData)
					bw.Write(data.bCompleteFlag);
				bw.Write(m_vStageInfoList.Count);
				for (int i = 0; i < m_vStageInfoList.Count; ++i)
				{
					DefineStruct.StageInfo info = m_vStageInfoList[i];
					// Each stage holds exactly three reward flags, written without a count. The
					// reader builds a three-element array to match.
					for (int j = 0; j < 3; ++j)
						bw.Write(info.StageRewardFlag[j]);
					bw.Write(info.nStageClearCount);
					bw.Write(info.nStageFailedCount);
				}
				bw.Write(m_vDroneInfoList.Count);
				for (int i = 0; i < m_vDroneInfoList.Count; ++i)
				{
					DefineStruct.DronelInfo info = m_vDroneInfoList[(DefineEnum.MiniDroneType)i];
					bw.Write(info.nDroneLevel);
					bw.Write(info.bDroneUnlockFlag);
					bw.Write(info.nDroneAbilityValue);
				}
				bw.Write(vWorldBossStageData.Count);
				for (int i = 0; i < vWorldBossStageData.Count; ++i)
				{
					bw.Write(vWorldBossStageData[i].nAccScore);
					bw.Write(vWorldBossStageData[i].bStageClearFlag);
				}
				// m_vStoreBuffAddData is indexed with the same i, so it must be at least as long
				// as m_vStoreBuffData.
				bw.Write(m_vStoreBuffData.Length);
				for (int i = 0; i < m_vStoreBuffData.Length; ++i)
				{
					bw.Write(m_vStoreBuffData[i].bUseFlag);
					bw.Write(m_vStoreBuffData[i].fTime);
					bw.Write(m_vStoreBuffAddData[i]);
				}
				bw.Write(vCouponUseData.Count);
				foreach (KeyValuePair<int, string> pair in vCouponUseData)
				{
					bw.Write(pair.Key);
					bw.Write(pair.Value);
				}
			}

			if (!string.IsNullOrEmpty(SaveDataBackupPath))
			{
				// A copy is made only when the index is 0. With SaveBackupDataCount 5, saves 1, 6,
				// 11 and so on copy, and saves 2 to 5 only move the index on. Copy's true argument
				// overwrites the previous backup.
				if (m_nSaveBackupDataIndex == 0)
					File.Copy(path, SaveDataBackupPath, true);
				m_nSaveBackupDataIndex = (m_nSaveBackupDataIndex + 1) % SaveBackupDataCount;
			}
		}
		finally
		{
			// This runs on success and on failure alike, so the next SaveDataFile call is not
			// refused.
			m_bNowSavingFlag = false;
		}
	}

	/// <summary>
	/// Restores state from the chosen file, or resets the values a new game needs when no file
	/// exists. Either way it then rebuilds derived data and sets LoadDataFileCompleteFlag, which
	/// SaveDataFile requires before it writes.
	/// </summary>
	public void ReadDataFile()
	{
		// 백업 파일 자리(DataPath, SaveDataBackupPath)는 처음 한 번 받아 둔다.
		if (string.IsNullOrEmpty(DataPath))
			InternalStoragePathLoad();

		// The backup is read only when requested and present. Otherwise the main file is used,
		// even if the backup was requested.
		string path = m_bBackupFileLoadFlag && File.Exists(SaveDataBackupPath) ? SaveDataBackupPath : Path.Combine(Application.persistentDataPath, "SaveData.Data");
		// The request is cleared whichever file was picked, so it applies to a single load.
		m_bBackupFileLoadFlag = false;

		if (File.Exists(path))
		{
			using (BinaryReader br = new BinaryReader(File.OpenRead(path)))
			{
				// Restoring the version lets the next save carry on counting from it.
				SaveDataFileVersion = br.ReadInt64();

				m_nGold = br.ReadInt64();
				m_nMagicStone = br.ReadInt32();
				m_nMagicPowder = br.ReadInt32();
				m_nAccGold = br.ReadInt64();
				m_nAccMagicStone = br.ReadInt32();
				m_nBuyAccMagicStone = br.ReadInt32();
				m_nFreeRevivalCount = br.ReadInt32();
				BossTicket = br.ReadInt32();
				EmergencyEscapeTicket = br.ReadInt32();
				SkillItemWeaponMaterial = br.ReadInt32();
				SkillItemArmorMaterial = br.ReadInt32();
				SkillItemShieldMaterial = br.ReadInt32();
				SkillItemHelmetMaterial = br.ReadInt32();

				m_nHeroAttLevel = br.ReadInt32();
				m_nHeroSwordLevel = br.ReadInt32();
				m_nHeroHpLevel = br.ReadInt32();
				m_nHeroDefLevel = br.ReadInt32();
				m_nHeroCriticalLevel = br.ReadInt32();
				m_nHeroRecoveryLevel = br.ReadInt32();
				for (int i = 0; i < 4; ++i)
					m_vEquipStorage[(DefineEnum.EquipmentType)i] = br.ReadInt32();

				m_nDeathAfterLiveCount = br.ReadInt32();
				m_nTouchHealCount = br.ReadInt32();
				m_nDeathCount = br.ReadInt32();
				m_nSkillUseCount = br.ReadInt32();
				m_nCharacterUpgradeCount = br.ReadInt32();
				m_nSkillUpgradeCount = br.ReadInt32();
				m_nMonsterKillCount = br.ReadInt32();
				m_nGetItemCount = br.ReadInt32();
				m_nGetRuneCount = br.ReadInt32();
				m_nTreasureBoxGetCount = br.ReadInt32();
				m_nWatchAdCount = br.ReadInt32();
				m_nEquipmentUpgradeCount = br.ReadInt32();
				m_nAchievementCompleteCount = br.ReadInt32();

				m_nLastPlayWave = br.ReadInt32();
				TotalPlayTime = br.ReadSingle();
				PlayRewardTime = br.ReadSingle();
				m_nTutorialProgress = br.ReadInt32();
				m_bFirstPlayFlag = br.ReadBoolean();
				m_eCountryCode = (DefineEnum.HDCountryCode)br.ReadInt32();
				m_bBGMFlag = br.ReadBoolean();
				m_bSoundFlag = br.ReadBoolean();
				m_bPushNotificationFlag = br.ReadBoolean();
				// This holds the time of the last save, taken from the NTP clock when that save
				// was written.
				ServerRealTime = DateTime.FromBinary(br.ReadInt64());
				ComebackRewardFlag = br.ReadBoolean();
				UniqueID = br.ReadString();
				nNowMissionIndex = br.ReadInt32();
				nNowMissionCompleteValue = br.ReadInt32();
				CompleteSpecialMission50Flag = br.ReadBoolean();
				nStageClearBeforePlayCount = br.ReadInt32();
				BossStagePlayCount = br.ReadInt32();
				bReviewPopupCompleteFlag = br.ReadBoolean();
				fStoryNewButtonTime = br.ReadSingle();

				// 목록은 저장된 개수만큼 읽고, 지금 표에 있는 자리에만 넣는다.
				int count = br.ReadInt32();
				// Every stored entry is read, even ones that do not fit, so the stream stays
				// aligned. With 12 stored and 10 in the table, entries 10 and 11 are read and
				// dropped. If the table is longer than the stored count, its later rows keep their
				// table values.
				for (int i = 0; i < count; ++i)
				{
					int level = br.ReadInt32();
					bool unlock = br.ReadBoolean();
					if (i < m_vHeroSkillData.Count)
					{
						m_vHeroSkillData[i].nSkillLevel = level;
						m_vHeroSkillData[i].bSkillUnlockStateFlag = unlock;
					}
				}
				count = br.ReadInt32();
				for (int i = 0; i < count; ++i)
				{
					int itemCount = br.ReadInt32();
					if (i < m_vHeroItemData.Count)
						m_vHeroItemData[i].nItemCount = itemCount;
				}
				count = br.ReadInt32();
				for (int i = 0; i < count; ++i)
				{
					// Runes get no size check: each stored index is cast to RuneType and that
					// entry is written in place.
					m_vRuneInfoList[(DefineEnum.RuneType)i].nRuneLevel = br.ReadInt32();
					m_vRuneInfoList[(DefineEnum.RuneType)i].nRuneCount = br.ReadInt32();
				}
				// 업적: 표에서 같은 사슬(nIndex)의 그 차례(nOrder) 행을 다시 잡는다.
				count = br.ReadInt32();
				for (int i = 0; i < count; ++i)
				{
					int order = br.ReadInt32();
					bool complete = br.ReadBoolean();
					long conditionCount = br.ReadInt64();
					DefineEnum.AchievementConditionType cType = (DefineEnum.AchievementConditionType)i;
					// The three values were already read above, so skipping a missing type leaves
					// the stream in the right place.
					if (!m_vAchievementData.ContainsKey(cType))
						continue;
					// The saved step is found as the table row with the same chain nIndex and the
					// saved nOrder, and that row replaces the dictionary entry. If no row matches,
					// the current entry stays as it is.
					DefineStruct.AchievementInfo info = vAchievementInfo.Find(row => row.nIndex == m_vAchievementData[cType].nIndex && row.nOrder == order);
					if (info != null)
					{
						info.bCompleteFlag = complete;
						info.nRewardConditionCount = conditionCount;
						m_vAchievementData[cType] = info;
					}
				}
				count = br.ReadInt32();
				for (int i = 0; i < count; ++i)
				{
					bool complete = br.ReadBoolean();
					if (i < vGPAchievementInfo.Count)
						vGPAchievementInfo[i].bCompleteFlag = complete;
				}
				// 스토리: 마지막 웨이브까지의 목록을 표로 만든 뒤 진행을 넣는다.
				Storyinitialize();
				// Storyinitialize has just rebuilt m_vStoryData, so the bound check below uses the
				// new list size.
				count = br.ReadInt32();
				for (int i = 0; i < count; ++i)
				{
					int maxCount = br.ReadInt32();
					int nowCount = br.ReadInt32();
					bool complete = br.ReadBoolean();
					bool scenePlay = br.ReadBoolean();
					if (i < m_vStoryData.Count)
					{
						m_vStoryData[i].nWantedMaxCount = maxCount;
						m_vStoryData[i].nWantedNowCount = nowCount;
						m_vStoryData[i].bCompleteFlag = complete;
						m_vStoryData[i].bStoryScenePlayFlag = scenePlay;
					}
				}
				count = br.ReadInt32();
				for (int i = 0; i < count; ++i)
				{
					int key = br.ReadInt32();
					// Assigning through the indexer adds keys that are missing and overwrites
					// those already present.
					m_vMonsterDeathCountData[key] = br.ReadInt32();
				}
				count = br.ReadInt32();
				for (int i = 0; i < count; ++i)
				{
					// The stored int is cast straight back to FairyState, with no range check.
					DefineEnum.FairyState state = (DefineEnum.FairyState)br.ReadInt32();
					if (i < vAttackerFairyInfo.Count)
						vAttackerFairyInfo[i].ePurchaseState = state;
				}
				count = br.ReadInt32();
				for (int i = 0; i < count; ++i)
				{
					DefineEnum.FairyState state = (DefineEnum.FairyState)br.ReadInt32();
					if (i < vHealerFairyInfo.Count)
						vHealerFairyInfo[i].ePurchaseState = state;
				}
				count = br.ReadInt32();
				for (int i = 0; i < count; ++i)
				{
					int level = br.ReadInt32();
					if (i < vFairyLevelInfo.Count)
						vFairyLevelInfo[i].nFairyNowLevel = level;
				}
				count = br.ReadInt32();
				for (int i = 0; i < count; ++i)
				{
					bool complete = br.ReadBoolean();
					if (i < m_vPlayRewardData.Count)
						m_vPlayRewardData[i].bRewardCompleteFlag = complete;
				}
				count = br.ReadInt32();
				for (int i = 0; i < count; ++i)
				{
					bool complete = br.ReadBoolean();
					if (i < vHudleRewardData.Count)
						vHudleRewardData[i].bCompleteFlag = complete;
				}
				count = br.ReadInt32();
				for (int i = 0; i < count; ++i)
				{
					// Array initializers are evaluated left to right, so the three flags come back
					// in the order they were written. A new array replaces the stage's old one.
					bool[] flags = { br.ReadBoolean(), br.ReadBoolean(), br.ReadBoolean() };
					int clearCount = br.ReadInt32();
					int failedCount = br.ReadInt32();
					if (i < m_vStageInfoList.Count)
					{
						m_vStageInfoList[i].StageRewardFlag = flags;
						m_vStageInfoList[i].nStageClearCount = clearCount;
						m_vStageInfoList[i].nStageFailedCount = failedCount;
					}
				}
				count = br.ReadInt32();
				for (int i = 0; i < count; ++i)
				{
					DefineStruct.DronelInfo info = m_vDroneInfoList[(DefineEnum.MiniDroneType)i];
					info.nDroneLevel = br.ReadInt32();
					info.bDroneUnlockFlag = br.ReadBoolean();
					// The ability value was written as a float, so it is read with ReadSingle.
					// Drones are reached by casting i to MiniDroneType, with no size check.
					info.nDroneAbilityValue = br.ReadSingle();
				}
				count = br.ReadInt32();
				for (int i = 0; i < count; ++i)
				{
					int score = br.ReadInt32();
					bool clear = br.ReadBoolean();
					// Score and flag are read before the key check, so a missing stage still uses
					// up its bytes.
					if (vWorldBossStageData.ContainsKey(i))
					{
						vWorldBossStageData[i].nAccScore = score;
						vWorldBossStageData[i].bStageClearFlag = clear;
					}
				}
				// 남은 버프는 GameMain.Start 의 BuffItemActiveInitialize 가 다시 돌린다.
				count = br.ReadInt32();
				// The stored count indexes both buff arrays directly, so neither array may be
				// shorter than the count that was saved.
				for (int i = 0; i < count; ++i)
				{
					m_vStoreBuffData[i].bUseFlag = br.ReadBoolean();
					m_vStoreBuffData[i].fTime = br.ReadSingle();
					m_vStoreBuffAddData[i] = br.ReadInt32();
				}
				count = br.ReadInt32();
				for (int i = 0; i < count; ++i)
				{
					int key = br.ReadInt32();
					// Coupon text is stored under its key, adding or replacing as needed.
					vCouponUseData[key] = br.ReadString();
				}
			}
		}
		else
		{
			// 새 게임: DataAllReset 이 처음 값으로 되돌리지 않는 진행 값 (DataManager 는 씬을 다시 읽어도 남는다).
			BossTicket = 0;
			EmergencyEscapeTicket = 0;
			SkillItemWeaponMaterial = 0;
			SkillItemArmorMaterial = 0;
			SkillItemShieldMaterial = 0;
			SkillItemHelmetMaterial = 0;
			PlayRewardTime = 0f;
			m_nTutorialProgress = 0;
			m_bFirstPlayFlag = true;
			ComebackRewardFlag = false;
			nNowMissionIndex = 0;
			nNowMissionCompleteValue = 0;
			CompleteSpecialMission50Flag = false;
			fStoryNewButtonTime = 0f;
			// A new game builds the story list the same way the load path does, so story data
			// exists on both paths.
			Storyinitialize();
		}

		// Both calls run after either branch, so the derived data is built from the loaded values
		// or the new-game values.
		NextLevelMonsterStatDataSetting();
		PlayRewardInitialize();
		// The flag is set last, after every value above is in place, so SaveDataFile cannot write
		// a half-loaded state.
		LoadDataFileCompleteFlag = true;
	}
}
