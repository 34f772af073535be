/*
 * Store tests: the store popup and its tabs, buying with magic stone and powder (each product kind
 * and the three draws), ads for powder, revival and buffs, real-money purchases through the billing
 * stand-ins (unpaid, and paid only where a test switches it) with the server's validation.
 */
using System;
using System.IO;
using System.Linq;
using DefineEnum;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests the store popup: its tabs, buying every cash product with magic stones and every powder
/// product with powder, the ranges of the random draws, ad rewards, and money purchases that end
/// unpaid. OpenStore opens the popup through GameMain and waits for it. CashCell finds a cell by
/// store index among the live StoreCellObjects, so it works only while the store is open. Amount
/// maps each product kind to the one number it should raise, so the buy loops can check any product
/// by comparing against the value from before. StoreServerTests starts its own server for each
/// test, points GAME_SERVER_URL at it, and reads what the server wrote to server.json.
/// </summary>
public class StoreTests
{
	static string Text(string key) { return HDTextLanguage.TextManager.instance.GetText(key); }

	static StorePopup OpenStore(TestGame game)
	{
		game.Do("call GameMain.ClickStoreButton");
		// The short wait lets the popup appear, since FindObjectOfType returns null for an object
		// that does not exist yet.
		game.Do("wait 0.3");
		return UnityEngine.Object.FindObjectOfType<StorePopup>();
	}

	static StoreCellObject CashCell(int index)
	{
		// First throws when no open cell has that index, which fails the test outright.
		return UnityEngine.Object.FindObjectsOfType<StoreCellObject>().First(c => c.m_StoreData.nIndex == index);
	}

	// What a product kind adds to: gold, stones, materials, runes, tickets, buff seconds, open fairies.
	static double Amount(PackageProductType type)
	{
		DataManager dm = DataManager.instance;
		switch (type)
		{
		case PackageProductType.Gold: case PackageProductType.GoldGamble: return dm.m_nGold;
		case PackageProductType.MagicStone: return dm.m_nMagicStone;
		case PackageProductType.EquipWeapon: case PackageProductType.EquipArmor: case PackageProductType.EquipShield: case PackageProductType.EquipHelmet:
			// Equipment kinds map to item slots by their distance from EquipWeapon, so EquipArmor
			// reads slot 1 only if it directly follows EquipWeapon in the enum.
			return dm.m_vHeroItemData[type - PackageProductType.EquipWeapon].nItemCount;
		// A material draw can land in any of the first four slots, so its amount is their sum.
		case PackageProductType.EquipmentMaterialGamble: return dm.m_vHeroItemData.Take(4).Sum(d => d.nItemCount);
		// Rune draws are summed over all rune types for the same reason.
		case PackageProductType.RuneGamble: return dm.m_vRuneInfoList.Values.Sum(r => r.nRuneCount);
		case PackageProductType.BossTicket: return dm.BossTicket;
		case PackageProductType.EmergencyEscapeTicket: return dm.EmergencyEscapeTicket;
		case PackageProductType.GoldBuff: return dm.m_vStoreBuffData[(int)StoreBuffType.Gold].fTime;
		case PackageProductType.GameSpeedBuff: return dm.m_vStoreBuffData[(int)StoreBuffType.GameSpeed].fTime;
		case PackageProductType.AutoFairyAttackBuff: return dm.m_vStoreBuffData[(int)StoreBuffType.AutoSword].fTime;
		case PackageProductType.AutoFairyHealBuff: return dm.m_vStoreBuffData[(int)StoreBuffType.AutoHeal].fTime;
		// A fairy counts once its state is anything other than Purchase, so buying one raises the
		// count by one.
		case PackageProductType.AttackFairy: return dm.vAttackerFairyInfo.Count(f => f.ePurchaseState != FairyState.Purchase);
		case PackageProductType.HealFairy: return dm.vHealerFairyInfo.Count(f => f.ePurchaseState != FairyState.Purchase);
		}
		// A kind not listed here throws, so a new product type fails the test instead of comparing
		// a meaningless value.
		throw new ArgumentException(type.ToString());
	}

	[Fact]
	public void StoreOpensAndSwitchesItsThreeTabs()
	{
		using (TestGame game = new TestGame())
		{
			StorePopup store = OpenStore(game);
			// GetComponentsInChildren(false) skips inactive cells, so there must be exactly one
			// active cell for each vStoreCashInfo row.
			Assert.Equal(DataManager.instance.vStoreCashInfo.Count, store.ScrollPanel[0].GetComponentsInChildren<StoreCellObject>(false).Length);
			game.Do("call StorePopup.PowderTab");
			Assert.Equal(DataManager.instance.vStorePowderInfo.Count, store.ScrollPanel[1].GetComponentsInChildren<StorePowderCellObject>(false).Length);
			// Besides its product cells, the powder panel must hold exactly one ad cell.
			Assert.Single(store.ScrollPanel[1].GetComponentsInChildren<StorePowderAdCellObject>(false));
			game.Do("call StorePopup.PackageTab");
			// After the switch, the package panel must be the only active menu panel.
			Assert.True(store.MenuPanels[2].activeSelf && !store.MenuPanels[0].activeSelf && !store.MenuPanels[1].activeSelf);
			string screen = game.Do("screen");
			Assert.Contains("popup StorePopup(Clone)", screen);
			Assert.Contains(Text("Store_WeaponMaterial"), screen);
		}
	}

	[Fact]
	public void MagicStoneBuysEveryKindOfCashProduct()
	{
		using (TestGame game = new TestGame())
		{
			OpenStore(game);
			DataManager dm = DataManager.instance;
			// The loop assumes 1000 stones cover every Cash row; if they run out, the stone check
			// below fails.
			dm.m_nMagicStone = 1000;
			// Cash rows are paid in magic stones, as the stone check shows, and Money rows are
			// left to the billing tests.
			foreach (DefineStruct.StoreInfo info in dm.vStoreCashInfo.Where(i => i.eStorePriceType == StorePriceType.Cash))
			{
				double before = Amount(info.ePackageProductType);
				int stones = dm.m_nMagicStone;
				CashCell(info.nIndex).BuyButtonClick();
				game.Do("wait 0.1");
				Assert.True(Amount(info.ePackageProductType) > before, info.strTitle);
				// The price must come off exactly once: with 1000 stones and a price of 20, 980
				// must remain.
				Assert.Equal(stones - info.nPrice, dm.m_nMagicStone);
			}
			string screen = game.Do("screen");
			// The gold, material and rune purchases each leave their own result popup open, and
			// these are checked once after the loop.
			Assert.Contains("popup GoldBuyPopup(Clone)", screen);
			Assert.Contains("popup EquipmentMaterialPopup(Clone)", screen);
			Assert.Contains("popup RuneBuyPopup(Clone)", screen);
			Assert.Contains(Text("Common_BuySuccess"), screen);
		}
	}

	[Fact]
	public void PurchaseWithTooFewMagicStonesIsRefused()
	{
		using (TestGame game = new TestGame())
		{
			OpenStore(game);
			DataManager dm = DataManager.instance;
			dm.m_nMagicStone = 19;
			long gold = dm.m_nGold;
			CashCell(9).BuyButtonClick();
			// With 19 stones the click must be refused: neither stones nor gold change, and the
			// shortage text appears.
			Assert.Equal(19, dm.m_nMagicStone);
			Assert.Equal(gold, dm.m_nGold);
			Assert.Contains(Text("MagicStoneLack"), game.Do("screen"));
		}
	}

	[Fact]
	public void EachDrawStaysWithinItsRange()
	{
		using (TestGame game = new TestGame())
		{
			OpenStore(game);
			DataManager dm = DataManager.instance;
			dm.m_nMagicStone = 100000;
			// The world is the wave divided by WorldGap and rounded up; with a gap of 10, wave 1
			// gives world 1 and wave 11 gives world 2.
			int world = Mathf.CeilToInt((float)dm.m_nLastPlayWave / CommonHeader.WorldGap);
			// The boss row is chosen per 100 waves: waves 1 to 100 use row 0, and waves 101 to 200
			// use row 1.
			DefineStruct.WorldBossMonsterInfo boss = dm.vWorldBossMonsterInfo[Mathf.CeilToInt(dm.m_nLastPlayWave / 100f) - 1];
			// 값을 치른 뽑기는 범위가 0 부터여도 적어도 룬 하나 (보석으로는 열 개).
			int runeMin = Math.Max(1, new[] { boss.SRune, boss.CRune, boss.ERune, boss.ARune, boss.HRune }.Min(r => r.Min)) * 10;
			// The upper bound is the largest Max over the five rune columns, also multiplied by
			// 10.
			int runeMax = new[] { boss.SRune, boss.CRune, boss.ERune, boss.ARune, boss.HRune }.Max(r => r.Max) * 10;
			// Twenty rounds sample the random draws, and each round reads all three totals before
			// clicking.
			for (int i = 0; i < 20; ++i)
			{
				double gold = Amount(PackageProductType.GoldGamble), materials = Amount(PackageProductType.EquipmentMaterialGamble), runes = Amount(PackageProductType.RuneGamble);
				CashCell(9).BuyButtonClick();
				CashCell(10).BuyButtonClick();
				CashCell(11).BuyButtonClick();
				// No wait follows the clicks, so the draws must be credited inside BuyButtonClick;
				// gold is fixed at world times StoreDefaultBuyGold.
				Assert.Equal(world * CommonHeader.StoreDefaultBuyGold, Amount(PackageProductType.GoldGamble) - gold);
				// Materials fall between 10 and 50 per world, for example 20 to 100 in world 2.
				Assert.InRange(Amount(PackageProductType.EquipmentMaterialGamble) - materials, world * 10, world * 50);
				Assert.InRange(Amount(PackageProductType.RuneGamble) - runes, runeMin, runeMax);
			}
		}
	}

	[Fact]
	public void PowderBuysEveryKindOfPowderProduct()
	{
		using (TestGame game = new TestGame())
		{
			OpenStore(game);
			game.Do("call StorePopup.PowderTab");
			DataManager dm = DataManager.instance;
			dm.m_nMagicPowder = 5000;
			foreach (StorePowderCellObject cell in UnityEngine.Object.FindObjectsOfType<StorePowderCellObject>())
			{
				double before = Amount(cell.m_StoreData.ePackageProductType);
				int powder = dm.m_nMagicPowder;
				cell.BuyButtonClick();
				game.Do("wait 0.1");
				// 가루 보스 입장권은 필요 입장권의 20% (내림): 표의 첫 보스들(1~4장)에서는 0장.
				int tickets = (int)(dm.vWorldBossMonsterInfo[0].nNeedTicketValue * 0.2f);
				// A boss ticket buy may add nothing when the computed count is 0, so only that
				// case is allowed to leave the amount unchanged.
				Assert.True(Amount(cell.m_StoreData.ePackageProductType) > before || tickets == 0 && cell.m_StoreData.ePackageProductType == PackageProductType.BossTicket, cell.m_StoreData.strTitle);
				// Powder still drops by the full price even when no tickets were given.
				Assert.Equal(powder - cell.m_StoreData.nPrice, dm.m_nMagicPowder);
			}
			// With no powder left, the first powder cell must refuse the purchase and show the
			// unavailable text.
			dm.m_nMagicPowder = 0;
			UnityEngine.Object.FindObjectOfType<StorePowderCellObject>().BuyButtonClick();
			Assert.Equal(0, dm.m_nMagicPowder);
			Assert.Contains(Text("Popup_StorePurchasingUnavailableText"), game.Do("screen"));
		}
	}

	[Fact]
	public void WatchingAnAdGivesOnePowder()
	{
		using (TestGame game = new TestGame())
		{
			OpenStore(game);
			game.Do("call StorePopup.PowderTab");
			int powder = DataManager.instance.m_nMagicPowder;
			game.Do("call StorePowderAdCellObject.BuyButtonClick");
			game.Do("wait 0.1");
			Assert.Equal(powder + 1, DataManager.instance.m_nMagicPowder);
			// After the reward the ad flag must be clear again.
			Assert.False(DataManager.instance.AdPlayFlag);
		}
	}

	[Fact]
	public void WatchingAnAdRevivesTheHero()
	{
		using (TestGame game = new TestGame())
		{
			DataManager dm = DataManager.instance;
			// Both waves are set to 10 so that play starts at wave 10.
			dm.m_nLastPlayWave = dm.m_nSelectWave = 10;
			game.Do("call GameMain.ClickPlayStart");
			game.Do("wait 2.4");
			// Zero HP together with the DYING state raises the continue popup without any
			// fighting.
			dm.HeroManager[0].Stat.HP = 0;
			dm.HeroManager[0].Stat.CharacterState = CharacterState.DYING;
			game.Do("wait 0.3");
			game.Do("call ContinuePopup.AdRevivalClick");
			game.Do("wait 0.1");
			Assert.Equal(dm.HeroManager[0].Stat.HPMax, dm.HeroManager[0].Stat.HP);
			// 쓰러질 때 걸린 패배와 패키지 권유는 오지 않는다.
			game.Do("wait 5");
			// Five seconds later the game is still in PLAY and no PackagePopup has opened.
			Assert.Equal(GameState.PLAY, dm.m_eGameState);
			Assert.DoesNotContain("popup PackagePopup", game.Do("screen"));
		}
	}

	[Fact]
	public void BuffButtonWatchesAnAdAndTheBuffRunsDown()
	{
		using (TestGame game = new TestGame())
		{
			DataManager dm = DataManager.instance;
			// The state is set to PLAY directly instead of going through ClickPlayStart.
			dm.m_eGameState = GameState.PLAY;
			// Button 4 drives the Gold buff, as the checks on StoreBuffType.Gold below show.
			game.Do("call GameMain.BuffButtonClick4");
			Assert.Contains("popup BuffAdPopup(Clone)", game.Do("screen"));
			game.Do("call BuffAdPopup.OkClick");
			game.Do("wait 0.2");
			Assert.True(dm.m_vStoreBuffData[(int)StoreBuffType.Gold].bUseFlag);
			string first = dm.GM.BuffButtonTimeLabel[(int)StoreBuffType.Gold].text;
			// 02:59 after 0.2 seconds means a three-minute buff shown in whole seconds: 180 minus
			// 0.2 reads 02:59.
			Assert.Equal("02:59", first);
			game.Do("wait 1.1");
			Assert.Equal("02:58", dm.GM.BuffButtonTimeLabel[(int)StoreBuffType.Gold].text);
			Assert.Contains("02:58", game.Do("screen"));
			long gold = dm.m_nGold;
			dm.AddGold(10);
			// With the gold buff active, AddGold(10) adds 20, so the buff doubles the gold gained.
			Assert.Equal(gold + 20, dm.m_nGold);
		}
	}

	[Fact]
	public void UnpaidGooglePlayPurchaseCreditsNothing()
	{
		using (TestGame game = new TestGame())
		{
			OpenStore(game);
			DataManager dm = DataManager.instance;
			long gold = dm.m_nGold;
			int stones = dm.m_nMagicStone;
			CashCell(0).BuyButtonClick();
			CashCell(8).BuyButtonClick();
			// After both clicks the store manager still marks a purchase as in progress.
			Assert.True(HDStore.StoreManager.instance.m_bNowBuyFlag);
			game.Do("wait 0.5");
			Assert.Equal(stones, dm.m_nMagicStone);
			Assert.Equal(gold, dm.m_nGold);
			// Without payment neither stones nor gold change, and the loading indicator is off
			// again.
			Assert.False(Indicator.instance.m_bIndicatorFlag);
		}
	}
}

// With the game server stand-in running: purchase validation, One Store's TID, the ads log.
public class StoreServerTests : IDisposable
{
	GameServer.Server m_Server;
	/// <summary>
	/// Each test instance gets its own temporary folder, which Dispose deletes.
	/// </summary>
	string m_Dir = Path.Combine(Path.GetTempPath(), "store-server-" + Guid.NewGuid().ToString("N"));
	/// <summary>
	/// Counts purchases so that the answers carry token1, token2 and so on in order.
	/// </summary>
	int m_nTokens = 0;

	public StoreServerTests()
	{
		m_Server = new GameServer.Server(0, m_Dir);
		m_Server.Start();
		// The game finds this server through the variable, so it must be set before any TestGame
		// starts.
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", m_Server.Url);
	}

	public void Dispose()
	{
		// The static answer and the paid switch are reset so later tests start unpaid; the server
		// is stopped before its folder is deleted.
		AndroidInAppPurchaseManager.PurchaseAnswer = null;
		OneStoreRequestAdapter.Paid = false;
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
		m_Server.Stop();
		Directory.Delete(m_Dir, true);
	}

	// What the server keeps: it writes the file after each request it answers.
	string Stored()
	{
		return File.ReadAllText(Path.Combine(m_Dir, "server.json"));
	}

	[Fact]
	public void PaidGooglePlayPurchaseIsCreditedOnceAfterValidation()
	{
		// What Google Play would tell the server of the second purchase (token2): the server reads it from its data folder when it starts.
		m_Server.Stop();
		File.WriteAllText(Path.Combine(m_Dir, "server.json"), "{\"purchases\":{\"token2\":{\"productId\":\"zombie.gem.02\",\"consumed\":false}}}");
		m_Server = new GameServer.Server(0, m_Dir);
		m_Server.Start();
		// The variable is set again because the new server's Url can differ from the one set in
		// the constructor.
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", m_Server.Url);
		// 테스트만 결제를 완료시킨다: 토큰은 살 때마다 새로 생긴다.
		AndroidInAppPurchaseManager.PurchaseAnswer = sku => new BillingResult(BillingResult.RESULT_OK, "OK", new GooglePurchaseTemplate { SKU = sku, PackageName = "com.example.game", Token = "token" + (++m_nTokens) });
		using (TestGame game = new TestGame())
		{
			game.Do("call GameMain.ClickStoreButton");
			game.Do("wait 0.3");
			DataManager dm = DataManager.instance;
			int stones = dm.m_nMagicStone;

			// Google Play never told the server of this token: validation fails and nothing is credited.
			UnityEngine.Object.FindObjectsOfType<StoreCellObject>().First(c => c.m_StoreData.nIndex == 0).BuyButtonClick();
			game.Do("wait 1");
			Assert.Equal(stones, dm.m_nMagicStone);

			// The second buy gets token2, which the server knows, so validation passes and 550
			// stones are credited.
			UnityEngine.Object.FindObjectsOfType<StoreCellObject>().First(c => c.m_StoreData.nIndex == 1).BuyButtonClick();
			game.Do("wait 1");
			Assert.Equal(stones + 550, dm.m_nMagicStone);
			Assert.Contains(HDTextLanguage.TextManager.instance.GetText("Common_BuySuccess"), game.Do("screen"));
			game.Do("wait 1.5");
			// The count is the same after another 1.5 seconds, so the purchase was credited only
			// once.
			Assert.Equal(stones + 550, dm.m_nMagicStone);
			// Spaces are removed so the match does not depend on JSON formatting, and consumed
			// true shows the server marked token2 as used.
			Assert.Contains("\"consumed\":true", Stored().Replace(" ", ""));
			// Only token1 stays in the client inventory: the validated token2 was consumed and the
			// failed token1 was not.
			Assert.Equal(new[] { "token1" }, AndroidInAppPurchaseManager.Client.Inventory.Purchases.Select(p => p.Token));
		}
	}

	[Fact]
	public void OneStorePurchaseEndsUnpaidUnlessATestPays()
	{
		using (TestGame game = new TestGame())
		{
			IAP.OneStoreIapManager iap = IAP.OneStoreIapManager.Instance;
			iap.Init();
			Assert.True(iap.CanWork);
			string result = null;
			// The callback joins the paid flag, product and TID into one string for the asserts.
			iap.PurchasedCallback = (paid, product, tid) => result = paid + " " + product + " " + tid;
			int stones = DataManager.instance.m_nMagicStone;

			iap.BuyProduct(Purchaser.IAPProduct.GEM_01);
			game.Do("wait 1");
			// Unpaid, the callback reports False, NUMBER_OF_PRODUCTS and an empty TID.
			Assert.Equal("False NUMBER_OF_PRODUCTS ", result);

			// Dispose sets this switch back to false.
			OneStoreRequestAdapter.Paid = true;
			iap.BuyProduct(Purchaser.IAPProduct.GEM_01);
			game.Do("wait 1");
			Assert.StartsWith("True GEM_01 TID", result);
			// 게임의 어느 곳도 PurchasedCallback 을 듣지 않으니 지급되는 것은 없다.
			Assert.Equal(stones, DataManager.instance.m_nMagicStone);
		}
	}

	[Fact]
	public void AdsServiceShowsAnAdAndLogsItsResult()
	{
		using (TestGame game = new TestGame())
		{
			Assert.True(UnityEngine.Advertisements.Advertisement.isInitialized);
			game.Do("call AdsManager.ShowButton");
			game.Do("wait 0.5");
			// The stored text is URL-decoded before the match, so the logged result can be found
			// as plain text.
			Assert.Contains("message=result = True", System.Net.WebUtility.UrlDecode(Stored()));
		}
	}
}
