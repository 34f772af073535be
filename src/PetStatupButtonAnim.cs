/*
 * Gives a button the same press, click and drag scale animation as HDButton, driven by its own
 * ButtonProcess coroutine, and adds hold-to-repeat for the cell's upgrade. OnPress, OnClick,
 * OnDragOut and OnDragOver are received as messages. A held press starts PressUpgrade, which calls
 * parentObject.UpgradeButtonClick repeatedly until the release clears PressUpgradeFlag.
 * buttonTransform is set in Start, so the handlers need Start to have run.
 */
using UnityEngine;
using System.Collections;
using HDViewController;

/*
	각종 버튼이 클릭되었을 시 나타나는 생동감을 주기 위한 Animation Script
	이 스크립트는 각 오브젝트에 붙게되는 스크립트
*/
public class PetStatupButtonAnim : MonoBehaviour {
	/*
		enum
	*/
	enum eButtonState
	{
		None,
		Press,
		DragOut,
		DragOver,
		Click,
		
		Max
	}
	
	enum eFade
	{
		None,
		FadeIn,
		FadeOut
		
	}

	/*
		private variable
	*/
	eButtonState eState = eButtonState.None;
	eFade eFadeState = eFade.None;
	
	bool ButtonProcessFlag = false;
	
	Transform buttonTransform = null;
	
	float m_fAnimationTime = 0;
	float m_fBackupButtonSize = 0;
	int Count = 0;

	/// <summary>
	/// Mirrors the current pressed state; PressUpgrade keeps repeating only while it is true.
	/// </summary>
	bool PressUpgradeFlag = false;


	public PetCellObject parentObject;

	/*
		MonoBehaviour Virtual Method
	*/
	// Use this for initialization
	void Start () 
	{
		buttonTransform = gameObject.transform;
	}

	

	// Update is called once per frame
	void Update () 
	{
		

	}

	/*
		private Method
	*/
	IEnumerator ButtonProcess()
	{
		float fSizePercent = 0;
		float fSize = 1.0f;
		
		while (ButtonProcessFlag == true) 
		{
			m_fAnimationTime += Time.unscaledDeltaTime;
			
			switch (eState) 
			{
			case eButtonState.Press:
				fSizePercent = m_fAnimationTime / 0.05f;
				
				fSizePercent = fSizePercent >= 1.0f ? 1.0f : fSizePercent;
				
				fSize = 1.0f - 0.07f * fSizePercent;
				
				buttonTransform.localScale = new Vector3 (fSize, fSize, 0.0f);
				
				if (m_fAnimationTime >= 0.05f) 
				{
					fSize = 1.0f - 0.07f;
					buttonTransform.localScale = new Vector3 (fSize, fSize, 0.0f);
					
				}
				break;
			case eButtonState.DragOut:
				
				break;
			case eButtonState.DragOver:
				
				break;
			case eButtonState.Click:
				switch (eFadeState) 
				{
				case eFade.FadeIn:
					float fGab = 1.05f - m_fBackupButtonSize;
					
					fSizePercent = m_fAnimationTime / 0.08f;
					
					fSizePercent = fSizePercent >= 1.0f ? 1.0f : fSizePercent;
					
					fSize = m_fBackupButtonSize + fGab * fSizePercent;
					
					buttonTransform.localScale = new Vector3 (fSize, fSize, 0.0f);
					
					if (m_fAnimationTime >= 0.08f) 
					{
						fSize = 1.05f;
						buttonTransform.localScale = new Vector3 (fSize, fSize, 0.0f);
						
						eFadeState = eFade.FadeOut;
						
						m_fAnimationTime = 0.0f;
					}
					
					break;
				case eFade.FadeOut:
					fSizePercent = m_fAnimationTime / 0.05f;
					
					fSizePercent = fSizePercent >= 1.0f ? 1.0f : fSizePercent;
					
					fSize = 1.05f - 0.05f * fSizePercent;
					
					buttonTransform.localScale = new Vector3 (fSize, fSize, 0.0f);
					
					if (m_fAnimationTime >= 0.05f) 
					{
						fSize = 1.0f;
						buttonTransform.localScale = new Vector3 (fSize, fSize, 0.0f);
						
						eFadeState = eFade.None;
						
						m_fAnimationTime = 0.0f;
						ButtonProcessFlag = false;
						eState = eButtonState.None;
					}
					break;
				}
				break;
			}
			
			yield return null;
		}
		Count--;
		
		fSize = 1.0f;
		buttonTransform.localScale = new Vector3 (fSize, fSize, 0.0f);
		eFadeState = eFade.None;
		
		m_fAnimationTime = 0.0f;
		ButtonProcessFlag = false;
		eState = eButtonState.None;
	}
	
	void OnPress (bool isPressed)
	{
		// Set on every press event, even one that does not start the animation, so a release
		// always ends a running PressUpgrade.
		PressUpgradeFlag = isPressed;
		if (isPressed == true && eState == eButtonState.None) 
		{
			
			m_fAnimationTime = 0.0f;
			
			ButtonProcessFlag = true;
			// Count guards the start so one ButtonProcess loop runs through these handlers; if one
			// is still alive, the flag alone keeps it going.
			if (Count == 0) {
				StartCoroutine (ButtonProcess());
				Count++;
			}
			eState = eButtonState.Press;

			// Always true inside this branch; the repeat coroutine starts only for a press
			// accepted from the None state.
			if(isPressed)
				StartCoroutine(PressUpgrade());
		} 
		else if (isPressed == false) 
		{
			float fSize = 1.0f;
			buttonTransform.localScale = new Vector3 (fSize, fSize, 0.0f);
			eFadeState = eFade.None;
			
			m_fAnimationTime = 0.0f;
			ButtonProcessFlag = false;
			eState = eButtonState.None;
		}
	}

	IEnumerator PressUpgrade()
	{
		// Timed with unscaled delta like the animation, so repeats continue when timeScale is 0.
		float PressTime = 0;
		float time = 0;
		while (PressUpgradeFlag) {

			PressTime += Time.unscaledDeltaTime;
			
			// Example: on a 0.8 s hold, the first upgrade comes about 0.1 s after the 0.5 s delay,
			// then roughly every 0.1 s. Resetting time to 0 drops any overshoot, so frame length
			// sets the exact rate.
			if (PressTime >= 0.5f) 
			{
				time += Time.unscaledDeltaTime;

				if(time >= 0.1f)
				{
					time = 0.0f;
					parentObject.UpgradeButtonClick();
				}
			}


			yield return null;
		}
	}
	void OnClick () {
		eState = eButtonState.Click;
		eFadeState = eFade.FadeIn;
		
		m_fAnimationTime = 0.0f;
		
		// Saved so the click grow starts from the current scale rather than jumping.
		m_fBackupButtonSize = buttonTransform.localScale.x;
		
		
		
		// When a coroutine from the press has not yet exited, setting the flag keeps it running
		// and it switches to the click animation.
		if (ButtonProcessFlag == false && Count == 0) {
			
			
			ButtonProcessFlag = true;
			StartCoroutine (ButtonProcess());
			Count++;
		} else {
			
			ButtonProcessFlag = true;
		}
		
	}
	
	void OnDragOut ()
	{
		eState = eButtonState.DragOut;
		
		m_fAnimationTime = 0.0f;
		buttonTransform.localScale = new Vector3 (1.0f, 1.0f, 0.0f);
		
	}
	void OnDragOver ()
	{
		if (eState == eButtonState.DragOut) 
		{
			m_fAnimationTime = 0.0f;
			eState = eButtonState.Press;
			
		}
	}
}
