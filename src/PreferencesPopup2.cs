/*
 * 환경 설정 (GameMain.PreferencesOpen): PreferencesPopup 의 스위치에 더해 언어, 저장, 백업 불러오기, 쿠폰,
 * 메일, 고객의 소리 팝업으로 가는 버튼. 그 팝업들은 이 팝업을 숨긴 채 위에 뜨고, 닫히면 이 팝업이 돌아온다.
 */
using DormeBex;
using HDSound;

public class PreferencesPopup2 : PreferencesPopup {

	private void OpenPopup(DefineEnum.PopupType type)
	{
		SoundManager.instance.SoundPlay(eSound.ButtonClick);
		PopupManager.instance.CreatePopup(type, DefineEnum.PopupAddType.Push);
	}

	public void LanguageClick()	{ OpenPopup(DefineEnum.PopupType.LanguagePopup); }
	public void SaveClick()		{ OpenPopup(DefineEnum.PopupType.SaveDataPopup); }
	public void BackupClick()	{ OpenPopup(DefineEnum.PopupType.BackupLoadPopup); }
	public void CouponClick()	{ OpenPopup(DefineEnum.PopupType.CouponPopup); }
	public void MailClick()		{ OpenPopup(DefineEnum.PopupType.EmailSendPopup); }
	public void VOCClick()		{ OpenPopup(DefineEnum.PopupType.VocPopup); }
}
