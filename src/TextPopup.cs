/*
 * Sets up a plain message popup with the Scale2 appear animation and localized fonts on its
 * labels.
 */
using UnityEngine;
using DormeBex;


using HDTextLanguage;
using HDSound;

public class TextPopup : PopupBase {

	#region Initialize Methods
    /// <summary>
    /// Initializes the member data.
    /// </summary>
    protected override void InitializePopup(){
        m_MeObject = this.gameObject;
        
		SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);

		// Only OKLabel gets text here; TextLabel and CancelLabel receive just their font, so until
		// something else assigns their text they show what the prefab holds.
		OKLabel.text = TextManager.instance.GetText("Common_Okay");		
		HDTextLanguage.TextManager.instance.SetFont(OKLabel);

		HDTextLanguage.TextManager.instance.SetFont(TextLabel);
		HDTextLanguage.TextManager.instance.SetFont(CancelLabel);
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

	/// <summary>
	/// All three labels are read in InitializePopup, so an unassigned reference throws there.
	/// </summary>
	public UILabel TextLabel;
	public UILabel OKLabel;
	public UILabel CancelLabel;
	
	public void PopupStyleSetting(DefineEnum.PopupStyle Style)
	{
	}	
}
