/*
 * 광고 보고 버프 켜기 (GameMain.BuffButtonProcess 가 DataManager.m_eNowBuffType 을 정하고 연다). 확인은
 * 광고를 틀고, 다 보면 그 버프에 광고 시간을 더한다 (DataManager.UseBuffItem). 같은 버프의 광고는 5분에 한 번.
 */
using DormeBex;
using HDTextLanguage;

public class BuffAdPopup : MessagePopup {

	/// <summary>
	/// Both arrays are indexed by m_eNowBuffType as an int, so their order must match that enum:
	/// speed, gold, auto attack, auto heal.
	/// </summary>
	private string[] BuffNameKeys = { "buffButtonLabel_GameSpeed", "buffButtonLabel_Gold2X", "buffButtonLabel_AutoFairyAttack", "buffButtonLabel_AutoFairyHeal" };
	private AdsManager.ADProducts[] BuffAdProducts = { AdsManager.ADProducts.Speed2X, AdsManager.ADProducts.Gold2X, AdsManager.ADProducts.AutoAttack, AdsManager.ADProducts.AutoHeal };

	protected override void InitializePopup(){
		base.InitializePopup();
		DataManager DM = DataManager.instance;
		int index = (int)DM.m_eNowBuffType;
		// Computes the minutes shown: the ad time plus the bought extensions of that buff, in
		// seconds, divided by 60 with integer division. AdBuffTime 180 with one extension of 600
		// gives (180 + 600) / 60 = 13.
		int AddTime = (CommonHeader.GetInstance().AdBuffTime + (DM.m_vStoreBuffAddData[index] * CommonHeader.GetInstance().AddBuffTime[index])) / 60;
		TextLabel.text = string.Format(TextLabel.text, TextManager.instance.GetText(BuffNameKeys[index]), AddTime);
	}

	public override void OkClick()
	{
		DataManager DM = DataManager.instance;
		if (DM.getAdWaitMinTime() > 0)
		{
			// Shows the wait in whole minutes, plus one: 130 s shows 3, and exactly 120 s also
			// shows 3.
			PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("BuffAdWaitText"), (int)(DM.getAdWaitMinTime() / 60) + 1));
		}
		else if (!AdsManager.Instance.ShowAd(BuffAdProducts[(int)DM.m_eNowBuffType], OnAdsShowResultCallBack))
		{
			// ShowAd returning false means no ad could start; the popup stays open.
			PopupManager.instance.CreateToast(TextManager.instance.GetText("ADImpossible"));
		}
	}

	void OnAdsShowResultCallBack(bool finished)
	{
		DataManager DM = DataManager.instance;
		if (finished)
		{
			// Only a finished ad starts the wait for that buff, applies the buff, counts the
			// achievement and saves. The popup closes either way.
			DM.setAdLimitTime((int)DM.m_eNowBuffType);
			DM.UseBuffItem();
			DM.UpAddAchievementCount(DefineEnum.AchievementConditionType.WatchAD);
			DM.SaveDataFile();
		}
		ClosePopup();
	}
}
