/*
 * 광고로 장비 재료를 받는 안내 (EquipmentCellObject 가 재료가 모자란 슬롯으로 연다). 확인은 광고를 틀고,
 * 다 보면 그 슬롯의 재료를 CommonHeader.EquipAdMaterialCount 만큼 준다. 닫기는 닫는다 (MessagePopup).
 */
using DormeBex;
using HDTextLanguage;

public class EquipAdPopup : MessagePopup {

	public DefineEnum.EquipmentType eEquipType;

	public override void OkClick()
	{
		if (!AdsManager.Instance.ShowAd(AdsManager.ADProducts.DontCare, OnAdsShowResultCallBack))
		{
			PopupManager.instance.CreateToast(TextManager.instance.GetText("ADImpossible"));
		}
	}

	void OnAdsShowResultCallBack(bool finished)
	{
		if (finished)
		{
			DataManager.instance.UpAddAchievementCount(DefineEnum.AchievementConditionType.WatchAD);
			DataManager.instance.AddDropItem((int)eEquipType, CommonHeader.EquipAdMaterialCount);
		}
		ClosePopup();
	}
}
