/*
 * 리뷰 부탁 (OfflineMoneyPopup, GameMain.ClickConnetReward). 확인은 스토어 페이지를 열고, 돌아오면
 * GameMain.OnApplicationPause 가 m_bMarketGoFlag 를 보고 고맙다는 글을 띄운다.
 */
using UnityEngine;

public class KindReviewPopup : MessagePopup {

	public override void OkClick()
	{
		DataManager.instance.m_bMarketGoFlag = true;
		// 게임의 스토어 페이지 (안드로이드 패키지는 NotificationManager 플러그인의 패키지).
		Application.OpenURL("market://details?id=com.honeydew.gowar");
		base.OkClick();
	}
}
