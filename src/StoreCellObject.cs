using UnityEngine;
using System.Text;
#if UNITY_ANALYTICS
using UnityEngine.Analytics;
#endif
using DormeBex;
using UnityEngine.Advertisements;
using HDStore;

public class StoreCellObject : UIReuseScrollViewCell
{
    public DefineStruct.StoreInfo m_StoreData;
    public UILabel PriceLabel;
    public UILabel TextLabel;
    public UILabel ProductLabel;
    public UISprite ProductSprite;

    public UISprite BackgroundSprite;
    public UISprite ProductBackgroundSprite;
    public UISprite BonusSprite;
    public UILabel BonusPercentLabel;

    public GameObject CashIcon;
    public UILabel CashLabel;
    public UILabel CashValueLabel;


    private int LastWaveRefresh = 0;
    private int Gold = 0;

    StringBuilder sb;

    string Korean = "₩1,000";

    private void Awake()
    {
        sb = new StringBuilder();
        var TextManager = HDTextLanguage.TextManager.instance;
        TextManager.SetFont(PriceLabel);
        TextManager.SetFont(TextLabel);
        TextManager.SetFont(ProductLabel);
        TextManager.SetFont(BonusPercentLabel);
        TextManager.SetFont(CashLabel);

        CashLabel.text = TextManager.GetText("Common_MagicStone");
        HDTextLanguage.TextManager.instance.SetFont(CashValueLabel);
    }

    public void Init(DefineStruct.StoreInfo info)
    {
        m_StoreData = info;

        ProductLabel.text = HDTextLanguage.TextManager.instance.GetText(m_StoreData.strTitle);
        CashIcon.SetActive(false);
        CashLabel.gameObject.SetActive(false);


        if (Purchaser.Instance.IsInitialized())
        {
            switch (m_StoreData.eStorePriceType)
            {
                case DefineEnum.StorePriceType.Money:
                    BackgroundSprite.spriteName = "ui_store_26";
                    if (m_StoreData.nIndex == 6)
                    {
                        if (string.IsNullOrEmpty(Purchaser.Instance.GetLocalizePrice
                              (Purchaser.IAPProduct.PACKAGE_BUFF01)))
                        {
                            if (DataManager.instance.m_eCountryCode == DefineEnum.HDCountryCode.KR)
                                PriceLabel.text = "￦" + string.Format(CommonHeader.GoldFormat, m_StoreData.nPrice);
                            else
                                PriceLabel.text = "$ " + m_StoreData.fUSPrice;
                        }
                        else
                            PriceLabel.text = Purchaser.Instance.
                                    GetLocalizePrice(Purchaser.IAPProduct.PACKAGE_BUFF01);
                    }
                    else if (m_StoreData.nIndex == 7)
                    {
                        if (string.IsNullOrEmpty(Purchaser.Instance.GetLocalizePrice(Purchaser.IAPProduct.PACKAGE_BUFF02)))
                        {
                            if (DataManager.instance.m_eCountryCode == DefineEnum.HDCountryCode.KR)
                                PriceLabel.text = "￦" + string.Format(CommonHeader.GoldFormat, m_StoreData.nPrice);
                            else
                                PriceLabel.text = "$ " + m_StoreData.fUSPrice;
                        }
                        else
                            PriceLabel.text = Purchaser.Instance.
                                    GetLocalizePrice(Purchaser.IAPProduct.PACKAGE_BUFF02);
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(Purchaser.Instance.GetLocalizePrice((Purchaser
                            .IAPProduct)m_StoreData.nNumber)))
                        {
                            if (DataManager.instance.m_eCountryCode == DefineEnum.HDCountryCode.KR)
                                PriceLabel.text = "￦" + string.Format(CommonHeader.GoldFormat, m_StoreData.nPrice);
                            else
                                PriceLabel.text = "$ " + m_StoreData.fUSPrice;
                        }
                        else
                            PriceLabel.text = Purchaser.Instance.GetLocalizePrice((Purchaser
                                .IAPProduct)m_StoreData.nNumber);
                    }


                    CashValueLabel.gameObject.SetActive(false);
                    break;

                case DefineEnum.StorePriceType.Cash:
                    CashValueLabel.text = (m_StoreData.nPrice).ToString();
                    PriceLabel.gameObject.SetActive(false);
                    CashIcon.SetActive(true);
                    CashLabel.gameObject.SetActive(true);
                    break;
                case DefineEnum.StorePriceType.Powder:

                    break;
            }
        }
        else
        {
            switch (m_StoreData.eStorePriceType)
            {
                case DefineEnum.StorePriceType.Money:
                    BackgroundSprite.spriteName = "ui_store_26";
                    PriceLabel.text ="$" + m_StoreData.fUSPrice;
                    CashValueLabel.gameObject.SetActive(false);
                    break;

                case DefineEnum.StorePriceType.Cash:
                    CashValueLabel.text = (m_StoreData.nPrice).ToString();
                    PriceLabel.gameObject.SetActive(false);
                    CashIcon.SetActive(true);
                    CashLabel.gameObject.SetActive(true);
                    break;
                case DefineEnum.StorePriceType.Powder:

                    break;
            }
        }

        switch (info.eStoreMenuType)
        {
            case DefineEnum.StoreMenuType.Cash:
                ProductSprite.spriteName = "ui_cash_" + (info.nNumber + 1);
                break;
            case DefineEnum.StoreMenuType.Powder:

                break;
            case DefineEnum.StoreMenuType.Package:

                break;
        }

        switch (m_StoreData.ePackageProductType)
        {
            case DefineEnum.PackageProductType.EquipmentMaterialGamble:
                int nEquipmentGambleCount = Mathf.CeilToInt((float)DataManager.instance.m_nLastPlayWave / (float)CommonHeader.WorldGap);
                TextLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText(m_StoreData.strComment), nEquipmentGambleCount * 10, nEquipmentGambleCount * 50);
                break;
            case DefineEnum.PackageProductType.BossTicket:
                int bosstype = Mathf.CeilToInt((float)DataManager.instance.m_nLastPlayWave / 100f) + 1;
                int bosscount = DataManager.instance.vWorldBossMonsterInfo[bosstype - 2].nNeedTicketValue * 2;
                TextLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText(m_StoreData.strComment), bosscount);
                break;
            case DefineEnum.PackageProductType.GoldGamble:
                Gold = Mathf.CeilToInt((float)DataManager.instance.m_nLastPlayWave / (float)CommonHeader.WorldGap) * CommonHeader.StoreDefaultBuyGold;
                TextLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText(m_StoreData.strComment), Gold);
                break;
            default:
                TextLabel.text = HDTextLanguage.TextManager.instance.GetText(m_StoreData.strComment);
                break;
        }
    }

    public override void UpdateData(IReuseCellData CellData)
    {

    }

    public void PurchaseDelegator(Purchaser.IAPProduct product, bool succeed)
    {

    }

    public void BuyButtonClick()
    {
        HDSound.SoundManager.instance.SoundPlay(HDSound.eSound.ButtonClick);

        switch (m_StoreData.eStorePriceType)
        {
            case DefineEnum.StorePriceType.Cash:

                if (DataManager.instance.m_nMagicStone >= m_StoreData.nPrice)
                {

                    DataManager.instance.UseMagicStone(m_StoreData.nPrice);
                    CashIcon.SetActive(true);
                    GiveProduct();
                    HDSound.SoundManager.instance.SoundPlay(HDSound.eSound.StageMissionGet);
                }
                else
                {
                    PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("MagicStoneLack"));
                }

                break;

            case DefineEnum.StorePriceType.Money:

                if (!Purchaser.Instance.IsInitialized())
                {
                    PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("Popup_StorePurchasingUnavailableText"));
                    return;
                }

                Indicator.instance.SetIndicator(true);
                StoreManager.instance.m_bNowBuyFlag = true;
                StoreManager.instance.SetPurchaseDelegate();

                if (m_StoreData.nIndex == 6)
                {
                    Purchaser.Instance.BuyProduct(Purchaser.IAPProduct.PACKAGE_BUFF01);
                }
                else if (m_StoreData.nIndex == 7)
                {
                    Purchaser.Instance.BuyProduct(Purchaser.IAPProduct.PACKAGE_BUFF02);
                }
                else
                {
                    Purchaser.Instance.BuyProduct( (Purchaser.IAPProduct)m_StoreData.nNumber);
                }
                break;
        }
    }

    private void OnAdsShowResultCallBack(bool finished)
    {
        if (finished)
        {
        }
    }

    private void GiveProduct()
    {
        switch (m_StoreData.ePackageProductType)
        {
            case DefineEnum.PackageProductType.Gold:

                PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("Common_BuySuccess"));
                DataManager.instance.StoreAndAchievAddGold(m_StoreData.nRewardValue);
                break;
            case DefineEnum.PackageProductType.MagicStone:

                PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("Common_BuySuccess"));
                DataManager.instance.AddMagicStone(m_StoreData.nRewardValue, true);
                break;
            case DefineEnum.PackageProductType.EquipWeapon:

                PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("Common_BuySuccess"));
                DataManager.instance.AddDropItem(0, m_StoreData.nRewardValue);
                break;
            case DefineEnum.PackageProductType.EquipArmor:

                PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("Common_BuySuccess"));
                DataManager.instance.AddDropItem(1, m_StoreData.nRewardValue);
                break;
            case DefineEnum.PackageProductType.EquipShield:

                PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("Common_BuySuccess"));
                DataManager.instance.AddDropItem(2, m_StoreData.nRewardValue);
                break;
            case DefineEnum.PackageProductType.EquipHelmet:

                PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("Common_BuySuccess"));
                DataManager.instance.AddDropItem(3, m_StoreData.nRewardValue);
                break;
            case DefineEnum.PackageProductType.GameSpeedBuff:
                PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("Common_BuySuccess"));
                DataManager.instance.UseBuffItem(DefineEnum.StoreBuffType.GameSpeed, m_StoreData.nRewardValue);
                break;
            case DefineEnum.PackageProductType.GoldBuff:
                PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("Common_BuySuccess"));
                DataManager.instance.UseBuffItem(DefineEnum.StoreBuffType.Gold, m_StoreData.nRewardValue);
                break;
            case DefineEnum.PackageProductType.AutoFairyAttackBuff:
                PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("Common_BuySuccess"));
                DataManager.instance.UseBuffItem(DefineEnum.StoreBuffType.AutoSword, m_StoreData.nRewardValue);
                break;
            case DefineEnum.PackageProductType.AutoFairyHealBuff:
                PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("Common_BuySuccess"));
                DataManager.instance.UseBuffItem(DefineEnum.StoreBuffType.AutoHeal, m_StoreData.nRewardValue);
                break;
            case DefineEnum.PackageProductType.AttackFairy:
                PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("Common_BuySuccess"));
                DataManager.instance.FairyBuy(DefineEnum.FairyType.Attaker, m_StoreData.nRewardValue);
                break;
            case DefineEnum.PackageProductType.HealFairy:
                PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("Common_BuySuccess"));
                DataManager.instance.FairyBuy(DefineEnum.FairyType.Healer, m_StoreData.nRewardValue);
                break;
            case DefineEnum.PackageProductType.BossTicket:
                int worldCount = Mathf.CeilToInt((float)DataManager.instance.m_nLastPlayWave / 100f) + 1;
                int nBuyTicketValue = DataManager.instance.vWorldBossMonsterInfo[worldCount - 2].nNeedTicketValue * 2; 
                PopupManager.instance.CreateTextPopup(string.Format(HDTextLanguage.TextManager.instance.GetText("BuyTicketText"), nBuyTicketValue));
                DataManager.instance.AddTicket(nBuyTicketValue);
                break;
            case DefineEnum.PackageProductType.RuneGamble:
                GameObject popupbuy = PopupManager.instance.CreatePopup(DefineEnum.PopupType.RuneBuyPopup, DefineEnum.PopupAddType.Overlap);
                popupbuy.GetComponent<RuneBuyPopup>().GambleMaterial(false);
                break;
            case DefineEnum.PackageProductType.EmergencyEscapeTicket:
                PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("Common_BuySuccess"));
                DataManager.instance.AddEmergencyEscapeTicket(10);
                DataManager.instance.EmergencyEscapeRefesh();
                break;
            case DefineEnum.PackageProductType.EquipmentMaterialGamble:
                GameObject popup = PopupManager.instance.CreatePopup(DefineEnum.PopupType.EquipmentMaterialPopup, DefineEnum.PopupAddType.Overlap);
                int nEquipmentGambleCount = Mathf.CeilToInt((float)DataManager.instance.m_nLastPlayWave / (float)CommonHeader.WorldGap);
                popup.GetComponent<EquipmentMaterialPopup>().GambleMaterial(nEquipmentGambleCount * 10, nEquipmentGambleCount * 50);
                break;

            case DefineEnum.PackageProductType.GoldGamble:
                int gold = Mathf.CeilToInt((float)DataManager.instance.m_nLastPlayWave / (float)CommonHeader.WorldGap) * CommonHeader.StoreDefaultBuyGold;
                GameObject goldbuypopup = PopupManager.instance.CreatePopup(DefineEnum.PopupType.GoldBuyPopup, DefineEnum.PopupAddType.Overlap);
                goldbuypopup.GetComponent<GoldBuyPopup>().GambleSetting(gold);
                break;
        }
    }
}
