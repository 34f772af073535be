/*
 * Drives one skill button: unlock display, remaining uses, the cooldown overlay and the skill's
 * effect. UseSkill checks the global rules and the per-skill count, then starts the matching
 * effect. The timed skills move m_eSkillCollTimeState through coroutines, and Update reads that
 * state each frame to redraw the fill sprite and the countdown label. The coroutines and Update
 * keep separate clocks: the coroutines decide when a phase ends, while Update only animates the
 * display from m_fNowCoolTime and m_fCoolTime. SkillReset clears the display and stops the running
 * ShootSkillAfterCoolTime through ResetFlag.
 */
using UnityEngine;
using System.Collections;
using System;

public class SkillButton : MonoBehaviour {

	public UILabel SkillNameLabel = null;
	public UISprite SkillCoolTimeSprite = null;
	public UISprite SkillButtonSprite = null;
	public UILabel SkillButtonLockLabel = null;
	public GameObject SkillLockObject = null;
	
	public UILabel SkillCoolTimeLabel = null;

	public UILabel SkillCountLabel = null;

	/// <summary>
	/// Length of the phase now on display; Update divides by it for the fill. It is set to the
	/// active duration, then to the cooldown.
	/// </summary>
	float m_fCoolTime = 1.0f;
	float m_fNowCoolTime = 0.0f;

	/// <summary>
	/// Only the ShootSkillAfterCoolTime loops read this; it is set by SkillReset and cleared only
	/// in UseSkill.
	/// </summary>
	bool ResetFlag = false;

	public int m_nSkillIndex = 0;

	/// <summary>
	/// None and SkillAllWays leave the display alone, SkillUsing and SkillWaiting animate it, and
	/// End clears it for one frame before going back to None.
	/// </summary>
	public DefineEnum.SkillCollTimeType m_eSkillCollTimeState = DefineEnum.SkillCollTimeType.None;

	string CoolTimeText;

	DataManager DM = null;

	/// <summary>
	/// Minutes, seconds and hundredths, each two digits.
	/// </summary>
	string format = "{0:d2}:{1:d2}:{2:D2}";
	
	void Awake () 
	{
		DM = DataManager.instance;
		SkillCoolTimeSprite.fillAmount = 0.0f;

		HDTextLanguage.TextManager.instance.SetFont(SkillNameLabel);
		HDTextLanguage.TextManager.instance.SetFont(SkillButtonLockLabel);
		HDTextLanguage.TextManager.instance.SetFont(SkillCoolTimeLabel);
		HDTextLanguage.TextManager.instance.SetFont(SkillCountLabel);
	}
	
	void Update () 
	{
		// In boss mode the overlay freezes where it is, because neither Update nor UseSkill acts.
		if(DataManager.instance.eGameMode == DefineEnum.GameMode.Boss)
			return;

		switch (m_eSkillCollTimeState)
		{
		case DefineEnum.SkillCollTimeType.None:
		
			break;
		case DefineEnum.SkillCollTimeType.SkillUsing:
		case DefineEnum.SkillCollTimeType.SkillWaiting:
			
			m_fNowCoolTime += Time.deltaTime*DataManager.instance.GameSpeed;

			// Example: cooldown 10 and elapsed 2.5 give a fill of 0.75, which drains to 0 as the
			// elapsed time catches up.
			SkillCoolTimeSprite.fillAmount = 1.0f - m_fNowCoolTime / m_fCoolTime;
			
			if (m_fCoolTime <= m_fNowCoolTime)
			{
				// Clamping keeps the remaining time from going negative while the coroutine's own
				// wait, which only advances in Normal mode, is still running.
				m_fNowCoolTime = m_fCoolTime;
			}

			TimeSpan ct = TimeSpan.FromSeconds(m_fCoolTime) - TimeSpan.FromSeconds(m_fNowCoolTime);
			// Milliseconds times 0.1 gives hundredths: 7.5 s left shows as the prefix followed by
			// 00:07:50.
			SkillCoolTimeLabel.text = CoolTimeText + string.Format(format, ct.Minutes, ct.Seconds, (int)(ct.Milliseconds*0.1f));
			break;
		case DefineEnum.SkillCollTimeType.SkillAllWays:
		
			break;
		case DefineEnum.SkillCollTimeType.End:
			
			m_fNowCoolTime = 0.0f;
			SkillCoolTimeLabel.gameObject.SetActive(false);
			SkillCoolTimeSprite.fillAmount = 0.0f;
			m_eSkillCollTimeState = DefineEnum.SkillCollTimeType.None;
			break;
		}
	}
	
	public void UseSkill()
	{
		// These rules apply to every skill: not in boss mode, unlocked, and the first hero still
		// has HP.
		if(DM.eGameMode == DefineEnum.GameMode.Boss || DM.m_vHeroSkillData[m_nSkillIndex].bSkillUnlockStateFlag == false || DM.HeroManager[0].Stat.HP <= 0)
			return;

		ResetFlag = false;

		// The tip reset runs before the per-skill checks, so it also happens when a skill then
		// returns for lack of uses.
		DataManager.instance.FairyTipTimeReset(DefineEnum.FairyTipType.SkillUse);

		switch((DefineEnum.SkillType)m_nSkillIndex)
		{
		case DefineEnum.SkillType.SuperAttack:
		
			// Arms the attack instead of firing it; bSkillUseFlag blocks arming twice until the
			// cooldown coroutine clears it.
			if (DM.HeadShotCount > 0 && DM.m_vHeroSkillData[m_nSkillIndex].bSkillUseFlag == false)
			{
				DataManager.instance.m_vHeroSkillData[m_nSkillIndex].bSkillUseFlag = true;
				SkillCoolTimeSprite.fillAmount = 1.0f;
				
				CoolTimeText = HDTextLanguage.TextManager.instance.GetText("SkillButtonUseText2");
				SkillCoolTimeLabel.gameObject.SetActive(true);
				SkillCoolTimeLabel.text = CoolTimeText;
				
				DataManager.SuperAttackSkillDelegate superAttackSkill = new DataManager.SuperAttackSkillDelegate (SuperAttackSkillUse);
				// When DataManager raises this callback, SuperAttackSkillUse starts the cooldown;
				// each arming adds another subscription.
				DataManager.instance.SuperAttackSkillCallback += superAttackSkill;

				DM.HeadShotCount--;
				HDSound.SoundManager.instance.SoundPlay(HDSound.eSound.Sound_SkillUse);
			}
			else
			{
				return;
			}

			break;

		case DefineEnum.SkillType.AttackSpeedUp:

			if (DM.DroneSpeedUpCount > 0 && DM.m_vHeroSkillData[m_nSkillIndex].bSkillUseFlag == false)
			{
				EffectManager.instance.PlayEffect(DefineEnum.EffectType.SkillCriticalUp, DataManager.instance.HeroManager[0].transform, DataManager.instance.HeroManager[0].transform);
				DataManager.instance.GM.AttackerSkillBackgroundEffect.SetActive(true);

				// The active phase lasts fSkillAbility and the cooldown after it lasts
				// nSkillCoolTime; StartCoroutine runs up to the first yield, so the state is
				// already SkillUsing here.
				StartCoroutine(ShootSkillAfterCoolTime(m_nSkillIndex, DataManager.instance.m_vHeroSkillData[m_nSkillIndex].fSkillAbility, DataManager.instance.m_vHeroSkillData[m_nSkillIndex].nSkillCoolTime));
			
				// The radial fill in the active phase runs over the ability's duration.
				m_fCoolTime = DataManager.instance.m_vHeroSkillData[m_nSkillIndex].fSkillAbility;

				DM.DroneSpeedUpCount--;
				HDSound.SoundManager.instance.SoundPlay(HDSound.eSound.Sound_SkillUse);
			}
			else
			{
				return;
			}

			break;
		case DefineEnum.SkillType.AreaOfEffectAttack:

			// The area skills do not check bSkillUseFlag; they need only a remaining use and a
			// target on screen, so they can fire back to back.
			if (DM.HandGrenadeCount > 0 && DataManager.instance.isPossibleAllMonsterAttackInScreen())
			{
				EffectManager.instance.HandGrenadeCreate();

				StartCoroutine(AreaAttackEffect());

				DM.HandGrenadeCount--;
				HDSound.SoundManager.instance.SoundPlay(HDSound.eSound.Sound_SkillUse);
			}
			else
			{
				return;
			}

			break;
		case DefineEnum.SkillType.AreaOfEffectFreeze:

			if (DM.FlashBangCount > 0 && DataManager.instance.isPossibleAllMonsterAttackInScreen())
			{
				EffectManager.instance.FlashBangCreate();

				StartCoroutine(AreaFreezeEffect());

				DM.FlashBangCount--;
				HDSound.SoundManager.instance.SoundPlay(HDSound.eSound.Sound_SkillUse);
			}
			else
			{
				return;
			}
			
			break;
		}

		// Runs only for a skill that fired, because every failed check above returns first.
		DataManager.instance.UpAddAchievementCount(DefineEnum.AchievementConditionType.SkillUse);
		SkillCountRefresh();

		if(DataManager.instance.m_bHideFlag)
		{
			EffectManager.instance.UIEffect(DefineEnum.EffectType.SkillUseButtonEffect,SkillButtonSprite.transform,Vector3.zero);
		}
	}

	IEnumerator AreaFreezeEffect()
	{
		float time = 0.0f;
		
		while(true)
		{
			// Unscaled time, so the wait for the thrown effect ignores GameSpeed.
			time += Time.deltaTime;

			if(time > 0.7f)
				break;


			yield return null;
		}

		EffectManager.instance.PlayEffect(DefineEnum.EffectType.SkillAreaOfEffectFreeze,Util.instance.UserToUnityPosition(new Vector3(500.0f,980.0f,-1f)));

		HDSound.SoundManager.instance.SoundPlay(HDSound.eSound.Sound_Electronic);

		// Effect and sound come first, then every monster on screen is frozen.
		DataManager.instance.FreezeAllMonsterInScreen();
	}

	IEnumerator AreaAttackEffect()
	{
		int count = 0;

		float time = 0.0f;
		
		while(true)
		{
			time += Time.deltaTime;
			
			if(time > 0.65f)
				break;
			
			
			yield return null;
		}

		time = 0.0f;

		// The pre-wait uses unscaled time, but the eight blasts below are spaced by
		// GameSpeed-scaled time, one at least every 0.02 s.
		StartCoroutine(DataManager.instance.CameraShake(0.2f,50f));
		while(true)
		{
			time += Time.deltaTime*DataManager.instance.GameSpeed;
			if(time > 0.02f)
			{
				switch(count)
				{
				case 0:
					EffectManager.instance.PlayEffect(DefineEnum.EffectType.SkillAreaOfEffectAttack,Util.instance.UserToUnityPosition(new Vector3(300.0f,980.0f,0.0f)));
					HDSound.SoundManager.instance.SoundPlay(HDSound.eSound.BombExplode);
					break;
				case 1:
					EffectManager.instance.PlayEffect(DefineEnum.EffectType.SkillAreaOfEffectAttack,Util.instance.UserToUnityPosition(new Vector3(500.0f,980.0f,0.0f)));
					HDSound.SoundManager.instance.SoundPlay(HDSound.eSound.BombExplode);
					break;
				case 2:
					EffectManager.instance.PlayEffect(DefineEnum.EffectType.SkillAreaOfEffectAttack,Util.instance.UserToUnityPosition(new Vector3(360.0f,980.0f,0.0f)));
					HDSound.SoundManager.instance.SoundPlay(HDSound.eSound.BombExplode);
					// Only the third blast deals damage; the other seven are visual and sound
					// only.
					DataManager.instance.AttackAllMonsterInScreen();
					break;
				case 3:
					EffectManager.instance.PlayEffect(DefineEnum.EffectType.SkillAreaOfEffectAttack,Util.instance.UserToUnityPosition(new Vector3(300.0f,900.0f,0.0f)));
					HDSound.SoundManager.instance.SoundPlay(HDSound.eSound.BombExplode);
					break;
				case 4:
					EffectManager.instance.PlayEffect(DefineEnum.EffectType.SkillAreaOfEffectAttack,Util.instance.UserToUnityPosition(new Vector3(500.0f,900.0f,0.0f)));
					HDSound.SoundManager.instance.SoundPlay(HDSound.eSound.BombExplode);
					break;
				case 5:
					EffectManager.instance.PlayEffect(DefineEnum.EffectType.SkillAreaOfEffectAttack,Util.instance.UserToUnityPosition(new Vector3(250.0f,1050.0f,0.0f)));
					HDSound.SoundManager.instance.SoundPlay(HDSound.eSound.BombExplode);
					break;
				case 6:
					EffectManager.instance.PlayEffect(DefineEnum.EffectType.SkillAreaOfEffectAttack,Util.instance.UserToUnityPosition(new Vector3(500.0f,1050.0f,0.0f)));
					HDSound.SoundManager.instance.SoundPlay(HDSound.eSound.BombExplode);
					break;
				case 7:
					EffectManager.instance.PlayEffect(DefineEnum.EffectType.SkillAreaOfEffectAttack,Util.instance.UserToUnityPosition(new Vector3(360.0f,980.0f,0.0f)));
					HDSound.SoundManager.instance.SoundPlay(HDSound.eSound.BombExplode);
					break;
				}
				time = 0.0f;
				count++;
				// Stops after cases 0 to 7.
				if(count == 8)
				{
					break;
				}
			}
			
			
			yield return null;
		}

	}

	/// <summary>
	/// Runs only a cooldown: a vertical fill turned 180 degrees, with bSkillUseFlag held for
	/// endTime of Normal-mode scaled time. It leaves m_fCoolTime and m_fNowCoolTime unchanged, and
	/// ResetFlag does not stop it.
	/// </summary>
	IEnumerator ShootSkill(int index, float endTime)
	{
		CoolTimeText = HDTextLanguage.TextManager.instance.GetText("SkillButtonUseText3");

		SkillCoolTimeLabel.gameObject.SetActive(true);
		
		m_eSkillCollTimeState = DefineEnum.SkillCollTimeType.SkillWaiting;
		
		SkillCoolTimeSprite.fillDirection = UIBasicSprite.FillDirection.Vertical;
		
		SkillCoolTimeSprite.fillAmount = 1.0f;
		
		SkillCoolTimeSprite.transform.localEulerAngles = new Vector3(0.0f,0.0f,-180.0f);
		
		DataManager.instance.m_vHeroSkillData[index].bSkillUseFlag = true;
		
		float waittime = 0.0f;
		
		while (endTime >= waittime)
		{
			if(DataManager.instance.eGameMode == DefineEnum.GameMode.Normal)
			{
				waittime += Time.deltaTime*DataManager.instance.GameSpeed;
			}

			yield return 0;
		}

		DataManager.instance.m_vHeroSkillData[index].bSkillUseFlag = false;
		
		SkillCoolTimeLabel.gameObject.SetActive(false);
		
		m_eSkillCollTimeState = DefineEnum.SkillCollTimeType.End;
	}

	/// <summary>
	/// Two phases: active with a radial fill for endTime, then cooldown with a vertical fill for
	/// AfterTime. Both waits advance only in Normal mode and are scaled by GameSpeed.
	/// </summary>
	IEnumerator ShootSkillAfterCoolTime(int index, float endTime, float AfterTime)
	{
		m_eSkillCollTimeState = DefineEnum.SkillCollTimeType.SkillUsing;
		
		CoolTimeText = HDTextLanguage.TextManager.instance.GetText("SkillButtonUseText1");

		SkillCoolTimeLabel.gameObject.SetActive(true);
		SkillCoolTimeSprite.fillDirection = UIBasicSprite.FillDirection.Radial360;

		SkillCoolTimeSprite.transform.localEulerAngles = new Vector3(0.0f,0.0f,0.0f);
		
		DataManager.instance.m_vHeroSkillData[index].bSkillUseFlag = true;
		
		float waittime = 0.0f;
		
		while (endTime >= waittime && ResetFlag == false)
		{
			if(DataManager.instance.eGameMode == DefineEnum.GameMode.Normal)
			{
				waittime += Time.deltaTime*DataManager.instance.GameSpeed;
			}

			yield return 0;
		}
		
		// After SkillReset the first loop exits, this block runs, the second loop is skipped
		// because ResetFlag is set, and the state becomes End in the same frame, so Update clears
		// the display on its next frame.
		DataManager.instance.m_vHeroSkillData[index].bSkillUseFlag = false;

		m_eSkillCollTimeState = DefineEnum.SkillCollTimeType.SkillWaiting;

		SkillCoolTimeSprite.fillDirection = UIBasicSprite.FillDirection.Vertical;
		
		SkillCoolTimeSprite.fillAmount = 1.0f;
		
		SkillCoolTimeSprite.transform.localEulerAngles = new Vector3(0.0f,0.0f,-180.0f);
		
		// Restarting the display clock reuses the same Update code to show the cooldown.
		m_fNowCoolTime = 0.0f;
		
		m_fCoolTime = AfterTime;

		CoolTimeText = HDTextLanguage.TextManager.instance.GetText("SkillButtonUseText3");
		
		// Index 1 is the attack-speed skill, whose background effect ends with its active phase;
		// with no uses left its button is locked here, because SkillCountRefresh does not lock it.
		if (index == 1)
		{
			DataManager.instance.GM.AttackerSkillBackgroundEffect.SetActive(false);
			
			if(DM.DroneSpeedUpCount == 0)
			{
				SkillCountLabel.text = "0";
				SkillLockObject.SetActive(true);
				SkillButtonLockLabel.gameObject.SetActive(false);
			}
		}
		
		waittime = 0.0f;
		
		while (AfterTime >= waittime && ResetFlag == false)
		{
			if(DataManager.instance.eGameMode == DefineEnum.GameMode.Normal)
			{
				waittime += Time.deltaTime*DataManager.instance.GameSpeed;
			}

			yield return 0;
		}
		
		m_eSkillCollTimeState = DefineEnum.SkillCollTimeType.End;
	}

	/// <summary>
	/// Sets only the flag and the label prefix; it changes no sprite, state or count.
	/// </summary>
	public void SuperAttack(int index)
	{
		DataManager.instance.m_vHeroSkillData[index].bSkillUseFlag = true;

		CoolTimeText = HDTextLanguage.TextManager.instance.GetText("SkillButtonUseText2");
	}

	public void SuperAttackSkillUse()
	{
		HDSound.SoundManager.instance.SoundPlay(HDSound.eSound.Sound_HeadShot);

		StartCoroutine(DataManager.instance.CameraShake(0.15f,50.5f));

		// The cooldown length is the skill's nSkillCoolTime.
		StartCoroutine(SuperSkillUseWaitTime(m_nSkillIndex, DataManager.instance.m_vHeroSkillData[m_nSkillIndex].nSkillCoolTime));
	}

	IEnumerator SuperSkillUseWaitTime(int index, float AfterTime)
	{
		SkillCoolTimeLabel.gameObject.SetActive(true);
		
		// The flag is cleared at the start of the cooldown, so UseSkill can arm the attack again
		// while this wait runs, as long as uses remain.
		DataManager.instance.m_vHeroSkillData[index].bSkillUseFlag = false;
		
		m_eSkillCollTimeState = DefineEnum.SkillCollTimeType.SkillWaiting;
		
		SkillCoolTimeSprite.fillDirection = UIBasicSprite.FillDirection.Vertical;
		
		SkillCoolTimeSprite.fillAmount = 1.0f;
		
		SkillCoolTimeSprite.transform.localEulerAngles = new Vector3(0.0f,0.0f,-180.0f);
		
		m_fNowCoolTime = 0.0f;
		
		m_fCoolTime = AfterTime;
		
		CoolTimeText = HDTextLanguage.TextManager.instance.GetText("SkillButtonUseText3");
		
		float waittime = 0.0f;
		
		// This wait ignores ResetFlag, so after SkillReset it still sets End when the time is up.
		while (AfterTime >= waittime)
		{
			if(DataManager.instance.eGameMode == DefineEnum.GameMode.Normal)
			{
				waittime += Time.deltaTime*DataManager.instance.GameSpeed;
			}

			yield return 0;
		}
		
		m_eSkillCollTimeState = DefineEnum.SkillCollTimeType.End;
		
		SkillCoolTimeLabel.gameObject.SetActive(false);
	}

	/// <summary>
	/// True when the button is shown and no cooldown is active or still ending.
	/// </summary>
	public bool isComplete()
	{
		return (gameObject.activeSelf && m_eSkillCollTimeState == DefineEnum.SkillCollTimeType.None);
	}

	/// <summary>
	/// For the first skill only, re-runs Awake, which clears the fill; the state and the running
	/// coroutines are not changed.
	/// </summary>
	public void StopSkill()
	{
		if (m_nSkillIndex == 0)
			Awake();
	}

	public void SkillButtonLockCheck()
	{
		// Unlocked skills hide the lock object, and locked ones show it with the unlock-count
		// label.
		if (DataManager.instance.m_vHeroSkillData[m_nSkillIndex].bSkillUnlockStateFlag)
		{
			SkillLockObject.SetActive(false);
		}
		else
		{
			SkillLockObject.SetActive(true);
			SkillButtonLockLabel.gameObject.SetActive(true);
		}

		switch ((DefineEnum.SkillType)m_nSkillIndex)
		{
		case DefineEnum.SkillType.SuperAttack:
			SkillButtonLockLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("SkillLockText"), DataManager.instance.m_vHeroSkillData[m_nSkillIndex].nUnlockCount);
			break;
		case DefineEnum.SkillType.AttackSpeedUp:
			SkillButtonLockLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("SkillLockText"), DataManager.instance.m_vHeroSkillData[m_nSkillIndex].nUnlockCount);
			break;
		case DefineEnum.SkillType.AreaOfEffectAttack:
			SkillButtonLockLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("SkillLockText"), DataManager.instance.m_vHeroSkillData[m_nSkillIndex].nUnlockCount);
			break;
		case DefineEnum.SkillType.AreaOfEffectFreeze:
			SkillButtonLockLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("SkillLockText"), DataManager.instance.m_vHeroSkillData[m_nSkillIndex].nUnlockCount);
			break;
		}

		// The refresh can show the lock object again, without its label, when an unlocked skill
		// has no uses left.
		SkillCountRefresh();
	}

	/// <summary>
	/// Writes the remaining count; for every skill except attack speed, zero uses also shows the
	/// lock overlay without the unlock text.
	/// </summary>
	void SkillCountRefresh()
	{
		switch ((DefineEnum.SkillType)m_nSkillIndex)
		{
		case DefineEnum.SkillType.SuperAttack:

			if(DM.HeadShotCount == 0)
			{
				SkillCountLabel.text = "0";
				SkillLockObject.SetActive(true);
				SkillButtonLockLabel.gameObject.SetActive(false);
			}
			else
			{
				SkillCountLabel.text = DataManager.instance.HeadShotCount.ToString();
			}
				
			break;
		
		case DefineEnum.SkillType.AttackSpeedUp:
			SkillCountLabel.text = DataManager.instance.DroneSpeedUpCount.ToString();
			break;
		
		case DefineEnum.SkillType.AreaOfEffectAttack:

			if(DM.HandGrenadeCount == 0)
			{
				SkillCountLabel.text = "0";
				SkillLockObject.SetActive(true);
				SkillButtonLockLabel.gameObject.SetActive(false);
			}
			else
			{
				SkillCountLabel.text = DataManager.instance.HandGrenadeCount.ToString();
			}

			break;
		
		case DefineEnum.SkillType.AreaOfEffectFreeze:

			if(DM.FlashBangCount == 0)
			{
				SkillCountLabel.text = "0";
				SkillLockObject.SetActive(true);
				SkillButtonLockLabel.gameObject.SetActive(false);
			}
			else
			{
				SkillCountLabel.text = DataManager.instance.FlashBangCount.ToString();
			}

			break;
		}
	}

	/// <summary>
	/// Repeats Awake: the fill is cleared and the fonts are applied again.
	/// </summary>
	public void Reset()
	{
		Awake();
	}

	public void SkillReset()
	{
		m_fNowCoolTime = 0.0f;
		SkillCoolTimeLabel.gameObject.SetActive(false);
		SkillCoolTimeSprite.fillAmount = 0.0f;
		m_eSkillCollTimeState = DefineEnum.SkillCollTimeType.None;

		// Only ShootSkillAfterCoolTime sees this flag; the display fields above are reset straight
		// away.
		ResetFlag = true;
	}
}
