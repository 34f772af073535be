/*
 * Web tests: the game's web and online features against the game server stand-in started in the
 * test (sign-in, rankings, logs, daily reward, Google Play, cloud save, Naver Cafe), and the offline
 * branch the game takes without GAME_SERVER_URL.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using DefineEnum;
using UnityEngine;
using Xunit;

public class WebTests : IDisposable
{
	/// <summary>
	/// The server is created with port 0 and keeps its files in m_Dir, a fresh temp folder for each
	/// instance of this class.
	/// </summary>
	GameServer.Server m_Server;
	string m_Dir = Path.Combine(Path.GetTempPath(), "web-server-" + Guid.NewGuid().ToString("N"));
	/// <summary>
	/// DataManager.instance is read on each use, so DM always refers to the manager of the TestGame
	/// booted most recently, never one captured earlier.
	/// </summary>
	DataManager DM { get { return DataManager.instance; } }

	/// <summary>
	/// xUnit builds a new instance for each test, so every test gets its own server. The URL is set
	/// before any TestGame boots, so the game sees it at sign-in.
	/// </summary>
	public WebTests()
	{
		m_Server = new GameServer.Server(0, m_Dir);
		m_Server.Start();
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", m_Server.Url);
	}

	public void Dispose()
	{
		// Clearing the variable before stopping keeps a later game from reaching a stopped server.
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
		m_Server.Stop();
		Directory.Delete(m_Dir, true);
	}

	/// <summary>
	/// Talks to the server directly, not through the game. With no body it sends a GET, otherwise
	/// it POSTs the body as UTF-8, and it parses the reply as JSON, blocking on Result.
	/// </summary>
	JsonNode Server(string path, string body = null)
	{
		using (HttpClient http = new HttpClient())
			return JsonNode.Parse(body == null ? http.GetStringAsync(m_Server.Url + path).Result : http.PostAsync(m_Server.Url + path, new StringContent(body, Encoding.UTF8)).Result.Content.ReadAsStringAsync().Result);
	}

	// What the server keeps: it writes the file after each request it answers.
	JsonNode Stored()
	{
		// Throws if server.json is missing; the offline test checks that the file never appears.
		return JsonNode.Parse(File.ReadAllText(Path.Combine(m_Dir, "server.json")));
	}

	// The player closes the game and starts it again on the same device.
	static void Restart(TestGame game)
	{
		// Boot runs again on the same Host, so PlayerPrefs and the data folder from the first run
		// stay in place.
		game.Do("quit");
		game.Host.Boot();
	}

	[Fact]
	public void SignInGivesANewDeviceAUuidAndKeepsIt()
	{
		using (TestGame game = new TestGame())
		{
			string uuid = PlayerPrefs.GetString("UUID");
			// Sign-in keeps the id in PlayerPrefs under "UUID", and DataManager must hold that
			// same 32-character value.
			Assert.Equal(32, uuid.Length);
			Assert.Equal(uuid, DM.UniqueID);
			Assert.True(DM.bSignFlag);

			Restart(game);
			Assert.Equal(uuid, DM.UniqueID);
			// After the restart the server lists exactly one device, this id, so the second
			// sign-in reused it instead of registering again.
			Assert.Equal(new[] { uuid }, Stored()["devices"].AsObject().Select(d => d.Key));
		}
	}

	[Fact]
	public void AnOlderVersionIsSentToTheStore()
	{
		// Posted before the game boots, this sets the app version the server reports to 9.0.0. The
		// game then shows the update popup with the store URL and never gets an id.
		Server("/sign/sign", "{\"app\":\"zombieshooter\",\"AppVersion\":\"9.0.0\"}");
		using (TestGame game = new TestGame())
		{
			Assert.Contains("popup AppUpdatePopup", game.Do("screen"));
			Assert.Equal("market://details?id=zombieshooter", DM.marketURL);
			Assert.Equal("", DM.UniqueID);
		}
	}

	[Fact]
	public void AWaveClearSendsTheLogTheRankingAndTheLeaderboardScore()
	{
		// With players at 20 and 5, the new player starts 3rd. Clearing wave 10 stores 11, which
		// passes 5 but not 20, so the player ends 2nd with a rise of 1.
		Server("/ranking/normal", "{\"uuid\":\"a\",\"score\":20}");
		Server("/ranking/normal", "{\"uuid\":\"b\",\"score\":5}");
		using (TestGame game = new TestGame())
		{
			game.Do("wait 4.5");
			Assert.Contains("StageRankingNavigatorLabel: 3 (-)", game.Do("screen"));

			DM.m_nMonsterKillCount = 99;
			DM.m_nLastPlayWave = DM.m_nSelectWave = 10;
			game.Do("call GameMain.ClickPlayStart");
			game.Do("wait 2.2");
			// the wave's later monsters come at once and every one takes a killing blow
			for (int i = 0; i < 10 && DM.m_nLastPlayWave == 10; ++i)
			{
				DM.m_fWaveStartTime = 20f;
				game.Do("wait 0.1");
				foreach (MonsterObject monster in DM.MonsterManager.ToArray())
					monster.DamageMonster(HeroAttackMethodType.All, 1e9f);
			}
			game.Do("wait 6.5");
			Assert.Contains("StageRankingNavigatorLabel: 2 ([FF0000]▲1[-])", game.Do("screen"));

			JsonNode stored = Stored();
			Assert.Equal(11, (int)stored["ranking"]["normal"][DM.UniqueID]);
			// Single fails unless exactly one post went to /prod/log. The stored body is a string,
			// so it is parsed again.
			JsonNode log = JsonNode.Parse((string)stored["posts"].AsArray().Single(p => (string)p["path"] == "/prod/log")["body"]);
			Assert.Equal(11, (int)log["ClearWave"]);
			Assert.Equal("local", (string)log["CloudID"]);
			Assert.Equal(new[] { "achievement achievement_kill_1", "score YOUR_LEADERBOARD_ID 100", "achievement achievement_wave_1", "score YOUR_LEADERBOARD_ID 11" },
				File.ReadAllLines(Path.Combine(game.DataDir, "GooglePlayGames.txt")));
		}
	}

	[Fact]
	public void TheBossResultSendsTheBossScoreToTheBossRanking()
	{
		using (TestGame game = new TestGame())
		{
			DM.m_nLastPlayWave = 25;
			DM.AddTicket(1);
			game.Do("call GameMain.ClickBossStageButton");
			game.Do("call BossStagePopup.OkClick");
			game.Do("wait 2.6");
			// 100 damage and going home should leave a positive boss score, and it must equal what
			// the server stored.
			DM.MonsterManager[0].DamageMonster(HeroAttackMethodType.All, 100);
			game.Do("call GameMain.ClickGoHome");
			game.Do("wait 4");
			Assert.Contains("popup BossResultPopup", game.Do("screen"));
			Assert.Equal(DM.BossStageScore, (long)Stored()["ranking"]["boss"][DM.UniqueID]);
			Assert.True(DM.BossStageScore > 0);
		}
	}

	[Fact]
	public void TheDailyConnectRewardIsGivenOnceADay()
	{
		using (TestGame game = new TestGame())
		{
			// On a new device's first boot the label is absent; it only shows on the next boot.
			Assert.DoesNotContain("TodayRewardLabel", game.Do("screen"));
			Restart(game);
			Assert.Contains("TodayRewardLabel: Daily Reward", game.Do("screen"));

			int stones = DM.m_nMagicStone;
			game.Do("call GameMain.ClickConnetReward");
			game.Do("wait 0.1");
			// Claiming adds 10 stones, and the server records today's date as yyyy-MM-dd under the
			// player's id.
			Assert.Equal(stones + 10, DM.m_nMagicStone);
			Assert.Contains("popup ToastPopup", game.Do("screen"));
			Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), (string)Stored()["rewards"][DM.UniqueID]);

			Restart(game);
			Assert.DoesNotContain("TodayRewardLabel", game.Do("screen"));
		}
	}

	[Fact]
	public void SaveToTheCloudUploadsTheSaveAsASnapshot()
	{
		using (TestGame game = new TestGame())
		{
			game.Do("call GameMain.PreferencesOpen");
			game.Do("call PreferencesPopup2.SaveClick");
			game.Do("wait 0.5");
			game.Do("call SaveDataPopup.SaveClick");
			game.Do("wait 1");
			Assert.DoesNotContain("popup SaveDataPopup", game.Do("screen"));
			// The uploaded snapshot must match the local save byte for byte.
			Assert.Equal(File.ReadAllBytes(Path.Combine(game.DataDir, "SaveData.Data")), File.ReadAllBytes(Path.Combine(game.DataDir, "GooglePlaySnapshots", "SaveData.bytes")));
		}
	}

	[Fact]
	public void NaverCafeOpensTheCafeHomeAndPausesTheGame()
	{
		using (TestGame game = new TestGame())
		{
			// Calls is cleared first, so Calls[0] is the call this click made.
			GameLabsInc.GLink.sharedInstance().Calls.Clear();
			game.Do("call GameMain.NaverCafeClick");
			Assert.Equal("executeHome", GameLabsInc.GLink.sharedInstance().Calls[0]);
			Assert.Equal(0f, Time.timeScale);
			Assert.False(DataManager.instance.GM.ContinueButton.activeSelf);
			// 카페에서 돌아오면 계속하기 버튼이 멈춘 게임을 다시 움직인다.
			game.Do("wait 0.1");
			Assert.True(DataManager.instance.GM.ContinueButton.activeSelf);
			game.Do("call GameMain.ContinueEndProcess");
			Assert.Equal(1f, Time.timeScale);
		}
	}

	[Fact]
	public void WithoutTheServerTheGameTakesTheOfflineBranch()
	{
		// This clears the URL the constructor set, before the game boots.
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
		using (TestGame game = new TestGame())
		{
			game.Do("wait 4.5");
			string screen = game.Do("screen");
			Assert.DoesNotContain("StageRankingNavigatorLabel", screen);
			Assert.DoesNotContain("TodayRewardLabel", screen);
			Assert.True(DM.bSignFlag);
			Assert.Equal("", DM.UniqueID);
			Assert.Equal("", EvriRen.CloudSaveManager.GetAccessId());
			Assert.Empty(Engine.Errors);
		}
		// Checked after the game is disposed: no file means the server answered no request.
		Assert.False(File.Exists(Path.Combine(m_Dir, "server.json")));
	}

	[Fact]
	public void AServerThatNeverAnswersTimesOutIntoTheOfflineBranch()
	{
		// Connections to this listener queue, but nothing ever reads or answers them. The game's
		// requests must time out, and sign-in must still end offline with no engine errors.
		System.Net.Sockets.TcpListener silent = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		silent.Start();
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + ((System.Net.IPEndPoint)silent.LocalEndpoint).Port);
		using (TestGame game = new TestGame())
		{
			Assert.True(DM.bSignFlag);
			Assert.Equal("", DM.UniqueID);
			Assert.Empty(Engine.Errors);
		}
		silent.Stop();
	}

	[Fact]
	public void AnAnswerWithoutResultChangesNothing()
	{
		// Receive is called directly, with replies that carry no result field. The callback, the
		// ranking and the reward flag must all stay unchanged. No game is booted here, so
		// Engine.Shutdown resets the engine at the end.
		bool called = false;
		DM.mNowRanking = 0;
		new Web_RegistNormalRanking(ok => called = true).Receive(0, "{\"worldranking\":3}", "");
		new Web_AutoReward().Receive(0, "{}", "");
		Assert.False(called);
		Assert.Equal(0, DM.mNowRanking);
		Assert.False(DM.mTodayRewardFlag);
		Engine.Shutdown();
	}
}
