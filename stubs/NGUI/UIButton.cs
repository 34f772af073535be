// Stand-in for NGUI's button, event delegate and event camera (UIButtonColor, UIButton, EventDelegate, UICamera): press/drag/click hooks for HDButton, the button's sprite and colours; EventDelegate runs callback lists.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	Callback mCallback;

	public EventDelegate(Callback call) { mCallback = call; }

	// 실행 중에 목록이 바뀌어도 되도록 사본을 돈다.
	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate del in list.ToArray()) del.mCallback();
	}

	public static void Add(List<EventDelegate> list, Callback callback)
	{
		list.Add(new EventDelegate(callback));
	}
}

public class UIButtonColor : MonoBehaviour
{
	public Color hover = Color.white;
	public Color pressed = Color.white;
	Color mDefaultColor = Color.white;

	public Color defaultColor
	{
		get { return mDefaultColor; }
		set
		{
			mDefaultColor = value;
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) w.color = value;
		}
	}

	protected virtual void Awake()
	{
		OnInit();
	}

	protected virtual void OnInit() { }

	// 눌림/끌림 색 변화는 그리기뿐이라 아무것도 하지 않는다.
	protected virtual void OnPress(bool isPressed) { }
	protected virtual void OnDragOver() { }
	protected virtual void OnDragOut() { }
}

public class UIButton : UIButtonColor
{
	string mNormalSprite;

	public string normalSprite
	{
		get { return mNormalSprite; }
		set
		{
			mNormalSprite = value;
			UISprite sp = GetComponent<UISprite>();
			if (sp != null) sp.spriteName = value;
		}
	}

	// 씬이 연결해 두던 클릭 처리는 호스트가 그 메서드를 직접 부른다.
	protected virtual void OnClick() { }
}

public class UICamera : MonoBehaviour
{
}
