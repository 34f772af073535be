/*
 * Popup tests: each popup from its button through the booted game, and the popup stack's rules
 * (depths, keep and delete, the back key); also the text popup and toast.
 */
using System;
using System.IO;
using System.Text.Json.Nodes;
using DormeBex;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test boots its own TestGame through Lobby, which closes open popups, drops the story flag
/// and unpauses. It then opens popups through GameMain or PopupManager calls and checks the
/// "screen" text, the "(Clone)" objects in the scene, UIPanel depth and render queue, and
/// DataManager fields. The back key is sent as "key ESCAPE". Two tests start a new GameHost on the
/// same Output to see what was saved, and the VOC test runs a local GameServer in a temporary
/// folder and reads the posts it stored.
/// </summary>
public class PopupTests
{
	// The game as a returning player finds it: the first run's welcome story and the continue button put away.
	static TestGame Lobby()
	{
		TestGame game = new TestGame();
		PopupManager.instance.CloseAllPopup();
		DataManager.instance.StoryPopupFlag = false;
		DataManager.instance.GamePause(false);
		// Half a second lets closing popups finish before the test starts.
		game.Do("wait 0.5");
		return game;
	}

	static GameObject Popup(string name)
	{
		// Opened popups are instances named with "(Clone)"; the assert fails with the popup's name
		// when none is open.
		GameObject go = GameObject.Find(name + "(Clone)");
		Assert.True(go != null, name + " is not open");
		return go;
	}

	[Fact]
	public void TextPopupAndToastOpenAndClose()
	{
		using (TestGame game = Lobby())
		{
			PopupManager.instance.CreateTextPopup("Hello there");
			PopupManager.instance.CreateToast("Toasted");
			string screen = game.Do("screen");
			Assert.Contains("TextLabel: Hello there", screen);
			Assert.Contains("TextLabel: Toasted", screen);
			// After 2.5 s the toast is gone while the text popup stays until it is closed.
			game.Do("wait 2.5");
			Assert.DoesNotContain("Toasted", game.Do("screen"));
			game.Do("call TextPopup.ClosePopup");
			game.Do("wait 0.5");
			Assert.DoesNotContain("popup ", game.Do("screen"));
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void PushedPopupKeepsThePreviousHiddenAndTheBackKeyBringsItBack()
	{
		using (TestGame game = Lobby())
		{
			game.Do("call GameMain.PreferencesOpen");
			GameObject prefs = Popup("PreferencesPopup2");
			// The first popup sits at depth 15 and render queue 3501.
			Assert.Equal(15, prefs.GetComponent<UIPanel>().depth);
			Assert.Equal(3501, prefs.GetComponent<UIPanel>().startingRenderQueue);
			game.Do("call PreferencesPopup2.CouponClick");
			game.Do("wait 0.5");
			// The popup below is kept and hidden at alpha 0 while the coupon popup sits 3 depths
			// and 50 queue slots higher (18 and 3551).
			Assert.True(prefs.GetComponent<PopupBase>().m_bKeepCompleteFlag);
			Assert.Equal(0f, prefs.GetComponent<UIPanel>().alpha);
			Assert.Equal(18, Popup("CouponPopup").GetComponent<UIPanel>().depth);
			Assert.Equal(3551, Popup("CouponPopup").GetComponent<UIPanel>().startingRenderQueue);

			// Each back key closes only the top popup: first the coupon, showing preferences
			// again, then preferences, which also turns the touch blocker off.
			game.Do("key ESCAPE");
			game.Do("wait 0.5");
			Assert.Null(GameObject.Find("CouponPopup(Clone)"));
			Assert.Equal(1f, prefs.GetComponent<UIPanel>().alpha);
			Assert.Equal(1, PopupManager.instance.PopupOpenCount());
			game.Do("key ESCAPE");
			game.Do("wait 0.5");
			Assert.Equal(0, PopupManager.instance.PopupOpenCount());
			Assert.False(PopupManager.instance.TouchBlockingObject.activeSelf);
		}
	}

	[Fact]
	public void TextPopupWithPrevDeleteReplacesTheOpenOne()
	{
		using (TestGame game = Lobby())
		{
			PopupManager.instance.CreateTextPopup("first");
			// PrevDelete closes the open text popup, so only "second" is left.
			PopupManager.instance.CreateTextPopup("second", DefineEnum.PopupAddType.PrevDelete);
			game.Do("wait 0.5");
			string screen = game.Do("screen");
			Assert.DoesNotContain("first", screen);
			Assert.Contains("TextLabel: second", screen);
			Assert.Equal(1, PopupManager.instance.PopupOpenCount());

			// A typed popup with PrevDelete replaces the open one the same way.
			PopupManager.instance.CreatePopup(DefineEnum.PopupType.CouponPopup, DefineEnum.PopupAddType.PrevDelete);
			game.Do("wait 0.5");
			Assert.Null(GameObject.Find("TextPopup(Clone)"));
			Popup("CouponPopup");
			Assert.Equal(1, PopupManager.instance.PopupOpenCount());
		}
	}

	[Fact]
	public void BackKeyOpensTheExitPopupWhoseYesQuits()
	{
		using (TestGame game = Lobby())
		{
			// With no popup open, the back key offers to quit and pauses the game; closing the
			// offer unpauses it.
			game.Do("key ESCAPE");
			Assert.Contains("TextLabel: Quit the game?", game.Do("screen"));
			Assert.True(DataManager.instance.m_bGamePause);
			game.Do("call ExitPopup.ClosePopup");
			game.Do("wait 0.5");
			Assert.False(DataManager.instance.m_bGamePause);
			Assert.Equal(0, PopupManager.instance.PopupOpenCount());

			// 나가기 직전에 받은 골드도 저장되어 다시 켠 게임에 남는다.
			game.Do("call GameMain.GameMoney1000Button");
			long gold = DataManager.instance.m_nGold;
			game.Do("key ESCAPE");
			// Yes removes GameMain; a new host on the same Output boots from the saved data, which
			// must hold the gold.
			game.Do("call ExitPopup.OkClick");
			Assert.Null(GameObject.Find("GameMain"));
			game.Host = new GameHost(game.Output);
			game.Host.Boot();
			Assert.Equal(gold, DataManager.instance.m_nGold);
		}
	}

	[Fact]
	public void PlayRewardPopupGivesTheRewardAndStartsTheNextTimer()
	{
		using (TestGame game = Lobby())
		{
			DataManager dm = DataManager.instance;
			// Setting the play time to the first reward's time makes it claimable on the next
			// frame.
			dm.PlayRewardTime = dm.NowPlayRewardData(0).nPlayTime;
			long gold = dm.m_nGold;
			game.Do("wait 0.1");
			Assert.Contains("PlayRewardTimeLabel: Claim", game.Do("screen"));
			game.Do("call GameMain.PlayRewardButtonClick");
			Assert.Contains("OkLabel: Claim", game.Do("screen"));
			game.Do("call PlayRewardPopup.OkClick");
			Assert.Contains("Reward received!", game.Do("screen"));
			game.Do("wait 0.5");
			Assert.Equal(gold + dm.m_vPlayRewardData[0].nRewardCount, dm.m_nGold);
			Assert.Equal(1, dm.NowPlayRewardIndex);
			Assert.Equal(0, PopupManager.instance.PopupOpenCount());
			// After the claim the reward index moves to 1 and the label counts down again in the
			// 0d:dd form.
			Assert.Matches("PlayRewardTimeLabel: 0\\d:\\d\\d", game.Do("screen"));
		}
	}

	[Fact]
	public void ComebackRewardGivesGoldThenAsksForAReview()
	{
		using (TestGame game = Lobby())
		{
			DataManager dm = DataManager.instance;
			dm.m_nLastPlayWave = 11;
			// Server time half an hour back at wave 11 pays 29,990 gold.
			dm.ServerRealTime = EvriRen.NTPClient.CurrentTime().AddMinutes(-30);
			long gold = dm.m_nGold;
			game.Do("call GameMain.ClickComebackGoldButton");
			game.Do("wait 0.2");
			Assert.Contains("MoneyLabel: 29,990", game.Do("screen"));
			Assert.Equal(gold + 29990, dm.m_nGold);
			game.Do("call OfflineMoneyPopup.ClickYesButton");
			Assert.Contains("TextLabel: Enjoying the game? Please leave a review!", game.Do("screen"));

			// With the flag cleared, OK opens the store page, recorded in Engine.OpenedURLs, then
			// thanks the player.
			dm.m_bMarketGoFlag = false;
			game.Do("call KindReviewPopup.OkClick");
			Assert.Contains("market://details?id=com.honeydew.gowar", Engine.OpenedURLs);
			game.Do("wait 0.5");
			Assert.Contains("TextLabel: Thank you for your review!", game.Do("screen"));
		}
	}

	[Fact]
	public void HurdleRewardPopupCreditsTheMilestoneRewards()
	{
		using (TestGame game = Lobby())
		{
			DataManager dm = DataManager.instance;
			// the wave before the first milestone is cleared; back in the lobby the milestone is paid
			dm.m_nLastPlayWave = dm.m_nSelectWave = dm.vHudleRewardData[0].nWaveIndex - 1;
			game.Do("call GameMain.ClickPlayStart");
			int stone = dm.m_nMagicStone;
			// Up to 80 rounds of 0.2 s, killing everything each round, until progress reaches the
			// milestone wave.
			for (int i = 0; i < 80 && dm.m_nLastPlayWave < dm.vHudleRewardData[0].nWaveIndex; i++)
			{
				game.Do("wait 0.2");
				foreach (MonsterObject monster in dm.MonsterManager.ToArray())
					monster.DamageMonster(DefineEnum.HeroAttackMethodType.All, 1e9f);
			}
			// Up to 10 s for the milestone popup to open back in the lobby.
			for (int i = 0; i < 100 && GameObject.Find("HudleRewardPopup(Clone)") == null; i++)
				game.Do("wait 0.1");
			Assert.Contains("popup HudleRewardPopup(Clone)", game.Do("screen"));
			Assert.True(dm.m_nMagicStone >= stone + 10);
			game.Do("call HudleRewardPopup.ClosePopup");
			game.Do("wait 0.5");
			Assert.Equal(0, PopupManager.instance.PopupOpenCount());

			// the app is killed now: what the popup saved already knows the milestone was paid
			Engine.Shutdown();
			game.Host = new GameHost(game.Output);
			game.Host.Boot();
			Assert.True(DataManager.instance.vHudleRewardData[0].bCompleteFlag);
		}
	}

	[Fact]
	public void SpecialMissionShowsProgressToastsAndIsClaimedInTheMissionPopup()
	{
		using (TestGame game = Lobby())
		{
			DataManager dm = DataManager.instance;
			// Progress past WaveLockLimit[5] makes the missions available.
			dm.m_nLastPlayWave = CommonHeader.GetInstance().WaveLockLimit[5] + 1;
			DefineStruct.SpecialMissionInfo mission = dm.GetNowSpecialMissionData();
			dm.AddSpecialMissionValue(mission.eMissionType, mission.nMissionCompleteValue / 2);
			// Half the goal shows +50; the full goal shows +100.
			Assert.Contains("+50", game.Do("screen"));
			dm.AddSpecialMissionValue(mission.eMissionType, mission.nMissionCompleteValue);
			Assert.Contains("+100", game.Do("screen"));
			// The +100 toast deleted the +50 one: only the new toast is left in the toast list.
			System.Collections.Generic.List<GameObject> toasts = (System.Collections.Generic.List<GameObject>)typeof(PopupManager)
				.GetField("ToastPopupList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(PopupManager.instance);
			Assert.Single(toasts);

			long gold = dm.m_nGold;
			game.Do("call GameMain.ClickMissionPopup");
			Assert.Contains("ProgressLabel: " + mission.nMissionCompleteValue + " / " + mission.nMissionCompleteValue, game.Do("screen"));
			game.Do("call MissionPopup.OkClick");
			// Claiming pays the reward gold and moves on to mission 1.
			Assert.Equal(gold + mission.nMissionRewardValue, dm.m_nGold);
			Assert.Equal(1, dm.nNowMissionIndex);
			Assert.Contains("Mission Reward", game.Do("screen"));
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void PackageAndBannerOffersLeadIntoTheStorePackageTab()
	{
		using (TestGame game = Lobby())
		{
			PopupManager.instance.CreatePopup(DefineEnum.PopupType.PackagePopup).GetComponent<PackagePopup>().PackageSetting(DefineEnum.PackagePopupType.AttackPackage1);
			game.Do("call PackagePopup.BuyClick");
			game.Do("wait 0.5");
			// Menu panel 2 is the tab the package offer, the banner and the package button each
			// lead to.
			Assert.True(Popup("StorePopup").GetComponent<StorePopup>().MenuPanels[2].activeSelf);
			game.Do("call StorePopup.ClosePopup");
			game.Do("wait 0.5");

			PopupManager.instance.CreatePopup(DefineEnum.PopupType.BannerPopup).GetComponent<BannerPopup>().AssassinBannerSetting();
			game.Do("call BannerPopup.BannerClick");
			game.Do("wait 0.5");
			Assert.True(Popup("StorePopup").GetComponent<StorePopup>().MenuPanels[2].activeSelf);
			// The banner popup closes itself when it opens the store.
			Assert.Null(GameObject.Find("BannerPopup(Clone)"));
			game.Do("call StorePopup.ClosePopup");
			game.Do("wait 0.5");

			game.Do("call GameMain.PackageBuyClick");
			game.Do("wait 0.5");
			Assert.True(Popup("StorePopup").GetComponent<StorePopup>().MenuPanels[2].activeSelf);
		}
	}

	[Fact]
	public void GotoStorePopupOpensTheStoreWhenGemsAreShort()
	{
		using (TestGame game = Lobby())
		{
			game.Do("call GameMain.RevivalToMagicStoneButtonClick");
			Assert.Contains("TextLabel: Not enough obsidian. Go to the store?", game.Do("screen"));
			game.Do("call GotoStorePopup.OkClick");
			game.Do("wait 0.5");
			Assert.Contains("popup StorePopup(Clone)", game.Do("screen"));
			// OK on the store offer opens the store and closes the offer.
			Assert.Null(GameObject.Find("GotoStorePopup(Clone)"));
		}
	}

	[Fact]
	public void PreferencesSwitchSoundAndLeadToTheOtherSettingsPopups()
	{
		using (TestGame game = Lobby())
		{
			game.Do("call GameMain.PreferencesOpen");
			Assert.Contains("BGMLabel: Music On", game.Do("screen"));
			game.Do("call PreferencesPopup2.BGMClick");
			game.Do("call PreferencesPopup2.SoundClick");
			game.Do("call PreferencesPopup2.PushClick");
			string screen = game.Do("screen");
			Assert.Contains("BGMLabel: Music Off", screen);
			Assert.Contains("SoundLabel: Sound Off", screen);
			Assert.Contains("PushLabel: Notifications Off", screen);
			// All three switches are off after one click each.
			Assert.False(DataManager.instance.m_bBGMFlag || DataManager.instance.m_bSoundFlag || DataManager.instance.m_bPushNotificationFlag);

			// Each entry pairs a preferences button with the popup it opens; the back key closes
			// that popup and leaves preferences as the one open popup.
			foreach (string way in new[] { "LanguageClick:LanguagePopup", "SaveClick:SaveDataPopup", "BackupClick:BackupLoadPopup", "CouponClick:CouponPopup", "MailClick:EmailSendPopup", "VOCClick:VOCPopup" })
			{
				string[] w = way.Split(':');
				game.Do("call PreferencesPopup2." + w[0]);
				game.Do("wait 0.5");
				Popup(w[1]);
				game.Do("key ESCAPE");
				game.Do("wait 0.5");
				Assert.Null(GameObject.Find(w[1] + "(Clone)"));
			}
			Assert.Equal(1, PopupManager.instance.PopupOpenCount());
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void AppUpdatePopupOpensTheStorePage()
	{
		using (TestGame game = Lobby())
		{
			// The update popup's OK opens whatever marketURL holds.
			DataManager.instance.marketURL = "market://update";
			PopupManager.instance.CreatePopup(DefineEnum.PopupType.AppUpdatePopup);
			Assert.Contains("TextLabel: A new version is out. Please update.", game.Do("screen"));
			game.Do("call AppUpdatePopup.OkClick");
			Assert.Contains("market://update", Engine.OpenedURLs);
		}
	}

	[Fact]
	public void CheatPopupOpensBesideTheDebugButtons()
	{
		using (TestGame game = Lobby())
		{
			long gold = DataManager.instance.m_nGold;
			game.Do("call GameMain.CheetButtonClick");
			Assert.Contains("TextLabel: Cheats", game.Do("screen"));
			game.Do("call GameMain.GameMoney1000Button");
			// The money cheat adds 50,000,000 gold.
			Assert.Equal(gold + 50000000, DataManager.instance.m_nGold);
			game.Do("call CheetPopup.ClosePopup");
			game.Do("wait 0.5");
			Assert.Equal(0, PopupManager.instance.PopupOpenCount());
		}
	}

	[Fact]
	public void VocPopupSendsTheTypedTextToTheVocChannel()
	{
		string dir = Path.Combine(Path.GetTempPath(), "voc-" + Guid.NewGuid().ToString("N"));
		GameServer.Server server = new GameServer.Server(0, dir);
		server.Start();
		// The variable is set before Lobby boots the game, so the VOC post goes to this server.
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
		try
		{
			using (TestGame game = Lobby())
			{
				game.Do("call GameMain.PreferencesOpen");
				game.Do("call PreferencesPopup2.VOCClick");
				game.Do("wait 0.5");
				game.Do("call UIInput.set_value The boss is \"too\" strong");
				game.Do("call VOCPopup.OkClick");
				game.Do("wait 1");
				// The webhook reads JSON: the quoted title and the body's line breaks come through escaped.
				JsonNode post = JsonNode.Parse(File.ReadAllText(Path.Combine(dir, "server.json")))["posts"][0];
				JsonNode attachment = JsonNode.Parse((string)post["body"])["attachments"][0];
				Assert.Equal("The boss is \"too\" strong", (string)attachment["title"]);
				// The stage field comes through with a real line break after the wave number 1.
				Assert.Contains("`[Stage]` : 1\n", (string)attachment["text"]);
			}
		}
		finally
		{
			// The variable, the server and its folder are removed even when an assert fails.
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
			server.Stop();
			Directory.Delete(dir, true);
		}
	}
}
