/*
 * Shows a short toast that drifts upward, holds, then fades and destroys itself; all timing runs
 * in UpdatePopup off the DeleteTime counter, with the label's alpha tied to the background
 * sprite's.
 */
using UnityEngine;
using DormeBex;


using DefineStruct;
using HDTextLanguage;

public class ToastPopup : PopupBase {
	#region Initialize Methods
    /// <summary>
    /// Initializes the member data.
    /// </summary>
    protected override void InitializePopup(){
        m_MeObject = this.gameObject;

        m_TweenPosition = GetComponentInChildren<TweenPosition>();
        m_TweenRotation = GetComponentInChildren<TweenRotation>();
        m_TweenScale = GetComponentInChildren<TweenScale>();
        m_TweenAlpha = GetComponentInChildren<TweenAlpha>();
        m_Panel = GetComponent<UIPanel>();

        BackgroundObject = this.transform.FindChild("BackgroundPanel").gameObject;

        SetAppearAnimationType(DefineEnum.PopupAnimationType.Toast);
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    protected override void StartPopup(){

	}

    /// <summary>
    /// Enables the popup.
    /// </summary>
    protected override void EnablePopup(){

    }

    /// <summary>
    /// Disables the popup.
    /// </summary>
    protected override void DisablePopup(){

    }
    #endregion

    #region Update Methods
    /// <summary>
    /// Update this instance.
    /// </summary>
    protected override void UpdatePopup(){
		// Adds Time.fixedDeltaTime on each update, so the timeline counts updates times the fixed
		// step.
		DeleteTime +=Time.fixedDeltaTime;
		
		this.transform.localPosition = new Vector3(this.transform.localPosition.x,this.transform.localPosition.y + 40 * Time.fixedDeltaTime,this.transform.localPosition.z);

		// Dividing by 0.733 maps the background's full alpha to 1 for the text; it reads the alpha
		// before this update's fade step, so the text trails one update behind.
		TextLabel.alpha = BackgroudnSprite.alpha / 0.733f;
		
		if(DeleteTime >= 1)
		{
			// The fade lasts 0.3 past DeleteTime 1: at DeleteTime 1.15, Percent is 0.5 and the
			// background alpha becomes 0.3665.
			float Percent = (DeleteTime-1)/0.3f;
			
			BackgroudnSprite.alpha = 0.733f - (0.733f * Percent);
			
			if(Percent >= 1)
			{
				BackgroudnSprite.alpha = 0;
				TextLabel.alpha = 0;
				Destroy(this.gameObject);
			}
		}
    }

    /// <summary>
    /// Raises the late update event.
    /// </summary>
    protected override void LateUpdatePopup(){

    }
    #endregion

	public UILabel TextLabel;

	private float DeleteTime;
}
