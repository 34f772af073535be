/*
 * Drives the hero's Spine skeleton through a state machine kept in Stat.CharacterState. Touching a
 * monster switches the hero to ATTACK. Spine attack events deal damage through DataManager, and
 * animation-complete callbacks choose between another attack and running. Update advances scaled
 * timers per state and resolves DYING, either by reviving through a fairy ability or by starting
 * the death sequence, which DieMotion ends by recording a loss. LateUpdate rescales the HP bar
 * each frame, and HpDecreasing animates a backup bar behind it. Poison and stun run as coroutines
 * that change HP, tint and state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DefineEnum;
using LitJson;
using Spine.Unity;
using Spine;
using HDSound;

public class HeroObject : MonoBehaviour
{
    public Status Stat;
    public SkeletonAnimation AnimationObject;
    public SkeletonRenderer AnimationRenderer;
    public GameObject BackgroundHpBar;
    public GameObject ForegroundHpBar;
    public GameObject BackupForegroundHpBar;
    private Transform ForegroundHpBarTransform;

    /// <summary>
    /// True while HpDecreasingCo is running; HpDecreasing reads it to decide between starting the
    /// coroutine and only moving its target.
    /// </summary>
    private bool bHpDecreasingFlag;
    /// <summary>
    /// Target width fraction for the backup HP bar, computed as remaining HP over HPMax;
    /// HpDecreasingCo shrinks the bar toward it.
    /// </summary>
    private float fHPDecreasingGapPercent;

    public DataManager DM;
    private float CoolTime;
    /// <summary>
    /// Grows by scaled time only in MOVE. LateUpdate spawns a RunDust effect each time it reaches
    /// 0.4 and then resets it. The death branch of Update zeroes it.
    /// </summary>
    private float RunTime;
    private int AttackType;

    public bool m_bPoisonFlag;
    /// <summary>
    /// Counts one-second poison ticks. HeroPoison stops after five, and SetHeroPoison resets the
    /// count on an already poisoned hero.
    /// </summary>
    private int nPoisonTime = 0;
    /// <summary>
    /// Set only when monster contact interrupts MOVE and cleared when an attack cycle continues
    /// into another attack; OnePunchRunningFlag requires it.
    /// </summary>
    public bool FirstAttackFlag = false;//첫 전투판정.

    private bool OnpunchFlag = false;
    private bool m_bMoveAfterAttackFlag = true;

    /// <summary>
    /// Watchdog for ATTACKING: it grows by scaled time there and is zeroed in NONE, MOVE, STUN and
    /// on death. At 3, Update moves the hero on without waiting for an animation callback.
    /// </summary>
    private float AttackBugTime = 0f;

    //판정용 
    private bool m_bisCritical = false;

    public GameObject SwordEffect1;
    public GameObject SwordEffect2;
    public GameObject HeadEffect;
    public GameObject BodyEffect;
    public GameObject ShieldEffect;

    public Spine.Slot BikeSlot;
    public RegionAttachment BikeAttachment;
    public Spine.Slot BikeTire;
    public RegionAttachment BikeTireAttachment;

    /// <summary>
    /// Index-aligned with HeroAllAttachmentSlot: entry i is the attachment slot i held in Awake,
    /// and DieDie writes each one back to its slot.
    /// </summary>
    public RegionAttachment[] HeroAllAttachment;
    public Spine.Slot[] HeroAllAttachmentSlot;

    public Vector2 OriginalXY;
    public Vector2 OriginalTireXY;

    //위치  
    //박스사이즈
    public Vector4 mRect;

    /// <summary>
    /// Caches components and Spine slots. Each cast to RegionAttachment throws InvalidCastException
    /// if the slot holds another attachment type.
    /// </summary>
    void Awake()
    {
        Stat = new Status();

        DM = DataManager.instance;
        AnimationObject = GetComponent<SkeletonAnimation>();
        AnimationRenderer = GetComponent<SkeletonRenderer>();
        // Runs before the slot lookups, so everything cached below is what the skeleton holds
        // after this call.
        EquipmentManager.GetInstance().HeroEquipmentInitailize(AnimationObject);
        
        BikeSlot = AnimationObject.skeleton.FindSlot("bikeseat1");
        BikeAttachment = (RegionAttachment)BikeSlot.Attachment;
        BikeTire = AnimationObject.skeleton.FindSlot("seat2");
        BikeTireAttachment = (RegionAttachment)BikeTire.Attachment;
        OriginalXY = new Vector2(BikeAttachment.x, BikeAttachment.y);
        OriginalTireXY = new Vector2(BikeTireAttachment.x, BikeTireAttachment.y);

        HeroAllAttachmentSlot = new Slot[7] {
            AnimationObject.skeleton.FindSlot("hero/1/weapon"),
            AnimationObject.skeleton.FindSlot("hero/1/body"),
            AnimationObject.skeleton.FindSlot("hero/1/leg"),
            AnimationObject.skeleton.FindSlot("hero/1/head"),
            AnimationObject.skeleton.FindSlot("hero/1/arml"),
            AnimationObject.skeleton.FindSlot("hero/1/gloves"),
            AnimationObject.skeleton.FindSlot("hero/1/glasses")                                                                                    
        };

        HeroAllAttachment = new RegionAttachment[7] {
            (RegionAttachment)HeroAllAttachmentSlot[0].Attachment,
            (RegionAttachment)HeroAllAttachmentSlot[1].Attachment,
            (RegionAttachment)HeroAllAttachmentSlot[2].Attachment,
            (RegionAttachment)HeroAllAttachmentSlot[3].Attachment,
            (RegionAttachment)HeroAllAttachmentSlot[4].Attachment,
            (RegionAttachment)HeroAllAttachmentSlot[5].Attachment,
            (RegionAttachment)HeroAllAttachmentSlot[6].Attachment

        };

    }

    void Start()
    {
        AnimationObject.state.Complete += new Spine.AnimationState.CompleteDelegate(CompleteListener);
        AnimationObject.state.Event += RunEvent;
        ForegroundHpBarTransform = ForegroundHpBar.transform;
        bHpDecreasingFlag = false;
    }

    public void RectInitialize()
    {
        // Box of half-width 0.1 and half-height 0.15 around localPosition + (1, 1), stored as
        // (minX, minY, maxX, maxY); at (0, 0) it is (0.9, 0.85, 1.1, 1.15). LateUpdate rebuilds it
        // every frame.
        mRect = new Vector4(transform.localPosition.x + 1f - 0.1f, transform.localPosition.y + 1f - 0.15f, transform.localPosition.x + 1f + 0.1f, transform.localPosition.y + 1f + 0.15f );
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Contact is ignored in DIE, DYING, STUN or ATTACKING, so a swing in progress or a stun is
        // not interrupted by another monster.
        if (other.CompareTag("Monster") && Stat.CharacterState != CharacterState.DIE && Stat.CharacterState != CharacterState.DYING && Stat.CharacterState != CharacterState.ATTACKING && Stat.CharacterState != CharacterState.STUN)
        {
            if (Stat.CharacterState == CharacterState.MOVE)
            {
                FirstAttackFlag = true;
            }
            Stat.CharacterState = CharacterState.ATTACK;
            DataManager.instance.PetAnimation(0, FairyAnimationType.Wait);
        }
    }
    public void RunEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        // Only events whose integer payload is 2 or 3 deal damage; any other event from the
        // skeleton is ignored.
        if (e.Int == 2 || e.Int == 3)
        {
            AttackFromEvent();
        }
    }
    public void ResetAnimationObject()
    {

    }
    public bool isMoving()
    {
        return true;
    }
    public void AttackAnimation()
    {
        // Plays "attack" once at AttSpeed × GameSpeed, e.g. 1.2 × 2 gives timescale 2.4; its
        // completion returns the hero to running in CompleteListener.
        Util.instance.PlaySpineAnimation(AnimationObject, "attack", false, Stat.AttSpeed * DM.GameSpeed);
    }

    void Update()
    {
        // Every timer below advances by Time.deltaTime × GameSpeed, so game speed scales cooldowns
        // and the watchdog alike.
        switch (Stat.CharacterState)
        {
            case CharacterState.NONE:
                AttackBugTime = 0f;
                Stat.NowCoolTime += Time.deltaTime * DM.GameSpeed;
                break;
            case CharacterState.ATTACKING:
                AttackBugTime += Time.deltaTime * DM.GameSpeed;
                // When no animation completion moved the hero on within 3 scaled seconds, this
                // repeats the attack1/attack2 completion logic: attack again if a monster is
                // attackable, else run.
                if (AttackBugTime >= 3f && Stat.CharacterState != CharacterState.DIE && Stat.CharacterState != CharacterState.DYING && Stat.CharacterState != CharacterState.STUN)
                {
                    if (DataManager.instance.GetAttackPossibleMonster())
                    {
                        Stat.CharacterState = CharacterState.ATTACK;
                        FirstAttackFlag = false;
                    }
                    else
                    {
                        AnimationPlayRun();

                    }
                    Stat.NowCoolTime = 0f;
                }
                break;
            case CharacterState.ATTACK:
                break;
            case CharacterState.STUN:
                AttackBugTime = 0f;
                break;
            case CharacterState.MOVE:
                AttackBugTime = 0f;
                RunTime += Time.deltaTime * DM.GameSpeed;
                Stat.NowCoolTime += Time.deltaTime * DM.GameSpeed;
                break;
            case CharacterState.DYING:

				// Revival needs all three: m_bHeroRevivalFlag false, a nonzero Healer Revival
				// ability, and no boss give-up. Setting the flag below sends any later DYING to
				// the death branch while it stays true.
				if (!DM.m_bHeroRevivalFlag && DM.GetFairyAbility (FairyType.Healer,FairyAbilityType.Revival) != 0 && !DM.mBossGiveUp) {
					DM.GameHeroDataInit (false);
					DM.m_eGameState = GameState.PLAY;
					DM.HeroManager [0].Stat.CharacterState = CharacterState.MOVE;
					EffectManager.instance.PlayEffect (EffectType.SkillAttackSpeed, DataManager.instance.HeroManager [0].transform, DataManager.instance.HeroManager [0].transform);
					DM.m_bHeroRevivalFlag = true;
					DataManager.instance.EmergencyEscape (0.8f);
				} else {
					AttackBugTime = 0f;
					RunTime = 0f;

					// Leaving DYING first makes this branch run once; the "dead" animation's
					// completion then starts DieMotion through CompleteListener.
					Stat.CharacterState = CharacterState.DIE;
					SoundManager.instance.SoundPlay (eSound.Sound_Dead);
					Util.instance.PlaySpineAnimation(AnimationObject, "dead", false, 2f);
					DM.HeroDieBikeGoOut();
					DM.HeroDieMonsterCreate();
					DM.MonsterAllStop();
					// 스스로 포기한 것도 AI 가 하는 판도 아니면 부활을 권한다 (광고, 보석, 무료).
					if (!DM.mBossGiveUp && !CommonHeader.GetInstance().AiSystemFlag) DormeBex.PopupManager.instance.CreatePopup(PopupType.ContinuePopup);
				}
                break;
        }
    }
    public void EquipmentEffect(EquipmentType eType, bool flag)
    {
        switch (eType)
        {
            case EquipmentType.Weapon:
                SwordEffect1.SetActive(flag);
                SwordEffect2.SetActive(flag);
                break;
            case EquipmentType.Shield:
                ShieldEffect.SetActive(flag);
                break;
            case EquipmentType.Armor:
                BodyEffect.SetActive(flag);
                break;
            case EquipmentType.Helmet:
                HeadEffect.SetActive(flag);
                break;
        }
    }
    //스킬용 영웅 패싱 
    public void Pause(bool flag)
    {
        // Acts only when flag is false, restoring the timescale for the current animation; other
        // names keep theirs. For attack1/attack2 with AttSpeed 1 and GameSpeed 2 the value is 0.6.
        if (!flag)
        {
            switch (AnimationObject.AnimationName)
            {
                case "running":
                    AnimationObject.timeScale = 1.5f;
                    break;
                case "attack1":
                case "attack2":
                    AnimationObject.timeScale = Stat.AttSpeed * DM.GameSpeed * 0.3f;
                    break;
                case "dead":
                    AnimationObject.timeScale = 0.2f;
                    break;
            }
        }
    }

    void LateUpdate()
    {
        RectInitialize();
        // Fraction of HP left, e.g. 250 of 1000 gives 0.25; negative HP is clamped to an empty bar
        // below.
        float hpValue = (float)Stat.HP / (float)Stat.HPMax;
        if (hpValue >= 0)
        {
            ForegroundHpBarTransform.localScale = new Vector3(hpValue, 1, 1);
        }
        else
        {
            ForegroundHpBarTransform.localScale = new Vector3(0, 1, 1);
        }
        // RunTime only grows in MOVE, so dust appears every 0.4 scaled seconds of running while
        // the game state is PLAY.
        if (RunTime >= 0.4f && DM.m_eGameState == GameState.PLAY)
        {
            EffectManager.instance.PlayEffect(EffectType.RunDust, transform, transform);
            RunTime = 0f;
        }
    }
    public void SetGaugeBar(GameObject HpbarObject)
    {

    }
    void AttackFromEvent()
    {
        // Damage starts from Att. In Single mode an armed first skill scales it by fSkillAbility
        // as a percentage, e.g. Att 100 with 250 gives 250. A critical hit then multiplies by
        // Stat.Critical.
        float fDamage = 0f;
        fDamage = Stat.Att;
        if(DM.eGameMode == GameMode.Single)
        {
            //1번스킬
            if(DM.m_vHeroSkillData[0].bSkillUseFlag)
            {
                fDamage = fDamage * DM.m_vHeroSkillData[0].fSkillAbility * 0.01f;
            }
        }
        float fCrit = Stat.Critical;
        float fDamageCal = m_bisCritical ? (fDamage * fCrit) : fDamage;
        // Must run before AttackOneMonster, because OnePunchRunningFlag reads the OnpunchFlag
        // stored here.
        OnpunchFlag = DM.AttackOnePunchMonster(fDamageCal);
        DM.AttackOneMonster(fDamageCal, m_bisCritical, OnePunchRunningFlag());
        if (DM.eGameMode == GameMode.Single)
        {
            // The skill is disarmed after its one boosted hit, and then SuperSkillAttack fires.
            if (DM.m_vHeroSkillData[0].bSkillUseFlag)
            {
                //1번스킬
                DM.m_vHeroSkillData[0].bSkillUseFlag = false;
                DM.SuperSkillAttack();
            }
        }
        DM.AddSpecialMissionValue(SpecialMissionType.HeroAttack, 1);
    } 

    /// <summary>
    /// Spins every cached attachment by 100 × deltaTime degrees per frame. The 2-second limit uses
    /// realtimeSinceStartup, so it ends on real time whatever the time scale.
    /// </summary>
    IEnumerator DieDie()
    {
        float DieStartTime = Time.realtimeSinceStartup;
        while(true)
        {
            
            if(Time.realtimeSinceStartup - DieStartTime >= 2f)
            {
                break;
            }
            for(int i = 0; i < HeroAllAttachment.Length; ++i)
            {
                
                HeroAllAttachment[i].rotation += Time.deltaTime * 100f;
                HeroAllAttachment[i].UpdateOffset();
                HeroAllAttachmentSlot[i].Attachment = HeroAllAttachment[i];
            }

            yield return null;
        }
    }
    
    IEnumerator DieMotion()
    {
        // 부활 권유가 떠 있는 동안은 기다리고, 그 사이 부활했다면 지지 않는다.
        while (DormeBex.PopupManager.instance.IsActivePopup(PopupType.ContinuePopup)) yield return null;
        // WaitForSeconds counts scaled time, so each pause follows Time.timeScale.
        yield return new WaitForSeconds(1f);
        if (Stat.CharacterState != CharacterState.DIE) yield break;
        SoundManager.instance.StopBGM();
        SoundManager.instance.SoundPlay(eSound.Sound_GameOver);
        yield return new WaitForSeconds(1f);
        if (Stat.CharacterState != CharacterState.DIE) yield break;
        DataManager.instance.m_eGameState = GameState.LOSECEREMONY;
		DataManager.instance.SetGameResult (GameResultType.LOSE);
    }

    /// <summary>
    /// Clearing m_bPoisonFlag makes a running HeroPoison leave its loop at its next check and
    /// restore the green channel.
    /// </summary>
    public void HeroDataReset()
    {
        m_bPoisonFlag = false;
        nPoisonTime = 0;
    }
    /// <summary>
    /// Switches on the string form of the animation state, matched against the animation names this
    /// class plays.
    /// </summary>
    public void CompleteListener(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        switch (state.ToString())
        {
            case "attack":
                AnimationPlayRun();
                break;
            case "attack1":
            case "attack2":
                // Same decision as the ATTACKING watchdog in Update: attack again if a monster can
                // be attacked, otherwise run; the cooldown restarts either way.
                if (Stat.CharacterState != CharacterState.DIE && Stat.CharacterState != CharacterState.DYING && Stat.CharacterState != CharacterState.STUN)
                {
                    if (DataManager.instance.GetAttackPossibleMonster())
                    {
                        Stat.CharacterState = CharacterState.ATTACK;
                        FirstAttackFlag = false;
                    }
                    else
                    {
                        AnimationPlayRun();

                    }
                    Stat.NowCoolTime = 0f;
                }
                break;
            case "dead":
                StartCoroutine(DieMotion());
                break;
        }
    }
    /// <summary>
    /// Loops "running" at 1.5, the timescale Pause restores, and puts the hero and pet into their
    /// moving states.
    /// </summary>
    public void AnimationPlayRun()
    {
        Util.instance.PlaySpineAnimation(AnimationObject, "running", true, 1.5f);
        Stat.CharacterState = CharacterState.MOVE;
        m_bMoveAfterAttackFlag = true;
        DataManager.instance.PetAnimation(0, FairyAnimationType.Running);
    }
    public void SetHeroPoison()
    {
        // A second poison during one restarts the five-tick count instead of starting another
        // coroutine.
        if (!m_bPoisonFlag)
        {
            StartCoroutine("HeroPoison");
        }
        else
        {

            nPoisonTime = 0;
        }
    }

    /// <summary>
    /// Each scaled second removes HeroPoisonHpPercent of current HP, truncated to long: 1000 at
    /// 0.05 becomes 950, then 903. Dropping below 1 sets DYING and exits at once, so the
    /// green-channel restore at the end does not run.
    /// </summary>
    IEnumerator HeroPoison()
    {
        nPoisonTime = 0;

        float timeValue = 0f;
        m_bPoisonFlag = true;
        EffectManager.instance.PlayEffect(EffectType.Poison, new Vector3(transform.localPosition.x , transform.localPosition.y + 0.1f, transform.localPosition.z));
        AnimationRenderer.skeleton.g = 0.5f;
        while (nPoisonTime < 5 && m_bPoisonFlag)
        {
            timeValue += Time.deltaTime * DM.GameSpeed;
            if (timeValue >= 1f)
            {
                Stat.HP -= (long)(Stat.HP * CommonHeader.GetInstance().HeroPoisonHpPercent);
                if (Stat.HP < 1 && Stat.CharacterState != CharacterState.DIE && Stat.CharacterState != CharacterState.DYING)
                {
                    Stat.CharacterState = CharacterState.DYING;
                    yield break;
                }
                timeValue = 0f;
                nPoisonTime++;
            }

            yield return null;
        }
        m_bPoisonFlag = false;
        AnimationRenderer.skeleton.g = 1f;
    }
    public void SetHeroStun()
    {
        // Ignored while already stunned, dying or dead, so stuns neither stack nor extend.
        if (Stat.CharacterState != CharacterState.DIE && Stat.CharacterState != CharacterState.DYING && Stat.CharacterState != CharacterState.STUN)
        {
            StartCoroutine("HeroStun");
        }
    }

    /// <summary>
    /// Holds STUN for HeroStunTime scaled seconds. Death during the stun ends the coroutine without
    /// touching state; otherwise the hero resumes attacking or running.
    /// </summary>
    IEnumerator HeroStun()
    {
        Stat.CharacterState = CharacterState.STUN;
        float StunTime = 0f;
        Util.instance.PlaySpineAnimation(AnimationObject, "stun", true, 1f);
        while(StunTime < CommonHeader.GetInstance().HeroStunTime)
        {
            StunTime += Time.deltaTime * DM.GameSpeed; 
            yield return null;
        }
        if (Stat.CharacterState == CharacterState.DIE || Stat.CharacterState == CharacterState.DYING)
        {
            yield break;
        }
        if (DataManager.instance.GetAttackPossibleMonster())
        {
            Stat.CharacterState = CharacterState.ATTACK;
        }
        else
        {
            AnimationPlayRun();

        }
    }
    /// <summary>
    /// Keeps m_bHeroRevivalFlag true for RevivalCoolTime scaled seconds, during which Update's
    /// DYING case skips the revival branch.
    /// </summary>
    IEnumerator FairyRevival()
    {
        float RevivalCoolTime = 0f;
        DM.m_bHeroRevivalFlag = true;
        while (RevivalCoolTime < CommonHeader.GetInstance().RevivalCoolTime)
        {
            RevivalCoolTime += Time.deltaTime * DM.GameSpeed;
            yield return null;
        }
        DM.m_bHeroRevivalFlag = false;
    }
    public bool OnePunchRunningFlag()
    {
        // True only when the last AttackOnePunchMonster call returned true and the current
        // engagement began from MOVE.
        if(OnpunchFlag && FirstAttackFlag)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Sets the backup bar's target to remaining HP after damage over HPMax, e.g. (800 − 300) /
    /// 1000 = 0.5. A running animation just takes the new target; otherwise one starts only while
    /// HP is above zero and the object is active.
    /// </summary>
    public void HpDecreasing(long fNowHp, long fDamage)
    {
        if (!bHpDecreasingFlag)
        {
            fHPDecreasingGapPercent = (float)(fNowHp - fDamage) / (float)Stat.HPMax;
            if (Stat.HP > 0 && gameObject.activeSelf)
            {
                StartCoroutine(HpDecreasingCo());
            }
        }
        else
        {
            fHPDecreasingGapPercent = (float)(fNowHp - fDamage) / (float)Stat.HPMax;
        }
    }
    /// <summary>
    /// Shrinks the backup bar by deltaTime per frame until it reaches the target, then snaps to it.
    /// A target wider than the bar breaks out at once and widens the bar to it. From 0.8 to 0.5
    /// this takes about 0.3 seconds.
    /// </summary>
    IEnumerator HpDecreasingCo()
    {
        bHpDecreasingFlag = true;

        while (true)
        {
            if (fHPDecreasingGapPercent <= BackupForegroundHpBar.transform.localScale.x)
            {

                // If the next step would cross zero, the bar is set to zero and the coroutine
                // ends.
                if (BackupForegroundHpBar.transform.localScale.x - Time.deltaTime * 1f <= 0f)
                {
                    BackupForegroundHpBar.transform.localScale = new Vector2(0f, BackupForegroundHpBar.transform.localScale.y);
                    bHpDecreasingFlag = false;
                    yield break;
                }
                else
                {
                    BackupForegroundHpBar.transform.localScale = new Vector2(BackupForegroundHpBar.transform.localScale.x - Time.deltaTime * 1f, BackupForegroundHpBar.transform.localScale.y);
                }
            }
            else
            {
                break;
            }

            yield return null;
        }
        // Snapping to the exact target, or to zero for a non-positive one, removes the overshoot
        // of the last step.
        if (fHPDecreasingGapPercent <= 0f)
        {
            BackupForegroundHpBar.transform.localScale = new Vector2(0f, BackupForegroundHpBar.transform.localScale.y);
        }
        else
        {
            BackupForegroundHpBar.transform.localScale = new Vector2(fHPDecreasingGapPercent, BackupForegroundHpBar.transform.localScale.y);

        }

        bHpDecreasingFlag = false;
    }



}
