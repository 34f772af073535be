/*
 * Offer banner shown at start (GameMain.Start): the package banner, or the assassin banner after
 * AssassinBannerSetting. Its banner button closes it and opens the store on the package tab; the
 * close button only closes it.
 */
using UnityEngine;

public class BannerPopup : DormeBex.PopupBase
{
	public UISprite BannerSprite;
	public UILabel TextLabel;
	public UILabel CloseLabel;

	protected override void InitializePopup()
	{
		m_MeObject = gameObject;

		SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);

		HDTextLanguage.TextManager.instance.SetFont(TextLabel);
		HDTextLanguage.TextManager.instance.SetFont(CloseLabel);
		TextLabel.text = HDTextLanguage.TextManager.instance.GetText("PackageBanner");
		CloseLabel.text = HDTextLanguage.TextManager.instance.GetText("Common_Close");
		BannerSprite.spriteName = "ui_banner_1";
	}

	public void AssassinBannerSetting()
	{
		BannerSprite.spriteName = "ui_banner_2";
	}

	public void BannerClick()
	{
		ClosePopup();
		GameObject storePopup = DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.StorePopup, DefineEnum.PopupAddType.Overlap);
		storePopup.GetComponent<StorePopup>().PackageTab();
	}
}
