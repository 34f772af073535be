/*
 * Moves the object's local position toward a target each frame until it comes within 0.1 units,
 * then snaps to the target, turns itself off and runs an optional callback. Begin reuses or adds
 * the component on a GameObject and restarts it with a new target and strength. The static current
 * field shows which spring is finishing, but only while its callback runs.
 */
using UnityEngine;

/// <summary>
/// 시작 위치에서 지정된 위치까지 스프링 움직임을 제어하기위한 기본 클래스.
/// 같은 스프링을 2D 및 3D UI에 사용할 수 있습니다.
/// </summary>

[AddComponentMenu("HDSpring")]
public class HDSpring : MonoBehaviour
{
	/// <summary>
	/// Set only while onFinished runs, so the handler can see which spring finished; it is null at
	/// all other times.
	/// </summary>
	static public HDSpring current;

	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	/// <summary>
	/// 에니메이션 종료 후 호출 될 함수.
	/// </summary>

	public OnFinished onFinished;

	// cached Transform.
	Transform mTrans;

	/// <summary>
	/// 종료시 실행될 delegate..
	/// </summary>

	public delegate void OnFinished();

	void Start ()
	{
		mTrans = transform;
	}

	void Update ()
	{
		AdvanceTowardsPosition();
	}
	
	/// <summary>
	/// Virtual function that moves the object.
	/// </summary>

	protected virtual void AdvanceTowardsPosition ()
	{
		float delta = RealTime.deltaTime;

		bool trigger = false;
		Vector3 after = NGUIMath.SpringLerp(mTrans.localPosition, target, strength, delta);

		// A squared distance of 0.01 means a distance of 0.1, so the spring snaps rather than
		// creeping toward the target forever.
		if ((after - target).sqrMagnitude < 0.01f)
		{
			after = target;
			enabled = false;
			trigger = true;
		}

		mTrans.localPosition = after;

		if (trigger && onFinished != null)
		{
			current = this;
			onFinished();
			current = null;
		}
	}

	/// <summary>
	/// 해당 오브젝트에 HDSpring 컴포넌트를 추가한다.
	/// </summary>

	static public HDSpring Begin (GameObject go, Vector3 pos, float strength)
	{
		HDSpring sp = go.GetComponent<HDSpring>();
		if (sp == null) sp = go.AddComponent<HDSpring>();
		sp.target = pos;
		sp.strength = strength;
		// Begin clears any earlier callback, so assign onFinished after calling Begin.
		sp.onFinished = null;

		if (!sp.enabled) sp.enabled = true;
		return sp;
	}
}
