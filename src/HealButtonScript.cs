/*
 * Turns NGUI presses on the heal button into the shared touch state in DataManager, with the
 * attack button taking priority.
 */
using UnityEngine;

public class HealButtonScript : MonoBehaviour 
{
	private void OnPress(bool flag)
	{
		DataManager.instance.m_bHealButtonFlag = flag;
		
		// Healing starts only if attack is not held. On release the state falls back to Attack
		// while that button is still down, otherwise to None.
		if (flag == true && DataManager.instance.m_bAttackButtonFlag == false)
		{
			DataManager.instance.m_bHealButtonFlag = flag;
			DataManager.instance.m_eGameTouchState = DefineEnum.GameTouchState.Heal;
			
			DataManager.instance.GM.HealTouchProcess();
			
		}
		
		if (flag == false)
		{
			DataManager.instance.m_bHealButtonFlag = flag;
			
			if (DataManager.instance.m_bAttackButtonFlag == true)
			{
				DataManager.instance.m_eGameTouchState = DefineEnum.GameTouchState.Attack;
			}
			
			else
			{
				DataManager.instance.m_eGameTouchState = DefineEnum.GameTouchState.None;
			}
		}
	}
}
