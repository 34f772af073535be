/*
 * 떨어진 보스 티켓. ItemObject처럼 제자리에서 한 번 튀어 오른 뒤 티켓 라벨 쪽으로 끌려가고,
 * 도착하면 DataManager.AddTicket으로 티켓을 더하고 m_vTicketObjectList에서 빠진 뒤 사라진다.
 */
using System.Collections;
using UnityEngine;

public class TicketObject : MonoBehaviour
{
	/// <summary>
	/// Guards that the flight coroutine starts only once: Update starts it on the first frame, and
	/// FastGetItem starts it only if that has not happened yet.
	/// </summary>
	private bool Complete;
	private int m_nTicketCount;
	private float getPosition;
	private float getPositionY;

	public void Init(int Count, bool boss = false)
	{
		m_nTicketCount = Count;
		// The target is in user coordinates: x 200 scaled by FixedRatio, y 1000.
		getPosition = Util.instance.getResolutionX(200f);
		getPositionY = Util.instance.getResolutionY(1000f);
	}

	void Update()
	{
		if (!Complete)
		{
			Complete = true;
			StartCoroutine(NoPhysicsReward(0.7f, new Vector3(getPosition, getPositionY, transform.localPosition.z)));
		}
	}

	public void FastGetItem()
	{
		if (!Complete)
		{
			Complete = true;
			// A random 0.5 to 1 second flight instead of the fixed 0.7 used by Update.
			StartCoroutine(NoPhysicsReward(Random.Range(0.5f, 1f), new Vector3(getPosition, getPositionY, transform.localPosition.z)));
		}
	}

	IEnumerator NoPhysicsReward(float CompleteTime, Vector3 ArrivalPos)
	{
		float percent = 0f;
		float fRand = Random.Range(0.001f, 0.003f);
		System.DateTime StartTime = System.DateTime.UtcNow;
		Vector3 StartLocation = transform.localPosition;

		// 제자리 튀기.
		while (percent < 1)
		{
			percent = (float)Util.instance.GetTimePercent(StartTime, 0.3f);
			// The height is sin(percent·π) × fRand × percent × 60 over 0.3 s; with fRand 0.002 at
			// percent 0.5 it is 1 × 0.002 × 0.5 × 60 = 0.06 units up.
			double fY = System.Math.Sin(Mathf.Min(percent, 1f) * System.Math.PI) * (fRand * Mathf.Min(percent, 1f) * 60f);
			transform.localPosition = new Vector3(StartLocation.x, StartLocation.y + (float)fY, StartLocation.z);
			yield return null;
		}

		// 티켓 라벨 쪽으로 가속하며 끌려간다.
		percent = 0f;
		StartLocation = Util.instance.UnityToUserPosition(transform.localPosition);
		Vector3 Gap = ArrivalPos - StartLocation;
		StartTime = System.DateTime.UtcNow;
		Vector3 acc = Vector3.zero;
		Vector3 accelRate = Vector3.zero;
		while (percent < 1)
		{
			percent = (float)Util.instance.GetTimePercent(StartTime, CompleteTime);
			float movingTime = Mathf.Min(percent, 1f) * 60f;

			// This uses the previous frame's rate, zero on the first frame, and afterwards equals
			// |Gap|^(percent); for Gap.x = 400 it is 20 at percent 0.5 and 400 at percent 1.
			acc.x = Mathf.Pow(accelRate.x, movingTime);
			accelRate.x = Util.instance.getAccelRate(Mathf.Abs(Gap.x), 1f);
			acc.x = Gap.x > 0f ? acc.x : acc.x * -1f;

			acc.y = Mathf.Pow(accelRate.y, movingTime);
			accelRate.y = Util.instance.getAccelRate(Mathf.Abs(Gap.y), 1f);
			acc.y = Gap.y > 0f ? acc.y : acc.y * -1f;

			transform.localPosition = Util.instance.UserToUnityPosition(new Vector3(StartLocation.x + acc.x, StartLocation.y + acc.y, StartLocation.z));
			yield return null;
		}

		// On arrival the ticket is credited, dropped from the list and destroyed; Unity defers
		// Destroy to the end of the frame, so the sound call after it still runs.
		DataManager.instance.AddTicket(m_nTicketCount);
		DataManager.instance.m_vTicketObjectList.Remove(this);
		Destroy(gameObject);
		HDSound.SoundManager.instance.SoundPlay(HDSound.eSound.Sound_ItemGet);
	}
}
