/*
 * Sets up and resets the game's shared state and keeps the screen in step with it. Awake runs
 * once. It first creates the protected counter holders, then the empty tables and pools, the ad
 * buff time, the real-time load and the interstitial ad. GameResetDataInit starts a Boss or Single
 * round. It clears monsters and per-round counters, and in Single mode it rebuilds vGameWaveData
 * from vWaveData and vMonsterStat. NextLevelMonsterStatDataSetting must keep vMonsterStat long
 * enough for the waves reached. GameHeroDataInit works out the hero's stats from levels, runes and
 * equipment. The label and badge helpers read the same fields.
 */
using UnityEngine;
using System.Collections.Generic;
using EvriRen;
using SA.Android.AndroidUltilities;
using SA.Common.Pattern;



public partial class DataManager : MonoBehaviour
{
    /// <summary>
    /// Runs once when the component wakes. Every collection is created empty here, so later table
    /// loads and round resets only add to or clear them. Because of this, GameResetDataInit and the
    /// other methods assume Awake has already run.
    /// </summary>
    void Awake()
    {
        // Called before anything else so every protected holder exists before later lines in
        // Awake, such as the m_nTotalLevel and m_nAchievementCompleteCount assignments, run.
        SecValueInitialize();

        // Cached because NextLevelMonsterStatDataSetting and MonsterAttCalulate read their growth
        // factors from CH.
        CH = CommonHeader.GetInstance();
        HeroManager = new List<HeroObject>();
        MonsterManager = new List<MonsterObject>();
        MonsterAttackList = new List<MonsterObject>();

        m_vEquipStorage = new Dictionary<DefineEnum.EquipmentType, int>();
        m_vAchievementData = new Dictionary<DefineEnum.AchievementConditionType, DefineStruct.AchievementInfo>();
        m_vStoryData = new List<DefineStruct.StoryInfo>();
        m_vMonsterDeathCountData = new Dictionary<int, int>();

        m_vHeroSkillData = new List<DefineStruct.HeroSkillData>();
        m_vHeroItemData = new List<DefineStruct.DropItemInfo>();
        m_vPlayRewardData = new List<DefineStruct.PlayRewardData>();

        m_vItemObjectList = new List<ItemObject>();
        m_vRuneObjectList = new List<RuneObject>();
        m_vTicketObjectList = new List<TicketObject>();
        vCouponUseData = new Dictionary<int, string>();
        m_vStoryStepList = new List<DefineStruct.StoryStepData>();

        LocalTime = 0.0f;
        m_nMonsterCreatedIndex = 0;
        m_nMonsterAddCreatedCount = 0;
        // Slot 0 has its own start point; slots 1 to 3 share one.
        HeroCurrentPosition[0] = new Vector2(10.0f, 845.0f);
        HeroCurrentPosition[1] = new Vector2(150.0f, 900.0f);
        HeroCurrentPosition[2] = new Vector2(150.0f, 900.0f);
        HeroCurrentPosition[3] = new Vector2(150.0f, 900.0f);

        vHeroStat = new List<DefineStruct.HeroStat>();
        vMonsterStat = new List<DefineStruct.MonsterStat>();
        vWaveData = new List<DefineStruct.WaveData>();
        vCharacterUpgradeData = new List<DefineStruct.CharacterUpgradeGold>();
        vEquipmentData = new List<DefineStruct.EquipmentData>();
        vAchievementInfo = new List<DefineStruct.AchievementInfo>();
        vAchievementTitleInfo = new List<DefineStruct.AchievementTitleInfo>();
        vGPAchievementInfo = new List<DefineStruct.GPAchievementInfo>();
        vStoryInfo = new List<DefineStruct.StoryInfo>();
        vHeroSkillInfo = new List<DefineStruct.HeroSkillInfo>();
        vHeroSkillUpgradeInfo = new List<DefineStruct.HeroSkillUpgradeInfo>();
        vFairyTipInfo = new List<DefineStruct.FairyTip>();
        vDropItemInfo = new List<DefineStruct.DropItemInfo>();
        vStoreCashInfo = new List<DefineStruct.StoreInfo>();
        vStorePowderInfo = new List<DefineStruct.StoreInfo>();
        vStorePackageInfo = new List<DefineStruct.StoreInfo>();
        vHealerFairyInfo = new List<DefineStruct.FairyInfo>();
        vAttackerFairyInfo = new List<DefineStruct.FairyInfo>();
        vHudleRewardInfo = new List<DefineStruct.HudleRewardInfo>();
        vHudleRewardData = new List<DefineStruct.HudleRewardData>();
        vPackageProductInfo = new List<DefineStruct.PackageProductInfo>();
        vPackageProductData = new List<DefineStruct.PackageProductData>();
        vFairyLevelData = new List<DefineStruct.FairyLevelData>();
        vFairyLevelInfo = new List<DefineStruct.FairyLevelInfo>();
        m_vRuneInfoList = new Dictionary<DefineEnum.RuneType, DefineStruct.RuneInfo>();

        m_vRuneSpeedDataList = new Dictionary<int, DefineStruct.RuneData>();
        m_vRuneCriticalDataList = new Dictionary<int, DefineStruct.RuneData>();
        m_vRuneEscapeDataList = new Dictionary<int, DefineStruct.RuneData>();
        m_vRuneAttackDataList = new Dictionary<int, DefineStruct.RuneData>();
        m_vRuneHealDataList = new Dictionary<int, DefineStruct.RuneData>();



        m_vBuyList = new Dictionary<int, Purchaser.IAPProduct>();

        vEquipOffsetWeaponData = new List<DefineStruct.EquipmentOffsetData>();
        vEquipOffsetHelmetData = new List<DefineStruct.EquipmentOffsetData>();
        vEquipOffsetArmorData = new List<DefineStruct.EquipmentOffsetData>();
        vEquipOffsetShieldData = new List<DefineStruct.EquipmentOffsetData>();
        vEquipOffsetLegData = new List<DefineStruct.EquipmentOffsetData>();
        vEquipOffsetHeadData = new List<DefineStruct.EquipmentOffsetData>();
        vEquipOffsetArmData = new List<DefineStruct.EquipmentOffsetData>();

        m_vSpecialMissionList = new Dictionary<int, DefineStruct.SpecialMissionInfo>();
        m_vStageInfoList = new Dictionary<int, DefineStruct.StageInfo>();
        m_vDroneInfoList = new Dictionary<DefineEnum.MiniDroneType, DefineStruct.DronelInfo>();
        vCouponLocalData = new List<DefineStruct.couponObject>();
        vGameWaveData = new List<DefineStruct.WaveData>();
        vWorldBossMonsterInfo = new List<DefineStruct.WorldBossMonsterInfo>();
        vWorldBossStageData = new Dictionary<int, DefineStruct.WorldBossStageData>();

        m_eGameState = DefineEnum.GameState.NONE;
        m_nTotalLevel = 1;
        m_eGameResultType = DefineEnum.GameResultType.NONE;

        // One storage entry per equipment type 0 to 3, each starting at 0. The dictionary was
        // created fresh above, so Add meets no duplicate key.
        for (int i = 0; i < (int)DefineEnum.EquipmentType.MAX; ++i)
        {
            m_vEquipStorage.Add((DefineEnum.EquipmentType)i, 0);
        }
        m_nAchievementCompleteCount = 0;
        m_bStoryShowFlag = false;
        

        // Four store buff slots, each filled with a new struct.
        m_vStoreBuffData = new DefineStruct.StoreBuffData[4];
        for (int i = 0; i < m_vStoreBuffData.Length; ++i)
        {
            m_vStoreBuffData[i] = new DefineStruct.StoreBuffData();
        }

        // The loop bound comes from m_vStoreBuffActiveFlag, so m_vStoreBuffAddData must be at
        // least as long as that array.
        for (int i = 0; i < m_vStoreBuffActiveFlag.Length; ++i)
        {
            m_vStoreBuffAddData[i] = 0;
            m_vStoreBuffActiveFlag[i] = false;
        }

        // The ad buff time is 180 for the KR country code and 120 for every other code.
        if (m_eCountryCode == DefineEnum.HDCountryCode.KR)
        {
            CommonHeader.GetInstance().AdBuffTime = 180;
        }
        else
        {
            CommonHeader.GetInstance().AdBuffTime = 120;
        }


        // Empty pools for missiles, mines and coins, to be filled later.
        vBonusMissileStorage = new List<BonusMissile>();
        vMiniDroneMissileStorage = new List<BonusMissile>();
        vHeroMissileStorage = new List<HeroMissile>();
        vHeroMineStorage = new List<MineObject>();


        vCoinStorage = new List<CoinObject>();
        vBonusCoinStorage = new List<GameObject>();
        vNGUICoinStorage = new List<GameObject>();

		NTPClient.LoadRealTime();

        // Both speeds are one sixth of the shared maximum; a maximum of 12 would give 2.0.
        RunMaxSpeed = CommonHeader.RunSpeedMaxForMonster / 6.0f;
        RunMaxSpeedForBackground = CommonHeader.RunSpeedMaxForBackground / 6.0f;

        // The controller is initialised first, then the handlers are attached, and only then is
        // the load started, so the loaded or failed event of the first load always reaches a
        // handler.
        AndroidAdMobController.Instance.Init("ca-app-pub-0000000000000000/0000000000");

        AndroidAdMobController.Instance.OnInterstitialLoaded += HandleInterstitialLoaded;
        AndroidAdMobController.Instance.OnInterstitialFailedLoading += HandleInterstitialFailedToLoad;
        AndroidAdMobController.Instance.OnInterstitialOpened += HandleInterstitialOpened;
        AndroidAdMobController.Instance.OnInterstitialClosed += HandleInterstitialClosed;
        AndroidAdMobController.Instance.OnInterstitialLeftApplication += HandleInterstitialLeftApplication;

        // The first interstitial load starts here; its result sets AdmobLoadedFlag through the
        // handlers below.
        AndroidAdMobController.Instance.LoadInterstitialAd();


        PurchaseFlag = false;
        // Stamps the ticket timer with the time since startup through instance, replacing the 0
        // that SecValueInitialize gave it.
        instance.CreateTicketTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Each value gets a new SecValue holder and then its starting value, in that order. Integer
    /// holders are built with 5.0f. Waves and total level start at 1, GameSpeed and its backup at
    /// 1.2, PosionUseMagicGold at 3, HeroRunSpeed at 1.0, and everything else at 0.
    /// </summary>
    void SecValueInitialize()
    {
        fLocalTime = new SecValueFloat();
        fTotalPlayTime = new SecValueFloat();
        fPlayRewardTime = new SecValueFloat();
        PlayRewardTime = 0.0f;

        // Waves start at 1, matching the wave numbers that GameResetDataInit looks up in
        // vWaveData.
        nNowWave = new SecValueInt32(5.0f);
        m_nNowWave = 1;
        nSelectWave = new SecValueInt32(5.0f);
        m_nSelectWave = 1;
        nLastPlayWave = new SecValueInt32(5.0f);
        m_nLastPlayWave = 1;
        nMonsterKillScore = new SecValueInt32(5.0f);
        m_nMonsterKillScore = 0;
        nMonsterCreatedIndex = new SecValueInt32(5.0f);
        m_nMonsterCreatedIndex = 0;
        nMonsterAddCreatedCount = new SecValueInt32(5.0f);
        m_nMonsterAddCreatedCount = 0;
        nWaveInMaxMonsterCount = new SecValueInt32(5.0f);
        m_nWaveInMaxMonsterCount = 0;
        nWaveinDieMonsterCount = new SecValueInt32(5.0f);
        m_nWaveinDieMonsterCount = 0;
        nWaveInMaxGoldCount = new SecValueInt32(5.0f);
        m_nWaveInMaxGoldCount = 0;
        nWaveInMinGoldCount = new SecValueInt32(5.0f);
        m_nWaveInMinGoldCount = 0;
        nDeathAfterLiveCount = new SecValueInt32(5.0f);
        m_nDeathAfterLiveCount = 0;
        nTouchHealCount = new SecValueInt32(5.0f);
        m_nTouchHealCount = 0;
        nDeathCount = new SecValueInt32(5.0f);
        m_nDeathCount = 0;
        nSkillUseCount = new SecValueInt32(5.0f);
        m_nSkillUseCount = 0;
        nCharacterUpgradeCount = new SecValueInt32(5.0f);
        m_nCharacterUpgradeCount = 0;
        nSkillUpgradeCount = new SecValueInt32(5.0f);
        m_nSkillUpgradeCount = 0;
        nMonsterKillCount = new SecValueInt32(5.0f);
        m_nMonsterKillCount = 0;
        nGetItemCount = new SecValueInt32(5.0f);
        m_nGetItemCount = 0;
        nGetRuneCount = new SecValueInt32(5.0f);
        m_nGetRuneCount = 0;
        nTreasureBoxGetCount = new SecValueInt32(5.0f);
        m_nTreasureBoxGetCount = 0;
        nWatchAdCount = new SecValueInt32(5.0f);
        m_nWatchAdCount = 0;
        nEquipmentUpgradeCount = new SecValueInt32(5.0f);
        m_nEquipmentUpgradeCount = 0;
        nAchievementCompleteCount = new SecValueInt32(5.0f);
        m_nAchievementCompleteCount = 0;

        fStoryGoldBonus = new SecValueFloat();
        m_fStoryGoldBonus = 0.0f;
        fGameSpeed = new SecValueFloat();
        // The game speed and its backup start equal, both at 1.2.
        GameSpeed = 1.2f;

        fGameSpeedBackup = new SecValueFloat();
        GameSpeedBackup = 1.2f;

        nPosionUseMagicGold = new SecValueInt32(5.0f);
        // This is the same value that GameResetDataInit restores at the start of every round.
        PosionUseMagicGold = 3;

        nBossTicket = new SecValueInt32(5.0f);
        BossTicket = 0;
        // Boss HP and score use 64-bit holders, as gold does below; tickets stay 32-bit.
        nBossStageMaxHp = new SecValueInt64(5.0f);
        BossStageMaxHp = 0;
        nBossStageNowHp = new SecValueInt64(5.0f);
        BossStageNowHp = 0;
        nBossStageScore = new SecValueInt64(5.0f);
        BossStageScore = 0;

        nHeroAttLevel = new SecValueInt32(5.0f);
        m_nHeroAttLevel = 0;
        nHeroSwordLevel = new SecValueInt32(5.0f);
        m_nHeroSwordLevel = 0;
        nHeroHpLevel = new SecValueInt32(5.0f);
        m_nHeroHpLevel = 0;
        nHeroDefLevel = new SecValueInt32(5.0f);
        m_nHeroDefLevel = 0;
        nHeroCriticalLevel = new SecValueInt32(5.0f);
        m_nHeroCriticalLevel = 0;
        nHeroRecoveryLevel = new SecValueInt32(5.0f);
        m_nHeroRecoveryLevel = 0;
        nGold = new SecValueInt64(5.0f);
        m_nGold = 0;
        nMagicStone = new SecValueInt32(5.0f);
        m_nMagicStone = 0;
        nMagicPowder = new SecValueInt32(5.0f);
        m_nMagicPowder = 0;
        nTotalLevel = new SecValueInt32(5.0f);
        m_nTotalLevel = 1;

        nAccGold = new SecValueInt64(5.0f);
        m_nAccGold = 0;
        nAccMagicStone = new SecValueInt32(5.0f);
        m_nAccMagicStone = 0;
        nBuyAccMagicStone = new SecValueInt32(5.0f);
        m_nBuyAccMagicStone = 0;

        nFreeRevivalCount = new SecValueInt32(5.0f);
        m_nFreeRevivalCount = 0;

        // All creation timers start at 0; Awake later overwrites CreateTicketTime with the startup
        // clock.
        nCreateTicketTime = new SecValueFloat();
        CreateTicketTime = 0.0f;
        nCreateWeaponEquipTime = new SecValueFloat();
        CreateWeaponEquipTime = 0.0f;
        nCreateArmorEquipTime = new SecValueFloat();
        CreateArmorEquipTime = 0.0f;
        nCreateShieldEquipTime = new SecValueFloat();
        CreateShieldEquipTime = 0.0f;
        nCreateHelmetEquipTime = new SecValueFloat();
        CreateHelmetEquipTime = 0.0f;
        nCreateTreasureTime = new SecValueFloat();
        CreateTreasureTime = 0.0f;
        nCreateMineTime = new SecValueFloat();
        CreateMineTime = 0.0f;
        nCreateMine2Time = new SecValueFloat();
        CreateMine2Time = 0.0f;
        nCreateMine3Time = new SecValueFloat();
        CreateMine3Time = 0.0f;
        nCreateVaccineTime = new SecValueFloat();
        CreateVaccineTime = 0.0f;
        nCreateShieldTime = new SecValueFloat();
        CreateShieldTime = 0.0f;

        nEmergencyEscapeTicket = new SecValueInt32(5.0f);
        EmergencyEscapeTicket = 0;
        nEmergencyEscapePlusTicket = new SecValueInt32(5.0f);
        EmergencyEscapePlusTicket = 0;
        nHeadShotCount = new SecValueInt32(5.0f);
        HeadShotCount = 0;
        nDroneSpeedUpCount = new SecValueInt32(5.0f);
        DroneSpeedUpCount = 0;
        nHandGrenadeCount = new SecValueInt32(5.0f);
        HandGrenadeCount = 0;
        nFlashBangCount = new SecValueInt32(5.0f);
        FlashBangCount = 0;

        fHeroRunSpeed = new SecValueFloat();
        HeroRunSpeed = 1.0f;

        nSkillItemWeaponMaterial = new SecValueInt32(5.0f);
        SkillItemWeaponMaterial = 0;
        nSkillItemArmorMaterial = new SecValueInt32(5.0f);
        SkillItemArmorMaterial = 0;
        nSkillItemShieldMaterial = new SecValueInt32(5.0f);
        SkillItemShieldMaterial = 0;
        nSkillItemHelmetMaterial = new SecValueInt32(5.0f);
        SkillItemHelmetMaterial = 0;

        // Four attacker fairy slots and four heal fairy slots, each given a new holder set to 0;
        // both arrays must already hold at least four elements.
        for (int i = 0; i < (int)DefineEnum.FairyAbilityType.MAX; ++i)
        {
            fFairyAttacker[i] = new SecValueFloat(); fFairyAttacker[i].Value = 0.0f;
        }

        for (int i = 0; i < (int)DefineEnum.FairyAbilityType.MAX; ++i)
        {
            fFairyHeal[i] = new SecValueFloat(); fFairyHeal[i].Value = 0.0f;
        }
    }

    /// <summary>
    /// Marks an interstitial as ready to show.
    /// </summary>
    void HandleInterstitialLoaded()
    {
        Debug.Log("TelviNo HandleInterstitialLoaded");
        AdmobLoadedFlag = true;
    }

    /// <summary>
    /// Clears the ready mark so nothing tries to show an ad that failed to load.
    /// </summary>
    void HandleInterstitialFailedToLoad()
    {
        AdmobLoadedFlag = false;
        Debug.Log("TelviNo HandleInterstitialFailedToLoad");
    }

    void HandleInterstitialOpened()
    {
        Debug.Log("TelviNo HandleInterstitialOpened");
    }

    void HandleInterstitialClosing()
    {
        Debug.Log("TelviNo HandleInterstitialClosing");
    }

    void HandleInterstitialClosed()
    {
        Debug.Log("TelviNo HandleInterstitialClosed");
    }

    void HandleInterstitialLeftApplication()
    {
        Debug.Log("TelviNo HandleInterstitialLeftApplication");
    }

    /// <summary>
    /// Starts a new round for the current mode; any mode other than Boss or Single changes nothing.
    /// Both modes zero the per-wave counters, restore PosionUseMagicGold to 3, stamp the wave start
    /// time, set hero 0 running, delete and clear all monsters, reset the monster Z layers and
    /// recompute the total level. Boss also zeroes the score and refills hero HP. HeroManager must
    /// hold a hero at index 0.
    /// </summary>
    public void GameResetDataInit()
    {
        //찾아보니까 추가된것들만 리셋하기로함.
        //이유는 게임 다시시작하면 이미 기존 게임 오브젝트들은 다 지운 상황이라
        //문제가 발생할 소지가 있어서.
        switch (eGameMode)
        {
            case DefineEnum.GameMode.Boss: NotSaveFlag = false;

                m_nMonsterCreatedIndex = 0;
                m_nWaveInMaxMonsterCount = 0;
                m_nWaveinDieMonsterCount = 0;
                m_nWaveInMaxGoldCount = 0;
                m_nWaveInMinGoldCount = 0;
                PosionUseMagicGold = 3;

                BossStageScore = 0;
                HoldOnMonsterCount = 0;

                m_fWaveStartTime = Time.realtimeSinceStartup;
                // Puts the hero back into the running animation and the MOVE state, ready for the
                // new round.
                HeroManager[0].AnimationPlayRun();
                HeroManager[0].Stat.CharacterState = DefineEnum.CharacterState.MOVE;

                //몬스터 오브젝트들도 리셋.
                for (int i = 0; i < MonsterManager.Count; ++i)
                {
                    // Null entries are skipped here but still dropped by the Clear below.
                    if (MonsterManager[i] != null)
                    {
                        MonsterManager[i].DeleteObject();
                    }
                }
                // In Boss mode only, the hero is refilled to full HP.
                HeroManager[0].Stat.HP = HeroManager[0].Stat.HPMax;

                // Cleared only after every object has been deleted; the attack list is emptied
                // too, so neither list keeps entries for deleted monsters.
                MonsterManager.Clear();
                MonsterAttackList.Clear();

                // The five monster depth slots go back to their starting values, the same ones the
                // Single branch uses.
                MonsterZlayer[0] = -0.2f;
                MonsterZlayer[1] = -0.1f;
                MonsterZlayer[2] = 0.3f;
                MonsterZlayer[3] = 0.4f;
                MonsterZlayer[4] = 0.5f;

                // One total level per 1000 waves, rounded up: wave 1 to 1000 gives 1, wave 1001
                // gives 2 and wave 2500 gives 3.
                m_nTotalLevel = Mathf.CeilToInt((m_nNowWave) / 1000.0f);

                break;
            case DefineEnum.GameMode.Single: NotSaveFlag = false;

                m_nMonsterCreatedIndex = 0;
                HoldOnMonsterCount = 0;
                m_nWaveInMaxMonsterCount = 0;
                m_nWaveinDieMonsterCount = 0;
                m_nWaveInMaxGoldCount = 0;
                m_nWaveInMinGoldCount = 0;
                PosionUseMagicGold = 3;
                m_fWaveStartTime = Time.realtimeSinceStartup;
                //몬스터 데이타 init.
                vGameWaveData.Clear();
                // Copies every vWaveData row for the current wave and adds up its monsters' gold
                // range and spawn count. For example, two rows whose monsters have nGoldMax 50 and
                // 60 make m_nWaveInMaxGoldCount 110. Each nMonsterIndex must lie inside
                // vMonsterStat.
                for (int i = 0; i < vWaveData.Count; ++i)
                {
                    // The same 1 is taken from both sides, so a row matches exactly when nWave
                    // equals m_nNowWave.
                    if (vWaveData[i].nWave - 1 == m_nNowWave - 1)
                    {
                        DefineStruct.WaveData element = vWaveData[i];
                        vGameWaveData.Add(element);

                        m_nWaveInMaxGoldCount += vMonsterStat[element.nMonsterIndex].nGoldMax;
                        m_nWaveInMinGoldCount += vMonsterStat[element.nMonsterIndex].nGoldMin;

                        m_nWaveInMaxMonsterCount += vMonsterStat[element.nMonsterIndex].nCreateMonsterCount;
                    }
                }

                HeroManager[0].AnimationPlayRun();
                HeroManager[0].Stat.CharacterState = DefineEnum.CharacterState.MOVE;

                //몬스터 오브젝트들도 리셋.
                for (int i = 0; i < MonsterManager.Count; ++i)
                {
                    if (MonsterManager[i] != null)
                    {
                        MonsterManager[i].DeleteObject();
                    }
                }

                MonsterManager.Clear();
                MonsterAttackList.Clear();

                // upgradeAble1 becomes true when isUpgradePossible is true or when any rune type 0
                // to 4 can level up; the loop stops at the first such rune.
                bool upgradeAble1 = isUpgradePossible();

                for (int i = 0; i < 5; ++i)
                {
                    if (instance.isPossibleRuneLevelup((DefineEnum.RuneType)i))
                    {
                        upgradeAble1 = true;
                        break;
                    }
                }

                // Refreshes the equipment badge; SetNewButtonActive keeps it hidden until the
                // equipment wave lock is passed.
                SetNewButtonActive(DefineEnum.GameNewButtonUIType.EQUIPMENT, isEquipUpgradePossible());

                MonsterZlayer[0] = -0.2f;
                MonsterZlayer[1] = -0.1f;
                MonsterZlayer[2] = 0.3f;
                MonsterZlayer[3] = 0.4f;
                MonsterZlayer[4] = 0.5f;

                m_nTotalLevel = Mathf.CeilToInt((m_nNowWave) / 1000.0f);

                break;
        }
    }

    /// <summary>
    /// Keeps 170 monster stat rows for every 1000 waves reached. lvdivid is the number of blocks
    /// needed and vdivid the number present. For example, last wave 1500 with 170 rows gives 2
    /// against 1, so one block adds rows 170 to 339. Most fields are copied from base rows 0 to
    /// 169, so the base table needs at least 170 rows.
    /// </summary>
    public void NextLevelMonsterStatDataSetting()
    {
        int lvdivid = Mathf.CeilToInt(m_nLastPlayWave / 1000.0f);
        int vdivid = Mathf.CeilToInt(vMonsterStat.Count / 170.0f);

        if (lvdivid > vdivid)
        {
            int lastIndex = vMonsterStat.Count;
            // Runs once per missing block, counting lvdivid down until it equals vdivid.
            for (; lvdivid - vdivid != 0; lvdivid--)
            {
                // The count at the start of the block, so nIndex carries on from the last existing
                // row, and each block grows from the row before it.
                lastIndex = vMonsterStat.Count;
                for (int i = 0; i < 170; ++i)
                {
                    DefineStruct.MonsterStat element = new DefineStruct.MonsterStat();

                    element.nIndex = lastIndex + i;
                    element.eType = vMonsterStat[i].eType;
                    // MonsterAttCalulate reads the current end of the list, and each new row is
                    // added before the next call, so every attack builds on the row just made.
                    element.nAtt = (int)MonsterAttCalulate(i);
                    element.AttRevisionValue = vMonsterStat[i].AttRevisionValue;
                    element.HpRevisionValue = vMonsterStat[i].HpRevisionValue;
                    element.fAttSpeed = vMonsterStat[i].fAttSpeed;
                    element.fCoolTime = vMonsterStat[i].fCoolTime;
                    // HP is 1.05 times the row before: with 170 rows, new row 170 takes 1.05 times
                    // the HP of row 169.
                    element.nHp = (long)(vMonsterStat[lastIndex + i - 1].nHp * 1.05f);
                    element.nDef = vMonsterStat[i].nDef;
                    element.nCtp = vMonsterStat[i].nCtp;
                    element.nCt = vMonsterStat[i].nCt;
                    element.nDex = vMonsterStat[i].nDex;
                    element.nMove = vMonsterStat[i].nMove;
                    element.nMoveAniSpeed = vMonsterStat[i].nMoveAniSpeed;
                    element.nDropItemIndex = vMonsterStat[i].nDropItemIndex;
                    // One extra drop every fourth index: index 170 (170 % 4 is 2) adds nothing,
                    // while index 172 adds 1 to the count of row 171.
                    element.nDropItemCount = vMonsterStat[lastIndex + i - 1].nDropItemCount + ((lastIndex + i) % 4 == 0 ? 1 : 0);
                    element.nDropItemPercent = vMonsterStat[i].nDropItemPercent;
                    // Gold grows in a straight line with the index; row 170 gets a minimum of 10 +
                    // 170 × MonsterGoldMinAcc.
                    element.nGoldMin = 10 + ((lastIndex + i) * CH.MonsterGoldMinAcc);
                    element.nGoldMax = 50 + ((lastIndex + i) * CH.MonsterGoldMaxAcc);
                    element.fMonsterScale = vMonsterStat[i].fMonsterScale;
                    element.strPrefabName = vMonsterStat[i].strPrefabName;
                    element.strPrefabSkinName = vMonsterStat[i].strPrefabSkinName;
                    element.strMissilePrefabName = vMonsterStat[i].strMissilePrefabName;
                    element.nCreateMonsterCount = vMonsterStat[i].nCreateMonsterCount;

                    vMonsterStat.Add(element);
                }

            }
        }

    }

    /// <summary>
    /// Picks a growth factor by index % 17, so the pattern repeats every 17 rows. Case 0 subtracts
    /// a share of the second-to-last attack from the last one, so the list needs at least two rows.
    /// All other cases add a share of the last attack to itself. For example, with
    /// MonsterAttackRepeatValueOther at 0.1, a last attack of 100 gives 110.
    /// </summary>
    long MonsterAttCalulate(int index)
    {
        switch (index % 17)
        {
            case 0:
                return vMonsterStat[vMonsterStat.Count - 1].nAtt - (long)(vMonsterStat[vMonsterStat.Count - 2].nAtt * CH.MonsterAttackRepeatValue1);
            case 5:
            case 10:
                return vMonsterStat[vMonsterStat.Count - 1].nAtt + (long)(vMonsterStat[vMonsterStat.Count - 1].nAtt * CH.MonsterAttackRepeatValue6_11);
            case 15:
            case 16:
                return vMonsterStat[vMonsterStat.Count - 1].nAtt + (long)(vMonsterStat[vMonsterStat.Count - 1].nAtt * CH.MonsterAttackRepeatValue16_17);
            default:
                return vMonsterStat[vMonsterStat.Count - 1].nAtt + (long)(vMonsterStat[vMonsterStat.Count - 1].nAtt * CH.MonsterAttackRepeatValueOther);

        }

    }
    
    /// <summary>
    /// With refresh false, every stat, current HP included, is reset from levels, runes and
    /// equipment, poison is cleared and the backup HP bar is reset to full scale. With refresh
    /// true, everything except current HP is recomputed, so only HPMax changes. Equipment slots 0
    /// to 3 scale attack, HP, defence and critical.
    /// </summary>
    public void GameHeroDataInit(bool refresh = false)
    {
        HeroObject hero = HeroManager[0];
        if (refresh == false)
        {
            hero.Stat.Att = GetHeroStatToLevel(DefineEnum.HeroStatType.Att);
            // BasicAtt keeps the level value; only Att gets the equipment bonus below.
            hero.Stat.BasicAtt = GetHeroStatToLevel(DefineEnum.HeroStatType.Att);
            hero.Stat.SwordEnergyAtt = GetHeroStatToLevel(DefineEnum.HeroStatType.SwordAtt);
            hero.Stat.CoolTime = GetHeroAttTimeToLevel(DefineEnum.HeroStatType.AttCoolTime);
            hero.Stat.AttSpeed = GetHeroAttTimeToLevel(DefineEnum.HeroStatType.AttSpeed);
            hero.Stat.HP = GetHeroStatToLevel(DefineEnum.HeroStatType.Hp);
            hero.Stat.HPMax = hero.Stat.HP;
            hero.Stat.Def = GetHeroStatToLevel(DefineEnum.HeroStatType.Def);
            hero.Stat.CriticalPercent = GetHeroStatToLevel(DefineEnum.HeroStatType.CtPercent);
            // The critical rune adds to the critical percent and the escape rune to Dex.
            hero.Stat.CriticalPercent += GetRuneAbillityValue(DefineEnum.RuneType.Critical, 0);
            hero.Stat.Dex = GetHeroStatToLevel(DefineEnum.HeroStatType.Dex);
            hero.Stat.Dex += GetRuneAbillityValue(DefineEnum.RuneType.Escape, 0);
            hero.Stat.Recovery = GetHeroStatToLevel(DefineEnum.HeroStatType.Heal);

            // Adds the equipment bonus as a share of the level value: 200 with an ability of 0.25
            // becomes 250.
            hero.Stat.Att += (long)(hero.Stat.Att * GetEquipAbility(0));
            // After a WIN, HP and HPMax stay at the level value without the equipment HP bonus.
            if (m_eGameResultType != DefineEnum.GameResultType.WIN)
            {
                hero.Stat.HP += (long)(hero.Stat.HP * GetEquipAbility(1));
                hero.Stat.HPMax = hero.Stat.HP;
            }
            hero.Stat.Def += hero.Stat.Def * GetEquipAbility(2);
            // Percent values are summed and then scaled by 0.01, so 5 and 3 give 0.08.
            hero.Stat.Critical = (GetHeroStatToLevel() + GetEquipAbility(3)) * 0.01f;
            hero.m_bPoisonFlag = false;
        
            hero.BackupForegroundHpBar.transform.localScale = new Vector2(1.0f, 1.0f);
        }
        else
        {
            hero.Stat.Att = GetHeroStatToLevel(DefineEnum.HeroStatType.Att);
            hero.Stat.BasicAtt = GetHeroStatToLevel(DefineEnum.HeroStatType.Att);
            hero.Stat.SwordEnergyAtt = GetHeroStatToLevel(DefineEnum.HeroStatType.SwordAtt);
            hero.Stat.CoolTime = GetHeroAttTimeToLevel(DefineEnum.HeroStatType.AttCoolTime);
            hero.Stat.AttSpeed = GetHeroAttTimeToLevel(DefineEnum.HeroStatType.AttSpeed);
            hero.Stat.Def = GetHeroStatToLevel(DefineEnum.HeroStatType.Def);
            hero.Stat.CriticalPercent = GetHeroStatToLevel(DefineEnum.HeroStatType.CtPercent);
            hero.Stat.CriticalPercent += GetRuneAbillityValue(DefineEnum.RuneType.Critical, 0);
            hero.Stat.Dex = GetHeroStatToLevel(DefineEnum.HeroStatType.Dex);
            hero.Stat.Dex += GetRuneAbillityValue(DefineEnum.RuneType.Escape, 0);
            hero.Stat.Recovery = GetHeroStatToLevel(DefineEnum.HeroStatType.Heal);

            hero.Stat.Att += (long)(hero.Stat.Att * GetEquipAbility(0));
            // HPMax includes the equipment HP bonus whatever the last result was; current HP is
            // left as it is.
            hero.Stat.HPMax = (long)(GetHeroStatToLevel(DefineEnum.HeroStatType.Hp) + GetHeroStatToLevel(DefineEnum.HeroStatType.Hp) * GetEquipAbility(1));
            hero.Stat.Def += hero.Stat.Def * GetEquipAbility(2);
            hero.Stat.Critical = (GetHeroStatToLevel() + GetEquipAbility(3)) * 0.01f;
        }
    }

    /// <summary>
    /// Label 0 shows gold and label 1 magic stones, both in GoldFormat. The boss ticket count turns
    /// red once it reaches nTicketMaxCount and is dark otherwise, using NGUI colour tags that the
    /// closing [-] ends.
    /// </summary>
    public void GameUICountLabelInit()
    {
        CountUILabel[0].text = string.Format(GoldFormat, m_nGold);
        CountUILabel[1].text = string.Format(GoldFormat, m_nMagicStone);
        if (BossTicket >= nTicketMaxCount)
        {
            GM.BossStageTicketLabel.text = "[FF0000]" + BossTicket + "[-]";
        }
        else
        {
            GM.BossStageTicketLabel.text = "[1B1F26]" + BossTicket + "[-]";
        }
    }

    /// <summary>
    /// Always hides the badge first, so an early return leaves it hidden. EQUIPMENT, DRONE and
    /// MISSION stay hidden until the last played wave reaches WaveLockLimit 2, 4 and 5
    /// respectively. For example, a limit of 50 with a last wave of 30 keeps the badge hidden even
    /// when flag is true. Other types simply take flag, and null entries are skipped.
    /// </summary>
    public void SetNewButtonActive(DefineEnum.GameNewButtonUIType type, bool flag)
    {
        if (NewButtonObject.Length >= (int)type && NewButtonObject[(int)type] != null)
        {
            NewButtonObject[(int)type].SetActive(false);

            switch (type)
            {
                case DefineEnum.GameNewButtonUIType.EQUIPMENT:
                    if (m_nLastPlayWave < CommonHeader.GetInstance().WaveLockLimit[2])
                    {
                        return;
                    }
                    break;
                case DefineEnum.GameNewButtonUIType.MISSION:
                    if (m_nLastPlayWave < CommonHeader.GetInstance().WaveLockLimit[5])
                    {
                        return;
                    }
                    break;
                case DefineEnum.GameNewButtonUIType.DRONE:
                    if (m_nLastPlayWave < CommonHeader.GetInstance().WaveLockLimit[4])
                    {
                        return;
                    }
                    break;
            }

            NewButtonObject[(int)type].SetActive(flag);
        }
    }

    /// <summary>
    /// Returns the number of wave rows copied by the last Single reset, not the sum of spawn counts
    /// that m_nWaveInMaxMonsterCount holds. Boss resets leave this list untouched.
    /// </summary>
    public int GetWaveMaxMonsterCount()
    {
        return vGameWaveData.Count;
    }
}
