/*
 * A hero missile flies in user coordinates by linear interpolation, timed by deltaTime scaled by
 * DataManager.GameSpeed, and then hides itself. One ShootMissile overload homes on a monster and
 * applies damage on arrival. The other flies to a fixed ground point and plays only an effect.
 * DoubleSetting chooses the single or double sprite set and also decides which attack type is
 * reported at impact, so it must be called before arrival.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroMissile : MonoBehaviour
{
	public Transform m_transform;        // word에서 이 몬스터의 transform
	public MonsterObject m_MonsterObject;   //타겟이 되는 몬스터의 MonsterObject
	public SpriteRenderer BackMissileRenderer;   //날아갈때 Effect MissileSprite renderer.
	public SpriteRenderer FrontMissileRenderer;
	public GameObject DoubleMissileParent;
	public SpriteRenderer[] BackDoubleMissileRenderer;
	public SpriteRenderer[] FrontDoubleMissileRenderer;
	public bool DoubleAttackFlag;

	/// <summary>
	/// Only one sprite set is visible at a time. The single back sprite is disabled rather than
	/// deactivated.
	/// </summary>
	public void DoubleSetting(bool flag)
	{
		DoubleAttackFlag = flag;
		
		if(flag)
		{
			DoubleMissileParent.SetActive(true);
			FrontMissileRenderer.gameObject.SetActive(false);
			BackMissileRenderer.enabled = false;
		}
		else
		{
			DoubleMissileParent.SetActive(false);
			FrontMissileRenderer.gameObject.SetActive(true);
			BackMissileRenderer.enabled = true;
		}
}
	// Use this for initialization
	void Start ()
	{
	
	}

	/// <summary>
	/// The object is activated before StartCoroutine because Unity cannot start a coroutine on an
	/// inactive GameObject.
	/// </summary>
	public void ShootMissile(MonsterObject ArriavalObject)
	{
		gameObject.SetActive(true);
		StartCoroutine(MonsterShoot(0.2f,ArriavalObject));
	}

	public void ShootMissile()
	{
		gameObject.SetActive(true);
		StartCoroutine(MonsterShootToLand(0.2f));
	}
	

	public IEnumerator MonsterShoot (float CompleteTime, MonsterObject ArrivalObject)
	{
		float m_dMovingTime = 0.0f;

		//시작 위치
		Vector3 StartLocation = Util.instance.UnityToUserPosition (this.transform.localPosition);
		//도착 위치 = 타겟 몬스터의 위치
		Vector3 ArrivalLocation = Vector3.zero;

		// Without a target the missile hides at once and no damage or effect happens.
		if (ArrivalObject != null)
			ArrivalLocation = new Vector3 (ArrivalObject.Monstertransform.localPosition.x, ArrivalObject.Monstertransform.localPosition.y, 0);
		else
		{
			if (gameObject != null)
			{
				gameObject.SetActive (false);
			}
			yield break;
		}
		// The aim point is 0.08 Unity units above the monster's position, converted to user
		// coordinates.
		Vector3 Gap = Util.instance.UnityToUserPosition (new Vector3 (ArrivalLocation.x, ArrivalLocation.y + 0.08f, 0)) - StartLocation;


		// Flight time scales with horizontal distance. A gap of 350 gives 0.2·0.5 = 0.1, and any
		// leftward target uses 0.02. A zero gap makes CompleteTime 0, so percent becomes infinite
		// and the missile lands on the first frame.
		float TimePercent = Gap.x / 700;

		if (Gap.x < 0)
		{
			TimePercent = 0.1f;
		}

		CompleteTime = CompleteTime * TimePercent;

		// 공격중 몹이 죽거나 없어짐 , 공격 끝났을 때 공격하던 몹이 죽지 않았다면 그 몹에게 데미지를 주기위해 저장,
		// 세팅해준 필요값
		float StartTime = 0; // 시작 시간
		float percent = 0;	// 비율
		
		Vector3 acc = Vector3.zero;
		int rand = UnityEngine.Random.Range(0,2);
		float fRand = UnityEngine.Random.Range(1.0f,3.0f);
		while (true)
		{
			// Multiplying by GameSpeed makes faster game speeds shorten the flight, and a speed of
			// 0 holds the missile in place.
			StartTime += Time.deltaTime * DataManager.instance.GameSpeed;
			percent = StartTime / CompleteTime;
			// On arrival the missile snaps to the last computed target. The effect and damage run
			// only if the target object still exists, with DoubleAttackFlag choosing DoubleAttack
			// or Gun.
			if (percent >= 1)
			{				
				this.transform.localPosition = Util.instance.UserToUnityPosition (new Vector3 (StartLocation.x + Gap.x, StartLocation.y + Gap.y, StartLocation.z));

				if(ArrivalObject !=null)
				{
					if(DoubleAttackFlag)
					{
						EffectManager.instance.PlayEffect(DefineEnum.EffectType.GunMissileEffect, ArrivalObject.Monstertransform, ArrivalObject.Monstertransform);
						DataManager.instance.AttackToMonster(DefineEnum.HeroAttackMethodType.DoubleAttack, ArrivalObject, 0);

					}
					else
					{
						EffectManager.instance.PlayEffect(DefineEnum.EffectType.GunMissileEffect, ArrivalObject.Monstertransform, ArrivalObject.Monstertransform);                      
						DataManager.instance.AttackToMonster(DefineEnum.HeroAttackMethodType.Gun, ArrivalObject, 0);
					}

				}

				gameObject.SetActive(false);
				yield break;
			}

			// While the target is alive the destination follows it each frame, so the missile
			// homes. After its HP reaches 0 the last known position is kept.
			if (ArrivalObject != null && ArrivalObject.Stat.HP >0)
			{
				ArrivalLocation = ArrivalObject.Monstertransform.localPosition;
			}
			Gap = Util.instance.UnityToUserPosition (new Vector3 (ArrivalLocation.x, ArrivalLocation.y + 0.08f, 0)) - StartLocation;

			// A linear blend: at percent 0.5 the missile is halfway along the current Gap.
			acc = percent * Gap;



			this.transform.localPosition = Util.instance.UserToUnityPosition (new Vector3 (StartLocation.x + acc.x, StartLocation.y + acc.y, StartLocation.z));

            yield return null;
        }
		

	}


	/// <summary>
	/// Uses the same timing rule as MonsterShoot toward a fixed landing point. After the loop it
	/// snaps to that point, plays the hit effect there and hides, without dealing damage.
	/// </summary>
	public IEnumerator MonsterShootToLand (float CompleteTime)
	{
		float m_dMovingTime = 0.0f;
		
		//시작 위치
		Vector3 StartLocation = Util.instance.UnityToUserPosition (this.transform.localPosition);
		//도착 위치 = 고정된 착탄 위치
		Vector3 ArrivalLocation = new Vector3 (650 , 900);

		Vector3 Gap = ArrivalLocation - StartLocation;
		
		float TimePercent = Gap.x / 700;
		
		if (Gap.x < 0)
		{
			TimePercent = 0.1f;
		}
		
		CompleteTime = CompleteTime * TimePercent;
		
		float StartTime = 0; // 시작 시간
		float percent = 0;	// 비율
		
		Vector3 acc = Vector3.zero;

		
		while (true)
		{
			StartTime += Time.deltaTime * DataManager.instance.GameSpeed;
			percent = StartTime / CompleteTime;
			if (percent >= 1)
			{
				break;
			}
			
			acc = percent * Gap;
			
			
			
			this.transform.localPosition = Util.instance.UserToUnityPosition (new Vector3 (StartLocation.x + acc.x, StartLocation.y + acc.y, StartLocation.z));
			
			yield return null;
		}
	
			this.transform.localPosition = Util.instance.UserToUnityPosition (new Vector3 (StartLocation.x + Gap.x, StartLocation.y + Gap.y, StartLocation.z));
		
			
			EffectManager.instance.PlayEffect(DefineEnum.EffectType.GunMissileEffect, this.transform.localPosition);
		

		
		
		if (gameObject != null)
		{
			gameObject.SetActive(false);
		}
	}

	

}
