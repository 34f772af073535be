/*
 * Holds the game's shared runtime state in one MonoBehaviour that the rest of the code reaches
 * through a lazily created static instance. Wave, boss, mission-counter, currency and timer values
 * live in SecValue wrapper fields, and matching properties read and write each wrapper's Value, so
 * callers work with plain int, long and float. Data tables are held as lists and dictionaries,
 * object pools pair a list with an integer cursor, and UI, sound and flow flags are plain public
 * fields. Parameterless events let other parts of the game subscribe to skill, wave, super-attack,
 * achievement-title and special-mission refreshes, and the fairy methods at the end index
 * four-slot ability arrays by enum.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization;           // 바이너리 Serialize 사용을 위해
using System.Runtime.Serialization.Formatters.Binary;
using EvriRen;


public partial class DataManager : MonoBehaviour
{
    
    // instance 변수
    private static DataManager _instance; //instance  

    //단일체용 접속자
    public static DataManager instance
    {
        // Resolves the singleton on demand. A cached reference is returned as is; otherwise the
        // scene is searched, and if that finds nothing a new host object is built, so a read of
        // instance does not return null. Unity overloads == for destroyed objects, so a cached
        // component whose GameObject was destroyed compares equal to null and triggers a fresh
        // lookup.
        get
        {
            //private DataManager( )를 public으로 생성하면 직감적으로 변수명으로 속일수 있다.
            if (_instance == null)
            {
                // FindObjectOfType scans the loaded scene objects, so it runs only while nothing
                // is cached. Like other Unity API calls, it must run on the main thread.
                _instance = FindObjectOfType(typeof(DataManager)) as DataManager;
                if (_instance == null)
                {
                    // Reached only when no DataManager component exists in the loaded scenes. The
                    // new object is named after the class.
                    GameObject go = new GameObject ("DataManager");
                    // Keeps the newly created host alive across scene loads, so the state held in
                    // these fields survives. A DataManager found by the scene search above is not
                    // marked by this getter.
                    DontDestroyOnLoad(go);
                    // AddComponent returns the new component, and caching it lets later reads skip
                    // both lookups. Unity runs the component's Awake inside this AddComponent
                    // call.
                    _instance = go.AddComponent<DataManager>();
                }
            }
            
            return _instance;
        }
    }
    static string m_sFileDataEncryptionKeyUpVerion = "ENCRYPTION_KEY_PLACEHOLDER"; // 업버전 시 파일 암호화를 위한 키.

    public List<MonsterObject> MonsterManager;
    public List<MonsterObject> MonsterAttackList;

    public List<HeroObject> HeroManager;

    /// <summary>
    /// Each SecValue field is paired with a plain property in the accessor region, and game code
    /// goes through those properties. If a field's wrapper type changes here, its property's type
    /// must change with it.
    /// </summary>
    public SecValueFloat fLocalTime;
    public SecValueFloat fTotalPlayTime;
    public SecValueFloat fPlayRewardTime;
    public SecValueInt32 nNowWave;
    public SecValueInt32 nSelectWave;
    public SecValueInt32 nLastPlayWave;
    public SecValueInt32 nMonsterKillScore;
    public SecValueInt32 nMonsterCreatedIndex;
    public SecValueInt32 nMonsterAddCreatedCount;

    /// <summary>
    /// These wave fields hold the current wave's monster cap, a death count and a lower and upper
    /// gold count. Each one is read through the m_n property with the same stem.
    /// </summary>
    public SecValueInt32 nWaveInMaxMonsterCount;             // 웨이브에서 몬스터 최대 마릿수
    public SecValueInt32 nWaveinDieMonsterCount;          // 웨이브에서 우리측 몬스터 마릿수
    public SecValueInt32 nWaveInMaxGoldCount;                // 웨이브에서 최대개수
    public SecValueInt32 nWaveInMinGoldCount;                // 웨이브에서 최소개수
    public SecValueInt32 nDeathAfterLiveCount;            // 죽은 후 부활 카운트.
    public SecValueInt32 nTouchHealCount;                    // 터치힐 누른 횟수 카운트.
    public SecValueInt32 nDeathCount;                             // 영웅의 죽음 카운트.
    public SecValueInt32 nSkillUseCount;                        // 스킬사용 카운트.
    public SecValueInt32 nCharacterUpgradeCount;         // 영웅 강화 카운트.
    public SecValueInt32 nSkillUpgradeCount;                // 스킬 강화 카운트.
    /// <summary>
    /// This field is protected, so outside classes reach the kill count only through the public
    /// m_nMonsterKillCount property. Subclasses and the other partial parts of DataManager can use
    /// the wrapper directly.
    /// </summary>
    protected SecValueInt32 nMonsterKillCount;          // 몬스터 사냥 카운트.
    public SecValueInt32 nGetItemCount;                 // 아이템 획득 카운트.
    public SecValueInt32 nGetRuneCount;                 // 룬 획득 카운트.
    public SecValueInt32 nTreasureBoxGetCount;          // 보물상자 획득 카운트.
    public SecValueInt32 nWatchAdCount;                 // 광고보기 카운트.
    public SecValueInt32 nEquipmentUpgradeCount;        // 장비 강화 카운트.
    public SecValueInt32 nAchievementCompleteCount;     // 업적을 달성한 횟수.
    public SecValueFloat fStoryGoldBonus;               // 스토리 골드 보너스
    public SecValueFloat fGameSpeed;
    public SecValueFloat fGameSpeedBackup;
    public SecValueInt32 nPosionUseMagicGold;
    public SecValueInt32 nBossTicket;
    /// <summary>
    /// Boss stage HP and score use 64-bit wrappers behind long properties, so values above
    /// int.MaxValue (2,147,483,647) fit. BossStagePlayCount is a plain int with no wrapper.
    /// </summary>
    public SecValueInt64 nBossStageMaxHp;
    public SecValueInt64 nBossStageNowHp;
    public SecValueInt64 nBossStageScore;
    public int BossStagePlayCount;

    public bool GameLoseTreasureBoxFlag;

    /// <summary>
    /// This float sits outside the SecValue scheme and is read and written directly.
    /// </summary>
    public float m_fWaveStartTime;                          // 웨이브 시작시간.
    public bool PlayRewardAllCompleteFlag;               // 플레이 리워드 최대치일때.
    public int NowPlayRewardIndex;                       // 현재 플레이 리워드 인덱스번호.
    /// <summary>
    /// Until it is assigned, this holds DateTime.MinValue. Any comparison made before then treats
    /// the server time as the earliest possible moment.
    /// </summary>
    public DateTime ServerRealTime;
    public bool ComebackRewardFlag;                         // 컴백플래그.

    /// <summary>
    /// Rows of the loaded tables, one list per table type. Rows are reached by position, so an
    /// index must stay below the list's Count or List&lt;T&gt; throws ArgumentOutOfRangeException.
    /// </summary>
    public List<DefineStruct.HeroStat> vHeroStat;
    public List<DefineStruct.MonsterStat> vMonsterStat;
    public List<DefineStruct.WaveData> vWaveData;
    public List<DefineStruct.CharacterUpgradeGold> vCharacterUpgradeData;
    public List<DefineStruct.EquipmentData> vEquipmentData;
	public List<DefineStruct.AchievementInfo> vAchievementInfo;
    public List<DefineStruct.AchievementTitleInfo> vAchievementTitleInfo;
    public List<DefineStruct.GPAchievementInfo> vGPAchievementInfo;

    public List<DefineStruct.StoryInfo> vStoryInfo;
    public List<DefineStruct.HeroSkillInfo> vHeroSkillInfo;
    public List<DefineStruct.HeroSkillUpgradeInfo> vHeroSkillUpgradeInfo;
    public List<DefineStruct.FairyTip> vFairyTipInfo;

    /// <summary>
    /// There is one offset table for each body slot: weapon, helmet, armor, shield, leg, head and
    /// arm. All of them use the same EquipmentOffsetData row type, so the slot is chosen by picking
    /// the list.
    /// </summary>
    public List<DefineStruct.EquipmentOffsetData> vEquipOffsetWeaponData;
    public List<DefineStruct.EquipmentOffsetData> vEquipOffsetHelmetData;
    public List<DefineStruct.EquipmentOffsetData> vEquipOffsetArmorData;
    public List<DefineStruct.EquipmentOffsetData> vEquipOffsetShieldData;
    public List<DefineStruct.EquipmentOffsetData> vEquipOffsetLegData;
    public List<DefineStruct.EquipmentOffsetData> vEquipOffsetHeadData;
    public List<DefineStruct.EquipmentOffsetData> vEquipOffsetArmData;

    public List<DefineStruct.DropItemInfo> vDropItemInfo;

    /// <summary>
    /// The four store tables share the StoreInfo row type, and each list holds one product
    /// category.
    /// </summary>
    public List<DefineStruct.StoreInfo> vStoreInfo;            // 스토어 상품 테이블.
    public List<DefineStruct.StoreInfo> vStoreCashInfo;        // 캐쉬구입 상품 테이블.
    public List<DefineStruct.StoreInfo> vStorePowderInfo;      // 마나 진주 상품 테이블.
    public List<DefineStruct.StoreInfo> vStorePackageInfo;     // 패키지 상품 테이블.
    
    public List<DefineStruct.FairyInfo> vHealerFairyInfo;      // 요정 테이블.
    public List<DefineStruct.FairyInfo> vAttackerFairyInfo;    // 요정 테이블.
    
    /// <summary>
    /// The hudle reward data is split into an info list and a data list of different row types.
    /// </summary>
    public List<DefineStruct.HudleRewardInfo> vHudleRewardInfo;    
    public List<DefineStruct.HudleRewardData> vHudleRewardData;   

    /// <summary>
    /// Package contents and package counts are kept in two separate lists.
    /// </summary>
    public List<DefineStruct.PackageProductInfo>  vPackageProductInfo; // 패키지 내용.
    public List<DefineStruct.PackageProductData>  vPackageProductData; // 패키지 갯수.

    /// <summary>
    /// The fairy level tables are split the same way, with a base data list and an info list for
    /// upgrade additions.
    /// </summary>
    public List<DefineStruct.FairyLevelData> vFairyLevelData;      // 요정 데이터.
    public List<DefineStruct.FairyLevelInfo> vFairyLevelInfo;      // 요정 데이터(업글 추가분).

    /// <summary>
    /// The collections from here on have initializers, so they start empty rather than null and can
    /// be added to at once. Keyed by EquipmentType, this dictionary holds at most one int per type:
    /// the indexer replaces an existing value, while Add with a key already present throws
    /// ArgumentException.
    /// </summary>
    public Dictionary<DefineEnum.EquipmentType, int> m_vEquipStorage = new Dictionary<DefineEnum.EquipmentType, int>();


    /// <summary>
    /// Keyed by AchievementConditionType, so only one achievement can be stored for each condition
    /// type.
    /// </summary>
    public Dictionary<DefineEnum.AchievementConditionType, DefineStruct.AchievementInfo> m_vAchievementData = new Dictionary<DefineEnum.AchievementConditionType, DefineStruct.AchievementInfo>();

    public List<DefineStruct.StoryInfo> m_vStoryData = new List<DefineStruct.StoryInfo>();
    /// <summary>
    /// Maps an int key to a death count. Reading a missing key through the indexer throws
    /// KeyNotFoundException, so a key with no count yet needs TryGetValue or ContainsKey.
    /// </summary>
    public Dictionary<int, int> m_vMonsterDeathCountData = new Dictionary<int, int>();
    public List<DefineStruct.HeroSkillData> m_vHeroSkillData = new List<DefineStruct.HeroSkillData>();

    // 아이템 드롭 정보.
    public List<DefineStruct.DropItemInfo> m_vHeroItemData = new List<DefineStruct.DropItemInfo>();
    /// <summary>
    /// The play reward entries start as an empty list.
    /// </summary>
    public List<DefineStruct.PlayRewardData> m_vPlayRewardData = new List<DefineStruct.PlayRewardData>();
    /// <summary>
    /// Items, runes and tickets each keep their own list, ordered by the loot-table sequence named
    /// in the comments.
    /// </summary>
    public List<ItemObject> m_vItemObjectList = new List<ItemObject>();             // 아이템의 루트테이블 시퀀스.
    public List<RuneObject> m_vRuneObjectList = new List<RuneObject>();             // 룬의 루트테이블 시퀀스.
    public List<TicketObject> m_vTicketObjectList = new List<TicketObject>();             // 티켓의 루트테이블 시퀀스.

    public List<DefineStruct.StoryStepData> m_vStoryStepList = new List<DefineStruct.StoryStepData>();              // 스토리 진행상황.

    /// <summary>
    /// Rune data is split by kind. m_vRuneInfoList holds one RuneInfo per RuneType, and each of the
    /// five int-keyed dictionaries below holds the RuneData rows for one effect. A lookup first
    /// picks the dictionary for the effect, then the row by key.
    /// </summary>
    public Dictionary<DefineEnum.RuneType, DefineStruct.RuneInfo> m_vRuneInfoList = new Dictionary<DefineEnum.RuneType, DefineStruct.RuneInfo>();              // 룬의 정보.
    public Dictionary<int, DefineStruct.RuneData> m_vRuneSpeedDataList = new Dictionary<int, DefineStruct.RuneData>();              // 스피드 무브 정보.
    public Dictionary<int, DefineStruct.RuneData> m_vRuneCriticalDataList = new Dictionary<int, DefineStruct.RuneData>();              // 크리티컬 정보.
    public Dictionary<int, DefineStruct.RuneData> m_vRuneEscapeDataList = new Dictionary<int, DefineStruct.RuneData>();              // 회피 정확도 정보.
    public Dictionary<int, DefineStruct.RuneData> m_vRuneAttackDataList = new Dictionary<int, DefineStruct.RuneData>();              // 공격력 퍼센트 정보.
    public Dictionary<int, DefineStruct.RuneData> m_vRuneHealDataList = new Dictionary<int, DefineStruct.RuneData>();              // 힐 퍼센트 정보.

    /// <summary>
    /// Purchases are keyed by int. The IAPProduct type is nested in the Purchaser class.
    /// </summary>
    public Dictionary<int, Purchaser.IAPProduct> m_vBuyList = new Dictionary<int, Purchaser.IAPProduct>();

    public Dictionary<int, DefineStruct.SpecialMissionInfo> m_vSpecialMissionList = new Dictionary<int, DefineStruct.SpecialMissionInfo>();
    public Dictionary<int, DefineStruct.StageInfo > m_vStageInfoList = new Dictionary<int, DefineStruct.StageInfo>();
    /// <summary>
    /// Keyed by MiniDroneType, so there is at most one DronelInfo per drone type.
    /// </summary>
    public Dictionary<DefineEnum.MiniDroneType, DefineStruct.DronelInfo> m_vDroneInfoList = new Dictionary<DefineEnum.MiniDroneType, DefineStruct.DronelInfo>();              // 미니드론 정보.
    public List<DefineStruct.WaveData > vGameWaveData;              // 게임의 웨이브 정보.
    public List<DefineStruct.WorldBossMonsterInfo> vWorldBossMonsterInfo;
    /// <summary>
    /// This dictionary has no initializer, and Unity does not serialize Dictionary fields. It
    /// therefore stays null until assigned, and reading it before then throws
    /// NullReferenceException.
    /// </summary>
    public Dictionary<int, DefineStruct.WorldBossStageData> vWorldBossStageData;

    // XML 관련 데이터 : 인덱스로 한줄로 정의해서 사용하고 있음.
    public SecValueInt32 nHeroAttLevel;                // 챱의 공격력 레벨
    public SecValueInt32 nHeroSwordLevel;              // 챱의 공격 속도 레벨
    public SecValueInt32 nHeroHpLevel;                 // 챱의 체력 레벨
    public SecValueInt32 nHeroDefLevel;                // 챱의 방어력 레벨
    public SecValueInt32 nHeroCriticalLevel;           // 챱의 치명타 발생률 레벨
    public SecValueInt32 nHeroRecoveryLevel;           // 챱의 체력회복력 레벨

    /// <summary>
    /// Gold and accumulated gold are 64-bit wrappers with long properties, while magic stone,
    /// powder and the other currencies are 32-bit. Only the gold values can grow past int.MaxValue.
    /// </summary>
    public SecValueInt64 nGold;                        // 가진 골드
    public SecValueInt32 nMagicStone;                  // 가진 마나 이슬
    public SecValueInt32 nMagicPowder;                 // 가진 마나 진주
    public SecValueInt32 nTotalLevel;                  // 모든레벨의 합.
    public SecValueInt64 nAccGold;                     // 금
    public SecValueInt32 nAccMagicStone;               // 마나이슬
    public SecValueInt32 nBuyAccMagicStone;            // 마나이슬
    
    public SecValueInt32 nFreeRevivalCount;            // 무료부활 가능 횟수.
    
    /// <summary>
    /// These timers hold float values for tickets, each equipment slot, the treasure box, the three
    /// mine drones, the vaccine and the shield. Although the fields carry an n prefix, they are
    /// SecValueFloat and their properties return float.
    /// </summary>
    public SecValueFloat nCreateTicketTime;            // 티켓생성 시간.
    public SecValueFloat nCreateWeaponEquipTime;       // 무기장비 생성 시간.
    public SecValueFloat nCreateArmorEquipTime;        // 갑옷장비 생성 시간.
    public SecValueFloat nCreateShieldEquipTime;       // 방패장비 생성 시간.
    public SecValueFloat nCreateHelmetEquipTime;       // 헬멧장비 생성 시간.
    public SecValueFloat nCreateTreasureTime;          // 상자생성 시간.
    public SecValueFloat nCreateMineTime;              // 지뢰채굴 드론 생성 시간.
    public SecValueFloat nCreateMine2Time;             // 지뢰채굴 드론2 생성 시간.
    public SecValueFloat nCreateMine3Time;             // 지뢰채굴 드론3 생성 시간.
    public SecValueFloat nCreateVaccineTime;           // 액체질소 생성 시간.
    public SecValueFloat nCreateShieldTime;            // 방어막 생성 시간.

    /// <summary>
    /// There are two separate emergency escape counters. Each is read through its own property:
    /// EmergencyEscapeTicket or EmergencyEscapePlusTicket.
    /// </summary>
    public SecValueInt32 nEmergencyEscapeTicket;       // 긴급후퇴 횟수.
    public SecValueInt32 nEmergencyEscapePlusTicket;   // 긴급후퇴 횟수.
    
    public SecValueInt32 nHeadShotCount;
    public SecValueInt32 nDroneSpeedUpCount;                // 미니 드론 가속 업 갯수.
    public SecValueInt32 nHandGrenadeCount;                // 수류탄 갯수.
    public SecValueInt32 nFlashBangCount;                // 섬광탄 갯수.
    public SecValueFloat fHeroRunSpeed;                 // 챱의 속도
    // 스킬재료 보유 개수.
    public SecValueInt32 nSkillItemWeaponMaterial;                // 무기 스킬 강화 재료 보유량.
    public SecValueInt32 nSkillItemArmorMaterial;                 // 갑옷 스킬 강화 재료 보유량.
    public SecValueInt32 nSkillItemShieldMaterial;                // 방패 스킬 강화 재료 보유량.
    public SecValueInt32 nSkillItemHelmetMaterial;                // 헬멧 스킬 강화 재료 보유량.

    /// <summary>
    /// The result and state both start at NONE, so code that reads them before the first transition
    /// sees NONE.
    /// </summary>
    public DefineEnum.GameResultType m_eGameResultType = DefineEnum.GameResultType.NONE; // 120314 추가 함.
    public DefineEnum.GameState m_eGameState = DefineEnum.GameState.NONE;

    public bool m_bChangeCharacterStatRefreshFlag = false;
    public bool m_bEquipCharacterStatRefreshFlag = false;
    /// <summary>
    /// Unlike the other refresh flags, this one starts true, so the first check that reads it sees
    /// an equipment stat refresh as pending.
    /// </summary>
    public bool m_bEquipStatRefreshFlag = true; // 120613 추가 함.
    public bool m_bStoryShowFlag = false;
    public bool AutoSkillCheckFlag = false;
    public bool AutoAchievementFlag = false;
    public bool AutoCharacterStatUpgradeFlag = false;
    public bool NotSaveFlag = false;
    public int MonsterAttackNumber = 0;

    public MonsterObject AttackMonsterTemp = null;

    // 각 상점 아이템의 부스트 데이터 정보.
    public int[] m_vStoreBuffAddData = new int[4];              // 데이터 읽기.
    /// <summary>
    /// The store buff arrays run in parallel with four slots each. One slot index selects both the
    /// add value and the active flag. The ints start at 0 and the flags at false, and an index of 4
    /// or more throws IndexOutOfRangeException.
    /// </summary>
    public bool[] m_vStoreBuffActiveFlag = new bool[4];         // 버프 스위치 플래그.
    public DefineStruct.StoreBuffData[] m_vStoreBuffData;       // 버프 타입별 데이터.

    public DefineEnum.StoreBuffType m_eNowBuffType;             // 현재 사용할려는 버프타입.

    public CommonHeader CH;
    /// <summary>
    /// The default equipment purchase cost is 10000. As a public field, it can be replaced from the
    /// Inspector or from code.
    /// </summary>
    public int m_nBuyEquipCost = 10000;    

    /// <summary>
    /// Every event here uses a parameterless void delegate, so handlers take no arguments. As C#
    /// events, they can be raised only inside DataManager, while other classes can only add or
    /// remove handlers. Raising one that has no handlers, without a null check, throws
    /// NullReferenceException.
    /// </summary>
    public delegate void SkillButtonDelegate();     // 커들백 메서드 형식
    public event SkillButtonDelegate SkillButtonRefreshCallback; // 커들백함수 등록.
    public delegate void WaveButtonDelegate();     // 커들백 메서드 형식
    public event WaveButtonDelegate WaveButtonCallback; // 커들백함수 등록.

    public delegate void SuperAttackSkillDelegate();          // 커들백 메서드 형식
    public event SuperAttackSkillDelegate SuperAttackSkillCallback; // 커들백함수 등록.

    public delegate void AchievementTitleDelegate();     // 커들백 메서드 형식
    public event AchievementTitleDelegate AchievementTitleCallback; // 커들백함수 등록.
    public delegate void SpecialMissionDelegate();
    public event SpecialMissionDelegate SpecialMissionCallback; // 커들백함수 등록.

    public Transform CoinParent;
    public GameMain GM;

    // [2015.07.31] 수정완료.
    public DefineEnum.GameTouchType m_eGameTouchType = DefineEnum.GameTouchType.Push;
    public DefineEnum.GameTouchState m_eGameTouchState = DefineEnum.GameTouchState.Zero;
    /// <summary>
    /// The revival flag starts false, and the touch type and state begin at Push and Zero.
    /// </summary>
    public bool m_bHeroRevivalFlag = false;

    public DefineEnum.ActiveTabType m_eActiveTabType = DefineEnum.ActiveTabType.Achievement;
   
    public bool AchievementPopFlag = false;
    

    // 요정 능력치.
    public SecValueFloat[] fFairyAttacker = new SecValueFloat[ 4 ];
    /// <summary>
    /// There are four ability slots per fairy role. The accessor methods at the end of the class
    /// index them by casting FairyAbilityType to int.
    /// </summary>
    public SecValueFloat[] fFairyHeal = new SecValueFloat[ 4 ];

    // 미션판별 추가제작 시작.
    public int[] SkillUpgradeMax = new int[28];

    // 스토리의 시간 체크.
    public float fStoryNewButtonTime;
    /// <summary>
    /// The review popup count starts at 0 and its completion flag at false.
    /// </summary>
    public int nReviewPopupActiveCount = 0;
    public bool bReviewPopupCompleteFlag = false;
    
    public bool m_bGamePause = false;

    #region GCM 토큰.
    /// <summary>
    /// The token starts as an empty string rather than null, so string members can be called on it
    /// before a token is received.
    /// </summary>
    public string m_strToken = string.Empty;

    public bool m_GCMTokenCallbackFlag = false;
    #endregion

    #region 쿠폰 사용 관련
    /// <summary>
    /// Coupon use records map an int to a string. These coupon fields are private, so only
    /// DataManager's own code reaches them.
    /// </summary>
    Dictionary<int, string> vCouponUseData = new Dictionary<int, string>();
    /// <summary>
    /// Static readonly, so this path is shared by every instance and fixed once the type is
    /// initialized.
    /// </summary>
    static readonly string CouponPath = "Data/Coupon";
    string m_strCouponDataMD5 = string.Empty;
    static readonly string strCouponPassword = "COUPON_PASSWORD_PLACEHOLDER";
    static readonly byte[] saltBytes = new byte[] { 0, 0, 0, 0, 0, 0, 0, 0 };
    List<DefineStruct.couponObject> vCouponLocalData = new List<DefineStruct.couponObject>();
    #endregion

    #region 드론강화 팁.
    /// <summary>
    /// The fairy tip order index and open time both start at 0.
    /// </summary>
    public int m_nFairyTipOrderIndex = 0;
    public float m_fFiaryTipOpenTime = 0.0f;
    #endregion

    #region 튜토리얼 진행 상황
    public int m_nTutorialProgress = 0;
    #endregion


    #region [2015.10.20] 패키지 상태 조정.
    public float PackagePopupActiveTimeCycle = 0.0f; // 광고 팝업시. 15초 이내 재 호출을 방지하기 위해.
    #endregion


    #region NGUI..
    public bool GaugeOnOffFlag = false; // 보스전이나. 매인화면에서 스틱 제어시 사용됨.
    /// <summary>
    /// There are exactly three label slots, matching the index map in the comment, and
    /// NewButtonObject also has three. An index of 3 throws IndexOutOfRangeException.
    /// </summary>
    public UILabel[] CountUILabel = new UILabel[3];         // 0 : 무료부스트, 1 : 스킬룬 카운트 라벨, 2 : 크리 없는 이모션 카운트 라벨.
    public GameObject[] NewButtonObject = new GameObject[3];
    public bool m_bAttackButtonFlag = false;
    public bool m_bHealButtonFlag = false;

    /// <summary>
    /// Five fixed depth values rising by 0.1: index 0 gives 0.1 and index 4 gives 0.5. A layer
    /// index must stay within 0 to 4.
    /// </summary>
    public float[] MonsterZlayer = new float[5] { 0.1f, 0.2f, 0.3f, 0.4f, 0.5f };
    public int WaveTestValue = 1;
    public bool m_bHideFlag;
    /// <summary>
    /// A composite format string for the buff warning. For example, string.Format(buffStringFormat,
    /// 5) puts 5 where {0} is, as the minute count on the third line. The \n escapes split the text
    /// into three lines.
    /// </summary>
    private string buffStringFormat = "30초 남았습니다.\n지금광고를 보면\n{0}분 추가";

    /// <summary>
    /// The gold display format. string.Format(GoldFormat, 1234567) gives "1,234,567" and 0 gives
    /// "0", because #,##0 groups thousands and keeps at least one digit. Fractions are rounded
    /// away, so 12.6 shows as "13".
    /// </summary>
    private string GoldFormat = "{0:#,##0}";

    /// <summary>
    /// Fifteen timer slots, each starting at 0.
    /// </summary>
    public float[] FairyTipTime = new float[15]; // 튜토리얼 후 요정 팁 관련 시간제어.

    #endregion

    #region 사운드 관련
    /// <summary>
    /// Music, sound and push notifications default to on. The first-play flag starts true and the
    /// sign-in flag starts false.
    /// </summary>
    public bool m_bBGMFlag = true;
    public bool m_bSoundFlag = true;
    public bool m_bPushNotificationFlag = true;
    public bool m_bFirstPlayFlag = true;
    public bool bSignFlag = false;
    #endregion 

    public int BuffPopupDepth = 7;

    public GameObject[] CharacterCellObjects = new GameObject[6];
    public GameObject[] EquipmentCellObjects = new GameObject[4];

    #region Path 관련 사항
    /// <summary>
    /// The ID, path and country code strings start empty rather than null.
    /// </summary>
    public string UniqueID = string.Empty; // 각 장비마다의 유니크 ID.
    public string DataPath = string.Empty; // 윈도우 경로.
    string SaveDataBackupPath = string.Empty; // 저장데이터(백업1) 경로.
    public string mCountryCode = string.Empty;           // 국가코드.
    #endregion

    #region 사이즈 조절 요인.
    /// <summary>
    /// Default missile scales. At 0.17, a drone missile is 68 percent of the hero's 0.25.
    /// </summary>
    public float HeroMissileSize = 0.25f;        // 기본.
    public float DroneMissileSize = 0.17f;       // 기본드론.

    public bool TryNewStage = true;

    #endregion
    #region 광고 제한 시간.
    /// <summary>
    /// Five ad time slots. Entries not yet set hold DateTime.MinValue, the default for DateTime.
    /// </summary>
    public System.DateTime[] AdLimitTimeDate = new System.DateTime[5];           // 첫 광고보기 실행 시간 체크.
    #endregion
	#region 국가별 구글 플레이 링크
    public string marketURL;
	#endregion
    #region 저장 데이터 목록에 대한 응용

    /// <summary>
    /// Private save bookkeeping: the backup index starts at 0 and the saving flag at false.
    /// SaveBackupDataCount below sets 50 as the backup count.
    /// </summary>
    private int m_nSaveBackupDataIndex = 0;           // 데이타 저장 인덱스.
    private bool m_bNowSavingFlag = false;             // 현재 저장중 인가.
    public bool GoldBuyCompleteFlag = false;
    public bool PlayRewardGetFlag = false;

    #endregion
    // [2015.10.09] 기본 설정을 위한 공간.
    private int SaveBackupDataCount = 50;
    // [2015.12.04] 데이터 파일 로드가 완료되었는지.
    private bool LoadDataFileCompleteFlag = false;
    /// <summary>
    /// The data file version is a long that starts at 0. Being private, it is reached only by
    /// DataManager's own code.
    /// </summary>
    private long SaveDataFileVersion = 0;    // 데이터 파일 버전.

    public bool AdPlayFlag = false;    // 보상형 : 광고 재생중.

    public bool m_bPlayRewardWaitingFlag = false;                          // 플레이 리워드 대기 플레이중.

    public bool m_bBackupFileLoadFlag = false;
    public bool m_bPaidVersionFlag = false;             // 유료전용 버전.

    // 국가 코드 열거형.
    public DefineEnum.HDCountryCode m_eCountryCode;                                      // 국가코드.

    public bool m_bMarketGoFlag = false;

    #region 미사일 발사 비트 생성
    /// <summary>
    /// Each pool pairs a list with an int cursor, and every cursor starts at 0. A cursor must stay
    /// below its list's Count before indexing, or List&lt;T&gt; throws ArgumentOutOfRangeException.
    /// The coin pools are split into CoinObject, bonus GameObject and NGUI GameObject lists, each
    /// with its own cursor.
    /// </summary>
    public List<BonusMissile> vBonusMissileStorage = new List<BonusMissile>();          // 보너스 미니드론의 미사일.
    public int BonusMissileNowIndex = 0;                                                // 보너스 미니드론의 미사일 현재 인덱스.

    public List<BonusMissile> vMiniDroneMissileStorage = new List<BonusMissile>();       // 미니드론의 미사일.
    public int MiniDroneMissileNowIndex = 0;                                             // 미니드론의 미사일 현재 인덱스.

    public List<HeroMissile> vHeroMissileStorage = new List<HeroMissile>();             // 영웅의 미사일.
    public int HeroMissileNowIndex = 0;                                                 // 영웅의 미사일 현재 인덱스.

    public List<MineObject> vHeroMineStorage = new List<MineObject>();                // 마인 오브젝트.
    public int HeroMineNowIndex = 0;                                                    // 마인 오브젝트 인덱스.

    public List<CoinObject> vCoinStorage = new List<CoinObject>();                      // 몬스터가 죽을때 코인 드랍.
    public int CoinNowIndex = 0;                                                        // 현재 쓰이고 있는 코인.
    public List<GameObject> vBonusCoinStorage = new List<GameObject>();                 // 몬스터가 죽을때 코인 드랍 -> 보너스 캐릭터 개입 드랍.
    public int BonusCoinNowIndex = 0;                                                   // 현재 쓰이고 있는 보너스 코인.
    public List<GameObject> vNGUICoinStorage = new List<GameObject>();                 // 몬스터가 죽을때 코인 드랍 -> NGUI 전용 컨테이너.
    public int NGUICoinNowIndex = 0;                                                    // 현재 쓰이고 있는 보너스 코인.
    #endregion

    /// <summary>
    /// The mission index and its completion value both start at 0.
    /// </summary>
    public int nNowMissionIndex = 0;                      // 현재 완료 하려는 미션.
    public int nNowMissionCompleteValue = 0;              // 현재 완료 하려는 미션수치전용.

    // 달성도 팝업.
    public bool CompleteMessageFlag = false;




    

    public bool CompleteSpecialMission50Flag = false;

    public bool PurchaseFlag = false;




    public bool mInstalledStores = false;

    public DefineEnum.GameMode eGameMode;                               //게임 모드.
    public int       BossStageIndex         = 0;                        // 보스 스테이지 인덱스.
    public bool     BossClearFlag           = false;

    /// <summary>
    /// A fixed-length pool whose size comes from macros.MAX_MONSTER_COUNT. MonsterPoolIndex and
    /// HoldOnMonsterCount start at 0, and an index at or past the array length throws
    /// IndexOutOfRangeException.
    /// </summary>
    public DefineStruct.MonsterPoolObject[] MonsterPoolArray        = new DefineStruct.MonsterPoolObject[macros.MAX_MONSTER_COUNT];
    public int      MonsterPoolIndex = 0;
    public int      HoldOnMonsterCount = 0;

    public DefineEnum.NextEnum eNextState = DefineEnum.NextEnum.NONE;        // Next버튼.
    #region WaveSpeed 개선사항.

    /// <summary>
    /// Private speed caps. The background cap of 5.0 is 2.5 times the hero cap of 2.0.
    /// </summary>
    float RunMaxSpeed = 2.0f;                 // 영웅의 방향.
    float RunMaxSpeedForBackground = 5.0f;  // 백그라운드를 위해.

    #endregion
    #region 영웅의 모든 스탯 정보.

    /// <summary>
    /// Four positions in the order the comment lists, each starting at Vector2.zero.
    /// </summary>
    public Vector2[]  HeroCurrentPosition         = new Vector2[4]; // 0, 1, 드론, 드론의 등.
    #endregion
    #region 터치 공격 판별 변수.
    // 메모리 차지가 좀 크지만 이동간 추가적인 판별을 카운팅해주기 위해 구현.
    public int GoldAcc = 1;
    public float mTouchAttackTime = 0.0f;              // 터치를 이용한 연사의 속도.
    public bool mSpotPointMoveFlag = false;            // 스팟위치 파악.
    #endregion
    #region 저장 로딩 중인지.
    public bool savingflag = false;
    public bool loadingflag = false;
    public bool AdmobLoadedFlag = false;            // 애드몹 로딩 완료.
    #endregion
    #region 전용미사일 방향 설정.
    public bool MissileDirection = false; // 미사일이 좌,우 가져갈 방향.
    #endregion
    #region 스테이지의 최대 웨이브 선택값.
    /// <summary>
    /// mSelectWave is a plain int that starts at 1. It is separate from the wrapped nSelectWave,
    /// which is read through m_nSelectWave.
    /// </summary>
    public int mSelectWave = 1;                      // 현재 선택한 웨이브.
    public bool AutoNextFlag = false;                // Auto인가.
    #endregion
    #region 긴급후퇴 관련 변수.
    public  bool mEmergencyFlag = false;             // 긴급후퇴 타이머 작동.
    public int mBossAttackCount = 0;                 // 보스웨이브 어택 카운트.
    #endregion
    #region 보상 팝업 변수 [2015.11.30]
    public bool mPossibleRewardWave = false;        // 보상 받을수 있는 웨이브인지 판단 변수.
    #endregion
    #region 스토리 재생중인가?
    public bool mStoryPlayFlag = false;            // 스토리 플레이중인지 판단하는 변수.
    #endregion
    #region 미니 드론 공격 카운트.
    public int mMiniDroneAttackPossibleCount = 0;  // 미니 드론 공격 가능 개수.
    #endregion
    #region 긴급 탈출 사용 플레그.
    public bool mEmergencyItemUseFlag = false;  // 긴급 탈출 사용 플레그.
    #endregion
    #region 금일 보상 받았는지 판단 변수 + 콤포넌트 구분 변수
    public bool mTodayRewardFlag = false;         // 금일 보상 판단
    public bool mCouponPopupTodayRewardUseFlag = false;  // true : StoreCoupon 일일 보상, false : CouponPopup  쿠폰입력 팝업
    #endregion
    /// <summary>
    /// The ticket maximum starts at 0.
    /// </summary>
    public int nTicketMaxCount = 0;            // 티켓 생성 최대 숫자,
    #region 보스 관련 플래그 변수.
    public bool    mBossGiveUp     = false; // 보스를 포기했는가?
    public int nStageClearBeforePlayCount = 0;   // 클리어 전에 시도 횟수 입력.
    #endregion
    #region 스토리 팝업 판단 변수.
    public bool StoryPopupFlag = false; // 스토리 팝업 판단 변수. : false => MainUI 위치를 하단으로. true => 스토리 팝업시 MianUI 위치를 상단으로.
    #endregion
    #region 랭킹 순위.
    /// <summary>
    /// Both rankings start at 0.
    /// </summary>
    public int mBestRanking = 0;                                                 // 최고기록 순위.
    public int mNowRanking = 0;                                                  // 최근기록 순위.
    #endregion


    #region 보안 값 접근자.
    /// <summary>
    /// Each accessor forwards to its wrapper's Value in both directions. For example, m_nGold +=
    /// 100 reads nGold.Value, adds 100, and writes the sum back through the setter. Property types
    /// follow the wrapper: SecValueInt32 maps to int, SecValueInt64 to long, and SecValueFloat to
    /// float.
    /// </summary>
    public float LocalTime { get { return fLocalTime.Value; } set { fLocalTime.Value = value; } }
    public float TotalPlayTime { get { return fTotalPlayTime.Value; } set { fTotalPlayTime.Value = value; } }
    public float PlayRewardTime { get { return fPlayRewardTime.Value; } set { fPlayRewardTime.Value = value; } }
    public int m_nNowWave { get { return nNowWave.Value; } set { nNowWave.Value = value; } }
    public int m_nSelectWave { get { return nSelectWave.Value; } set { nSelectWave.Value = value; } }
    public int m_nLastPlayWave { get { return nLastPlayWave.Value; } set { nLastPlayWave.Value = value; } }
    public int m_nMonsterKillScore { get { return nMonsterKillScore.Value; } set { nMonsterKillScore.Value = value; } }
    public int m_nMonsterCreatedIndex { get { return nMonsterCreatedIndex.Value; } set { nMonsterCreatedIndex.Value = value; } }
    public int m_nMonsterAddCreatedCount { get { return nMonsterAddCreatedCount.Value; } set { nMonsterAddCreatedCount.Value = value; } }
    public int m_nWaveInMaxMonsterCount { get { return nWaveInMaxMonsterCount.Value; } set { nWaveInMaxMonsterCount.Value = value; } }
    public int m_nWaveinDieMonsterCount { get { return nWaveinDieMonsterCount.Value; } set { nWaveinDieMonsterCount.Value = value; } }
    public int m_nWaveInMaxGoldCount { get { return nWaveInMaxGoldCount.Value; } set { nWaveInMaxGoldCount.Value = value; } }
    public int m_nWaveInMinGoldCount { get { return nWaveInMinGoldCount.Value; } set { nWaveInMinGoldCount.Value = value; } }
    public int m_nDeathAfterLiveCount { get { return nDeathAfterLiveCount.Value; } set { nDeathAfterLiveCount.Value = value; } }
    public int m_nTouchHealCount { get { return nTouchHealCount.Value; } set { nTouchHealCount.Value = value; } }
    public int m_nDeathCount { get { return nDeathCount.Value; } set { nDeathCount.Value = value; } }
    public int m_nSkillUseCount { get { return nSkillUseCount.Value; } set { nSkillUseCount.Value = value; } }
    public int m_nCharacterUpgradeCount { get { return nCharacterUpgradeCount.Value; } set { nCharacterUpgradeCount.Value = value; } }
    public int m_nSkillUpgradeCount { get { return nSkillUpgradeCount.Value; } set { nSkillUpgradeCount.Value = value; } }
    /// <summary>
    /// This is the only public route to the protected nMonsterKillCount wrapper.
    /// </summary>
    public int m_nMonsterKillCount { get { return nMonsterKillCount.Value; } set { nMonsterKillCount.Value = value; } }
    public int m_nGetItemCount { get { return nGetItemCount.Value; } set { nGetItemCount.Value = value; } }
    public int m_nGetRuneCount { get { return nGetRuneCount.Value; } set { nGetRuneCount.Value = value; } }
    public int m_nTreasureBoxGetCount { get { return nTreasureBoxGetCount.Value; } set { nTreasureBoxGetCount.Value = value; } }
    public int m_nWatchAdCount { get { return nWatchAdCount.Value; } set { nWatchAdCount.Value = value; } }
    public int m_nEquipmentUpgradeCount { get { return nEquipmentUpgradeCount.Value; } set { nEquipmentUpgradeCount.Value = value; } }
    public int m_nAchievementCompleteCount { get { return nAchievementCompleteCount.Value; } set { nAchievementCompleteCount.Value = value; } }
    public float m_fStoryGoldBonus { get { return fStoryGoldBonus.Value; } set { fStoryGoldBonus.Value = value; } }
    public float GameSpeed { get { return fGameSpeed.Value; } set { fGameSpeed.Value = value; } }
    public float GameSpeedBackup { get { return fGameSpeedBackup.Value; } set { fGameSpeedBackup.Value = value; } }
    public int PosionUseMagicGold { get { return nPosionUseMagicGold.Value; } set { nPosionUseMagicGold.Value = value; } }
    public int BossTicket { get { return nBossTicket.Value; } set { nBossTicket.Value = value; } }
    /// <summary>
    /// These are long properties over SecValueInt64, so boss HP and score above 2,147,483,647 read
    /// back intact.
    /// </summary>
    public long BossStageMaxHp { get { return nBossStageMaxHp.Value; } set { nBossStageMaxHp.Value = value; } }
    public long BossStageNowHp { get { return nBossStageNowHp.Value; } set { nBossStageNowHp.Value = value; } }
    public long BossStageScore { get { return nBossStageScore.Value; } set { nBossStageScore.Value = value; } }

    public int m_nHeroAttLevel { get { return nHeroAttLevel.Value; } set { nHeroAttLevel.Value = value; } }
    public int m_nHeroSwordLevel { get { return nHeroSwordLevel.Value; } set { nHeroSwordLevel.Value = value; } }
    public int m_nHeroHpLevel { get { return nHeroHpLevel.Value; } set { nHeroHpLevel.Value = value; } }
    public int m_nHeroDefLevel { get { return nHeroDefLevel.Value; } set { nHeroDefLevel.Value = value; } }
    public int m_nHeroCriticalLevel { get { return nHeroCriticalLevel.Value; } set { nHeroCriticalLevel.Value = value; } }
    public int m_nHeroRecoveryLevel { get { return nHeroRecoveryLevel.Value; } set { nHeroRecoveryLevel.Value = value; } }

    /// <summary>
    /// m_nGold and m_nAccGold return long. Storing either in an int needs an explicit cast, which
    /// truncates values above int.MaxValue.
    /// </summary>
    public long m_nGold { get { return nGold.Value; } set { nGold.Value = value; } }
    public int m_nMagicStone { get { return nMagicStone.Value; } set { nMagicStone.Value = value; } }
    public int m_nMagicPowder { get { return nMagicPowder.Value; } set { nMagicPowder.Value = value; } }
    public int m_nTotalLevel { get { return nTotalLevel.Value; } set { nTotalLevel.Value = value; } }
    public long m_nAccGold { get { return nAccGold.Value; } set { nAccGold.Value = value; } }
    public int m_nAccMagicStone { get { return nAccMagicStone.Value; } set { nAccMagicStone.Value = value; } }
    public int m_nBuyAccMagicStone { get { return nBuyAccMagicStone.Value; } set { nBuyAccMagicStone.Value = value; } }
    public int m_nFreeRevivalCount { get { return nFreeRevivalCount.Value; } set { nFreeRevivalCount.Value = value; } }

    /// <summary>
    /// Although the backing fields carry an n prefix, these timer properties are float.
    /// </summary>
    public float CreateTicketTime { get { return nCreateTicketTime.Value; } set { nCreateTicketTime.Value = value; } }
    public float CreateWeaponEquipTime { get { return nCreateWeaponEquipTime.Value; } set { nCreateWeaponEquipTime.Value = value; } }
    public float CreateArmorEquipTime { get { return nCreateArmorEquipTime.Value; } set { nCreateArmorEquipTime.Value = value; } }
    public float CreateShieldEquipTime { get { return nCreateShieldEquipTime.Value; } set { nCreateShieldEquipTime.Value = value; } }
    public float CreateHelmetEquipTime { get { return nCreateHelmetEquipTime.Value; } set { nCreateHelmetEquipTime.Value = value; } }
    public float CreateTreasureTime { get { return nCreateTreasureTime.Value; } set { nCreateTreasureTime.Value = value; } }
    public float CreateMineTime { get { return nCreateMineTime.Value; } set { nCreateMineTime.Value = value; } }
    public float CreateMine2Time { get { return nCreateMine2Time.Value; } set { nCreateMine2Time.Value = value; } }
    public float CreateMine3Time { get { return nCreateMine3Time.Value; } set { nCreateMine3Time.Value = value; } }
    public float CreateVaccineTime { get { return nCreateVaccineTime.Value; } set { nCreateVaccineTime.Value = value; } }
    public float CreateShieldTime { get { return nCreateShieldTime.Value; } set { nCreateShieldTime.Value = value; } }

    public int EmergencyEscapeTicket { get { return nEmergencyEscapeTicket.Value; } set { nEmergencyEscapeTicket.Value = value; } }
    public int EmergencyEscapePlusTicket { get { return nEmergencyEscapePlusTicket.Value; } set { nEmergencyEscapePlusTicket.Value = value; } }
    public int HeadShotCount { get { return nHeadShotCount.Value; } set { nHeadShotCount.Value = value; } }
    public int DroneSpeedUpCount { get { return nDroneSpeedUpCount.Value; } set { nDroneSpeedUpCount.Value = value; } }
    public int HandGrenadeCount { get { return nHandGrenadeCount.Value; } set { nHandGrenadeCount.Value = value; } }
    public int FlashBangCount { get { return nFlashBangCount.Value; } set { nFlashBangCount.Value = value; } }
    public float HeroRunSpeed { get { return fHeroRunSpeed.Value; } set { fHeroRunSpeed.Value = value; } }

    public int SkillItemWeaponMaterial { get { return nSkillItemWeaponMaterial.Value; } set { nSkillItemWeaponMaterial.Value = value; } }
    public int SkillItemArmorMaterial { get { return nSkillItemArmorMaterial.Value; } set { nSkillItemArmorMaterial.Value = value; } }
    public int SkillItemShieldMaterial { get { return nSkillItemShieldMaterial.Value; } set { nSkillItemShieldMaterial.Value = value; } }
    public int SkillItemHelmetMaterial { get { return nSkillItemHelmetMaterial.Value; } set { nSkillItemHelmetMaterial.Value = value; } }
    #endregion

    #region 요정 능력치 접근.
    /// <summary>
    /// The getter overload casts the enum to int and reads that slot's Value. An enum value outside
    /// 0 to 3 throws IndexOutOfRangeException, because the array has four slots.
    /// </summary>
    public float FairyAttacker(DefineEnum.FairyAbilityType type)
    {
        return fFairyAttacker[(int)type].Value;
    }

    /// <summary>
    /// The setter overload shares the getter's name, and C# picks it by the extra float argument.
    /// FairyAttacker(type) reads a slot; FairyAttacker(type, v) writes v to it.
    /// </summary>
    public void FairyAttacker(DefineEnum.FairyAbilityType type, float fValue)
    {
        fFairyAttacker[(int)type].Value = fValue;
    }

    /// <summary>
    /// Adds to the stored value instead of replacing it. With 1.5 stored, addFairyAttacker(type,
    /// 0.5f) reads 1.5 through Value, adds 0.5, and writes 2.0 back. A negative fValue lowers the
    /// value.
    /// </summary>
    public void addFairyAttacker(DefineEnum.FairyAbilityType type, float fValue)
    {
        fFairyAttacker[(int)type].Value += fValue;
    }

    /// <summary>
    /// Follows the same pattern as FairyAttacker but reads the fFairyHeal array, with the same 0 to
    /// 3 index range.
    /// </summary>
    public float FairyHealer(DefineEnum.FairyAbilityType type)
    {
        return fFairyHeal[(int)type].Value;
    }

    public void FairyHealer(DefineEnum.FairyAbilityType type, float fValue)
    {
        fFairyHeal[(int)type].Value = fValue;
    }

    /// <summary>
    /// Adds to the heal slot. With 0.2 stored, adding 0.1 writes back 0.3, within float precision.
    /// </summary>
    public void addFairyHealer(DefineEnum.FairyAbilityType type, float fValue)
    {
        fFairyHeal[(int)type].Value += fValue;
    }
    #endregion
}
