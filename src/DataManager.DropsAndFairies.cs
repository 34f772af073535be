/*
 * Acts as one part of the shared game-data singleton, turning table lookups and timers into
 * spawned drops and UI updates. The equipment checks compare the stored tier from m_vEquipStorage
 * or GetEquipToIndex with the table size. The size and offset lookups pick one of seven offset
 * lists by equipment type and match entries by image name. Item, rune and ticket drops are
 * instantiated under CoinParent and recorded in lists that ItemAllDelete and ItemFastGetAll later
 * walk, while field coins come from the GetNowCoin pool and UI coins from GetNGUICoin. Fairy
 * methods move entries between the Purchase, Open and Use states, and every change ends by
 * rebuilding abilities in FairyAbilityInitialize, which calls FairyChange to restore skins and
 * save.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Spine;
public partial class DataManager : MonoBehaviour
{   
    /// <summary>
    /// Returns true as soon as any equipment type has both a higher tier in its table and enough
    /// dropped materials for it. count is the last valid tier index, so with 5 table entries count
    /// is 4: a current nTypeIndex of 3 passes (3 + 1 &lt;= 4) and 4 fails. Types are walked from 0
    /// up to but not including MAX.
    /// </summary>
    public bool isEquipUpgradePossible()
    {
        for (int i = 0; i < (int)DefineEnum.EquipmentType.MAX; i++)
        {
            //현재 장비 갯수
            int count = instance.GetEquipDataCount((DefineEnum.EquipmentType)i) - 1;

            //다음 장비보다 작으면
            if (GetEquipToIndex(i).nTypeIndex + 1 <= count)
            {
                //장비 아이템 갯수만큼 있으면 
                if (GetDroptItemCount(i) >= GetEquipToIndex(i).nMaterialNeedCount)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Tells whether the stored tier of equipType can rise by one plus upLevel steps and still be
    /// inside the table, without looking at materials. With 10 entries and a stored tier of 7,
    /// upLevel 1 gives 7 + 1 + 1 = 9 &lt;= 9 and passes, while upLevel 2 gives 10 and fails.
    /// </summary>
    public bool isEquipUpgradePossible(DefineEnum.EquipmentType equipType, int upLevel)
    {
        int count = instance.GetEquipDataCount(equipType);
        if ((int)m_vEquipStorage[equipType] + 1 + upLevel <= count - 1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Looks up the display size of a piece of equipment by its image name in the offset table for
    /// its type, returning the first exact, case-sensitive match or 0 when none matches.
    /// </summary>
    public float GetEquipmentSize(DefineEnum.EquipmentType eType, string EquipName)
    {
        List<DefineStruct.EquipmentOffsetData> tempList = null;
        // Only these seven types map to a list; any other value leaves tempList null, and the
        // Count read below then throws NullReferenceException.
        switch (eType)
        {
            case DefineEnum.EquipmentType.Weapon:
                {
                    tempList = vEquipOffsetWeaponData;
                    break;
                }
            case DefineEnum.EquipmentType.Armor:
                {
                    tempList = vEquipOffsetArmorData;
                    break;
                }
            case DefineEnum.EquipmentType.Shield:
                {
                    tempList = vEquipOffsetShieldData;
                    break;
                }
            case DefineEnum.EquipmentType.Helmet:
                {
                    tempList = vEquipOffsetHelmetData;
                    break;
                }
            case DefineEnum.EquipmentType.Legs:
                {
                    tempList = vEquipOffsetLegData;
                    break;
                }
            case DefineEnum.EquipmentType.Head:
                {
                    tempList = vEquipOffsetHeadData;
                    break;
                }
            case DefineEnum.EquipmentType.Arm:
                {
                    tempList = vEquipOffsetArmData;
                    break;
                }
        }
        for (int i = 0; i < tempList.Count; i++)
        {
            if (tempList[i].strEquipIamgeName.Equals(EquipName))
            {
                return tempList[i].fSize;
            }
        }
        return 0;
    }
    /// <summary>
    /// Same lookup as GetEquipmentSize over the same seven lists, returning the stored offset
    /// instead, or Vector2.zero when no image name matches, so a missing entry and a real zero
    /// offset look the same to the caller.
    /// </summary>
    public Vector2 GetEquipmentOffset(DefineEnum.EquipmentType eType, string EquipName)
    {
        List<DefineStruct.EquipmentOffsetData> tempList = null;
        switch (eType)
        {
            case DefineEnum.EquipmentType.Weapon:
                {
                    tempList = vEquipOffsetWeaponData;
                    break;
                }
            case DefineEnum.EquipmentType.Armor:
                {
                    tempList = vEquipOffsetArmorData;
                    break;
                }
            case DefineEnum.EquipmentType.Shield:
                {
                    tempList = vEquipOffsetShieldData;
                    break;
                }
            case DefineEnum.EquipmentType.Helmet:
                {
                    tempList = vEquipOffsetHelmetData;
                    break;
                }
            case DefineEnum.EquipmentType.Legs:
                {
                    tempList = vEquipOffsetLegData;
                    break;
                }
            case DefineEnum.EquipmentType.Head:
                {
                    tempList = vEquipOffsetHeadData;
                    break;
                }
            case DefineEnum.EquipmentType.Arm:
                {
                    tempList = vEquipOffsetArmData;
                    break;
                }
        }
        for (int i = 0; i < tempList.Count; i++)
        {
            if (tempList[i].strEquipIamgeName.Equals(EquipName))
            {
                return tempList[i].Offset;
            }
        }
        return Vector2.zero;
    }
    /// <summary>
    /// Spawns one equipment drop for ItemIndex 0 to 3 at StartPosition, but only outside boss
    /// fights and only once the per-type cooldown from CommonHeader has elapsed since the last drop
    /// of that type. Cooldowns are measured on TotalPlayTime, and each type keeps its own
    /// timestamp, so a weapon drop does not delay an armor drop.
    /// </summary>
    public void CreateItem(Vector3 StartPosition,int Monsterindex, int ItemIndex,int GroundIndex,  bool boss = false)
    {

        GameObject tempObject = null;
        switch (ItemIndex)
        {
            case 0:
                {
                    // With boss true the method always returns here, so bosses never spawn
                    // equipment through this path; the timestamp below is reset only when an
                    // object was actually created.
                    if (!boss && TotalPlayTime - CreateWeaponEquipTime >= CommonHeader.EquipWeaponCreateTime)
                        tempObject = Instantiate(ResourceManager.GetInstance().GameItem1Object, new Vector3(0, 0, 0), transform.rotation) as GameObject;
                    else
                        return;
                    CreateWeaponEquipTime = TotalPlayTime;
                    break;
                }
            case 1:
                {
                    if (!boss && TotalPlayTime - CreateArmorEquipTime >= CommonHeader.EquipArmorCreateTime)
                        tempObject = Instantiate(ResourceManager.GetInstance().GameItem2Object, new Vector3(0, 0, 0), transform.rotation) as GameObject;
                    else
                        return;
                    CreateArmorEquipTime = TotalPlayTime;
                    break;
                }
            case 2:
                {
                    if (!boss && TotalPlayTime - CreateShieldEquipTime >= CommonHeader.EquipShieldCreateTime)
                        tempObject = Instantiate(ResourceManager.GetInstance().GameItem3Object, new Vector3(0, 0, 0), transform.rotation) as GameObject;
                    else
                        return;
                    CreateShieldEquipTime = TotalPlayTime;
                    break;
                }
            case 3:
                {
                    if (!boss && TotalPlayTime - CreateHelmetEquipTime >= CommonHeader.EquipHelmetCreateTime)
                        tempObject = Instantiate(ResourceManager.GetInstance().GameItem4Object, new Vector3(0, 0, 0), transform.rotation) as GameObject;
                    else
                        return;
                    CreateHelmetEquipTime = TotalPlayTime;
                    break;
                }
        }

        // An ItemIndex outside 0 to 3 matches no case, so tempObject stays null and this
        // GetComponent call throws.
        ItemObject item = tempObject.GetComponent<ItemObject>();
        item.Init(ItemIndex, Monsterindex,boss);

        // The parent is set before localPosition, so StartPosition's x and y are read in
        // CoinParent's space; z is forced to 0 whatever StartPosition carries.
        tempObject.transform.parent = CoinParent;
        tempObject.transform.localScale = new Vector3(0.13f, 0.13f);
        tempObject.transform.localPosition = new Vector3(StartPosition.x, StartPosition.y, 0);
        // Recording the item is what lets ItemAllDelete destroy it and ItemFastGetAllCo pull it in
        // later.
        m_vItemObjectList.Add(item);
    }

    /// <summary>
    /// Spawns one rune of the given type with no cooldown and passes Count on to RuneObject.Init.
    /// eType must be one of the five handled types, or tempObject stays null and GetComponent
    /// throws.
    /// </summary>
    public void CreateRune(Vector3 StartPosition, DefineEnum.RuneType eType, int Count, int GroundIndex, bool boss = false)
    {
        GameObject tempObject = null;
        switch (eType)
        {
            case DefineEnum.RuneType.Speed:
                {
                    tempObject = Instantiate(ResourceManager.GetInstance().RuneSObject, new Vector3(0, 0, 0), transform.rotation) as GameObject;
                    break;
                }
            case DefineEnum.RuneType.Critical:
                tempObject = Instantiate(ResourceManager.GetInstance().RuneCObject, new Vector3(0, 0, 0), transform.rotation) as GameObject;
                break;
            case DefineEnum.RuneType.Escape:
                tempObject = Instantiate(ResourceManager.GetInstance().RuneEObject, new Vector3(0, 0, 0), transform.rotation) as GameObject;
                break;
            case DefineEnum.RuneType.Attack:
                tempObject = Instantiate(ResourceManager.GetInstance().RuneAObject, new Vector3(0, 0, 0), transform.rotation) as GameObject;
                break;
            case DefineEnum.RuneType.Heal:
                tempObject = Instantiate(ResourceManager.GetInstance().RuneHObject, new Vector3(0, 0, 0), transform.rotation) as GameObject;
                break;
        }

        RuneObject runeObject = tempObject.GetComponent<RuneObject>();
        runeObject.Init(eType, Count, boss);

        tempObject.transform.parent = CoinParent;
        tempObject.transform.localScale = new Vector3(0.13f, 0.13f);
        tempObject.transform.localPosition = new Vector3(StartPosition.x, StartPosition.y, 0);
        m_vRuneObjectList.Add(runeObject);
    }
    /// <summary>
    /// Spawns a boss ticket drop, gated by a cooldown on real time and by progress: m_nLastPlayWave
    /// must be at least 21.
    /// </summary>
    public void CreateTicket(Vector3 StartPosition, int Count, int GroundIndex, bool boss = false)
    {
        // Time.realtimeSinceStartup ignores Time.timeScale, so the ticket cooldown keeps running
        // while the game is slowed or paused. The timestamp is updated before the wave test, so a
        // drop blocked by low progress still starts a new cooldown.
        if ((Time.realtimeSinceStartup - CreateTicketTime) >= CommonHeader.BossTicketCreateTime)
        {
            CreateTicketTime = Time.realtimeSinceStartup;
        }
        else
        {
            return;
        }
        if (instance.m_nLastPlayWave < 21)//보스가 아직 안깨졌으면
        {
            return;
        }
        GameObject tempObject = null;
        tempObject = Instantiate(ResourceManager.GetInstance().TicketObject, new Vector3(0, 0, 0), transform.rotation) as GameObject;

        TicketObject ticketObject = tempObject.GetComponent<TicketObject>();
        ticketObject.Init(Count, boss);
        tempObject.transform.parent = CoinParent;
        // Tickets use a larger scale than items and runes, which use 0.13.
        tempObject.transform.localScale = new Vector3(0.17f, 0.17f);
        tempObject.transform.localPosition = new Vector3(StartPosition.x, StartPosition.y, 0);
        m_vTicketObjectList.Add(ticketObject);
    }
    public void TreasureCreateCoin(Vector3 StartPosition, int Gold, int GroundIndex, bool isBonusFlag = false)
    {
        int GoldCreateCount = 0;
        HDSound.SoundManager.instance.SoundPlay(HDSound.eSound.Sound_GoldGet);
        GoldCreateCount = (Gold / 50) > 3 ? 3 : Mathf.CeilToInt(Gold / 50.0f);
        for (int i = 0; i < GoldCreateCount; i++)
        {
            CoinObject CoinObjects = GetNowCoin();
            CoinObjects.gameObject.SetActive(true);
            CoinObjects.Init(DefineEnum.CoinGetType.TreasureBox, false);
            CoinObjects.m_fGold = ((float)Gold) / ((float)GoldCreateCount);
            CoinObjects.transform.parent = CoinParent;
            CoinObjects.transform.localScale = new Vector3(0.18f, 0.18f);
            CoinObjects.transform.localPosition = new Vector3(StartPosition.x, StartPosition.y, 0);
        }
    }
    /// <summary>
    /// Starts a series of field coin bursts for a boss kill; the work runs in BossCreateCoinCo so
    /// the bursts spread over many frames.
    /// </summary>
    public void BossCreateCoin(Vector3 StartPosition, int Gold, int GroundIndex )
    {
        StartCoroutine(BossCreateCoinCo(StartPosition, Gold, GroundIndex));
    }
    /// <summary>
    /// Adds Time.fixedDeltaTime once per rendered frame rather than the real frame time, so the
    /// pace between bursts follows frame count, not wall-clock time. Each time the total passes
    /// 0.05, a burst is spawned and the timer resets. The loop ends once count passes 20, giving 21
    /// bursts, and every burst splits the full Gold among its coins.
    /// </summary>
    IEnumerator BossCreateCoinCo(Vector3 StartPosition, int Gold, int GroundIndex)
    {
        float CreateDelayTime = 0;
        int count = 0;
        while (true)
        {
            CreateDelayTime += Time.fixedDeltaTime;
            if (CreateDelayTime > 0.05f)
            {
                int GoldCreateCount = 0;
                HDSound.SoundManager.instance.SoundPlay(HDSound.eSound.Sound_GoldGet);
                GoldCreateCount = (Gold / 50) > 3 ? 3 : Mathf.CeilToInt(Gold / 50.0f);
                for (int i = 0; i < GoldCreateCount; i++)
                {
                    CoinObject CoinObjects = GetNowCoin();
                    CoinObjects.gameObject.SetActive(true);

                    CoinObjects.Init(DefineEnum.CoinGetType.None, true);

                    CoinObjects.m_fGold = ((float)Gold) / ((float)GoldCreateCount);

                    CoinObjects.transform.parent = CoinParent;
                    CoinObjects.transform.localScale = new Vector3(0.18f, 0.18f);

                    CoinObjects.transform.localPosition = new Vector3(StartPosition.x, StartPosition.y, 0);
                }
                count++;
                CreateDelayTime = 0;
            }
            if (count > 20)
            {
                yield break;
            }
            yield return null;
        }
    }
    /// <summary>
    /// Spawns field coins from the pool for an ordinary kill, all at StartPosition, each carrying
    /// an equal float share of Gold; the boss flag passed to Init is false here and true in
    /// BossCreateCoinCo.
    /// </summary>
    public void CreateCoin(Vector3 StartPosition, int Gold, int GroundIndex, bool isBonusFlag = false)
    {
        int GoldCreateCount = 0;
        // Integer Gold / 50 is capped at 3 only when it is above 3; otherwise the ceiling of Gold
        // / 50.0 is used. So 40 gives 1 coin of 40, 120 gives 3 coins of 40 and 400 gives 3 coins
        // of about 133.3, but 180 gives 180 / 50 = 3, not above 3, so Ceil(3.6) = 4 coins of 45.
        // Gold of 0 or less gives no coins.
        GoldCreateCount = (Gold / 50) > 3 ? 3 : Mathf.CeilToInt(Gold / 50.0f);
        for (int i = 0; i < GoldCreateCount; i++)
        {
            // GetNowCoin hands back a pooled CoinObject, so the coin is re-activated,
            // re-initialised and re-parented each time rather than instantiated.
            CoinObject CoinObjects = GetNowCoin();
            CoinObjects.gameObject.SetActive(true);

            CoinObjects.Init(DefineEnum.CoinGetType.None, false);

            CoinObjects.m_fGold = ((float)Gold) / ((float)GoldCreateCount);

            CoinObjects.transform.parent = CoinParent;
            CoinObjects.transform.localScale = new Vector3(0.18f, 0.18f);

            CoinObjects.transform.localPosition = new Vector3(StartPosition.x, StartPosition.y, 0);
        }
    }

    /// <summary>
    /// Hides every pooled field and bonus coin instead of destroying them, so they stay in the
    /// pool. vBonusCoinStorage is indexed with the same i, so it must hold at least as many entries
    /// as vCoinStorage.
    /// </summary>
    public void CoinAllDelete()
    {
        for (int i = 0; i < vCoinStorage.Count; i++)
        {
            vCoinStorage[i].gameObject.SetActive(false);
            vBonusCoinStorage[i].gameObject.SetActive(false);
        }
    }
    public void CoinFastGetAll(float time = 2)
    {
        StartCoroutine(CoinFastGetAllCo(time));
    }
    /// <summary>
    /// The wait uses scaled time, so while Time.timeScale is 0 the pull does not start. After the
    /// wait, only coins that are still active are told to fly in, which skips coins already
    /// collected or hidden.
    /// </summary>
    IEnumerator CoinFastGetAllCo(float time)
    {
        //광석이 퍼지는 시간
        yield return new WaitForSeconds(time);
        //광석 끌려 가는 시간
        for (int i = 0; i < vCoinStorage.Count; i++)
        {
            if (vCoinStorage[i].gameObject.activeSelf)
            {
                vCoinStorage[i].GetComponent<CoinObject>().FastGetCoin();
            }
            if (vBonusCoinStorage[i].gameObject.activeSelf)
            {
                vBonusCoinStorage[i].GetComponent<CoinObject>().FastGetCoin();
            }
        }
    }

    /// <summary>
    /// Destroys every spawned item, rune and ticket and then empties the three lists, so no
    /// destroyed object is left for ItemFastGetAllCo to reach.
    /// </summary>
    public void ItemAllDelete()
    {
        for (int i = 0; i < m_vItemObjectList.Count; i++)
        {
            Destroy(m_vItemObjectList[i].gameObject);
        }
        for (int i = 0; i < m_vRuneObjectList.Count; i++)
        {
            Destroy(m_vRuneObjectList[i].gameObject);
        }
        for (int i = 0; i < m_vTicketObjectList.Count; i++)
        {
            Destroy(m_vTicketObjectList[i].gameObject);
        }
        m_vItemObjectList.Clear();
        m_vRuneObjectList.Clear();
        m_vTicketObjectList.Clear();
    }
    public void ItemFastGetAll(float time = 2)
    {
        StartCoroutine(ItemFastGetAllCo(time));
    }
    /// <summary>
    /// Waits the scaled delay, then calls FastGetItem on every tracked item, rune and ticket;
    /// unlike the coin version it does not check whether each object is active.
    /// </summary>
    IEnumerator ItemFastGetAllCo(float time)
    {
        //광석이 퍼지는 시간
        yield return new WaitForSeconds(time);
        //광석 끌려 가는 시간
        for (int i = 0; i < m_vItemObjectList.Count; i++)
        {
            m_vItemObjectList[i].FastGetItem();
        }
        for (int i = 0; i < m_vRuneObjectList.Count; i++)
        {
            m_vRuneObjectList[i].FastGetItem();
        }
        for (int i = 0; i < m_vTicketObjectList.Count; i++)
        {
            m_vTicketObjectList[i].FastGetItem();
        }
    }
    /// <summary>
    /// Sets nTicketMaxCount to twice the ticket cost of the furthest boss the player can reach.
    /// Walking stages from the last down to index 1, the first i whose previous stage is cleared
    /// selects boss i. With four stages and stages 0 and 1 cleared, i = 3 fails and i = 2 succeeds,
    /// so the max is vWorldBossMonsterInfo[2].nNeedTicketValue * 2. With nothing cleared, boss 0's
    /// cost is used, so vWorldBossMonsterInfo must be non-empty and at least as long as
    /// vWorldBossStageData.
    /// </summary>
    public void BossMaxTicketRefesh()
    {
        for (int i = instance.vWorldBossStageData.Count - 1; i > 0; i--)
        {
            if (instance.vWorldBossStageData[i - 1].bStageClearFlag)
            {
              
                nTicketMaxCount = (instance.vWorldBossMonsterInfo[i].nNeedTicketValue * 2);
                return;
            }
        }
        nTicketMaxCount = (instance.vWorldBossMonsterInfo[0].nNeedTicketValue * 2);
    }

    /// <summary>
    /// Adds tickets and recolors the label: the first color tag when the count is at or above
    /// nTicketMaxCount, the second one otherwise. Coupon tickets are always added, even past the
    /// max. Other tickets are all-or-nothing: with a max of 10 and 9 held, adding 1 reaches 10, but
    /// adding 2 would give 11, so nothing is added and the label shows 9 with the limit tag.
    /// </summary>
    public void AddTicket(int count , bool coupon = false)
    {
        if (coupon)
        {
            BossTicket = BossTicket + count;
            if (BossTicket >= nTicketMaxCount)
                GM.BossStageTicketLabel.text = "[FF0000]" + BossTicket + "[-]";
            else
                GM.BossStageTicketLabel.text = "[1B1F26]" + BossTicket + "[-]";
        }
        else
        {
            if (BossTicket + count > nTicketMaxCount)
                GM.BossStageTicketLabel.text = "[FF0000]" + BossTicket + "[-]";
            else if (BossTicket + count == nTicketMaxCount)
            {
                BossTicket = BossTicket + count;
                GM.BossStageTicketLabel.text = "[FF0000]" + BossTicket + "[-]";
            }
            else
            {
                BossTicket = BossTicket + count;
                GM.BossStageTicketLabel.text = "[1B1F26]" + BossTicket + "[-]";
            }
        }
    }
    /// <summary>
    /// Re-applies the coupon-path color rule of AddTicket to the current BossTicket and
    /// nTicketMaxCount without changing either.
    /// </summary>
    public void TicketLimitColorRefresh()
    {
        if (BossTicket >= nTicketMaxCount)
            GM.BossStageTicketLabel.text = "[FF0000]" + BossTicket + "[-]";
        else
            GM.BossStageTicketLabel.text = "[1B1F26]" + BossTicket + "[-]";
    }
    /// <summary>
    /// Spends tickets and counts one more boss stage play. It does not check that enough tickets
    /// are held and always writes the normal color tag, so the balance must be checked before
    /// calling.
    /// </summary>
    public void UseTicket(int count)
    {
        BossTicket = BossTicket - count;
        GM.BossStageTicketLabel.text = "[1B1F26]" + BossTicket + "[-]";
        BossStagePlayCount++;
    }
    /// <summary>
    /// Achievement gold is dropped as UI coins one every 0.1 seconds through TimeGapCreateCoin; the
    /// magic stone and typed variants below use a 0.08 second gap.
    /// </summary>
    public void AchievementCreateCoin(int Gold, GameObject parentObject)
    {
        StartCoroutine(TimeGapCreateCoin(0.1f,Gold,parentObject));
    }
    public void AchievementCreateMagicStone(int stone, GameObject parentObject)
    {
        StartCoroutine(TimeGapCreateCoin(0.08f, stone, parentObject));
    }
    public void CreateCoin(int Gold, GameObject parentObject, DefineEnum.CoinGetType type)
    {
        StartCoroutine(TimeGapCreateCoin(0.08f, Gold, parentObject,false,type));
    }
    /// <summary>
    /// Splits the reward like the typed CreateCoin, but through PlayRewardTimeGapCreateCoin, which
    /// also drives Time.timeScale.
    /// </summary>
    public void PlayRewardCrateCoin(int Gold, GameObject parentObject, DefineEnum.CoinGetType type)
    {
        StartCoroutine(PlayRewardTimeGapCreateCoin(0.08f, Gold, parentObject, false, type));
    }
    /// <summary>
    /// Runs the game at Time.timeScale 1 while the reward coins appear, because WaitForSeconds
    /// counts scaled time and would not finish at 0. m_bPlayRewardWaitingFlag stays true for the
    /// whole run. One second after the last coin, the game is frozen at timeScale 0, whatever the
    /// scale was before.
    /// </summary>
    IEnumerator PlayRewardTimeGapCreateCoin(float time, int gold, GameObject parentObject, bool magicstone = false, DefineEnum.CoinGetType type = DefineEnum.CoinGetType.Achievement)
    {
        m_bPlayRewardWaitingFlag = true;
        Time.timeScale = 1;
        int GoldCreateCount = 0;
        int Backup = gold;
        // Up to 10 gold gives one coin per gold, 11 to 999 gives 5 coins, 1000 to 10000 gives 7
        // and anything larger gives 10. Zero or negative gold makes the count 0 or less, so no
        // coins are made.
        if (gold <= 10)
        {
            GoldCreateCount = gold;
        }
        else if (gold > 10 && gold <= 999)
        {
            GoldCreateCount = 5;
        }
        else if (gold >= 1000 && gold <= 10000)
        {
            GoldCreateCount = 7;
        }
        else
        {
            GoldCreateCount = 10;
        }
        for (int i = 0; i < GoldCreateCount; i++)
        {
            GameObject CoinObjects = GetNGUICoin();
            CoinObjects.SetActive(true);
            CoinObject CoinTemp = CoinObjects.GetComponent<CoinObject>();

            // Parenting to parentObject and zeroing localPosition puts the coin on that object.
            // Unity keeps the world position when parent is reassigned, so moving the coin under
            // NGUICoinParent leaves it at the same spot.
            CoinObjects.transform.parent = parentObject.transform;
            CoinObjects.transform.localPosition = new Vector3(0, 0, 0);
            CoinObjects.transform.parent = GM.NGUICoinParent;
            CoinObjects.transform.localScale = new Vector3(1, 1);
            CoinTemp.Init(type, false);

            if (GoldCreateCount == 0)
                CoinTemp.m_fGold = gold;
            else
                CoinTemp.m_fGold = ((float)gold) / ((float)GoldCreateCount);
            // Each coin's share is truncated when subtracted, so Backup collects the lost
            // remainder. For example, 1234 gold over 7 coins is about 176.29 each, 7 * 176 = 1232
            // is subtracted, and a final coin carries the remaining 2.
            Backup -= (int)(CoinTemp.m_fGold);
            yield return new WaitForSeconds(time);
        }
        // The extra coin appears only when truncation left something over; with an exact split
        // such as 500 over 5, Backup reaches 0 and no extra coin is made.
        if (Backup > 0)
        {
            GameObject CoinObjects = GetNGUICoin();
            CoinObjects.SetActive(true);
            CoinObject CoinTemp = CoinObjects.GetComponent<CoinObject>();

            CoinObjects.transform.parent = parentObject.transform;
            CoinObjects.transform.localPosition = new Vector3(0, 0, 0);
            CoinObjects.transform.parent = GM.NGUICoinParent;
            CoinObjects.transform.localScale = new Vector3(1, 1);
            CoinTemp.Init(type, false);
            CoinTemp.m_fGold = Backup;
        }
        yield return new WaitForSeconds(1);
        Time.timeScale = 0.0f;
        m_bPlayRewardWaitingFlag = false;
    }
    /// <summary>
    /// Drops gold as UI coins one at a time, time seconds apart, all from one spot: the first coin
    /// takes parentObject's position, and later coins copy its local position under NGUICoinParent.
    /// Counts and remainders follow the same rules as PlayRewardTimeGapCreateCoin, but
    /// Time.timeScale is left alone, so the waits stall while the game is paused.
    /// </summary>
    IEnumerator TimeGapCreateCoin(float time, int gold, GameObject parentObject, bool magicstone = false, DefineEnum.CoinGetType type = DefineEnum.CoinGetType.Achievement)
    {
        int GoldCreateCount = 0;
        int Backup = gold;
        if (gold <= 10)
        {
            GoldCreateCount = gold;
        }
        else if (gold > 10 && gold <= 999)
        {
            GoldCreateCount = 5;
        }
        else if (gold >= 1000 && gold <= 10000)
        {
            GoldCreateCount = 7;
        }
        else
        {
            GoldCreateCount = 10;
        }
        Vector3 BackupPosition = Vector3.zero;
        for (int i = 0; i < GoldCreateCount; i++)
        {
            GameObject CoinObjects = GetNGUICoin();
            CoinObjects.SetActive(true);
            CoinObject CoinTemp = CoinObjects.GetComponent<CoinObject>();
            // Only the first coin is attached to parentObject. Later coins are zeroed under
            // whatever parent they had and then moved to BackupPosition, so parentObject is read
            // once even if it moves during the drop.
            if (i == 0)
            {
                CoinObjects.transform.parent = parentObject.transform;
            }
            CoinObjects.transform.localPosition = new Vector3(0, 0, 0);
            CoinObjects.transform.parent = GM.NGUICoinParent;
            CoinObjects.transform.localScale = new Vector3(1, 1);
            if (i == 0)
            {
                BackupPosition = CoinObjects.transform.localPosition;
            }
            else
            {
                CoinObjects.transform.localPosition = BackupPosition;
            }
            CoinTemp.Init(type, false);

            if (GoldCreateCount == 0)
                CoinTemp.m_fGold = gold;
            else
                CoinTemp.m_fGold = ((float)gold) / ((float)GoldCreateCount);
            Backup -= (int)(CoinTemp.m_fGold);
            yield return new WaitForSeconds(time);
        }
        // The remainder coin is placed at BackupPosition like the others. When the loop makes no
        // coins, as for 0 gold, Backup is 0 or less and this is skipped.
        if (Backup > 0)
        {
            GameObject CoinObjects = GetNGUICoin();
            CoinObjects.SetActive(true);
            CoinObject CoinTemp = CoinObjects.GetComponent<CoinObject>();

            CoinObjects.transform.localPosition = new Vector3(0, 0, 0);
            CoinObjects.transform.parent = GM.NGUICoinParent;
            CoinObjects.transform.localScale = new Vector3(1, 1);
            CoinObjects.transform.localPosition = BackupPosition;
            CoinTemp.Init(type, false);
            CoinTemp.m_fGold= Backup;
        }
    }

    /// <summary>
    /// Shakes the camera within a sphere of radius Shake around its local origin until EndTime of
    /// game-speed-scaled time has passed. It then snaps the camera back to Vector3.zero, so the
    /// camera must rest at its local origin. As an IEnumerator it does nothing unless started with
    /// StartCoroutine.
    /// </summary>
    public IEnumerator CameraShake(float EndTime, float Shake = 0.03f)
    {
        float ShakeTime = 0.0f;
        while (EndTime > ShakeTime)
        {
            GM.camTransform.localPosition = Vector3.zero + UnityEngine.Random.insideUnitSphere * Shake;
            ShakeTime += Time.deltaTime * GameSpeed;
            yield return null;
        }
        GM.camTransform.localPosition = Vector3.zero;
    }
    /// <summary>
    /// Waits 0.03 of scaled time before shaking, and that wait counts toward EndTime, so an EndTime
    /// of 0.03 or less produces no shake. The position is captured after the wait and restored at
    /// the end, so any other change to trans during the shake is undone.
    /// </summary>
    public IEnumerator ObjectShake(Transform trans, float EndTime, float Shake = 0.01f)
    {
        float ShakeTime = 0.0f;
        while (ShakeTime < 0.03f)
        {
            ShakeTime += Time.deltaTime * GameSpeed;
            yield return null;
        }

        Vector3 BackupPosition = trans.localPosition;
        while (EndTime > ShakeTime)
        {
            trans.localPosition = BackupPosition + UnityEngine.Random.insideUnitSphere * Shake;
            ShakeTime += Time.deltaTime * GameSpeed;
            yield return null;
        }
        trans.localPosition = BackupPosition;
    }
    public void SwordLockMonster()
    {
        StartCoroutine(SwordLock());
    }
    /// <summary>
    /// Sets GM.SwordNoToMonsterFlag for HeroStunTime, counted as Time.deltaTime times GameSpeed. If
    /// calls overlap, each one clears the flag when it finishes, so the first to end lifts the lock
    /// even if a later one is still running.
    /// </summary>
    IEnumerator SwordLock()
    {
        GM.SwordNoToMonsterFlag = true;
        float SwordLockTime = 0;
        while (SwordLockTime < CommonHeader.GetInstance().HeroStunTime)
        {
            SwordLockTime += Time.deltaTime * GameSpeed;
            yield return null;
        }
        GM.SwordNoToMonsterFlag = false;
    }

    /// <summary>
    /// Makes fairy index the one in use for its type: that entry becomes Use, any other entry in
    /// Use drops back to Open, and entries still in Purchase are untouched. If index is outside the
    /// list, every Use entry is cleared and none is set. Ends by refreshing the list view for the
    /// type and saving.
    /// </summary>
    public void FairyChange(DefineEnum.FairyType type, int index)
    {
        List<DefineStruct.FairyInfo> fairyList = null;
        switch (type)
        {
            case DefineEnum.FairyType.Attaker:
                fairyList = instance.vAttackerFairyInfo;
                break;
            case DefineEnum.FairyType.Healer:
                fairyList = instance.vHealerFairyInfo;
                break;
        }
        for (int i = 0; i < fairyList.Count; i++)
        {
            if (index == i)
            {
                fairyList[i].ePurchaseState = DefineEnum.FairyState.Use;
                // The branch follows the entry's own nFairyType rather than the type argument, so
                // each list must hold only fairies of its own type.
                if (fairyList[i].nFairyType == DefineEnum.FairyType.Attaker)
                {
                    // Sprite names are one-based, so index 0 shows helicopter1.
                    GM.AttackerFairy.GetComponent<UISprite>().spriteName = "helicopter" + (index+1);
                    if (index == 5)//히든의 경우
                    {
                        GM.AttackerBackgroundEffect.SetActive(true);
                    }
                    else
                        GM.AttackerBackgroundEffect.SetActive(false);
                }
                else
                {
					// Skin numbers for indices 1 and 2 are swapped: index 0 uses bike1, 1 uses
					// bike3, 2 uses bike2 and 3 uses bike4, with the matching seat skin on the
					// first hero.
					if (index == 1)//경트
                    {
                        Util.instance.SpineSkinChange(GM.HealerFairy.GetComponent<SkeletonAnimation>(), "bike" + (index + 2));
                        Util.instance.SpineSkinChange(HeroManager[0].AnimationObject, "seat" + (index + 2));

                    }
                    else if (index == 2)//방신
                    {
                        Util.instance.SpineSkinChange(GM.HealerFairy.GetComponent<SkeletonAnimation>(), "bike" + (index));
                        Util.instance.SpineSkinChange(HeroManager[0].AnimationObject, "seat" + (index));
                    }
                    else
                    {
                        Util.instance.SpineSkinChange(GM.HealerFairy.GetComponent<SkeletonAnimation>(), "bike" + (index + 1));
                        Util.instance.SpineSkinChange(HeroManager[0].AnimationObject, "seat" + (index + 1));
                    }
                    // The cached BikeAttachment is re-read from the slot right after the skin
                    // change and before EquipmentInitialize runs, so it reflects the new skin.
                    HeroManager[0].BikeAttachment = (Spine.RegionAttachment)(HeroManager[0].BikeSlot.attachment);
                    EquipmentInitialize();

                    if (index == 5) //히든의 경우
                    {
                        GM.HealerBackgroundEffect.SetActive(true);
                    }
                    else
                        GM.HealerBackgroundEffect.SetActive(false);
                }
            }
            else
            {
                if (fairyList[i].ePurchaseState == DefineEnum.FairyState.Use)
                {
                    fairyList[i].ePurchaseState = DefineEnum.FairyState.Open;
                }
            }
        }

        // The list view index is 0 for attackers and 1 for healers.
        ListManager.GetInstance().UpgradeAllCell((DefineEnum.ListViewType)(type == DefineEnum.FairyType.Attaker ? 0 : 1));
        SaveDataFile();
    }
    /// <summary>
    /// Dispatches to FairyAttacker or FairyHealer for the given ability; any other fairy type gives
    /// 0.
    /// </summary>
    public float GetFairyAbility(DefineEnum.FairyType eFairyType, DefineEnum.FairyAbilityType eFairyAbilityType)
    {
        switch (eFairyType)
        {
            case DefineEnum.FairyType.Attaker:
                return FairyAttacker(eFairyAbilityType);
            case DefineEnum.FairyType.Healer:
                return FairyHealer(eFairyAbilityType);
        }
        return 0;
    }
    /// <summary>
    /// Rebuilds every fairy ability: each call first sets all abilities of both types to 0, so the
    /// results depend only on the current fairy states and not on earlier calls. Each owned fairy,
    /// meaning any state but Purchase, then applies its skill. Revival and AutoHeal are simply set
    /// to 1.
    /// </summary>
    public void FairyAbilityInitialize()
    {
        for (int j = 0; j < (int)DefineEnum.FairyAbilityType.MAX; j++)
        {
            FairyHealer((DefineEnum.FairyAbilityType)j, 0);
            FairyAttacker((DefineEnum.FairyAbilityType)j, 0);
        }
        for (int i = 0; i < vHealerFairyInfo.Count; i++)
        {
            if (vHealerFairyInfo[i].ePurchaseState != DefineEnum.FairyState.Purchase)
            {
                // nFairySkillType is cast straight to FairyAbilityType; skill types other than
                // these three add nothing here.
                DefineEnum.FairyAbilityType eType = (DefineEnum.FairyAbilityType)vHealerFairyInfo[i].nFairySkillType;

                switch (eType)
                {
                    case DefineEnum.FairyAbilityType.AddHeal10Percent:
                        {
                            // The bonus is the fairy's current-level ability from
                            // GetFairyLevelAbility, looked up by nFairyIndex; for example, a table
                            // value of 10 gives 0.1.
                            float fTemp = GetFairyLevelAbility(DefineEnum.FairyType.Healer, vHealerFairyInfo[i].nFairyIndex);

                            addFairyHealer(eType, fTemp);
                            break;
                        }
                    case DefineEnum.FairyAbilityType.Revival:
                        {
                            FairyHealer(eType, 1);
                            break;
                        }
                    case DefineEnum.FairyAbilityType.AutoHeal:
                        {
                            FairyHealer(eType, 1);
                            // AutoHeal also switches on the auto-heal buff; attacker fairies with
                            // the same skill switch on the auto-attack buff instead.
                            GM.AutoHealBuff(true);
                            break;
                        }
                }

            }
            // The fairy in use is re-applied through FairyChange so its sprite or skins match the
            // data; each such call also refreshes the list view and saves.
            if (vHealerFairyInfo[i].ePurchaseState == DefineEnum.FairyState.Use)
            {
                instance.FairyChange(DefineEnum.FairyType.Healer, i);
            }
        }
        for (int i = 0; i < vAttackerFairyInfo.Count; i++)
        {
            if (vAttackerFairyInfo[i].ePurchaseState != DefineEnum.FairyState.Purchase)
            {
                DefineEnum.FairyAbilityType eType = (DefineEnum.FairyAbilityType)vAttackerFairyInfo[i].nFairySkillType;
                switch (eType)
                {
                    case DefineEnum.FairyAbilityType.AddHeal10Percent:
                        {
                            float fTemp = GetFairyLevelAbility(DefineEnum.FairyType.Attaker, vAttackerFairyInfo[i].nFairyIndex);

                            addFairyAttacker(eType, fTemp);
                            break;
                        }
                    case DefineEnum.FairyAbilityType.Revival:
                        {
                            FairyAttacker(eType, 1);
                            break;
                        }
                    case DefineEnum.FairyAbilityType.AutoHeal:
                        {
                            FairyAttacker(eType, 1);
                            GM.AutoAttackBuff(true);
                            break;
                        }
                }

            }
            if (vAttackerFairyInfo[i].ePurchaseState == DefineEnum.FairyState.Use)
            {
                instance.FairyChange(DefineEnum.FairyType.Attaker, i);
            }
        }
    }
    /// <summary>
    /// Unlocks a fairy with no charge taken here: it moves from Purchase to Open, FairyChange puts
    /// it in use at once, and abilities are rebuilt so its skill counts. FairyIndex must be valid
    /// for the chosen list, and a type other than Attaker or Healer leaves FairyInfo null and
    /// throws.
    /// </summary>
    public void FairyBuy(DefineEnum.FairyType eType, int FairyIndex)
    {
        DefineStruct.FairyInfo FairyInfo = null;
        switch (eType)
        {
            case DefineEnum.FairyType.Attaker:
                FairyInfo = vAttackerFairyInfo[FairyIndex];
                break;
            case DefineEnum.FairyType.Healer:
                FairyInfo = vHealerFairyInfo[FairyIndex];
                break;
        }
        FairyInfo.ePurchaseState = DefineEnum.FairyState.Open;
        FairyChange(eType, FairyIndex);
        FairyAbilityInitialize();
        ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.CharacterStatTab);
        SaveDataFile();
    }
    /// <summary>
    /// The cap is the highest level listed in vFairyLevelData for this type and skill, and an
    /// upgrade is possible when a matching vFairyLevelInfo entry is below it. maxLevel starts at 0,
    /// so with no table rows nothing can be upgraded. With rows for levels 1 to 5, a current level
    /// of 4 returns true and 5 returns false.
    /// </summary>
    public bool GetFairyPossibleUpgrade(DefineEnum.FairyType eType, int index)
    {
        int maxLevel = 0;
        for (int i = 0; i < vFairyLevelData.Count; i++)
        {
            if (vFairyLevelData[i].nFairyType == eType)
            {
                if (vFairyLevelData[i].nFairySkillType == index )
                {
                    if(vFairyLevelData[i].nFairyLevel >= maxLevel)
                    {
                        maxLevel = vFairyLevelData[i].nFairyLevel;
                    }
                }
            }
        }
        for (int i = 0; i < vFairyLevelInfo.Count; i++)
        {
            if (vFairyLevelInfo[i].nFiaryType == eType)
            {
                if (vFairyLevelInfo[i].nFiarySkillType == index)
                {
                    if (vFairyLevelInfo[i].nFairyNowLevel < maxLevel)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Finds the current level, where the last matching info row wins, and adds addlevel to preview
    /// a future level. It returns that level's nFairyAbility as a fraction, so a table value of 25
    /// gives 0.25. A level with no table row, such as one past the cap, gives 0.
    /// </summary>
    public float GetFairyLevelAbility(DefineEnum.FairyType eType, int index , int addlevel = 0)
    {
        int Lv = 0;
        for (int i = 0; i < vFairyLevelInfo.Count; i++)
        {
            if (vFairyLevelInfo[i].nFiaryType == eType)
            {
                if (vFairyLevelInfo[i].nFiarySkillType == index)
                {
                    Lv = vFairyLevelInfo[i].nFairyNowLevel;
                    Lv += addlevel;
                }
            }
        }
        for (int i = 0; i < vFairyLevelData.Count; i++)
        {
            if (vFairyLevelData[i].nFairyType == eType)
            {
                if (vFairyLevelData[i].nFairySkillType == index)
                {
                    if (vFairyLevelData[i].nFairyLevel == Lv)
                    {
                        return (((float)(vFairyLevelData[i].nFairyAbility)) * 0.01f);
                    }
                }
            }
        }
        return 0;
    }
    /// <summary>
    /// Returns the price of the next level: at current level 3 it reads nFairyPrice from the level
    /// 4 row, and at the cap no such row exists, so it returns 0. A fairy with no info row is
    /// treated as level 0 and priced at level 1.
    /// </summary>
    public int GetFairyUpgradePrice(DefineEnum.FairyType eType, int index)
    {
        int level = 0;
        for (int i = 0; i < vFairyLevelInfo.Count; i++)
        {
            if (vFairyLevelInfo[i].nFiaryType == eType)
            {
                if (vFairyLevelInfo[i].nFiarySkillType == index)
                {
                    level = vFairyLevelInfo[i].nFairyNowLevel;
                }
            }
        }
        level++;
        for (int i = 0; i < vFairyLevelData.Count; i++)
        {
            if (vFairyLevelData[i].nFairyType == eType)
            {
                if (vFairyLevelData[i].nFairySkillType == index)
                {
                    if (vFairyLevelData[i].nFairyLevel == level)
                    {
                        return vFairyLevelData[i].nFairyPrice;
                    }
                }
            }
        }
        return 0;
    }
    /// <summary>
    /// Raises every matching info row by one and rebuilds all abilities after each; no cap check,
    /// payment or save happens here.
    /// </summary>
    public void LevelupFairy(DefineEnum.FairyType eType, int index)
    {
        for (int i = 0; i < vFairyLevelInfo.Count; i++)
        {
            if (vFairyLevelInfo[i].nFiaryType == eType)
            {
                if (vFairyLevelInfo[i].nFiarySkillType == index)
                {
                    vFairyLevelInfo[i].nFairyNowLevel++;
                    FairyAbilityInitialize();
                }
            }
        }
    }
    /// <summary>
    /// Repeats single level-ups until GetFairyPossibleUpgrade reports the cap, so going from level
    /// 2 to a cap of 5 takes three rounds. Each round rebuilds all abilities, and the rebuild saves
    /// through FairyChange whenever a fairy is in use.
    /// </summary>
    public void MaxLevelUpFairy(DefineEnum.FairyType eType, int index)
    {
        while (GetFairyPossibleUpgrade(eType, index))
        {
            LevelupFairy(eType, index);
        }
    }
}
