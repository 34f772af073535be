/*
 * Flies a drone missile toward a monster and applies damage on arrival. A shoot method stores the
 * direction flag and drone index, activates the object and starts a flight coroutine. MonsterShoot
 * follows a curved, accelerating path over a fixed time, and DirectShoot moves in a straight line
 * over a time that scales with horizontal distance. Both follow the target while its HP is above
 * 0, then deactivate the object, play an effect and call AttackToMonster. A trigger hit on a
 * Monster-tagged collider attacks at once and deactivates the missile, which also stops its
 * running flight coroutine in Unity.
 */
using UnityEngine;
using System.Collections;

public class BonusMissile : MonoBehaviour 
{	
	public Transform m_transform;
	public SpriteRenderer spriteRenderer;

	public MonsterObject m_MonsterObject;
	/// <summary>
	/// An index of -1 selects the main drone attack with index 0. Any other value is passed as the
	/// mini-drone index to the effect and to AttackToMonster.
	/// </summary>
	int MiniDroneIndex = -1;

	/// <summary>
	/// When true, MonsterShoot flips the sign of the arc's vertical offset.
	/// </summary>
	public bool MissileDirection=false;

	/// <summary>
	/// When true, MonsterShoot drops the sine arc entirely and keeps only the accelerated offset.
	/// </summary>
	public bool MissileDirectFlag=false;

	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.CompareTag("Monster"))
		{
			MonsterObject ob = other.gameObject.GetComponent<MonsterObject>();
			EffectManager.instance.PlayEffect(DefineEnum.EffectType.DroneMissileEffect, ob.Monstertransform, ob.Monstertransform);
			
			if(MiniDroneIndex == -1)
			{
				DataManager.instance.AttackToMonster(DefineEnum.HeroAttackMethodType.DroneAttack, ob, 0);
			}
			else
			{
				DataManager.instance.AttackToMonster(DefineEnum.HeroAttackMethodType.MiniDroneAttack, ob,MiniDroneIndex);
			}
			gameObject.SetActive(false);
		}
	}

	void Start () 
	{
	}

	public void ShootMissile(MonsterObject ArriavalObject,bool direction)
	{
		MissileDirection = direction;
		// The index is reset because this field outlives a shot, and an earlier mini-drone shot
		// could have left its index here.
		MiniDroneIndex = -1;
		gameObject.SetActive(true);
		this.StartCoroutine(MonsterShoot(0.7f, ArriavalObject));
	}

	// 미니드론에서 사용가능
	public void ShootMissile(MonsterObject ArriavalObject,bool direction , int index , bool degreeFlag)
	{
		MissileDirection = direction;
		MiniDroneIndex = index;
		gameObject.SetActive(true);
		this.StartCoroutine(MonsterShoot(0.7f, ArriavalObject , degreeFlag));
	}

	// 직선타입 미사일 
	public void ShootDirectMissile(MonsterObject ArriavalObject,bool direction , int index , bool degreeFlag)
	{
		MissileDirection = direction;
		MiniDroneIndex = index;
		gameObject.SetActive(true);
		// degreeFlag is not used by the straight flight, and 0.3 is only the base time before
		// distance scaling.
		this.StartCoroutine(DirectShoot(0.3f, ArriavalObject));
	}

	public IEnumerator MonsterShoot(float CompleteTime, MonsterObject ArrivalObject , bool degreeFlag = true)
	{
		float m_dMovingTime = 0f;
		float degree = 0f;

		// Path math happens in user coordinates via Util, and each frame's result is converted
		// back before it is assigned.
		Vector3 StartLocation = Util.instance.UnityToUserPosition(transform.localPosition);
		Vector3 ArrivalLocation = Vector3.zero;
		
		// A null target deactivates the missile and ends the flight with no attack.
		if(ArrivalObject != null)
		{
			ArrivalLocation = new Vector3(ArrivalObject.Monstertransform.localPosition.x, ArrivalObject.Monstertransform.localPosition.y, 0f);
		}
		else
		{
			if(gameObject != null)
			{
				gameObject.SetActive(false);
			}
			yield break;
		}
		Vector3 Gap = Util.instance.UnityToUserPosition(ArrivalLocation) - StartLocation;

		// 각이 차이가 있으면
		if(degreeFlag)
		{
			// Targets at a Gap.x of 800 or more get no tilt, and nearer targets tilt downward. For
			// example, a Gap.x of 400 gives (1-0.5)*-80 = -40 degrees, and a Gap.x of -400 gives
			// -120.
			if(Gap.x / 800 >= 1f  )
			{
				degree = 0f;
			}
			else
				degree = (1-Gap.x/800)*-80f;

		}else
			degree = 0;


		float StartTime = 0f;
		float percent = 0f;
		Vector3 acc = Vector3.zero;

		Vector3 accelRate = Vector3.zero;
		
		int rand = Random.Range(0,2);
		// fRand is a random amplitude factor between 1 and 3 for the sine arc.
		float fRand = Random.Range(1f,3f);
		

		
		while(percent < 1)
		{
			// Flight time is scaled by GameSpeed, so at speed 2 the 0.7 s flight ends in about
			// 0.35 s.
			StartTime += Time.deltaTime * DataManager.instance.GameSpeed;
			percent = StartTime / CompleteTime;

			
			// The exponent is capped at 60 once percent passes 1.
			if(percent > 1)
			{
				m_dMovingTime = 60.0f;
			}
			else
			{
				m_dMovingTime = percent * 60.0f;
			}
			
			
			if(ArrivalObject != null && ArrivalObject.Stat.HP > 0 )
			{
				ArrivalLocation = ArrivalObject.Monstertransform.localPosition;
			}
			
			Gap = Util.instance.UnityToUserPosition(new Vector3(ArrivalLocation.x, ArrivalLocation.y, 0f)) - StartLocation;

			// Each frame raises the previous frame's rate before refreshing it, so the first frame
			// starts from a rate of 0 and gives an offset of 0. The sign then follows the
			// direction of Gap.
			acc.x = Mathf.Pow(accelRate.x, m_dMovingTime);
			accelRate.x = Util.instance.getAccelRate(Mathf.Abs(Gap.x), 1);
			acc.x = (Gap.x > 0) ? acc.x : acc.x * -1f;
			
			acc.y = Mathf.Pow(accelRate.y, m_dMovingTime);
			accelRate.y = Util.instance.getAccelRate(Mathf.Abs(Gap.y), 1);
			acc.y = (Gap.y > 0) ? acc.y : acc.y * -1f;

			m_transform.localRotation = Quaternion.Euler(0,0,degree);

			// sin(percent*PI) is 0 at the start and at the end and peaks at percent 0.5. With
			// fRand 2, the peak offset is 1*2*30 = 60 units, and x gets the negative of that.
			double yValue = System.Math.Sin(100f * percent / 100f * System.Math.PI) * (fRand * m_dMovingTime);
			float xValue = (float)yValue * -1f;

			
			if(MissileDirection)
				yValue *=-1;
			if(MissileDirectFlag)
			{
				xValue = 0;
				yValue = 0;
			}

			transform.localPosition = Util.instance.UserToUnityPosition(new Vector3(StartLocation.x + acc.x + xValue, StartLocation.y + acc.y + (float)yValue, StartLocation.z));			
			
			yield return null;
		}
		
		// The effect plays at the last tracked location, which stops updating once the target's HP
		// reached 0.
		gameObject.SetActive(false);
		
		if(ArrivalObject != null)
		{
			MonsterObject ob = ArrivalObject.gameObject.GetComponent<MonsterObject>();
			
			if(MiniDroneIndex == -1)
			{
				EffectManager.instance.PlayEffect(DefineEnum.EffectType.DroneMissileEffect, ArrivalLocation);
				DataManager.instance.AttackToMonster(DefineEnum.HeroAttackMethodType.DroneAttack, ob, 0);
			}
			else
			{
				EffectManager.instance.PlayMiniDroneEffect(MiniDroneIndex, ArrivalLocation);
				DataManager.instance.AttackToMonster(DefineEnum.HeroAttackMethodType.MiniDroneAttack, ob, MiniDroneIndex);
			}
		}
	}


	public IEnumerator DirectShoot(float CompleteTime, MonsterObject ArrivalObject)
	{
		float m_dMovingTime = 0f;
		m_transform.localRotation = Quaternion.Euler(0,0,0);



		// The start is shifted 0.05 right in Unity units, and the aim point is 0.08 above the
		// target.
		Vector3 StartLocation = Util.instance.UnityToUserPosition(new Vector3(transform.localPosition.x + 0.05f ,transform.localPosition.y,transform.localPosition.z));
		Vector3 ArrivalLocation = Vector3.zero;
		
		if(ArrivalObject != null)
		{
			ArrivalLocation = new Vector3(ArrivalObject.Monstertransform.localPosition.x, ArrivalObject.Monstertransform.localPosition.y, 0f);
		}
		else
		{
			if(gameObject != null)
			{
				gameObject.SetActive(false);
			}
			yield break;
		}
		Vector3 Gap = Util.instance.UnityToUserPosition(new Vector3(ArrivalLocation.x, ArrivalLocation.y + 0.08f, 0f)) - StartLocation;

		// Duration is 0.3 times Gap.x/700, so a Gap.x of 350 gives 0.15 s. A target behind the
		// missile uses a factor of 0.1, which gives 0.03 s.
		float TimePercent = Gap.x / 700;
		if(Gap.x < 0)	TimePercent = 0.1f;
		CompleteTime *= TimePercent;



		float StartTime = 0f;
		float percent = 0f;
		Vector3 acc = Vector3.zero;


		
		int rand = Random.Range(0,2);
		float fRand = Random.Range(1f,3f);
		

		
		while(true )
		{
			StartTime += Time.deltaTime * DataManager.instance.GameSpeed;
			percent = StartTime / CompleteTime;

			
			// On completion the missile snaps to the full Gap, deactivates and leaves the loop to
			// apply the attack.
			if(percent >= 1)
			{
				transform.localPosition = Util.instance.UserToUnityPosition(new Vector3(StartLocation.x + Gap.x, StartLocation.y + Gap.y, StartLocation.z));
				gameObject.SetActive(false);
				break;
			}
			
			
			if(ArrivalObject != null && ArrivalObject.Stat.HP > 0 )
			{
				ArrivalLocation = ArrivalObject.Monstertransform.localPosition;
			}
			
			Gap = Util.instance.UnityToUserPosition(new Vector3(ArrivalLocation.x, ArrivalLocation.y + 0.08f, 0f)) - StartLocation;
			// Linear interpolation over a Gap that is re-measured each frame, so a moving target
			// is followed.
			acc = percent*Gap;



			transform.localPosition = Util.instance.UserToUnityPosition(new Vector3(StartLocation.x + acc.x, StartLocation.y + acc.y, StartLocation.z));			
			
			yield return null;
		}
		if(ArrivalObject != null)
		{
			MonsterObject ob = ArrivalObject.gameObject.GetComponent<MonsterObject>();
			
			if(MiniDroneIndex == -1)
			{
				EffectManager.instance.PlayEffect(DefineEnum.EffectType.DroneMissileEffect, ArrivalLocation);
				DataManager.instance.AttackToMonster(DefineEnum.HeroAttackMethodType.DroneAttack, ob, 0);
			}
			else
			{
				EffectManager.instance.PlayMiniDroneEffect(MiniDroneIndex, ArrivalLocation);
				DataManager.instance.AttackToMonster(DefineEnum.HeroAttackMethodType.MiniDroneAttack, ob, MiniDroneIndex);
			}
		}
	}

}
