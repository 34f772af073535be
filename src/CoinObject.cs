/*
 * Animates one reward item (gold, an achievement or store reward, a treasure-box reward, or a
 * magic stone) from where it appears to a collection point, then credits it to DataManager. Init
 * sets the reward type, its flags and the target point. The first FixedUpdate after Init, or an
 * earlier FastGetCoin call, starts NoPhysicsReward. The shared Complete flag makes sure only one
 * of these starts the coroutine per Init. The coroutine does a short hop, then flies to the
 * target, adds the reward and deactivates the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HDSound;

//한마리씩 중력을 받으며 떨어지는 Reward Object
public class CoinObject : MonoBehaviour
{
	public Transform m_transform;   //world에서 이 오브젝트의 Transform

	private float time;                 //외부 움직임을 구현하기 위한 시간
	public Vector2 DirectionValue;      //이 오브젝트가 힘을 받을때 x축과 y축으로 얼마만큼 힘을 받는지 결정하는 Value
	public float m_fGold;               //보상 금액

	public bool AchievementFlag;        //업적 보상 flag
	private bool m_bMagicStoneFlag;     //마법석 flag

	public DefineEnum.CoinGetType eType;	//코인 획득 타입
	private float getPosition;
	private float getPositionY;



	private bool Complete;

	/// <summary>
	/// Resets Complete and time so a deactivated object can run again after a new Init.
	/// AchievementFlag is true for both Achievement and Store, so those two share the same flight
	/// and credit path. Only MagicStone sets the magic stone flag. boos is read only in the None
	/// case.
	/// </summary>
	public void Init (DefineEnum.CoinGetType type, bool boos = false)
	{
		m_transform = this.transform;
		time = 0.0f;
		eType = type;
		Complete = false;
		switch (eType)
		{

		case DefineEnum.CoinGetType.None:
			AchievementFlag = false;
			m_bMagicStoneFlag = false;

				if (UnityEngine.Random.Range(0,2)==0)
			{
				float randX = UnityEngine.Random.Range(15,60);
				float randY = UnityEngine.Random.Range(70,180);
			
				if(boos)
				{
					randX = UnityEngine.Random.Range(50,100);
					randY = UnityEngine.Random.Range(70,230);
				}
			
				
			}
			else
			{
				float randX = UnityEngine.Random.Range(15,60);
				float randY = UnityEngine.Random.Range(70,180);
			
				if(boos)
				{
					randX = UnityEngine.Random.Range(50,100);
					randY = UnityEngine.Random.Range(70,230);
				}
			
				
			}
		
			
			break;

		case DefineEnum.CoinGetType.Achievement:
			AchievementFlag = true;
			m_bMagicStoneFlag = false;

			if (UnityEngine.Random.Range(0,2)==0)
			{
				float randX = UnityEngine.Random.Range(0,10);
				float randY = UnityEngine.Random.Range(80,100);
			}
			else
			{
				float randX = UnityEngine.Random.Range(0,10);
				float randY = UnityEngine.Random.Range(80,100);
			}
			break;
		case DefineEnum.CoinGetType.TreasureBox:
			AchievementFlag = false;
			m_bMagicStoneFlag = false;


			if (UnityEngine.Random.Range(0,2)==0)
			{
				float randX = UnityEngine.Random.Range(15,60);
				float randY = UnityEngine.Random.Range(70,180);
			}
			else
			{
				float randX = UnityEngine.Random.Range(15,60);
				float randY = UnityEngine.Random.Range(70,180);
			}

			break;

		case DefineEnum.CoinGetType.MagicStone:
			AchievementFlag = false;
			m_bMagicStoneFlag = true;

			if (UnityEngine.Random.Range(0,2)==0)
			{
				float randX = UnityEngine.Random.Range(15,60);
				float randY = UnityEngine.Random.Range(70,180);
			}
			else
			{
				float randX = UnityEngine.Random.Range(15,60);
				float randY = UnityEngine.Random.Range(70,180);
			}
			
			break;

		case DefineEnum.CoinGetType.Store:
			AchievementFlag = true;
			m_bMagicStoneFlag = false;

			if (UnityEngine.Random.Range(0,2)==0)
			{
				float randX = UnityEngine.Random.Range(0,20);
				float randY = UnityEngine.Random.Range(80,100);
			}
			else
			{
				float randX = UnityEngine.Random.Range(0,20);
				float randY = UnityEngine.Random.Range(80,100);
			}

			break;
		}

		// The target point is stored once here. FixedUpdate and FastGetCoin pass it as ArrivalPos,
		// so Init must run first or the coin flies toward (0, 0).
		getPosition = Util.instance.getResolutionX(200);
		getPositionY = Util.instance.getResolutionY(1000);
	}

	/// <summary>
	/// Both branches start the same coroutine once and set Complete first so later frames skip
	/// them. Only rewards without AchievementFlag play the gold-create sound.
	/// </summary>
	void FixedUpdate ()
	{
		time += Time.fixedDeltaTime;
		if (!AchievementFlag && !Complete)
		{
			Complete = true;
			HDSound.SoundManager.instance.SoundPlay( eSound.Sound_GoldCreate );
			StartCoroutine(NoPhysicsReward(1.0f,0.7f, new Vector3(getPosition , getPositionY, gameObject.transform.localPosition.z)));


		}
		if (AchievementFlag && !Complete)
		{
			Complete = true;
			
			StartCoroutine(NoPhysicsReward(1.0f,0.7f, new Vector3(getPosition , getPositionY, gameObject.transform.localPosition.z)));
		}
	}

	/// <summary>
	/// Does nothing if FixedUpdate has already started the flight. Otherwise the flight lasts a
	/// random 0.5 to 1.0 instead of 0.7.
	/// </summary>
	public void FastGetCoin()
	{
		if(!Complete)
		{
			Complete = true;
			StartCoroutine(NoPhysicsReward(1.0f,UnityEngine.Random.Range(0.5f,1.0f), new Vector3(getPosition , getPositionY, gameObject.transform.localPosition.z)));
			
			
		}
	}

	//물리엔진 없이 가는 보상
	public IEnumerator NoPhysicsReward(float rndValue,float CompleteTime, Vector3 ArrivalPos)
	{
		// The first phase is a vertical hop shaped by sin(percent·π), lasting until GetTimePercent
		// with 0.3f reaches 1. The second phase flies to the target.
		float m_dMovingTime = 0;
		float fRand = 0.0f;
		float fXRand = 0.0f;

		float percent =0.0f;
		DateTime StartTime = DateTime.UtcNow; 
		Vector3 StartLocation = this.transform.localPosition;

		// Achievement-type rewards hop visibly and drift sideways by up to ±0.7 of the height.
		// Other rewards get no drift (Range(0,0) is 0) and a height factor of only 0.001 to 0.003.
		if (AchievementFlag)
		{
			fXRand = UnityEngine.Random.Range(-0.7f,0.7f);
			fRand = UnityEngine.Random.Range(0.5f,1.0f);
		}
		else
		{
			fXRand = UnityEngine.Random.Range(0,0);
			fRand = UnityEngine.Random.Range(0.001f,0.003f);
		}


		

		while (percent< 1 )
		{
			percent = (float)Util.instance.GetTimePercent (StartTime, 0.3f);

			if (percent > 1)
			{
				m_dMovingTime = 60;
			}
			else
			{
				m_dMovingTime = percent * 60;
			}

			// percent*100/100 is just percent. For example, with percent 0.5 and fRand 1.0,
			// sin(π/2)=1 and m_dMovingTime is 30, so the rise is 30. At percent 1, sin(π)=0
			// returns it to the start height.
			double fY = Math.Sin (percent * 100 / 100 * Math.PI) * (fRand * m_dMovingTime);
			
			float fX = (float)fY * fXRand;

			transform.localPosition = new Vector3 (StartLocation.x + fX, StartLocation.y + (float)fY, StartLocation.z);




			yield return null;
		}


		

		percent = 0.0f;

		// The start point is converted to the same coordinate space used by the inverse call at
		// the matching branch below. Achievement and magic stone rewards use NGUI conversions, and
		// the rest use Unity conversions. A magic stone ignores ArrivalPos and heads to a fixed
		// point.
		StartLocation = Util.instance.UnityToUserPosition (this.transform.localPosition);
		Vector3 ArrivalLocation = ArrivalPos;
		if (AchievementFlag)
		{
			StartLocation = Util.instance.NguiToUserPosition (this.transform.localPosition);
			ArrivalLocation = ArrivalPos;
		}
		//마법석 빨리 모으는 시스템
		else if (m_bMagicStoneFlag)
		{
			StartLocation = Util.instance.NguiToUserPosition (this.transform.localPosition);
			ArrivalLocation = new Vector3(300 , 1250, ArrivalPos.z);
		}

		Vector3 Gap = ArrivalLocation - StartLocation;

		StartTime = DateTime.UtcNow;

		Vector3 acc = Vector3.zero;

		Vector3 accelRate = Vector3.zero;

		//이동 구현부
		while (percent< 1 )
		{
			
			percent = (float)Util.instance.GetTimePercent (StartTime, CompleteTime);
			
			if (percent > 1)
			{
				m_dMovingTime = 60;
			}
			else
			{
				m_dMovingTime = percent * 60;
			}
			
			// accelRate is assigned after it is used, so each frame raises the previous frame's
			// rate to the power m_dMovingTime. On the first frame that rate is zero. The sign is
			// then restored from Gap so the offset points toward the target.
			acc.x = Mathf.Pow (accelRate.x, m_dMovingTime);
			accelRate.x = Util.instance.getAccelRate (Mathf.Abs (Gap.x), 1);
			acc.x = Gap.x > 0 ? acc.x : acc.x * -1;
			
			acc.y = Mathf.Pow (accelRate.y, m_dMovingTime);
			accelRate.y = Util.instance.getAccelRate (Mathf.Abs (Gap.y), 1);
			acc.y = Gap.y > 0 ? acc.y : acc.y * -1;
			
			if (AchievementFlag || m_bMagicStoneFlag)
			{
				this.transform.localPosition = Util.instance.UserToNguiPosition (new Vector3 (StartLocation.x + acc.x, StartLocation.y + acc.y, StartLocation.z));
			}
			else
			{
				this.transform.localPosition = Util.instance.UserToUnityPosition (new Vector3 (StartLocation.x + acc.x, StartLocation.y + acc.y, StartLocation.z));
			}
			
			yield return null;
		}

		// Magic stones go to AddMagicStone. Achievement, store and treasure-box rewards go to
		// StoreAndAchievAddGold, and plain gold goes to AddGold. The (int) cast truncates, so an
		// m_fGold of 12.9 credits 12.
		if (m_bMagicStoneFlag)
		{
			DataManager.instance.AddMagicStone ((int)m_fGold, false);
		}
		else
		{
			if (AchievementFlag)			
			{
				DataManager.instance.StoreAndAchievAddGold((int)m_fGold);
			}
			else if( eType == DefineEnum.CoinGetType.TreasureBox)
			{
				DataManager.instance.StoreAndAchievAddGold((int)m_fGold);
			}

			else
			{
				DataManager.instance.AddGold((int)m_fGold);
			}
		}
       	
		// Deactivating ends this reward's life. A later Init resets Complete so the object can be
		// used again.
		this.gameObject.SetActive (false);
	}

}
