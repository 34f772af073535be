/*
 * Handles presses and releases of the attack button. A press fires a touch attack only while all
 * of these hold: the game is in PLAY, GameSpeed is at least 1, the first hero has HP and is
 * neither dying nor dead, and the touch-attack timer has reached its tick time. The attack plays
 * the hero's attack animation, fires a missile at a monster or at the ground, and adds one
 * touch-attack mission step. The handler then records the button flag and sets the shared touch
 * state.
 */
using UnityEngine;

public class AttackButtonScript : MonoBehaviour 
{
	void OnPress(bool flag)
	{			
		DataManager.instance.m_bAttackButtonFlag = flag;
		
		if(flag && DataManager.instance.GameSpeed >= 1 && DataManager.instance.m_eGameState == DefineEnum.GameState.PLAY && DataManager.instance.HeroManager[0].Stat.HP > 0 && DataManager.instance.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DYING && DataManager.instance.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DIE && DataManager.instance.mTouchAttackTime >= CommonHeader.GetInstance().TouchAttackPossibleTickTime)
		{
			int nTouchAttackMultiple = 0;
			if(DataManager.instance.GameSpeed == 2.0f)
			{
				nTouchAttackMultiple = 2;
			}
			else
			{
				nTouchAttackMultiple = 1;
			}
			
			// If the timer overshot the tick time by more than 0.1 it restarts at 0. Otherwise the
			// tick time is subtracted so the overshoot carries over: a timer of 0.55 with a tick
			// of 0.5 leaves 0.05.
			if(DataManager.instance.mTouchAttackTime - CommonHeader.GetInstance().TouchAttackPossibleTickTime > 0.1f)
			{
				DataManager.instance.mTouchAttackTime = 0;
			}
			else
			{
				DataManager.instance.mTouchAttackTime -= CommonHeader.GetInstance().TouchAttackPossibleTickTime;
			}
			
			if(DataManager.instance.isPossibleMonsterAttackInScreen())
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
		
		// A press while heal is held leaves the touch state unchanged. A release hands the state
		// back to Heal if that button is still down.
		if(flag == true && DataManager.instance.m_bHealButtonFlag == false)
		{
			DataManager.instance.m_bAttackButtonFlag = flag;
			
			DataManager.instance.m_eGameTouchState = DefineEnum.GameTouchState.Attack;
			
		}
		else if(flag == false)
		{
			DataManager.instance.m_bAttackButtonFlag = flag;
			
			if(DataManager.instance.m_bHealButtonFlag == true)
			{
				DataManager.instance.m_eGameTouchState = DefineEnum.GameTouchState.Heal;
			}
			else
			{
				DataManager.instance.m_eGameTouchState = DefineEnum.GameTouchState.None;
			}
		}
	}

}
