/*
 * 새 버전 안내 (Web_RegistPushToken). 확인은 서버가 준 스토어 주소(DataManager.marketURL)를 연다.
 */
using UnityEngine;

public class AppUpdatePopup : MessagePopup {

	public override void OkClick()
	{
		Application.OpenURL(DataManager.instance.marketURL);
		base.OkClick();
	}
}
