/*
 * 언어 고르기 (PreferencesPopup2.LanguageClick). 언어마다 LanguageCellObject 하나 (HDCountryCode 순서),
 * 셀을 누르면 그 언어로 저장하고 게임을 다시 시작한다.
 */
public class LanguagePopup : MessagePopup {

	public LanguageCellObject[] LanguageCells;

	protected override void InitializePopup(){
		base.InitializePopup();
		for (int i = 0; i < LanguageCells.Length; i++)
		{
			LanguageCells[i].DataSetting((DefineEnum.HDCountryCode)i);
		}
	}
}
