/*
 * 모든 팝업의 바탕. 유니티 이벤트를 팝업의 훅(InitializePopup, StartPopup, EnablePopup, DisablePopup,
 * UpdatePopup, LateUpdatePopup)으로 넘기고, PopupManager 가 부르는 나타나기/숨기기/닫기 연출을 한다.
 * 팝업 프리팹: 루트에 팝업 컴포넌트와 UIPanel, 바로 아래 자식 BackgroundPanel(UISprite), 연출용 트윈은 자식에.
 */
using UnityEngine;
using System.Collections;

namespace DormeBex{
public class PopupBase : MonoBehaviour {

	public delegate void CloseDelegate();

	public DefineEnum.PopupType ePopupType;
	public int PopupCreateNumber = 0;
	public bool m_bSettingComplete = false;		// PopupManager 가 스택에 올리기를 마침.
	public bool m_bKeepCompleteFlag = false;		// 새 팝업 아래에 숨겨져 있음.
	public bool m_bDeletePossibleFlag = false;		// 사라지는 연출이 끝나 지워도 됨.
	public bool m_bShowInit = false;				// 보이는 중. 숨겨진 팝업은 PopupManager 가 false 로 하면 다시 나타난다.
	public GameObject BackgroundObject;

	protected GameObject m_MeObject;
	protected TweenPosition m_TweenPosition;
	protected TweenRotation m_TweenRotation;
	protected TweenScale m_TweenScale;
	protected TweenAlpha m_TweenAlpha;
	protected UIPanel m_Panel;
	protected UISprite BackgroudnSprite;
	protected CloseDelegate DeleteDelegate;			// 닫힐 때 불린다.

	private DefineEnum.PopupAnimationType m_eAppearAnimationType = DefineEnum.PopupAnimationType.Scale2;
	private float m_fAnimationTime = 0;

	void Awake()
	{
		m_MeObject = gameObject;
		m_TweenPosition = GetComponentInChildren<TweenPosition>();
		m_TweenRotation = GetComponentInChildren<TweenRotation>();
		m_TweenScale = GetComponentInChildren<TweenScale>();
		m_TweenAlpha = GetComponentInChildren<TweenAlpha>();
		m_Panel = GetComponent<UIPanel>();
		BackgroundObject = transform.FindChild("BackgroundPanel").gameObject;

		InitializePopup();

		BackgroudnSprite = BackgroundObject.GetComponent<UISprite>();
	}

	void Start()		{ StartPopup(); }
	void OnEnable()		{ EnablePopup(); }
	void OnDisable()	{ DisablePopup(); }

	void Update()
	{
		if (m_bKeepCompleteFlag && !m_bShowInit)
		{
			m_bKeepCompleteFlag = false;
			m_Panel.alpha = 1;
			CreateInitialize();
		}
		if (m_bSettingComplete)
		{
			UpdatePopup();
		}
	}

	void LateUpdate()
	{
		if (m_bSettingComplete)
		{
			LateUpdatePopup();
		}
	}

	protected virtual void InitializePopup() {}
	protected virtual void StartPopup() {}
	protected virtual void EnablePopup() {}
	protected virtual void DisablePopup() {}
	protected virtual void UpdatePopup() {}
	protected virtual void LateUpdatePopup() {}

	protected void SetAppearAnimationType(DefineEnum.PopupAnimationType type)
	{
		m_eAppearAnimationType = type;
	}

	// 나타나기 연출을 준비한다. Scale2: 반 크기에서 커지며 밝아진다. Toast: 반투명 배경으로 바로 보인다.
	public void PopupAnimationTypeSetting()
	{
		switch (m_eAppearAnimationType)
		{
		case DefineEnum.PopupAnimationType.Scale2:
			m_fAnimationTime = 0.2f;
			if (m_TweenScale != null)
			{
				m_TweenScale.from = new Vector3(0.5f, 0.5f, 1f);
				m_TweenScale.to = Vector3.one;
				m_TweenScale.duration = m_fAnimationTime;
				m_TweenScale.ResetToBeginning();
			}
			if (m_TweenAlpha != null)
			{
				m_TweenAlpha.from = 0;
				m_TweenAlpha.to = 1;
				m_TweenAlpha.duration = m_fAnimationTime;
				m_TweenAlpha.ResetToBeginning();
			}
			break;
		case DefineEnum.PopupAnimationType.Toast:
			m_fAnimationTime = 0;
			BackgroudnSprite.alpha = 0.733f;
			break;
		}
	}

	// 나타나기 연출을 시작한다.
	public void CreateInitialize()
	{
		m_bShowInit = true;
		if (m_eAppearAnimationType == DefineEnum.PopupAnimationType.Scale2)
		{
			if (m_TweenScale != null) m_TweenScale.PlayForward();
			if (m_TweenAlpha != null) m_TweenAlpha.PlayForward();
		}
	}

	// 사라지는 연출 뒤 delete 면 지워도 된다고, 아니면 숨겨진 채로 남았다고 알린다.
	public void KeepAndDeletePopup(bool delete)
	{
		StartCoroutine(KeepAndDeleteProcess(delete));
	}

	IEnumerator KeepAndDeleteProcess(bool delete)
	{
		yield return StartCoroutine(DisappearProcess());
		if (delete)
		{
			m_bDeletePossibleFlag = true;
		}
		else
		{
			m_Panel.alpha = 0;
			m_bKeepCompleteFlag = true;
		}
	}

	public void ClosePopup()
	{
		PopupManager.instance.DeleteBackgroundAnimation();
		StartCoroutine(CloseProcess());
	}

	IEnumerator CloseProcess()
	{
		yield return StartCoroutine(DisappearProcess());
		if (DeleteDelegate != null)
		{
			DeleteDelegate();
		}
		PopupManager.instance.DeletePopup(m_MeObject);
	}

	// 나타나기 트윈을 거꾸로 돌린다. 게임이 멈춰 있어도 흐르는 시간으로 기다린다.
	IEnumerator DisappearProcess()
	{
		if (m_TweenScale != null && m_fAnimationTime > 0) m_TweenScale.PlayReverse();
		if (m_TweenAlpha != null && m_fAnimationTime > 0) m_TweenAlpha.PlayReverse();
		float fTime = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup - fTime < m_fAnimationTime)
		{
			yield return null;
		}
	}

	public void AndroidBackKeyPopup()
	{
		ClosePopup();
	}
}
}
