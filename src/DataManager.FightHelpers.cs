/*
 * The fight's helpers of DataManager: monster targets for missiles and mines, the emergency escape,
 * the hero's death (bike sent off, zombies crowding in), runes (pick-up, ability per level, level-up
 * check), the fairy tip timers, the hero's run speed, story cuts and the total bought.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class DataManager : MonoBehaviour
{
	#region 몬스터 타겟

	// 화면 안에서 살아 있는 몬스터 중 영웅에게 가장 가까운(가장 왼쪽) 몬스터. 없으면 null.
	public MonsterObject GetNearMonsterObject()
	{
		MonsterObject nearObject = null;
		for (int i = 0; i < MonsterManager.Count; i++)
		{
			MonsterObject monster = MonsterManager[i];
			if (monster != null && monster.gameObject.activeSelf && monster.Stat.HP > 0 && Util.instance.isObjectInScreen(monster.MonsterRect))
			{
				if (nearObject == null || monster.Monstertransform.localPosition.x < nearObject.Monstertransform.localPosition.x)
				{
					nearObject = monster;
				}
			}
		}
		return nearObject;
	}

	public MonsterObject GetRandomScreenInMonsterObject()
	{
		List<MonsterObject> screenInList = new List<MonsterObject>();
		for (int i = 0; i < MonsterManager.Count; i++)
		{
			MonsterObject monster = MonsterManager[i];
			if (monster != null && monster.gameObject.activeSelf && monster.Stat.HP > 0 && Util.instance.isObjectInScreen(monster.MonsterRect))
			{
				screenInList.Add(monster);
			}
		}
		if (screenInList.Count == 0)
			return null;
		return screenInList[Random.Range(0, screenInList.Count)];
	}
	#endregion

	#region 긴급후퇴

	// 긴급후퇴: delay 뒤 영웅에게 붙은 몬스터를 밀어내고, 그동안 영웅은 피해를 받지 않는다.
	public void EmergencyEscape(float delay = 0)
	{
		StartCoroutine(EmergencyEscapeCo(delay));
	}

	IEnumerator EmergencyEscapeCo(float delay)
	{
		mEmergencyFlag = true;
		GM.EmergencyEffect.SetActive(true);
		yield return new WaitForSeconds(delay);

		MonsterAttackList.Clear();
		HoldOnMonsterCount = 0;
		for (int i = 0; i < MonsterManager.Count; i++)
		{
			MonsterManager[i].EscapeKnockBack(0.6f);
		}
		if (HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DYING && HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DIE)
		{
			HeroManager[0].AnimationPlayRun();
		}

		yield return new WaitForSeconds(1f);
		GM.EmergencyEffect.SetActive(false);
		mEmergencyFlag = false;
	}

	// 상점에서 긴급후퇴 티켓을 산 뒤 버튼 표시를 새로 한다.
	public void EmergencyEscapeRefesh()
	{
		if (GetBuySkillType(DefineEnum.SkillType.EmergencyNormal) && EmergencyEscapePlusTicket > 0)
		{
			GM.EmergencyEscapeLabel.text = HDTextLanguage.TextManager.instance.GetText("SkillEmergencyEscapePlusText");
			GM.EmergencyMoneyCountLabel.text = "x" + EmergencyEscapePlusTicket;
		}
		else
		{
			GM.EmergencyEscapeLabel.text = HDTextLanguage.TextManager.instance.GetText("SkillEmergencyEscapeText");
			GM.EmergencyMoneyCountLabel.text = "x" + EmergencyEscapeTicket;
		}
		GM.EmergencyEscapeLock.SetActive(EmergencyEscapeTicket == 0 && EmergencyEscapePlusTicket == 0);
	}
	#endregion

	#region 영웅 죽음

	// 영웅이 죽으면 바이크만 앞으로 달려 나간다. 다음 웨이브(또는 부활) 때 제자리로 돌아온다.
	public void HeroDieBikeGoOut()
	{
		StartCoroutine(HeroDieBikeGoOutCo());
	}

	IEnumerator HeroDieBikeGoOutCo()
	{
		HeroObject hero = HeroManager[0];
		float time = 0f;
		while (time < 1.5f)
		{
			time += Time.deltaTime;
			hero.BikeAttachment.x += Time.deltaTime * 400f;
			hero.BikeTireAttachment.x += Time.deltaTime * 400f;
			hero.BikeAttachment.UpdateOffset();
			hero.BikeTireAttachment.UpdateOffset();
			hero.BikeSlot.Attachment = hero.BikeAttachment;
			hero.BikeTire.Attachment = hero.BikeTireAttachment;
			yield return null;
		}

		while (m_eGameState != DefineEnum.GameState.END && m_eGameState != DefineEnum.GameState.PLAY)
		{
			yield return null;
		}
		hero.BikeAttachment.x = hero.OriginalXY.x;
		hero.BikeAttachment.y = hero.OriginalXY.y;
		hero.BikeTireAttachment.x = hero.OriginalTireXY.x;
		hero.BikeTireAttachment.y = hero.OriginalTireXY.y;
		hero.BikeAttachment.UpdateOffset();
		hero.BikeTireAttachment.UpdateOffset();
		hero.BikeSlot.Attachment = hero.BikeAttachment;
		hero.BikeTire.Attachment = hero.BikeTireAttachment;
	}

	// 영웅이 쓰러진 자리로 좀비 셋이 몰려온다 (처치 수와 클리어에는 세지 않는다).
	public void HeroDieMonsterCreate()
	{
		if (eGameMode != DefineEnum.GameMode.Single || vGameWaveData.Count == 0)
			return;

		DefineStruct.MonsterStat stat = vMonsterStat[vGameWaveData[0].nMonsterIndex];
		for (int i = 0; i < 3; ++i)
		{
			GameObject zombie = GetMonsterObject();
			zombie.SetActive(true);
			MonsterObject monster = zombie.GetComponentInChildren<MonsterObject>();
			zombie.transform.parent = GM.CharacterParent.transform;
			Util.instance.setPosition(zombie, new Vector3(800 + i * 60, 700, zombie.transform.localPosition.z));
			Util.instance.setScale(zombie, new Vector3(stat.fMonsterScale, stat.fMonsterScale, 1));
			monster.UnitCreateNumber = m_nMonsterCreatedIndex++;
			monster.bBossMonsterFlag = false;
			monster.CrazySetting();
			monster.SetUpStat(stat);
			monster.bDieCreateFlag = true;
			MonsterManager.Add(monster);
		}
	}
	#endregion

	#region 룬

	// 주운 룬을 룬 정보에 더한다.
	public void AddRune(DefineEnum.RuneType type, int count)
	{
		m_vRuneInfoList[type].nRuneCount += count;
		UpAddAchievementCount(DefineEnum.AchievementConditionType.GetRune);
		AddSpecialMissionValue(DefineEnum.SpecialMissionType.Rune, count);
	}

	public Dictionary<int, DefineStruct.RuneData> GetRuneDataList(DefineEnum.RuneType type)
	{
		switch (type)
		{
			case DefineEnum.RuneType.Speed: return m_vRuneSpeedDataList;
			case DefineEnum.RuneType.Critical: return m_vRuneCriticalDataList;
			case DefineEnum.RuneType.Escape: return m_vRuneEscapeDataList;
			case DefineEnum.RuneType.Attack: return m_vRuneAttackDataList;
			default: return m_vRuneHealDataList;
		}
	}

	// 룬 레벨(+level)의 능력치. 레벨 n은 Data/Rune의 n번째 줄(키 n-1). 레벨 0은 0.
	public float GetRuneAbillityValue(DefineEnum.RuneType type, int level)
	{
		int nowLevel = m_vRuneInfoList[type].nRuneLevel + level;
		DefineStruct.RuneData data;
		if (nowLevel <= 0 || !GetRuneDataList(type).TryGetValue(nowLevel - 1, out data))
			return 0f;
		return data.fAbillity;
	}

	// 모은 룬이 다음 레벨의 비용 이상이면 레벨업할 수 있다.
	public bool isPossibleRuneLevelup(DefineEnum.RuneType type)
	{
		DefineStruct.RuneData data;
		if (!GetRuneDataList(type).TryGetValue(m_vRuneInfoList[type].nRuneLevel, out data))
			return false;
		return m_vRuneInfoList[type].nRuneCount >= data.nCost;
	}
	#endregion

	#region 기타

	// 요정 팁: 그 행동을 했으니 팁 타이머를 다시 센다.
	public void FairyTipTimeReset(DefineEnum.FairyTipType type)
	{
		FairyTipTime[(int)type] = 0f;
	}

	// 배경이 흐르는 속도 배율 (배경용 최대치까지).
	public float GetHeroRunSpeed()
	{
		return Mathf.Min(HeroRunSpeed, RunMaxSpeedForBackground);
	}

	// index번 스토리의 컷 목록.
	public List<DefineStruct.StoryStepData> GetStorySetpData(int index)
	{
		List<DefineStruct.StoryStepData> list = new List<DefineStruct.StoryStepData>();
		for (int i = 0; i < m_vStoryStepList.Count; i++)
		{
			if (m_vStoryStepList[i].nStoryIndex == index)
			{
				list.Add(m_vStoryStepList[i]);
			}
		}
		return list;
	}

	// 지금까지 현금으로 산 상품 가격의 합.
	public string GetTotalBuyPrice()
	{
		long total = 0;
		foreach (Purchaser.IAPProduct product in m_vBuyList.Values)
		{
			for (int i = 0; i < vStoreCashInfo.Count; i++)
			{
				if (vStoreCashInfo[i].eStorePriceType == DefineEnum.StorePriceType.Money && vStoreCashInfo[i].nNumber == (int)product)
					total += vStoreCashInfo[i].nPrice;
			}
			for (int i = 0; i < vPackageProductData.Count; i++)
			{
				if (6 + vPackageProductData[i].nPackageIndex == (int)product)
					total += vPackageProductData[i].nPrice;
			}
		}
		return total.ToString();
	}
	#endregion
}
