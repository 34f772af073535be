/*
 * Sets up a confirmation popup for a cloud save. InitializePopup collects the tween components and
 * panel used by the PopupBase animations, finds the background child, picks the Scale2 appear
 * animation and fills the three labels with localized text. SaveClick passes the request on to
 * SocialManager.ActionNewGameSaveRequest.
 */
using UnityEngine.Advertisements;
using HDTextLanguage;
using DormeBex;
using HDSocial;
using HDSound;

public class SaveDataPopup : PopupBase {

	public UILabel TextLabel;

	public UILabel OkLabel;
	public UILabel CancelLabel;

	#region Initialize Methods
    /// <summary>
    /// Initializes the member data.
    /// </summary>
    protected override void InitializePopup(){
        m_MeObject = this.gameObject;

        // GetComponentInChildren also searches this object itself and yields null when no such
        // tween exists, so a prefab without one leaves the field null.
        m_TweenPosition = GetComponentInChildren<TweenPosition>();
        m_TweenRotation = GetComponentInChildren<TweenRotation>();
        m_TweenScale = GetComponentInChildren<TweenScale>();
        m_TweenAlpha = GetComponentInChildren<TweenAlpha>();
        m_Panel = GetComponent<UIPanel>();

        // FindChild returns null when no direct child is named BackgroundPanel, and reading
        // gameObject from that null throws, so the prefab has to keep that child.
        BackgroundObject = this.transform.FindChild("BackgroundPanel").gameObject;

        SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);

		TextLabel.text = TextManager.instance.GetText("Popup_DataSaveText");
		TextManager.instance.SetFont(TextLabel);
		
		OkLabel.text = TextManager.instance.GetText("Common_Okay");
		TextManager.instance.SetFont(OkLabel);

		CancelLabel.text = TextManager.instance.GetText("Common_Close");
		TextManager.instance.SetFont(CancelLabel);		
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

    }

    /// <summary>
    /// Raises the late update event.
    /// </summary>
    protected override void LateUpdatePopup(){

    }
    #endregion

	public void SaveClick()
	{			
		HDSocial.SocialManager.instance.ActionNewGameSaveRequest();    
	}
}
