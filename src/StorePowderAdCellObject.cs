/*
 * Shows a store cell that rewards magic powder for watching an ad. Awake fills the fixed labels
 * once and caches the current powder count. LateUpdate compares that cache with DataManager's
 * count each frame and rebuilds the count text only when the two differ. BuyButtonClick asks
 * AdsManager to show an ad and sets DataManager.AdPlayFlag once one starts. The result callback
 * grants one powder on a finished view, shows a failure popup otherwise, and clears the flag
 * either way.
 */
using UnityEngine;
using System.Text;
using DormeBex;
using UnityEngine.Advertisements;
using HDStore;

public class StorePowderAdCellObject : UIReuseScrollViewCell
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

    public UILabel PowderCountLabel;

    private int LastWaveRefresh = 0;
    private int Gold = 0;
    private int PowderBackupCount = 0;

    StringBuilder sb;

    string Korean = "₩1,000";

    private void Awake()
    {
        sb = new StringBuilder();
        HDTextLanguage.TextManager.instance.SetFont(PriceLabel);
        HDTextLanguage.TextManager.instance.SetFont(TextLabel);
        HDTextLanguage.TextManager.instance.SetFont(ProductLabel);
        HDTextLanguage.TextManager.instance.SetFont(BonusPercentLabel);
        HDTextLanguage.TextManager.instance.SetFont(PowderCountLabel);

        ProductLabel.text = HDTextLanguage.TextManager.instance.GetText("MenuName06");
        TextLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("PowderAdAfteGetText"), 1);
        PriceLabel.text = HDTextLanguage.TextManager.instance.GetText("NextButton_RightNowRevivalText2");
        PowderCountLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("PowderCountText"),
                DataManager.instance.m_nMagicPowder);
        // The cached value lets LateUpdate skip reformatting the label until the powder count
        // really changes.
        PowderBackupCount = DataManager.instance.m_nMagicPowder;
    }

    public void Init()
    {

    }

    private void LateUpdate()
    {
        // Any change is picked up here, whether it comes from this cell's ad reward or from
        // elsewhere.
        if(PowderBackupCount != DataManager.instance.m_nMagicPowder)
        {
            PowderBackupCount = DataManager.instance.m_nMagicPowder;
            PowderCountLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("PowderCountText"),
                DataManager.instance.m_nMagicPowder);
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
        var Ads = AdsManager.Instance;
        HDSound.SoundManager.instance.SoundPlay(HDSound.eSound.ButtonClick);

        bool Result = Ads.ShowAd(AdsManager.ADProducts.DontCare, OnAdsShowResultCallBack);

        // When no ad could be started, only a popup is shown and AdPlayFlag is left unchanged.
        if (Result == false)
        {
            PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("ADImpossible"));
        }
        else
        {
            // Stays true until OnAdsShowResultCallBack runs.
            DataManager.instance.AdPlayFlag = true;
        }
    }

    private void OnAdsShowResultCallBack(bool finished)
    {
        if (finished)
        {
            DataManager.instance.AddMagicPowder(1, false);
        }
        else
        {
            PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("ADFail"));
        }
        // Cleared on both outcomes, so an unfinished ad does not leave the flag set.
        DataManager.instance.AdPlayFlag = false;
    }
}
