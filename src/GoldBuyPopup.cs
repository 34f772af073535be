/*
 * Result of the store's gold product (GoldGamble): GambleSetting credits the gold the store
 * offered and shows it; the OK button closes the popup.
 */
using UnityEngine;

public class GoldBuyPopup : DormeBex.PopupBase
{
	public UILabel TextLabel;
	public UILabel OkLabel;

	protected override void InitializePopup()
	{
		m_MeObject = gameObject;

		SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);

		HDTextLanguage.TextManager.instance.SetFont(TextLabel);
		HDTextLanguage.TextManager.instance.SetFont(OkLabel);
		OkLabel.text = HDTextLanguage.TextManager.instance.GetText("Common_Okay");
	}

	public void GambleSetting(int gold)
	{
		DataManager.instance.StoreAndAchievAddGold(gold);
		TextLabel.text = string.Format(CommonHeader.GoldFormat, gold) + " " + HDTextLanguage.TextManager.instance.GetText("Gold");
	}
}
