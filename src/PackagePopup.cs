/*
 * Package offer shown after a lost wave (GameMain.PackagePopupProcess): PackageSetting shows the
 * package whose nPackageIndex is the offered PackagePopupType, with its products and price. The
 * buy button closes it and opens the store on the package tab; the close button only closes it.
 */
using UnityEngine;

public class PackagePopup : DormeBex.PopupBase
{
	public UILabel TitleLabel;
	public UILabel[] ProductLabels;
	public UILabel PriceLabel;
	public UILabel CloseLabel;

	protected override void InitializePopup()
	{
		m_MeObject = gameObject;

		SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);

		HDTextLanguage.TextManager.instance.SetFont(TitleLabel);
		HDTextLanguage.TextManager.instance.SetFont(PriceLabel);
		HDTextLanguage.TextManager.instance.SetFont(CloseLabel);
		for (int i = 0; i < ProductLabels.Length; i++)
		{
			HDTextLanguage.TextManager.instance.SetFont(ProductLabels[i]);
		}
		CloseLabel.text = HDTextLanguage.TextManager.instance.GetText("Common_Close");
	}

	public void PackageSetting(DefineEnum.PackagePopupType type)
	{
		for (int i = 0; i < DataManager.instance.vPackageProductData.Count; i++)
		{
			DefineStruct.PackageProductData data = DataManager.instance.vPackageProductData[i];
			if (data.nPackageIndex != (int)type)
			{
				continue;
			}

			TitleLabel.text = HDTextLanguage.TextManager.instance.GetText(data.strPackageTitle);
			for (int j = 0; j < ProductLabels.Length; j++)
			{
				ProductLabels[j].text = (j < data.PackageProductInfo.Count) ? HDTextLanguage.TextManager.instance.GetText(data.PackageProductInfo[j].strComment) : string.Empty;
			}

			if (DataManager.instance.m_eCountryCode == DefineEnum.HDCountryCode.KR)
				PriceLabel.text = "￦" + string.Format(CommonHeader.GoldFormat, data.nPrice);
			else
				PriceLabel.text = "$ " + data.fUSPrice;
		}
	}

	public void BuyClick()
	{
		ClosePopup();
		GameObject storePopup = DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.StorePopup, DefineEnum.PopupAddType.Overlap);
		storePopup.GetComponent<StorePopup>().PackageTab();
	}
}
