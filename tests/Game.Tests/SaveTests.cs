/*
 * Save tests: the progress saved on quit comes back in a freshly started game, a missing save is a
 * new game, the backup load, the language change, and the comeback button after 10 minutes away.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks that progress survives a quit and restart, that a missing or deleted save starts a new
/// game, that the backup load brings back an earlier save, that a language change is kept, and that
/// time away controls the comeback button. Every test builds a TestGame, drives it with text
/// commands through Do, and reads or writes DataManager.instance directly. Restart is the shared
/// step. It issues quit so the game writes its save, moves Engine.ClockOffset to mimic time away,
/// and then boots a new GameHost on the same output. The tests read DataManager.instance again
/// after each restart instead of keeping the old reference.
/// </summary>
public class SaveTests
{
	// Quits (the game saves) and starts the game again from the same save folder, as a player would.
	static void Restart(TestGame game, TimeSpan away)
	{
		// Quit comes first so that the new host reads the save written on quit.
		game.Do("quit");
		// The offset is set before Boot so the restarted game starts with its clock already moved
		// on by away, and TimeSpan.Zero means no time has passed.
		Engine.ClockOffset = away;
		// From here on the TestGame holds the restarted host, so later Do calls reach the new
		// game.
		game.Host = new GameHost(game.Output);
		game.Host.Boot();
	}

	[Fact]
	public void SavedStateComesBackInAFreshGame()
	{
		using (TestGame game = new TestGame())
		{
			// AMissingSaveStartsANewGameWithTheStartingGoldOnce shows that after this same wait
			// the first-run gold and the first-play flag are already in place.
			game.Do("wait 2");
			DataManager dm = DataManager.instance;
			// 123456789012 is well past the int limit of 2,147,483,647, so getting it back shows
			// the save keeps gold as a 64-bit value.
			dm.m_nGold = 123456789012L;
			dm.m_nMagicStone = 77;
			dm.BossTicket = 3;
			dm.EmergencyEscapeTicket = 2;
			dm.m_nHeroAttLevel = 15;
			dm.m_vEquipStorage[DefineEnum.EquipmentType.Armor] = 6;
			dm.m_vHeroSkillData[1].nSkillLevel = 5;
			// The bought skill is written with BuySkillType and read back with GetBuySkillType, so
			// the pair of methods is checked rather than a field.
			dm.BuySkillType(DefineEnum.SkillType.EmergencyNormal);
			dm.m_vHeroItemData[2].nItemCount = 40;
			dm.m_vRuneInfoList[DefineEnum.RuneType.Heal].nRuneCount = 9;
			dm.SetNextAchievement(DefineEnum.AchievementConditionType.MonsterKill);
			// The order is read after SetNextAchievement instead of being hard-coded, so the later
			// check compares against whatever that call produced.
			int achievementOrder = dm.m_vAchievementData[DefineEnum.AchievementConditionType.MonsterKill].nOrder;
			dm.m_nMonsterKillCount = 321;
			dm.vGPAchievementInfo[0].bCompleteFlag = true;
			dm.vHealerFairyInfo[1].ePurchaseState = DefineEnum.FairyState.Open;
			dm.vFairyLevelInfo[0].nFairyNowLevel = 4;
			// Only the first play reward is marked complete, and after the reload
			// NowPlayRewardIndex is expected to be 1, the entry after it.
			dm.m_vPlayRewardData[0].bRewardCompleteFlag = true;
			dm.nNowMissionIndex = 2;
			dm.m_vStageInfoList[0].nStageClearCount = 5;
			dm.m_vDroneInfoList[DefineEnum.MiniDroneType.Drone1].nDroneLevel = 7;
			dm.vWorldBossStageData[0].bStageClearFlag = true;
			dm.m_vStoreBuffData[1].bUseFlag = true;
			dm.m_vStoreBuffData[1].fTime = 500f;
			dm.m_nLastPlayWave = 9;
			dm.m_nTutorialProgress = 16;
			dm.m_bSoundFlag = false;
			dm.UniqueID = "player-1";

			Restart(game, TimeSpan.Zero);

			dm = DataManager.instance;
			Assert.Equal(123456789012L, dm.m_nGold);
			Assert.Equal(77, dm.m_nMagicStone);
			Assert.Equal(3, dm.BossTicket);
			Assert.Equal(2, dm.EmergencyEscapeTicket);
			Assert.Equal(15, dm.m_nHeroAttLevel);
			Assert.Equal(6, dm.m_vEquipStorage[DefineEnum.EquipmentType.Armor]);
			Assert.Equal(5, dm.m_vHeroSkillData[1].nSkillLevel);
			Assert.True(dm.GetBuySkillType(DefineEnum.SkillType.EmergencyNormal));
			Assert.Equal(40, dm.m_vHeroItemData[2].nItemCount);
			Assert.Equal(9, dm.m_vRuneInfoList[DefineEnum.RuneType.Heal].nRuneCount);
			Assert.Equal(achievementOrder, dm.m_vAchievementData[DefineEnum.AchievementConditionType.MonsterKill].nOrder);
			Assert.Equal(321, dm.m_nMonsterKillCount);
			Assert.True(dm.vGPAchievementInfo[0].bCompleteFlag);
			Assert.Equal(DefineEnum.FairyState.Open, dm.vHealerFairyInfo[1].ePurchaseState);
			Assert.Equal(4, dm.vFairyLevelInfo[0].nFairyNowLevel);
			Assert.Equal(1, dm.NowPlayRewardIndex);
			Assert.Equal(2, dm.nNowMissionIndex);
			Assert.Equal(5, dm.m_vStageInfoList[0].nStageClearCount);
			Assert.Equal(7, dm.m_vDroneInfoList[DefineEnum.MiniDroneType.Drone1].nDroneLevel);
			Assert.True(dm.vWorldBossStageData[0].bStageClearFlag);
			Assert.True(dm.m_vStoreBuffData[1].bUseFlag);
			Assert.Equal(500f, dm.m_vStoreBuffData[1].fTime);
			Assert.Equal(9, dm.m_nLastPlayWave);
			Assert.Equal(16, dm.m_nTutorialProgress);
			// The test never sets this flag, so false after the reload shows the save was read as
			// an existing game.
			Assert.False(dm.m_bFirstPlayFlag);
			Assert.False(dm.m_bSoundFlag);
			Assert.Equal("player-1", dm.UniqueID);
			// The wave label is expected to come from m_nLastPlayWave: a saved 9 shows as 9WAVE,
			// while a new game shows 1WAVE.
			Assert.Contains("m_WaveCountLabel: 9WAVE", game.Do("screen"));
		}
	}

	[Fact]
	public void AMissingSaveStartsANewGameWithTheStartingGoldOnce()
	{
		using (TestGame game = new TestGame())
		{
			game.Do("wait 2");
			Assert.False(DataManager.instance.m_bFirstPlayFlag);
			// The first boot with no save gives 10000 gold, and the restart below must not add it
			// a second time.
			Assert.Equal(10000L, DataManager.instance.m_nGold);

			Restart(game, TimeSpan.Zero);
			game.Do("wait 2");
			Assert.Equal(10000L, DataManager.instance.m_nGold);

			// 디버그 초기화: 저장 파일을 지우고 다시 읽으면 새 게임.
			game.Do("call GameMain.GameMoney1000Button");
			game.Do("call GameMain.GameInitButton");
			// The reset removes SaveData.Data from the data folder, and this is checked before the
			// wait that reloads the game.
			Assert.False(File.Exists(Path.Combine(game.DataDir, "SaveData.Data")));
			game.Do("wait 2");
			Assert.Equal(10000L, DataManager.instance.m_nGold);
			// 10000 gold at wave 1 is the same state that a first boot shows.
			Assert.Equal(1, DataManager.instance.m_nLastPlayWave);
		}
	}

	[Fact]
	public void TheBackupLoadReadsTheBackupTheSaveWrote()
	{
		using (TestGame game = new TestGame())
		{
			game.Do("wait 2");
			DataManager dm = DataManager.instance;
			dm.m_nGold = 500;
			dm.SaveDataFile();
			// The later backup load returns 500, not 900, so after two saves the backup holds the
			// earlier value.
			Assert.True(File.Exists(Path.Combine(game.DataDir, "InternalStorage", "SuperSaveData.Back")));
			dm.m_nGold = 900;
			dm.SaveDataFile();

			// With this flag set, reloading the Logo scene makes start-up read the backup, as the
			// 500 below shows.
			dm.m_bBackupFileLoadFlag = true;
			UnityEngine.SceneManagement.SceneManager.LoadScene("Logo");
			game.Do("wait 1");
			Assert.Equal(500L, DataManager.instance.m_nGold);

			// 백업이 없으면 저장된 게임이 그대로 남는다.
			DataManager.instance.m_nGold = 700;
			DataManager.instance.SaveDataFile();
			File.Delete(Path.Combine(game.DataDir, "InternalStorage", "SuperSaveData.Back"));
			// These three calls follow the route a player takes: open preferences, press the
			// backup button, then confirm.
			game.Do("call GameMain.PreferencesOpen");
			game.Do("call PreferencesPopup2.BackupClick");
			game.Do("call BackupLoadPopup.OkClick");
			game.Do("wait 1");
			Assert.Equal(700L, DataManager.instance.m_nGold);
		}
	}

	[Fact]
	public void TheLanguageChangeSavesAndReloadsInKorean()
	{
		using (TestGame game = new TestGame())
		{
			game.Do("wait 2");
			// Starting from US gives an English label to compare, and the NotEqual below shows the
			// switch to Korean changed the text.
			DataManager.instance.m_eCountryCode = DefineEnum.HDCountryCode.US;
			string english = DataManager.instance.GM.BuffButtonLabel[0].text;
			// A LanguageCellObject on a bare GameObject is clicked directly, without opening the
			// language popup.
			LanguageCellObject cell = new GameObject("LanguageCell").AddComponent<LanguageCellObject>();
			cell.CountryCode = DefineEnum.HDCountryCode.KR;
			cell.ClickButton();
			game.Do("wait 1");

			Assert.Equal(DefineEnum.HDCountryCode.KR, DataManager.instance.m_eCountryCode);
			Assert.NotEqual(english, DataManager.instance.GM.BuffButtonLabel[0].text);
			// 다시 읽은 씬의 지뢰 풀: 옛 씬과 함께 파괴된 지뢰가 아니라 새 지뢰를 준다.
			Assert.True(DataManager.instance.GetMineObject() != null);
			// The restart shows that KR was saved, not just held in memory.
			Restart(game, TimeSpan.Zero);
			Assert.Equal(DefineEnum.HDCountryCode.KR, DataManager.instance.m_eCountryCode);
		}
	}

	[Fact]
	public void TenMinutesAwayShowsTheComebackButton()
	{
		using (TestGame game = new TestGame())
		{
			game.Do("wait 2");
			GameMain gm = DataManager.instance.GM;
			Assert.False(gm.ComebackGoldButton.activeSelf);

			// 660 seconds is 11 minutes away, past the ten minutes in the test name.
			game.Do("pause 660");
			Assert.True(gm.ComebackGoldButton.activeSelf);

			// Five minutes away is under ten and keeps the button hidden, while sixteen minutes is
			// over and shows it.
			Restart(game, TimeSpan.FromMinutes(5));
			Assert.False(DataManager.instance.GM.ComebackGoldButton.activeSelf);
			Restart(game, TimeSpan.FromMinutes(16));
			Assert.True(DataManager.instance.GM.ComebackGoldButton.activeSelf);
		}
	}
}
