/*
 * 글 한 줄과 확인/닫기 버튼만 있는 팝업들의 바탕. TextLabel 에 "Popup_<클래스 이름>" 글을 넣고,
 * OkClick 은 닫는다. 하위 팝업이 OkClick 을 바꿔 제 일을 한다. 닫기 버튼과 뒤로 가기는 ClosePopup.
 */
using DormeBex;
using HDTextLanguage;
using HDSound;

public class MessagePopup : PopupBase {

	public UILabel TextLabel;
	public UILabel OkLabel;
	public UILabel CloseLabel;

	protected override void InitializePopup(){
		TextManager.instance.SetFont(TextLabel);
		TextManager.instance.SetFont(OkLabel);
		TextManager.instance.SetFont(CloseLabel);
		TextLabel.text = TextManager.instance.GetText("Popup_" + GetType().Name);
		OkLabel.text = TextManager.instance.GetText("Common_Okay");
		CloseLabel.text = TextManager.instance.GetText("Common_Close");
	}

	public virtual void OkClick()
	{
		SoundManager.instance.SoundPlay(eSound.ButtonClick);
		ClosePopup();
	}
}
