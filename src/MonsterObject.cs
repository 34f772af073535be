/*
 * 좀비(몬스터) 오브젝트. 풀에서 꺼내 SetUpStat으로 능력치를 받은 뒤 영웅 쪽(왼쪽)으로 걸어가고,
 * 영웅의 트리거에 닿으면 멈춰서 쿨타임마다 영웅을 공격한다. 피해를 받아 죽으면 골드, 재료, 룬,
 * 티켓을 떨어뜨리고 처치 수를 센 뒤 GameClearCheck를 부르고, 잠시 뒤 풀로 돌아간다.
 */
using System.Collections;
using UnityEngine;
using DefineEnum;
using DefineStruct;

/// <summary>
/// State lives in Stat.CharacterState: MOVE until the hero's trigger, ATTACK while touching, DIE
/// once HP reaches 0, NONE after DeleteObject. A positive m_fFreezeTime suspends all of them.
/// </summary>
public class MonsterObject : MonoBehaviour
{
	public Status Stat = new Status();
	public Transform Monstertransform;          // world에서 이 몬스터의 transform
	public SkeletonAnimation AnimationObject;
	public GameObject BossSprite;               // 보스 표시.

	//위치 박스 (x1, y1, x2, y2)
	public Vector4 MonsterRect;

	public int UnitCreateNumber;
	public int mMonsterLevel;
	public bool bBossMonsterFlag;
	/// <summary>
	/// Doubles move and run-animation speed and tints the skeleton red. CrazySetting copies it from
	/// bBossMonsterFlag.
	/// </summary>
	public bool CrazyMonster;
	public bool isTrigger;                      // 영웅과 닿아 있는가.
	public bool bDieCreateFlag;                 // 영웅이 죽은 뒤 몰려온 몬스터 (클리어 카운트 제외).

	/// <summary>
	/// Table row kept after setup for move speed, drops, gold range and the monster index.
	/// </summary>
	MonsterStat m_MonsterStat;
	/// <summary>
	/// Freeze time left, in game-speed-scaled seconds. While it is above zero, Update only counts
	/// it down.
	/// </summary>
	float m_fFreezeTime;

	/// <summary>
	/// Resets every per-life field because pooled objects are reused. CrazyMonster and
	/// bBossMonsterFlag are not reset here, so they must be set before this call for the tint, boss
	/// mark and run speed to match.
	/// </summary>
	public void SetUpStat(MonsterStat stat)
	{
		m_MonsterStat = stat;

		Stat.Att = stat.nAtt;
		Stat.HP = stat.nHp;
		Stat.HPMax = stat.nHp;
		Stat.Def = stat.nDef;
		Stat.Dex = stat.nDex;
		// nCtp 150 gives Critical 1.5, so a critical hit deals 1.5 × Att. nCt is the 0–100 chance
		// rolled at 1022.
		Stat.Critical = stat.nCtp * 0.01f;
		Stat.CriticalPercent = stat.nCt;
		Stat.AttSpeed = stat.fAttSpeed;
		Stat.CoolTime = stat.fCoolTime;
		Stat.NowCoolTime = 0f;
		Stat.CharacterState = CharacterState.MOVE;

		isTrigger = false;
		bDieCreateFlag = false;
		m_fFreezeTime = 0f;
		BossSprite.SetActive(bBossMonsterFlag && DataManager.instance.eGameMode == GameMode.Boss);
		AnimationObject.skeleton.r = 1f;
		// Halving green and blue leaves a red tint.
		AnimationObject.skeleton.g = CrazyMonster ? 0.5f : 1f;
		AnimationObject.skeleton.b = CrazyMonster ? 0.5f : 1f;
		RectInitialize();
		PlayRun();
	}

	public void CrazySetting()
	{
		// 강한(보스급) 몬스터는 붉게 달려든다.
		CrazyMonster = bBossMonsterFlag;
	}

	public void BossSpriteOn()
	{
		BossSprite.SetActive(true);

		// 보스전의 보스가 나타나면 이름과 한마디를 알린다.
		WorldBossMonsterInfo info = DataManager.instance.GetBossMonsterStat();
		DormeBex.PopupManager.instance.CreateBossToast(HDTextLanguage.TextManager.instance.GetText(info.strMonsterName), HDTextLanguage.TextManager.instance.GetText(info.strComment));
	}

	void PlayRun()
	{
		// Animation speed follows GameSpeed and doubles when crazy, matching the doubled step at
		// 1008.
		Util.instance.PlaySpineAnimation(AnimationObject, "running", true, m_MonsterStat.nMoveAniSpeed * (CrazyMonster ? 2f : 1f) * DataManager.instance.GameSpeed);
	}

	/// <summary>
	/// The box is ±0.1 × scale x and ±0.15 × scale y around localPosition, e.g. at (2, 1) with
	/// scale 1 it is (1.9, 0.85, 2.1, 1.15). LateUpdate rebuilds it after each frame's movement.
	/// </summary>
	void RectInitialize()
	{
		Vector3 pos = Monstertransform.localPosition;
		float w = 0.1f * Monstertransform.localScale.x;
		float h = 0.15f * Monstertransform.localScale.y;
		MonsterRect = new Vector4(pos.x - w, pos.y - h, pos.x + w, pos.y + h);
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		// Ignores dead monsters, repeat contacts and anything that is not a hero, so a monster
		// joins MonsterAttackList once per contact.
		if (Stat.HP <= 0 || isTrigger || other.GetComponent<HeroObject>() == null)
			return;

		isTrigger = true;
		Stat.CharacterState = CharacterState.ATTACK;
		// The cooldown starts full, so the first attack comes on the next Update instead of after
		// a whole CoolTime.
		Stat.NowCoolTime = Stat.CoolTime;
		DataManager.instance.MonsterAttackList.Add(this);

		// 먼저 온 몬스터 뒤에 겹쳐 선다.
		Vector3 pos = Monstertransform.localPosition;
		// Depth comes from a five-slot table cycled by HoldOnMonsterCount; the sixth monster to
		// arrive reuses the first depth.
		Monstertransform.localPosition = new Vector3(pos.x, pos.y, DataManager.instance.MonsterZlayer[DataManager.instance.HoldOnMonsterCount % 5]);
		DataManager.instance.HoldOnMonsterCount++;
	}

	void Update()
	{
		DataManager DM = DataManager.instance;
		if (Stat.HP <= 0 || DM.m_eGameState != GameState.PLAY)
			return;

		// Every timer runs on game time. At GameSpeed 2, a 1-second cooldown takes half a real
		// second.
		float delta = Time.deltaTime * DM.GameSpeed;
		if (m_fFreezeTime > 0f)
		{
			m_fFreezeTime -= delta;
			if (m_fFreezeTime <= 0f)
				RevivalStateReset();
			return;
		}

		switch (Stat.CharacterState)
		{
			case CharacterState.MOVE:
				// nMove: 초당 이동 픽셀(사용자 좌표).
				Vector3 pos = Util.instance.UnityToUserPosition(Monstertransform.localPosition);
				pos.x -= m_MonsterStat.nMove * (CrazyMonster ? 2f : 1f) * delta;
				Monstertransform.localPosition = Util.instance.UserToUnityPosition(pos);
				break;
			case CharacterState.ATTACK:
				HeroObject hero = DM.HeroManager[0];
				// The cooldown is held while the hero is dead or dying.
				if (hero.Stat.HP <= 0 || hero.Stat.CharacterState == CharacterState.DYING || hero.Stat.CharacterState == CharacterState.DIE)
					break;

				Stat.NowCoolTime += delta;
				if (Stat.NowCoolTime >= Stat.CoolTime)
				{
					Stat.NowCoolTime = 0f;
					Util.instance.PlaySpineAnimation(AnimationObject, "attack", false, Stat.AttSpeed * DM.GameSpeed);

					// Range(0, 100) returns 0–99, so CriticalPercent 25 succeeds on 25 of 100
					// rolls.
					bool isCritical = Random.Range(0, 100) < Stat.CriticalPercent;
					DM.AttackHeroToMonster(isCritical ? Stat.Att * Stat.Critical : Stat.Att, this, isCritical);
				}
				break;
		}
	}

	void LateUpdate()
	{
		RectInitialize();
	}

	// 영웅 근접 공격(애니메이션 이벤트).
	public void DamageMonster(float damage, bool isCritical, bool OneShotFlag, bool BonusMissile)
	{
		DamageMonster(HeroAttackMethodType.All, damage, isCritical, BonusMissile);
	}

	public void DamageMonster(HeroAttackMethodType eType, float damage, bool isCritical = false, bool BonusMissile = false)
	{
		// Hits after death or on pooled, inactive objects are ignored, so Die runs once per life.
		if (Stat.HP <= 0 || !gameObject.activeSelf)
			return;

		// Range(0, 101) returns 0–100, so Dex 10 dodges on 10 of 101 rolls and Dex 0 never dodges.
		if (Random.Range(0, 101) < Stat.Dex) // 몬스터 회피.
		{
			EffectManager.instance.HudEffect(EffectType.HeroMissEffect, Monstertransform);
			return;
		}

		// Defense is subtracted, and every hit does at least 1. Damage 50 against Def 20 gives 30;
		// damage 15 against Def 20 gives 1. Fractions are cut, so 30.7 becomes 30.
		long value = (long)(Stat.Def < damage ? damage - Stat.Def : 1);
		Stat.HP -= value;
		EffectManager.instance.HudEffect(isCritical ? EffectType.MonsterCriticalEffect : EffectType.HeroDamageText, Monstertransform, (int)value);

		// In boss mode, damage to the boss adds to the stage score, and its remaining HP, floored
		// at 0, is published.
		if (DataManager.instance.eGameMode == GameMode.Boss && bBossMonsterFlag)
		{
			DataManager.instance.BossStageScore += value;
			DataManager.instance.BossStageNowHp = Stat.HP > 0 ? Stat.HP : 0;
		}

		if (Stat.HP <= 0)
		{
			Die();
		}
	}

	void Die()
	{
		DataManager DM = DataManager.instance;
		Stat.HP = 0;
		Stat.CharacterState = CharacterState.DIE;
		isTrigger = false;
		m_fFreezeTime = 0f;
		// Removed before the GetAttackPossibleMonster check below, so this monster no longer
		// counts as a target. It stays in MonsterManager until DeadCo.
		DM.MonsterAttackList.Remove(this);
		DM.mSpotPointMoveFlag = false;

		Util.instance.PlaySpineAnimation(AnimationObject, "dead", false, 1f);

		HeroObject hero = DM.HeroManager[0];
		// If no attackable monster is left, the attacking hero goes back to running.
		if (hero.Stat.CharacterState == CharacterState.ATTACK && !DM.GetAttackPossibleMonster())
		{
			hero.AnimationPlayRun();
		}

		// Monsters spawned after the hero's death give no drops and add nothing to kills, missions
		// or the clear check.
		if (!bDieCreateFlag)
		{
			DropReward();

			DM.UpAddAchievementCount(AchievementConditionType.MonsterKill);
			DM.AddMonsterKill(m_MonsterStat.nIndex);
			if (DM.eGameMode == GameMode.Boss)
			{
				DM.AddSpecialMissionValue(SpecialMissionType.BossHunt, 1);
			}
			else
			{
				StoryWantedCount();
			}
			// Runs after the kill is counted, so the last monster can end the wave.
			DM.GameClearCheck();
		}

		StartCoroutine(DeadCo());
	}

	// 죽은 자리에서 골드, 재료, 룬, 보스 티켓을 떨어뜨린다.
	void DropReward()
	{
		DataManager DM = DataManager.instance;
		bool boss = DM.eGameMode == GameMode.Boss;
		Vector3 pos = Monstertransform.localPosition;

		// The int Range excludes its max, hence the +1: min 10 and max 20 give 10 to 20.
		int gold = Random.Range(m_MonsterStat.nGoldMin, m_MonsterStat.nGoldMax + 1);
		if (bBossMonsterFlag)
			DM.BossCreateCoin(pos, gold, 0);
		else
			DM.CreateCoin(pos, gold, 0);

		if (Random.Range(0, 100) < m_MonsterStat.nDropItemPercent)
		{
			DM.CreateItem(pos, m_MonsterStat.nIndex, m_MonsterStat.nDropItemIndex, 0, boss);
		}

		// A boss-flagged monster outside boss mode also drops one of five rune types at random.
		if (bBossMonsterFlag && !boss)
		{
			DM.CreateRune(pos, (RuneType)Random.Range(0, 5), 1, 0, boss);
		}

		DM.CreateTicket(pos, 1, 0, boss);
	}

	// 지금 웨이브가 속한 스토리의 현상수배 몬스터면 처치 수를 올린다.
	void StoryWantedCount()
	{
		DataManager DM = DataManager.instance;
		// With StoryGap 10, waves 1–10 map to story 0 and waves 11–20 to story 1.
		int index = (DM.m_nNowWave - 1) / CommonHeader.GetInstance().StoryGap;
		if (index >= DM.m_vStoryData.Count || DM.m_vStoryData[index].bCompleteFlag)
			return;

		if (System.Array.IndexOf(DM.m_vStoryData[index].nWantedIndex, m_MonsterStat.nIndex) >= 0)
		{
			DM.m_vStoryData[index].nWantedNowCount++;
		}
	}

	/// <summary>
	/// The one-second wait lets the dead animation play before the object leaves MonsterManager and
	/// returns to the pool.
	/// </summary>
	IEnumerator DeadCo()
	{
		yield return new WaitForSeconds(1f);
		DataManager.instance.MonsterManager.Remove(this);
		DeleteObject();
	}

	/// <summary>
	/// Also used directly. It stops a pending DeadCo and leaves the attack list, but it does not
	/// remove the object from MonsterManager.
	/// </summary>
	public void DeleteObject()
	{
		StopAllCoroutines();
		isTrigger = false;
		m_fFreezeTime = 0f;
		Stat.CharacterState = CharacterState.NONE;
		DataManager.instance.MonsterAttackList.Remove(this);
		gameObject.SetActive(false);
	}

	public void Pause(bool pause)
	{
		// Only the animation pauses; Update's own game-state check is what stops movement and
		// attacks.
		AnimationObject.timeScale = pause ? 0f : 1f;
	}

	public void Freeze()
	{
		if (Stat.HP <= 0)
			return;

		// Duration comes from the freeze skill's ability value and is counted down in game time at
		// 997.
		m_fFreezeTime = DataManager.instance.GetSkillAbility(SkillType.AreaOfEffectFreeze);
		AnimationObject.timeScale = 0f;
		AnimationObject.skeleton.r = 0.5f;
	}

	// 영웅이 다시 살아나거나 얼음이 풀리면 하던 일로 돌아간다.
	public void RevivalStateReset()
	{
		if (Stat.HP <= 0)
			return;

		m_fFreezeTime = 0f;
		AnimationObject.timeScale = 1f;
		AnimationObject.skeleton.r = 1f;
		Stat.NowCoolTime = 0f;
		// Goes back to ATTACK if still touching the hero, else MOVE. The cooldown restarts at 0,
		// so the next hit waits a full CoolTime.
		Stat.CharacterState = isTrigger ? CharacterState.ATTACK : CharacterState.MOVE;
		PlayRun();
	}

	// 긴급후퇴: 영웅에게서 밀려난다.
	public void EscapeKnockBack(float distance)
	{
		if (Stat.HP <= 0)
			return;

		// Clearing isTrigger lets OnTriggerEnter2D catch the hero again on the way back. A
		// positive distance pushes the monster right, away from the hero.
		isTrigger = false;
		Stat.CharacterState = CharacterState.MOVE;
		Monstertransform.localPosition += new Vector3(distance, 0f, 0f);
		RectInitialize();
	}
}
