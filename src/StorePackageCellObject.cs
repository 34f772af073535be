using UnityEngine;
using System.Text;
#if UNITY_ANALYTICS
using UnityEngine.Analytics;
#endif
using DormeBex;
using HDStore;

public class StorePackageCellObject : UIReuseScrollViewCell
{
    public DefineStruct.PackageProductData m_StoreData;
    
    public UISprite BackgroundSprite;
    public GameObject PackageLeftObject;
    public UILabel PackageLeftTitleLabel;
    public UISprite PackageLeftTitleSprite;
    public UISprite PackageLeftProductSprite;
    public UILabel[] PackageLeftProductTitleLabels;
    public UILabel[] PackageLeftProductCountLabels;
    public UILabel PackageLeftPriceLabel;

    public GameObject PackageRightObject;
    public UILabel PackageRightTitleLabel;
    public UISprite PackageRightTitleSprite;
    public UISprite PackageRightProductSprite;
    public UILabel[] PackageRightProductTitleLabels;
    public UILabel[] PackageRightProductCountLabels;
    public UILabel PackageRightPriceLabel;


    private int LastWaveRefresh = 0;
    private int Gold = 0;

    StringBuilder sb;

    string Korean = "₩1,000";

    private void Awake()
    {
        sb = new StringBuilder();
        HDTextLanguage.TextManager.instance.SetFont(PackageLeftTitleLabel);
        for(int i = 0; i < PackageLeftProductTitleLabels.Length; ++i)
        {
            HDTextLanguage.TextManager.instance.SetFont(PackageLeftProductTitleLabels[i]);
        }
        for (int i = 0; i < PackageLeftProductCountLabels.Length; ++i)
        {
            HDTextLanguage.TextManager.instance.SetFont(PackageLeftProductCountLabels[i]);
        }
        HDTextLanguage.TextManager.instance.SetFont(PackageLeftPriceLabel);

        HDTextLanguage.TextManager.instance.SetFont(PackageRightTitleLabel);
        for (int i = 0; i < PackageRightProductTitleLabels.Length; ++i)
        {
            HDTextLanguage.TextManager.instance.SetFont(PackageRightProductTitleLabels[i]);
        }
        for (int i = 0; i < PackageRightProductCountLabels.Length; ++i)
        {
            HDTextLanguage.TextManager.instance.SetFont(PackageRightProductCountLabels[i]);
        }
        HDTextLanguage.TextManager.instance.SetFont(PackageRightPriceLabel);
    }

    public void Init(DefineStruct.PackageProductData info)
    {
        m_StoreData = info;

        PackageLeftProductSprite.spriteName = "ui_newpackage_" + (m_StoreData.nPackageIndex / 3 + 4);
        PackageRightProductSprite.spriteName = "ui_newpackage_" + (m_StoreData.nPackageIndex / 3 + 4);    

        switch (m_StoreData.nPackageIndex % 3)
        {
            case 0:
                PackageRightObject.SetActive(true);
                PackageLeftObject.SetActive(false);

                BackgroundSprite.spriteName = "ui_newpackage_1";
                PackageRightTitleSprite.spriteName = "ui_newpackage_8";

                PackageRightTitleLabel.text = HDTextLanguage.TextManager.instance.GetText(m_StoreData.strPackageTitle);

                for (int i = 0; i < m_StoreData.PackageProductInfo.Count; ++i)
                {
                    PackageRightProductTitleLabels[i].text = HDTextLanguage.TextManager.instance.GetText(m_StoreData.PackageProductInfo[i].strComment);
                    if (m_StoreData.nPackageIndex == 9 || m_StoreData.nPackageIndex == 10)
                    {
                        PackageRightProductCountLabels[i].text = string.Empty;
                    }
                    else if (m_StoreData.PackageProductInfo[i].eProductType == DefineEnum.PackageProductType.EquipGacha
                        || m_StoreData.PackageProductInfo[i].eProductType == DefineEnum.PackageProductType.MagicStone)
                    {
                        PackageRightProductCountLabels[i].text = string.Empty;
                    }
                    else
                    {
                        PackageRightProductCountLabels[i].text = "+" + m_StoreData.PackageProductInfo[i].eProductValue;
                    }
                }
                if (Purchaser.Instance.IsInitialized())
                {
                    if (string.IsNullOrEmpty(Purchaser.Instance.GetLocalizePrice((Purchaser.IAPProduct)(6 + m_StoreData.nPackageIndex))))
                    {
                        if (DataManager.instance.m_eCountryCode == DefineEnum.HDCountryCode.KR)
                            PackageRightPriceLabel.text = "￦" + string.Format(CommonHeader.GoldFormat, m_StoreData.nPrice);
                        else
                            PackageRightPriceLabel.text = "$ " + m_StoreData.fUSPrice;
                    }
                    else
                        PackageRightPriceLabel.text = Purchaser.Instance.
                            GetLocalizePrice((Purchaser.IAPProduct)(6 + m_StoreData.nPackageIndex));
                }
                else
                {
                    PackageRightPriceLabel.text = "$" + m_StoreData.fUSPrice;
                }

                break; //case 0:
            case 1:
                PackageRightObject.SetActive(false);
                PackageLeftObject.SetActive(true);

                BackgroundSprite.spriteName = "ui_newpackage_2";
                PackageLeftTitleSprite.spriteName = "ui_newpackage_9";

                PackageLeftTitleLabel.text = HDTextLanguage.TextManager.instance.GetText(m_StoreData.strPackageTitle);

                for (int i = 0; i < m_StoreData.PackageProductInfo.Count; ++i)
                {
                    PackageLeftProductTitleLabels[i].text = HDTextLanguage.TextManager.instance.GetText(m_StoreData.PackageProductInfo[i].strComment);
                    if (m_StoreData.nPackageIndex == 9 || m_StoreData.nPackageIndex == 10)
                    {
                        PackageLeftProductCountLabels[i].text = string.Empty;
                    }
                    else if (m_StoreData.PackageProductInfo[i].eProductType == DefineEnum.PackageProductType.EquipGacha
                        || m_StoreData.PackageProductInfo[i].eProductType == DefineEnum.PackageProductType.MagicStone)
                    {
                        PackageLeftProductCountLabels[i].text = string.Empty;
                    }
                    else
                    {
                        PackageLeftProductCountLabels[i].text = "+" + m_StoreData.PackageProductInfo[i].eProductValue;
                    }
                }

                if (Purchaser.Instance.IsInitialized())
                {
                    if (string.IsNullOrEmpty(Purchaser.Instance.GetLocalizePrice((Purchaser.IAPProduct)(6 + m_StoreData.nPackageIndex))))
                    {
                        if (DataManager.instance.m_eCountryCode == DefineEnum.HDCountryCode.KR)
                            PackageLeftPriceLabel.text = "￦" + string.Format(CommonHeader.GoldFormat, m_StoreData.nPrice);
                        else
                            PackageLeftPriceLabel.text = "$ " + m_StoreData.fUSPrice;
                    }
                    else
                        PackageLeftPriceLabel.text = Purchaser.Instance.GetLocalizePrice((Purchaser.IAPProduct)(6 + m_StoreData.nPackageIndex));
                }
                else
                {
                    PackageLeftPriceLabel.text = "$" + m_StoreData.fUSPrice;
                }

                break; //case 1:
            case 2:

                PackageRightObject.SetActive(true);
                PackageLeftObject.SetActive(false);

                BackgroundSprite.spriteName = "ui_newpackage_3";
                PackageRightTitleSprite.spriteName = "ui_newpackage_10";

                PackageRightTitleLabel.text = HDTextLanguage.TextManager.instance.GetText(m_StoreData.strPackageTitle);

                for (int i = 0; i < m_StoreData.PackageProductInfo.Count; ++i)
                {
                    PackageRightProductTitleLabels[i].text = HDTextLanguage.TextManager.instance.GetText(m_StoreData.PackageProductInfo[i].strComment);
                    if (m_StoreData.nPackageIndex == 9 || m_StoreData.nPackageIndex == 10)
                    {
                        PackageRightProductCountLabels[i].text = string.Empty;
                    }
                    else if (m_StoreData.PackageProductInfo[i].eProductType == DefineEnum.PackageProductType.EquipGacha
                        || m_StoreData.PackageProductInfo[i].eProductType == DefineEnum.PackageProductType.MagicStone)
                    {
                        PackageRightProductCountLabels[i].text = string.Empty;
                    }
                    else
                    {
                        PackageRightProductCountLabels[i].text = "+" + m_StoreData.PackageProductInfo[i].eProductValue;
                    }
                }

                if (Purchaser.Instance.IsInitialized())
                {
                    if (string.IsNullOrEmpty(Purchaser.Instance.GetLocalizePrice((Purchaser.IAPProduct)(6 + m_StoreData.nPackageIndex))))
                    {
                        if (DataManager.instance.m_eCountryCode == DefineEnum.HDCountryCode.KR)
                            PackageRightPriceLabel.text = "￦" + string.Format(CommonHeader.GoldFormat, m_StoreData.nPrice);
                        else
                            PackageRightPriceLabel.text = "$ " + m_StoreData.fUSPrice;
                    }
                    else
                        PackageRightPriceLabel.text = Purchaser.Instance.
                            GetLocalizePrice((Purchaser.IAPProduct)(6 + m_StoreData.nPackageIndex));
                }
                else
                {
                    PackageRightPriceLabel.text = "$" + m_StoreData.fUSPrice;
                }
                break; //case 2:
        }    
    }

    public override void UpdateData(IReuseCellData CellData)
    {

    }

    public void BuyButtonClick()
    {
        HDSound.SoundManager.instance.SoundPlay(HDSound.eSound.ButtonClick);

        StoreManager.instance.m_bNowBuyFlag = true;
        Indicator.instance.SetIndicator(true);
        StoreManager.instance.SetPurchaseDelegate();
        Purchaser.Instance.BuyProduct((Purchaser.IAPProduct)(6 + m_StoreData.nPackageIndex));
    }
}
