/*
 * Holds the game's runtime state on one shared instance: static tables, currencies, equipment
 * slots, achievement counters and pools of reusable coin, missile and mine objects. LocalDataRead
 * loads the tables, and DataAllReset returns every counter, list and dictionary to its starting
 * values and builds the object pools afresh. The pools are handed out round-robin by the Get*
 * methods, which always advance an index before returning. Gold and gem changes rewrite the
 * on-screen counters and, outside active play, refresh the shop and upgrade lists through
 * ListRefresh. Achievement progress flows through UpAddAchievementCount, which also feeds special
 * missions, Google Play achievements and the kill leaderboard.
 */
using System.Collections.Generic;

using System.Security.Cryptography;
using LitJson;
using System;
using UnityEngine;
using HDSocial;
using UnityEngine.UI;
using SA.Common.Pattern;
using UnityEngine.Advertisements;
using HDTextLanguage;

public partial class DataManager : MonoBehaviour
{
    /// <summary>
    /// Calls every table reader one after another. Run it when the collections the readers fill
    /// should hold table data, for example after DataAllReset has cleared them.
    /// </summary>
    public void LocalDataRead()
    {
        ReadTextData();
        ReadHeroData();
        ReadMonsterData();
        ReadWaveData();
        ReadTipData();
        ReadCharacterUpgradeData();
        ReadEquipmentData();
        ReadHudleData();
        ReadStoryStepData();

        ReadGPAchievementData();
        ReadAchievementData();
        ReadAchievementTitleData();
        ReadStoryData();

        ReadSkillData();
        ReadSkillUpgradeData();
        ReadDropItemData();

        ReadStoreData();
        ReadPackageData();

        ReadFairyData();

        ReadPlayRewardData();

        ReadRuneData();

        ReadSpecialMissionData();
        ReadEquipmentOffetData();

        ReadBossMonsterData();

        ReadFairyLevelData();

        ReadStageInfoData();
    }

    public void DataAllReset()
    {
        // Resets the run counters first, then empties every table collection, then instantiates
        // the object pools. The pools need ResourceManager prefabs and the GM.CharacterParent,
        // CoinParent and GM.NGUICoinParent transforms to exist already.
        NotSaveFlag = false;

        m_nMonsterCreatedIndex = 0;
        m_nWaveInMaxMonsterCount = 0;
        m_nWaveinDieMonsterCount = 0;

        m_eGameState = DefineEnum.GameState.NONE;

        m_nTotalLevel = 1;

        m_eGameResultType = DefineEnum.GameResultType.NONE;

        // vCharacterUpgradeData is cleared both here and a few lines below; either clear alone
        // empties it.
        vGameWaveData.Clear();
        vCharacterUpgradeData.Clear();

        LocalTime = 0f;
        TotalPlayTime = 0f;
        m_nNowWave = 1;
        m_nLastPlayWave = 1;
        m_nMonsterKillScore = 0;
        m_nMonsterCreatedIndex = 0;
        mMiniDroneAttackPossibleCount = 0;
        m_nWaveInMaxMonsterCount = 0;
        m_nWaveinDieMonsterCount = 0;
        m_nWaveInMaxGoldCount = 0;
        m_nWaveInMinGoldCount = 0;
        BossStagePlayCount = 0;
        m_fWaveStartTime = 0.0f;
        vHeroStat.Clear();
        vMonsterStat.Clear();

        vWaveData.Clear();
        vCharacterUpgradeData.Clear();
        vEquipmentData.Clear();
        vAchievementInfo.Clear();
        vAchievementTitleInfo.Clear();
        vGPAchievementInfo.Clear();
        vStoryInfo.Clear();
        vHeroSkillInfo.Clear();
        vHeroSkillUpgradeInfo.Clear();

        vFairyTipInfo.Clear();

        vDropItemInfo.Clear();
        vStoreCashInfo.Clear();
        vStorePowderInfo.Clear();
        vStorePackageInfo.Clear();

        vHealerFairyInfo.Clear();
        vAttackerFairyInfo.Clear();

        vHudleRewardInfo.Clear();
        vHudleRewardData.Clear();

        vPackageProductInfo.Clear();
        vPackageProductData.Clear();

        vFairyLevelData.Clear();
        vFairyLevelInfo.Clear();

        m_vPlayRewardData.Clear();

        m_vItemObjectList.Clear();
        m_vRuneObjectList.Clear();
        m_vTicketObjectList.Clear();

        m_vRuneSpeedDataList.Clear();
        m_vRuneCriticalDataList.Clear();
        m_vRuneEscapeDataList.Clear();
        m_vRuneAttackDataList.Clear();
        m_vRuneHealDataList.Clear();

        m_vBuyList.Clear();

        m_vRuneInfoList.Clear();
        // Recreates one empty RuneInfo for each of the first five RuneType values (0 to 4), so
        // lookups by those keys find an entry after a reset.
        for (int i = 0; i < 5; ++i )
        {
            DefineStruct.RuneInfo newData = new DefineStruct.RuneInfo();
            m_vRuneInfoList.Add((DefineEnum.RuneType)i, newData);
        }

        m_vSpecialMissionList.Clear();

        m_vStageInfoList.Clear();

        m_vDroneInfoList.Clear();
        // Builds a default DronelInfo for each of MiniDroneType values 0 to 19: level 0, ability 0
        // and locked. Each entry's eDroneType matches its dictionary key.
        for (int i = 0; i < 20; ++i)
        {
            DefineStruct.DronelInfo newData = new DefineStruct.DronelInfo();
            newData.eDroneType = (DefineEnum.MiniDroneType)i;
            newData.nDroneLevel = 0;
            newData.nDroneAbilityValue = 0f;
            newData.bDroneUnlockFlag = false;

            m_vDroneInfoList.Add((DefineEnum.MiniDroneType)i, newData);
        }

        vWorldBossMonsterInfo.Clear();

        vWorldBossStageData.Clear();

        m_nGold = 0;
        m_nMagicStone = 0;
        m_nMagicPowder = 0;
        m_nAccMagicStone = 0;
        m_nBuyAccMagicStone = 0;
        m_nFreeRevivalCount = 0;
        CreateTicketTime = 0f;
        HeroRunSpeed = 1f;

        m_nTotalLevel = 1;

        MonsterAttackNumber = 0;
        MonsterAttackList.Clear();

        m_nHeroAttLevel = 1;
        m_nHeroSwordLevel = 1;
        m_nHeroHpLevel = 1;
        m_nHeroDefLevel = 1;
        nStageClearBeforePlayCount = 0;
        m_nHeroCriticalLevel = 1;
        m_nHeroRecoveryLevel = 1;
        // Puts all four equipment slots (EquipmentType values 0 to 3) back to item index 0.
        // GetEquipAbility, EquipmentInitialize and GetHighEquipmentLevel read these same four
        // keys.
        for (int i = 0; i < (int)DefineEnum.EquipmentType.MAX; ++i )
        {
            m_vEquipStorage[ (DefineEnum.EquipmentType)i ] = 0;
        }
        m_vAchievementData.Clear();
        m_vStoryData.Clear();
        m_vMonsterDeathCountData.Clear();
        m_vHeroSkillData.Clear();
        m_vHeroItemData.Clear();
        vEquipOffsetWeaponData.Clear();
        vEquipOffsetHelmetData.Clear();
        vEquipOffsetArmorData.Clear();
        vEquipOffsetShieldData.Clear();
        vEquipOffsetLegData.Clear();
        vEquipOffsetHeadData.Clear();
        vEquipOffsetArmData.Clear();

        DormeBex.PopupManager.instance.PopupReset();

        m_nAchievementCompleteCount = 0;

        m_bStoryShowFlag = false;

        m_nAccGold = 0;

        SkillButtonRefreshCallback = null;
        WaveButtonCallback = null;
        SuperAttackSkillCallback = null;
        AchievementTitleCallback = null;
        SpecialMissionCallback = null;

        // The equipment purchase cost starts again at 10000 after every reset.
        m_nBuyEquipCost = 10000;

        m_nDeathAfterLiveCount = 0;
        m_nTouchHealCount = 0;
        m_nDeathCount = 0;
        m_nSkillUseCount = 0;
        m_nCharacterUpgradeCount = 0;
        m_nSkillUpgradeCount = 0;
        m_nMonsterKillCount = 0;
        m_nGetItemCount = 0;
        m_nGetRuneCount = 0;
        m_nTreasureBoxGetCount = 0;
        m_nWatchAdCount = 0;
        m_nEquipmentUpgradeCount = 0;

        GameLoseTreasureBoxFlag = false;
        PlayRewardAllCompleteFlag = false;
        bReviewPopupCompleteFlag = false;

        // Clears the add data and active flags by walking m_vStoreBuffActiveFlag's length. Both
        // arrays are cleared again below using their own lengths.
        for( int i = 0; i < m_vStoreBuffActiveFlag.Length; ++i )
        {
            m_vStoreBuffAddData[i] = 0;
            m_vStoreBuffActiveFlag[i] = false;
        }
        ListManager.GetInstance().ClearList();

        m_bGamePause = false;

        // Turns off every store buff and zeroes its timer. AddGold checks entry 1's bUseFlag to
        // decide whether to double gold.
        for ( int i = 0; i < m_vStoreBuffData.Length; ++i )
        {
            m_vStoreBuffData[i].bUseFlag = false;
            m_vStoreBuffData[i].fTime = 0.0f;
        }

        for( int i = 0; i < m_vStoreBuffAddData.Length; ++i )
        {
            m_vStoreBuffAddData[i] = 0;
        }

        for (int i = 0; i < m_vStoreBuffActiveFlag.Length; ++i)
        {
            m_vStoreBuffActiveFlag[i] = false;
        }

        vCouponUseData.Clear();

        m_fFiaryTipOpenTime = 0.0f;

        m_nFairyTipOrderIndex = 0;

        for( int i = 0; i < FairyTipTime.Length; ++i )
        {
            FairyTipTime[i] = 0f;
        }

        PosionUseMagicGold = 0;

        PackagePopupActiveTimeCycle = 0.0f;

        m_vStoryStepList.Clear();

        // Sets the popup depth back to 7 on each reset.
        BuffPopupDepth = 7;

        LoadDataFileCompleteFlag = false;

        vBonusMissileStorage.Clear();
        vMiniDroneMissileStorage.Clear();
        vHeroMissileStorage.Clear();
        vHeroMineStorage.Clear();

        // Fills the bonus missile pool with 30 inactive objects parented under the character
        // parent. GetNowBonusMissile cycles through them by index.
        for (int i = 0; i < 30; ++i)
        {
            GameObject newObject = Instantiate(ResourceManager.GetInstance().BonusObject, new Vector3(0.0f, 0.0f, 0.0f), transform.rotation) as GameObject;

            newObject.transform.parent = GM.CharacterParent.transform;
            newObject.SetActive(false);

            vBonusMissileStorage.Add(newObject.GetComponent<BonusMissile>());
        }

        // Fills the mini-drone missile pool with 40 objects built from the same bonus missile
        // prefab.
        for (int i = 0; i < 40; ++i)
        {
            GameObject newObject = Instantiate(ResourceManager.GetInstance().BonusObject, new Vector3(0.0f, 0.0f, 0.0f), transform.rotation) as GameObject;

            newObject.transform.parent = GM.CharacterParent.transform;
            newObject.SetActive(false);

            vMiniDroneMissileStorage.Add(newObject.GetComponent<BonusMissile>());
        }

        for (int i = 0; i < 30; ++i)
        {
            GameObject newObject = Instantiate(ResourceManager.GetInstance().HeroMissileObject, new Vector3(0.0f, 0.0f, 0.0f), transform.rotation) as GameObject;

            newObject.transform.parent = GM.CharacterParent.transform;
            newObject.SetActive(false);

            vHeroMissileStorage.Add(newObject.GetComponent<HeroMissile>());
        }

        // Adds 10 inactive mines. GetMineObject wraps its index at 10 to match this pool size.
        for (int i = 0; i < 10; ++i)
        {
            GameObject newObject = Instantiate(ResourceManager.GetInstance().HeroMineObject, new Vector3(0.0f, 0.0f, 0.0f), transform.rotation) as GameObject;

            newObject.transform.parent = GM.CharacterParent.transform;
            newObject.SetActive(false);

            vHeroMineStorage.Add(newObject.GetComponent<MineObject>());
        }

        BonusMissileNowIndex = 0;
        MiniDroneMissileNowIndex = 0;

        vCoinStorage.Clear();
        vBonusCoinStorage.Clear();
        vNGUICoinStorage.Clear();

        // Each pass adds one regular coin and one bonus coin, so both pools end up with 80
        // objects. AllCoinGotFlag depends on that when it reads index i from both lists.
        for( int i = 0; i < 80; ++i )
        {
            GameObject newObject = Instantiate(ResourceManager.GetInstance().GameCoinObject, new Vector3(0.0f, 0.0f, 0.0f), transform.rotation) as GameObject;

            newObject.transform.parent = CoinParent;
            newObject.SetActive(false);

            vCoinStorage.Add(newObject.GetComponent<CoinObject>());

            GameObject newObject2 = Instantiate(ResourceManager.GetInstance().GameBonusCoinObject, new Vector3(0.0f, 0.0f, 0.0f), transform.rotation) as GameObject;

            newObject2.transform.parent = CoinParent;
            newObject2.SetActive(false);

            vBonusCoinStorage.Add(newObject2);
        }

        // The 50 UI-layer coins go under GM.NGUICoinParent rather than CoinParent.
        for( int i = 0; i < 50; ++i )
        {
            GameObject newObject = Instantiate(ResourceManager.GetInstance().NGUICoinObject, new Vector3(0.0f, 0.0f, 0.0f), transform.rotation) as GameObject;

            newObject.transform.parent = GM.NGUICoinParent;
            newObject.SetActive(false);
        
            vNGUICoinStorage.Add(newObject);
        }

        // Setting the indices to 0 means the first Get call after a reset returns element 1,
        // because every getter increments before it reads.
        CoinNowIndex = 0;
        BonusCoinNowIndex = 0;
        NGUICoinNowIndex = 0;
        HeroMineNowIndex = 0;

        nNowMissionIndex = 0;
        nNowMissionCompleteValue = 0;

        HeadShotCount = 0;
        DroneSpeedUpCount = 0;
        HandGrenadeCount = 0;
        FlashBangCount = 0;
    }

    /// <summary>
    /// Hands out coins round-robin: the index is incremented, wrapped to 0 when it reaches 80, and
    /// the coin at that index is returned. Starting from 0, calls return 1, 2, …, 79, 0, 1. The
    /// coin is not checked for activity, so a coin still in flight is reused once the cycle comes
    /// back to it.
    /// </summary>
    public CoinObject GetNowCoin()
    {
        ++CoinNowIndex;

        if (CoinNowIndex == 80)
        {
            CoinNowIndex = 0;
        }

        return vCoinStorage[CoinNowIndex];
    }

    /// <summary>
    /// Same round-robin as GetNowCoin over the 10 mines, returning indices 1 through 9 and then 0.
    /// </summary>
    public MineObject GetMineObject()
    {
        ++HeroMineNowIndex;

        if (HeroMineNowIndex == 10)
        {
            HeroMineNowIndex = 0;
        }

        return vHeroMineStorage[HeroMineNowIndex];
    }

    /// <summary>
    /// Round-robin over the 80 bonus coin GameObjects. Its index is separate from the regular
    /// coins' index.
    /// </summary>
    public GameObject GetNowBonusCoin()
    {
        ++BonusCoinNowIndex;

        if (BonusCoinNowIndex == 80)
        {
            BonusCoinNowIndex = 0;
        }

        return vBonusCoinStorage[BonusCoinNowIndex];
    }

    /// <summary>
    /// Round-robin over the 50 UI-layer coins, wrapping at 50.
    /// </summary>
    public GameObject GetNGUICoin()
    {
        ++NGUICoinNowIndex;

        if (NGUICoinNowIndex == 50)
        {
            NGUICoinNowIndex = 0;
        }

        return vNGUICoinStorage[NGUICoinNowIndex];
    }

    /// <summary>
    /// Returns true only when none of the 80 regular coins and none of the 80 bonus coins is
    /// active. It returns false at the first active one. It indexes both lists up to 79, so both
    /// must hold at least 80 entries.
    /// </summary>
    public bool AllCoinGotFlag()
    {
        for (int i = 0; i < 80; ++i)
        {
            if (vCoinStorage[i].gameObject.activeSelf || vBonusCoinStorage[i].activeSelf)
            {
                return false;
            }
        }

        return true;
    }

    //MISSILE
    public BonusMissile GetNowBonusMissile()
    {
        // Advances through the bonus missile pool and wraps to 0 when the index reaches 30.
        ++BonusMissileNowIndex;

        if (BonusMissileNowIndex == 30)
        {
            BonusMissileNowIndex = 0;
        }

        return vBonusMissileStorage[BonusMissileNowIndex];
    }

    /// <summary>
    /// Wraps when the index reaches 30, so this getter returns only indices 0 to 29 of the
    /// mini-drone missile pool.
    /// </summary>
    public BonusMissile GetNowMiniDroneMissile()
    {
        ++MiniDroneMissileNowIndex;

        if (MiniDroneMissileNowIndex == 30)
        {
            MiniDroneMissileNowIndex = 0;
        }

        return vMiniDroneMissileStorage[MiniDroneMissileNowIndex];
    }

    /// <summary>
    /// Round-robin over the hero missile pool with a wrap at 30. HeroMissileNowIndex is not among
    /// the indices DataAllReset sets to 0.
    /// </summary>
    public HeroMissile GetNowHeroMissile()
    {
        ++HeroMissileNowIndex;

        if (HeroMissileNowIndex == 30)
        {
            HeroMissileNowIndex = 0;
        }

        return vHeroMissileStorage[HeroMissileNowIndex];
    }

    /// <summary>
    /// Derives the missile look from the attack level. Each band of 100 levels picks a color, and
    /// each 10 levels within a band picks a sprite numbered 1 to 10. Example: level 235 gives
    /// SpriteIndex 34, ColorIndex 2 and CheckIndex 4, so the code loads "HeroMissile4" and uses the
    /// case 2 color.
    /// </summary>
    public void HeroAttackMissileSpriteChange()
    {
        int SpriteIndex = (m_nHeroAttLevel - 1) % 100;
        int ColorIndex = (m_nHeroAttLevel - 1) / 100;

        int CheckIndex = (SpriteIndex / 10) + 1;

        Color sColor = Color.white;
        // Taking ColorIndex % 10 repeats the ten colors every 1000 levels. Level 1001 gives
        // ColorIndex 10, which uses case 0 again.
        switch( ColorIndex % 10 )
        {
            case 0:
                sColor = new Color(255.0f, 0.0f, 0.0f);
                break;
            case 1:
                sColor = new Color(255.0f, 0.0f, 255.0f);
                break;
            case 2:
                sColor = new Color(128.0f, 0.0f, 255.0f);
                break;
            case 3:
                sColor = new Color(0.0f, 0.0f, 255.0f);
                break;
            case 4:
                sColor = new Color(0.0f, 128.0f, 255.0f);
                break;
            case 5:
                sColor = new Color(0.0f, 255.0f, 255.0f);
                break;
            case 6:
                sColor = new Color(0.0f, 255.0f, 0.0f);
                break;
            case 7:
                sColor = new Color(255.0f, 128.0f, 0.0f);
                break;
            case 8:
                sColor = new Color(0.0f, 0.0f, 0.0f);
                break;
            case 9:
                sColor = new Color(255.0f, 255.0f, 255.0f);
                break;
        }
        // The cases give components from 0 to 255; a Color takes them from 0 to 1.
        sColor = new Color(sColor.r / 255.0f, sColor.g / 255.0f, sColor.b / 255.0f);

        // The sprite path ends in CheckIndex, so only sprites 1 to 10 are ever requested. The same
        // number is passed to the effect manager.
        Sprite newSprite = Resources.Load<Sprite>("Sprite/HeroMissile/HeroMissile" + CheckIndex);

        EffectManager.instance.HeroMissileEffectChange(CheckIndex);

        // Applies the new sprite to every pooled hero missile so missiles already fired also
        // change. The front renderers get the sprite but keep their current color.
        for (int i = 0; i < vHeroMissileStorage.Count; ++i)
        {
            vHeroMissileStorage[i].BackMissileRenderer.sprite = newSprite;
            vHeroMissileStorage[i].BackMissileRenderer.color = sColor;

            vHeroMissileStorage[i].BackDoubleMissileRenderer[0].sprite = newSprite;
            vHeroMissileStorage[i].BackDoubleMissileRenderer[0].color = sColor;
            vHeroMissileStorage[i].BackDoubleMissileRenderer[1].sprite = newSprite;
            vHeroMissileStorage[i].BackDoubleMissileRenderer[1].color = sColor;

            vHeroMissileStorage[i].FrontDoubleMissileRenderer[0].sprite = newSprite;
            vHeroMissileStorage[i].FrontDoubleMissileRenderer[1].sprite = newSprite;

            vHeroMissileStorage[i].FrontMissileRenderer.sprite = newSprite;
        }

        // Missile size grows by 0.02 per 100 levels from 0.2 and stops at 0.7. Level 235 gives
        // 0.24, and the cap is reached at ColorIndex 25, which is level 2501 and above.
        HeroMissileSize = 0.2f + (ColorIndex * 0.02f);

        if (HeroMissileSize >= 0.7f)
            HeroMissileSize = 0.7f;
    }

    /// <summary>
    /// Follows the same level arithmetic as HeroAttackMissileSpriteChange, but based on
    /// m_nHeroSwordLevel. It passes the raw SpriteIndex (0 to 99) to the sprite lookup and
    /// CheckIndex (1 to 10) to the effect manager.
    /// </summary>
    public void DroneMissileSpriteChange()
    {
        int SpriteIndex = (m_nHeroSwordLevel - 1) % 100;
        int ColorIndex = (m_nHeroSwordLevel - 1) / 100;

        int CheckIndex = (SpriteIndex / 10) + 1;

        Sprite newSprite = ResourceManager.GetInstance().GetMiniDroneMissileSprite(SpriteIndex);

        EffectManager.instance.DroneMissileEffectChange(CheckIndex);

        // Updates only the bonus missile pool; the mini-drone missile pool keeps its sprites.
        for (int i = 0; i < vBonusMissileStorage.Count; ++i)
        {
            vBonusMissileStorage[i].spriteRenderer.sprite = newSprite;
        }

        // Starts at 0.2 and adds 0.02 per 100 sword levels, capped at 0.4, which is reached at
        // ColorIndex 10 (level 1001 and above).
        DroneMissileSize = 0.2f + (ColorIndex * 0.02f);

        if (DroneMissileSize >= 0.4f)
            DroneMissileSize = 0.4f;
    }

    /// <summary>
    /// Turns the chosen drone's level into a 1 to 10 effect index the same way the missile methods
    /// do. Level 25 gives SpriteIndex 24 and CheckIndex 3.
    /// </summary>
    public void MiniDroneEffectSpriteChange(DefineEnum.MiniDroneType index)
    {
        int SpriteIndex = (GetMiniDroneInfo(index).nDroneLevel - 1) % 100;

        int CheckIndex = (SpriteIndex / 10) + 1;

        EffectManager.instance.MiniDroneMissileEffectChange((int)index, CheckIndex);
    }

    /// <summary>
    /// Applies bonuses in order: the GoldUp skill (single mode only), then the story bonus, then
    /// doubling if the Gold store buff is active. Each multiplication truncates to int. Example: 100 gold,
    /// skill ability 0.5 and story bonus 0.2 give 150, then 180, then 360 with the buff. The result
    /// is added to both the balance and the accumulated total.
    /// </summary>
    public void AddGold(int gold)
    {
        switch (eGameMode)
        {
            case DefineEnum.GameMode.Single:

                // Boss mode skips this branch, so the multiplier of the GoldUp entry in
                // m_vHeroSkillData applies only in single mode.
                if (GetSkillOpenFlag(DefineEnum.SkillType.GoldUp))
                {
                    gold = gold + (int)(gold * m_vHeroSkillData[(int)DefineEnum.SkillType.GoldUp].fSkillAbility);
                }

                break;

            case DefineEnum.GameMode.Boss:

                break;
        }

        int totalGold = gold + (int)(gold * m_fStoryGoldBonus);

        totalGold = m_vStoreBuffData[(int)DefineEnum.StoreBuffType.Gold].bUseFlag == true ? totalGold * 2 : totalGold;

        m_nGold = m_nGold + totalGold;
        m_nAccGold += totalGold;

        // The label may be unset, so it is checked before the text is written. The balance changes
        // either way.
        if (CountUILabel[0] != null)
        {
            CountUILabel[0].text = string.Format(GoldFormat, m_nGold);
        }

        ListRefresh();

        // This computes upgrade and rune-level availability, but the drone button's state comes
        // only from isSkillUpgradePossible.
        bool checker = isUpgradePossible();

        for (int i = 0; i < 5; ++i)
        {
            if (instance.isPossibleRuneLevelup((DefineEnum.RuneType)i) == true)
            {
                checker = true;
                break;
            }
        }

        SetNewButtonActive(DefineEnum.GameNewButtonUIType.DRONE, isSkillUpgradePossible());
    }

    /// <summary>
    /// Adds store or achievement gold with no skill, story or buff multipliers. The amount takes a
    /// long, so one award can exceed int range.
    /// </summary>
    public void StoreAndAchievAddGold(long gold)
    {
        m_nGold += gold;
        m_nAccGold += gold;

        if (CountUILabel[0] != null)
        {
            CountUILabel[0].text = string.Format(GoldFormat, m_nGold);
        }

        ListRefresh();

        bool checker = isUpgradePossible();

        // Unlike AddGold, this sets the drone button's state from isUpgradePossibleDrone.
        SetNewButtonActive(DefineEnum.GameNewButtonUIType.DRONE, isUpgradePossibleDrone());
    }

    /// <summary>
    /// Subtracts without any balance check, so callers must confirm the player can afford the cost.
    /// The gold label must also be assigned, because it is written here without a null check.
    /// </summary>
    public void UseGold(long gold)
    {
        m_nGold -= gold;

        CountUILabel[0].text = string.Format(GoldFormat, m_nGold);

        ListRefresh();

        bool checker = isUpgradePossible();

        SetNewButtonActive(DefineEnum.GameNewButtonUIType.DRONE, isUpgradePossibleDrone());
    }

    //젬
    public void AddMagicStone(int stone, bool AchievementFlag = false)
    {
        // Increases both the current gem balance and the lifetime total.
        m_nMagicStone += stone;
        m_nAccMagicStone += stone;

        if (CountUILabel[1] != null)
        {
            CountUILabel[1].text = string.Format(GoldFormat, m_nMagicStone);
        }

        // Only gems counted as purchases add to m_nBuyAccMagicStone. That total is what the
        // BuyMagicStone achievement counter uses, so free or earned gems should pass false.
        if (AchievementFlag)
        {
            m_nBuyAccMagicStone += stone;
            UpAddAchievementCount(DefineEnum.AchievementConditionType.BuyMagicStone);
        }

        // Gaining gems always hides the button that UseMagicStone shows when the balance drops to
        // zero.
        GM.PosionButtonX.SetActive(false);
        
        HDLogger.Instance.Value(LogValues.GEM, m_nMagicStone);

        ListRefresh();
    }

    /// <summary>
    /// Spends only when the balance covers the whole cost. Otherwise nothing changes and nothing
    /// reports the failure. Callers that need to know should compare m_nMagicStone themselves.
    /// </summary>
    public void UseMagicStone(int stone)
    {
        if (m_nMagicStone >= stone)
        {
            m_nMagicStone -= stone;

            CountUILabel[1].text = string.Format(GoldFormat, m_nMagicStone);
            HDLogger.Instance.Value(LogValues.GEM, m_nMagicStone);
            // Shows the button again only when the balance lands exactly on zero after a spend.
            if( m_nMagicStone == 0 )
            {
                GM.PosionButtonX.SetActive(true);
            }
        }

        ListRefresh();
    }

    /// <summary>
    /// Refreshes the affordability of every shop and upgrade list, but not while the game state is
    /// PLAY. During play, currency changes leave the lists stale until a later refresh.
    /// </summary>
    public void ListRefresh()
    {
        if (m_eGameState != DefineEnum.GameState.PLAY)
        {
            ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.CharacterStatTabGoldCheck);
            ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.DroneRefresh);
            ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.SkillGoldCheck);
            ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.NormalItemGoldCheck);
            ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.FairyAttacker);
            ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.FairyHealer);
        }
    }

    /// <summary>
    /// Adds powder with no UI refresh. The AchievementFlag argument is not read.
    /// </summary>
    public void AddMagicPowder(int powder, bool AchievementFlag)
    {
        m_nMagicPowder += powder;
    }

    /// <summary>
    /// Like UseMagicStone, this subtracts only when the full amount is available and otherwise does
    /// nothing.
    /// </summary>
    public void UseMagicPowder(int powder)
    {
        if (m_nMagicPowder >= powder)
        {
            m_nMagicPowder -= powder;
        }
    }

    public void AddEmergencyEscapeTicket(int ticket)
    {
        EmergencyEscapeTicket += ticket;
    }

    /// <summary>
    /// Bonus tickets are spent first, one per call whatever the ticket argument is. Regular tickets
    /// are used only when no bonus ticket remains, and only if at least the requested number is
    /// available.
    /// </summary>
    public void UseEmergencyEscapeTicket(int ticket)
    {
        if (EmergencyEscapePlusTicket != 0)
        {
            EmergencyEscapePlusTicket -= 1;
        }
        else
        {
            if (EmergencyEscapeTicket >= ticket)
            {
                EmergencyEscapeTicket -= ticket;
            }
        }
    }
    #region 장비 관련 함수들

    /// <summary>
    /// 장비 종b류와 장비 인덱스로 장비어빌리티를 산출한다.
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public float GetEquipAbility(int index)
    {
        for (int i = 0; i < vEquipmentData.Count; ++i)
        {
            // 타입을 확인하고
            if (vEquipmentData[i].nType == index)
            {
                if (vEquipmentData[i].nTypeIndex == m_vEquipStorage[(DefineEnum.EquipmentType)index])
                {
                    switch ((DefineEnum.EquipmentType)index)
                    {
                        case DefineEnum.EquipmentType.Weapon:
                        case DefineEnum.EquipmentType.Armor:
                        case DefineEnum.EquipmentType.Shield:
                            {
                                return (vEquipmentData[i].nAbilityValue * 0.01f);
                            }
                        case DefineEnum.EquipmentType.Helmet:
                            {
                                return (vEquipmentData[i].nAbilityValue * 0.001f);
                            }
                    }
                }
            }
        }

        return 0f;
    }

    // 장비데이터 리스트중에서 장비종류하고, 그장비종류의 인덱스에 대한, 어빌리티 value를 가져온다
    public DefineStruct.EquipmentData GetEquipToIndex(int index)
    {
        DefineStruct.EquipmentData TargetData = new DefineStruct.EquipmentData();

        for (int i = 0; i < vEquipmentData.Count; ++i)
        {
            // 타입을 확인하고
            if (vEquipmentData[i].nType == index)
            {
                if (vEquipmentData[i].nTypeIndex == m_vEquipStorage[(DefineEnum.EquipmentType)index])
                {
                    return vEquipmentData[i];
                }
            }
        }

        return TargetData;
    }



    /// <summary>
    /// Counts how many table rows belong to one equipment type, which is the number of items
    /// available for that slot.
    /// </summary>
    public int GetEquipDataCount(DefineEnum.EquipmentType type)
    {
        int NowCount = 0;
        for (int i = 0; i < vEquipmentData.Count; ++i)
        {
            // 타입을 확인하고
            if (vEquipmentData[i].nType == (int)type)
            {
                ++NowCount;
            }
        }
        return NowCount;
    }
    /// <summary>
    /// 장비 struct 구조체의 이미지 리소스명 가져오기
    /// </summary>
    /// <param name="type"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public string GetEquipDataSpriteName(DefineEnum.EquipmentType type, int index)
    {
        for (int i = 0; i < vEquipmentData.Count; ++i)
        {
            // 타입을 확인하고
            if (vEquipmentData[i].nType == (int)type)
            {
                if (vEquipmentData[i].nTypeIndex == index)
                {
                    return vEquipmentData[i].nImageIndex;
                }
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Like GetEquipToIndex, but the caller chooses the item index. It returns a default
    /// EquipmentData when nothing matches.
    /// </summary>
    public DefineStruct.EquipmentData GetEquipLocalData(DefineEnum.EquipmentType type, int index)
    {
        DefineStruct.EquipmentData newEquipmentData = new DefineStruct.EquipmentData();

        for (int i = 0; i < vEquipmentData.Count; ++i)
        {
            // 타입을 확인하고
            if (vEquipmentData[i].nType == (int)type)
            {
                if (vEquipmentData[i].nTypeIndex == index)
                {
                    return vEquipmentData[i];
                }
            }
        }

        return newEquipmentData;
    }

    /// <summary>
    /// Collects the item indices of the given type and grade and returns one at random. Range(0,
    /// Count) excludes Count, so every collected entry can be picked. At least one row must match:
    /// with none, the list is empty and indexing it throws.
    /// </summary>
    public int GetEquipLocalDataToGade( DefineEnum.EquipmentType type, int Grade )
    {
        List<int> rangeList = new List<int>();

        for (int i = 0; i < vEquipmentData.Count; ++i)
        {
            // 타입을 확인하고
            if (vEquipmentData[i].nType == (int)type)
            {
                if (vEquipmentData[i].nGrade == Grade)
                {
                    rangeList.Add(vEquipmentData[i].nTypeIndex);                    
                }
            }
        }

        int RandomValue = UnityEngine.Random.Range(0, rangeList.Count);

        return rangeList[RandomValue];
    }

    // 지금 장착하고 있는 장비 상태일때
    public void EquipmentInitialize()
    {
        for( int i = 0; i < (int)DefineEnum.EquipmentType.MAX; ++i )
        {
            EquipmentManager.GetInstance().EquipmentChangeEx((DefineEnum.EquipmentType)i, GetEquipDataSpriteName((DefineEnum.EquipmentType)i, m_vEquipStorage[(DefineEnum.EquipmentType)i]), m_vEquipStorage[(DefineEnum.EquipmentType)i] + 1);
        }
    }

    /// <summary>
    /// Records the slot's new item, then sends the EquipmentManager a value of ceil((index + 1) /
    /// 10). Index 14 sends ceil(1.5) = 2, and index 9 sends 1. The other equip methods send index +
    /// 1 instead.
    /// </summary>
    public void SetEquip(DefineEnum.EquipmentType type, int index)
    {
        m_vEquipStorage[type] = index;
        EquipmentManager.GetInstance().EquipmentChangeEx(type, GetEquipDataSpriteName(type, m_vEquipStorage[type]), Mathf.CeilToInt((float)(m_vEquipStorage[type] + 1) / 10));
    }

    /// <summary>
    /// 장비를 강화시키는 함수
    /// </summary>
    /// <param name="type"></param>
    /// <param name="UpLevel">기본값 0, 한단계씩 업그레이드.</param>
    public void UpgradeEquip(DefineEnum.EquipmentType type, int UpLevel = 0)
    {
        // A non-zero UpLevel jumps by that many indices, and 0 moves up exactly one. The slot
        // index is not checked against GetEquipDataCount, so the sprite lookup returns
        // string.Empty past the last item.
        if (UpLevel != 0)
            m_vEquipStorage[type] += UpLevel;
        else
            m_vEquipStorage[type]++;
        EquipmentManager.GetInstance().EquipmentChangeEx(type, GetEquipDataSpriteName(type, m_vEquipStorage[type]), m_vEquipStorage[type] + 1);
        // Resets the equipment fairy tip timer after any upgrade.
        FairyTipTimeReset(DefineEnum.FairyTipType.Equipment);
    }

    /// <summary>
    /// Returns the highest item index across the four slots. It starts from 0, so all-zero slots
    /// return 0.
    /// </summary>
    public int GetHighEquipmentLevel()
    {
        int Index = 0;

        for (int i = 0; i < (int)DefineEnum.EquipmentType.MAX; ++i)
        {
            if (Index < m_vEquipStorage[(DefineEnum.EquipmentType)i])
            {
                Index = m_vEquipStorage[(DefineEnum.EquipmentType)i];
            }
        }

        return Index;
    }

    #endregion
    /// <summary>
    /// Updates the progress counter for one achievement type and stores it against that type's
    /// target. Most types increment their own counter here. BuyMagicStone and WaveClear read values
    /// that are kept elsewhere.
    /// </summary>
    public void UpAddAchievementCount(DefineEnum.AchievementConditionType cType)
    {
        // While the last played wave is at or below WaveLockLimit[3], the method returns right
        // away. No counter moves and no special mission, Google Play or leaderboard update
        // happens.
        if( CommonHeader.GetInstance().WaveLockLimit[3] >= m_nLastPlayWave )
        {
            return;
        }

        long nValue = 0;

        switch (cType)
        {
            case DefineEnum.AchievementConditionType.AchievementClear:
                ++m_nAchievementCompleteCount;
                nValue = m_nAchievementCompleteCount;
                break;
            case DefineEnum.AchievementConditionType.BuyMagicStone:
                nValue = m_nBuyAccMagicStone;
                break;
            case DefineEnum.AchievementConditionType.CharacterUpgrade:
                ++m_nCharacterUpgradeCount;
                nValue = m_nCharacterUpgradeCount;
                break;
            case DefineEnum.AchievementConditionType.GetItem:
                ++m_nGetItemCount;
                nValue = m_nGetItemCount;
                break;
            case DefineEnum.AchievementConditionType.GetRune:
                ++m_nGetRuneCount;
                nValue = m_nGetRuneCount;
                break;
            case DefineEnum.AchievementConditionType.GetTreasureBox:
                ++m_nTreasureBoxGetCount;
                nValue = m_nTreasureBoxGetCount;
                break;
            case DefineEnum.AchievementConditionType.BuyEquipment:
                ++m_nEquipmentUpgradeCount;
                nValue = m_nEquipmentUpgradeCount;

                // Google Play achievement slots 20 through 29 are checked against the equipment
                // upgrade count.
                GPAchievementCheck(20, 30, (int)nValue);

                break;
            case DefineEnum.AchievementConditionType.MonsterKill:

                // Each kill also adds 1 to the MonsterHunt special mission, before the local kill
                // count increases.
                AddSpecialMissionValue(DefineEnum.SpecialMissionType.MonsterHunt, 1);

                ++m_nMonsterKillCount;
                nValue = m_nMonsterKillCount;

                // Slots 0 through 9 track kills. Every 100th kill (100, 200, …) also posts the
                // running total to the leaderboard, because the check uses the count after it has
                // been incremented.
                GPAchievementCheck(0, 10, (int)nValue);

                if (m_nMonsterKillCount % 100 == 0)
                {
                    SocialManager.instance.SetLeaderBoardScore("YOUR_LEADERBOARD_ID", m_nMonsterKillCount);
                }

                break;
            case DefineEnum.AchievementConditionType.SkillUpgrade:
                ++m_nSkillUpgradeCount;
                nValue = m_nSkillUpgradeCount;
                break;
            case DefineEnum.AchievementConditionType.SkillUse:

                AddSpecialMissionValue(DefineEnum.SpecialMissionType.SkillUse, 1);

                ++m_nSkillUseCount;
                nValue = m_nSkillUseCount;
                break;
            case DefineEnum.AchievementConditionType.TouchHeal:
                ++m_nTouchHealCount;
                nValue = m_nTouchHealCount;
                break;
            case DefineEnum.AchievementConditionType.WatchAD:
                ++m_nWatchAdCount;
                nValue = m_nWatchAdCount;
                break;
            case DefineEnum.AchievementConditionType.WaveClear:
                // Wave progress is the last played wave minus one, which counts the waves already
                // completed.
                nValue = (m_nLastPlayWave - 1);
                break;
        }

        // Writes the new value only while the stored count is below its maximum. The completion
        // button and popup fire when the value reaches the maximum or passes it in one step.
        // Example: stored 90, max 100 and value 150 store 150 with the popup, and later calls stop
        // updating because 150 is not below 100.
        if( m_vAchievementData[cType].nRewardConditionCount < m_vAchievementData[cType].nRewardConditionCountMax )
        {
            m_vAchievementData[cType].nRewardConditionCount = nValue;

            if (m_vAchievementData[cType].nRewardConditionCount >= m_vAchievementData[cType].nRewardConditionCountMax)
            {
                //미션버튼에만 팝업 활성화 표시
                SetNewButtonActive(DefineEnum.GameNewButtonUIType.MISSION, true);

                StartAchievementPop("\"" + TextManager.instance.GetText(m_vAchievementData[cType].strName) + "\" " + TextManager.instance.GetText("Common_Complete"));
            }
        }

        // Refreshes this achievement's row in the solo list even when the count was already at its
        // maximum.
        ListManager.GetInstance().UpgradeAllCellAchievement(DefineEnum.ListViewType.AchievementSolo, cType);
    }

    /// <summary>
    /// Marks every Google Play achievement in [start, end) whose threshold Value has reached. The
    /// local flag is set whether or not the player is logged in, so an achievement reached while
    /// logged out is never unlocked online by this method later. vGPAchievementInfo must have at
    /// least end entries.
    /// </summary>
    private void GPAchievementCheck(int start, int end, int Value)
    {
        for( int i = start; i < end; ++i )
        {
            if( !vGPAchievementInfo[i].bCompleteFlag && Value >= vGPAchievementInfo[i].nRewardCondition )
            {
                vGPAchievementInfo[i].bCompleteFlag = true;

                if( SocialManager.instance.m_bLoginFlag )
                {
                    GooglePlayManager.Instance.UnlockAchievementById(vGPAchievementInfo[i].strCode);
                }
            }
        }
    }

    /// <summary>
    /// Returns the same counter values UpAddAchievementCount uses for each type without changing
    /// them. WaveClear is derived from the last played wave, and unlisted types return 0.
    /// </summary>
    public long GetAchievementNowCount(DefineEnum.AchievementConditionType cType)
    {
        switch (cType)
        {
            case DefineEnum.AchievementConditionType.AchievementClear:
                return m_nAchievementCompleteCount;
            case DefineEnum.AchievementConditionType.BuyMagicStone:
                return m_nBuyAccMagicStone;
            case DefineEnum.AchievementConditionType.CharacterUpgrade:
                return m_nCharacterUpgradeCount;
            case DefineEnum.AchievementConditionType.GetItem:
                return m_nGetItemCount;
            case DefineEnum.AchievementConditionType.GetRune:
                return m_nGetRuneCount;
            case DefineEnum.AchievementConditionType.GetTreasureBox:
                return m_nTreasureBoxGetCount;
            case DefineEnum.AchievementConditionType.BuyEquipment:
                return m_nEquipmentUpgradeCount;
            case DefineEnum.AchievementConditionType.MonsterKill:
                return m_nMonsterKillCount;
            case DefineEnum.AchievementConditionType.SkillUpgrade:
                return m_nSkillUpgradeCount;
            case DefineEnum.AchievementConditionType.SkillUse:
                return m_nSkillUseCount;
            case DefineEnum.AchievementConditionType.TouchHeal:
                return m_nTouchHealCount;
            case DefineEnum.AchievementConditionType.WatchAD:
                return m_nWatchAdCount;
            case DefineEnum.AchievementConditionType.WaveClear:
                return (m_nLastPlayWave - 1);
        }

        return 0;
    }

    /// <summary>
    /// Reads the stored completion flag for one achievement type. The type must be present in
    /// m_vAchievementData.
    /// </summary>
    public bool GetAchievementCompleteFlag(DefineEnum.AchievementConditionType cType)
    {
        return m_vAchievementData[cType].bCompleteFlag;
    }
}
