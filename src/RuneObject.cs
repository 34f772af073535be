/*
 * Animates a collected rune and credits it when it arrives. On its first Update the rune starts
 * NoPhysicsReward once, guarded by Complete. FastGetItem can start that flight instead, with a
 * resolution-scaled target. The flight first bounces the rune in place, then accelerates it toward
 * the target in user coordinates. On arrival it adds the rune to DataManager, removes itself from
 * m_vRuneObjectList, is destroyed and shows the HUD effect. Init must run first, because it sets
 * the rune type, the count and the fast target.
 */
using UnityEngine;
using System.Collections;

public class RuneObject : MonoBehaviour {

	public Transform m_transform = null;

	private float time = 0.0f;
	public Vector2 DirectionValue = Vector2.zero;

	/// <summary>
	/// Update and FastGetItem both check this latch, so neither one starts a second
	/// NoPhysicsReward.
	/// </summary>
	private bool Complete = false;

	public float m_fGold = 0.0f;	
	public int m_nItemIndex = 0;

	public bool AchievementFlag = false;

	/// <summary>
	/// Target for FastGetItem, made from 200 and 1000 by the Util resolution helpers in Init; it
	/// stays zero until Init runs.
	/// </summary>
	float getPosition = 0.0f;
	float getPositionY = 0.0f;

	DefineEnum.RuneType eRuneType;
	int RuneCount;

	public void Init(DefineEnum.RuneType eType,int Count,bool boss = false)
	{
		eRuneType = eType;
		RuneCount = Count;

		m_transform = transform;

		getPosition = Util.instance.getResolutionX(200.0f);
		getPositionY = Util.instance.getResolutionY(1000.0f);
	}
	
	void Update () 
	{
		time += Time.deltaTime;

		// Both branches start the same flight to (130, 950), so the flight begins on the first
		// frame whatever AchievementFlag holds.
		if (!AchievementFlag && !Complete)
		{
			Complete = true;
			StartCoroutine(NoPhysicsReward(1.0f,0.7f, new Vector3(130.0f,950.0f,gameObject.transform.localPosition.z)));
		}
		if (AchievementFlag && !Complete)
		{
			Complete = true;
			StartCoroutine(NoPhysicsReward(1.0f,0.7f, new Vector3(130.0f,950.0f,gameObject.transform.localPosition.z)));
		}
	}

	public void FastGetItem()
	{
		// This only has an effect before the first Update, because Update sets Complete on its
		// first frame.
		if (!Complete)
		{
			Complete = true;
			StartCoroutine(NoPhysicsReward(1.0f, Random.Range(0.5f, 1.0f), new Vector3(getPosition, getPositionY, gameObject.transform.localPosition.z)));
		}
	}

	public IEnumerator NoPhysicsReward(float rndValue, float CompleteTime, Vector3 ArrivalPos)
	{
		float m_dMovingTime = 0.0f;
		// 広がり
		float fRand = 0.0f;
		float fXRand = 0.0f;

		float percent = 0.0f;
		System.DateTime StartTime = System.DateTime.UtcNow;

		Vector3 StartLocation = transform.localPosition;

		// With AchievementFlag the bounce is tall and drifts sideways; otherwise fXRand is zero
		// and fRand is so small that the rune barely moves.
		if( AchievementFlag )
		{
			fXRand = Random.Range( -0.7f , 0.7f);
			fRand = Random.Range(0.5f, 1.0f);
		}
		else
		{
			fXRand = Random.Range( 0 , 0);
			fRand = Random.Range(0.001f, 0.003f);
		}

		while (percent < 1)
		{
			percent = (float)Util.instance.GetTimePercent(StartTime, 0.3f);

			if( percent > 1)
			{
				m_dMovingTime = 60.0f;
			}
			else
			{
				m_dMovingTime = percent * 60.0f;
			}

			// percent*100/100 is just percent, so fY = sin(percent*pi) * fRand * percent*60.
			// Example: percent 0.5 and fRand 0.75 give 1 * 0.75 * 30 = 22.5 upward; near percent 1
			// the sine nears zero and the rune is back near its start.
			double fY = System.Math.Sin((100.0f * percent/100.0f)*System.Math.PI) * (fRand * (m_dMovingTime));


			float fX = (float)fY * fXRand;
			transform.localPosition = new Vector3(StartLocation.x + fX, StartLocation.y + (float)fY, StartLocation.z);

			yield return 0;
		}

		percent = 0.0f;
		// ArrivalPos is already in user coordinates, so the start is converted from Unity space,
		// or from NGUI space when AchievementFlag is set.
		StartLocation = Util.instance.UnityToUserPosition(transform.localPosition);
		Vector3 ArrivalLocation = ArrivalPos;

		if( AchievementFlag )
		{
			StartLocation = Util.instance.NguiToUserPosition(transform.localPosition);
			ArrivalLocation = ArrivalPos;
		}

		Vector3 Gap = ArrivalLocation - StartLocation;
		
		StartTime = System.DateTime.UtcNow;
		
		Vector3 acc = Vector3.zero;
		Vector3 accelRate = Vector3.zero;
		
		while (percent < 1)
		{
			percent = (float)Util.instance.GetTimePercent(StartTime, CompleteTime);
			
			if( percent > 1)
			{
				m_dMovingTime = 60.0f;
			}
			else
			{
				m_dMovingTime = percent * 60.0f;
			}
			
			// Each axis offset is the rate raised to the elapsed exponent (0 to 60), with its sign
			// set by the gap; the rate is stored after the power, so each pass uses the previous
			// pass's rate.
			acc.x = Mathf.Pow(accelRate.x, m_dMovingTime);
			accelRate.x = Util.instance.getAccelRate(Mathf.Abs(Gap.x), 1.0f);
			acc.x = Gap.x > 0 ? acc.x : acc.x * -1.0f;
			
			acc.y = Mathf.Pow(accelRate.y, m_dMovingTime);
			accelRate.y = Util.instance.getAccelRate(Mathf.Abs(Gap.y), 1.0f);
			acc.y = Gap.y > 0 ? acc.y : acc.y * -1.0f;

			if( AchievementFlag )
			{
				transform.localPosition = Util.instance.UserToNguiPosition( new Vector3(StartLocation.x + acc.x, StartLocation.y + acc.y, StartLocation.z) );
			}
			else
			{
				transform.localPosition = Util.instance.UserToUnityPosition( new Vector3(StartLocation.x + acc.x, StartLocation.y + acc.y, StartLocation.z) );
			}
			
			yield return 0;
		}

		DataManager.instance.AddRune(eRuneType,RuneCount);

		if(DataManager.instance.m_vRuneObjectList.Contains(this))
		{
			DataManager.instance.m_vRuneObjectList.Remove(this);	
		}

		// Destroy takes effect at the end of the frame, so the HUD effect below still runs.
		Destroy(gameObject);

		EffectManager.instance.RuneGetHudEffect(DataManager.instance.HeroManager[0].transform,eRuneType,RuneCount);
	}

	/// <summary>
	/// Runs only the accelerating flight, with no bounce, then credits the rune and plays the
	/// item-get sound; the start is always read from Unity space.
	/// </summary>
	public IEnumerator ObjectiveRewardEffect(float rndValue, float CompleteTime, Vector3 ArrivalPos)
	{
		float m_dMovingTime = 0.0f;
		
		Vector3 StartLocation = Util.instance.UnityToUserPosition(transform.localPosition);
		Vector3 ArrivalLocation = ArrivalPos;

		Vector3 Gap = ArrivalLocation - StartLocation;
		
		System.DateTime StartTime = System.DateTime.UtcNow;
		
		float percent = 0.0f;
		
		Vector3 acc = Vector3.zero;
		Vector3 accelRate = Vector3.zero;
		
		while (percent < 1)
		{
			percent = (float)Util.instance.GetTimePercent(StartTime, CompleteTime);
			
			if( percent > 1)
			{
				m_dMovingTime = 60.0f;
			}
			else
			{
				m_dMovingTime = percent * 60.0f;
			}
			
			acc.x = Mathf.Pow(accelRate.x, m_dMovingTime);
			accelRate.x = Util.instance.getAccelRate(Mathf.Abs(Gap.x), 1.0f);
			acc.x = Gap.x > 0 ? acc.x : acc.x * -1.0f;
			
			acc.y = Mathf.Pow(accelRate.y, m_dMovingTime);
			accelRate.y = Util.instance.getAccelRate(Mathf.Abs(Gap.y), 1.0f);
			acc.y = Gap.y > 0 ? acc.y : acc.y * -1.0f;

			if( AchievementFlag )
			{
				transform.localPosition = Util.instance.UserToNguiPosition( new Vector3(StartLocation.x + acc.x, StartLocation.y + acc.y, StartLocation.z) );
			}
			else
			{
				transform.localPosition = Util.instance.UserToUnityPosition( new Vector3(StartLocation.x + acc.x, StartLocation.y + acc.y, StartLocation.z) );
			}

			yield return 0;
		}
		
		DataManager.instance.AddRune(eRuneType,RuneCount);

		if(DataManager.instance.m_vRuneObjectList.Contains(this))
		{
			DataManager.instance.m_vRuneObjectList.Remove(this);	
		}

		Destroy(gameObject);
		
		EffectManager.instance.RuneGetHudEffect(DataManager.instance.HeroManager[0].transform,eRuneType,RuneCount);
		
		HDSound.SoundManager.instance.SoundPlay(HDSound.eSound.Sound_ItemGet);
	}

}
