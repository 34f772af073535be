/*
 * Growth tests: each growth feature pressed through the host from its button (hero stats, auto
 * upgrade, skills, drones, equipment, fairies, runes, tabs, world map, stage missions,
 * achievements, story quests, tutorial), then the rules under them.
 */
using System;
using System.Linq;
using DefineEnum;
using UnityEngine;
using Xunit;

public class GrowthTests
{
	/// <summary>
	/// Looks up localized text by key, so assertions compare labels with what the game itself would
	/// show instead of fixed strings.
	/// </summary>
	static string Text(string key) { return HDTextLanguage.TextManager.instance.GetText(key); }

	// Taps METHOD on the first live T that pick chooses, through the host; returns what it printed.
	static string Tap<T>(TestGame game, Func<T, bool> pick, string method) where T : Component
	{
		// The index is the position among every live T from FindObjectsOfType, and the host's
		// TYPE#N is expected to count in that same order; a pick that matches nothing gives -1 and
		// fails with the type's name.
		int index = Array.FindIndex(UnityEngine.Object.FindObjectsOfType<T>(), c => pick(c));
		Assert.True(index >= 0, typeof(T).Name);
		// METHOD may carry an argument: with index 2, Tab's call becomes "call UIToggle#2.Set
		// true".
		return game.Do("call " + typeof(T).Name + "#" + index + "." + method);
	}

	static T Cell<T>(Func<T, bool> pick) where T : Component
	{
		// Reads the component directly, not through the host; First throws when nothing matches,
		// which fails the test.
		return UnityEngine.Object.FindObjectsOfType<T>().First(pick);
	}

	// A held button, through the host: `press TYPE#N SECONDS`.
	static void Hold<T>(TestGame game, T button, float seconds) where T : Component
	{
		int index = Array.IndexOf(UnityEngine.Object.FindObjectsOfType<T>(), button);
		// Invariant culture keeps the decimal point, so 1.2f prints as "1.2" in any locale, giving
		// e.g. "press SkillUpButtonAnim#0 1.2"; a button no longer live gives index -1.
		game.Do("press " + typeof(T).Name + "#" + index + " " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture));
	}

	// A tab button: the tap turns its toggle on (showing the page) and calls GameMain's method.
	static void Tab(TestGame game, string name, string click)
	{
		// Only toggles whose parent is named TabButtons match, so an object elsewhere with the
		// same name is never picked.
		Tap<UIToggle>(game, t => t.gameObject.name == name && t.transform.parent.name == "TabButtons", "Set true");
		game.Do("call GameMain." + click);
		// The short wait lets the page switch settle before the caller reads the screen or labels.
		game.Do("wait 0.1");
	}

	static GameObject Page(string name)
	{
		// Pages are reached by path under GameMain/Tabs, so a test can read activeSelf on a page
		// that is hidden.
		return GameObject.Find("GameMain").transform.Find("Tabs/" + name).gameObject;
	}

	[Fact]
	public void StatUpgradeRaisesTheLevelForGoldAndRefusesWhenShort()
	{
		using (TestGame game = new TestGame())
		{
			DataManager dm = DataManager.instance;
			Tab(game, "Character", "ClickCharacterStatButton");
			// The cost is read before the tap so the gold drop can be checked exactly; argument 0
			// is the next step's cost, as CostsRiseWithLevel shows.
			int cost = dm.GetHeroStatToUpgradeCostData(HeroStatType.Att, 0);
			long gold = dm.m_nGold;
			Tap<CharacterStatCellObject>(game, c => c.eStatType == HeroStatType.Att, "UpgradeButtonClick");
			game.Do("wait 0.1");
			string screen = game.Do("screen");
			// A new game's Att is expected at level 1, so one upgrade shows LV.2.
			Assert.Contains("LevelLabel: LV.2", screen);
			Assert.Contains("m_GoldCountLabel: " + string.Format(CommonHeader.GoldFormat, gold - cost), screen);
			// The hero's Att stat must follow the level-based value, so the upgrade reaches the
			// hero and not only the label.
			Assert.Equal(dm.GetHeroStatToLevel(HeroStatType.Att), dm.HeroManager[0].Stat.Att);

			// With only 10 gold the Hp upgrade must be refused: its level stays 1 and no gold is
			// taken. The state is read straight away, with no wait.
			dm.m_nGold = 10;
			Tap<CharacterStatCellObject>(game, c => c.eStatType == HeroStatType.Hp, "UpgradeButtonClick");
			Assert.Equal(1, dm.m_nHeroHpLevel);
			Assert.Equal(10, dm.m_nGold);
		}
	}

	[Fact]
	public void AutoUpgradeSpendsGoldOnTheCheapestStats()
	{
		using (TestGame game = new TestGame())
		{
			DataManager dm = DataManager.instance;
			Tab(game, "Character", "ClickCharacterStatButton");
			// Called on GameMain directly; afterwards no upgrade may still be affordable, and
			// every one of the three stats must have risen past level 1.
			game.Do("call GameMain.AutoUpgradeButtonClick");
			game.Do("wait 0.1");
			Assert.False(dm.isUpgradePossible());
			Assert.True(dm.m_nHeroAttLevel > 1 && dm.m_nHeroHpLevel > 1 && dm.m_nHeroDefLevel > 1);
			// The cell label and the gold header must both agree with DataManager after the
			// spending.
			Assert.Equal("LV." + dm.m_nHeroAttLevel, Cell<CharacterStatCellObject>(c => c.eStatType == HeroStatType.Att).LevelLabel.text);
			Assert.Contains("m_GoldCountLabel: " + string.Format(CommonHeader.GoldFormat, dm.m_nGold), game.Do("screen"));
		}
	}

	[Fact]
	public void SkillsUnlockUpgradeAndRepeatWhileHeld()
	{
		using (TestGame game = new TestGame())
		{
			DataManager dm = DataManager.instance;
			// Wave 40 and a million gold are set so SuperAttack can be unlocked and then upgraded.
			dm.m_nLastPlayWave = 40;
			dm.m_nGold = 1000000;
			Tab(game, "Skill", "ClickSkillStatButton");
			Func<SkillCellObject, bool> headshot = c => c.m_SkilLiveData.nIndex == (int)SkillType.SuperAttack;
			// The first tap only unlocks the skill; the second upgrades it.
			Tap(game, headshot, "SkillUpgrade");
			Assert.True(dm.m_vHeroSkillData[(int)SkillType.SuperAttack].bSkillUnlockStateFlag);
			Tap(game, headshot, "SkillUpgrade");
			int level = dm.m_vHeroSkillData[(int)SkillType.SuperAttack].nSkillLevel;
			// The label shows the stored nSkillLevel plus one.
			Assert.Equal("LV." + (level + 1), Cell(headshot).LevelLabel.text);
			Assert.False(Cell(headshot).LevelUpCompleteSprite.activeInHierarchy);

			// A 1.2 second hold must repeat the upgrade at least twice and spend gold.
			Hold(game, Cell(headshot).UpgradeButton.GetComponent<SkillUpButtonAnim>(), 1.2f);
			Assert.True(dm.m_vHeroSkillData[(int)SkillType.SuperAttack].nSkillLevel >= level + 2);
			Assert.True(dm.m_nGold < 1000000);

			// 흑요석 스킬: 흑요석이 없으면 상점으로 가는 팝업.
			Tap<SkillCellObject>(game, c => c.m_SkillInfo.nSkillUnlockType == 1, "SkillUpgrade");
			game.Do("wait 0.1");
			Assert.Contains("popup GotoStorePopup(Clone)", game.Do("screen"));
			// ItemTab must show only panel 1 of the two checked and PassiveTab only panel 2,
			// switching SkillTabScript's MenuPanels.
			game.Do("call SkillTabScript.ItemTab");
			SkillTabScript tabs = Cell<SkillTabScript>(s => true);
			Assert.True(tabs.MenuPanels[1].activeSelf && !tabs.MenuPanels[0].activeSelf);
			game.Do("call SkillTabScript.PassiveTab");
			Assert.True(tabs.MenuPanels[2].activeSelf && !tabs.MenuPanels[1].activeSelf);
		}
	}

	[Fact]
	public void DronesOpenInOrderAndPlusDronesCostGems()
	{
		using (TestGame game = new TestGame())
		{
			DataManager dm = DataManager.instance;
			dm.m_nGold = 1000000;
			// The Drone toggle is paired with ClickSkillStatButton, the same GameMain method the
			// Skill tab calls.
			Tab(game, "Drone", "ClickSkillStatButton");
			// On a locked drone, DroneUpgrade unlocks it and activates the first MiniDroneObjects
			// entry.
			Tap<DroneCellObject>(game, c => c.mDroneInfo.eDroneType == MiniDroneType.Drone0, "DroneUpgrade");
			Assert.True(dm.GetMiniDroneUnlockFlag(MiniDroneType.Drone0));
			Assert.True(dm.GM.MiniDroneObjects[0].activeSelf);
			long gold = dm.m_nGold;
			// A second tap raises the level to 2 for gold, with no LevelUpCompleteLabel on screen.
			Tap<DroneCellObject>(game, c => c.mDroneInfo.eDroneType == MiniDroneType.Drone0, "DroneUpgrade");
			Assert.Equal(2, dm.GetMiniDroneInfo(MiniDroneType.Drone0).nDroneLevel);
			Assert.DoesNotContain("LevelUpCompleteLabel", game.Do("screen"));
			Assert.True(dm.m_nGold < gold);

			// 앞 드론 레벨이 모자라면 토스트로 거절.
			Tap<DroneCellObject>(game, c => c.mDroneInfo.eDroneType == MiniDroneType.Drone1, "DroneUpgrade");
			game.Do("wait 0.1");
			Assert.False(dm.GetMiniDroneUnlockFlag(MiniDroneType.Drone1));
			Assert.Contains("popup ToastPopup(Clone)", game.Do("screen"));

			dm.m_nMagicStone = 1000;
			// Plus drones are paid in magic stone: from 1000, exactly the first
			// MiniDronePlusCostValue entry is taken.
			Tap<DroneCellObject>(game, c => c.mDroneInfo.eDroneType == MiniDroneType.DronePlus0, "DroneUpgrade");
			Assert.Equal(1000 - CommonHeader.MiniDronePlusCostValue[0], dm.m_nMagicStone);
		}
	}

	[Fact]
	public void EquipmentUpgradesWithMaterialsAndOffersAnAdWhenShort()
	{
		using (TestGame game = new TestGame())
		{
			DataManager dm = DataManager.instance;
			Tab(game, "Equipment", "ClickEquipmentButton");
			// Drop index 0 gets 100 materials for the weapon in this test; need is read first
			// because the label later shows the next level's need.
			dm.SetDropItem(0, 100);
			int need = dm.GetEquipToIndex(0).nMaterialNeedCount;
			Tap<EquipmentCellObject>(game, c => c.eEquipType == EquipmentType.Weapon, "UpgradeButtonClick");
			EquipmentCellObject weapon = Cell<EquipmentCellObject>(c => c.eEquipType == EquipmentType.Weapon);
			Assert.Equal("LV.2", weapon.LevelLabel.text);
			// With a need of 10, for example, the label would read 90 over the new need.
			Assert.Equal((100 - need) + "/" + dm.GetEquipToIndex(0).nMaterialNeedCount, weapon.MaterialCountLabel.text);
			// StatLabelList[1] must show the Att stat times the weapon ability, truncated to long
			// and formatted with CharacterInfo_Equip.
			Assert.Contains("StatLabelList[1]: " + string.Format(Text("CharacterInfo_Equip"), (long)(dm.GetHeroStatToLevel(HeroStatType.Att) * dm.GetEquipAbility(0))), game.Do("screen"));

			// The helmet has no materials, so its storage level stays 0 and EquipAdPopup opens
			// instead.
			Tap<EquipmentCellObject>(game, c => c.eEquipType == EquipmentType.Helmet, "UpgradeButtonClick");
			game.Do("wait 0.1");
			Assert.Equal(0, dm.m_vEquipStorage[EquipmentType.Helmet]);
			Assert.Contains("popup EquipAdPopup(Clone)", game.Do("screen"));
			// 광고를 다 보면 모자란 슬롯(투구)의 재료가 들어온다.
			int helmet = dm.GetDroptItemCount(3);
			game.Do("call EquipAdPopup.OkClick");
			game.Do("wait 0.5");
			// After OkClick and 0.5 seconds, drop index 3 must hold EquipAdMaterialCount more and
			// the popup must be gone.
			Assert.Equal(helmet + CommonHeader.EquipAdMaterialCount, dm.GetDroptItemCount(3));
			Assert.DoesNotContain("popup EquipAdPopup(Clone)", game.Do("screen"));
		}
	}

	[Fact]
	public void FairiesAreBoughtUpgradedHeldAndSwapped()
	{
		using (TestGame game = new TestGame())
		{
			DataManager dm = DataManager.instance;
			Tab(game, "Skill", "ClickSkillStatButton");
			game.Do("call SkillTabScript.PassiveTab");
			DefineStruct.FairyInfo second = dm.vAttackerFairyInfo[1];
			// Cells are matched by localized name, since the second attacker fairy is known by its
			// info, not by a cell index.
			Func<FairyCellObject, bool> secondCell = c => c.NameLabel.text == Text(second.strName);

			// Without magic stone the buy leaves state Purchase and opens GotoStorePopup.
			Tap(game, secondCell, "BuyButtonClick");
			game.Do("wait 0.1");
			Assert.Equal(FairyState.Purchase, second.ePurchaseState);
			Assert.Contains("popup GotoStorePopup(Clone)", game.Do("screen"));

			// Exactly the price in magic stone leaves 0; the fairy becomes the one in use and the
			// attacker fairy's sprite changes.
			dm.m_nMagicStone = second.nFairyPrice;
			Tap(game, secondCell, "BuyButtonClick");
			Assert.Equal(FairyState.Use, second.ePurchaseState);
			Assert.Equal(0, dm.m_nMagicStone);
			Assert.Equal("helicopter2", dm.GM.AttackerFairy.GetComponent<UISprite>().spriteName);

			dm.m_nGold = 1000000;
			// An upgrade shows LV.2 and opens FairyUpgradePopup.
			Tap(game, secondCell, "UpgradeButtonClick");
			Assert.Equal("LV.2", Cell(secondCell).LevelLabel.text);
			Assert.Contains("popup FairyUpgradePopup(Clone)", game.Do("screen"));
			// Holding must reach at least level 4 while leaving a single FairyUpgradePopup, so
			// repeats don't stack popups.
			Hold(game, Cell(secondCell).UpgradeButton.GetComponent<PetStatupButtonAnim>(), 1.2f);
			Assert.True(dm.GetFairyNowLevel(FairyType.Attaker, 1) >= 4);
			Assert.Single(UnityEngine.Object.FindObjectsOfType<FairyUpgradePopup>());

			// Using the first fairy moves Use to it, drops the second back to Open with its Use
			// button shown, and opens FairyChangePopup.
			Tap<FairyCellObject>(game, c => c.NameLabel.text == Text(dm.vAttackerFairyInfo[0].strName), "UseButtonClick");
			Assert.Equal(FairyState.Use, dm.vAttackerFairyInfo[0].ePurchaseState);
			Assert.Equal(FairyState.Open, second.ePurchaseState);
			Assert.True(Cell(secondCell).UseButton.activeSelf);
			Assert.Contains("popup FairyChangePopup(Clone)", game.Do("screen"));
		}
	}

	[Fact]
	public void RunesLevelUpWithCollectedRunes()
	{
		using (TestGame game = new TestGame())
		{
			DataManager dm = DataManager.instance;
			// Twelve Speed runes are enough for one level-up.
			dm.AddRune(RuneType.Speed, 12);
			// 캐릭터 탭의 룬 버튼이 룬 창을 연다.
			Tab(game, "Character", "ClickCharacterStatButton");
			game.Do("call GameMain.ClickRunePopup");
			// The host passes "Speed" as the argument; the label checks below read index 0 for
			// that rune.
			game.Do("call RunePopup.LevelUpClick Speed");
			string screen = game.Do("screen");
			Assert.Contains("RuneLevelLabels[0]: LV.1 +" + dm.GetRuneAbillityValue(RuneType.Speed, 0) + "%", screen);
			// 7 of 12 runes are left, so the step took 5, and 10 is the next need.
			Assert.Contains("RuneCountLabels[0]: 7/10", screen);

			// With no Heal runes nothing changes and that rune's LevelUpButton stays hidden.
			game.Do("call RunePopup.LevelUpClick Heal");
			Assert.Equal(0, dm.m_vRuneInfoList[RuneType.Heal].nRuneLevel);
			Assert.False(Cell<RunePopup>(p => true).LevelUpButtons[(int)RuneType.Heal].activeSelf);
		}
	}

	[Fact]
	public void TabsSetTheActiveTabAndTheHideButtonSlidesThePanel()
	{
		using (TestGame game = new TestGame())
		{
			DataManager dm = DataManager.instance;
			// A new game opens on the Story page.
			Assert.True(Page("Story").activeSelf && !Page("Skill").activeSelf && !Page("Character").activeSelf);
			string[] pages = { "Character", "Skill", "Equipment", "Story", "Achievement" };
			string[] buttons = { "ClickCharacterStatButton", "ClickSkillStatButton", "ClickEquipmentButton", "ClickStoryButton", "ClickAchievementButton" };
			// Tab i must set m_eActiveTabType to (ActiveTabType)i, so the arrays follow the enum's
			// order; the join shows exactly one page is active.
			for (int i = 0; i < buttons.Length; i++)
			{
				Tab(game, pages[i], buttons[i]);
				Assert.Equal((ActiveTabType)i, dm.m_eActiveTabType);
				Assert.Equal(pages[i], string.Join(",", pages.Where(p => Page(p).activeSelf)));
			}
			Vector3 shown = dm.GM.m_TabObject.transform.localPosition;
			// After 0.5 seconds the hide flag is set and the tab panel has moved from where it was
			// shown.
			game.Do("call GameMain.ClickHideTab");
			game.Do("wait 0.5");
			Assert.True(dm.m_bHideFlag);
			Assert.NotEqual(shown, dm.GM.m_TabObject.transform.localPosition);
			// Choosing a tab again must clear the hide flag.
			Tab(game, "Character", "ClickCharacterStatButton");
			Assert.False(dm.m_bHideFlag);
			Assert.Equal(ActiveTabType.Character, dm.m_eActiveTabType);
			// The character page's NameLabel shows the attack text filled with the Att stat.
			Assert.Contains("NameLabel: " + string.Format(Text("CharacterInfo_AttackAbility"), dm.GetHeroStatToLevel(HeroStatType.Att)), game.Do("screen"));
		}
	}

	[Fact]
	public void WorldMapPagesMoveAndAnOpenStageIsChosen()
	{
		using (TestGame game = new TestGame())
		{
			DataManager dm = DataManager.instance;
			// 처음 페이지(1~10)도 시작하자마자 배경색을 받는다.
			game.Do("wait 0.3");
			Assert.Equal(EvriRen.Util.hexToColor(CommonHeader.WorldmapBackColor[0]), dm.GM.WorldMapBackground.color);
			// Each click is given 0.3 seconds to finish moving the map.
			for (int i = 0; i < 3; i++)
			{
				game.Do("call GameMain.ClickNextWorldMap");
				game.Do("wait 0.3");
			}
			// Three steps put x at -2148 and one back at -1432, compared to one decimal place.
			Assert.Equal(-716 * 3, dm.GM.WorldmapTrans.localPosition.x, 1);
			// The page reached after three steps must show a stage labelled 50.
			Assert.Contains("StageLabel: 50", game.Do("screen"));
			game.Do("call GameMain.ClickPrevWorldMap");
			game.Do("wait 0.3");
			Assert.Equal(-716 * 2, dm.GM.WorldmapTrans.localPosition.x, 1);
			// 가운데 온 셀(21~30)의 월드 색으로 배경이 바뀐다.
			Assert.Equal(EvriRen.Util.hexToColor(CommonHeader.WorldmapBackColor[0]), dm.GM.WorldMapBackground.color);

			dm.m_nLastPlayWave = 15;
			// With wave 15 the last played, stage 20 is refused, leaving the selected wave at 1,
			// while stage 12 is taken and the wave label reads 12WAVE.
			Tap<StageObject>(game, s => s.mStageIndex == 20, "StageClick");
			Assert.Equal(1, dm.m_nSelectWave);
			Tap<StageObject>(game, s => s.mStageIndex == 12, "StageClick");
			Assert.Equal(12, dm.m_nSelectWave);
			Assert.Contains("m_WaveCountLabel: 12WAVE", game.Do("screen"));
		}
	}

	[Fact]
	public void StageMissionRewardIsClaimedOnce()
	{
		using (TestGame game = new TestGame())
		{
			DataManager dm = DataManager.instance;
			DefineStruct.StageInfo stage = dm.GetWorldMapStageInfo(0);
			// Setting the clear count to the first condition makes mission 0 of stage index 0
			// claimable.
			stage.nStageClearCount = stage.StageRewardCondition[0];
			// Clicking stage 1 fills the mission objects for that stage.
			Tap<StageObject>(game, s => s.mStageIndex == 1, "StageClick");
			StageMissionObject mission = dm.GM.StageMissionObjects[0];
			Assert.True(mission.RewardButton.activeSelf);

			long gold = dm.m_nGold, stone = dm.m_nMagicStone;
			game.Do("call StageMissionObject#0.RewardButtonClick");
			// The reward goes to gold or magic stone by StageRewardType, and the amount must match
			// exactly.
			Assert.Equal(stage.StageRewardValue[0], (stage.StageRewardType[0] == StageRewardType.Gold) ? dm.m_nGold - gold : dm.m_nMagicStone - stone);
			Assert.True(mission.CompleteObject.activeSelf && !mission.RewardButton.activeSelf);
			game.Do("call StageMissionObject#0.RewardButtonClick");
			// The second click must add nothing: gold plus stone stays at the earlier total plus
			// one reward.
			Assert.Equal(gold + stone + stage.StageRewardValue[0], dm.m_nGold + dm.m_nMagicStone);
		}
	}

	[Fact]
	public void AchievementIsToastedClaimedAndMovesToItsNextOrder()
	{
		using (TestGame game = new TestGame())
		{
			DataManager dm = DataManager.instance;
			dm.m_nLastPlayWave = 10;
			DefineStruct.AchievementInfo first = dm.m_vAchievementData[AchievementConditionType.CharacterUpgrade];
			// One upgrade short of the first order's max, so the tap below completes it and its
			// toast shows the quoted name with Common_Complete.
			dm.m_nCharacterUpgradeCount = (int)first.nRewardConditionCountMax - 1;
			Tab(game, "Character", "ClickCharacterStatButton");
			Tap<CharacterStatCellObject>(game, c => c.eStatType == HeroStatType.Att, "UpgradeButtonClick");
			game.Do("wait 0.1");
			Assert.Contains("\"" + Text(first.strName) + "\" " + Text("Common_Complete"), game.Do("screen"));

			Tab(game, "Achievement", "ClickAchievementButton");
			Func<AchievementCellObject, bool> trainee = c => c.eConditionType == AchievementConditionType.CharacterUpgrade;
			Assert.True(Cell(trainee).RewardButton.activeSelf);
			long gold = dm.m_nGold, stone = dm.m_nMagicStone;
			Tap(game, trainee, "RewardButtonClick");
			// The reward goes to magic stone or gold by eRewardType.
			Assert.Equal(first.nRewardCount, first.eRewardType == AchievementRewardType.MAGICSTONE ? dm.m_nMagicStone - stone : dm.m_nGold - gold);
			// After the claim the entry for CharacterUpgrade holds the next order, one above the
			// first.
			DefineStruct.AchievementInfo next = dm.m_vAchievementData[AchievementConditionType.CharacterUpgrade];
			Assert.Equal(first.nOrder + 1, next.nOrder);
			game.Do("wait 0.1");
			// The count label shows the old max over the next order's max, and the reward button
			// is hidden until that is reached.
			Assert.Equal(first.nRewardConditionCountMax + "/" + next.nRewardConditionCountMax, Cell(trainee).CountLabel.text);
			Assert.False(Cell(trainee).RewardButton.activeSelf);

			// 마지막 단계를 받으면 더 나아가지 않고 완료로 남는다.
			int orders = dm.vAchievementInfo.Count(a => a.nIndex == (int)AchievementConditionType.CharacterUpgrade);
			// Each pass fills the count to the current order's max and claims it, walking through
			// the remaining orders.
			for (int order = next.nOrder; order <= orders; order++)
			{
				Assert.False(dm.m_vAchievementData[AchievementConditionType.CharacterUpgrade].bCompleteFlag);
				dm.m_nCharacterUpgradeCount = (int)dm.m_vAchievementData[AchievementConditionType.CharacterUpgrade].nRewardConditionCountMax;
				dm.GetAchievementReward(AchievementConditionType.CharacterUpgrade);
			}
			Assert.True(dm.m_vAchievementData[AchievementConditionType.CharacterUpgrade].bCompleteFlag);
			// The completion count is expected one below the number of orders.
			Assert.Equal(orders - 1, dm.m_nAchievementCompleteCount);
			game.Do("wait 0.1");
			Assert.True(Cell(trainee).CompleteObject.activeSelf && !Cell(trainee).RewardButton.activeSelf);
			// 칭호: 마지막 칭호가 요구하는 완료 수에 이르면 마지막 칭호에 머문다.
			dm.m_nAchievementCompleteCount = dm.vAchievementTitleInfo.Last().nNeedAchievementCount;
			// Same checks reference identity: the last title object itself must be returned.
			Assert.Same(dm.vAchievementTitleInfo.Last(), dm.GetAchievementTitle());
		}
	}

	[Fact]
	public void StoryQuestCompletesIntoTheGoldBonusAndGoesToItsWave()
	{
		using (TestGame game = new TestGame())
		{
			DataManager dm = DataManager.instance;
			Tab(game, "Story", "ClickStoryButton");
			// Only the counter is set; the 0.1 second wait lets the running game mark the story
			// complete.
			dm.m_vStoryData[0].nWantedNowCount = dm.m_vStoryData[0].nWantedMaxCount;
			game.Do("wait 0.1");
			Assert.True(dm.m_vStoryData[0].bCompleteFlag);
			// StoryGoldBonus must equal nBonusGold to three decimals.
			Assert.Equal(dm.m_vStoryData[0].nBonusGold, dm.StoryGoldBonus(), 3);
			Assert.Contains("ConditionCountLabel: " + Text("StoryCompleteMent2"), game.Do("screen"));
			long gold = dm.m_nGold;
			dm.AddGold(1000);
			// AddGold adds the amount plus the bonus share, truncated by the int cast: with a
			// bonus of 0.05, 1000 gold gives 1050.
			Assert.Equal(1000 + (int)(1000 * dm.m_fStoryGoldBonus), dm.m_nGold - gold);

			dm.m_nLastPlayWave = dm.m_nSelectWave = 15;
			Tap<StoryCellObject>(game, c => c.NameLabel.text == Text(dm.m_vStoryData[0].strTitleText), "GoWave");
			// GoWave on the completed story must set the result type to TELEPORT.
			Assert.Equal(GameResultType.TELEPORT, dm.m_eGameResultType);

			Tab(game, "Equipment", "ClickEquipmentButton");
			// The equipment page must show the story's bonus as a percentage.
			Assert.Contains("StoryCompleteAccPercentLabel: " + dm.m_vStoryData[0].nBonusGold + "%", game.Do("screen"));
			game.Do("call GameMain.ClickPlayStart");
			game.Do("wait 1.2");
			// After play starts and 1.2 seconds pass, the wave now playing must be 1.
			Assert.Equal(1, dm.m_nNowWave);
		}
	}

	[Fact]
	public void TutorialStartsAfterTheWelcomeStoryOfANewGame()
	{
		using (TestGame game = new TestGame())
		{
			// Nine seconds are given for the welcome story of a new game to appear.
			game.Do("wait 9");
			game.Do("call StoryPopup.NextStory");
			game.Do("wait 0.3");
			Assert.Contains("TextLabel: " + Text("Tutorial_Step0"), game.Do("screen"));
			// After the story, tutorial step 0 shows and the tutorial flag is on; starting play
			// turns it off and records progress 1.
			Assert.True(TutorialManager.instance.TutorialFlag);
			game.Do("call GameMain.ClickPlayStart");
			Assert.False(TutorialManager.instance.TutorialFlag);
			Assert.Equal(1, DataManager.instance.m_nTutorialProgress);
		}
	}

	[Fact]
	public void CostsRiseWithLevel()
	{
		using (TestGame game = new TestGame())
		{
			DataManager dm = DataManager.instance;
			// The loop steps the enum from Att to Heal, so it covers every value between them.
			for (HeroStatType type = HeroStatType.Att; type <= HeroStatType.Heal; type++)
			{
				int cost = dm.GetHeroStatToUpgradeCostData(type, 0);
				// Gold is set to exactly the cost, so a level-up must leave 0 and the next cost
				// must be higher.
				dm.m_nGold = cost;
				dm.CharacterStatLevelUp(type);
				Assert.True(dm.GetHeroStatToUpgradeCostData(type, 0) > cost, type.ToString());
				Assert.Equal(0, dm.m_nGold);
			}
			// 레벨 2 에서 다음 두 단계의 값, 그리고 첫 단계에 모자란 골드로는 0 단계.
			int next = dm.GetHeroStatToUpgradeCostData(HeroStatType.Att, 0);
			// GetHowManyGoldStatUpgrade for 2 steps must be the sum of the next two step costs.
			Assert.Equal(next + dm.GetHeroStatToUpgradeCostData(HeroStatType.Att, 1), dm.GetHowManyGoldStatUpgrade(HeroStatType.Att, 2));
			// One gold short of the next step buys 0 steps.
			Assert.Equal(0, dm.GetHowManyStatUpgradeToGold(HeroStatType.Att, next - 1));

			// The first buy unlocks the drone; its cost is read after that, so the second buy
			// shows a level-up raising the price.
			dm.BuyMiniDrone(MiniDroneType.Drone0);
			int droneCost = dm.GetMiniDroneLevelUpCost(MiniDroneType.Drone0, 0);
			dm.BuyMiniDrone(MiniDroneType.Drone0);
			Assert.True(dm.GetMiniDroneLevelUpCost(MiniDroneType.Drone0, 0) > droneCost);

			int fairyCost = dm.GetFairyUpgradePrice(FairyType.Healer, 0);
			dm.LevelupFairy(FairyType.Healer, 0);
			Assert.True(dm.GetFairyUpgradePrice(FairyType.Healer, 0) > fairyCost);

			int need = dm.GetEquipToIndex(0).nMaterialNeedCount;
			dm.UpgradeEquip(EquipmentType.Weapon);
			Assert.True(dm.GetEquipToIndex(0).nMaterialNeedCount > need);
			// The rune cost table must rise from its first entry to its second.
			Assert.True(dm.GetRuneDataList(RuneType.Attack)[1].nCost > dm.GetRuneDataList(RuneType.Attack)[0].nCost);
		}
	}

	[Fact]
	public void PurchasesAreRefusedWhenGoldGemsOrRunesAreShort()
	{
		using (TestGame game = new TestGame())
		{
			DataManager dm = DataManager.instance;
			dm.m_nLastPlayWave = 40;
			// With no gold, tapping the locked drone must leave it locked.
			dm.m_nGold = 0;
			Tab(game, "Drone", "ClickSkillStatButton");
			Tap<DroneCellObject>(game, c => c.mDroneInfo.eDroneType == MiniDroneType.Drone0, "DroneUpgrade");
			Assert.False(dm.GetMiniDroneUnlockFlag(MiniDroneType.Drone0));
			// BuyMiniDrone is called directly before the plus drone is tried with no magic stone,
			// which must fail and open GotoStorePopup.
			dm.BuyMiniDrone(MiniDroneType.Drone0);
			Tap<DroneCellObject>(game, c => c.mDroneInfo.eDroneType == MiniDroneType.DronePlus0, "DroneUpgrade");
			Assert.False(dm.GetMiniDroneUnlockFlag(MiniDroneType.DronePlus0));
			game.Do("wait 0.1");
			Assert.Contains("popup GotoStorePopup(Clone)", game.Do("screen"));

			Tab(game, "Skill", "ClickSkillStatButton");
			DefineStruct.HeroSkillData headshot = dm.m_vHeroSkillData[(int)SkillType.SuperAttack];
			bool unlocked = headshot.bSkillUnlockStateFlag;
			int level = headshot.nSkillLevel;
			// With no gold, the skill's unlock state and level must stay as they were.
			Tap<SkillCellObject>(game, c => c.m_SkilLiveData.nIndex == (int)SkillType.SuperAttack, "SkillUpgrade");
			Assert.Equal(unlocked, headshot.bSkillUnlockStateFlag);
			Assert.Equal(level, headshot.nSkillLevel);

			game.Do("call SkillTabScript.PassiveTab");
			// The fairy is bought directly, so the refused upgrade is checked from level 1.
			dm.FairyBuy(FairyType.Healer, 1);
			Tap<FairyCellObject>(game, c => c.NameLabel.text == Text(dm.vHealerFairyInfo[1].strName), "UpgradeButtonClick");
			Assert.Equal(1, dm.GetFairyNowLevel(FairyType.Healer, 1));

			// Four Escape runes are too few: level and count stay, and no gold is spent.
			dm.AddRune(RuneType.Escape, 4);
			game.Do("call GameMain.ClickRunePopup");
			game.Do("call RunePopup.LevelUpClick Escape");
			Assert.Equal(0, dm.m_vRuneInfoList[RuneType.Escape].nRuneLevel);
			Assert.Equal(4, dm.m_vRuneInfoList[RuneType.Escape].nRuneCount);
			Assert.Equal(0, dm.m_nGold);
		}
	}

	[Fact]
	public void MaxLevelsStopUpgrades()
	{
		using (TestGame game = new TestGame())
		{
			DataManager dm = DataManager.instance;
			// Storage is set to the last index of the shield table, so the shield is at max: the
			// label shows the max text and the button is hidden.
			dm.m_vEquipStorage[EquipmentType.Shield] = dm.GetEquipDataCount(EquipmentType.Shield) - 1;
			dm.SetDropItem(2, 100000);
			Tab(game, "Equipment", "ClickEquipmentButton");
			EquipmentCellObject shield = Cell<EquipmentCellObject>(c => c.eEquipType == EquipmentType.Shield);
			Assert.Equal(Text("SkillUpgradeMaxText"), shield.MaterialCountLabel.text);
			Assert.False(shield.UpgradeButton.activeSelf);
			Tap<EquipmentCellObject>(game, c => c.eEquipType == EquipmentType.Shield, "UpgradeButtonClick");
			// A tap at max must leave all 100000 materials.
			Assert.Equal(100000, dm.GetDroptItemCount(2));

			dm.m_nGold = 100000000;
			// At max level the fairy can't upgrade, its price is 0, its button is hidden, and a
			// tap spends no gold.
			dm.MaxLevelUpFairy(FairyType.Attaker, 0);
			Assert.False(dm.GetFairyPossibleUpgrade(FairyType.Attaker, 0));
			Assert.Equal(0, dm.GetFairyUpgradePrice(FairyType.Attaker, 0));
			Tab(game, "Skill", "ClickSkillStatButton");
			game.Do("call SkillTabScript.PassiveTab");
			Func<FairyCellObject, bool> first = c => c.NameLabel.text == Text(dm.vAttackerFairyInfo[0].strName);
			Assert.False(Cell(first).UpgradeButton.activeSelf);
			Tap(game, first, "UpgradeButtonClick");
			Assert.Equal(100000000, dm.m_nGold);

			int top = dm.GetRuneDataList(RuneType.Heal).Count;
			// The rune level is set to the table's count, so even 100000 runes can't raise it, and
			// label 4 shows the max text.
			dm.m_vRuneInfoList[RuneType.Heal].nRuneLevel = top;
			dm.AddRune(RuneType.Heal, 100000);
			Assert.False(dm.isPossibleRuneLevelup(RuneType.Heal));
			game.Do("call GameMain.ClickRunePopup");
			Assert.Contains("RuneCountLabels[4]: " + Text("SkillUpgradeMaxText"), game.Do("screen"));
		}
	}
}
