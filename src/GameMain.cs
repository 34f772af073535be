/*
 * Runs one scene's game loop from a single MonoBehaviour. Awake and Start load data, create the
 * hero, localize the UI and build the monster pool; after that, every frame goes through
 * SingleUpdate or BossUpdate, which read DataManager's m_eGameState and move it on. Most states
 * last one frame, while coroutines cover the timed parts (shutter, wave banners, boss warning) and
 * set the next state when they finish. FixedUpdate advances the game-speed-scaled clocks that
 * touch cooldowns, spawns and periodic items compare against. UI callbacks change DataManager
 * fields or open popups, the world map reuses four page cells as it scrolls, and data is saved
 * every ten real seconds and on quit.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using HDSound;
using UnityEngine;
using Spine;
using DefineStruct;
using HDStore;
using DefineEnum;
using SA.Common.Pattern;
using System.Linq;
using DormeBex;
using UnityEngine.SceneManagement;
using LanviRex;
using UnityEngine.UI;
using GameLabsInc;

/// <summary>
/// Registers itself in DM.GM during Awake, and the tab handlers below call back through
/// DataManager.instance.GM. Most game data lives in DataManager; this class mainly moves it between
/// states and mirrors it in NGUI widgets.
/// </summary>
public class GameMain : MonoBehaviour {

	/// <summary>
	/// Cached DataManager.instance, assigned at the top of Awake; every other method assumes Awake
	/// has already run.
	/// </summary>
	DataManager DM;

	/// <summary>
	/// Auto attack and heal strength values. The buttons start them at 1 and lower them by 0.1 per
	/// press; buffs and fairy abilities set 0.1 or 0.01. FixedUpdate tests only AutoAttackFlag and
	/// AutoHealFlag.
	/// </summary>
	private float AutoAttackTime = 1f;
	private float AutoHealTime = 1f;

	public UISprite m_BlackOut;
	public UILabel m_GoldCountLabel;
	public UILabel m_MagicStoneCountLabel;
	public UILabel m_WaveCountLabel;

	public TweenPosition m_TabObject;
	public TweenRotation m_HideButtonTween;

	public GameObject CharacterParent;

	/// <summary>
	/// Realtime mark of the last periodic save. Update saves once more than ten unscaled seconds
	/// have passed, then resets it.
	/// </summary>
	float m_fDataSaveTime;

	public GameObject HpBar;
	public GameObject MonsterSpeechBubble;
	public GameObject heroSpeechBubble;

	public UIPanel GaugePanel;
	/// <summary>
	/// Copied slot by slot into DM.NewButtonObject in Awake, so that array must be at least as long
	/// as this one.
	/// </summary>
	public GameObject[] NewButton;

	public GameObject PlayStartButton;
	public UILabel PlayStartLabel;

	public GameObject AutoCheckButton;
	public UILabel AutoCheckLabel;
	public TweenRotation AutoCheckSprite;
	public GameObject AutoCountObject;
	public UILabel AutoCountLabel;

	// GUI State
	public UISprite HealButtonSprite;
	public UIButton HealButton;
	public UISprite AttackButtonSprite;
	public UIButton AttackButton;
	public UILabel[] AttackHealLabel;

	/// <summary>
	/// Indexed by skill index. SkillButtonInitialize pairs entry i with DM.m_vHeroSkillData[i] and
	/// DM.vHeroSkillInfo[i]; AutoSkillCheck indexes it by (int)SkillType.Super.
	/// </summary>
	public SkillButton[] SkillButtonObject;

	/// <summary>
	/// Minutes and seconds, each padded to two digits. PlayReward passes only a TimeSpan's Minutes
	/// and Seconds, so 125.4 seconds shows as 02:05 and whole hours are dropped.
	/// </summary>
	private string TimeFormat = "{0:d2}:{1:d2}";
	/// <summary>
	/// Thousands separators with no decimals, so 1234567 becomes 1,234,567; used for the boss
	/// score.
	/// </summary>
	private string GoldFormat = "{0:#,##0}";

	/// <summary>
	/// Game-speed-scaled time since the last touch heal. FixedUpdate advances it, HealTouchProcess
	/// consumes it, and the healer fairy's running animation also reads it.
	/// </summary>
	private float TouchHealTime = 0f;

	public StoryTabScript StoryTabObject;

	public UILabel GameSpeedLabel;

	float HeroDeathAfterLiveNowTime;

	public GameObject GameTouchParent;

	public Transform MainCoinParent;
	public Transform NGUICoinParent;

	public UICamera uicameras;
    public Camera cameras;

	/// <summary>
	/// When true, FixedUpdate calls AttackTouchProcess or HealTouchProcess on every fixed step, and
	/// those still apply their own cooldowns. Set by the auto buttons, the buff methods, the fairy
	/// ability check in WaveInit and, through the buffs, AIProcess.
	/// </summary>
	bool AutoAttackFlag = false;
	bool AutoHealFlag = false;

	/// <summary>
	/// Set when a revival button is pressed and cleared once a revival succeeds; WaveInit clears it
	/// for every new wave.
	/// </summary>
	bool RevivalButtonClickFlag = false;

	public GameObject[] BuffButton;
	public UILabel[] BuffButtonLabel;
	public UILabel[] BuffButtonTimeLabel;
	public GameObject[] BuffAddPopup;
	public UILabel[] BuffAddPopupLabel;

	public Collider2D[] GroundCollider2D;
	public Transform camTransform;

	public bool SwordNoToMonsterFlag = false;

	public GameObject AttackerFairy;
	public GameObject HealerFairy;
	public SkeletonAnimation HealerFairyAnimation;

	public GameObject[] MiniDroneObjects;
	public SkeletonAnimation[] MiniDroneAnimations;

	public BackgroundManager BM;

	/// <summary>
	/// Fixed step multiplied by DM.GameSpeed, recomputed each FixedUpdate. For example, a 0.02 step
	/// at speed 1.8 adds 0.036 of game time.
	/// </summary>
	float TickTime;

	/// <summary>
	/// Hero HP as a fraction of max, recomputed in PLAY for early waves and in AIProcess. It is
	/// compared with AIHealMinPercent and AIAttackMaxPercent; between the two thresholds nothing is
	/// switched.
	/// </summary>
	float AIAttackHealHpPercent;

	/// <summary>
	/// Game-speed-scaled AI timers for stat, achievement and equipment upgrades. AIProcess compares
	/// each with its CommonHeader interval and zeroes it when it fires.
	/// </summary>
	float AutoUpgradeTickTime = 0f;
	float AutoAchievementTickTime = 0f;

	float AutoEquipemntTickTime = 0f;

	/// <summary>
	/// 스킬을 AI에서 자동으로 업글시키기 위한 시간
	/// </summary>
	float AutoSkillUpgrade = 0f;

	/// <summary>
	/// AutoBonusMissileTime paces the attacker fairy's bonus missile. AutoBonusMissileTimes holds
	/// one timer per mini drone; Start sizes it from CommonHeader.DroneAttackTime and WaveInit
	/// clears it.
	/// </summary>
	float AutoBonusMissileTime = 0f;
	float[] AutoBonusMissileTimes;

	public Animator PlayRewardAnimator;
	public UILabel PlayRewardTimeLabel;
	public UILabel PlayRewardLabel;

	public GameObject PlayRewardBackLight;

	// 임무
	public UILabel MissionLabel;
	public UILabel RepeatLabel;
	public UILabel GotoHomeLabel;

	public GameObject AchievementPop;
	public UILabel AchievementPopLabel;

	public GameObject[] TabObjects;

	public GameObject TabBackgroundPanel;

	/// <summary>
	/// Progress of TabLoadProcess: 0 before it runs, 1 after all tabs were enabled for a frame, 2
	/// once every tab but the first is disabled again.
	/// </summary>
	int InitTickCount = 0;

	public UIToggle DroneToggleObject;
	public UIToggle CharcterToggleObject;
	public UIToggle EquipToggleObject;
	public UIToggle WorldMapToggleObject;

	public GameObject SpeechBubble;

	public GameObject PosionButtonX;

	public GameObject PosionButton;
	public UILabel PosionLabel;
	public UILabel PosionDiscountLabel;
	public GameObject PosionDiscountObject;

	public GameObject[] WaveLimitLockObject;

	/// <summary>
	/// 최초 플레이인지 아닌지를 체크하기 위한 플래그
	/// </summary>
	private bool FirstPlayFlag = false;

	public GameObject PackageBuyButtonObject;
	public UILabel PackageBuyLabel;

	public Transform m_TransformBossSprite1;
	public Transform m_TransformBossSprite2;

	public TweenPosition		m_TweenBossSprite1;
	public TweenPosition		m_TweenBossSprite2;

	public Transform mWaveStartSprite;
	public TweenPosition mTweenStartSprite;

	public Transform mWaveClearSprite;
	public TweenPosition mTweenClearSprite;

	public Transform mWaveStartDefaultRect;

	public GameObject[] TabButtonObjects;
	public GameObject[] LockObjects;
	public Transform TabChildBackground;
	public Transform TabChildBackground2;

	public UILabel StoryTitleLabel;
	public UILabel CharacterTitleLabel;
	public UILabel SkillTitleLabel;
	public UILabel EquipmentTitleLabel;
	public UILabel DroneTitleLabel;

	public UILabel PackageLabel;

	public UILabel BackCharacterAutoUpgradeLabel;

	public UILabel BackHealButtonLabel;

	public UILabel BackAttackButtonLabel;

	public UILabel BackSkillLockLabel;

	public UILabel BackAutoUpLockLabel;

	public UILabel BackPosionLockLabel;

	public UILabel BackBuffLockLabel;

	public UILabel TabStoryLockLabel;
	public UILabel TabSkillLockLabel;
	public UILabel TabEquipmentLockLabel;
	public UILabel TabDroneLockLabel;

	public UILabel BossLockLabel;

	public UILabel[] LeftTouchLabel;
	public UILabel[] RightTouchLabel;

	public GameObject[] LeftTouchObject;
	public GameObject[] RightTouchObject;




	public GameObject ContinueButton;

	public GameObject GoHomeButton;

	public GameObject HealerBackgroundEffect;
	public GameObject AttackerBackgroundEffect;
	public GameObject AttackerSkillBackgroundEffect;

	bool ReviewPopupFlag;

	public GameObject BackgroundButton;
	public GameObject ComebackGoldButton;

	public UILabel BossStageTicketLabel;
	public UILabel BossTextLabel;

	public GameObject LoadingPanel;
	public TweenPosition[] LoadingTweenPos;
	/// <summary>
	/// Realtime mark used by both state machines to wait one curtain tween duration plus one
	/// second. LoadingPageStart sets it, and boss INIT and LoadingFadeOut refresh it.
	/// </summary>
	float loadingTime;

	public GameObject BossBottomUI;
	/// <summary>
	/// When set, the next single-mode PLAY frame plays the loading curtains backward once and
	/// clears the flag.
	/// </summary>
	bool LoadingFinishFlag;

	public UILabel BossBottomUITitleLabel;
	public UILabel BossBottomUIScoreLabel;
	public UILabel BossBottomUIScoreTitleLabel;

	/// <summary>
	/// BossScore mirrors DM.BossStageScore so the score label is only reformatted when the score
	/// changes. bossStagePlayTime grows each fixed step and restarts at zero in boss INIT.
	/// </summary>
	long BossScore;
	float bossStagePlayTime;
	MonsterObject BossMonsterObject;

	public UILabel BossBottomUIHealLabel;
	public UILabel BossBottomUIAttackLabel;
	public UILabel BossBottomUIPercentLabel;
	public UILabel BossBottomUIBoxLabel;
	public UISprite BossBottomUIPercentSprite;

	float bossPlayBackupTime;

	public GameObject BossLockSprite;

	/// <summary>
	/// Last box made by CreateTreasureBox. The spawn check clears this reference before it may
	/// create a new box, and boss INIT destroys the box if it still exists.
	/// </summary>
	GameObject TreasureBackupObject;

	public GameObject MonsterPoolParent;

	/// <summary>
	/// Guards so each bobbing coroutine runs once per object. HeroMoveFlag belongs to HeroMovement;
	/// AttackerMoveFlag is indexed with 0 for the attacker fairy and 1 to 3 for mini drones 0 to 2,
	/// as WaveInit and BossUpdate pass them.
	/// </summary>
	bool HeroMoveFlag;
	bool[] AttackerMoveFlag = new bool[11];

	/// <summary>
	/// The four temporary monsters made by initMonster, which DeleteObject destroys half a second
	/// later.
	/// </summary>
	GameObject[] LoadinMonster = new GameObject[4];

	public GameObject EmergencyEscapeButton;
	public GameObject EmergencyEscapeLock;
	public UILabel EmergencyEscapeLabel;
	public UILabel EmergencyMoneyCountLabel;

	public GameObject SpotPoint;
	SpriteRenderer SpotPointRenderer;
	public Transform SpotPointTrans;
	/// <summary>
	/// Spot marker state for SpotPointProcess: the current phase, the elapsed fade time and its 0
	/// to 1 fraction, and a guard that allows only one SpotMovingCo at a time.
	/// </summary>
	public DefineEnum.SpotPointState eSpotPointState;
	float fSpotOnTime;
	float fSpotOnPercent;
	bool bSpotPointMovingFlag;

	public UISprite LoadingPage;
	public TweenAlpha LoadingPageText;
	public TweenPosition LoadingPageSprite;
	public TweenAlpha LoadingPageBackground;

	/// <summary>
	/// Set when DeleteObject has finished the loading page. Until then Update ignores the Android
	/// back key.
	/// </summary>
	bool LoadingCompleteFlag;

	/// <summary>
	/// Index of the next wave-data entry that MonsterCreateProcess tests; WaveInit resets it to
	/// zero.
	/// </summary>
	int nMonsterCreateCount;

	public StageMissionObject[] StageMissionObjects;

	public int WorldMapViewIndex;
	public UIPanel WorldmapPanel;
	public Transform WorldmapTrans;
	public StageCell[] WorldmapStageCell;

	public GameObject LobbyParent;

	/// <summary>
	/// AutoStartWaitTIme counts seconds spent in WAIT while auto next is on. WaitTimeBackup holds
	/// the last whole second shown, so the countdown label and tick sound change once per second.
	/// </summary>
	public float AutoStartWaitTIme;
	float WaitTimeBackup;

	public UICenterOnChild WorldMapScrollCenterOn;
	public GameObject WorldMapScrollLockObject;

	/// <summary>
	/// Right-hand limit, in local x units, for recycling world-map cells. WorldMapInit sets it to
	/// the number of whole ten-stage pages times the 716-unit page width.
	/// </summary>
	public float MaxScrollSize;

	private string stringFormat = "{0}-{1}월드";

	/// <summary>
	/// Page index tied to the four recycled StageCell objects. Cell (CellIndex-2) % 4 is the
	/// leftmost and holds page CellIndex-2, so the loaded window is pages CellIndex-2 to
	/// CellIndex+1. It starts at 2 (pages 0 to 3 loaded), and WorldMapInit and WorldmapUpdate move
	/// it one page at a time.
	/// </summary>
	int CellIndex = 2;

	public GameObject PauseButton;
	public GameObject PreferenceButton;

	public TweenPosition StageNavigatorTP;
	public UILabel StageNavigatorLabel;
	public UILabel StageZombieCountLabel;

	public GameObject EmergencyEffect;

	public GameObject SafetyAreaLine;
	public GameObject ShieldAreaLine;

	public GameObject LobbyBackground;

	public Transform ShutterSprite;
	public TweenPosition mTweenShutterSprite;

	public GameObject ReadyBackground;

	public TweenAlpha mTweenWaveLoseSprite;

	public GameObject BackgroundLightEffect;
	/// <summary>
	/// Timer and phase index for the lobby light flicker run by LightEffectUpdate.
	/// </summary>
	float LightUpdateTime;
	int LightUpdateIndex;

	public UILabel WaveLabel;

	public UISprite WorldMapBackground;

	public UICenterOnChild CenterOn;

	/// <summary>
	/// StageBackgroundIndexBackup is the first stage index of the last centered world-map cell, so
	/// OnCenterCallback starts a colour blend only when it changes. NowBackgroundColor is that
	/// blend's target colour.
	/// </summary>
	int StageBackgroundIndexBackup;
	Color NowBackgroundColor;

	/// <summary>
	/// Set once per PLAY frame from DM.isPossibleMonsterAttackInScreen. The touch attack, mini
	/// drones, bonus missile and spot marker all read it; outside PLAY it keeps its last value.
	/// </summary>
	bool ScreenInMonster;

	public GameObject mStoreButton;

	public GameObject ConnectButtonObject;

	/// <summary>
	/// Full width of the boss HP bar, captured in Start; the bar's current width is scaled from
	/// this value.
	/// </summary>
	int BossGaugeDefaultSize;

	public UIScrollView WorldMapPanel;

	public GameObject MoneyParent;

	public UILabel BossStageButtonLabel;
	public UILabel ComebackButtonLabel;
	public UILabel TodayRewardLabel;

	public TweenScale TipTS;
	public UILabel TipLabel;

	public UILabel[] StageMissionCompleteLabel;

	/// <summary>
	/// When set at a loss, LOSECEREMONY plays the tip tween forward, and the next INIT reverses and
	/// resets it.
	/// </summary>
	public bool OnepunchDieFlag;

	public TweenPosition StageRankingNavigatorTP;
	public UILabel StageRankingNavigatorLabel;
	public UILabel StageRankingTitleLabel;

	int WorldNumber;

	/// <summary>
	/// Guard so only one BossSpriteReset runs at a time, even when several strong monsters spawn in
	/// one frame.
	/// </summary>
	bool BossSpriteFlag;

	/// <summary>
	/// Start positions of mini drones from index 3 up, captured by HeroMovement. Slot i-3 belongs
	/// to drone i, so seven slots cover drones 3 to 9.
	/// </summary>
	Vector3[] StartMiniDronePos = new Vector3[7];


	/// <summary>
	/// Fills localized text for tab titles, lock notices, touch hints and boss labels, and applies
	/// the language font to each. The lock labels format Common_WaveOpen with WaveLockLimit entries
	/// 3, 2, 4 and 6, so those indices must stay matched to the skill, equipment and drone tabs and
	/// the boss button.
	/// </summary>
	private void GameTextSetting()
	{
		HDTextLanguage.TextManager.instance.SetFont(PlayStartLabel);
		HDTextLanguage.TextManager.instance.SetFont(AutoCheckLabel);
		HDTextLanguage.TextManager.instance.SetFont(AutoCountLabel);

		HDTextLanguage.TextManager.instance.SetFont(StageRankingNavigatorLabel);
		HDTextLanguage.TextManager.instance.SetFont(StageRankingTitleLabel);

		StoryTitleLabel.text = HDTextLanguage.TextManager.instance.GetText("TabText_Story");
		HDTextLanguage.TextManager.instance.SetFont(StoryTitleLabel);

		CharacterTitleLabel.text = HDTextLanguage.TextManager.instance.GetText("TabText_Character");
		HDTextLanguage.TextManager.instance.SetFont(CharacterTitleLabel);

		SkillTitleLabel.text = HDTextLanguage.TextManager.instance.GetText("TabText_Skill");
		HDTextLanguage.TextManager.instance.SetFont(SkillTitleLabel);

		EquipmentTitleLabel.text = HDTextLanguage.TextManager.instance.GetText("TabText_Equipment");
		HDTextLanguage.TextManager.instance.SetFont(EquipmentTitleLabel);

		DroneTitleLabel.text = HDTextLanguage.TextManager.instance.GetText("MenuName03");
		HDTextLanguage.TextManager.instance.SetFont(DroneTitleLabel);

		PackageLabel.text = HDTextLanguage.TextManager.instance.GetText("PackageBanner");
		HDTextLanguage.TextManager.instance.SetFont(PackageLabel);

		BackCharacterAutoUpgradeLabel.text = HDTextLanguage.TextManager.instance.GetText("BackCharacterAutoUpgrade");
		HDTextLanguage.TextManager.instance.SetFont(BackCharacterAutoUpgradeLabel);

		BackHealButtonLabel.text = HDTextLanguage.TextManager.instance.GetText("Common_Heal");
		HDTextLanguage.TextManager.instance.SetFont(BackHealButtonLabel);

		BackAttackButtonLabel.text = HDTextLanguage.TextManager.instance.GetText("Common_Attack");
		HDTextLanguage.TextManager.instance.SetFont(BackAttackButtonLabel);

		BossBottomUIHealLabel.text = HDTextLanguage.TextManager.instance.GetText("Common_Heal");
		HDTextLanguage.TextManager.instance.SetFont(BossBottomUIHealLabel);

		BossBottomUIAttackLabel.text = HDTextLanguage.TextManager.instance.GetText("Common_Attack");
		HDTextLanguage.TextManager.instance.SetFont(BossBottomUIAttackLabel);

		TabSkillLockLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("Common_WaveOpen"), CommonHeader.GetInstance().WaveLockLimit[3]);
		HDTextLanguage.TextManager.instance.SetFont(TabSkillLockLabel);

		TabEquipmentLockLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("Common_WaveOpen"), CommonHeader.GetInstance().WaveLockLimit[2]);
		HDTextLanguage.TextManager.instance.SetFont(TabEquipmentLockLabel);


		TabDroneLockLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("Common_WaveOpen"), CommonHeader.GetInstance().WaveLockLimit[4]);
		HDTextLanguage.TextManager.instance.SetFont(TabDroneLockLabel);

		BossLockLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("Common_WaveOpen"), CommonHeader.GetInstance().WaveLockLimit[6]);
		HDTextLanguage.TextManager.instance.SetFont(BossLockLabel);


		// Both labels of each touch-hint pair get the same text; for early waves WaveInit later
		// replaces the right-hand text.
		LeftTouchLabel[0].text = HDTextLanguage.TextManager.instance.GetText("Tutorial_Part2_1_1");
		HDTextLanguage.TextManager.instance.SetFont(LeftTouchLabel[0]);
		LeftTouchLabel[1].text = HDTextLanguage.TextManager.instance.GetText("Tutorial_Part2_1_1");
		HDTextLanguage.TextManager.instance.SetFont(LeftTouchLabel[1]);

		RightTouchLabel[0].text = HDTextLanguage.TextManager.instance.GetText("Tutorial_Part2_1_2");
		HDTextLanguage.TextManager.instance.SetFont(RightTouchLabel[0]);
		RightTouchLabel[1].text = HDTextLanguage.TextManager.instance.GetText("Tutorial_Part2_1_2");
		HDTextLanguage.TextManager.instance.SetFont(RightTouchLabel[1]);

		HDTextLanguage.TextManager.instance.SetFont(PosionDiscountLabel);
		HDTextLanguage.TextManager.instance.SetFont(BossStageTicketLabel);


		HDTextLanguage.TextManager.instance.SetFont(BossBottomUIScoreTitleLabel);
		BossBottomUIScoreTitleLabel.text = HDTextLanguage.TextManager.instance.GetText("BossIngame_ScoreText");
		HDTextLanguage.TextManager.instance.SetFont(PlayRewardLabel);

		HDTextLanguage.TextManager.instance.SetFont(MissionLabel);
		HDTextLanguage.TextManager.instance.SetFont(RepeatLabel);
		HDTextLanguage.TextManager.instance.SetFont(GotoHomeLabel);
		PlayRewardLabel.text = HDTextLanguage.TextManager.instance.GetText("Popup_PlayReward_Text");
		MissionLabel.text = HDTextLanguage.TextManager.instance.GetText("SpecialMissionTitle2");
		RepeatLabel.text = HDTextLanguage.TextManager.instance.GetText("NextWaveLabel");
		GotoHomeLabel.text = HDTextLanguage.TextManager.instance.GetText("GotoHomeText");


		HDTextLanguage.TextManager.instance.SetFont(StageNavigatorLabel);
		HDTextLanguage.TextManager.instance.SetFont(StageZombieCountLabel);


		HDTextLanguage.TextManager.instance.SetFont(EmergencyEscapeLabel);
		HDTextLanguage.TextManager.instance.SetFont(EmergencyMoneyCountLabel);


		HDTextLanguage.TextManager.instance.SetFont(BossStageButtonLabel);
		BossStageButtonLabel.text = HDTextLanguage.TextManager.instance.GetText("BossStageButtonText");
		HDTextLanguage.TextManager.instance.SetFont(ComebackButtonLabel);
		HDTextLanguage.TextManager.instance.SetFont(TodayRewardLabel);

		ComebackButtonLabel.text = HDTextLanguage.TextManager.instance.GetText("ComebackRewardButtonText");
		TodayRewardLabel.text = HDTextLanguage.TextManager.instance.GetText("TodayRewardText");

		HDTextLanguage.TextManager.instance.SetFont(TipLabel);
		TipLabel.text = HDTextLanguage.TextManager.instance.GetText("OnepunchDieTipText");
	}

	// Use this for initialization
	void Awake () {

		// Order matters in Awake. DM.GM and the NewButton slots are set first; DataAllReset runs
		// before LocalDataRead and ReadDataFile, so the reset cannot wipe the loaded values;
		// skills and skill buttons are set up only after that data is loaded.
		Application.targetFrameRate = 60;
		DM = DataManager.instance;
		DM.GM = this;

		

		for ( int i = 0; i < NewButton.Length; ++i )
		{
			DM.NewButtonObject[i] = NewButton[i];
		}

		HealerBackgroundEffect.SetActive(false);
		AttackerBackgroundEffect.SetActive(false);

		ResourceManager.GetInstance().GeneralResourceLoad();

		DM.DataAllReset();
		DM.LocalDataRead();
		DM.ReadDataFile();
		DM.SetStoryGoldBonus();

		DM.SetSkillInitialize();
		SkillButtonInitialize();

		SoundManager.instance.Initialize();

		DM.AchievementInitialize();

		DM.CoinParent = MainCoinParent;

		// Hooks SkillButtonInitialize and WaveButton into DataManager's delegates, so DataManager
		// can refresh the skill buttons and signal wave changes.
		DataManager.SkillButtonDelegate SkillRefreshCallback = new DataManager.SkillButtonDelegate(this.SkillButtonInitialize);
		DataManager.instance.SkillButtonRefreshCallback += SkillRefreshCallback;

		DataManager.WaveButtonDelegate WaveClearWaveButtonCallback = new DataManager.WaveButtonDelegate(this.WaveButton);
		DataManager.instance.WaveButtonCallback += WaveClearWaveButtonCallback;

		// Instantiates the hero prefab under CharacterParent at the first saved hero position.
		// RectInitialize runs after position and scale are applied.
		GameObject HeroObject = Instantiate(Resources.Load("Prefab/Object/Hero01")) as GameObject;
		HeroObject.transform.parent = CharacterParent.transform;
		Util.instance.setPosition(HeroObject, (Vector3)DataManager.instance.HeroCurrentPosition[0]);
		Util.instance.setScale(HeroObject, new Vector3(1, 1, 1));
		HeroObject.GetComponent<HeroObject>().RectInitialize();
		
		// The hero speech bubble is parented to the gauge panel at 0.3 scale and stored in
		// SpeechBubble; SpeechBubbleProcess later positions it over the healer fairy.
		GameObject _heroSpeechBubble = Instantiate(heroSpeechBubble, new Vector3 (0f, 0f, 10f), Quaternion.identity) as GameObject;
		_heroSpeechBubble.transform.parent = GaugePanel.transform;
		Util.instance.setScale(_heroSpeechBubble, new Vector3(0.3f, 0.3f, 1f));
		SpeechBubble = _heroSpeechBubble;

		// HeroManager is cleared and then holds only this hero, which is why the rest of the class
		// addresses the hero as HeroManager[0].
		DM.HeroManager.Clear();
		DM.HeroManager.Add(HeroObject.GetComponent<HeroObject>());

		DM.FairyAbilityInitialize();

		DM.LocalTime = 0.0f;

		m_GoldCountLabel.text = "0";
		m_MagicStoneCountLabel.text = "0";
		m_WaveCountLabel.text = "0";

		DM.CountUILabel[0] = m_GoldCountLabel;
		DM.CountUILabel[1] = m_MagicStoneCountLabel;
		DM.CountUILabel[2] = BossStageTicketLabel;

		m_fDataSaveTime = Time.realtimeSinceStartup;

		HeroDeathAfterLiveNowTime = 0;

		BuffButtonLabel[0].text = HDTextLanguage.TextManager.instance.GetText("buffButtonLabel_GameSpeed");
		BuffButtonLabel[1].text = HDTextLanguage.TextManager.instance.GetText("buffButtonLabel_Gold2X");
		BuffButtonLabel[2].text = HDTextLanguage.TextManager.instance.GetText("buffButtonLabel_AutoFairyAttack");
		BuffButtonLabel[3].text = HDTextLanguage.TextManager.instance.GetText("buffButtonLabel_AutoFairyHeal");

		HDTextLanguage.TextManager.instance.SetFont(BuffButtonLabel[0]);
		HDTextLanguage.TextManager.instance.SetFont(BuffButtonLabel[1]);
		HDTextLanguage.TextManager.instance.SetFont(BuffButtonLabel[2]);
		HDTextLanguage.TextManager.instance.SetFont(BuffButtonLabel[3]);

		Util.instance.PlaySpineAnimation(HealerFairyAnimation, "running", false, 2f);

		// Every time a track on the healer fairy skeleton finishes,
		// HealerFairyAnimationCompleteListener runs.
		HealerFairyAnimation.state.Complete += delegate (Spine.AnimationState state, int trackIndex, int loopCount) {
			this.HealerFairyAnimationCompleteListener( state, trackIndex, loopCount);
		};

		for ( int i = 0; i < TabObjects.Length; ++i )
		{
			TabObjects[i].SetActive(true);
		}

        // The cross on the potion button shows when the player starts with no magic stones.
        if (DataManager.instance.m_nMagicStone == 0)
        {
            PosionButtonX.SetActive(true);
        }

		AchievementPop.SetActive(false);

		SoundManager.instance.PlayBGM( eSound.LobbyBGM, 0.5f);

		EffectManager.instance.EffectInitialize();


		HDTextLanguage.TextManager.instance.SetFont(m_GoldCountLabel);
		HDTextLanguage.TextManager.instance.SetFont(m_MagicStoneCountLabel);
		HDTextLanguage.TextManager.instance.SetFont(m_WaveCountLabel);

		for ( int i = 0; i < AttackHealLabel.Length; ++i )
		{
			HDTextLanguage.TextManager.instance.SetFont(AttackHealLabel[i]);
		}

		HDTextLanguage.TextManager.instance.SetFont(GameSpeedLabel);

		for ( int i = 0; i < BuffButtonLabel.Length; ++i )
		{
			HDTextLanguage.TextManager.instance.SetFont(BuffButtonLabel[i]);
		}

		for ( int i = 0; i < BuffButtonTimeLabel.Length; ++i )
		{
			HDTextLanguage.TextManager.instance.SetFont(BuffButtonTimeLabel[i]);
		}

		for ( int i = 0; i < BuffAddPopupLabel.Length; ++i )
		{
			HDTextLanguage.TextManager.instance.SetFont(BuffAddPopupLabel[i]);
		}

		HDTextLanguage.TextManager.instance.SetFont(PlayRewardTimeLabel);

		HDTextLanguage.TextManager.instance.SetFont(AchievementPopLabel);

		HDTextLanguage.TextManager.instance.SetFont(PosionLabel);
		HDTextLanguage.TextManager.instance.SetFont(PosionDiscountLabel);

		HDTextLanguage.TextManager.instance.SetFont(PackageBuyLabel);



		HDTextLanguage.TextManager.instance.SetFont(StoryTitleLabel);
		HDTextLanguage.TextManager.instance.SetFont(CharacterTitleLabel);
		HDTextLanguage.TextManager.instance.SetFont(SkillTitleLabel);
		HDTextLanguage.TextManager.instance.SetFont(EquipmentTitleLabel);
		HDTextLanguage.TextManager.instance.SetFont(DroneTitleLabel);

		HDTextLanguage.TextManager.instance.SetFont(PackageLabel);


		HDTextLanguage.TextManager.instance.SetFont(BackCharacterAutoUpgradeLabel);
		HDTextLanguage.TextManager.instance.SetFont(BackHealButtonLabel);
		HDTextLanguage.TextManager.instance.SetFont(BackAttackButtonLabel);

		HDTextLanguage.TextManager.instance.SetFont(BackSkillLockLabel);
		HDTextLanguage.TextManager.instance.SetFont(BackAutoUpLockLabel);
		HDTextLanguage.TextManager.instance.SetFont(BackPosionLockLabel);
		HDTextLanguage.TextManager.instance.SetFont(BackBuffLockLabel);


		HDTextLanguage.TextManager.instance.SetFont(TabStoryLockLabel);
		HDTextLanguage.TextManager.instance.SetFont(TabSkillLockLabel);
		HDTextLanguage.TextManager.instance.SetFont(TabEquipmentLockLabel);
		HDTextLanguage.TextManager.instance.SetFont(TabDroneLockLabel);

		for ( int i = 0; i < LeftTouchLabel.Length; ++i )
		{
			HDTextLanguage.TextManager.instance.SetFont(LeftTouchLabel[i]);
		}

		for (int i = 0; i < RightTouchLabel.Length; ++i) 
		{
			HDTextLanguage.TextManager.instance.SetFont(RightTouchLabel[i]);
		}

		// Builds the monster pool, then clears it so play starts with no active monsters.
		DM.MonsterPoolInitialize();
		DM.MonsterPoolClear();

		SpotPointRenderer = SpotPoint.GetComponent<SpriteRenderer>();

		// The safety and shield lines sit four local units apart at the same height. Start hides
		// both, and WaveInit shows each one only if its skill is open.
		Util.instance.setPosition(SafetyAreaLine, new Vector3(550, 790, -1));
		Util.instance.setScale(SafetyAreaLine, new Vector3(0.015f, 0.61f, -1));

		Util.instance.setPosition(ShieldAreaLine, new Vector3(554, 790, -1));
		Util.instance.setScale(ShieldAreaLine, new Vector3(0.015f, 0.61f, -1));

		Util.instance.setScale(LobbyBackground, new Vector3(0.2f, 0.2f, 0.2f));
	}

	// Use this for initialization
	void Start () 
	{
		// Runs after all Awake calls, so DataManager is loaded. WaveInit(true) sets up a wave with
		// attack and heal inactive and no bobbing coroutines; the state is then forced back to
		// WAIT even if WaveInit had set PLAY.
		DM.BossMaxTicketRefesh();

		// One timer per entry in CommonHeader.DroneAttackTime. MiniDroneUpdate indexes both arrays
		// together and casts the index to MiniDroneType.
		AutoBonusMissileTimes = new float[CommonHeader.DroneAttackTime.Length];

		for ( int i = 0; i < AutoBonusMissileTimes.Length; ++i )
		{
			AutoBonusMissileTimes[i] = 0f;
		}

		WaveInit(true);
		DM.m_eGameState = GameState.WAIT;
		DM.m_eGameResultType = GameResultType.WIN;
		PlayStartButton.SetActive(true);

		int Percent = DM.GetStoryMissionPercent(Mathf.CeilToInt(DM.m_nNowWave / 10));
		DM.BuffItemActiveInitialize();
		// Starts the PlayReward countdown when rewards remain; once all play rewards are
		// collected, shows the finished text and back light straight away.
		if ( !DM.PlayRewardAllCompleteFlag )
		{
			base.StartCoroutine("PlayReward");
		}
		else
		{
			PlayRewardTimeLabel.text = HDTextLanguage.TextManager.instance.GetText("PlayRewardText");
			HDTextLanguage.TextManager.instance.SetFont(PlayRewardTimeLabel);
			PlayRewardBackLight.SetActive(true);
		}

		// TabLoadProcess spans two frames, so it runs as a coroutine.
		base.StartCoroutine(TabLoadProcess());
		StoryTabObject.AddList();

		StoreManager.instance.SetPurchaseDelegate();
		PopupManager.instance.PopupSetting();

		GameTextSetting();

        // The comeback button shows only if the reward flag is still set and enough NTP time has
        // passed since the saved server time. Otherwise the flag is also cleared, so the reward is
        // not offered later in this session.
        if( DataManager.instance.ComebackRewardFlag )
        {
			if( (EvriRen.NTPClient.CurrentTime() - DataManager.instance.ServerRealTime).TotalMinutes >= 10 )  // 접속안한지 10분 이상
            {
                ComebackGoldButton.SetActive(true);
            }else
			{
                ComebackGoldButton.SetActive(false);
                DataManager.instance.ComebackRewardFlag = false;
			}
		}else
		{
			ComebackGoldButton.SetActive(false);
		}

		LeftTouchObject[0].SetActive(false);
		LeftTouchObject[1].SetActive(false);
		RightTouchObject[0].SetActive(false);
		RightTouchObject[1].SetActive(false);

		// Curtain start points: the left curtain begins one sprite width off to the left, the
		// right one a width plus one unit to the right. The same pair of lines recurs wherever the
		// curtains are replayed.
		LoadingTweenPos[0].from = new Vector3(-LoadingTweenPos[0].gameObject.GetComponent<UISprite>().width, 0, 0);
		LoadingTweenPos[1].from = new Vector3(LoadingTweenPos[1].gameObject.GetComponent<UISprite>().width + 1, 0, 0);

		// initMonster creates four temporary monsters. DeleteObject removes them half a second
		// later and then finishes the loading page.
		initMonster();
		base.StartCoroutine(DeleteObject());

		DM.HeroAttackMissileSpriteChange();
		DM.DroneMissileSpriteChange();

		// Refreshes the effect sprites for mini drone types 0 to 9, matching the ten
		// MiniDroneObjects that WaveInit positions.
		for ( int i = 0; i < 10; ++i )
		{
			DM.MiniDroneEffectSpriteChange( (DefineEnum.MiniDroneType)i );
		}

		WorldMapInit();

		AutoCheckSprite.enabled = false;

		// 퍼즈버튼 관련 업데이트
		PauseButton.SetActive(false);
		PreferenceButton.SetActive(true);

		// Once the last played wave reaches the open limit, the selection points one wave back.
		// With a limit of 200, a last wave of 200 selects 199, while a last wave of 57 selects 57.
		if ( CommonHeader.OpenLimitStage <= DataManager.instance.m_nLastPlayWave )
		{
			DM.m_nSelectWave = DataManager.instance.m_nLastPlayWave - 1;
		}
		else
		{
			DM.m_nSelectWave = DataManager.instance.m_nLastPlayWave;
		}

		m_WaveCountLabel.text = DM.m_nSelectWave + "WAVE";
		WaveLabel.text = m_WaveCountLabel.text;

		EmergencyMoneyCountLabel.text = "x"+DM.EmergencyEscapeTicket;

		EmergencyEffect.SetActive(false);

		Util.instance.PlaySpineAnimation(DM.HeroManager[0].AnimationObject, "running", false, 1.5f);
		DM.HeroManager[0].BackgroundHpBar.SetActive(false);

		SafetyAreaLine.SetActive(false);
		ShieldAreaLine.SetActive(false);

		CenterOn.onCenter = OnCenterCallback;

		WaveLimitProcess( true );

		ConnectButtonObject.SetActive(false);

		// The push token is registered on every start; the auto reward is requested only when a
		// unique ID is present.
		NetworkManager.instance.Web_Request( new Web_RegistPushToken( null ) );

		if ( !string.IsNullOrEmpty(DM.UniqueID) )
		{
			Web_AutoReward web = new Web_AutoReward();
			NetworkManager.instance.Web_Request( web );
		}

		BossGaugeDefaultSize = BossBottomUIPercentSprite.width;

		DM.SetNewButtonActive( GameNewButtonUIType.EQUIPMENT, DM.isEquipUpgradePossible());
		DM.SetNewButtonActive( GameNewButtonUIType.MISSION, DM.GetIsPossibleAchievementReward());
		DM.SetNewButtonActive( GameNewButtonUIType.DRONE, DM.isUpgradePossibleDrone());

		// The banner popup appears for players past tutorial step 16 who are not on a first play,
		// or for anyone whose last wave is 10 or more. Random.Range(0, 100) returns 0 to 99, so
		// values under 50 give the plain banner and the rest the assassin banner, an even split.
		if ( (DM.m_nTutorialProgress >= 16 && !DM.m_bFirstPlayFlag) || DM.m_nLastPlayWave >= 10  )
		{
			int rand = UnityEngine.Random.Range(0, 100);
			if( rand < 50)
			{
				PopupManager.instance.CreatePopup(PopupType.BannerPopup, PopupAddType.Overlap);
			}
			else
			{
				GameObject BannerPopup = PopupManager.instance.CreatePopup(PopupType.BannerPopup, PopupAddType.Overlap);
				BannerPopup.gameObject.GetComponent<BannerPopup>().AssassinBannerSetting();
			}
		}


		for ( int i = 0; i < StageMissionCompleteLabel.Length; ++i )
		{
			HDTextLanguage.TextManager.instance.SetFont(StageMissionCompleteLabel[i]);
			StageMissionCompleteLabel[i].text = HDTextLanguage.TextManager.instance.GetText("Common_Complete");
		}

	}

	/// <summary>
	/// Polls each frame for DataManager.AdmobLoadedFlag and shows the interstitial once it is set.
	/// It gives up after about ten seconds of Time.deltaTime without showing anything.
	/// </summary>
	private IEnumerator AdmobView()
	{
		float WaitingTime = 0f;
		while ( true )
		{
			if ( DataManager.instance.AdmobLoadedFlag )
			{
				Singleton<AndroidAdMobController>.Instance.ShowInterstitialAd();
				break;
			}

			WaitingTime += Time.deltaTime;
			if ( WaitingTime >= 10f )
			{
				break;
			}

			yield return null;
		}
	}


	/// <summary>
	/// Creates one temporary monster for each of stat entries 0, 4, 5 and 9 at local (360, 640),
	/// with its stats applied. They are kept in LoadinMonster so DeleteObject destroys exactly
	/// these four.
	/// </summary>
	void initMonster()
	{
		int[] LoadingStatIndex = {0, 4, 5, 9 };

		for( int i =0; i < LoadingStatIndex.Length;  i ++){
			MonsterStat tmpStat = DM.vMonsterStat[LoadingStatIndex[i]];
			GameObject LoadinZombie = Instantiate(Resources.Load("Prefab/Object/Monster/monster")) as GameObject;
			LoadinZombie.SetActive(true);
			MonsterObject mMonster = LoadinZombie.GetComponentInChildren<MonsterObject>();
			LoadinZombie.transform.parent = CharacterParent.transform;
			Util.instance.setPosition(LoadinZombie, new Vector3(360, 640, LoadinZombie.transform.localPosition.z));
			Util.instance.setScale(LoadinZombie, new Vector3(1, 1, 1));
			mMonster.SetUpStat(tmpStat);					
			LoadinMonster[i] = LoadinZombie;
		}
	}

	/// <summary>
	/// Half a second after Start, destroys the temporary monsters, hides the spot marker and slides
	/// the loading page out. The sprite's target is half the background width plus half its own
	/// width, so it ends just past the background edge. After another 0.6 seconds the page is
	/// hidden, the indicator is released, and first-play or tutorial flow begins.
	/// </summary>
	IEnumerator DeleteObject()
	{
		yield return new WaitForSeconds(0.5f);

		for ( int i = 0 ; i < 4 ; i++ )
		{
			Destroy(LoadinMonster[i]);
		}

		SpotPointRenderer.color = new Color(1, 1, 1, 0);

		LoadingPageSprite.to = new Vector3
			( LoadingPageBackground.gameObject.GetComponent<UISprite>().width * 0.5f + LoadingPageSprite.gameObject.GetComponent<UISprite>().width * 0.5f,
				0f, 0f);
		LoadingPageText.Play(true);
		LoadingPageSprite.Play(true);
		LoadingPageBackground.Play(true);
		yield return new WaitForSeconds(0.6f);
		LoadingPage.gameObject.SetActive(false);

		Indicator.instance.SetIndicator(false);
		LoadingCompleteFlag = true;

		// A first play shows the story popup after one second, clears the first-play flag and
		// grants 10000 gold. Otherwise the saved tutorial progress decides where the tutorial
		// resumes.
		if ( DM.m_bFirstPlayFlag )
		{
			base.StartCoroutine(WelcomePopup(true));
			DM.m_bFirstPlayFlag = false;
			DM.StoreAndAchievAddGold(10000);
		}
		else
		{
			// Progress values map to tutorial steps that do not always match. 5 resumes at 6; 9 to
			// 11 resume at 11; 12 resumes at 13 when the last wave is 3 and at 12 otherwise; 15
			// resumes at 16. Any unlisted value starts nothing.
			switch( DataManager.instance.m_nTutorialProgress )
			{
				case 0:
				TutorialManager.instance.startTutorial(0);
					break;
				case 4:
				TutorialManager.instance.startTutorial(4);
					break;
				case 5:
				TutorialManager.instance.startTutorial(6);
					break;
				// Steps 7, 8 and 14 open the character or equipment tab and deduct 5000, 2000 or
				// 10000 gold respectively before the tutorial continues.
				case 7:
				{
					CharcterToggleObject.Set(true,true);
					DataManager.instance.UseGold(5000);
					TutorialManager.instance.startTutorial(7);
				}
					break;
				case 8:
				{
					CharcterToggleObject.Set(true,true);
					DataManager.instance.UseGold(2000);
					TutorialManager.instance.MoveCharacter();
				}
					break;
				case 9:
				case 10:
				case 11:
				TutorialManager.instance.startTutorial(11);
					break;
				case 12:
				if ( DM.m_nLastPlayWave == 3 )
				{
					TutorialManager.instance.startTutorial(13);
				}
				else
				{
					TutorialManager.instance.startTutorial(12);
				}
					break;
				case 14:
				{
					EquipToggleObject.Set(true,true);
					DataManager.instance.UseGold(10000);
					TutorialManager.instance.MoveEquipment();
				}
					break;
				case 15:
				{
					TutorialManager.instance.startTutorial(16);
				}
					break;
				default:
					break;
			}
		}

		// Passing false takes Rankingrefresh's hide branch, so the ranking navigator is snapped
		// back before the new request is sent.
		Rankingrefresh( false );

	}

	/// <summary>
	/// Waits one second of scaled time and, when asked, opens the story popup at story index 0.
	/// </summary>
	IEnumerator WelcomePopup(bool isStoryPopup = false)
	{
		//기다림

		yield return new WaitForSeconds(1.0f);
		if( isStoryPopup ){
		GameObject StoryPopup = PopupManager.instance.CreatePopup(PopupType.StoryPopup, PopupAddType.Overlap);
		StoryPopup.GetComponent<StoryPopup>().StorySetting( 0 );
		}
	}

	/// <summary>
	/// Resets everything for a wave. It clears monsters, coins and items, reinitializes game and
	/// hero data, picks the background, places fairies and drones, restarts bobbing, and resets
	/// spawn, item and skill counters before refreshing the escape and skill buttons. Start passes
	/// FirstFlag true, which keeps attack and heal inactive and skips the movement coroutines.
	/// </summary>
	public void WaveInit(bool FirstFlag = false)
	{

		DM.MonsterAllStop();
		DM.CoinAllDelete();
		DM.ItemAllDelete();
		DM.MonsterPoolClear();

		DM.GameResetDataInit();
		DM.GameHeroDataInit();

		DM.GameUICountLabelInit();

		DM.EquipmentInitialize();

		DM.PlayRewardInitialize();


		// The background number cycles through 10 values every 500 waves, changing every 50 waves.
		// Wave 1 gives 1, wave 51 gives 2, wave 500 gives 10 and wave 501 is back to 1.
		BM.ChangeBackground( ((DM.m_nNowWave-1) % 500) / 50 + 1 );
		
		// In single mode this already sets PLAY; callers that need another state, such as Start,
		// overwrite it afterwards.
		if ( DM.eGameMode == GameMode.Single )
		{
			DM.m_eGameState = GameState.PLAY;
		}
		if ( FirstFlag )
		{
			DM.AttackHealActiveSetting(false);
		}
		else
		{
			DM.AttackHealActiveSetting(true);
		}

		DM.WaveTestValue = DM.m_nNowWave;
		DM.m_bStoryShowFlag = false;

		HeroDeathAfterLiveNowTime = 0;

		DM.m_fWaveStartTime = 0f;
		int num = DM.m_nNowWave % 100;

		RevivalButtonClickFlag = false;
		

		// 반자동 활성화
		if ( DM.GetFairyAbility(DefineEnum.FairyType.Healer, DefineEnum.FairyAbilityType.AutoHeal) != 0 )
		{
			AutoHealFlag = true;
			AutoHealTime = 0.1f;
		}
		// The attacker fairy is tested with the same FairyAbilityType.AutoHeal value as the
		// healer; a nonzero result turns on automatic attack for the whole wave.
		if ( DM.GetFairyAbility(DefineEnum.FairyType.Attaker, DefineEnum.FairyAbilityType.AutoHeal) != 0 )
		{
			AutoAttackFlag = true;
			AutoAttackTime = 0.01f;
		}

		// At every wave start the potion discount badge is hidden and the price label goes back to
		// x3.
		PosionDiscountObject.SetActive(false);
		PosionLabel.text = "x3";

		// Below wave 5 the right-hand attack hint is shown. An even last wave uses the Part112
		// text and an odd one the Part2 text, so wave 2 gets Part112 and wave 3 gets Part2.
		if ( DataManager.instance.m_nLastPlayWave < 5 )
		{
			if ( DataManager.instance.m_nLastPlayWave % 2 == 0 )
			{
				RightTouchLabel[0].text = HDTextLanguage.TextManager.instance.GetText("Tutorial_Part112_1_2");
				RightTouchLabel[1].text = HDTextLanguage.TextManager.instance.GetText("Tutorial_Part112_1_2");
			}
			else
			{
				RightTouchLabel[0].text = HDTextLanguage.TextManager.instance.GetText("Tutorial_Part2_1_2");
				RightTouchLabel[1].text = HDTextLanguage.TextManager.instance.GetText("Tutorial_Part2_1_2");
			}
			RightTouchObject[0].SetActive(true);
			RightTouchObject[1].SetActive(true);
			LeftTouchObject[0].SetActive(false);
			LeftTouchObject[1].SetActive(false);
		}

		DM.HoldOnMonsterCount = 0;

		Util.instance.setPosition(HealerFairy, new Vector3(-2, 860, 1));
		Util.instance.setScale(HealerFairy, new Vector3(1, 1, 1));
		Util.instance.setPosition(AttackerFairy, new Vector3(70, 1180, 0));
		Util.instance.setScale(AttackerFairy, new Vector3(0.0015625f, 0.0015625f, 1));
		Util.instance.setPosition(DM.HeroManager[0].gameObject, (Vector3)DM.HeroCurrentPosition[0]);

		// Drone heights are stretched by 7% of how far Util.instance.FixedRatio exceeds 1. A ratio
		// of 1.2 gives 1.014, putting drone 0 at y 1090 × 1.014 ≈ 1105.3; a ratio of 1 leaves
		// heights unchanged.
		float tmpSize = 0.0014f;

		float PositionAdd = 1 + ((Util.instance.FixedRatio-1.0f) * 0.07f);

		Util.instance.setPosition(MiniDroneObjects[0], new Vector3(120, 1090 * PositionAdd, 0));
		Util.instance.setScale(MiniDroneObjects[0], new Vector3(tmpSize, tmpSize, 1));

		Util.instance.setPosition(MiniDroneObjects[1], new Vector3(160, 1120 * PositionAdd, 1));
		Util.instance.setScale(MiniDroneObjects[1], new Vector3(tmpSize, tmpSize, 1));

		Util.instance.setPosition(MiniDroneObjects[2], new Vector3(160, 1061 * PositionAdd, 0));
		Util.instance.setScale(MiniDroneObjects[2], new Vector3(tmpSize, tmpSize, 1));

		Util.instance.setPosition(MiniDroneObjects[3], new Vector3(72, 915 * PositionAdd, 0));
		Util.instance.setScale(MiniDroneObjects[3], new Vector3(tmpSize, tmpSize, 1));

		Util.instance.setPosition(MiniDroneObjects[4], new Vector3(71, 933 * PositionAdd, 0));
		Util.instance.setScale(MiniDroneObjects[4], new Vector3(tmpSize, tmpSize, 1));

		Util.instance.setPosition(MiniDroneObjects[5], new Vector3(79, 904 * PositionAdd, 0));
		Util.instance.setScale(MiniDroneObjects[5], new Vector3(0.0011f, 0.0011f, 1));

		Util.instance.setPosition(MiniDroneObjects[6], new Vector3(73, 893 * PositionAdd, 0));
		Util.instance.setScale(MiniDroneObjects[6], new Vector3(0.0011f, 0.0011f, 1));

		Util.instance.setPosition(MiniDroneObjects[7], new Vector3(45, 879 * PositionAdd, 0));
		Util.instance.setScale(MiniDroneObjects[7], new Vector3(0.00135f, 0.00135f, 1));

		Util.instance.setPosition(MiniDroneObjects[8], new Vector3(60, 869 * PositionAdd, 0));
		Util.instance.setScale(MiniDroneObjects[8], new Vector3(tmpSize, tmpSize, 1));

		Util.instance.setPosition(MiniDroneObjects[9], new Vector3(60, 864 * PositionAdd, 0));
		Util.instance.setScale(MiniDroneObjects[9], new Vector3(tmpSize, tmpSize, 1));

		// Positions are set for all ten drones, but only unlocked drones are made active.
		for ( int i = 0; i < MiniDroneObjects.Length; ++i )
		{
			if ( DM.GetMiniDroneUnlockFlag((MiniDroneType)i) )
			{
				MiniDroneObjects[i].SetActive(true);
				
			}
			else
			{
				MiniDroneObjects[i].SetActive(false);
			}
		}

		// Drones 0 to 2 bob through FairyMovement after a 0.2 second scaled delay, and the
		// attacker fairy bobs with no delay. HeroMovement bobs the hero, the healer fairy and
		// drones 3 and up together. The move flags stop a second copy from starting while one from
		// an earlier wave is still running.
		if ( !FirstFlag )
		{
			for ( int i = 0; i < 3; ++i )
			{
				if ( DM.GetMiniDroneUnlockFlag((MiniDroneType)i) )
				{
					base.StartCoroutine(this.FairyMovement(MiniDroneObjects[i].transform, 1 + i, (0.2f )));
				}
			}
            base.StartCoroutine(this.FairyMovement(AttackerFairy.transform, 0, 0f));

			base.StartCoroutine(this.HeroMovement());
		}


		// The spawn cursor restarts, and each periodic item timer is set to the current total, so
		// the first mine, mine 2, mine 3 or vaccine appears one full interval into the wave.
		nMonsterCreateCount = 0;

		DM.CreateMineTime = DM.TotalPlayTime;
		DM.CreateMine2Time = DM.TotalPlayTime;
		DM.CreateMine3Time = DM.TotalPlayTime;
		DM.CreateVaccineTime = DM.TotalPlayTime;

		DM.mStoryPlayFlag = false;

		// With EmergencyNormal bought, the escape button shows the plus ticket count and is
		// unlocked here. Otherwise it shows normal tickets and locks when there are none.
		if ( DM.GetBuySkillType( SkillType.EmergencyNormal ) )
		{
			EmergencyEscapeLabel.text = HDTextLanguage.TextManager.instance.GetText("SkillEmergencyEscapePlusText");
			EmergencyMoneyCountLabel.text = "x"+DM.EmergencyEscapePlusTicket;

			EmergencyEscapeLock.SetActive(false);
		}
		else
		{
			EmergencyEscapeLabel.text = HDTextLanguage.TextManager.instance.GetText("SkillEmergencyEscapeText");
			EmergencyMoneyCountLabel.text = "x"+DM.EmergencyEscapeTicket;

			EmergencyEscapeLock.SetActive( DM.EmergencyEscapeTicket == 0 );
		}



		// Each use count is 1, or the skill's ability plus 1 when its upgrade skill is open; an
		// ability of 2 gives 3 head shots.
		DM.HeadShotCount = (DM.GetSkillOpenFlag(SkillType.SuperAttackCountUp) ) ? ((int)DM.GetSkillAbility(SkillType.SuperAttackCountUp) + 1) : 1;
		DM.DroneSpeedUpCount = (DM.GetSkillOpenFlag(SkillType.AttackSpeedUpCountUp) ) ? ((int)DM.GetSkillAbility(SkillType.AttackSpeedUpCountUp) + 1) : 1;
		DM.HandGrenadeCount = (DM.GetSkillOpenFlag(SkillType.AreaOfEffectAttackCountUp) ) ? ((int)DM.GetSkillAbility(SkillType.AreaOfEffectAttackCountUp) + 1) : 1;
		DM.FlashBangCount = (DM.GetSkillOpenFlag(SkillType.AreaOfEffectFreezeCountUp) ) ? ((int)DM.GetSkillAbility(SkillType.AreaOfEffectFreezeCountUp) + 1) : 1;

		SkillButtonInitialize();

		SafetyAreaLine.SetActive(DM.GetSkillOpenFlag(DefineEnum.SkillType.SafetyArea));
		ShieldAreaLine.SetActive(DM.GetSkillOpenFlag(DefineEnum.SkillType.ShieldArea));

		for ( int i = 0; i < AutoBonusMissileTimes.Length; ++i )
		{
			AutoBonusMissileTimes[i] = 0f;
		}
	}

	/// <summary>
	/// Makes the same choice as Start: restarts the countdown while rewards remain, otherwise shows
	/// the finished text and back light. The font is not reapplied here.
	/// </summary>
	public void PlayRewardNextProcess()
	{
		if ( !DM.PlayRewardAllCompleteFlag )
		{
			base.StartCoroutine("PlayReward");
		}
		else
		{
			PlayRewardTimeLabel.text = HDTextLanguage.TextManager.instance.GetText("PlayRewardText");
			PlayRewardBackLight.SetActive(true);
		}
	}

	/// <summary>
	/// Checks each lock object whose WaveLockLimit is at or below the last played wave and gives it
	/// its unlocked look; null slots are skipped. The effect and sound play only on the call where
	/// the object actually changes, and FirstFlag suppresses them, so a repeat call with nothing
	/// new does nothing visible.
	/// </summary>
	public void WaveLimitProcess( bool FirstFlag = false)
	{
		for ( int i = 0; i < WaveLimitLockObject.Length; ++i )
		{
			if ( WaveLimitLockObject[i] == null )
			{
				continue;
			}

			if ( CommonHeader.GetInstance().WaveLockLimit[i] <= DM.m_nLastPlayWave )
			{
				switch( i )
				{
				// Indices 0 and 5 are switched on when unlocked, the opposite of the default
				// branch, which switches objects off.
				case 0:
				case 5:
				{
					if ( !WaveLimitLockObject[i].activeSelf && !FirstFlag )
					{
						EffectManager.instance.UIEffect( DefineEnum.EffectType.SkillUseButtonEffect, LockObjects[i].transform, Vector3.zero);
						SoundManager.instance.SoundPlay(eSound.Sound_LevelUp);
					}
					WaveLimitLockObject[i].SetActive(true);
				}
					break;

				// Index 1 is shown only for the KR country code and hidden for every other
				// country.
				case 1:
					{
						if( DataManager.instance.m_eCountryCode == HDCountryCode.KR )
						{
							if ( !WaveLimitLockObject[i].activeSelf && !FirstFlag )
							{
								EffectManager.instance.UIEffect( DefineEnum.EffectType.SkillUseButtonEffect, LockObjects[i].transform, Vector3.zero);
								SoundManager.instance.SoundPlay(eSound.Sound_LevelUp);
							}
							WaveLimitLockObject[i].SetActive(true);
						}
						else
						{
							WaveLimitLockObject[i].SetActive(false);
						}
					}
					break;
					
				// Index 6 also grants 10 tickets through DataManager.AddTicket, but only when its
				// object goes from active to inactive outside the first call, so the grant happens
				// once.
				case 6:
				{
					if ( WaveLimitLockObject[i].activeSelf && !FirstFlag )
					{
						EffectManager.instance.UIEffect( DefineEnum.EffectType.SkillUseButtonEffect, LockObjects[i].transform, new Vector3( LockObjects[i].GetComponent<UISprite>().width * -0.5f, 0, 0));
						SoundManager.instance.SoundPlay(eSound.Sound_LevelUp);
						DataManager.instance.AddTicket(10, false);
					}
					WaveLimitLockObject[i].SetActive(false);
				}
					break;
				default:
					if ( WaveLimitLockObject[i].activeSelf && !FirstFlag )
					{
						EffectManager.instance.UIEffect( DefineEnum.EffectType.SkillUseButtonEffect, LockObjects[i].transform, Vector3.zero);
						SoundManager.instance.SoundPlay(eSound.Sound_LevelUp);
					}
					WaveLimitLockObject[i].SetActive(false);
					break;
				}
			}
		}
	}

	

	/// <summary>
	/// Counts down to DM.NowPlayRewardData(0).nPlayTime and refreshes the label every frame with
	/// the time left. DM.PlayRewardTime is advanced in FixedUpdate by unscaled fixed steps, so game
	/// speed does not shorten the wait. For a target of 600 and 474.6 elapsed, the label reads
	/// 02:05. At the target it switches to the claim text and the back light turns on.
	/// </summary>
	IEnumerator PlayReward()
	{
		float SpareTime = 0;
		PlayRewardBackLight.SetActive(false);
		while ( DM.PlayRewardTime < DM.NowPlayRewardData(0).nPlayTime )
		{
			SpareTime = DM.NowPlayRewardData(0).nPlayTime - DM.PlayRewardTime;
			TimeSpan time;
			time = TimeSpan.FromSeconds(SpareTime);

			PlayRewardTimeLabel.text = string.Format(TimeFormat, time.Minutes, time.Seconds);

			yield return null;
		}

		PlayRewardTimeLabel.text = HDTextLanguage.TextManager.instance.GetText("PlayRewardGetText");
		PlayRewardBackLight.SetActive(true);
	}

	/// <summary>
	/// After the clear sound it waits, hides the touch hints and selects the world-map tab. In
	/// single mode it then closes the shutter, clears the field after 0.4 real seconds, waits
	/// another second, reopens and sets END. Other modes go straight to Result.
	/// </summary>
	IEnumerator WaveClearAnimationPlay()
	{
		float fTime = 0f;
		SoundManager.instance.SoundPlay(eSound.Sound_Clear);
		// Adds Time.fixedDeltaTime once per rendered frame, so this wait is counted in frames: 2.5
		// divided by the fixed step, which is 125 frames with a 0.02 step, whatever the frame
		// rate.
		while ( fTime < 2.5f )
		{
			fTime += Time.fixedDeltaTime;
			yield return null;
		}

		RightTouchObject[0].SetActive(false);
		RightTouchObject[1].SetActive(false);
		LeftTouchObject[0].SetActive(false);
		LeftTouchObject[1].SetActive(false);

		WorldMapToggleObject.Set(true, true);

		if ( DataManager.instance.eGameMode == GameMode.Single )
		{
		
			mTweenShutterSprite.Play();
			SoundManager.instance.PlayAfterStop(eSound.GarageDoor,false, 0.6f, 1f, 0.5f);
			ReadyBackground.SetActive(true);

			fTime = Time.realtimeSinceStartup;
			while ( true )
			{
				if ( (Time.realtimeSinceStartup - fTime) > 0.4f )
				{
					break;
				}

				yield return null;
			}

			DM.MonsterAllStop();
			DM.CoinAllDelete();
			DM.ItemAllDelete();
			DM.MonsterPoolClear();
			Util.instance.setPosition(HealerFairy, new Vector3(-2, 860, 1));
			Util.instance.setPosition(AttackerFairy, new Vector3(70, 1180, 0));
			Util.instance.setPosition(DM.HeroManager[0].gameObject, (Vector3)DM.HeroCurrentPosition[0]);
			ClickCharacterAnimation();

			fTime = Time.realtimeSinceStartup;
			while ( true )
			{
				if ( (Time.realtimeSinceStartup - fTime) > 1f )
				{
					break;
				}

				yield return null;
			}

			mTweenShutterSprite.Play(false);
			SoundManager.instance.PlayAfterStop(eSound.GarageDoor,false, 0.6f, 1f, 0.5f);
			ReadyBackground.SetActive(false);
			mTweenShutterSprite.ResetToBeginning();
			DM.m_eGameState = GameState.END;
		}else
		{
			DM.m_eGameState = GameState.Result;		
		}
	}


	/// <summary>
	/// Bobs one transform around its start position until the hero's HP reaches zero, then releases
	/// its index flag. The first loop is a scaled delay. With delay 0, the first pass divides 0 by
	/// 0, the NaN fails the test, and the wait ends one frame later. The bob is sin(moveTime × π) ×
	/// 0.008, a two-second cycle of game time that continues from the time spent in the delay.
	/// </summary>
	IEnumerator FairyMovement(Transform trans, int index, float delay)
	{
		if ( AttackerMoveFlag[index] )
		{
			yield break;
		}
		float moveTime = 0f;
		Vector3 StartPosition = trans.transform.localPosition;

		AttackerMoveFlag[index] = true;
		float percent = 0;
		while ( true )
		{
			percent = moveTime / delay;
			moveTime += Time.deltaTime * DM.GameSpeed;
			if( percent >= 1 )
			{
				break;
			}
			yield return null;
		}

		percent = 0;
		while ( true )
		{
			if(DM.HeroManager[0].Stat.HP <= 0){			//매번 체크하면서
				break;
			}
			percent = moveTime / 1f;
			moveTime += Time.deltaTime * DM.GameSpeed;
			double bobY = Math.Sin(((180 * percent) / 180) * Math.PI) * 0.008f;
            trans.transform.localPosition = new Vector3(StartPosition.x , StartPosition.y + (float)bobY, StartPosition.z );
			yield return null;
		}
		AttackerMoveFlag[index] = false;

	}

	/// <summary>
	/// Bobs the hero, the healer fairy and each unlocked drone from index 3 up by the same offset,
	/// sin(moveTime / 3 × π) × 0.038, which is a six-second cycle of game time. Positions are
	/// captured once at the start and the bob is applied around them. It runs only while the hero
	/// has HP and the state is PLAY.
	/// </summary>
	IEnumerator HeroMovement()
	{
		if ( HeroMoveFlag )
		{
			yield break;
		}

		float moveTime = 0f;

		Vector3 StartPosition = DM.HeroManager[0].transform.localPosition;

		Vector3 StartFairyPosition = HealerFairy.transform.localPosition;

		for ( int i = 3; i < MiniDroneObjects.Length; ++i )
		{
			StartMiniDronePos[i-3] = MiniDroneObjects[i].transform.localPosition;
		}

		HeroMoveFlag = true;
		float percent = 0;
		while ( true )
		{
			if(DM.HeroManager[0].Stat.HP <= 0  || DM.m_eGameState != DefineEnum.GameState.PLAY)
			{			//매번 체크하면서
				break;
			}
			percent = moveTime / 3f;
			moveTime += Time.deltaTime * DM.GameSpeed;
			
			double bobY = Math.Sin(((180 * percent) / 180) * Math.PI) * 0.038f;
			
			DM.HeroManager[0].transform.localPosition = new Vector3(StartPosition.x , StartPosition.y + (float)bobY, StartPosition.z );
			HealerFairy.transform.localPosition = new Vector3(StartFairyPosition.x , StartFairyPosition.y + (float)bobY, StartFairyPosition.z );

			for ( int i = 3; i < MiniDroneObjects.Length; ++i )
			{
				if ( DM.GetMiniDroneUnlockFlag((MiniDroneType)i) )
				{
					MiniDroneObjects[i].transform.localPosition = new Vector3(StartMiniDronePos[i-3].x , StartMiniDronePos[i-3].y + (float)bobY, StartMiniDronePos[i-3].z );
				}
			}
			yield return null;
		}


		HeroMoveFlag = false;
	}

	/// <summary>
	/// Enables every tab object for one frame, then disables all but the first and hides the tab
	/// background panel. InitTickCount makes each step happen only once, even if the coroutine is
	/// started again.
	/// </summary>
	private IEnumerator TabLoadProcess()
	{
		if ( InitTickCount == 0)
		{
			InitTickCount = 1;
			for ( int i = 0; i < TabObjects.Length; ++i )
			{
				TabObjects[i].SetActive(true);
			}
			yield return null;
		}
		if ( InitTickCount == 1 )
		{
			InitTickCount++;
			for ( int i = 1; i < TabObjects.Length; ++i )
			{
				TabObjects[i].SetActive(false);
			}
		}
		TabBackgroundPanel.SetActive(false);
	}
	/// <summary>
	/// Advances the shared clocks by one fixed step. TickTime, scaled by game speed, feeds the
	/// local, total, wave, treasure, touch attack, touch heal and boss timers; the play reward
	/// clock uses the unscaled step. Fairy tip timers advance only for KR. The automatic touch
	/// processes run here, so their rate follows the fixed step, not the frame rate.
	/// </summary>
	void FixedUpdate()
	{
		TickTime = Time.fixedDeltaTime * DM.GameSpeed;
		DM.LocalTime += TickTime;
		DM.TotalPlayTime += TickTime;
		DM.PlayRewardTime += Time.fixedDeltaTime;
		
		DM.m_fWaveStartTime += TickTime;

		DM.CreateTreasureTime += TickTime;
		DM.mTouchAttackTime += TickTime;
		TouchHealTime += TickTime;
		bossStagePlayTime += TickTime;

		if ( DataManager.instance.m_eCountryCode == HDCountryCode.KR )
		{
			DM.m_fFiaryTipOpenTime += TickTime;
			for ( int i = 0; i < DM.FairyTipTime.Length; ++i )
			{
				DM.FairyTipTime[i] += TickTime;
			}
		}



		if ( AutoAttackFlag )
		{
			AttackTouchProcess();
		}

		if ( AutoHealFlag )
		{
			HealTouchProcess();
		}

	}

	/// <summary>
	/// After one scaled second, resets the curtain start points and plays both curtains backward.
	/// </summary>
	private IEnumerator FadeOutLoadingPage()
	{
		yield return new WaitForSeconds(1f);

		LoadingTweenPos[0].from = new Vector3(-LoadingTweenPos[0].gameObject.GetComponent<UISprite>().width, 0, 0);
		LoadingTweenPos[1].from = new Vector3(LoadingTweenPos[1].gameObject.GetComponent<UISprite>().width + 1, 0, 0);

		LoadingTweenPos[0].Play(false);
		LoadingTweenPos[1].Play(false);
	}

	/// <summary>
	/// Single-mode state machine, called once per frame from Update. WAIT counts down to INIT when
	/// auto next is on. SingleLoadingFadeIn closes the shutter and OpenShutter later sets INIT.
	/// INIT builds the wave and sets PLAY, PLAY spawns and fires, and END returns to the lobby. The
	/// ceremony cases start coroutines that later set END or Result.
	/// </summary>
	public void SingleUpdate()
	{
		switch( DM.m_eGameState )
		{
		case GameState.WAIT:
			if(DM.AutoNextFlag)
			{
				AutoCountObject.SetActive(true);


				// Five-second countdown: RemainTime is 5 minus the whole seconds waited, so after
				// 1.3 seconds it is 4. Since WaitTimeBackup starts at 0, the first frame shows 5
				// and ticks. INIT starts once RemainTime reaches 0.
				float AutoStartDelay = 5;
				AutoStartWaitTIme += Time.deltaTime;
				int RemainTime = (int)AutoStartDelay - (int)AutoStartWaitTIme;
				if(WaitTimeBackup != RemainTime)
				{

					WaitTimeBackup = RemainTime;
					AutoCountLabel.text = RemainTime + "";

					SoundManager.instance.SoundPlay(eSound.Count);
				}



				if(RemainTime <= 0)
				{
					DM.m_eGameState = GameState.INIT;
				}

			}
			LightEffectUpdate();
			break;
		// Waits one curtain duration plus a second of real time after LoadingPageStart, then plays
		// the curtains back out and moves to LoadingFadeOut.
		case DefineEnum.GameState.LoadingFadeIn:
			if ( DataManager.instance.m_bHideFlag )
			{
				ClickHideTab();
			}
			if (Time.realtimeSinceStartup - loadingTime > LoadingTweenPos[0].duration + 1 )
			{
				DM.m_eGameState = DefineEnum.GameState.LoadingFadeOut;

				LoadingTweenPos[0].from = new Vector3(-LoadingTweenPos[0].gameObject.GetComponent<UISprite>().width, 0, 0);
				LoadingTweenPos[1].from = new Vector3(LoadingTweenPos[1].gameObject.GetComponent<UISprite>().width + 1, 0, 0);
				LoadingTweenPos[0].Play(false);
				LoadingTweenPos[1].Play(false);
				LoadingFinishFlag = false;
			}
			break;
		// Returns to the lobby: resets the hero and fairies, clears the field and sets WAIT with
		// the countdown restarted. The hide toggle runs only when the tab is hidden, so the tab
		// comes back.
		case DefineEnum.GameState.LoadingFadeOut:
			PreferenceButton.SetActive(true);
			PauseButton.SetActive(false);

			SoundManager.instance.SoundPlay(eSound.Sound_BossDoor);

			LobbyParent.SetActive(true);
			LobbyBackground.SetActive(true);

			DM.HeroManager[0].BackgroundHpBar.SetActive(false);

			Util.instance.setPosition(HealerFairy, new Vector3(-2, 860, 1));
			Util.instance.setPosition(AttackerFairy, new Vector3(70, 1180, 0));
			Util.instance.setPosition(DM.HeroManager[0].gameObject, (Vector3)DM.HeroCurrentPosition[0]);
			ClickCharacterAnimation();

			DM.MonsterAllStop();
			DM.CoinAllDelete();
			DM.ItemAllDelete();
			DM.MonsterPoolClear();
			DM.m_eGameState = DefineEnum.GameState.WAIT;
			LobbyParent.SetActive(true);
			AutoStartWaitTIme = 0;
			WaitTimeBackup = 0;
			BossBottomUI.SetActive(false);
			if ( DataManager.instance.m_bHideFlag )
			{
				ClickHideTab();
			}
			break;
		// Lasts one frame: starts closing the shutter and parks in SingleLoading, which does
		// nothing until OpenShutter runs one second later and sets INIT.
		case DefineEnum.GameState.SingleLoadingFadeIn:
			mTweenShutterSprite.Play(true);
			SoundManager.instance.PlayAfterStop(eSound.GarageDoor,false, 0.6f, 1f, 0.5f);
			DM.m_eGameState = DefineEnum.GameState.SingleLoading;

			Util.instance.WaitAfterCallback( 1.0f, OpenShutter );
			break;
		case DefineEnum.GameState.SingleLoading:
			break;
		// RESTART is a one-frame hop into INIT.
		case GameState.RESTART:
			DM.m_eGameState = GameState.INIT;
			break;
		// Builds and starts the chosen wave. It closes popups, applies the selected wave if
		// reached, refills plus escape tickets from the skill, runs WaveInit, hides the lobby,
		// shows the pause button only after wave 3, and sets PLAY.
		case GameState.INIT:

			PopupManager.instance.CloseAllPopup();

			DM.mBossGiveUp = false;
			
			WorldMapPanel.enabled = false;
			DM.m_bHeroRevivalFlag = false;

			ReadyBackground.SetActive(false);
			
			if ( OnepunchDieFlag )
			{
				TipTS.PlayReverse();
				TipTS.ResetToBeginning();
			}

			OnepunchDieFlag = false;

			// The selection is used only if it does not go past the last played wave. With a last
			// wave of 15, selecting 12 plays 12, while selecting 16 keeps the current wave.
			DM.m_nNowWave = ( DM.m_nSelectWave <= DM.m_nLastPlayWave) ? DM.m_nSelectWave : DM.m_nNowWave;
			DM.mPossibleRewardWave = DM.GetPossibleRewardWave();
			if ( DM.GetBuySkillType( SkillType.EmergencyNormal ) )
			{
				DM.EmergencyEscapePlusTicket = (int)DM.GetSkillAbility(SkillType.EmergencyNormal);
			}

			WaveInit();
			DM.CheckSkillUnlock();

			LobbyParent.SetActive(false);
			LobbyBackground.SetActive(false);

			DM.HeroManager[0].BackgroundHpBar.SetActive(true);

			BossBottomUI.SetActive(false);

			PauseButton.SetActive( DM.m_nLastPlayWave > 3 );
			PreferenceButton.SetActive(false);

			// loadingTime is refreshed only once the previous curtain wait has fully passed, so a
			// curtain still in progress keeps its original start time.
			if (Time.realtimeSinceStartup - loadingTime > LoadingTweenPos[0].duration + 1)
			{
				loadingTime = Time.realtimeSinceStartup;
			}
			DM.m_eGameState = GameState.PLAY;

			SoundManager.instance.PlayBGM( eSound.GamePlayBGM, 0.9f);
			base.StartCoroutine(WaveStartSpriteReset(mTweenStartSprite, mWaveStartSprite, 1.2f));

			StageNavigatorLabel.text = DM.m_nNowWave + "Wave";
			StageZombieCountLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("ZombieCountText"), 0, DM.m_nWaveInMaxMonsterCount);

			// After wave 4, the stage navigator slides in from the curtain sprite's width plus its
			// own width to the curtain width.
			if ( DM.m_nLastPlayWave > 4 )
			{
				StageNavigatorTP.from = new Vector3(LoadingTweenPos[0].gameObject.GetComponent<UISprite>().width + StageNavigatorTP.gameObject.GetComponent<UISprite>().width, StageNavigatorTP.gameObject.transform.localPosition.y, 0);
				StageNavigatorTP.to = new Vector3(LoadingTweenPos[0].gameObject.GetComponent<UISprite>().width, StageNavigatorTP.gameObject.transform.localPosition.y, 0);

				StageNavigatorTP.Play(true);

				StageNavigatorTP.ResetToBeginning();
			}

			// When the tab is showing, this toggle hides it for play. The lobby-side cases toggle
			// only when it is hidden, which brings it back.
			if ( !DataManager.instance.m_bHideFlag )
			{
				ClickHideTab();
			}
			break;
		case GameState.PLAY:
			ScreenInMonster = DM.isPossibleMonsterAttackInScreen();

			if ( LoadingFinishFlag )
			{
				LoadingTweenPos[0].from = new Vector3(-LoadingTweenPos[0].gameObject.GetComponent<UISprite>().width, 0, 0);
				LoadingTweenPos[1].from = new Vector3(LoadingTweenPos[1].gameObject.GetComponent<UISprite>().width + 1, 0, 0);
				LoadingTweenPos[0].Play(false);
				LoadingTweenPos[1].Play(false);
				LoadingFinishFlag = false;
			}

			// Runs every PLAY frame and spawns any wave entries that have come due.
			MonsterCreateProcess();
			// Early-wave hints follow hero HP. Below AIHealMinPercent the left heal hint shows,
			// above AIAttackMaxPercent the right attack hint shows, and in between the current
			// hint stays.
			if ( DM.m_nLastPlayWave < 5 )
			{

				AIAttackHealHpPercent = (float)DM.HeroManager[0].Stat.HP / (float)DM.HeroManager[0].Stat.HPMax;
				if( AIAttackHealHpPercent < CommonHeader.GetInstance().AIHealMinPercent )
				{
					LeftTouchObject[0].SetActive(true);
					LeftTouchObject[1].SetActive(true);
					RightTouchObject[0].SetActive(false);
					RightTouchObject[1].SetActive(false);
				}
				else if( AIAttackHealHpPercent > CommonHeader.GetInstance().AIAttackMaxPercent )
				{
					RightTouchObject[0].SetActive(true);
					RightTouchObject[1].SetActive(true);
					LeftTouchObject[0].SetActive(false);
					LeftTouchObject[1].SetActive(false);
				}
			}

			// Mini drones advance by the game-speed-scaled frame time. The bonus missile timer
			// also gets the speed rune as a percentage and a factor of 1.5 while Boost is in use:
			// 0.016 seconds at speed 1.2 is 0.0192, a rune of 25 makes it 0.024, and Boost raises
			// it to 0.036.
			float TmpPlusTime = 0f;
			TmpPlusTime = Time.deltaTime * DM.GameSpeed;

			MiniDroneUpdate(TmpPlusTime);


			TmpPlusTime += TmpPlusTime * DM.GetRuneAbillityValue(RuneType.Speed, 0) * 0.01f;

			if ( DM.m_vHeroSkillData[(int)DefineEnum.SkillType.Boost].bSkillUseFlag )
			{
				AutoBonusMissileTime += TmpPlusTime * 1.5f;
			}
			else
			{
				AutoBonusMissileTime += TmpPlusTime;
			}

			if ( DM.HeroManager[0].Stat.HP >= 0 )
			{
				// The bonus missile fires from the attacker fairy only when the timer is past
				// AIAutoBonusMissileTime, a monster exists, the hero is alive and neither dying
				// nor dead, and a monster is attackable on screen. The timer then restarts at
				// zero, so any overshoot is dropped.
				if ( AutoBonusMissileTime > CommonHeader.GetInstance().AIAutoBonusMissileTime && DM.MonsterManager.Count > 0 && DM.m_eGameState == GameState.PLAY
					 && DM.HeroManager[0].Stat.HP > 0 && DM.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DYING 
					&& DM.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DIE && ScreenInMonster )
				{
					SoundManager.instance.SoundPlay(eSound.HeliShoot);
					DM.CreateBonusMissile(new Vector3(AttackerFairy.transform.localPosition.x, AttackerFairy.transform.localPosition.y, 0));
					AutoBonusMissileTime = 0f;
					// Each fired bonus missile also raises DM.mMiniDroneAttackPossibleCount.
					DM.mMiniDroneAttackPossibleCount++;
				}

				// Each periodic item compares total play time with its last spawn time. With a
				// 10-second interval, a last spawn at 30 and a total of 40.01, a mine is created
				// and the mark moves to 40.01. Mines need their skill open; the vaccine and shield
				// need theirs bought.
				if ( DM.GetSkillOpenFlag(SkillType.Mine) )
				{
					if ( DM.TotalPlayTime - DM.CreateMineTime >= CommonHeader.MineCreateTime )
					{
						DM.CreateMineTime = DM.TotalPlayTime;
						
						DM.CreateHeroMine(DefineEnum.HeroAttackMethodType.Mine);
					}
				}

				if ( DM.GetSkillOpenFlag(SkillType.Mine2) )
				{
					if ( DM.TotalPlayTime - DM.CreateMine2Time >= CommonHeader.Mine2CreateTime )
					{
						DM.CreateMine2Time = DM.TotalPlayTime;
						
						DM.CreateHeroMine(DefineEnum.HeroAttackMethodType.Mine2);
					}
				}

				if ( DM.GetSkillOpenFlag(SkillType.Mine3) )
				{
					if ( DM.TotalPlayTime - DM.CreateMine3Time >= CommonHeader.Mine3CreateTime )
					{
						DM.CreateMine3Time = DM.TotalPlayTime;
						
						DM.CreateHeroMine(DefineEnum.HeroAttackMethodType.Mine3);
					}
				}

				if ( DM.GetBuySkillType( SkillType.Vaccine ) )
				{
					if ( DM.TotalPlayTime - DM.CreateVaccineTime >= CommonHeader.VaccineCreateTime )
					{
						DM.CreateVaccineTime = DM.TotalPlayTime;
						DM.CreateVaccine();
					}
				}

				if ( DM.GetBuySkillType( SkillType.ShieldArea ) )
				{
					if ( DM.TotalPlayTime - DM.CreateShieldTime >= CommonHeader.ShieldCreateTime )
					{
						DM.CreateShieldTime = DM.TotalPlayTime;

						DM.CreateShieldAttack();
					}
				}
			}

			break;
		// Back in the lobby after a wave. It enables the world map, shows the auto check button
		// from wave 2 on, refreshes the new-badges, plays a pending story popup, and re-runs the
		// unlock check 0.4 seconds later while the last wave is 21 or below.
		case GameState.END:
			AutoCheckButton.SetActive(DM.m_nLastPlayWave > 1);

			WorldMapPanel.enabled = true;
			DM.m_eGameState = GameState.WAIT;
			LobbyParent.SetActive(true);
			PauseButton.SetActive(false);
			PreferenceButton.SetActive(true);

			LobbyBackground.SetActive(true);

			DM.HeroManager[0].BackgroundHpBar.SetActive(false);

			SafetyAreaLine.SetActive(false);
			ShieldAreaLine.SetActive(false);

			AutoStartWaitTIme = 0;
			WaitTimeBackup = 0;
			
			// Forces a garbage collection while no wave is running.
			System.GC.Collect();

            DM.SetNewButtonActive( GameNewButtonUIType.EQUIPMENT, DM.isEquipUpgradePossible());
			DM.SetNewButtonActive( GameNewButtonUIType.MISSION, DM.GetIsPossibleAchievementReward());
			DM.SetNewButtonActive( GameNewButtonUIType.DRONE, DM.isUpgradePossibleDrone());

			if ( DataManager.instance.m_bHideFlag )
			{
				ClickHideTab();
			}

			if ( DM.mStoryPlayFlag )
			{
				GameObject StoryPopup = PopupManager.instance.CreatePopup(PopupType.StoryPopup, PopupAddType.Overlap);
				// The story index is looked up for the wave before the last played one.
				StoryPopup.GetComponent<StoryPopup>().StorySetting(DM.GetShowStoryIndex(DM.m_nLastPlayWave-1) );
				DM.mStoryPlayFlag = false;
			}

			DM.HudleReward();

			if ( DM.m_nLastPlayWave > 4 )
			{
				StageNavigatorTP.PlayReverse();
			}

			if ( DM.m_nLastPlayWave <= 21 )
			{
				Util.instance.WaitAfterCallback(0.4f, LockOpenProcess );
			}

			DM.ListRefresh();

			SoundManager.instance.PlayBGM( eSound.LobbyBGM, 0.5f);

			for( int i = 0; i < BuffAddPopup.Length; ++i )
			{
				BuffAddPopup[i].SetActive(false);
			}

			// In single mode, a Super skill still flagged in use has its flag cleared and
			// SuperSkillAttack run once.
			if ( DM.eGameMode == GameMode.Single )
			{
				if ( DM.m_vHeroSkillData[(int)DefineEnum.SkillType.Super].bSkillUseFlag )
				{
					DM.m_vHeroSkillData[(int)DefineEnum.SkillType.Super].bSkillUseFlag = false;
					DM.SuperSkillAttack();
				}
			}

			break;
		// Disables attack and heal, moves to WINCEREMONING so this case runs only once, and starts
		// the clear banner and the clear sequence.
		case GameState.WINCEREMONY:
			DM.AttackHealActiveSetting(false);
			DM.m_eGameState = GameState.WINCEREMONING;
			base.StartCoroutine(WaveStartSpriteReset(mTweenClearSprite, mWaveClearSprite, 1.8f));
			base.StartCoroutine(WaveClearAnimationPlay());

			if ( DM.GetSkillOpenFlag(SkillType.ClearMaterialGet) )
			{
				// Random.Range(0, 100) returns 0 to 99 and the test uses <=, so an ability of 10
				// succeeds on 11 of the 100 values. The material type drawn is then 0 to 3.
				int tmpPercent = UnityEngine.Random.Range(0, 100);
				if ( tmpPercent <= DM.GetSkillAbility(SkillType.ClearMaterialGet) )
				{
					int Type = UnityEngine.Random.Range(0, 4);

					DM.AddDropItem(Type, 1);
					PopupManager.instance.CreateToast( HDTextLanguage.TextManager.instance.GetText("ClearMaterialGetText") );
				}
			}
			break;
		// Counts a failure against the stage at index m_nNowWave - 1, starts the lose sequence
		// (which ends by setting END), and offers a package popup after 4.5 seconds.
		case GameState.LOSECEREMONY:
			DM.m_eGameState = GameState.LOSEEREMONING;
			DataManager.instance.GetWorldMapStageInfo(DataManager.instance.m_nNowWave - 1).nStageFailedCount++;
			base.StartCoroutine(WaveLoseSpriteReset(mTweenWaveLoseSprite, 2f));

			if ( OnepunchDieFlag )
			{
				TipTS.PlayForward();
			}

			Util.instance.WaitAfterCallback( 4.5f, PackagePopupProcess );

			break;
		}

		// When AiSystemFlag is on, the AI runs after the state machine on every single-mode frame,
		// whatever the state.
		if ( CommonHeader.GetInstance().AiSystemFlag )
		{
			AIProcess();
		}

		
	}
	
	/// <summary>
	/// Closes the curtains, records the real time and enters LoadingFadeIn; both state machines
	/// time that state from loadingTime.
	/// </summary>
	public void LoadingPageStart()
	{
		LoadingTweenPos[0].from = new Vector3(-LoadingTweenPos[0].gameObject.GetComponent<UISprite>().width, 0, 0);
		LoadingTweenPos[1].from = new Vector3(LoadingTweenPos[1].gameObject.GetComponent<UISprite>().width + 1, 0, 0);

		
		LoadingTweenPos[0].Play(true);
		LoadingTweenPos[1].Play(true);
		
		
		loadingTime = Time.realtimeSinceStartup;
		DM.m_eGameState = DefineEnum.GameState.LoadingFadeIn;

		SoundManager.instance.PlayBGM( eSound.LobbyBGM, 0.5f);
	}

	/// <summary>
	/// Boss-mode state machine. LoadingFadeIn waits for the curtains, INIT spawns the boss and
	/// resets the score, LoadingFadeOut opens the curtains and enters PLAY, and PLAY updates the HP
	/// gauge and fires missiles. A loss passes through Result once to show the result popup; a win
	/// uses the shared clear sequence, whose non-single branch sets Result.
	/// </summary>
	public void BossUpdate()
	{
		switch( DM.m_eGameState )
		{
		case DefineEnum.GameState.LoadingFadeIn:
			if (Time.realtimeSinceStartup - loadingTime > LoadingTweenPos[0].duration + 1 )
			{
				SoundManager.instance.SoundPlay(eSound.Sound_BossDoor);
			
				DM.m_eGameState = DefineEnum.GameState.INIT;
			}
			break;
		case DefineEnum.GameState.LoadingFadeOut:
			if ( !DataManager.instance.m_bHideFlag )
			{
				ClickHideTab();
			}

			LoadingTweenPos[0].from = new Vector3(-LoadingTweenPos[0].gameObject.GetComponent<UISprite>().width, 0, 0);
			LoadingTweenPos[1].from = new Vector3(LoadingTweenPos[1].gameObject.GetComponent<UISprite>().width + 1, 0, 0);
			LoadingTweenPos[0].Play(false);
			LoadingTweenPos[1].Play(false);
			DM.m_eGameState = DefineEnum.GameState.PLAY;
			loadingTime = Time.realtimeSinceStartup;

			PackageBuyButtonObject.SetActive(false);

			BossBottomUI.SetActive(true);

			base.StartCoroutine(FairyMovement(AttackerFairy.transform, 0, 0f));

			for ( int i = 0; i < 3; ++i )
			{
				if ( DM.GetMiniDroneUnlockFlag((MiniDroneType)i) )
				{
					base.StartCoroutine(FairyMovement(MiniDroneObjects[i].transform, 1 + i, 0.2f));
				}
			}

			base.StartCoroutine(HeroMovement());
			break;
		case DefineEnum.GameState.INIT:
			

			// loadingTime is unchanged since LoadingFadeIn, whose exit used this same test, so
			// this branch runs on the first INIT frame.
			if (Time.realtimeSinceStartup - loadingTime > LoadingTweenPos[0].duration + 1)
			{

			LobbyParent.SetActive(false);
			LobbyBackground.SetActive(false);

				PauseButton.SetActive(true);
				PreferenceButton.SetActive(false);
				MoneyParent.SetActive(false);

				DM.m_bHeroRevivalFlag = false;
				
				SoundManager.instance.PlayBGM( eSound.GamePlayBGM, 0.9f);

				if ( OnepunchDieFlag )
				{
					TipTS.PlayReverse();
					TipTS.ResetToBeginning();
				}

				OnepunchDieFlag = false;

				DM.HeroManager[0].BackgroundHpBar.SetActive(true);

				DM.MonsterAllStop();
				DM.CoinAllDelete();
				DM.ItemAllDelete();
				DM.MonsterPoolClear();
				
				DM.GameResetDataInit();
				
				BM.ChangeBackground( DM.BossStageIndex );
				
				// The max HP is then reread from MonsterManager[0], so the boss must be the first
				// entry in the manager at this point.
				BossModeMonsterCreate();
				DM.BossStageMaxHp = DM.MonsterManager[0].Stat.HPMax;
				DM.CoinAllDelete();
				DM.ItemAllDelete();
				
				LobbyParent.SetActive(false);
				
				StopCoroutine("TitlePlay");




				DM.BossClearFlag = false;
				DM.mBossGiveUp = false;

				DM.m_eGameState = DefineEnum.GameState.LoadingFadeOut;
				loadingTime = Time.realtimeSinceStartup;
				
				BossScore = 0;
				BossBottomUIScoreLabel.text = "0";
				bossStagePlayTime = 0;
				bossPlayBackupTime = 0;

				BossBottomUIBoxLabel.text = "+1";

				if ( TreasureBackupObject != null )
				{
					Destroy(TreasureBackupObject);
				}

				Util.instance.setPosition(HealerFairy, new Vector3(-2, 860, 1));
				Util.instance.setPosition(AttackerFairy, new Vector3(70, 1180, 0));
				Util.instance.setPosition(DM.HeroManager[0].gameObject, (Vector3)DM.HeroCurrentPosition[0]);

				
			}
			break;
		case DefineEnum.GameState.PLAY:

			ScreenInMonster = DM.isPossibleMonsterAttackInScreen();

			if ( BossScore != DM.BossStageScore )
			{
				BossScore = DM.BossStageScore;
				BossBottomUIScoreLabel.text = string.Format(GoldFormat, BossScore);
			}
			if ( DM.HeroManager[0].Stat.HP > 0 )
			{
				// Gauge width is the boss's remaining share of HP times the width captured in
				// Start; 300 of 1200 HP on a 400-wide bar gives 100.
				BossBottomUIPercentLabel.text = string.Format("{0:#,##0}/{1:#,##0}", (object)DM.BossStageNowHp, (object)DM.BossStageMaxHp);

				BossBottomUIPercentSprite.width = (int)((float)DM.BossStageNowHp / (float)DM.BossStageMaxHp * BossGaugeDefaultSize);
				BossBottomUIPercentSprite.gameObject.SetActive(true);
			}

			// With the Push touch type, holding keeps heal or attack firing every frame, still
			// limited by each process's cooldown.
			if ( DM.m_eGameTouchType == DefineEnum.GameTouchType.Push )
			{
				switch( DM.m_eGameTouchState )
				{
				case GameTouchState.Heal:
					HealTouchProcess();
					break;
				case GameTouchState.Attack:
					AttackTouchProcess();
					break;
				}
			}
			
			
			float TmpPlusTime = 0f;
			TmpPlusTime = Time.deltaTime * DM.GameSpeed;

			MiniDroneUpdate(TmpPlusTime);

			TmpPlusTime += TmpPlusTime * DM.GetRuneAbillityValue(RuneType.Speed, 0) * 0.01f;

			if ( DM.m_vHeroSkillData[(int)DefineEnum.SkillType.Boost].bSkillUseFlag )
			{
				AutoBonusMissileTime += TmpPlusTime * 1.5f;
			}
			else
			{
				AutoBonusMissileTime += TmpPlusTime;
			}
			
			// Same firing rule as single mode, fired 0.01 to the right of the fairy, without
			// raising DM.mMiniDroneAttackPossibleCount.
			if ( AutoBonusMissileTime > CommonHeader.GetInstance().AIAutoBonusMissileTime && DataManager.instance.MonsterManager.Count > 0 && DataManager.instance.m_eGameState == GameState.PLAY
			    && DataManager.instance.HeroManager[0].Stat.HP > 0 && DataManager.instance.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DYING 
			    && DataManager.instance.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DIE && ScreenInMonster )
			{
				SoundManager.instance.SoundPlay(eSound.HeliShoot);
				DataManager.instance.CreateBonusMissile(new Vector3(AttackerFairy.transform.localPosition.x + 0.01f, AttackerFairy.transform.localPosition.y, 0));
				AutoBonusMissileTime = 0f;
			}
			
			break;
		// In boss mode, END goes straight back to PLAY.
		case DefineEnum.GameState.END:
			DM.m_eGameState = GameState.PLAY;
			break;
		case DefineEnum.GameState.WINCEREMONY:
			DM.m_eGameState = DefineEnum.GameState.WINCEREMONING;
			DM.BossClearFlag = true;

			base.StartCoroutine(WaveStartSpriteReset(mTweenClearSprite, mWaveClearSprite, 1.8f));
			base.StartCoroutine(WaveClearAnimationPlay());
			break;
		case DefineEnum.GameState.LOSECEREMONY:
			DM.m_eGameState = DefineEnum.GameState.Result;
			
			break;
		// Runs only once, because the state moves to NONE. The result popup and the ranking
		// registration happen only if that popup is not already open.
		case DefineEnum.GameState.Result:

			MoneyParent.SetActive(true);

			DM.m_eGameState = DefineEnum.GameState.NONE;
			
			if ( !PopupManager.instance.IsActivePopup(DefineEnum.PopupType.BossResultPopup) )
			{
				PopupManager.instance.CreatePopup(DefineEnum.PopupType.BossResultPopup);
				NetworkManager.instance.Web_Request( new Web_RegistBossRanking( null ), true );
			}

			DM.ListRefresh();
			break;
		}
	}

	void LateUpdate()
	{
		// Runs the spot marker after every Update call of the frame has finished.
		SpotPointProcess();
	}

	// Update is called once per frame
	void Update () 
	{
		// Dispatches to the current mode's state machine, scrolls the world map, handles the
		// Android back key, uses ready skills when auto skill is on, and saves every ten real
		// seconds.
		switch( DataManager.instance.eGameMode )
		{
		case GameMode.Single:
			SingleUpdate();
			break;
		case GameMode.Boss:
			BossUpdate();
			break;
		}

		WorldmapUpdate();

		// Back key: if the pause overlay is open, it closes it and unpauses. Otherwise the key is
		// ignored while an indicator, purchase, play reward, loading, tutorial or story popup is
		// busy; if none is, PopupManager may close a popup, and if it does not, the game pauses
		// and the exit popup opens.
		if ( Application.platform == RuntimePlatform.Android && Input.GetKeyUp(KeyCode.Escape))
		{
			if ( ContinueButton.activeSelf )
			{
				ContinueButton.SetActive(false);
				DataManager.instance.GamePause(false);
			}
			else
			{
				if ( Indicator.instance.m_bIndicatorFlag || DataManager.instance.GoldBuyCompleteFlag || DataManager.instance.m_bPlayRewardWaitingFlag
					|| !LoadingCompleteFlag || TutorialManager.instance.TutorialFlag || DataManager.instance.StoryPopupFlag )
				{
					return;
				}
				bool uiCheckFlag = PopupManager.instance.AndroidBackKeyPopupCheck();

				if ( !uiCheckFlag )
				{
					DataManager.instance.GamePause(true);
					PopupManager.instance.CreatePopup(DefineEnum.PopupType.ExitPopup, PopupAddType.Overlap);
				}
				else
				{
					DataManager.instance.GamePause(false);
				}
			}
		}
		
		if ( DM.AutoSkillCheckFlag && DM.m_eGameState == GameState.PLAY )
		{
			// Skill buttons are tried from the last index down to 0, so higher indices fire first
			// within a frame.
			for ( int i = SkillButtonObject.Length-1; i >= 0; --i )
			{
				if ( SkillButtonObject[i].isComplete() )
				{
					SkillButtonObject[i].UseSkill();
				}
			}
		}
		

		
		if ( Time.realtimeSinceStartup - m_fDataSaveTime > 10.0f )
		{
			DM.SaveDataFile();
			m_fDataSaveTime = Time.realtimeSinceStartup;
		}
	}

	/// <summary>
	/// Heals the hero once when the state is PLAY, HP is below max, the hero is neither dying nor
	/// dead, and the heal cooldown has run. The amount is the level heal stat plus the rounded
	/// healer-fairy bonus, then the heal rune as a percentage: base 100 with a 0.1 bonus gives 110,
	/// and a rune of 20 makes it 132.
	/// </summary>
	public void HealTouchProcess()
	{
		if ( DM.m_eGameState == GameState.PLAY && DM.HeroManager[0].Stat.HP < DM.HeroManager[0].Stat.HPMax  
		    && DM.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DYING && DM.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DIE
		    	&& TouchHealTime >= CommonHeader.GetInstance().TouchHealPossibleTickTime)
		{
			DM.AddSpecialMissionValue(DefineEnum.SpecialMissionType.TouchHeal, 1);
			float Heal = DM.GetHeroStatToLevel( DefineEnum.HeroStatType.Heal );
			Heal += Mathf.Round(Heal * DM.GetFairyAbility(DefineEnum.FairyType.Healer, DefineEnum.FairyAbilityType.AddHeal10Percent) );
			Heal += Heal * DM.GetRuneAbillityValue(DefineEnum.RuneType.Heal, 0) * 0.01f;

			// Small overshoots carry into the next cooldown and large ones are dropped. With a 0.5
			// tick, a timer of 0.55 leaves 0.05, but 0.7 resets to 0, so heals cannot build up.
			if ( TouchHealTime - CommonHeader.GetInstance().TouchHealPossibleTickTime > 0.1f )
			{
				TouchHealTime=0;
			}
			else
			{
				TouchHealTime = TouchHealTime - CommonHeader.GetInstance().TouchHealPossibleTickTime;
			}
			// HP is added first and then capped at max; the achievement counts only heals that did
			// not reach the cap.
			DM.HeroManager[0].Stat.HP += (long)Heal;

			// The emergency state ends only once HP is at least 20% of max after the heal.
			if ( DM.mEmergencyItemUseFlag && (float)DM.HeroManager[0].Stat.HP / (float)DM.HeroManager[0].Stat.HPMax >= 0.2f )
			{
				DM.mEmergencyItemUseFlag = false;
			}

			if ( DM.HeroManager[0].Stat.HP > DM.HeroManager[0].Stat.HPMax )
			{
				DM.HeroManager[0].Stat.HP = DM.HeroManager[0].Stat.HPMax;	
			}
			else
			{
				DM.UpAddAchievementCount(DefineEnum.AchievementConditionType.TouchHeal);
			}
			EffectManager.instance.PlayEffect(DefineEnum.EffectType.HealEffect, DM.HeroManager[0].transform.localPosition );
		}
	}

	/// <summary>
	/// Heals by the level heal stat about every tenth of a second for one second of scaled time. It
	/// uses the same alive and playing checks as a touch heal, but with no bonuses and no cooldown.
	/// </summary>
	IEnumerator Heal()
	{
		float TotalTime = 0;
		float HealTime = 0f;
		while ( TotalTime <= 1 )
		{
			if ( HealTime > 0.1f )
			{
				HealTime = 0f;
				if ( DM.m_eGameState == GameState.PLAY && DM.HeroManager[0].Stat.HP < DM.HeroManager[0].Stat.HPMax  
				    && DM.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DYING && DM.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DIE )
				{
					int Heal = (int)DM.GetHeroStatToLevel( DefineEnum.HeroStatType.Heal );
					DM.HeroManager[0].Stat.HP += Heal;

					if ( DM.HeroManager[0].Stat.HP > DM.HeroManager[0].Stat.HPMax )
					{
						DM.HeroManager[0].Stat.HP = DM.HeroManager[0].Stat.HPMax;	
					}
					else
					{
						DM.UpAddAchievementCount(DefineEnum.AchievementConditionType.TouchHeal);
					}
				}
			}
			TotalTime += Time.deltaTime;
			HealTime += Time.deltaTime;
			yield return null;
		}
	}
	
	/// <summary>
	/// Fires one hero attack when game speed is at least 1, the state is PLAY, the hero is alive
	/// and not dying, and the attack cooldown has run. Overshoots up to 0.1 carry over, as in
	/// HealTouchProcess. If a monster is attackable on screen the missile targets it; otherwise it
	/// is fired at the ground.
	/// </summary>
	public void AttackTouchProcess()
	{
		if( DataManager.instance.GameSpeed >= 1 && (DataManager.instance.m_eGameState == GameState.PLAY 
            && DataManager.instance.HeroManager[0].Stat.HP > 0 && DataManager.instance.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DYING 
            && DataManager.instance.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DIE && DM.mTouchAttackTime >= CommonHeader.GetInstance().TouchAttackPossibleTickTime ))
		{
			int attcount = 0;
			if(DataManager.instance.GameSpeed == 2)
			{
				attcount = 2;
			}
			else
			{
				attcount = 1;
			}

			if ( DM.mTouchAttackTime - CommonHeader.GetInstance().TouchAttackPossibleTickTime > 0.1f )
			{
				DM.mTouchAttackTime=0;
			}
			else
			{
				DM.mTouchAttackTime = DM.mTouchAttackTime - CommonHeader.GetInstance().TouchAttackPossibleTickTime;
			}

			
			if ( ScreenInMonster )
			{
				DataManager.instance.HeroManager[0].AttackAnimation();
				DataManager.instance.CreateHeroMissile();
				DataManager.instance.AddSpecialMissionValue(DefineEnum.SpecialMissionType.TouchAttack, 1);
			}
			else
			{
				DataManager.instance.HeroManager[0].AttackAnimation();
				DataManager.instance.CreateHeroMissileToLand();
				DataManager.instance.AddSpecialMissionValue(DefineEnum.SpecialMissionType.TouchAttack, 1);
			}
		}
	}
	
	/// <summary>
	/// Toggles auto next and restarts its countdown; the spinning sprite and count object follow
	/// the new value.
	/// </summary>
	public void NextWaveButtonProcess()
	{
		AutoStartWaitTIme = 0;
		DM.AutoNextFlag = !DM.AutoNextFlag;

		if( DM.AutoNextFlag)
		{
			AutoCheckSprite.enabled = true;
			AutoCountObject.SetActive(true);
		}
		else
		{
			AutoCheckSprite.enabled = false;
			AutoCountObject.SetActive(false);
		}
	}

	/// <summary>
	/// Turns auto next off unconditionally. The tab handlers call it, so opening a tab stops the
	/// lobby countdown.
	/// </summary>
	public void AutoUnCheck()
	{
		AutoStartWaitTIme = 0;
		DM.AutoNextFlag = false;
		AutoCheckSprite.enabled = false;
		AutoCountObject.SetActive(false);
	}

	/// <summary>
	/// Hides the lobby and requests RESTART, which SingleUpdate turns into INIT on the next frame.
	/// </summary>
	public void ReTryButtonProcess()
	{
		LobbyParent.SetActive(false);

		if ( DM.m_eGameState == GameState.WAIT)
		{
			DM.m_eGameState = DefineEnum.GameState.RESTART;
		}
		else
		{
			DM.m_eGameState = DefineEnum.GameState.RESTART;
		}
	}
	/// <summary>
	/// Requests RESTART without touching the lobby.
	/// </summary>
	public void PrevButtonProcess()
	{
		DM.m_eGameState = DefineEnum.GameState.RESTART;
	}

	public void WaveButton()
	{
	}

	/// <summary>
	/// Builds the boss from the basic boss stat overlaid with the world boss info and records its
	/// HP as both stage max and current HP. The attack is cut by the skill percentage, so 1000 with
	/// an ability of 15 becomes 850. Nothing spawns until DM.m_fWaveStartTime exceeds 2.
	/// </summary>
	void BossModeMonsterCreate()
	{
		if ( DM.m_fWaveStartTime > 2 )
		{
			MonsterStat tmpStat = DM.GetBossMonsterBasicStat();
			
			WorldBossMonsterInfo tmpInfo = DM.GetBossMonsterStat();
			
			tmpStat.strPrefabName = tmpInfo.strPrefabName;
			tmpStat.strPrefabSkinName = tmpInfo.strPrefabSkinName;
			tmpStat.nHp = tmpInfo.nHp;
			tmpStat.nAtt = tmpInfo.nAtt;
			tmpStat.nDef = tmpInfo.nDef;

			// Stage HP comes from the info HP and is set before the attack is changed.
			DM.BossStageMaxHp = tmpStat.nHp;
			DM.BossStageNowHp = DM.BossStageMaxHp;

			
			if ( DM.GetSkillOpenFlag(DefineEnum.SkillType.WorldBossZombieAttDecrease) )
			{
				tmpStat.nAtt -= (long)(tmpStat.nAtt * DM.GetSkillAbility(DefineEnum.SkillType.WorldBossZombieAttDecrease) * 0.01f);
			}
			tmpStat.fAttSpeed = tmpInfo.fAttSpeed;
			tmpStat.fCoolTime = tmpInfo.fCoolTime;
			tmpStat.nCtp = tmpInfo.nCtp;
			tmpStat.nCt = tmpInfo.nCt;
			tmpStat.nDex = tmpInfo.nDex;
			tmpStat.nMove = tmpInfo.nMove;
			tmpStat.nMoveAniSpeed = tmpInfo.nMoveAniSpeed;
			tmpStat.fMonsterScale = tmpInfo.fMonsterScale;
			tmpStat.strMissilePrefabName = tmpInfo.strMissilePrefabName;
			
			GameObject LoadinZombie = DM.GetMonsterObject();
			LoadinZombie.SetActive(true);
			MonsterObject mMonster = LoadinZombie.GetComponentInChildren<MonsterObject>();
			mMonster.CrazyMonster = false;
			BossMonsterObject = mMonster;
			LoadinZombie.transform.parent = CharacterParent.transform;
			mMonster.UnitCreateNumber = DM.m_nMonsterCreatedIndex;

			Util.instance.setPosition(LoadinZombie, new Vector3(800, 700, LoadinZombie.transform.localPosition.z));
			
			mMonster.bBossMonsterFlag = true;

			// Starts the boss warning animation, which pauses the game briefly.
			base.StartCoroutine(BossSpriteReset());
			mMonster.BossSpriteOn();
			
			Util.instance.setScale(LoadinZombie, new Vector3(1.0f * tmpStat.fMonsterScale, 1.0f * tmpStat.fMonsterScale, 1));
			
			mMonster.SetUpStat(tmpStat);
			
			DM.MonsterManager.Add(mMonster);
			
			DM.m_nMonsterCreatedIndex++;
			++DM.m_nWaveInMaxMonsterCount;
		}
	}

	/// <summary>
	/// Spawns every wave-data entry whose create time has passed, nCreateMonsterCount monsters per
	/// entry, then advances the cursor. Entries must be in ascending create time: the cursor counts
	/// spawned entries, so it skips the right ones only when they form a prefix of the list.
	/// </summary>
	void MonsterCreateProcess()
	{
		for ( int i = nMonsterCreateCount ; i < DM.vGameWaveData.Count; ++i )
		{
			if ( DM.m_fWaveStartTime > DM.vGameWaveData[i].fCreateTime )
			{
				// A treasure box is considered only when the running monster number equals
				// TreasureActiveMonsterNumber, the hero is alive, the last wave is past 2 and the
				// treasure timer is up. After a loss flagged by GameLoseTreasureBoxFlag it always
				// appears; otherwise it appears when a 0 to 99 draw is below TreasureMakePercent.
				if ( DM.m_nMonsterCreatedIndex == CommonHeader.GetInstance().TreasureActiveMonsterNumber && DM.HeroManager[0].Stat.HP > 0 
				    && DM.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DIE && DM.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DYING 
					&& DM.m_nLastPlayWave > 2 && DM.CreateTreasureTime >= CommonHeader.TreasureCreateTime )
				{
					DM.CreateTreasureTime = 0;
					TreasureBackupObject = null;
					if ( DM.GameLoseTreasureBoxFlag == true )
					{
						CreateTreasureBox();
						DM.FairyTipTimeReset(DefineEnum.FairyTipType.TreasureOpen);
					}
					else if ( UnityEngine.Random.Range(0, 100) < CommonHeader.GetInstance().TreasureMakePercent )
					{
						CreateTreasureBox();
						DM.FairyTipTimeReset(DefineEnum.FairyTipType.TreasureOpen);
					}
				}


				MonsterStat tmpStat = DM.vMonsterStat[DM.vGameWaveData[i].nMonsterIndex];

				for ( int j = 0; j < tmpStat.nCreateMonsterCount; ++j )
				{
					// The table entry is read again for each copy, before that copy's scaling is
					// applied.
					tmpStat = DM.vMonsterStat[DM.vGameWaveData[i].nMonsterIndex];
					GameObject LoadinZombie = DM.GetMonsterObject();
					LoadinZombie.SetActive(true);
					MonsterObject mMonster = LoadinZombie.GetComponentInChildren<MonsterObject>();
					LoadinZombie.transform.parent = CharacterParent.transform;
					mMonster.UnitCreateNumber = DM.m_nMonsterCreatedIndex;

					Util.instance.setPosition(LoadinZombie, new Vector3(800, 700, LoadinZombie.transform.localPosition.z));

					// Any strong type marks the monster as a boss and starts the warning banner;
					// the BossSpriteFlag guard keeps the banner to one run.
					if ( DM.vGameWaveData[i].eStrongType != DefineEnum.MonsterStrongType.Normal )
					{
						mMonster.bBossMonsterFlag = true;
						base.StartCoroutine(BossSpriteReset());
					}
					else
					{
						mMonster.bBossMonsterFlag = false;
					}
					mMonster.CrazySetting();

					// Good, Better and Best use entries 0, 1 and 2 of the attack, HP and scale
					// multipliers; Normal applies only the base scale.
					switch( DM.vGameWaveData[i].eStrongType)
					{
					case DefineEnum.MonsterStrongType.Normal:
						Util.instance.setScale(LoadinZombie, new Vector3(1.0f * tmpStat.fMonsterScale, 1.0f * tmpStat.fMonsterScale, 1));
						break;
					case DefineEnum.MonsterStrongType.Good:
						tmpStat.nAtt = (long)((float)tmpStat.nAtt * CommonHeader.GetInstance().BossMonsterAttackAcc[0] );
						tmpStat.nHp = (long)((float)tmpStat.nHp * CommonHeader.GetInstance().BossMonsterHpAcc[0] );

						Util.instance.setScale(LoadinZombie, new Vector3(1.0f * tmpStat.fMonsterScale * CommonHeader.GetInstance().BossMonstserScaleAcc[0], 1.0f * tmpStat.fMonsterScale * CommonHeader.GetInstance().BossMonstserScaleAcc[0]  , 1));
						break;
					case DefineEnum.MonsterStrongType.Better:
						tmpStat.nAtt = (long)((float)tmpStat.nAtt * CommonHeader.GetInstance().BossMonsterAttackAcc[1]);
						tmpStat.nHp = (long)((float)tmpStat.nHp * CommonHeader.GetInstance().BossMonsterHpAcc[1]);

						Util.instance.setScale(LoadinZombie, new Vector3(1.0f * tmpStat.fMonsterScale * CommonHeader.GetInstance().BossMonstserScaleAcc[1], 1.0f * tmpStat.fMonsterScale * CommonHeader.GetInstance().BossMonstserScaleAcc[1] , 1));
						break;
					case DefineEnum.MonsterStrongType.Best:
						tmpStat.nAtt = (long)((float)tmpStat.nAtt * CommonHeader.GetInstance().BossMonsterAttackAcc[2] );
						tmpStat.nHp = (long)((float)tmpStat.nHp * CommonHeader.GetInstance().BossMonsterHpAcc[2] );

						Util.instance.setScale(LoadinZombie, new Vector3(1.0f * tmpStat.fMonsterScale * CommonHeader.GetInstance().BossMonstserScaleAcc[2], 1.0f * tmpStat.fMonsterScale * CommonHeader.GetInstance().BossMonstserScaleAcc[2] , 1));
						break;
					}

					// Level reduction skills subtract their ability from the wave level, with a
					// floor of 1: level 5 minus 2 gives 3, and level 2 minus 3 becomes 1.
					// BigZombie uses its own skill; all other monsters use the general one.
					if ( tmpStat.strPrefabName.Equals("BigZombie") && DM.GetSkillOpenFlag(DefineEnum.SkillType.BigZombieLvDecrease) )
					{
						int nLevel = (int)((float) DM.vGameWaveData[i].nMonsterLevel - DM.GetSkillAbility(DefineEnum.SkillType.BigZombieLvDecrease));
						mMonster.mMonsterLevel = (nLevel) <= 1 ? 1 : nLevel;
					}
					else if ( !tmpStat.strPrefabName.Equals("BigZombie") && DM.GetSkillOpenFlag(DefineEnum.SkillType.ZombieLvDecrease) )
					{
						int nLevel = (int)((float) DM.vGameWaveData[i].nMonsterLevel - DM.GetSkillAbility(DefineEnum.SkillType.ZombieLvDecrease));
						mMonster.mMonsterLevel = (nLevel) <= 1 ? 1 : nLevel;
					}
					else
					{
						mMonster.mMonsterLevel = DM.vGameWaveData[i].nMonsterLevel;
					}

					// Attack and HP grow by the revision percentage per level: attack 100 with
					// revision 5 at level 3 gains 15, giving 115. Gold uses the wave's unreduced
					// level, so level reduction does not lower gold.
					tmpStat.nAtt +=  (long)(tmpStat.nAtt * tmpStat.AttRevisionValue * mMonster.mMonsterLevel * 0.01f);
					tmpStat.nHp +=  (long)(tmpStat.nHp * tmpStat.HpRevisionValue * mMonster.mMonsterLevel * 0.01f);
					tmpStat.nGoldMin +=  (int)(tmpStat.nGoldMin * tmpStat.GoldRevisionValue * DM.vGameWaveData[i].nMonsterLevel * 0.01f);
					tmpStat.nGoldMax +=  (int)(tmpStat.nGoldMax * tmpStat.GoldRevisionValue * DM.vGameWaveData[i].nMonsterLevel * 0.01f);


					mMonster.SetUpStat(tmpStat);
					DM.MonsterManager.Add(mMonster);
					// The created index rises once per monster; this is the number the treasure
					// check compares against.
					DM.m_nMonsterCreatedIndex++;
				}

				nMonsterCreateCount++;
			}
		}
	}

	/// <summary>
	/// Plays the hero skeleton's attack1 animation once.
	/// </summary>
	public void CompleteListener()
	{
		Util.instance.PlaySpineAnimation(DM.HeroManager[0].GetComponent<SkeletonAnimation>(), "attack1", false);
	}

	public void AttackerFairyAnimationCompleteListener( Spine.AnimationState state, int trackIndex, int loopCount )
	{
	}

	/// <summary>
	/// Ignored while auto heal is on during play. When the finished state reads as attack, the
	/// fairy switches to waiting while the hero attacks. It switches to running while the hero
	/// moves or one-punch runs, provided no heal has happened for twice the heal cooldown.
	/// </summary>
	public void HealerFairyAnimationCompleteListener( Spine.AnimationState state, int trackIndex, int loopCount )
	{
		if ( AutoHealFlag && DM.m_eGameState == GameState.PLAY )
		{
			return;
		}

		switch( state.ToString() )
		{
		case "attack":
			if ( DM.HeroManager[0].Stat.CharacterState == DefineEnum.CharacterState.ATTACK || DM.HeroManager[0].Stat.CharacterState == DefineEnum.CharacterState.ATTACKING )
			{
				HealerFairyAnimation.AnimationName = "waiting";
			}

			if ( DM.HeroManager[0].isMoving() || DM.HeroManager[0].OnePunchRunningFlag() )
			{
				if ( !AutoHealFlag && TouchHealTime > CommonHeader.GetInstance().TouchHealPossibleTickTime * 2f )
				{
					HealerFairyAnimation.AnimationName = "running";
				}
			}
			break;
		}
    }
		


	/// <summary>
	/// Opening any tab stops auto next, plays the click, sets the active tab and brings the tab
	/// panel back if it is hidden. If a tutorial is running, this tab restarts tutorial step 11.
	/// </summary>
	public void ClickStoryButton()
	{
		DataManager.instance.GM.AutoUnCheck();

		if ( TutorialManager.instance.TutorialFlag )
		{
			TutorialManager.instance.endTutorial();
			TutorialManager.instance.startTutorial(11);
		}

		SoundManager.instance.SoundPlay(eSound.ButtonClick);
		DM.m_eActiveTabType = DefineEnum.ActiveTabType.Story;
		StoryTabObject.AddList();

		if ( DM.m_bHideFlag )
		{
			DM.m_bHideFlag = false;
			m_TabObject.PlayReverse();
			m_HideButtonTween.PlayReverse();
		}

		HDLogger.Instance.Screen("Story");

	}
	/// <summary>
	/// During a tutorial this tab restarts step 7; it then refreshes every character stat cell.
	/// </summary>
	public void ClickCharacterStatButton()
	{
		if ( TutorialManager.instance.TutorialFlag )
		{
			TutorialManager.instance.endTutorial();
			TutorialManager.instance.startTutorial(7);
		}

		DataManager.instance.GM.AutoUnCheck();
		SoundManager.instance.SoundPlay(eSound.ButtonClick);
		DM.m_eActiveTabType = DefineEnum.ActiveTabType.Character;

		if ( DM.m_bHideFlag )
		{
			DM.m_bHideFlag = false;
			m_TabObject.PlayReverse();
			m_HideButtonTween.PlayReverse();
		}

		ListManager.GetInstance().UpgradeAllCell( DefineEnum.ListViewType.CharacterStatTab );

		HDLogger.Instance.Screen("Character");

	}
	/// <summary>
	/// Rechecks skill unlocks before refreshing the skill gold, unlock and drone cells.
	/// </summary>
	public void ClickSkillStatButton()
	{
		DataManager.instance.GM.AutoUnCheck();
		SoundManager.instance.SoundPlay(eSound.ButtonClick);
		DM.m_eActiveTabType = DefineEnum.ActiveTabType.Skill;

		if ( DM.m_bHideFlag )
		{
			DM.m_bHideFlag = false;
			m_TabObject.PlayReverse();
			m_HideButtonTween.PlayReverse();
		}

		DM.CheckSkillUnlock();

		ListManager.GetInstance().UpgradeAllCell( DefineEnum.ListViewType.SkillGoldCheck );
		ListManager.GetInstance().UpgradeAllCell( DefineEnum.ListViewType.SkillUnlockCheck );
		ListManager.GetInstance().UpgradeAllCell( DefineEnum.ListViewType.DroneRefresh );

		HDLogger.Instance.Screen("Skill");
	}
	/// <summary>
	/// During a tutorial this tab restarts step 14; it then refreshes every equipment cell.
	/// </summary>
	public void ClickEquipmentButton()
	{
		if ( TutorialManager.instance.TutorialFlag )
		{
			TutorialManager.instance.endTutorial();
			TutorialManager.instance.startTutorial(14);
		}

        DataManager.instance.GM.AutoUnCheck();
		SoundManager.instance.SoundPlay(eSound.ButtonClick);
		DM.m_eActiveTabType = DefineEnum.ActiveTabType.Equipment;

		if ( DM.m_bHideFlag )
		{
			DM.m_bHideFlag = false;
			m_TabObject.PlayReverse();
			m_HideButtonTween.PlayReverse();
		}

		ListManager.GetInstance().UpgradeAllCell( DefineEnum.ListViewType.EquipmentAll );

		HDLogger.Instance.Screen("Equipment");
	}
	public void ClickStoreButton()
	{
		SoundManager.instance.SoundPlay(eSound.ButtonClick);
		
		GameObject StorePopup = PopupManager.instance.CreatePopup(PopupType.StorePopup, PopupAddType.Overlap);
	}
	/// <summary>
	/// Refreshes the achievement cells using the WaveClear condition.
	/// </summary>
	public void ClickAchievementButton()
	{
        DataManager.instance.GM.AutoUnCheck();
        SoundManager.instance.SoundPlay(eSound.ButtonClick);
        DM.m_eActiveTabType = DefineEnum.ActiveTabType.Achievement;

        if (DM.m_bHideFlag)
        {
            DM.m_bHideFlag = false;
			m_TabObject.PlayReverse();
            m_HideButtonTween.PlayReverse();
        }

		ListManager.GetInstance().UpgradeAllCellAchievement( DefineEnum.ListViewType.AchievementRefresh, DefineEnum.AchievementConditionType.WaveClear );

		HDLogger.Instance.Screen("Achievement");
	}

	/// <summary>
	/// Called one second after SingleLoadingFadeIn. Opens the shutter, hides the ready background,
	/// rewinds the tween and sets INIT.
	/// </summary>
	private void OpenShutter()
	{
		mTweenShutterSprite.Play(false);

		SoundManager.instance.PlayAfterStop(eSound.GarageDoor,false, 0.6f, 1f, 0.5f);
		ReadyBackground.SetActive(false);
		mTweenShutterSprite.ResetToBeginning();
		DM.m_eGameState = GameState.INIT;
	}

	/// <summary>
	/// Deferred WaveLimitProcess with effects enabled, so features unlocked by the last wave
	/// animate in the lobby.
	/// </summary>
	private void LockOpenProcess()
	{
		WaveLimitProcess(false);
	}


	private void HideAfterMethod()
	{
	}
	/// <summary>
	/// Toggles the tab panel; m_bHideFlag true means hidden. Showing tweens it back and logs the
	/// active tab's screen name; hiding tweens it forward and logs HideTrue.
	/// </summary>
	public void ClickHideTab()
	{
		SoundManager.instance.SoundPlay(eSound.ButtonClick);
		if ( DM.m_bHideFlag )
		{
			Util.instance.WaitAfterCallback(0.4f, HideAfterMethod);
			DM.m_bHideFlag = false;
			m_TabObject.PlayReverse();
			m_HideButtonTween.PlayReverse();


			switch( DM.m_eActiveTabType )
			{
			case DefineEnum.ActiveTabType.Story:
				HDLogger.Instance.Screen("Story");
				break;
			case DefineEnum.ActiveTabType.Character:
				HDLogger.Instance.Screen("Character");
				break;
			case DefineEnum.ActiveTabType.Skill:
				HDLogger.Instance.Screen("Skill");
				break;
			case DefineEnum.ActiveTabType.Equipment:
				HDLogger.Instance.Screen("Equipment");
				break;
			case DefineEnum.ActiveTabType.Store:
				HDLogger.Instance.Screen("Store");
				break;
			case DefineEnum.ActiveTabType.Achievement:
				HDLogger.Instance.Screen("Achievement");
				break;
			}
		}
		else
		{
			DM.m_bHideFlag = true;
			m_TabObject.PlayForward();
			m_HideButtonTween.PlayForward();
			HDLogger.Instance.Screen("HideTrue");
		}

	}
	/// <summary>
	/// Pausing the app pauses the game and stores the NTP time. Resuming shows the pause overlay,
	/// drops the purchase indicator if a purchase was running, decides on the comeback button, and
	/// shows the Review_q4 text once after a market visit.
	/// </summary>
	private void OnApplicationPause(bool pause)
	{
		if( pause )
		{
			DataManager.instance.GamePause(true);
            DM.ServerRealTime = EvriRen.NTPClient.CurrentTime();
		}
		else
		{
            ContinueStart();
			if ( StoreManager.instance.m_bNowBuyFlag )
			{
				Indicator.instance.SetIndicator(false);
			}
			// Ten or more NTP minutes between pause and resume show the comeback button; a shorter
			// gap clears the comeback flag.
			if( (EvriRen.NTPClient.CurrentTime() - DataManager.instance.ServerRealTime).TotalMinutes >= 10 )
			{
                ComebackGoldButton.SetActive(true);
			}else
			{
				DataManager.instance.ComebackRewardFlag = false;
			}
			if ( DataManager.instance.m_bMarketGoFlag )
			{
				DataManager.instance.m_bMarketGoFlag = false;
				PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("Review_q4"), PopupAddType.Overlap); 
			}
		}
	}

	void OnApplicationQuit()
	{
        // Saves again on quit, because the periodic save can be up to ten seconds behind.
        DM.SaveDataFile();
	}



	/// <summary>
	/// Resets every skill button, sets NotSaveFlag, deletes SaveData.Data and reloads the Logo
	/// scene.
	/// </summary>
	public void GameInitButton()
	{
		for( int i = 0; i < SkillButtonObject.Length ; i ++)
		{
			SkillButtonObject[i].Reset();
		}

		DM.NotSaveFlag = true;

		Util.instance.FileDelete( "SaveData.Data" );

		SceneManager.LoadScene("Logo");
	}

	/// <summary>
	/// Spends the whole gold balance, leaving zero.
	/// </summary>
	public void GameMoneyResetButton()
	{
		DM.UseGold(DM.m_nGold);
	}
	/// <summary>
	/// Adds 50,000,000 gold.
	/// </summary>
	public void GameMoney1000Button()
	{
		DM.AddGold(50000000);
	}
	/// <summary>
	/// Raises game speed by 1 per press and wraps past 10: 9.2 becomes 10.2, which is over 10, so
	/// it returns to 1.2.
	/// </summary>
	public void GameSpeedResetButton()
	{
		DM.GameSpeed++;
		if ( DM.GameSpeed > 10f )
		{
			DM.GameSpeed = 1.2f;
		}
		GameSpeedLabel.text = "게임속도 "+DM.GameSpeed+"X";
	}

	/// <summary>
	/// The first press turns auto attack on at strength 1. Later presses lower it by 0.1 and switch
	/// it off once it reaches zero or below.
	/// </summary>
	public void AutoAttackButton()
	{
		
		if( !AutoAttackFlag )
		{
			AutoAttackFlag = true;
			AutoAttackTime = 1f;
		}
		else
		{
			AutoAttackTime -= 0.1f;
			if ( AutoAttackTime <= 0 )
			{
				AutoAttackFlag = false;
				AutoAttackTime = 0f;
			}
		}
	}

	/// <summary>
	/// A nonzero attacker fairy AutoHeal ability keeps auto attack on whatever flag says. Otherwise
	/// true turns it on at 0.1 when off, leaving an existing setting alone, and false turns it off.
	/// </summary>
	public void AutoAttackBuff( bool flag)
	{
		if ( DM.GetFairyAbility(DefineEnum.FairyType.Attaker, DefineEnum.FairyAbilityType.AutoHeal) != 0 )
		{
			AutoAttackFlag = true;
			AutoAttackTime = 0.01f;

			return;
		}
		
		if( !AutoAttackFlag && flag)
		{
			AutoAttackFlag = true;
			AutoAttackTime = 0.1f;
		}
		else if ( !flag )
		{
			AutoAttackFlag = false;
			AutoAttackTime = 0f;
		}
	}

	/// <summary>
	/// Same rules as AutoAttackBuff, using the healer fairy's ability and the heal flag.
	/// </summary>
	public void AutoHealBuff( bool flag)
	{
		if ( DM.GetFairyAbility(DefineEnum.FairyType.Healer, DefineEnum.FairyAbilityType.AutoHeal) != 0 )
		{
			AutoHealFlag = true;
			AutoHealTime = 0.1f;
			return;
		}

		if( !AutoHealFlag && flag)
		{
			AutoHealFlag = flag;
			AutoHealTime = 0.1f;
		}
		else if ( !flag )
		{
			AutoHealFlag = flag;
			AutoHealTime = 0f;
		}
	}

	/// <summary>
	/// Sets both the current and the backup game speed: 1.8 while the buff is active, 1.2
	/// otherwise.
	/// </summary>
	public void AccSpeedBuff( bool flag )
	{
		if ( flag )
		{
			DM.GameSpeed = 1.8f;
			DM.GameSpeedBackup = 1.8f;
		}
		else
		{
			DM.GameSpeed = 1.2f;
			DM.GameSpeedBackup = 1.2f;
		}
	}

	public void AutoHealButton()
	{
		if( !AutoHealFlag )
		{
			AutoHealFlag = true;
			AutoHealTime = 1f;
		}
		else
		{
			AutoHealTime -= 0.1f;
			if ( AutoHealTime <= 0 )
			{
				AutoHealFlag = false;
				AutoHealTime = 0f;
			}
		}
	}
	
	public void GameWaveResetButton()
	{
		DM.AddMagicStone(1000, true);
	}

	/// <summary>
	/// For each skill that has data, sets the localized name and font and the index, activates the
	/// button, and runs its lock check and reset. Buttons without data are left as they are.
	/// </summary>
	public void SkillButtonInitialize()
	{
		for ( int i = 0; i < SkillButtonObject.Length; ++i )
		{
			if ( DM.m_vHeroSkillData[i] != null )
			{
				SkillButtonObject[i].SkillNameLabel.text = HDTextLanguage.TextManager.instance.GetText(DM.vHeroSkillInfo[i].strSkillName);
				HDTextLanguage.TextManager.instance.SetFont(SkillButtonObject[i].SkillNameLabel);

				SkillButtonObject[i].m_nSkillIndex = i;
				SkillButtonObject[i].gameObject.SetActive(true);

				SkillButtonObject[i].SkillButtonLockCheck();
				SkillButtonObject[i].SkillReset();
			}
		}
	}

	/// <summary>
	/// Toggles auto skill; turning it off also stops the Super skill button if that button is
	/// active.
	/// </summary>
	public void AutoSkillCheck()
	{
		if ( DM.AutoSkillCheckFlag )
		{
			DM.AutoSkillCheckFlag = false;
			if ( SkillButtonObject[(int)SkillType.Super] != null )
			{
				if ( SkillButtonObject[(int)SkillType.Super].gameObject.activeSelf )
				{
					SkillButtonObject[(int)SkillType.Super].StopSkill();
				}
			}
		}
		else
		{
			DM.AutoSkillCheckFlag = true;
		}
	}

	/// <summary>
	/// Toggles the AI flag that the end of SingleUpdate checks.
	/// </summary>
	public void AutoAchievementCheck()
	{
		if ( CommonHeader.GetInstance().AiSystemFlag )
		{
			CommonHeader.GetInstance().AiSystemFlag = false;
		}else
		{
			CommonHeader.GetInstance().AiSystemFlag = true;
		}
	}

	/// <summary>
	/// Toggles automatic character stat upgrades in DataManager.
	/// </summary>
	public void AutoStatUpgradeCheck()
	{
		if ( DM.AutoCharacterStatUpgradeFlag )
		{
			DM.AutoCharacterStatUpgradeFlag = false;
		}
		else
		{
			DM.AutoCharacterStatUpgradeFlag = true;
		}
	}

	void MapInitialize()
	{
		
	}

	
	/// <summary>
	/// Instantiates a treasure box under the touch parent at unit scale and at the touch-object
	/// depth, and keeps it as TreasureBackupObject.
	/// </summary>
	private void CreateTreasureBox()
	{
		GameObject TreasureBox = Instantiate(Resources.Load("Prefab/Object/Treasure"), Vector3.zero, transform.rotation) as GameObject;

		TreasureBox.transform.parent = GameTouchParent.transform;

		TreasureBox.transform.localScale = new Vector3(1, 1, 1);
		TreasureBox.GetComponent<UISprite>().depth = (int)DefineEnum.GameDepth.TouchObject;

		TreasureBackupObject = TreasureBox;
	}

	public void CheetButtonClick()
	{
		PopupManager.instance.CreatePopup(DefineEnum.PopupType.CheetPopup, DefineEnum.PopupAddType.Overlap);
	}

	public void PreferencesOpen()
	{
		SoundManager.instance.SoundPlay(eSound.ButtonClick);
        PopupManager.instance.CreatePopup(DefineEnum.PopupType.PreferencesPopup2, DefineEnum.PopupAddType.Overlap);
	}



    /// <summary>
    /// Asks AdsManager for an ad with OnAdsShowResultCallBack as the result handler. If none can be
    /// shown it explains with a popup; otherwise it sets the ad flag and shows the indicator until
    /// the callback clears both.
    /// </summary>
    public void RevivalToAdWatchButtonClick()
    {
		RevivalButtonClickFlag = true;

		AdsManager mAds = AdsManager.Instance;
		bool adShow = mAds.ShowAd(AdsManager.ADProducts.DontCare, OnAdsShowResultCallBack);
		
		if ( !adShow )
		{
			Indicator.instance.SetIndicator(false);
			PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("ADImpossible"), PopupAddType.Overlap); // 광고가 준비되지 않았습니다
		}
		else
		{
			DataManager.instance.AdPlayFlag = true;
			Indicator.instance.SetIndicator(true);
		}
    }

	/// <summary>
	/// Revives for RevivalMagicStoneCost magic stones when the player can afford it: hero data is
	/// reset, play resumes with the hero in ATTACK, every monster's revival state is reset, and the
	/// loss treasure flag is cleared.
	/// </summary>
	public void RevivalToMagicStoneButtonClick()
	{
		RevivalButtonClickFlag = true;
        if(DM.m_nMagicStone >= CommonHeader.GetInstance().RevivalMagicStoneCost)
        {
			DM.UseMagicStone( CommonHeader.GetInstance().RevivalMagicStoneCost );
			DM.GameHeroDataInit();
			DM.m_eGameState = GameState.PLAY;
			DM.AttackHealActiveSetting(true);
			DM.HeroManager[0].Stat.CharacterState = DefineEnum.CharacterState.ATTACK;
			for ( int i = 0; i < DM.MonsterManager.Count; ++i )
			{
				DM.MonsterManager[i].RevivalStateReset();
			}

			RevivalButtonClickFlag = false;
			DM.GameLoseTreasureBoxFlag = false;

			Vector3 heroPos = new Vector3(DataManager.instance.HeroManager[0].transform.localPosition.x, DataManager.instance.HeroManager[0].transform.localPosition.y, 0);
			EffectManager.instance.PlayEffect(DefineEnum.EffectType.HeroRevival, heroPos);

			HDLogger.Instance.Event(LogEventCategory.GEM, LogEventItem.REVIVE, LogEventDetail.NONE, 0);
		}
		else
		{
			PopupManager.instance.CreatePopup(DefineEnum.PopupType.GotoStorePopup, DefineEnum.PopupAddType.Overlap); // 상점잠금해제팝업
		}
	}


	/// <summary>
	/// A finished ad revives the hero the same way as the magic stone path and counts the ad
	/// achievement; any other result shows a failure popup. In both cases the indicator and ad flag
	/// are cleared.
	/// </summary>
	void OnAdsShowResultCallBack(bool finished)
	{
		if ( finished )
		{
			DataManager.instance.UpAddAchievementCount(DefineEnum.AchievementConditionType.WatchAD);
			Vector3 heroPos = new Vector3(DataManager.instance.HeroManager[0].transform.localPosition.x, DataManager.instance.HeroManager[0].transform.localPosition.y + 0.1f, 0);
			EffectManager.instance.PlayEffect(DefineEnum.EffectType.HeroRevival, heroPos);

			DM.GameHeroDataInit();
			DM.m_eGameState = GameState.PLAY;
			DM.AttackHealActiveSetting(true);
			DM.HeroManager[0].Stat.CharacterState = DefineEnum.CharacterState.ATTACK;
			for ( int i = 0; i < DM.MonsterManager.Count; ++i )
			{
				DM.MonsterManager[i].RevivalStateReset();
			}

			RevivalButtonClickFlag = false;
			DM.GameLoseTreasureBoxFlag = false;
		}else
		{
			PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("ADFail"), PopupAddType.Overlap);
		}

		Indicator.instance.SetIndicator(false);
		DataManager.instance.AdPlayFlag = false;
	}

	/// <summary>
	/// Each buff button passes its buff type; the type's integer value also indexes BuffAddPopup in
	/// BuffButtonProcess.
	/// </summary>
	public void BuffButtonClick1()
	{
		BuffButtonProcess(StoreBuffType.AutoSword);
	}
	public void BuffButtonClick2()
	{
		BuffButtonProcess(StoreBuffType.AutoHeal);
	}
	public void BuffButtonClick3()
	{
		BuffButtonProcess(StoreBuffType.GameSpeed);
	}
	public void BuffButtonClick4()
	{
		BuffButtonProcess(StoreBuffType.Gold);
	}

	private void BuffButtonProcess( DefineEnum.StoreBuffType type )
	{
		DM.m_eNowBuffType = type;

		PopupManager.instance.CreatePopup(DefineEnum.PopupType.BuffAdPopup, DefineEnum.PopupAddType.Overlap);

		BuffAddPopup[(int)type].SetActive(false);
	}

	/// <summary>
	/// Moves the touch type to the next value, wrapping to Normal when the next value would be Max.
	/// </summary>
	public void ChangeTouchType()
	{
		if ( (int)DM.m_eGameTouchType + 1 == (int)DefineEnum.GameTouchType.Max )
		{
			DM.m_eGameTouchType = DefineEnum.GameTouchType.Normal;
		}
		else
		{
			DM.m_eGameTouchType += 1;
		}
	}

	/// <summary>
	/// Plays for the player. It forces auto next and auto skill on, advances its timers, upgrades
	/// stats (or skills when no stat upgrade happened), collects achievements, upgrades equipment,
	/// switches between auto heal and auto attack by HP, and can fire an extra bonus missile.
	/// </summary>
	public void AIProcess()
	{
		DM.AutoNextFlag = true;
		DM.AutoSkillCheckFlag = true;

		bool statUpgrade = false;

		AutoUpgradeTickTime += Time.deltaTime * DM.GameSpeed;
		AutoAchievementTickTime += Time.deltaTime * DM.GameSpeed;
		AutoEquipemntTickTime += Time.deltaTime * DM.GameSpeed;
		AutoSkillUpgrade += Time.deltaTime * DM.GameSpeed;

		AutoBonusMissileTime += Time.deltaTime * DM.GameSpeed;


		if ( AutoUpgradeTickTime > CommonHeader.GetInstance().AIAutoStatUpgradeTime )
		{
			statUpgrade = DM.HeroStatAutoUpgrade();
			AutoUpgradeTickTime = 0f;
			// Skills are upgraded only when the stat upgrade reports that nothing was upgraded.
			if ( !statUpgrade )
			{
				DM.SkillAutoUpgrade();
				AutoSkillUpgrade = 0f;
			}
		}

		if ( AutoAchievementTickTime > CommonHeader.GetInstance().AIAutoAchievementTime )
		{
			DM.GetCompleteAchievement();
			AutoAchievementTickTime = 0;
		}

		AIAttackHealHpPercent = (float)DM.HeroManager[0].Stat.HP / (float)DM.HeroManager[0].Stat.HPMax;
		// Below AIHealMinPercent, heal replaces attack; above AIAttackMaxPercent, attack replaces
		// heal. Between the two, both stay as they were.
		if( AIAttackHealHpPercent < CommonHeader.GetInstance().AIHealMinPercent )
		{
			AutoHealBuff(true);
			AutoAttackBuff(false);
		}
		else if( AIAttackHealHpPercent > CommonHeader.GetInstance().AIAttackMaxPercent )
		{
			AutoHealBuff(false);
			AutoAttackBuff(true);
		}

		if( AutoEquipemntTickTime > CommonHeader.GetInstance().AIAutoEquipmenetUpgradeTime )
		{
			DM.EquipmentAutoUpgrade();
			AutoEquipemntTickTime = 0;
		}


		// This missile needs AIBonusMissileFlag and, unlike the PLAY case, does not require a
		// monster on screen.
		if ( CommonHeader.GetInstance().AIBonusMissileFlag && AutoBonusMissileTime > CommonHeader.GetInstance().AIAutoBonusMissileTime && DataManager.instance.MonsterManager.Count > 0
		    && DataManager.instance.m_eGameState == GameState.PLAY && DataManager.instance.HeroManager[0].Stat.HP > 0 && DataManager.instance.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DYING 
		    && DataManager.instance.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DIE )
		{
			SoundManager.instance.SoundPlay(eSound.HeliShoot);
			DataManager.instance.CreateBonusMissile(new Vector3(AttackerFairy.transform.localPosition.x + 0.01f, AttackerFairy.transform.localPosition.y, 0));
			AutoBonusMissileTime = 0f;
		}
	}

	/// <summary>
	/// Opens the play reward popup only while rewards remain; the click sound plays either way.
	/// </summary>
	public void PlayRewardButtonClick()
	{
		if ( !DM.PlayRewardAllCompleteFlag )
		{
			PopupManager.instance.CreatePopup(DefineEnum.PopupType.PlayRewardPopup, DefineEnum.PopupAddType.Overlap);
		}
			SoundManager.instance.SoundPlay(eSound.ButtonClick);
	}


	/// <summary>
	/// Shows the achievement banner with the given text: it fades in over 0.3, holds for 2 and
	/// fades out over 0.2 seconds of game-speed-scaled time. DM.AchievementPopFlag stays set for
	/// the whole run.
	/// </summary>
	public IEnumerator StartAchievementPop(string comment)
	{
		DM.AchievementPopFlag = true;
		float time = 0f;
		float percent = 0f;

		float fadetime = 0.3f;

		AchievementPopLabel.text = comment;
		AchievementPop.SetActive(true);
		UISprite achievementSprite = AchievementPop.GetComponent<UISprite>();

		while ( time < fadetime )
		{
			percent = time / fadetime;
			time += Time.deltaTime * DM.GameSpeed;

			achievementSprite.alpha = percent;
			yield return null;
		}
		achievementSprite.alpha = 1;

		time = 0f;
		while ( time < 2f )
		{
			time += Time.deltaTime * DM.GameSpeed;
			yield return null;
		}
		time = 0f;
		while ( time < 0.2f )
		{
			percent = time / 0.2f;
			time += Time.deltaTime * DM.GameSpeed;

			achievementSprite.alpha = 1 - percent;
			yield return null;
		}
		achievementSprite.alpha = 0;

		DM.AchievementPopFlag = false;
		AchievementPop.SetActive(false);
	}

	/// <summary>
	/// Refills hero HP for the current potion price when the hero is alive, hurt and the player can
	/// pay. The price drops by one after each use, down to 1: 3 becomes 2 with the first sale text,
	/// 2 becomes 1 with the second, and 1 stays at 1.
	/// </summary>
	public void MagicPosionClick()
	{
		if ( DM.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DIE && DM.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DYING && 
		     DM.HeroManager[0].Stat.HP > 0 && DM.HeroManager[0].Stat.HP != DM.HeroManager[0].Stat.HPMax && DM.m_nMagicStone >= DM.PosionUseMagicGold )
        	{
			HDLogger.Instance.Event(LogEventCategory.GEM, LogEventItem.PURCHASE_POTION, LogEventDetail.NONE, 0);
			DM.UseMagicStone( DM.PosionUseMagicGold );
			DM.HeroManager[0].Stat.HP = DM.HeroManager[0].Stat.HPMax;
            	EffectManager.instance.UIEffect(DefineEnum.EffectType.PotionButtonEffect, PosionButton.transform, new Vector3(0, 0, 0));
            	EffectManager.instance.PlayEffect(DefineEnum.EffectType.PotionHeroEffect, new Vector3(DM.HeroManager[0].transform.localPosition.x, DM.HeroManager[0].transform.localPosition.y - 0.1f, 0));

			if ( DM.PosionUseMagicGold >= 2 )
			{
				PosionDiscountObject.SetActive(true);
				DM.PosionUseMagicGold--;
				switch( DM.PosionUseMagicGold )
				{
				case 2:
					PosionLabel.text = "x2";
					PosionDiscountLabel.text = HDTextLanguage.TextManager.instance.GetText("PosionSale1");
					break;
				case 1:
					PosionLabel.text = "x1";
					PosionDiscountLabel.text = HDTextLanguage.TextManager.instance.GetText("PosionSale2");
					break;
				}
			}
		}
	}

	/// <summary>
	/// Runs one automatic stat upgrade; the level-up effects play only if it reports success.
	/// </summary>
	public void AutoUpgradeButtonClick()
	{
		bool levelupFlag = DataManager.instance.HeroStatAutoUpgrade();
		if ( levelupFlag )
		{
			EffectManager.instance.PlayEffect(DefineEnum.EffectType.LevelUpEffect, DataManager.instance.HeroManager[0].transform.localPosition);
			EffectManager.instance.HudEffect(DefineEnum.EffectType.LevelUpEffect, DataManager.instance.HeroManager[0].transform, 0, false);
		}
	}

	/// <summary>
	/// Pops the speech bubble over the healer fairy: it scales up over 0.1, stays for 6 and scales
	/// down over 0.1 seconds of game-speed-scaled time. Each frame it is placed again from the
	/// fairy's world position, converted by UbpToUsp.
	/// </summary>
	private IEnumerator SpeechBubbleProcess()
	{
		float time = 0f;

		float percent = 0;
		if ( SpeechBubble != null )
		{
			SpeechBubble.transform.localPosition = Util.instance.UbpToUsp( new Vector3(HealerFairy.transform.position.x + 0.05f, HealerFairy.transform.position.y + 0.15f,
			                                                                           HealerFairy.transform.position.z) );
			SpeechBubble.SetActive(true);
		}

		while ( time < 0.1f )
		{
			time += Time.deltaTime * DM.GameSpeed;
			percent = time / 0.1f;

			SpeechBubble.transform.localPosition = Util.instance.UbpToUsp( new Vector3(HealerFairy.transform.position.x + 0.05f, HealerFairy.transform.position.y + 0.11f,
				HealerFairy.transform.position.z) );
			if ( percent >= 1 )
			{
				percent = 1;
			}
			SpeechBubble.transform.localScale = new Vector3(percent, percent, 0);
			yield return null;
		}

		SpeechBubble.transform.localScale = new Vector3(1, 1, 0);

		time = 0;

		while ( time < 6f )
		{
			time += Time.deltaTime * DM.GameSpeed;

			SpeechBubble.transform.localPosition = Util.instance.UbpToUsp( new Vector3(HealerFairy.transform.position.x + 0.05f, HealerFairy.transform.position.y + 0.11f,
				HealerFairy.transform.position.z) );
			yield return null;
		}

		time = 0;

		while ( time < 0.1f )
		{
			time += Time.deltaTime * DM.GameSpeed;
			percent = time / 0.1f;

			SpeechBubble.transform.localPosition = Util.instance.UbpToUsp( new Vector3(HealerFairy.transform.position.x + 0.05f, HealerFairy.transform.position.y + 0.11f,
				HealerFairy.transform.position.z) );
			if ( percent >= 1 )
			{
				percent = 1;
			}
			SpeechBubble.transform.localScale = new Vector3(1 - percent, 1 - percent, 0);
			yield return null;
		}

		SpeechBubble.transform.localScale = new Vector3(0, 0, 0);
	}

	public void PackageBuyClick()
	{
		GameObject StorePopup = PopupManager.instance.CreatePopup(PopupType.StorePopup, PopupAddType.Overlap);
		StorePopup.GetComponent<StorePopup>().PackageTab();
	}

	/// <summary>
	/// Boss warning. Waits 0.5 divided by game speed in real seconds (0.25 at speed 2), pauses the
	/// game, slides both banner sprites to their mirrored x, unpauses after one second and rewinds
	/// the tweens half a second later. It counts real time because the game is paused during part
	/// of it.
	/// </summary>
	private IEnumerator BossSpriteReset()
	{
		if ( BossSpriteFlag )
		{
			yield break;
		}
		BossSpriteFlag = true;
		
		float SpeedBackup = DM.GameSpeed;
		float startTime = Time.realtimeSinceStartup;
		while ( true )
		{
			if ( (Time.realtimeSinceStartup - startTime) > 0.5f / DM.GameSpeed )
			{
				DM.GamePause(false);
				break;
			}
			
			yield return null;
		}
		DM.GamePause(true);
		// Tween targets mirror the current x across 0, so a sprite at x 400 travels to -400.
		m_TweenBossSprite1.from = new Vector3(m_TransformBossSprite1.localPosition.x,m_TransformBossSprite1.localPosition.y);
		m_TweenBossSprite1.to = new Vector3(-m_TransformBossSprite1.localPosition.x, m_TransformBossSprite1.localPosition.y);
		m_TweenBossSprite1.duration = m_TweenBossSprite1.duration;
		m_TweenBossSprite1.Play();

		m_TweenBossSprite2.from = new Vector3(m_TransformBossSprite2.localPosition.x, m_TransformBossSprite2.localPosition.y);
		m_TweenBossSprite2.to = new Vector3(-m_TransformBossSprite2.localPosition.x, m_TransformBossSprite2.localPosition.y);
		m_TweenBossSprite2.duration = m_TweenBossSprite1.duration;
		m_TweenBossSprite2.Play();
		
		startTime = Time.realtimeSinceStartup;
		while ( true )
		{
			if ( (Time.realtimeSinceStartup - startTime) > 1.0f  )
			{
				DM.GamePause(false);
				break;
			}
			
			yield return null;
		}
		
		startTime = Time.realtimeSinceStartup;
		while ( true )
		{
			if ( (Time.realtimeSinceStartup - startTime) > 0.5f )
			{
				BossReset();
				break;
			}
			
			yield return null;
		}

		BossSpriteFlag = false;
	}

	public void BossReset()
	{
		m_TweenBossSprite1.ResetToBeginning();
		m_TweenBossSprite2.ResetToBeginning();
	}

	/// <summary>
	/// Slides a banner from its current y to the reference rect's y, holds for WaitTime real
	/// seconds, plays it back and waits half a second more.
	/// </summary>
	private IEnumerator WaveStartSpriteReset(TweenPosition tweenPos, Transform spriteTrans, float WaitTime = 1.2f)
	{
		float SpeedBackup = DM.GameSpeed;
		float startTime = Time.realtimeSinceStartup;
		float DefaultY = spriteTrans.localPosition.y;

		tweenPos.from = new Vector3(0, DefaultY);
		tweenPos.to = new Vector3(0, mWaveStartDefaultRect.localPosition.y);
		tweenPos.duration = tweenPos.duration;
		tweenPos.Play();
		
		startTime = Time.realtimeSinceStartup;
		while ( true )
		{
			if ( (Time.realtimeSinceStartup - startTime) > WaitTime  )
			{
				break;
			}
			
			yield return null;
		}
		
		tweenPos.Play(false);
		
		startTime = Time.realtimeSinceStartup;
		while ( true )
		{
			if ( (Time.realtimeSinceStartup - startTime) > 0.5f )
			{
				break;
			}
			
			yield return null;
		}

	}



	/// <summary>
	/// Fades the lose banner in and out, hides the touch hints, closes the shutter, clears the
	/// field and hides the spot marker. A second later it reopens the shutter and sets END; all
	/// waits use real seconds.
	/// </summary>
	private IEnumerator WaveLoseSpriteReset(TweenAlpha tweenAlpha, float WaitTime = 1.2f)
	{
		float SpeedBackup = DM.GameSpeed;
		float startTime = Time.realtimeSinceStartup;

		tweenAlpha.duration = tweenAlpha.duration;
		tweenAlpha.Play();
		
		startTime = Time.realtimeSinceStartup;
		while ( true )
		{
			if ( (Time.realtimeSinceStartup - startTime) > WaitTime  )
			{
				break;
			}
			
			yield return null;
		}
		
		tweenAlpha.Play(false);
		
		startTime = Time.realtimeSinceStartup;
		while ( true )
		{
			if ( (Time.realtimeSinceStartup - startTime) > 0.8f )
			{
				break;
			}
			
			yield return null;
		}

		RightTouchObject[0].SetActive(false);
		RightTouchObject[1].SetActive(false);
		LeftTouchObject[0].SetActive(false);
		LeftTouchObject[1].SetActive(false);

		mTweenShutterSprite.Play();
		
		SoundManager.instance.PlayAfterStop(eSound.GarageDoor,false, 0.6f, 1f, 0.5f);
		ReadyBackground.SetActive(true);

		startTime = Time.realtimeSinceStartup;
		while ( true )
		{
			if ( (Time.realtimeSinceStartup - startTime) > 0.4f )
			{
				break;
			}
			
			yield return null;
		}
		
		DM.MonsterAllStop();
		DM.CoinAllDelete();
		DM.ItemAllDelete();
		DM.MonsterPoolClear();
		Util.instance.setPosition(HealerFairy, new Vector3(-2, 860, 1));
		Util.instance.setPosition(AttackerFairy, new Vector3(70, 1180, 0));
		Util.instance.setPosition(DM.HeroManager[0].gameObject, (Vector3)DM.HeroCurrentPosition[0]);
		ClickCharacterAnimation();


		eSpotPointState = DefineEnum.SpotPointState.End;
		SpotPointRenderer.color = new Color(1, 1, 1, 0);

		startTime = Time.realtimeSinceStartup;
		while ( true )
		{
			if ( (Time.realtimeSinceStartup - startTime) > 1f )
			{
				break;
			}
			
			yield return null;
		}

		mTweenShutterSprite.Play(false);
		
		SoundManager.instance.PlayAfterStop(eSound.GarageDoor,false, 0.6f, 1f, 0.5f);
		ReadyBackground.SetActive(false);
		mTweenShutterSprite.ResetToBeginning();
		DM.m_eGameState = GameState.END;
	}


	/// <summary>
	/// Makes the store tab active and shows the tab panel if it is hidden.
	/// </summary>
	public void GotoStore()
	{
		DataManager.instance.m_eActiveTabType = DefineEnum.ActiveTabType.Store;
		if ( DataManager.instance.m_bHideFlag )
		{
			ClickHideTab();
		}
	}

	/// <summary>
	/// Works only while DM.m_nFreeRevivalCount is 0 and raises it to 1, so a second call does
	/// nothing while the count stays above 0.
	/// </summary>
	public void FreeRevival()
	{
		if ( DM.m_nFreeRevivalCount == 0 )
		{
			DM.m_nFreeRevivalCount ++;
			DM.GameHeroDataInit();
			DM.m_eGameState = GameState.PLAY;
			DM.AttackHealActiveSetting(true);
			DM.HeroManager[0].Stat.CharacterState = DefineEnum.CharacterState.ATTACK;
			for ( int i = 0; i < DM.MonsterManager.Count; ++i )
			{
				DM.MonsterManager[i].RevivalStateReset();
			}
			
			RevivalButtonClickFlag = false;
			DM.GameLoseTreasureBoxFlag = false;
		}
	}


	/// <summary>
	/// Opens the community home through GLink, stops its widget from showing when the SDK unloads,
	/// and pauses the game.
	/// </summary>
	public void NaverCafeClick()
	{
		GLink.sharedInstance().executeHome();
		GLink.sharedInstance().setShowWidgetWhenUnloadSDK(false);
		DataManager.instance.GamePause(true);
	}

	/// <summary>
	/// Shows the continue overlay; the home button is offered only during PLAY.
	/// </summary>
	public void ContinueStart()
	{
		ContinueButton.SetActive(true);
		GoHomeButton.SetActive(DataManager.instance.m_eGameState == DefineEnum.GameState.PLAY);
        SoundManager.instance.SoundPlay(eSound.ButtonClick);
    }
    
    public void ContinueEndProcess()
    {
        ContinueButton.SetActive(false);
		GoHomeButton.SetActive(false);
		DataManager.instance.GamePause(false);
        SoundManager.instance.SoundPlay(eSound.ButtonClick);
        SoundManager.instance.SoundPlay(eSound.ButtonClick);
    }

    public void ClickComebackGoldButton()
    {
        SoundManager.instance.SoundPlay(eSound.ButtonClick);
        PopupManager.instance.CreatePopup(DefineEnum.PopupType.ComebackMoneyPopup, DefineEnum.PopupAddType.Overlap);
    }

    // 캐릭터 탭의 룬 버튼: 룬 레벨업 창을 연다.
    public void ClickRunePopup()
    {
        SoundManager.instance.SoundPlay(eSound.ButtonClick);
        PopupManager.instance.CreatePopup(DefineEnum.PopupType.RunePopup, DefineEnum.PopupAddType.Overlap);
    }
    
    /// <summary>
    /// The boss stage opens only from last wave 20; below that a toast explains instead.
    /// </summary>
    public void ClickBossStageButton()
    {
		if ( DM.m_nLastPlayWave < 20 )
		{
			PopupManager.instance.CreateToast( HDTextLanguage.TextManager.instance.GetText("BossLockText") );
		}
		else
		{
			PopupManager.instance.CreatePopup(DefineEnum.PopupType.BossStagePopup, DefineEnum.PopupAddType.Overlap);
			SoundManager.instance.SoundPlay(eSound.ButtonClick);
		}
    }


	/// <summary>
	/// Ignored while an escape is active, outside PLAY, or with the hero dead. Plus tickets are
	/// spent first when the skill is bought, and when they run out the labels switch to the normal
	/// ticket count. Without plus tickets, a normal ticket is used if any remain.
	/// </summary>
	public void EmergencyEscape()
	{
		if ( DM.mEmergencyFlag || DM.m_eGameState != DefineEnum.GameState.PLAY || DM.HeroManager[0].Stat.HP <= 0 )
		{
			return;
		}
		SoundManager.instance.SoundPlay(eSound.Sound_SkillUse);
		TutorialManager.instance.endTutorial();

		if ( DM.GetBuySkillType( SkillType.EmergencyNormal ) && DM.EmergencyEscapePlusTicket > 0 )
		{
			DM.UseEmergencyEscapeTicket(1);
			DM.EmergencyEscape();

			EmergencyEscapeLabel.text = HDTextLanguage.TextManager.instance.GetText("SkillEmergencyEscapePlusText");
			EmergencyMoneyCountLabel.text = "x"+DM.EmergencyEscapePlusTicket;

			EmergencyEscapeLock.SetActive(DM.EmergencyEscapeTicket == 0 && DM.EmergencyEscapePlusTicket == 0);

			if ( DM.EmergencyEscapePlusTicket == 0 )
			{
				EmergencyEscapeLabel.text = HDTextLanguage.TextManager.instance.GetText("SkillEmergencyEscapeText");
				EmergencyMoneyCountLabel.text = "x"+DM.EmergencyEscapeTicket;
			}

			EffectManager.instance.PlayEffect(DefineEnum.EffectType.SkillDefenceUp, DataManager.instance.HeroManager[0].transform, DataManager.instance.HeroManager[0].transform );
		}
		else if ( DM.EmergencyEscapeTicket > 0 )
		{
			DM.UseEmergencyEscapeTicket(1);
			DM.EmergencyEscape();
			EmergencyEscapeLabel.text = HDTextLanguage.TextManager.instance.GetText("SkillEmergencyEscapeText");
			EmergencyMoneyCountLabel.text = "x"+DM.EmergencyEscapeTicket;
			EmergencyEscapeLock.SetActive(DM.EmergencyEscapeTicket == 0);
		}
	}

	/// <summary>
	/// Drives the target marker over the nearest monster. None waits for an on-screen monster;
	/// Start fades in over 0.15 unscaled seconds; Ing follows the target or glides to a new one;
	/// End fades out over 0.15 seconds and returns to None. Outside PLAY the marker is only made
	/// invisible.
	/// </summary>
	public void SpotPointProcess()
	{
		if ( DM.m_eGameState != DefineEnum.GameState.PLAY )
		{
			SpotPointRenderer.color = new Color(1, 1, 1, 0);
			return;
		}

		switch( eSpotPointState )
		{
		case DefineEnum.SpotPointState.None:

			if ( ScreenInMonster )
			{
				eSpotPointState = DefineEnum.SpotPointState.Start;
			}

			break;
		case DefineEnum.SpotPointState.Start:

			fSpotOnTime += Time.deltaTime;
			fSpotOnPercent = fSpotOnTime / 0.15f;
			SpotPointRenderer.color = new Color(1, 1, 1, fSpotOnPercent);


			if ( ScreenInMonster )
			{
				MonsterObject tmpObject = DM.GetNearMonsterObject();

				// With no nearest monster the marker goes to local (10, 10); it always sits 0.1
				// above its target.
				Vector3 tmpLocation = new Vector3(10, 10, 0);
				if ( tmpObject != null )
				{
					tmpLocation = tmpObject.transform.localPosition;
				}
				tmpLocation.y += 0.1f;

				SpotPointTrans.localPosition = tmpLocation;
			}
			

			if ( fSpotOnPercent >= 1 )
			{
				SpotPointRenderer.color = new Color(1, 1, 1, 1);
				fSpotOnTime = 0f;
				fSpotOnPercent = 0f;
				eSpotPointState = DefineEnum.SpotPointState.Ing;
			}

			DM.mSpotPointMoveFlag = true;
			break;
		case DefineEnum.SpotPointState.Ing:

			if ( DM.m_eGameState != DefineEnum.GameState.PLAY )
			{
				eSpotPointState = DefineEnum.SpotPointState.End;
			}
			else if ( DM.mSpotPointMoveFlag == false )
			{
				if ( !bSpotPointMovingFlag )
				{
					bSpotPointMovingFlag = true;
					StartCoroutine(SpotMovingCo());
				}
			}
			else
			{
				if ( ScreenInMonster )
				{
					Vector3 tmpLocation = new Vector3(10, 10, 0);
					if ( DM.GetNearMonsterObject() != null )
					{
						tmpLocation = DM.GetNearMonsterObject().transform.localPosition;
					}
					tmpLocation.y += 0.1f;
					SpotPointTrans.localPosition = tmpLocation;
				}
				else
				{
					eSpotPointState = DefineEnum.SpotPointState.End;
				}
			}
			break;
		case DefineEnum.SpotPointState.End:
			fSpotOnTime += Time.deltaTime;
			fSpotOnPercent = fSpotOnTime / 0.15f;
			SpotPointRenderer.color = new Color(1, 1, 1, 1 - fSpotOnPercent);
			if ( fSpotOnPercent >= 1 )
			{
				SpotPointRenderer.color = new Color(1, 1, 1, 0);
				fSpotOnTime = 0f;
				fSpotOnPercent = 0f;
				eSpotPointState = DefineEnum.SpotPointState.None;
			}
			break;
		}
	}

	/// <summary>
	/// Moves the marker in user coordinates over 0.15 game-speed-scaled seconds, recomputing the
	/// gap to the nearest monster each frame so it tracks a moving target. It ends early if no
	/// monster remains, and at the end it always sets the move flag and releases the guard.
	/// </summary>
	private IEnumerator SpotMovingCo()
	{
		Vector3 StartLocation = Util.instance.UnityToUserPosition(SpotPointTrans.localPosition);

		if ( DM.GetNearMonsterObject() == null )
		{
			DM.mSpotPointMoveFlag = true;
			bSpotPointMovingFlag = false;
			yield break;
		}

		Vector3 ArrivalLocation = Util.instance.UnityToUserPosition(
			new Vector3(DM.GetNearMonsterObject().transform.localPosition.x, DM.GetNearMonsterObject().transform.localPosition.y + 0.08f, DM.GetNearMonsterObject().transform.localPosition.z));

		Vector3 Gap = ArrivalLocation - StartLocation;
		Vector3 acc = Vector3.zero;

		float StartTime = 0f;
		float percent = 0f;
		while ( true )
		{
			StartTime += Time.deltaTime * DM.GameSpeed;
			percent = StartTime / 0.15f;
			if ( percent >= 1 )
			{
				SpotPointTrans.localPosition = Util.instance.UserToUnityPosition( new Vector3(StartLocation.x + Gap.x, StartLocation.y + Gap.y, StartLocation.z));
				break;
			}

			if ( DM.GetNearMonsterObject() != null )
			{
				Gap = Util.instance.UnityToUserPosition(
					new Vector3(DM.GetNearMonsterObject().transform.localPosition.x, DM.GetNearMonsterObject().transform.localPosition.y + 0.08f, 0)) - StartLocation;
				acc = percent * Gap;
				SpotPointTrans.localPosition = Util.instance.UserToUnityPosition( new Vector3(StartLocation.x + acc.x, StartLocation.y + acc.y, StartLocation.z));
			}
			else
			{
				break;
			}

			yield return null;
		}

		DM.mSpotPointMoveFlag = true;
		bSpotPointMovingFlag = false;
	}

	/// <summary>
	/// Aligns the world map on the page of the last cleared wave. Pages are 716 units wide and hold
	/// ten stages, so cleared wave 24 gives page 2 at x -1432. It fills the four cells with pages 0
	/// to 3, shifts cells forward one page at a time until the window reaches that page, then
	/// initializes the three stage missions.
	/// </summary>
	public void WorldMapInit()
	{
		// 일단 이전 웨이브의 스테이지 이펙트를 지운다.
		DM.WorldMapStageSelectSpriteReset();

		int nowClearWave = 0;

		// The cleared wave is two below the last played wave at the open limit and one below it
		// otherwise; a last wave of 25 under the limit gives 24.
		if ( CommonHeader.OpenLimitStage <= DM.m_nLastPlayWave )
		{
			nowClearWave = DM.m_nLastPlayWave - 2;
		}
		else
		{
			nowClearWave = DM.m_nLastPlayWave - 1;
		}

		WorldMapViewIndex = nowClearWave / 10;

		WorldmapTrans.localPosition = new Vector3(-716 * WorldMapViewIndex, WorldmapTrans.localPosition.y, WorldmapTrans.localPosition.z);
		WorldmapPanel.clipOffset = new Vector2(716 * WorldMapViewIndex, 0);

		for ( int i = 0; i < 4; ++i )
		{
			for ( int j = 0; j < 10; ++j )
			{
				// With CellIndex at its starting value of 2, cell i gets stages i × 10 + 1 to i ×
				// 10 + 10, so cell 1 holds stages 11 to 20.
				WorldmapStageCell[(CellIndex-2 + i) % 4].StageObjects[j].StageInit( j+1 + i * 10);
			}

			if ( WorldMapViewIndex <= 1 && i == 0 )
			{
				WorldmapStageCell[i].PrevNextWorldObjects[0].SetActive(false);
			}
			else
			{
				WorldmapStageCell[i].PrevNextWorldObjects[0].SetActive(true);
			}

			WorldmapStageCell[i].PrevNextWorldLabels[0].text = "1-"+(CellIndex-2 + i);
			WorldmapStageCell[i].PrevNextWorldLabels[1].text = "1-"+(CellIndex + i);
		}

		// The division happens first, on integers: an open limit of 205 gives 20 pages, or 14320
		// units.
		MaxScrollSize = CommonHeader.OpenLimitStage / 10 * 716;

		// Moves the leftmost cell one window to the right WorldMapViewIndex - 1 times, stopping at
		// MaxScrollSize. Each move loads page CellIndex + 2 and advances CellIndex.
		for ( int i = 0; i < WorldMapViewIndex-1; ++i )
		{
			StageCell nextCell = WorldmapStageCell[(CellIndex-2) % 4];
			Vector3 pos = nextCell.CellTrans.localPosition;
			pos.x += 716 * 4;

			if ( pos.x >= MaxScrollSize )
			{
				break;
			}

			nextCell.CellTrans.localPosition = pos;

			for ( int j = 0; j < nextCell.StageObjects.Length; ++j )
			{
				nextCell.StageObjects[j].StageInit( j+1 + (CellIndex+2) * 10);
			}
			CellIndex++;
			// On the cell made last before the open limit, the next-world arrow is hidden.
			if ( CellIndex == CommonHeader.OpenLimitStage / 10 - 2 )
			{
				nextCell.PrevNextWorldObjects[0].SetActive(true);
				nextCell.PrevNextWorldObjects[1].SetActive(false);
			}
			else
			{
				nextCell.PrevNextWorldObjects[0].SetActive(true);
				nextCell.PrevNextWorldObjects[1].SetActive(true);
			}

			nextCell.PrevNextWorldLabels[0].text = (Mathf.CeilToInt( CellIndex / ( CommonHeader.WorldGap / 10))+1) + "-" + ( (CellIndex) % 5 + 1);
			nextCell.PrevNextWorldLabels[1].text = (Mathf.CeilToInt( (CellIndex+2) / ( CommonHeader.WorldGap / 10))+1) + "-" + ( (CellIndex+2) % 5 + 1);
		}

		StageMissionObjects[0].StageMissionInit( 0, nowClearWave );
		StageMissionObjects[1].StageMissionInit( 1, nowClearWave );
		StageMissionObjects[2].StageMissionInit( 2, nowClearWave );
	}

	/// <summary>
	/// Recycles one of the four cells per frame as the map scrolls. Past -(CellIndex × 716), the
	/// leftmost cell moves 2864 units right and loads page CellIndex + 2; at CellIndex 2 that is
	/// stages 41 to 50, and CellIndex becomes 3. Scrolling back past -(CellIndex - 1) × 716 moves
	/// the rightmost cell left and loads page CellIndex - 3, so CellIndex 3 reloads stages 1 to 10
	/// and returns to 2.
	/// </summary>
	private void WorldmapUpdate()
	{
		if ( WorldmapTrans.localPosition.x < -(CellIndex * 716) )
		{
			StageCell nextCell = WorldmapStageCell[(CellIndex-2) % 4];
			Vector3 pos = nextCell.CellTrans.localPosition;

			pos.x += 716 * 4;

			// Stops at MaxScrollSize, so no cell is placed beyond the open pages.
			if ( pos.x >= MaxScrollSize )
			{
				return;
			}

			nextCell.CellTrans.localPosition = pos;

			for ( int i = 0; i < nextCell.StageObjects.Length; ++i )
			{
				nextCell.StageObjects[i].StageInit( i+1 + (CellIndex+2) * 10);
			}
			CellIndex++;
			if ( CellIndex == CommonHeader.OpenLimitStage / 10 - 2 )
			{
				nextCell.PrevNextWorldObjects[0].SetActive(true);
				nextCell.PrevNextWorldObjects[1].SetActive(false);
			}
			else
			{
				nextCell.PrevNextWorldObjects[0].SetActive(true);
				nextCell.PrevNextWorldObjects[1].SetActive(true);
			}

			nextCell.PrevNextWorldLabels[0].text = (Mathf.CeilToInt( CellIndex / ( CommonHeader.WorldGap / 10))+1) + "-" + ( (CellIndex) % 5 + 1);
			nextCell.PrevNextWorldLabels[1].text = (Mathf.CeilToInt( (CellIndex+2) / ( CommonHeader.WorldGap / 10))+1) + "-" + ( (CellIndex+2) % 5 + 1);
		}
		else if (CellIndex > 2)
		{
			if ( WorldmapTrans.localPosition.x > -(CellIndex - 1) * 716 )
			{
				StageCell nextCell = WorldmapStageCell[(CellIndex+1) % 4];
				Vector3 pos = nextCell.CellTrans.localPosition;

				pos.x -= 716 * 4;

				nextCell.CellTrans.localPosition = pos;

				for ( int i = 0; i < nextCell.StageObjects.Length; ++i )
				{
					nextCell.StageObjects[i].StageInit( i+1 + (CellIndex-3) * 10);
				}
				
				CellIndex--;
				if ( CellIndex == 2 )
				{
					nextCell.PrevNextWorldObjects[0].SetActive(false);
					nextCell.PrevNextWorldObjects[1].SetActive(true);
				}
				else
				{
					nextCell.PrevNextWorldObjects[0].SetActive(true);
					nextCell.PrevNextWorldObjects[1].SetActive(true);
				}

				nextCell.PrevNextWorldLabels[0].text = (Mathf.CeilToInt( (CellIndex-3) / ( CommonHeader.WorldGap / 10))+1) + "-" + ( (CellIndex-3) % 5 + 1);
				nextCell.PrevNextWorldLabels[1].text = (Mathf.CeilToInt( (CellIndex-1) / ( CommonHeader.WorldGap / 10))+1) + "-" + ( (CellIndex-1) % 5 + 1);
			}
		}
	}

	/// <summary>
	/// Ignored while a page move is running, because MoveWorldPage disables the centering component
	/// until it finishes.
	/// </summary>
	public void ClickPrevWorldMap()
	{
		if ( !WorldMapScrollCenterOn.enabled )
		{
			return;
		}
		SoundManager.instance.SoundPlay(eSound.ButtonClick);
		StartCoroutine(MoveWorldPage(true));
	}

	/// <summary>
	/// Same guard as ClickPrevWorldMap, moving toward higher pages.
	/// </summary>
	public void ClickNextWorldMap()
	{
		if ( !WorldMapScrollCenterOn.enabled )
		{
			return;
		}
		SoundManager.instance.SoundPlay(eSound.ButtonClick);
		StartCoroutine(MoveWorldPage(false));
	}

	/// <summary>
	/// Slides the map one 716-unit page over 0.2 real seconds, keeping the panel's clip offset
	/// equal to minus the map x, then snaps to the exact page. prev moves toward lower pages, which
	/// means larger x. The lock object is shown during the slide.
	/// </summary>
	public IEnumerator MoveWorldPage(bool prev)
	{
		WorldMapScrollCenterOn.enabled = false;
		WorldMapScrollLockObject.SetActive(true);
		float moveTime = 0f;
		float percent = 0f;

		float movePosition = 716;
		float defualtX = WorldmapTrans.localPosition.x;

		if ( prev )
		{
			movePosition *= -1;
		}

		moveTime = Time.realtimeSinceStartup;
		while ( true )
		{
			percent = (Time.realtimeSinceStartup - moveTime) / 0.2f;

			if ( percent >= 1 )
			{
				break;
			}

			WorldmapTrans.localPosition = new Vector3(defualtX - movePosition * percent, WorldmapTrans.localPosition.y, WorldmapTrans.localPosition.z);
			WorldmapPanel.clipOffset = new Vector2( WorldmapTrans.localPosition.x * -1, 0);

			yield return null;
		}

		WorldmapTrans.localPosition = new Vector3(defualtX - movePosition, WorldmapTrans.localPosition.y, WorldmapTrans.localPosition.z);
		WorldmapPanel.clipOffset = new Vector2( WorldmapTrans.localPosition.x * -1, 0);
		WorldMapScrollCenterOn.enabled = true;
		WorldMapScrollLockObject.SetActive(false);
	}

	/// <summary>
	/// Claims the daily reward once: sends the request, shows the indicator, clears the flag and
	/// hides the button. Past wave 10 it also opens the review popup, once.
	/// </summary>
	public void ClickConnetReward()
	{
		if ( DataManager.instance.mTodayRewardFlag )
		{
			Web_GetAutoReward web = new Web_GetAutoReward();
			NetworkManager.instance.Web_Request( web );
			Indicator.instance.SetIndicator(true);
			DataManager.instance.mTodayRewardFlag = false;
			ConnectButtonObject.SetActive(false);

			if ( !DataManager.instance.bReviewPopupCompleteFlag && DataManager.instance.m_nLastPlayWave > 10 )
			{
				PopupManager.instance.CreatePopup( DefineEnum.PopupType.ReviewPopup, DefineEnum.PopupAddType.Overlap);
				DataManager.instance.bReviewPopupCompleteFlag = true;
			}

		}
	}
	
	/// <summary>
	/// Starts a wave from the lobby by entering SingleLoadingFadeIn, and ends any running tutorial.
	/// </summary>
	public void ClickPlayStart()
	{
		ReadyBackground.SetActive(true);
		DM.m_eGameState = GameState.SingleLoadingFadeIn;
		TutorialManager.instance.endTutorial();
	}

	public void ClickGamePause()
	{
		ContinueStart();
		DM.GamePause(true);
		SoundManager.instance.SoundPlay(eSound.ButtonClick);
	}

	public void ClickCharacterAnimation()
	{
		Util.instance.PlaySpineAnimation(DM.HeroManager[0].AnimationObject, "running", false, 1f);
		Util.instance.PlaySpineAnimation(HealerFairyAnimation, "running", false, 1f);
	}

	/// <summary>
	/// Gives up the run: sets hero HP to 0 and the state to DYING, closes the pause overlay,
	/// unpauses and sets mBossGiveUp.
	/// </summary>
	public void ClickGoHome()
	{
		DM.HeroManager[0].Stat.HP = 0;
		DM.HeroManager[0].Stat.CharacterState = DefineEnum.CharacterState.DYING;

		ContinueButton.SetActive(false);
		GoHomeButton.SetActive(false);
		DataManager.instance.GamePause(false);

		DM.mBossGiveUp = true;
		
		SoundManager.instance.SoundPlay(eSound.ButtonClick);
	}

	/// <summary>
	/// Lobby flicker cycle: after 10 dark seconds the light shows for 0.6, goes off for 0.2,
	/// flashes for 0.05, then stays off another second before the 10-second wait starts again.
	/// </summary>
	private void LightEffectUpdate()
	{
		LightUpdateTime += Time.deltaTime;

		switch( LightUpdateIndex )
		{
		case 0:
			if( LightUpdateTime >= 10f )
			{
				BackgroundLightEffect.SetActive(true);
				LightUpdateIndex++;
				LightUpdateTime = 0;
			}
			break;
		case 1:
			if ( LightUpdateTime >= 0.6f )
			{
				BackgroundLightEffect.SetActive(false);
				LightUpdateIndex++;
				LightUpdateTime = 0f;
			}
			break;
		case 2:
			if ( LightUpdateTime >= 0.2f )
			{
				BackgroundLightEffect.SetActive(true);
				LightUpdateIndex++;
				LightUpdateTime = 0f;
			}
			break;
		case 3:
			if ( LightUpdateTime >= 0.05f )
			{
				BackgroundLightEffect.SetActive(false);
				LightUpdateIndex++;
				LightUpdateTime = 0f;
			}
			break;
		case 4:
			if( LightUpdateTime >= 1f )
			{
				LightUpdateIndex = 0;
				LightUpdateTime = 0f;
			}
			break;

		}
	}

	/// <summary>
	/// Starts a background colour blend only when the centered cell's first stage differs from the
	/// last one seen.
	/// </summary>
	private void OnCenterCallback(GameObject go)
	{
		if ( go.GetComponent<StageCell>().StageObjects[0].mStageIndex != StageBackgroundIndexBackup )
		{
			StageBackgroundIndexBackup = go.GetComponent<StageCell>().StageObjects[0].mStageIndex;

			StartCoroutine(ChangeBackgroundColor());
		}
	}
	/// <summary>
	/// Blends the world map and mission backgrounds to the palette colour over 0.15 unscaled
	/// seconds. The palette entry is ((first stage - 1) / 50) % 10, so stage 101 uses entry 2 and
	/// stage 501 wraps to 0.
	/// </summary>
	private IEnumerator ChangeBackgroundColor()
	{
		float ChangeTime = 0;

		Color nowColor = WorldMapBackground.color;


		NowBackgroundColor = EvriRen.Util.hexToColor( CommonHeader.WorldmapBackColor[( ( (StageBackgroundIndexBackup-1) / 50) ) % 10] );

		Vector3 Gap = new Vector3(NowBackgroundColor.r - nowColor.r, NowBackgroundColor.g - nowColor.g, NowBackgroundColor.b - nowColor.b);

		while ( true )
		{
			ChangeTime += Time.deltaTime;

			float percent = ChangeTime / 0.15f;

			if ( percent >= 1 )
			{
				break;
			}

			WorldMapBackground.color = new Color( nowColor.r + percent * Gap.x, nowColor.g + percent * Gap.y, nowColor.b + percent * Gap.z );

			for ( int i = 0; i < 3; ++i )
			{
				StageMissionObjects[i].MissionBackgroundSprite.color = WorldMapBackground.color;
			}

			yield return null;
		}

		WorldMapBackground.color = NowBackgroundColor;
		
		for ( int i = 0; i < 3; ++i )
		{
			StageMissionObjects[i].MissionBackgroundSprite.color = WorldMapBackground.color;
		}
	}

	/// <summary>
	/// In PLAY, advances each unlocked drone's timer and, once it reaches that drone's
	/// DroneAttackTime while a monster is on screen, fires and resets it to 0. Locked drones keep
	/// their timers. The last argument is true for drones 0 to 2.
	/// </summary>
	private void MiniDroneUpdate(float PlusTime)
	{
		if ( DM.m_eGameState != DefineEnum.GameState.PLAY )
		{
			return;
		}

		for ( int i = 0; i < AutoBonusMissileTimes.Length; ++i )
		{
			if ( DM.GetMiniDroneUnlockFlag((MiniDroneType)i) )
			{
				AutoBonusMissileTimes[i] += PlusTime;
			}
			else
			{
				continue;
			}

			if ( ( ScreenInMonster ) && DM.HeroManager[0].Stat.HP >= 0 && AutoBonusMissileTimes[i] >= CommonHeader.DroneAttackTime[i] )
			{
				DM.CreateMiniDroneMissile( new Vector3(MiniDroneObjects[i].transform.localPosition.x, MiniDroneObjects[i].transform.localPosition.y, 0), i, (i < 3));
				AutoBonusMissileTimes[i] = 0;
			}
		}
	}

	/// <summary>
	/// Opens the mission popup and plays the click sound.
	/// </summary>
	public void ClickMissionPopup()
	{
		PopupManager.instance.CreatePopup(DefineEnum.PopupType.MissionPopup, DefineEnum.PopupAddType.Overlap);
		SoundManager.instance.SoundPlay(eSound.ButtonClick);
	}

	/// <summary>
	/// Draws random package types and stops at the first one whose conditions hold, or at an
	/// unlisted type. TriedFlags sets one bit per drawn type, so with three types the loop ends
	/// once the mask reaches 0b111, which is 7. If nothing qualifies it returns with no popup;
	/// otherwise the popup shows the last drawn type.
	/// </summary>
	private void PackagePopupProcess()
	{
		int LandNum = 0;

		bool PopupOpenFlag = true;
		// 모든 종류를 한 번씩은 뽑아 보고도 맞는 것이 없으면 권하지 않는다.
		int TriedFlags = 0;
		while ( PopupOpenFlag && TriedFlags != (1 << (int)PackagePopupType.Max) - 1 )
		{
			LandNum = UnityEngine.Random.Range(0, (int)PackagePopupType.Max);
			TriedFlags |= 1 << LandNum;
			switch( (PackagePopupType)LandNum )
			{
			case PackagePopupType.AttackPackage1:
				if ( DM.isEquipUpgradePossible(EquipmentType.Weapon, 3) && DM.isEquipUpgradePossible(EquipmentType.Helmet, 3) )
				{
					PopupOpenFlag = false;
				}
				break;
			case PackagePopupType.AttackPackage2:
				if ( DM.isEquipUpgradePossible(EquipmentType.Weapon, 10) && DM.isEquipUpgradePossible(EquipmentType.Helmet, 10) )
				{
					PopupOpenFlag = false;
				}
				break;
			case PackagePopupType.AttackPackage3:
				if ( DM.isEquipUpgradePossible(EquipmentType.Weapon, 20) && DM.isEquipUpgradePossible(EquipmentType.Helmet, 20) )
				{
					PopupOpenFlag = false;
				}
				break;
			case PackagePopupType.DefPackage1:
				if ( DM.isEquipUpgradePossible(EquipmentType.Armor, 3) && DM.isEquipUpgradePossible(EquipmentType.Shield, 3) )
				{
					PopupOpenFlag = false;
				}
				break;
			case PackagePopupType.DefPackage2:
				if ( DM.isEquipUpgradePossible(EquipmentType.Armor, 10) && DM.isEquipUpgradePossible(EquipmentType.Shield, 10) )
				{
					PopupOpenFlag = false;
				}
				break;
			case PackagePopupType.DefPackage3:
				if ( DM.isEquipUpgradePossible(EquipmentType.Armor, 20) && DM.isEquipUpgradePossible(EquipmentType.Shield, 20)  )
				{
					PopupOpenFlag = false;
				}
				break;
			case PackagePopupType.GrowPackage1:
				if ( DM.isEquipUpgradePossible(EquipmentType.Weapon, 20)  && DM.isEquipUpgradePossible(EquipmentType.Helmet, 20)  && DM.isEquipUpgradePossible(EquipmentType.Armor, 20)  && DM.isEquipUpgradePossible(EquipmentType.Shield, 20) )
				{
					PopupOpenFlag = false;
				}
				break;
			case PackagePopupType.GrowPackage2:
				if ( DM.isEquipUpgradePossible(EquipmentType.Weapon, 30)  && DM.isEquipUpgradePossible(EquipmentType.Helmet, 30)  && DM.isEquipUpgradePossible(EquipmentType.Armor, 30)  && DM.isEquipUpgradePossible(EquipmentType.Shield, 30) )
				{
					PopupOpenFlag = false;
				}
				break;
			case PackagePopupType.GrowPackage3:
				if ( DM.isEquipUpgradePossible(EquipmentType.Weapon, 40)  && DM.isEquipUpgradePossible(EquipmentType.Helmet, 40)  && DM.isEquipUpgradePossible(EquipmentType.Armor, 40)  && DM.isEquipUpgradePossible(EquipmentType.Shield, 40) )
				{
					PopupOpenFlag = false;
				}
				break;
			case PackagePopupType.DronePackage1:
				if ( DataManager.instance.GetFairyPackageBuyPossible() )
				{
					PopupOpenFlag = false;
				}
				break;
			case PackagePopupType.DronePackage2:
				if( DataManager.instance.GetFairyPackage2BuyPossible() )
				{
					PopupOpenFlag = false;	
				}
				break;
			default:
				PopupOpenFlag = false;
				break;
			}
		}
		if ( PopupOpenFlag )
			return;

		GameObject PackagePopup = PopupManager.instance.CreatePopup(DefineEnum.PopupType.PackagePopup, DefineEnum.PopupAddType.Overlap);
		PackagePopup.GetComponent<PackagePopup>().PackageSetting( (PackagePopupType)LandNum );
	}

	/// <summary>
	/// Only a successful registration starts the ranking display.
	/// </summary>
	public void RankingCallback( bool bResult )
	{
		if ( bResult )
		{
			StartCoroutine(NormalRankingRefreshCo(DefineEnum.GameMode.Single));
		}
	}

	/// <summary>
	/// Unless first is true, the navigator is snapped back with a near-zero duration before the
	/// ranking request is sent.
	/// </summary>
	public void Rankingrefresh( bool first = false )
	{
		if( !first )
		{
			StageRankingNavigatorTP.duration = 0.01f;
			StageRankingNavigatorTP.Play(false);
			StageRankingNavigatorTP.ResetToBeginning();
		}

		NetworkManager.instance.Web_Request( new Web_RegistNormalRanking( RankingCallback ), true );
	}

	/// <summary>
	/// Shows the single-mode rank change. The previous value in DM.mBestRanking is compared with
	/// DM.mNowRanking, which then replaces it. After 4 seconds the navigator slides in. A lower
	/// number than before shows a red up arrow with the gain (120 to 100 shows ▲20), a higher
	/// number shows a blue down arrow, and no previous value or no change shows a dash.
	/// </summary>
	private IEnumerator NormalRankingRefreshCo(DefineEnum.GameMode eMode)
	{
		float WaitTime = 0f;
		float percent = 0f;
		int best = 0;
		int now = 0;

		switch( eMode )
		{
		case GameMode.Single:
			best = DM.mBestRanking;
			now = DM.mNowRanking;

			StageRankingTitleLabel.text = HDTextLanguage.TextManager.instance.GetText("DungeonRankText");
			DM.mBestRanking = DM.mNowRanking;
			break;
		}
		
		

		while (true)
		{
			WaitTime += Time.deltaTime;
			if ( WaitTime >= 4f )
			{
				break;
			}
			
			yield return null;
		}
		
		StageRankingNavigatorTP.duration = 0.5f;
		StageRankingNavigatorTP.from = new Vector3(-LoadingTweenPos[0].gameObject.GetComponent<UISprite>().width - StageRankingNavigatorTP.gameObject.GetComponent<UISprite>().width,
		                                           StageRankingNavigatorTP.gameObject.transform.localPosition.y, 0);
		StageRankingNavigatorTP.to = new Vector3(-LoadingTweenPos[0].gameObject.GetComponent<UISprite>().width,
		                                         StageRankingNavigatorTP.gameObject.transform.localPosition.y, 0);
		
		StageRankingNavigatorTP.Play();
		
		Debug.Log("best : " + best);
		Debug.Log("now : " + now);
		
		if ( best == 0 )
		{
			StageRankingNavigatorLabel.text = string.Format("{0:#,##0} ({1})", now, "-");
		}
		else
		{
			if ( best - now > 0 )
			{
				StageRankingNavigatorLabel.text = string.Format("{0:#,##0} ([FF0000]▲{1:#,##0}[-])", now, best - now) ; 
			}
			else if ( best == now )
			{
				StageRankingNavigatorLabel.text = string.Format("{0:#,##0} ({1})", now, "-");
			}
			else
			{
				StageRankingNavigatorLabel.text = string.Format("{0:#,##0} ([0000FF]▼{1:#,##0}[-])", now, now - best) ; 
			}
		}
		

		
		
		
		
		WaitTime = 0f;
		while (true)
		{
			WaitTime += Time.deltaTime;
			if ( WaitTime >= 1f )
			{
				break;
			}
			
			yield return null;
		}
		
		
		// When the rank changed, the label flips about its x axis, its text is set again at the
		// turn, it flips back, and the rotation finally returns to zero.
		if ( best != 0 && best - now > 0 )
		{
			WaitTime = 0f;
			while (true)
			{
				WaitTime += Time.deltaTime;
				percent = WaitTime / 0.7f;

				if ( percent >= 0.7f )
				{
					break;	
				}
	
				StageRankingNavigatorLabel.transform.localRotation = Quaternion.Euler( 90 * percent, 0, 0);
	
				yield return null;
			}
	
			
			StageRankingNavigatorLabel.transform.localRotation = Quaternion.Euler( 90, 0, 0);
			StageRankingNavigatorLabel.text = string.Format("{0:#,##0} ([FF0000]▲{1:#,##0}[-])", now, best - now) ;
			
			WaitTime = 0f;
			while (true)
			{
				WaitTime += Time.deltaTime;
				percent = WaitTime / 0.7f;
				
				if ( percent >= 0.7f )
				{
					break;	
				}
				
				StageRankingNavigatorLabel.transform.localRotation = Quaternion.Euler( 90 - 90 * percent, 0, 0);
				
				yield return null;
			}
		}
		else if ( best != 0 && now - best > 0 )
		{
			WaitTime = 0f;
			while (true)
			{
				WaitTime += Time.deltaTime;
				percent = WaitTime / 0.7f;
				
				if ( percent >= 0.7f )
				{
					break;	
				}
				
				StageRankingNavigatorLabel.transform.localRotation = Quaternion.Euler( 90 * percent, 0, 0);
				
				yield return null;
			}
			
			
			StageRankingNavigatorLabel.transform.localRotation = Quaternion.Euler( 90, 0, 0);
			StageRankingNavigatorLabel.text = string.Format("{0:#,##0} ([0000FF]▼{1:#,##0}[-])", now, now - best) ;
			
			WaitTime = 0f;
			while (true)
			{
				WaitTime += Time.deltaTime;
				percent = WaitTime / 0.7f;
				
				if ( percent >= 0.7f )
				{
					break;	
				}
				
				StageRankingNavigatorLabel.transform.localRotation = Quaternion.Euler( 90 - 90 * percent, 0, 0);
				
				yield return null;
			}
			
		}
		
		StageRankingNavigatorLabel.transform.localRotation = Quaternion.Euler( 0, 0, 0);
	}

}
