/*
 * Play tests: a wave from the Play button to its end (spawns, taps, skills, drops, clear, loss,
 * revives, escape, potion, treasure, AI, pause) and the boss stage, each driven through the methods
 * its button calls; then the rules they rest on (damage and critical, drops, wave counters, tickets,
 * skill uses per wave). The engine runs at wall-clock pace, so the waits stay short.
 */
using System;
using System.Linq;
using System.Reflection;
using DefineEnum;
using DefineStruct;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the booted game through TestGame.Do commands ("call", "wait", "press", "screen") and
/// reads results from DataManager.instance and its GameMain, so each test checks both state fields
/// and the text the screen command prints. xUnit builds a new PlayTests per fact, so each test gets
/// its own TestGame, which Dispose releases. The helpers StartWave, KillAll, Touch and HeroFalls
/// set up the state a button expects and then call the method that button calls. Waits let the
/// engine's frames advance timers at real speed. A test that switches the AI on switches it off
/// again in finally.
/// </summary>
public class PlayTests : IDisposable
{
	TestGame game = new TestGame();
	/// <summary>
	/// These getters read the singletons on every access, so they follow whatever instances the
	/// running game holds at that moment.
	/// </summary>
	DataManager DM { get { return DataManager.instance; } }
	GameMain GM { get { return DataManager.instance.GM; } }
	/// <summary>
	/// Reads index 0 of HeroManager on each access; the tests treat that entry as the hero.
	/// </summary>
	HeroObject Hero { get { return DataManager.instance.HeroManager[0]; } }

	public void Dispose()
	{
		game.Dispose();
	}

	// The player has reached `last` and picks `wave` on the world map, then taps Play: the shutter
	// closes for a second and the wave starts; the first monsters come one second later.
	void StartWave(int wave, int last = 0)
	{
		// Progress is kept at least as far as the picked wave: StartWave(2, 3) sets last 3 and
		// select 2, and StartWave(10) sets both to 10.
		DM.m_nLastPlayWave = Math.Max(wave, last);
		DM.m_nSelectWave = wave;
		game.Do("call GameMain.ClickPlayStart");
		// 2.4 s covers the shutter second and the first spawn a second later, with margin;
		// PlayStartsTheSelectedWave already sees PLAY at 1.2 s.
		game.Do("wait 2.4");
	}

	// Every live monster takes a blow that kills it, as a hero's shot would.
	void KillAll()
	{
		// A copy is looped over, so any change DamageMonster makes to MonsterManager does not
		// break the loop; 1e9f is more than any HP these tests meet.
		foreach (MonsterObject monster in DM.MonsterManager.ToArray())
			monster.DamageMonster(HeroAttackMethodType.All, 1e9f);
	}

	// A finger goes down on (true) or up from (false) a touch button, as NGUI's OnPress tells it.
	void Touch<T>(bool down) where T : Component
	{
		// OnPress is non-public, so it is found and invoked by reflection on the first live T;
		// Invoke fails if no such component is in the scene.
		typeof(T).GetMethod("OnPress", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(UnityEngine.Object.FindObjectOfType<T>(), new object[] { down });
	}

	// The hero falls as under a monster's last blow; the revive offer opens.
	void HeroFalls()
	{
		// HP 0 and the DYING state are both set, as a killing blow leaves them; the half-second
		// wait lets the frame loop open the revive offer.
		Hero.Stat.HP = 0;
		Hero.Stat.CharacterState = CharacterState.DYING;
		game.Do("wait 0.5");
		Assert.Contains("popup ContinuePopup", game.Do("screen"));
	}

	[Fact]
	public void PlayStartsTheSelectedWave()
	{
		// The fields are set by hand instead of through StartWave, so the loading state can be
		// checked halfway through the shutter.
		DM.m_nLastPlayWave = 3;
		DM.m_nSelectWave = 3;
		game.Do("call GameMain.ClickPlayStart");
		game.Do("wait 0.5");
		Assert.Equal(GameState.SingleLoading, DM.m_eGameState);

		// 0.5 + 0.7 = 1.2 s in total: the shutter has opened and wave 3 is in play, with nothing
		// killed yet.
		game.Do("wait 0.7");
		string screen = game.Do("screen");
		Assert.Equal(GameState.PLAY, DM.m_eGameState);
		Assert.Equal(3, DM.m_nNowWave);
		Assert.Contains("StageNavigatorLabel: 3Wave", screen);
		Assert.Contains("StageZombieCountLabel: 0 / 2", screen);
	}

	[Fact]
	public void AWavePlaysItselfWithMonstersDronesAndMines()
	{
		// Unlocking the mine skill and the first drone lets both act on their own during the wave.
		DM.m_vHeroSkillData[(int)SkillType.Mine].bSkillUnlockStateFlag = true;
		DM.m_vDroneInfoList[MiniDroneType.Drone0].bDroneUnlockFlag = true;
		// The first drone starts to bob 0.2 s after the wave is set up; till then it stays where
		// the setup puts it, as a second setup does once it bobs already.
		GM.WaveInit();
		Vector3 placed = GM.MiniDroneObjects[0].transform.localPosition;
		GM.WaveInit();
		Assert.Equal(placed, GM.MiniDroneObjects[0].transform.localPosition);
		StartWave(10);
		// Wave 10 starts with three monsters on the field.
		Assert.Equal(3, DM.MonsterManager.Count);
		float x = DM.MonsterManager[0].Monstertransform.localPosition.x;

		game.Do("wait 1.5");
		// Monsters walk toward smaller x, so a smaller x after 1.5 s shows they are moving.
		Assert.True(DM.MonsterManager[0].Monstertransform.localPosition.x < x);
		Assert.Equal(SpotPointState.Ing, GM.eSpotPointState);
		int mines = DM.HeroMineNowIndex;
		// Setting the last mine time back by MineCreateTime makes a mine due at once, so the 2 s
		// wait adds exactly one.
		DM.CreateMineTime = DM.TotalPlayTime - CommonHeader.MineCreateTime;
		game.Do("wait 2");
		Assert.Equal(mines + 1, DM.HeroMineNowIndex);
		Assert.True(GM.MiniDroneObjects[0].activeSelf);
		Assert.True(DM.mMiniDroneAttackPossibleCount >= 1);
		// Either a wounded monster or a kill shows that the helpers did attack.
		Assert.True(DM.MonsterManager.Any(m => m.Stat.HP < m.Stat.HPMax) || DM.m_nWaveinDieMonsterCount > 0);

		// The helicopter's and a drone's straight missile, both at a monster already down, end
		// where it stood.
		MonsterObject down = DM.MonsterManager.Last();
		Vector3 at = down.Monstertransform.localPosition;
		// HP 0 marks the target as down while it stays in MonsterManager.
		down.Stat.HP = 0;
		BonusMissile[] missiles = { DM.GetNowBonusMissile(), DM.GetNowMiniDroneMissile() };
		foreach (BonusMissile missile in missiles)
			missile.transform.localPosition = GM.AttackerFairy.transform.localPosition;
		missiles[0].ShootMissile(down, false);
		missiles[1].ShootDirectMissile(down, false, 3, false);
		game.Do("wait 1");
		foreach (BonusMissile missile in missiles)
			Assert.True(Math.Abs(missile.transform.localPosition.x - at.x) < 0.2f && Math.Abs(missile.transform.localPosition.y - at.y) < 0.2f);
	}

	[Fact]
	public void TappingTheLeftSideShootsTheNearestMonster()
	{
		StartWave(10);
		game.Do("wait 1.5");
		// The target is taken before the tap, so the check is on the monster the shot should go
		// for.
		MonsterObject target = DM.GetNearMonsterObject();
		Assert.NotNull(target);

		game.Do("press AttackButtonScript");
		Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<HeroMissile>());
		game.Do("wait 0.5");
		Assert.True(target.Stat.HP < target.Stat.HPMax);
	}

	[Fact]
	public void TappingTheRightSideHealsTheHero()
	{
		StartWave(10);
		Hero.Stat.HP = 50;
		game.Do("press HealButtonScript");
		// One heal adds the hero's heal level value to 50; this assumes 50 plus that value stays
		// under HPMax.
		Assert.Equal(50 + DM.GetHeroStatToLevel(HeroStatType.Heal), Hero.Stat.HP);

		// Starting one point short, the heal stops at HPMax instead of going past it.
		Hero.Stat.HP = Hero.Stat.HPMax - 1;
		game.Do("wait 0.3");
		game.Do("press HealButtonScript");
		Assert.Equal(Hero.Stat.HPMax, Hero.Stat.HP);

		// One side tapped while the other is held: the held side goes on when the tap ends.
		Touch<AttackButtonScript>(true);
		Touch<HealButtonScript>(true);
		Touch<HealButtonScript>(false);
		Assert.Equal(GameTouchState.Attack, DM.m_eGameTouchState);
		// The other order: heal held, attack tapped and let go, and healing goes on.
		Touch<AttackButtonScript>(false);
		Touch<HealButtonScript>(true);
		Touch<AttackButtonScript>(true);
		Touch<AttackButtonScript>(false);
		Assert.Equal(GameTouchState.Heal, DM.m_eGameTouchState);
	}

	[Fact]
	public void KillingTheLastMonsterClearsTheWaveAndOpensTheNext()
	{
		StartWave(1);
		KillAll();
		// After wave 1 the label reads 3 / 3, all three monsters killed, and progress moves on to
		// wave 2.
		Assert.Contains("StageZombieCountLabel: 3 / 3", game.Do("screen"));
		Assert.Equal(GameState.WINCEREMONY, DM.m_eGameState);
		Assert.Equal(2, DM.m_nLastPlayWave);

		// Six seconds cover the win ceremony; the gold ends above 10000, the amount
		// DropsFlyIntoTheirCounters starts from (10000 + 120 = 10120).
		game.Do("wait 6");
		Assert.Equal(GameState.WAIT, DM.m_eGameState);
		Assert.True(DM.m_nGold > 10000);
		Assert.Contains("WaveLabel: 2WAVE", game.Do("screen"));
	}

	[Fact]
	public void LosingAWaveShowsTheLoseCeremonyThenAPackageOffer()
	{
		StartWave(50);
		// A stun that ends after the fall does not raise the hero again.
		Hero.SetHeroStun();
		HeroFalls();
		// OK on the revive offer declines the revive, so the wave is lost.
		game.Do("call ContinuePopup.OkClick");
		game.Do("wait 3");
		Assert.Equal(GameState.LOSEEREMONING, DM.m_eGameState);
		// Stage info is indexed from zero, so wave 50's failure is counted at 49, as wave 2's
		// clear is counted at 1 further down.
		Assert.Equal(1, DM.GetWorldMapStageInfo(49).nStageFailedCount);
		Assert.Equal(50, DM.m_nLastPlayWave);

		// 3 + 4.6 = 7.6 s in total, the single wait the second run uses below.
		game.Do("wait 4.6");
		Assert.Equal(GameState.WAIT, DM.m_eGameState);
		Assert.Contains("popup PackagePopup", game.Do("screen"));

		// all gear near the top and helicopter packs 1 and 4 bought: no package qualifies, none is offered
		DormeBex.PopupManager.instance.CloseAllPopup();
		for (EquipmentType type = EquipmentType.Weapon; type <= EquipmentType.Helmet; type++)
			DM.m_vEquipStorage[type] = DM.GetEquipDataCount(type) - 4;
		DM.vAttackerFairyInfo[1].ePurchaseState = DM.vAttackerFairyInfo[4].ePurchaseState = FairyState.Open;
		StartWave(50);
		HeroFalls();
		game.Do("call ContinuePopup.OkClick");
		game.Do("wait 7.6");
		Assert.Equal(GameState.WAIT, DM.m_eGameState);
		Assert.DoesNotContain("popup PackagePopup", game.Do("screen"));
	}

	[Fact]
	public void AutoNextCountsDownFiveSecondsThenStartsTheWave()
	{
		// At 1.5 s the five-second countdown reads 4; after 5.5 s in total the wave is in play.
		game.Do("call GameMain.NextWaveButtonProcess");
		game.Do("wait 1.5");
		Assert.Contains("AutoCountLabel: 4", game.Do("screen"));

		game.Do("wait 4");
		Assert.Equal(GameState.PLAY, DM.m_eGameState);

		game.Do("call GameMain.AutoUnCheck");
		Assert.False(DM.AutoNextFlag);
	}

	[Fact]
	public void RetryAndPreviousRestartTheSelectedWave()
	{
		StartWave(10);
		DM.MonsterManager[0].DamageMonster(HeroAttackMethodType.All, 1e9f);
		// Killing one monster makes the wave's kill counter 1, which a retry must reset to 0.
		Assert.Equal(1, DM.m_nWaveinDieMonsterCount);

		game.Do("call GameMain.ReTryButtonProcess");
		game.Do("wait 0.1");
		Assert.Equal(GameState.PLAY, DM.m_eGameState);
		Assert.Equal(0, DM.m_nWaveinDieMonsterCount);
		Assert.Equal(Hero.Stat.HPMax, Hero.Stat.HP);

		// PrevButtonProcess starts whatever wave is selected, here 9, again with three monsters.
		DM.m_nSelectWave = 9;
		game.Do("call GameMain.PrevButtonProcess");
		game.Do("wait 1.2");
		Assert.Equal(9, DM.m_nNowWave);
		Assert.Equal(3, DM.MonsterManager.Count);
	}

	[Fact]
	public void ReviveWithGemsCostsTwentyAndSendsAShortPlayerToTheStore()
	{
		StartWave(10);
		HeroFalls();
		// With too few gems the store offer opens and the hero stays down at HP 0.
		game.Do("call ContinuePopup.MagicStoneRevivalClick");
		Assert.Contains("popup GotoStorePopup", game.Do("screen"));
		Assert.Equal(0, Hero.Stat.HP);

		DM.m_nMagicStone = 25;
		// 25 gems minus the revive's 20 leaves 5.
		game.Do("call ContinuePopup.MagicStoneRevivalClick");
		Assert.Equal(5, DM.m_nMagicStone);
		Assert.Equal(Hero.Stat.HPMax, Hero.Stat.HP);
		// 되살아난 뒤에는 쓰러질 때 걸어 둔 패배가 오지 않는다.
		game.Do("wait 5");
		Assert.Equal(GameState.PLAY, DM.m_eGameState);
		Assert.DoesNotContain("popup ContinuePopup", game.Do("screen"));
	}

	[Fact]
	public void FreeReviveWorksOnceAndTheRevivalFairyRevivesByItself()
	{
		StartWave(10);
		HeroFalls();
		game.Do("call ContinuePopup.FreeRevivalClick");
		Assert.Equal(Hero.Stat.HPMax, Hero.Stat.HP);
		HeroFalls();
		// A second free revive in the same wave does nothing: HP stays 0.
		game.Do("call ContinuePopup.FreeRevivalClick");
		Assert.Equal(0, Hero.Stat.HP);

		// Buying healer fairy 2 and rebuilding the fairy abilities lets the DYING state alone
		// bring the hero back within 0.1 s.
		DM.vHealerFairyInfo[2].ePurchaseState = FairyState.Open;
		DM.FairyAbilityInitialize();
		Hero.Stat.CharacterState = CharacterState.DYING;
		game.Do("wait 0.1");
		Assert.Equal(Hero.Stat.HPMax, Hero.Stat.HP);
		Assert.True(DM.m_bHeroRevivalFlag);
		Assert.True(DM.mEmergencyFlag);
	}

	[Fact]
	public void ThePotionRefillsHpForThreeThenTwoThenOneGem()
	{
		StartWave(10);
		DM.m_nMagicStone = 10;
		int[] left = { 7, 5, 4 };
		string[] labels = { "x2", "x1", "x1" };
		// The cost falls by one per use: 10 - 3 = 7, 7 - 2 = 5, 5 - 1 = 4.
		for (int i = 0; i < 3; ++i)
		{
			Hero.Stat.HP = 10;
			game.Do("call GameMain.MagicPosionClick");
			Assert.Equal(Hero.Stat.HPMax, Hero.Stat.HP);
			Assert.Equal(left[i], DM.m_nMagicStone);
			Assert.Equal(labels[i], GM.PosionLabel.text);
		}
	}

	[Fact]
	public void EmergencyEscapeSpendsATicketAndPushesTheMonstersBack()
	{
		StartWave(10);
		// With no ticket the escape does nothing and the flag stays off.
		game.Do("call GameMain.EmergencyEscape");
		Assert.False(DM.mEmergencyFlag);

		DM.EmergencyEscapeTicket = 1;
		DM.EmergencyEscapeRefesh();
		float x = DM.MonsterManager[0].Monstertransform.localPosition.x;
		game.Do("call GameMain.EmergencyEscape");
		game.Do("wait 0.1");
		Assert.Equal(0, DM.EmergencyEscapeTicket);
		Assert.Contains("EmergencyMoneyCountLabel: x0", game.Do("screen"));
		Assert.True(DM.mEmergencyFlag);
		// Monsters are pushed back toward larger x.
		Assert.True(DM.MonsterManager[0].Monstertransform.localPosition.x > x);

		long hp = Hero.Stat.HP;
		// While the escape flag is set, a 50-point blow leaves the hero's HP unchanged.
		DM.AttackHeroToMonster(50, DM.MonsterManager[0]);
		Assert.Equal(hp, Hero.Stat.HP);
	}

	[Fact]
	public void EachSkillButtonDoesItsSkill()
	{
		StartWave(36);
		// At wave 36 no skill button shows its lock text, so every skill can be used.
		Assert.DoesNotContain("Opens after wave", game.Do("screen"));
		DM.m_fWaveStartTime = 6f;
		game.Do("wait 1.5");
		// Wave 36 has five monsters on the field after 1.5 s.
		Assert.Equal(5, DM.MonsterManager.Count);
		SkillButton[] buttons = GM.SkillButtonObject;

		buttons[(int)SkillType.SuperAttack].UseSkill();
		Assert.True(DM.m_vHeroSkillData[(int)SkillType.SuperAttack].bSkillUseFlag);

		buttons[(int)SkillType.AttackSpeedUp].UseSkill();
		Assert.True(DM.m_vHeroSkillData[(int)SkillType.AttackSpeedUp].bSkillUseFlag);

		buttons[(int)SkillType.AreaOfEffectFreeze].UseSkill();
		game.Do("wait 0.8");
		float x = DM.MonsterManager[4].Monstertransform.localPosition.x;
		long[] hp = DM.MonsterManager.Select(m => m.Stat.HP).ToArray();

		buttons[(int)SkillType.AreaOfEffectAttack].UseSkill();
		game.Do("wait 1");
		// Frozen monster 4 holds its x through the grenade's second, and at least four of the five
		// lose HP.
		Assert.Equal(x, DM.MonsterManager[4].Monstertransform.localPosition.x);
		Assert.True(DM.MonsterManager.Where((m, i) => m.Stat.HP < hp[i]).Count() >= 4);
		// Each skill has one use in this wave, so every button reads 0 after its use.
		Assert.All(buttons, b => Assert.Equal("0", b.SkillCountLabel.text));

		// Waiting AttackSpeedUp's ability value in seconds ends the skill, so that value acts as
		// its length.
		game.Do("wait " + DM.m_vHeroSkillData[(int)SkillType.AttackSpeedUp].fSkillAbility);
		Assert.False(DM.m_vHeroSkillData[(int)SkillType.AttackSpeedUp].bSkillUseFlag);
	}

	[Fact]
	public void AutoSkillUsesEachReadySkill()
	{
		StartWave(10);
		game.Do("call GameMain.AutoSkillCheck");
		// Within 0.1 s the auto skill has spent the one headshot and armed it.
		game.Do("wait 0.1");
		Assert.Equal(0, DM.HeadShotCount);
		Assert.True(DM.m_vHeroSkillData[(int)SkillType.SuperAttack].bSkillUseFlag);
		// A second call switches auto skill off again.
		game.Do("call GameMain.AutoSkillCheck");
		Assert.False(DM.AutoSkillCheckFlag);

		// The hero's next shot takes the armed headshot, even a shot that kills the monster at the hero.
		DM.MonsterAttackList.Add(DM.MonsterManager[0]);
		// A 1 HP monster in the attack list dies from the shot, and the headshot must still be
		// spent on it.
		DM.MonsterManager[0].Stat.HP = 1;
		Hero.RunEvent(null, 0, new Spine.Event(null, 0, 2));
		Assert.False(DM.m_vHeroSkillData[(int)SkillType.SuperAttack].bSkillUseFlag);
	}

	[Fact]
	public void DropsFlyIntoTheirCounters()
	{
		StartWave(25);
		// The item count before the drop; the drop must add exactly one.
		int items = DM.m_vHeroItemData[1].nItemCount;
		// Setting the weapon time back by its cooldown lets this item drop at once.
		DM.CreateWeaponEquipTime = DM.TotalPlayTime - CommonHeader.EquipWeaponCreateTime;
		Vector3 at = DM.MonsterManager[0].Monstertransform.localPosition;
		DM.CreateCoin(at, 120, 0);
		DM.CreateItem(at, 1, 0, 0);
		DM.CreateRune(at, RuneType.Attack, 1, 0);
		// A negative time one cooldown long makes a ticket due; wave 25 is past the ticket limit.
		DM.CreateTicketTime = -CommonHeader.BossTicketCreateTime;
		DM.CreateTicket(at, 1, 0);
		game.Do("wait 2.5");

		// The start gold 10000 plus the 120 coin drop gives 10120, shown with a thousands comma.
		Assert.Equal(10120, DM.m_nGold);
		Assert.Equal(items + 1, DM.m_vHeroItemData[1].nItemCount);
		Assert.Equal(1, DM.m_vRuneInfoList[RuneType.Attack].nRuneCount);
		Assert.Equal(1, DM.BossTicket);
		Assert.Contains("m_GoldCountLabel: 10,120", game.Do("screen"));
	}

	[Fact]
	public void TheTreasureBoxOpensIntoTheLastWavesGold()
	{
		DM.GameLoseTreasureBoxFlag = true;
		// The lose flag and the timer make a treasure box due in the next wave.
		DM.CreateTreasureTime = CommonHeader.TreasureCreateTime;
		DM.m_nLastPlayWave = 4;
		DM.m_nSelectWave = 4;
		game.Do("call GameMain.ClickPlayStart");
		game.Do("wait 1.2");
		// Jumping the spawn index to the treasure number makes the box appear in the next second.
		DM.m_nMonsterCreatedIndex = CommonHeader.GetInstance().TreasureActiveMonsterNumber;
		game.Do("wait 1");

		game.Do("call TreasureObject.OnClick");
		Assert.Contains("popup TreasurePopup", game.Do("screen"));
		game.Do("call TreasurePopup.OkClick");
		game.Do("wait 2.5");
		// The box pays exactly the last wave's total gold on top of the start gold 10000.
		Assert.Equal(10000 + DM.GetLastWaveTotalGold(), DM.m_nGold);
	}

	[Fact]
	public void AiPlayTurnsOnAutoNextAndAutoSkillAndUpgradesStats()
	{
		// AI 의 스킬 강화: 매번 지금 살 수 있는 가장 싼 골드 스킬을 고르고, 흑요석 스킬은 사지 않는다.
		DM.m_nLastPlayWave = 15;
		DM.SetSkillInitialize();
		DM.BuySkillType(SkillType.Mine);
		DM.m_nGold = 1200;
		DM.SkillAutoUpgrade();
		// From 1200 gold, headshot and attack speed up each reach level 1 and 200 is left, so 1000
		// went on the two; the bought mine stays at level 0.
		Assert.Equal(1, DM.m_vHeroSkillData[(int)SkillType.SuperAttack].nSkillLevel);
		Assert.Equal(1, DM.m_vHeroSkillData[(int)SkillType.AttackSpeedUp].nSkillLevel);
		Assert.Equal(0, DM.m_vHeroSkillData[(int)SkillType.Mine].nSkillLevel);
		Assert.Equal(200, DM.m_nGold);

		DM.m_nGold = 1000000;
		// Fifty kills complete the first monster-kill achievement, so its order goes on to 2.
		DM.m_nMonsterKillCount = 50;
		long accGold = DM.m_nAccGold;
		// This call switches the AI on; the call in finally switches it off, which the last line
		// checks.
		game.Do("call GameMain.AutoAchievementCheck");
		try
		{
			game.Do("wait 5.5");
			Assert.True(DM.AutoNextFlag);
			Assert.True(DM.AutoSkillCheckFlag);
			Assert.True(DM.m_nGold < 1000000);
			// 몬스터 처치 업적의 첫 보상 (골드 1000) 은 코인을 날리지 않고 바로 들어온다.
			Assert.Equal(2, DM.m_vAchievementData[AchievementConditionType.MonsterKill].nOrder);
			Assert.True(DM.m_nAccGold >= accGold + 1000);
			// AI 가 하는 판에서 쓰러지면 부활을 묻지 않고 진다.
			StartWave(10);
			Hero.Stat.HP = 0;
			Hero.Stat.CharacterState = CharacterState.DYING;
			game.Do("wait 2.5");
			Assert.DoesNotContain("popup ContinuePopup", game.Do("screen"));
			Assert.Equal(GameState.LOSECEREMONY, DM.m_eGameState);
		}
		finally
		{
			game.Do("call GameMain.AutoAchievementCheck");
		}
		Assert.False(CommonHeader.GetInstance().AiSystemFlag);
	}

	[Fact]
	public void PauseStopsTheGameContinueResumesItAndGiveUpLosesTheWave()
	{
		StartWave(10);
		game.Do("call GameMain.ClickGamePause");
		Assert.True(GM.ContinueButton.activeSelf);
		// Pausing stops time at scale 0; continuing sets it back to 1.
		Assert.Equal(0f, Time.timeScale);

		game.Do("call GameMain.ContinueEndProcess");
		Assert.Equal(1f, Time.timeScale);

		game.Do("call GameMain.ClickGamePause");
		// Giving up from the pause first brings time back to 1, so the lose ceremony can run its
		// 3.5 s.
		game.Do("call GameMain.ClickGoHome");
		Assert.Equal(1f, Time.timeScale);
		game.Do("wait 3.5");
		Assert.Equal(GameState.LOSEEREMONING, DM.m_eGameState);
	}

	[Fact]
	public void TheBossStageSpendsATicketAndEndsWithItsResult()
	{
		// Without tickets or enough progress the boss button opens nothing.
		game.Do("call GameMain.ClickBossStageButton");
		Assert.DoesNotContain("popup BossStagePopup", game.Do("screen"));

		DM.m_nLastPlayWave = 25;
		// Two tickets are added and OK leaves one, switching the game to boss mode.
		DM.AddTicket(2);
		game.Do("call GameMain.ClickBossStageButton");
		Assert.Contains("popup BossStagePopup", game.Do("screen"));
		game.Do("call BossStagePopup.OkClick");
		Assert.Equal(1, DM.BossTicket);
		Assert.Equal(GameMode.Boss, DM.eGameMode);

		game.Do("wait 3");
		Assert.Equal(GameState.PLAY, DM.m_eGameState);
		// The boss's HP comes from the first entry of the boss table.
		Assert.Equal(DM.vWorldBossMonsterInfo[0].nHp, DM.MonsterManager[0].Stat.HPMax);
		Assert.Contains("TextLabel1: Giant Zombie", game.Do("screen"));

		// Going home ends the boss stage; the result popup with the score follows within 4 s.
		game.Do("call GameMain.ClickGoHome");
		game.Do("wait 4");
		string screen = game.Do("screen");
		Assert.Contains("popup BossResultPopup", screen);
		Assert.Contains("Boss stage over. Score", screen);

		// Closing the result goes back to single mode and the lobby WAIT state.
		game.Do("call BossResultPopup.ClosePopup");
		game.Do("wait 2.5");
		Assert.Equal(GameMode.Single, DM.eGameMode);
		Assert.Equal(GameState.WAIT, DM.m_eGameState);
	}

	[Fact]
	public void AWonBossStageIsClearedAndPaysFromTheBossTable()
	{
		// BossStageIndex 1 maps to entry 0 of the boss tables.
		DM.BossStageIndex = 1;
		DM.BossClearFlag = true;
		int stones = DM.nMagicStone.Value;
		// Opening the result popup with the clear flag set clears the stage and pays it.
		game.Do("call PopupManager.CreatePopup BossResultPopup");

		Assert.True(DM.vWorldBossStageData[0].bStageClearFlag);
		Assert.InRange(DM.nMagicStone.Value - stones, DM.vWorldBossMonsterInfo[0].MagicStone.Min, DM.vWorldBossMonsterInfo[0].MagicStone.Max);
		// The new ticket limit is twice the next entry's ticket need.
		Assert.Equal(DM.vWorldBossMonsterInfo[1].nNeedTicketValue * 2, DM.nTicketMaxCount);
	}

	[Fact]
	public void DamageIsAttackLessDefenceAndACriticalMultipliesIt()
	{
		StartWave(10);
		MonsterObject monster = DM.MonsterManager[0];
		// With Def 2 and no critical, a gun shot takes Att - 2.
		monster.Stat.Def = 2;
		Hero.Stat.CriticalPercent = 0;
		long hp = monster.Stat.HP;
		DM.AttackToMonster(HeroAttackMethodType.Gun, monster);
		Assert.Equal(hp - (long)(Hero.Stat.Att - 2), monster.Stat.HP);

		// With a sure critical it takes Att * Critical - 2.
		Hero.Stat.CriticalPercent = 100;
		hp = monster.Stat.HP;
		DM.AttackToMonster(HeroAttackMethodType.Gun, monster);
		Assert.Equal(hp - (long)(Hero.Stat.Att * Hero.Stat.Critical - 2), monster.Stat.HP);

		Hero.Stat.Dex = 0;
		Hero.Stat.Def = 5;
		hp = Hero.Stat.HP;
		// Defence 5: a 30 blow costs 30 - 5 = 25.
		DM.AttackHeroToMonster(30, monster);
		Assert.Equal(hp - 25, Hero.Stat.HP);
		// A 4 blow, below defence 5, still costs 10 (35 - 25).
		DM.AttackHeroToMonster(4, monster);
		Assert.Equal(hp - 35, Hero.Stat.HP);
	}

	[Fact]
	public void KillsDropCoinsByTheFiftyRuleAndItemsByChanceAndCooldown()
	{
		StartWave(21);
		Vector3 at = Vector3.zero;
		// Each pair is gold and coin objects under CoinParent: 40 gives 1, 120 gives 3, 180 gives
		// 4, 400 gives 3.
		foreach (int[] gold in new[] { new[] { 40, 1 }, new[] { 120, 3 }, new[] { 180, 4 }, new[] { 400, 3 } })
		{
			DM.CoinAllDelete();
			DM.CreateCoin(at, gold[0], 0);
			Assert.Equal(gold[1], UnityEngine.Object.FindObjectsOfType<CoinObject>().Count(c => c.transform.parent == DM.CoinParent));
		}

		DM.CreateWeaponEquipTime = DM.TotalPlayTime - CommonHeader.EquipWeaponCreateTime;
		// The first item drops; the two calls after it add nothing, leaving one item object.
		DM.CreateItem(at, 1, 0, 0);
		DM.CreateItem(at, 1, 0, 0);
		DM.CreateItem(at, 1, 0, 0, true);
		Assert.Single(DM.m_vItemObjectList);

		MonsterStat stat = DM.vMonsterStat[1];
		for (int i = 0; i < 2; ++i)
		{
			// i = 0 drops at 100% and adds a second item; i = 1 drops at 0% and leaves the count
			// at 2.
			stat.nDropItemPercent = 100 - 100 * i;
			DM.MonsterManager[i].SetUpStat(stat);
			// The armor time is set back for each monster, so only the percent decides the drop.
			DM.CreateArmorEquipTime = DM.TotalPlayTime - CommonHeader.EquipArmorCreateTime;
			DM.MonsterManager[i].DamageMonster(HeroAttackMethodType.All, 1e9f);
			Assert.Equal(2, DM.m_vItemObjectList.Count);
		}
	}

	[Fact]
	public void ClearingCountsTheStageAndOnlyTheLastWaveMovesProgressOn()
	{
		// Replaying wave 2 with progress at 3 counts a clear for stage 1 but leaves progress at 3.
		StartWave(2, 3);
		KillAll();
		Assert.Equal(3, DM.m_nLastPlayWave);
		Assert.Equal(1, DM.GetWorldMapStageInfo(1).nStageClearCount);
		game.Do("wait 6");

		// Clearing wave 3, the last reached, moves progress to 4 and fails nothing.
		StartWave(3);
		KillAll();
		Assert.Equal(4, DM.m_nLastPlayWave);
		Assert.Equal(1, DM.GetWorldMapStageInfo(2).nStageClearCount);
		Assert.Equal(0, DM.GetWorldMapStageInfo(2).nStageFailedCount);
	}

	[Fact]
	public void TicketsStopAtTheLimitAndDropOnlyPastWaveTwentyEveryTenMinutes()
	{
		DM.BossMaxTicketRefesh();
		// The ticket limit starts at 10, and reaching wave 21 fills the tickets to it, shown in
		// red.
		Assert.Equal(10, DM.nTicketMaxCount);
		DM.m_nLastPlayWave = 21;
		GM.WaveLimitProcess();
		Assert.Equal(10, DM.BossTicket);
		Assert.DoesNotContain("Opens at wave", game.Do("screen"));
		Assert.Equal("[FF0000]10[-]", GM.BossStageTicketLabel.text);

		// Spending 2 of 10 leaves 8 and counts one boss play.
		DM.UseTicket(2);
		Assert.Equal(8, DM.BossTicket);
		Assert.Equal(1, DM.BossStagePlayCount);
		// 8 + 3 would pass 10, so the plain add is refused whole; the forced add goes to 11.
		DM.AddTicket(3);
		Assert.Equal(8, DM.BossTicket);
		DM.AddTicket(3, true);
		Assert.Equal(11, DM.BossTicket);

		DM.BossTicket = 0;
		DM.m_nLastPlayWave = 25;
		// With zero tickets OK does not enter boss mode.
		game.Do("call GameMain.ClickBossStageButton");
		game.Do("call BossStagePopup.OkClick");
		Assert.Equal(GameMode.Single, DM.eGameMode);

		DM.m_nLastPlayWave = 20;
		// At wave 20 no ticket drops, and the wave-21 call right after drops none until the ticket
		// time is set back again.
		DM.CreateTicketTime = -CommonHeader.BossTicketCreateTime;
		DM.CreateTicket(Vector3.zero, 1, 0);
		DM.m_nLastPlayWave = 21;
		DM.CreateTicket(Vector3.zero, 1, 0);
		Assert.Empty(DM.m_vTicketObjectList);
		DM.CreateTicketTime = -CommonHeader.BossTicketCreateTime;
		DM.CreateTicket(Vector3.zero, 1, 0);
		Assert.Single(DM.m_vTicketObjectList);
	}

	[Fact]
	public void EachSkillHasOneUsePerWaveOrMoreWithItsCountUpSkill()
	{
		// Unlocking the count-up skill adds its ability value to the grenades each wave.
		DM.m_vHeroSkillData[(int)SkillType.AreaOfEffectAttackCountUp].bSkillUnlockStateFlag = true;
		StartWave(10, 40);
		Assert.Equal(1, DM.HeadShotCount);
		Assert.Equal((int)DM.GetSkillAbility(SkillType.AreaOfEffectAttackCountUp) + 1, DM.HandGrenadeCount);

		SkillButton headShot = GM.SkillButtonObject[(int)SkillType.SuperAttack];
		int uses = DM.m_nSkillUseCount;
		// The second tap, after the use flag is cleared, finds no use left: the count stays 0 and
		// the flag stays off.
		headShot.UseSkill();
		DM.m_vHeroSkillData[(int)SkillType.SuperAttack].bSkillUseFlag = false;
		headShot.UseSkill();
		Assert.Equal(0, DM.HeadShotCount);
		// Only the tap that used the skill counts toward the skill-use achievement.
		Assert.Equal(uses + 1, DM.m_nSkillUseCount);
		Assert.False(DM.m_vHeroSkillData[(int)SkillType.SuperAttack].bSkillUseFlag);

		// A retry starts the wave again with the one headshot back and its label at 1.
		game.Do("call GameMain.ReTryButtonProcess");
		game.Do("wait 0.1");
		Assert.Equal(1, DM.HeadShotCount);
		Assert.Equal("1", headShot.SkillCountLabel.text);
	}
}
