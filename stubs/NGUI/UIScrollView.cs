// Stand-in for NGUI's scroll view, center-on-child and toggle (UIScrollView, UICenterOnChild, UIToggle): scroll positions are the panel's transform and clip offset; no dragging.
using System.Collections.Generic;
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	Vector3 mStartPos;
	Vector2 mStartClip;
	bool mStarted;

	protected virtual void Awake()
	{
		UIPanel panel = GetComponent<UIPanel>();
		mStartPos = transform.localPosition;
		if (panel != null) mStartClip = panel.clipOffset;
		mStarted = true;
	}

	// 처음 위치로 되돌린다: 패널을 움직인 만큼 clipOffset 도 되돌린다.
	public void ResetPosition()
	{
		if (!mStarted) return;
		transform.localPosition = mStartPos;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) panel.clipOffset = mStartClip;
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public OnCenterCallback onCenter;
	bool mStarted;

	// 처음 가운데 맞추기는 Start 에서 한다(다른 Start 가 onCenter 를 건 뒤); 그 뒤로는 다시 켜질 때마다.
	void Start()
	{
		mStarted = true;
		Recenter();
	}

	protected virtual void OnEnable()
	{
		if (mStarted) Recenter();
	}

	// 패널의 보이는 영역 가운데에 가장 가까운 활성 자식을 골라 그 자식이 가운데 오도록 패널을 옮긴다.
	void Recenter()
	{
		UIPanel panel = null;
		for (Transform t = transform.parent; t != null && panel == null; t = t.parent) panel = t.GetComponent<UIPanel>();
		if (panel == null) return;

		Transform pt = panel.transform;
		Vector3 center = new Vector3(panel.clipOffset.x + panel.baseClipRegion.x, panel.clipOffset.y + panel.baseClipRegion.y, 0f);
		Transform best = null;
		float bestDist = float.MaxValue;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform child = transform.GetChild(i);
			if (!child.gameObject.activeInHierarchy) continue;
			Vector3 p = ToPanel(child, pt);
			float d = (p - center).sqrMagnitude;
			if (d < bestDist) { bestDist = d; best = child; }
		}
		if (best == null) return;

		Vector3 offset = ToPanel(best, pt) - center;
		pt.localPosition = pt.localPosition - new Vector3(offset.x, offset.y, 0f);
		panel.clipOffset = panel.clipOffset + new Vector2(offset.x, offset.y);
		if (onCenter != null) onCenter(best.gameObject);
	}

	static Vector3 ToPanel(Transform t, Transform panel)
	{
		Vector3 p = Vector3.zero;
		for (; t != null && t != panel; t = t.parent) p += t.localPosition;
		return p;
	}
}

public class UIToggle : MonoBehaviour
{
	static List<UIToggle> list = new List<UIToggle>();

	public static UIToggle current;		// onChange 를 부르는 동안 바뀐 토글
	public int group;
	public bool startsActive;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool mIsActive;

	public bool value { get { return mIsActive; } }

	void Start()
	{
		if (startsActive) Set(true, true);
	}

	protected virtual void Awake()
	{
		list.Add(this);
	}

	protected virtual void OnDestroy()
	{
		list.Remove(this);
	}

	// 같은 그룹(0 이 아닌)의 다른 토글은 꺼진다.
	public void Set(bool state, bool notify = true)
	{
		if (state && group != 0)
		{
			foreach (UIToggle t in list.ToArray())
				if (t != this && t != null && t.group == group && t.mIsActive) t.Set(false, notify);
		}
		if (mIsActive == state) return;
		mIsActive = state;
		if (notify)
		{
			UIToggle prev = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = prev;
		}
	}
}
