/*
 * Part of DataManager covering several areas: achievement claims and chains, automatic gold skill
 * upgrades, damage dealt to monsters by the hero, drones, mines and area skills, damage dealt to
 * the hero by monsters, the wave-clear bookkeeping, and the hero stat and upgrade cost formulas.
 * Achievement rows live in m_vAchievementData, keyed by condition type. SetNextAchievement moves
 * each row along its chain from the vAchievementInfo table, and the claim paths then refresh
 * ListManager cells and the mission new-button and save. Monster hits find their target in
 * MonsterManager by UnitCreateNumber and pass the computed damage to DamageMonster. Hero stats
 * grow linearly per level from vHeroStat[0] by the CommonHeader increments.
 */
using UnityEngine;
using System;

public partial class DataManager : MonoBehaviour
{
    /// <summary>
    /// This is the claim path behind an achievement row's button. Only a magic stone reward is paid
    /// here; a gold reward is paid by the caller before this runs. The row then moves to its
    /// chain's next order or is marked complete. After that, the AchievementSolo cells for this
    /// type are flagged to redraw, the mission new-button is re-evaluated and the data is saved.
    /// </summary>
    public void GetAchievementReward(DefineEnum.AchievementConditionType cType)
    {
        if (m_vAchievementData[cType].eRewardType == DefineEnum.AchievementRewardType.MAGICSTONE)
        {
            AddMagicStone(m_vAchievementData[cType].nRewardCount);
        }

        SetNextAchievement(cType);

        ListManager.GetInstance().UpgradeAllCellAchievement(DefineEnum.ListViewType.AchievementSolo, cType);
        SetNewButtonActive(DefineEnum.GameNewButtonUIType.MISSION, GetIsPossibleAchievementReward());
        FairyTipTimeReset(DefineEnum.FairyTipType.Achievement);
        SaveDataFile();

    }
    //성공업적 확인 함수
    public int GetAchievementReward(GameObject parentObject, bool objectFlyFlag = true)
    {
        // Claims the first ready row among condition types 0 to 12 and returns its gold for the
        // caller to pay. A magic stone reward is paid here instead, either as a flying pickup
        // under parentObject or straight to the balance. GetCompleteAchievement calls this only
        // while isCompleteAchievement finds a ready row, using the same test as the loop below.
        int GoldReward = 0;
        DefineEnum.AchievementConditionType Type = DefineEnum.AchievementConditionType.MonsterKill;
        for (int i = 0; i < 13; i++)
        {
            if (m_vAchievementData[(DefineEnum.AchievementConditionType)i].bCompleteFlag == false && GetAchievementNowCount((DefineEnum.AchievementConditionType)i) >= m_vAchievementData[(DefineEnum.AchievementConditionType)i].nRewardConditionCountMax)
            {
                Type = (DefineEnum.AchievementConditionType)i;
                break;
            }
        }

        if (m_vAchievementData[Type].eRewardType == DefineEnum.AchievementRewardType.MAGICSTONE)
        {
            if (objectFlyFlag)
                instance.AchievementCreateMagicStone(m_vAchievementData[Type].nRewardCount, parentObject);
            else
                AddMagicStone(m_vAchievementData[Type].nRewardCount);
        }
        else
        {
            GoldReward = m_vAchievementData[Type].nRewardCount;
        }

        // Advancing the row is what lets GetCompleteAchievement's loop make progress: the claimed
        // row either takes its next, higher goal or becomes complete.
        SetNextAchievement(Type);
        FairyTipTimeReset(DefineEnum.FairyTipType.Achievement);
        SetNewButtonActive(DefineEnum.GameNewButtonUIType.MISSION, GetIsPossibleAchievementReward());
        return GoldReward;
    }

    /// <summary>
    /// Claims every ready achievement at once. Because the loop re-checks after each claim, this
    /// includes rows whose next goal is already met by the current count. Gold from all claims is
    /// summed and paid once: as one flying coin object when objectFlyFlag is set, otherwise added
    /// directly. With two ready gold rows of 100 and 250, Gold reaches 350 and one payment is made.
    /// </summary>
    public void GetCompleteAchievement(GameObject parentObject = null, bool objectFlyFlag = false)
    {
        int Gold = 0;
        while (isCompleteAchievement())
        {
            Gold += instance.GetAchievementReward(parentObject, objectFlyFlag);
        }

        if (Gold != 0 && objectFlyFlag)
        {
            instance.AchievementCreateCoin(Gold, parentObject);

        }
        else if (Gold != 0 && objectFlyFlag == false)
        {
            StoreAndAchievAddGold(Gold);
        }

        // Saves even when nothing was claimed.
        SaveDataFile();

    }

    /// <summary>
    /// Spends gold on skill levels, cheapest first, until isSkillUpgradePossible reports nothing
    /// more can be bought.
    /// </summary>
    public void SkillAutoUpgrade()
    {
        int UpgradeIndex = 0;
        int UpgradeCost = 0;
        while (isSkillUpgradePossible())
        {
            // Each round picks again among the gold skills (0 to 3) below their top level, as
            // isSkillUpgradePossible counts them.
            UpgradeCost = 0;
            for (int i = 0; i < m_vHeroSkillData.Count; i++)
            {
                if (m_vHeroSkillData[i].bSkillUnlockStateFlag && i < 4 && m_vHeroSkillData[i].nSkillLevel + 1 < SkillUpgradeMax[i])
                {
                    if (m_vHeroSkillData[i].nSkillUpCost <= m_nGold)
                    {
                        // Keeps the lowest affordable cost; the strict comparison keeps the lower
                        // index on a tie. With gold 250 and costs of 300 for skill 0 and 200 for
                        // skill 1, skill 1 is chosen.
                        if (UpgradeCost == 0 || UpgradeCost > m_vHeroSkillData[i].nSkillUpCost)
                        {
                            UpgradeCost = m_vHeroSkillData[i].nSkillUpCost;
                            UpgradeIndex = i;
                        }
                    }
                }
            }

            if (UpgradeCost != 0)
            {
                // Gold is taken before SkillUpgrade raises the level. The unlock-check cells are
                // flagged after each purchase so they reflect the remaining gold.
                UseGold(m_vHeroSkillData[UpgradeIndex].nSkillUpCost);
                SkillUpgrade(m_vHeroSkillData[UpgradeIndex].nIndex, m_vHeroSkillData[UpgradeIndex].nSkillLevel + 1);
                ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.SkillUnlockCheck);
            }
            else
            {
                // Only a magic stone skill is affordable: gold buys nothing more.
                break;
            }
        }
    }

    /// <summary>
    /// Uses the same ready test as the reward scan: the row is not complete and its current count
    /// is at or above the goal, checked over condition types 0 to 12.
    /// </summary>
    private bool isCompleteAchievement()
    {
        for (int i = 0; i < 13; i++)
        {
            if (m_vAchievementData[(DefineEnum.AchievementConditionType)i].bCompleteFlag == false
                && GetAchievementNowCount((DefineEnum.AchievementConditionType)i) >= m_vAchievementData[(DefineEnum.AchievementConditionType)i].nRewardConditionCountMax)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Looks for the table entry with the same chain index and the next order, so order 3 follows
    /// order 2. Moving on counts one AchievementClear and fires the title callback. With no next
    /// order, the row keeps its last entry and is flagged complete, so it can no longer be claimed.
    /// </summary>
    public void SetNextAchievement(DefineEnum.AchievementConditionType cType)
    {
        for (int i = 0; i < vAchievementInfo.Count; i++)
        {
            if (vAchievementInfo[i].nIndex == m_vAchievementData[cType].nIndex && vAchievementInfo[i].nOrder == m_vAchievementData[cType].nOrder + 1)
            {
                m_vAchievementData[cType] = vAchievementInfo[i];
                UpAddAchievementCount(DefineEnum.AchievementConditionType.AchievementClear); //업적 클리어 카운팅
                if (AchievementTitleCallback != null)
                {
                    AchievementTitleCallback();
                }
                return;
            }
        }
        m_vAchievementData[cType].bCompleteFlag = true;
    }

    /// <summary>
    /// True if any achievement row is ready to claim, or if the current special mission's progress
    /// has reached its goal; the mission new-button uses this.
    /// </summary>
    public bool GetIsPossibleAchievementReward()
    {
        for (int i = 0; i < m_vAchievementData.Count; i++)
        {
            if (GetAchievementNowCount((DefineEnum.AchievementConditionType)i) >= m_vAchievementData[(DefineEnum.AchievementConditionType)i].nRewardConditionCountMax
                && m_vAchievementData[(DefineEnum.AchievementConditionType)i].bCompleteFlag == false)
            {
                return true;
            }
        }

        if (nNowMissionCompleteValue >= m_vSpecialMissionList[nNowMissionIndex].nMissionCompleteValue) return true;

        return false;
    }

    /// <summary>
    /// For each row not yet complete, replaces the stored entry with the vAchievementInfo entry of
    /// the same chain index and order, so the row takes that table entry's values. Completed rows
    /// are left as they are.
    /// </summary>
    public void AchievementInitialize()
    {
        for (int i = 0; i < m_vAchievementData.Count; i++)
        {
            for (int j = 0; j < vAchievementInfo.Count; j++)
            {
                if (m_vAchievementData[(DefineEnum.AchievementConditionType)i].bCompleteFlag == false
                    && vAchievementInfo[j].nIndex == m_vAchievementData[(DefineEnum.AchievementConditionType)i].nIndex
                    && vAchievementInfo[j].nOrder == m_vAchievementData[(DefineEnum.AchievementConditionType)i].nOrder)
                {
                    m_vAchievementData[(DefineEnum.AchievementConditionType)i] = vAchievementInfo[j];
                }
            }
        }
    }

    /// <summary>
    /// Finds the last title whose need is strictly below the completed count and returns the title
    /// before it, or the first title when that index is 0. With needs 0, 10 and 20 and 15
    /// completed, index 1 is found and title 0 is returned. With 25 completed, index 2 is found and
    /// title 1 is returned.
    /// </summary>
    public string GetAchievementTitleString()
    {
        //결국 달성한 업적 갯수 이상부터 오름차순 테이블로 되어있으니 구조 간단함.
        int nAchievementTitleIndex = 0;
        for (int i = 0; i < vAchievementTitleInfo.Count; i++)
        {
            if (m_nAchievementCompleteCount > vAchievementTitleInfo[i].nNeedAchievementCount)
            {
                nAchievementTitleIndex = i;
            }
        }

        if (nAchievementTitleIndex == 0)
        {
            return vAchievementTitleInfo[nAchievementTitleIndex].strText;
        }
        else
        {
            return vAchievementTitleInfo[nAchievementTitleIndex - 1].strText;
        }
    }
    /// <summary>
    /// Returns the next title to reach: one past the last title whose need the completed count
    /// meets. With needs 0, 10 and 20 and 15 completed, need 10 is met, so index 2 (need 20) is
    /// returned. The Mathf.Min below holds the index at the last title.
    /// </summary>
    public DefineStruct.AchievementTitleInfo GetAchievementTitle()
    {
        int AchievementTitleIndex = 0;
        for (int i = 0; i < vAchievementTitleInfo.Count; i++)
        {
            if (m_nAchievementCompleteCount >= vAchievementTitleInfo[i].nNeedAchievementCount)
            {
                AchievementTitleIndex = i + 1;
            }
        }
        // Past the last title's need there is no next title: the last one stays.
        return vAchievementTitleInfo[Mathf.Min(AchievementTitleIndex, vAchievementTitleInfo.Count - 1)];
    }
    /// <summary>
    /// True when any monster is attacking, winding up an attack, or has isTrigger set.
    /// </summary>
    public bool GetAttackPossibleMonster()
    {
        for (int i = 0; i < MonsterManager.Count; i++)
        {
            if (MonsterManager[i].Stat.CharacterState == DefineEnum.CharacterState.ATTACK
                || MonsterManager[i].Stat.CharacterState == DefineEnum.CharacterState.ATTACKING || MonsterManager[i].isTrigger)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Hits the monster at the head of MonsterAttackList, located in MonsterManager by
    /// UnitCreateNumber; only the first match is damaged. Does nothing when the attack list is
    /// empty.
    /// </summary>
    public void AttackOneMonster(float attackDamage, bool isCritical = false, bool OneShotFlag = false)
    {

        if (MonsterAttackList.Count == 0) return;

        for (int i = 0; i < MonsterManager.Count; i++)
        {
            if (MonsterManager[i] != null)
            {
                if (MonsterManager[i].UnitCreateNumber == MonsterAttackList[0].UnitCreateNumber)
                {
                    MonsterManager[i].DamageMonster(attackDamage, isCritical, OneShotFlag, false);
                    break;
                }
            }

        }

    }
    /// <summary>
    /// Tells whether attackDamage would take the front target's HP below zero. HP 100 with damage
    /// 100 leaves 0 and gives false; damage 101 gives true.
    /// </summary>
    public bool AttackOnePunchMonster(float attackDamage)
    {
        if (MonsterAttackList.Count == 0) return false;
        for (int i = 0; i < MonsterManager.Count; i++)
        {
            if (MonsterManager[i] != null)
            {
                if (MonsterManager[i].UnitCreateNumber == MonsterAttackList[0].UnitCreateNumber)
                {
                    if (MonsterManager[i].Stat.HP - attackDamage < 0)
                        return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Starts from the sword energy attack. The damage is multiplied by CommonHeader's fairy
    /// critical factor when GetFairyAbility for the attacker fairy is non-zero and a roll of 0 to
    /// 99 falls under the chance (10 gives 10%). It is then raised by the attack rune's percent.
    /// With 100 damage, a factor of 2 and a 20% rune, the result is 200 + 40 = 240.
    /// </summary>
    public void AttackMonster(MonsterObject mObject)
    {
        float damage = 0f;

        damage = HeroManager[0].Stat.SwordEnergyAtt;
        bool isFairyCritical = false;
        if (GetFairyAbility(DefineEnum.FairyType.Attaker, DefineEnum.FairyAbilityType.Revival) != 0 && UnityEngine.Random.Range(0, 100) < CH.FairyCriticalAttackChancePercent)
        {
            damage = damage * CH.FairyCriticalAttackAddPercent; //치명적 일격 - 치명타 데미지를 무조건 보장해주는 치명타가 발동한다.
            isFairyCritical = true;
        }
        damage = damage + damage * GetRuneAbillityValue(DefineEnum.RuneType.Attack, 0) * 0.01f;

        AttackOneMonster(damage, mObject, isFairyCritical);
    }
    /// <summary>
    /// Computes damage for one attack kind and applies it to mObject through the MonsterObject
    /// overload of AttackOneMonster.
    /// </summary>
    public void AttackToMonster(DefineEnum.HeroAttackMethodType eType, MonsterObject mObject, int MiniIndex = 0)
    {
        float damage = 0;

        switch (eType)
        {
            case DefineEnum.HeroAttackMethodType.Gun:
                {
                    damage = HeroManager[0].Stat.Att;
                    if (eGameMode == DefineEnum.GameMode.Single)
                    {
                        // In single mode, an armed skill 0 replaces normal attack with BasicAtt
                        // times its ability read as a percent. BasicAtt 50 with ability 300 gives
                        // 150.
                        if (m_vHeroSkillData[0].bSkillUseFlag)
                        {
                            damage = (HeroManager[0].Stat.BasicAtt) * m_vHeroSkillData[0].fSkillAbility * 0.01f;
                        }
                    }

                    float CtPower = HeroManager[0].Stat.Critical;
                    float CtPercent = HeroManager[0].Stat.CriticalPercent;

                    // Random.Range(0, 100) gives 0 to 99, so CriticalPercent 25 crits on 25 of 100
                    // rolls; a crit multiplies damage by the Critical stat.
                    int RandomCountNum = UnityEngine.Random.Range(0, 100);
                    bool isCritical = (RandomCountNum < CtPercent) ? true : false; //치명타 확인

                    damage = (isCritical == true) ? (damage * CtPower) : damage; //대미지계산

                    bool OnePunch = AttackOnePunchMonster(damage);
                    if (eGameMode == DefineEnum.GameMode.Single)
                    {
                        // The armed skill is spent by this shot: its effect plays, the flag clears
                        // and SuperSkillAttack runs. The damage was already computed with the
                        // skill applied.
                        if (m_vHeroSkillData[0].bSkillUseFlag)
                        {
                            EffectManager.instance.HudEffect(DefineEnum.EffectType.HeadShotEffect, mObject.Monstertransform);
                            m_vHeroSkillData[0].bSkillUseFlag = false;
                            SuperSkillAttack();
                        }
                    }
                    AddSpecialMissionValue(DefineEnum.SpecialMissionType.HeroAttack, 1);
                    AttackOneMonster(eType, damage, mObject, isCritical);
                }
                break;
            case DefineEnum.HeroAttackMethodType.DoubleAttack:
                {
                    damage = HeroManager[0].Stat.Att;
                    if (eGameMode == DefineEnum.GameMode.Single)
                    {
                        if (m_vHeroSkillData[0].bSkillUseFlag)
                        {
                            damage = (HeroManager[0].Stat.BasicAtt) * m_vHeroSkillData[0].fSkillAbility * 0.01f;
                        }
                    }
                    // Follows the gun path, but damage is doubled before the critical roll, so a
                    // crit multiplies the doubled value.
                    damage = damage * 2;
                    float CtPower = HeroManager[0].Stat.Critical;
                    float CtPercent = HeroManager[0].Stat.CriticalPercent;

                    int RandomCountNum = UnityEngine.Random.Range(0, 100);
                    bool isCritical = (RandomCountNum < CtPercent) ? true : false; //치명타 확인

                    damage = (isCritical == true) ? (damage * CtPower) : damage; //대미지계산
                    bool OnePunch = AttackOnePunchMonster(damage);
                    if (eGameMode == DefineEnum.GameMode.Single)
                    {
                        if (m_vHeroSkillData[0].bSkillUseFlag)
                        {
                            EffectManager.instance.HudEffect(DefineEnum.EffectType.HeadShotEffect, mObject.Monstertransform);
                            m_vHeroSkillData[0].bSkillUseFlag = false;
                            SuperSkillAttack();
                        }
                    }
                    AddSpecialMissionValue(DefineEnum.SpecialMissionType.HeroAttack, 1);
                    AttackOneMonster(eType, damage, mObject, isCritical);
                }
                break;
            case DefineEnum.HeroAttackMethodType.DroneAttack:
                {
                    damage = HeroManager[0].Stat.SwordEnergyAtt;

                    switch (eGameMode)
                    {
                        case DefineEnum.GameMode.Single:
                            damage = HeroManager[0].Stat.SwordEnergyAtt;
                            break;
                        case DefineEnum.GameMode.Boss:
                            damage = HeroManager[0].Stat.SwordEnergyAtt;
                            break;
                    }

                    bool isFairyCritical = false;
                    if (GetFairyAbility(DefineEnum.FairyType.Attaker, DefineEnum.FairyAbilityType.Revival) != 0 && UnityEngine.Random.Range(0, 100) < CH.FairyCriticalAttackChancePercent)
                    {
                        damage = damage * CH.FairyCriticalAttackAddPercent; //치명적 일격 - 치명타 데미지를 무조건 보장해주는 치명타가 발동한다.
                        isFairyCritical = true;
                    }
                    damage = damage + damage * GetRuneAbillityValue(DefineEnum.RuneType.Attack, 0) * 0.01f;

                    AttackOneMonster(eType, damage, mObject, isFairyCritical, true);

                }
                break;
            case DefineEnum.HeroAttackMethodType.MiniDroneAttack:
                {
                    // Takes the mini drone's attack value and scales it by the percent stored
                    // under the matching plus type, index + 10. Drone 3 uses type 13, and 200 with
                    // 150 gives 300.
                    damage = GetMiniDroneAttValue((DefineEnum.MiniDroneType)MiniIndex, 0);
                    damage = damage * GetMiniDroneAttValue((DefineEnum.MiniDroneType)(MiniIndex + 10) /*보정종류로 값가져옴*/, 0) * 0.01f;
                    AttackOneMonster(eType, damage, mObject, false, true);
                }
                break;
            case DefineEnum.HeroAttackMethodType.Mine:
            case DefineEnum.HeroAttackMethodType.Mine2:
            case DefineEnum.HeroAttackMethodType.Mine3:
                {
                    // All three mine kinds use BasicAtt times the Mine skill's ability read as a
                    // percent.
                    damage = HeroManager[0].Stat.BasicAtt * this.GetSkillAbility(DefineEnum.SkillType.Mine) * 0.01f;
                    AttackOneMonster(eType, damage, mObject, false, false);
                }
                break;

        }

    }
    /// <summary>
    /// Applies damage to every MonsterManager entry whose UnitCreateNumber matches mObject's; a
    /// null mObject does nothing. BonusMissile is passed through to DamageMonster.
    /// </summary>
    public void AttackOneMonster(DefineEnum.HeroAttackMethodType eType, float attackDamage, MonsterObject mObject, bool isCritical = false, bool BonusMissile = false)
    {

        if (mObject != null)
        {
            for (int i = 0; i < MonsterManager.Count; i++)
            {
                if (MonsterManager[i] != null)
                {
                    if (MonsterManager[i].UnitCreateNumber == mObject.UnitCreateNumber)
                    {
                        MonsterManager[i].DamageMonster(eType, attackDamage, isCritical, BonusMissile);
                    }
                }
            }
        }

    }


    public void AttackAllMonsterInScreen()
    {
        // Skill 2's ability is used as a plain multiplier of BasicAtt here, whereas the vaccine
        // and shield versions below divide by 100. The hit lands on every monster inside the
        // isObjectInScreenForAll bounds.
        float damage = HeroManager[0].Stat.BasicAtt * m_vHeroSkillData[2].fSkillAbility;

        for (int i = 0; i < MonsterManager.Count; i++)
        {
            if (MonsterManager[i] != null)
            {
                if (Util.instance.isObjectInScreenForAll(MonsterManager[i].MonsterRect))
                {
                    MonsterManager[i].DamageMonster(DefineEnum.HeroAttackMethodType.All, damage);
                }
            }
        }

    }

    public void AttackAllMonsterInScreenFromVaccine()
    {
        float damage = HeroManager[0].Stat.BasicAtt * this.GetSkillAbility(DefineEnum.SkillType.Vaccine) * 0.01f;

        for (int i = 0; i < MonsterManager.Count; i++)
        {
            if (MonsterManager[i] != null)
            {
                if (Util.instance.isObjectInScreenForAll(MonsterManager[i].MonsterRect))
                {
                    MonsterManager[i].DamageMonster(DefineEnum.HeroAttackMethodType.Vaccine, damage);
                }
            }
        }

    }

    public void AttackAllMonsterInScreenFromShieldAttack()
    {
        // Works like the vaccine version, but uses the ShieldArea ability and the
        // isObjectInScreenForSkill bounds.
        float damage = HeroManager[0].Stat.BasicAtt * this.GetSkillAbility(DefineEnum.SkillType.ShieldArea) * 0.01f;

        for (int i = 0; i < MonsterManager.Count; i++)
        {
            if (MonsterManager[i] != null)
            {
                if (Util.instance.isObjectInScreenForSkill(MonsterManager[i].MonsterRect))
                {
                    MonsterManager[i].DamageMonster(DefineEnum.HeroAttackMethodType.ShieldAttack, damage);
                }
            }
        }

    }
    /// <summary>
    /// First requires at least AutoSkillAllDamageMonsterCount monsters in the list, then requires
    /// that many inside the screen bounds. With the threshold 5, six listed with four on screen
    /// gives false.
    /// </summary>
    public bool isPossibleAllMonsterAttackInScreen()
    {
        if (MonsterManager.Count >= CommonHeader.GetInstance().AutoSkillAllDamageMonsterCount)
        {
            int count = 0;

            for (int i = 0; i < MonsterManager.Count; i++)
            {
                if (MonsterManager[i] != null)
                {
                    if (Util.instance.isObjectInScreen(MonsterManager[i].MonsterRect))
                    {
                        ++count;
                    }
                }
            }

            if (count >= CommonHeader.GetInstance().AutoSkillAllDamageMonsterCount)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }

    }
    public bool isPossibleMonsterAttackInScreen()
    {
        for (int i = 0; i < MonsterManager.Count; i++)
        {
            if (MonsterManager[i] != null)
            {
                if (Util.instance.isObjectInScreen(MonsterManager[i].MonsterRect))
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Freezes every monster on screen, then resets HoldOnMonsterCount to 0.
    /// </summary>
    public void FreezeAllMonsterInScreen()
    {
        for (int i = 0; i < MonsterManager.Count; i++)
        {
            if (MonsterManager[i] != null)
            {
                if (Util.instance.isObjectInScreen(MonsterManager[i].MonsterRect))
                {
                    MonsterManager[i].Freeze();
                }
            }
        }

        HoldOnMonsterCount = 0;
    }

    /// <summary>
    /// Handles a monster's hit on the hero. Invincibility, an emergency escape in progress or a
    /// running tutorial cancel the hit outright.
    /// </summary>
    public void AttackHeroToMonster(float attackDamage, MonsterObject MObject, bool CriticalFlag = false)
    {
        if (CommonHeader.GetInstance().HeroInvincibility) return;
        if (mEmergencyFlag || TutorialManager.instance.TutorialFlag) return;

        // Random.Range(0, 101) yields 0 to 100, so Dex 10 dodges on 10 of 101 rolls and nothing
        // else happens.
        if (UnityEngine.Random.Range(0, 101) < HeroManager[0].Stat.Dex)//캐릭터 miss - 대미지를 입지 않음.
        {
            EffectManager.instance.HudEffect(DefineEnum.EffectType.HeroMissEffect, HeroManager[0].transform);
            return;
        }
        AddSpecialMissionValue(DefineEnum.SpecialMissionType.HeroDamage, 1);
        float damage = 0;
        float def = HeroManager[0].Stat.Def;
        // Defense is subtracted; when defense is equal or higher, the hit still deals 10. Attack
        // 50 against defense 20 deals 30, and attack 15 against defense 20 deals 10.
        if (def < attackDamage) damage = attackDamage - def;
        else damage = 10;

        // Sets the flag when the hero was at full HP and this single hit takes all of it.
        if (HeroManager[0].Stat.HP == HeroManager[0].Stat.HPMax && HeroManager[0].Stat.HP <= damage)
        {
            GM.OnepunchDieFlag = true;
        }

        // On the newest wave while it is below 5, a hit that would leave under half HP instead
        // starts tutorial 3, pauses the game and deals no damage, unless mBossGiveUp is set. HPMax
        // 200 and HP 150 with damage 60 gives 90/200 = 0.45, which triggers it.
        if (m_nLastPlayWave < 5 && m_nLastPlayWave == m_nNowWave && (HeroManager[0].Stat.HP - damage) / HeroManager[0].Stat.HPMax < 0.5f && !mBossGiveUp)
        {
            TutorialManager.instance.startTutorial(3); //문데이 경고
            instance.GamePause(true);
            return;
        }

        // Receives the HP before subtraction along with the damage, and runs before the HP change
        // below.
        HeroManager[0].HpDecreasing(HeroManager[0].Stat.HP, (long)damage);

        //자동 응급 체크
        if (GetBuySkillType(DefineEnum.SkillType.AutoEmergency) && HeroManager[0].Stat.HP >= 0 && (HeroManager[0].Stat.HP - damage) / HeroManager[0].Stat.HPMax < 0.2f)
        {
            // Applies when the AutoEmergency skill is bought and HP is about to fall under 20% of
            // max. A ticket of either kind then triggers GM.EmergencyEscape instead of taking the
            // damage, and mEmergencyItemUseFlag stops a second trigger while it stays set.
            if (EmergencyEscapeTicket > 0 || EmergencyEscapePlusTicket > 0)
            {
                if (mEmergencyItemUseFlag == false)
                {
                    GM.EmergencyEscape();
                    mEmergencyItemUseFlag = true;
                    return;
                }
            }
        }

        HeroManager[0].Stat.HP -= (long)damage;

        // A critical hit shows the critical effect in place of the plain damage text.
        if (!CriticalFlag)
        {
            EffectManager.instance.HudEffect(DefineEnum.EffectType.HeroDamageText, HeroManager[0].transform, (int)damage);
        }
        else
        {
            EffectManager.instance.HudEffect(DefineEnum.EffectType.MonsterCriticalEffect, HeroManager[0].transform, (int)damage);
        }






        // HP under 1 moves the hero to DYING once and logs the wave; a hero already DYING or DIE
        // is left in that state.
        if (HeroManager[0].Stat.HP < 1 && HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DIE
            && HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DYING)
        {
            HeroManager[0].Stat.CharacterState = DefineEnum.CharacterState.DYING;
            HDLogger.Instance.Event(LogEventCategory.DEAD,LogEventItem.DEAD_WAVE,m_nNowWave.ToString());
        }
    }



    /// <summary>
    /// Handles a missile hit using the same miss roll, 10-damage floor and auto-emergency check as
    /// AttackHeroToMonster. Unlike that method, it ignores the tutorial flag, skips the one-shot
    /// and early-wave checks, always shows plain damage text and logs no death event.
    /// </summary>
    public void AttackHeroToMonsterMissile(float attackDamage)
    {
        if (CommonHeader.GetInstance().HeroInvincibility) return;
        if (mEmergencyFlag) return;

        if (UnityEngine.Random.Range(0, 101) < HeroManager[0].Stat.Dex)//캐릭터 miss - 대미지를 입지 않음.
        {
            EffectManager.instance.HudEffect(DefineEnum.EffectType.HeroMissEffect, HeroManager[0].transform);
            return;
        }
        AddSpecialMissionValue(DefineEnum.SpecialMissionType.HeroDamage, 1);
        float damage = 0;
        float def = HeroManager[0].Stat.Def;
        if (def < attackDamage) damage = attackDamage - def;
        else damage = 10;
        HeroManager[0].HpDecreasing(HeroManager[0].Stat.HP, (long)damage);

        //자동 응급 체크
        if (GetBuySkillType(DefineEnum.SkillType.AutoEmergency) && HeroManager[0].Stat.HP >= 0 && (HeroManager[0].Stat.HP - damage) / HeroManager[0].Stat.HPMax < 0.2f)
        {
            if (EmergencyEscapeTicket > 0 || EmergencyEscapePlusTicket > 0)
            {
                if (mEmergencyItemUseFlag == false)
                {
                    GM.EmergencyEscape();
                    mEmergencyItemUseFlag = true;
                    return;
                }
            }
        }

        HeroManager[0].Stat.HP -= (long)damage;
        EffectManager.instance.HudEffect(DefineEnum.EffectType.HeroDamageText, HeroManager[0].transform, (int)damage);

        if (HeroManager[0].Stat.HP < 1 && HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DIE
            && HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DYING)
        {
            HeroManager[0].Stat.CharacterState = DefineEnum.CharacterState.DYING;
        }
    }

    /// <summary>
    /// The wave counts as cleared only when the killed count equals the wave's total exactly.
    /// </summary>
    public bool GetGameClearFlag()
    {
        if (m_nWaveinDieMonsterCount == m_nWaveInMaxMonsterCount)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Counts one more monster killed and updates the count label. Once all monsters are dead, it
    /// records the wave result.
    /// </summary>
    public void GameClearCheck()
    {
        m_nWaveinDieMonsterCount++;

        GM.StageZombieCountLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("ZombieCountText"), m_nWaveinDieMonsterCount, m_nWaveInMaxMonsterCount);

        if (GetGameClearFlag() && eGameMode == DefineEnum.GameMode.Single)
        {

            // Stage info is looked up with m_nNowWave - 1, so wave 1 is index 0.
            GetWorldMapStageInfo(m_nNowWave - 1).nStageClearCount++;
            // Progress happens only when the player is on the newest wave and it is within
            // OpenLimitStage; replays of cleared waves instead increase
            // nStageClearBeforePlayCount.
            if (m_nLastPlayWave <= CommonHeader.OpenLimitStage && m_nNowWave == m_nLastPlayWave)
            {
                int ShowStoryIndex = GetShowStoryIndex(m_nLastPlayWave); //해당 웨이브


                if (ShowStoryIndex != -1)
                {
                    mStoryPlayFlag = true;
                }



                // Because of the postfix increment, m_nSelectWave takes the cleared wave and
                // m_nLastPlayWave moves one ahead: clearing wave 7 sets select to 7 and last to 8.
                // The checks below compare the new value.
                m_nSelectWave = m_nLastPlayWave++;

                instance.AddSpecialMissionValue(DefineEnum.SpecialMissionType.WaveClear, 1);

                // Reports using the wave just cleared, m_nLastPlayWave - 1.
                GPAchievementCheck(10, 20, m_nLastPlayWave - 1); //10,20,30,40,50웨이브에 달성 업적 보고(구글+파이어베이스)

                if (m_nLastPlayWave == 2) TutorialManager.instance.WaitNextStartTutorial(4.5f, 4); //잠금아이템해제2
                // WaveLockLimit[2] is 5, so clearing wave 4 makes the last wave 5 and queues
                // tutorial 13 after 4.5 seconds. In the same way, clearing wave 1 queues tutorial
                // 4.
                if (m_nLastPlayWave == CommonHeader.GetInstance().WaveLockLimit[2]) TutorialManager.instance.WaitNextStartTutorial(4.5f, 13); //스킬사용

                HDSocial.SocialManager.instance.SetLeaderBoardScore("YOUR_LEADERBOARD_ID", m_nLastPlayWave);

                LanviRex.NetworkManager.instance.Web_Request(new Web_Log(null));
                GM.Rankingrefresh(false);
            }
            else
            {
                nStageClearBeforePlayCount++;
            }

            // With TryNewStage set, selection moves to the new last wave, or one below it once the
            // last wave reaches OpenLimitStage; a last wave of 500 selects 499.
            if (TryNewStage)
            {
                if (CommonHeader.OpenLimitStage <= m_nLastPlayWave)
                {
                    m_nSelectWave = m_nLastPlayWave - 1;
                }
                else
                {
                    m_nSelectWave = m_nLastPlayWave;
                }


                GM.m_WaveCountLabel.text = m_nSelectWave + "WAVE";
                GM.WaveLabel.text = GM.m_WaveCountLabel.text;

                //새로운 10스테이지가 열렸으면 퇴장연출. 0이하 인덱싱 유의
                if (m_nLastPlayWave < CommonHeader.OpenLimitStage && m_nLastPlayWave % 10 == 1)
                {
                    // Runs when a new block of ten opens while below OpenLimitStage: a last wave
                    // of 11 gives 11 % 10 == 1.
                    StartCoroutine(GM.MoveWorldPage(false));
                }
            }




            WorldMapStageRefresh(false);
            WorldMapStageMissionRefresh(m_nSelectWave);

            SetGameResult(DefineEnum.GameResultType.WIN);
            m_eGameState = DefineEnum.GameState.WINCEREMONY;
        }
        else if (eGameMode == DefineEnum.GameMode.Boss && GetGameClearFlag())
        {
            // Boss waves only set the result; no stage, mission or progress counters change.
            SetGameResult(DefineEnum.GameResultType.WIN);
            m_eGameState = DefineEnum.GameState.WINCEREMONY;
        }
    }

    //몬스터 UP
    public void ViewUpMonster()
    {
        if (MonsterAttackList.Count == 0) return;

        for (int i = 0; i < MonsterManager.Count; i++)
        {
            if (MonsterManager[i].UnitCreateNumber == MonsterAttackList[0].UnitCreateNumber)
            {

            }

        }
    }
    public void MonsterAllStop()
    {
    }
    //게임 결과 설정
    public void SetGameResult(DefineEnum.GameResultType type)
    {
        m_eGameResultType = type;
    }
    /// <summary>
    /// Level affects only SwordAtt here, which grows by HeroStatSwordAttackAcc per level above 1
    /// without the fairy bonus. Attack speed and cool time are the base table values, and any other
    /// type gives 0.
    /// </summary>
    public float GetHeroAttTimeToLevel(DefineEnum.HeroStatType type) //캐릭터 스탯 실제 값 적용(레벨)
    {
        switch (type)
        {
            case DefineEnum.HeroStatType.AttSpeed:
                return vHeroStat[0].fAttSpeed;
            case DefineEnum.HeroStatType.SwordAtt:
                return vHeroStat[0].nSwordEnergyAtt + (m_nHeroSwordLevel - 1) * CH.HeroStatSwordAttackAcc;
            case DefineEnum.HeroStatType.AttCoolTime:
                return vHeroStat[0].fCoolTime;
        }
        return 0;
    }
    /// <summary>
    /// Returns critical power as a float: the base plus HeroStatCriticalPowerAcc per level above 1.
    /// </summary>
    public float GetHeroStatToLevel()
    {
        return vHeroStat[0].nCtPower + (m_nHeroCriticalLevel - 1) * CH.HeroStatCriticalPowerAcc;
    }
    /// <summary>
    /// Gives a stat's current value: the base from vHeroStat[0] plus the per-level increment for
    /// each level above 1. Att at level 1 is the base; at level 11 it is base + 50.
    /// </summary>
    public long GetHeroStatToLevel(DefineEnum.HeroStatType type) //캐릭터 스탯 실제 값 적용(레벨)
    {
        switch (type)
        {
            case DefineEnum.HeroStatType.Att:
                return vHeroStat[0].nAtt + (m_nHeroAttLevel - 1) * CH.HeroStatAttackAcc;
            case DefineEnum.HeroStatType.SwordAtt:
                float damage = vHeroStat[0].nSwordEnergyAtt + (m_nHeroSwordLevel - 1) * CH.HeroStatSwordAttackAcc;
                // Each full 10 sword levels adds 10% on top. Base 100 at level 25 gives 100 + 24 *
                // 10 = 340, with index 25 / 10 = 2, so ceil(340 * 1.2) = 408.
                int FairyAttDamageIdx = (int)((float) instance.m_nHeroSwordLevel / (float) CommonHeader.GetInstance().FairyAttackAccDamageCount);
                damage = Mathf.CeilToInt(damage + (damage * (FairyAttDamageIdx * CommonHeader.GetInstance().FairyattackAccDamagePercent)));
                return (long)damage;
            case DefineEnum.HeroStatType.Hp:
                return vHeroStat[0].nHp + (m_nHeroHpLevel - 1) * CH.HeroStatHPAcc;
            case DefineEnum.HeroStatType.Def:
                return vHeroStat[0].nDef + (m_nHeroDefLevel - 1) * CH.HeroStatDefAcc;
            case DefineEnum.HeroStatType.CtPower:
                return vHeroStat[0].nCtPower + (m_nHeroCriticalLevel - 1) * CH.HeroStatCriticalPowerAcc;
            case DefineEnum.HeroStatType.Heal:
                float AddHealValue = vHeroStat[0].nHeal + (m_nHeroRecoveryLevel - 1) * CH.HeroStatHealAcc;
                // Recovery gets the same bonus: +10% per full 10 recovery levels, rounded up.
                int HealValueIdx = (int)( (float) instance.m_nHeroRecoveryLevel / (float) CH.FairyHealAccCount);
                AddHealValue = Mathf.CeilToInt(AddHealValue + (AddHealValue * (HealValueIdx * CH.FairyHealAccPercent)));
                return (long)AddHealValue;
            case DefineEnum.HeroStatType.CtPercent:
                return vHeroStat[0].nCtPercent;
            case DefineEnum.HeroStatType.Dex:
                return vHeroStat[0].nDex;
        }
        return 0;
    }

    /// <summary>
    /// Gives the value after one more level, shown on the upgrade row. The current level is used
    /// where GetHeroStatToLevel uses level - 1, and the fairy index uses level + 1. Sword level 29
    /// with base 100 gives 100 + 290 = 390, index 3, and ceil(390 * 1.3) = 507. Types without a
    /// case give 0.
    /// </summary>
    public float GetHeroStatToUpgradeData(DefineEnum.HeroStatType type) //캐릭터 스텟 업그레이드할때 보이는 수치 반환
    {
        switch (type)
        {
            case DefineEnum.HeroStatType.Att:
                return vHeroStat[0].nAtt + (m_nHeroAttLevel) * CH.HeroStatAttackAcc;
            case DefineEnum.HeroStatType.SwordAtt:
                float damage = vHeroStat[0].nSwordEnergyAtt + (m_nHeroSwordLevel) * CH.HeroStatSwordAttackAcc;
                int FairyAttDamageIdx = (int)((float) (instance.m_nHeroSwordLevel + 1) / (float) CommonHeader.GetInstance().FairyAttackAccDamageCount);
                damage = Mathf.CeilToInt(damage + (damage * (FairyAttDamageIdx * CommonHeader.GetInstance().FairyattackAccDamagePercent)));
                return damage;
            case DefineEnum.HeroStatType.Hp:
                return vHeroStat[0].nHp + (m_nHeroHpLevel) * CH.HeroStatHPAcc;
            case DefineEnum.HeroStatType.Def:
                return vHeroStat[0].nDef + (m_nHeroDefLevel) * CH.HeroStatDefAcc;
            case DefineEnum.HeroStatType.CtPower:
                return vHeroStat[0].nCtPower + (m_nHeroCriticalLevel) * CH.HeroStatCriticalPowerAcc;
            case DefineEnum.HeroStatType.Heal:
                float AddHealValue = vHeroStat[0].nHeal + (m_nHeroRecoveryLevel) * CH.HeroStatHealAcc;
                int HealValueIdx = (int)((float) (instance.m_nHeroRecoveryLevel +1) / (float) CH.FairyHealAccCount);
                AddHealValue = Mathf.CeilToInt(AddHealValue + (AddHealValue * (HealValueIdx * CH.FairyHealAccPercent)));
                return AddHealValue;
        }
        return 0;
    }

    /// <summary>
    /// Gives the gold price of a stat level. Level is how many levels past the next one to price,
    /// so 0 gives the price of the next level. Att at level 1 costs the table's nAttValue, and each
    /// level above adds HeroUpgradeAttackAcc.
    /// </summary>
    public int GetHeroStatToUpgradeCostData(DefineEnum.HeroStatType type, int Level = 0) //캐릭터 스텟 업그레이드할때 보이는 비용 수치 반환
    {
        switch (type)
        {
            case DefineEnum.HeroStatType.Att:
                return vCharacterUpgradeData[0].nAttValue + (m_nHeroAttLevel - 1 + Level) * CH.HeroUpgradeAttackAcc;
            case DefineEnum.HeroStatType.SwordAtt:
                return vCharacterUpgradeData[0].nSwordValue + (m_nHeroSwordLevel - 1 + Level) * CH.HeroUpgradeSwordAttackAcc;
            case DefineEnum.HeroStatType.Hp:
                return vCharacterUpgradeData[0].nHpValue + (m_nHeroHpLevel - 1 + Level) * CH.HeroUpgradeHpAcc;
            case DefineEnum.HeroStatType.Def:
                return vCharacterUpgradeData[0].nDefValue + (m_nHeroDefLevel - 1 + Level) * CH.HeroUpgradeDefAcc;
            case DefineEnum.HeroStatType.CtPower:
                // Critical power uses a stepped curve. Round 0 costs 1000 and Round 1 costs 5000,
                // after which each band of 100 raises the step (10000, 40000, 60000 and so on).
                // Each band starts where the last one ended: Round 100 costs 995000 and Round 101
                // costs 1035000. Only a negative Round reaches the table line at the end.
                int Round = m_nHeroCriticalLevel - 1 + Level;
                if (Round == 0) return 1000;
                if (Round == 1) return 5000;
                if (Round >= 2 && Round <= 100) return 5000 + (Round - 1) * 10000;
                if (Round >= 101 && Round <= 200) return 995000 + (Round - 100) * 40000;
                if (Round >= 201 && Round <= 300) return 4995000 + (Round - 200) * 60000;
                if (Round >= 301 && Round <= 400) return 10995000 + (Round - 300) * 80000;
                if (Round >= 401 && Round <= 500) return 18995000 + (Round - 400) * 100000;
                if (Round >= 501 && Round <= 600) return 28995000 + (Round - 500) * 120000;
                if (Round >= 601 && Round <= 700) return 40995000 + (Round - 600) * 150000;
                if (Round >= 701 && Round <= 800) return 55995000 + (Round - 700) * 300000;
                if (Round >= 801 && Round <= 900) return 85995000 + (Round - 800) * 1000000;
                if (Round >= 901) return 185995000 + (Round - 900) * 5000000;
                return vCharacterUpgradeData[0].nCtPowerValue + Round * 25;
            case DefineEnum.HeroStatType.Heal:
                return vCharacterUpgradeData[0].nHealValue + (m_nHeroRecoveryLevel - 1 + Level) * CH.HeroUpgradeHealAcc;

        }
        return 0;
    }




}
