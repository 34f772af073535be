/*
 * Grants gold for the time the player was away. StartPopup computes the amount from elapsed
 * minutes and the last played wave, credits it at once, then hides the comeback button and clears
 * its flag. The OK button closes the popup and may open a one-time review popup.
 */
using UnityEngine;

public class OfflineMoneyPopup : DormeBex.PopupBase
{
    public UILabel TextLabel;
    public UILabel OkLabel;
    public UILabel MoneyLabel;

    long nMoney;
    bool bEnjoyfulFlag;

    /// <summary>
    /// Formats with thousands grouping under the current culture, so 74000 shows as 74,000.
    /// </summary>
    string GoldFormat = "{0:#,##0}";

    protected override void InitializePopup()
    {
        m_MeObject = gameObject;
        m_TweenPosition = GetComponentInChildren<TweenPosition>();
        m_TweenRotation = GetComponentInChildren<TweenRotation>();
        m_TweenScale = GetComponentInChildren<TweenScale>();
        m_TweenAlpha = GetComponentInChildren<TweenAlpha>();
        m_Panel = GetComponent<UIPanel>();
        BackgroundObject = transform.FindChild("BackgroundPanel").gameObject;

        SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);

        HDTextLanguage.TextManager.instance.SetFont(TextLabel);
        HDTextLanguage.TextManager.instance.SetFont(OkLabel);
        HDTextLanguage.TextManager.instance.SetFont(MoneyLabel);
    }

    protected override void StartPopup()
    {
        // Minutes between the NTP clock's current time and the stored server time.
        float MinTime = (float)(EvriRen.NTPClient.CurrentTime() - DataManager.instance.ServerRealTime).TotalMinutes;
        // A base of 20000 plus 300 gold per minute, scaled by 1% per wave. At wave 50 and 120
        // minutes: 20000 + 300*120*1.5 = 74000.
        nMoney = (long)(20000f + (300f * MinTime) * (1f + DataManager.instance.m_nLastPlayWave * 0.01f));      

        // The cap equals 600 minutes of earnings; at wave 50 it is 290000.
        long nMoneyMax = (long)(20000f + (180000f * (1f + DataManager.instance.m_nLastPlayWave * 0.01f)));
        if (nMoney > nMoneyMax)
            nMoney = nMoneyMax;

        TextLabel.text = HDTextLanguage.TextManager.instance.GetText("ComebackRewardText");
        if (DataManager.instance.GetSkillOpenFlag(DefineEnum.SkillType.OfflineReward2X))
        {
            // The skill multiplier is applied after the cap, so it can raise the total above it.
            nMoney = (int)(nMoney * DataManager.instance.GetSkillAbility(DefineEnum.SkillType.OfflineReward2X));
        }
        MoneyLabel.text = string.Format(GoldFormat, nMoney);
        // Gold is credited when the popup starts, not when the button is pressed.
        DataManager.instance.StoreAndAchievAddGold(nMoney);

        DataManager.instance.GM.ComebackGoldButton.SetActive(false);
        DataManager.instance.ComebackRewardFlag = false;
    }

    protected override void EnablePopup()
    {
    }

    protected override void DisablePopup()
    {
    }

    protected override void UpdatePopup()
    {
    }

    protected override void LateUpdatePopup()
    {
    }

    public void ClickYesButton()
    {
        ClosePopup();

        // The review popup opens at most once, and only past wave 10, because its completion flag
        // is set as soon as it is created.
        if (DataManager.instance.bReviewPopupCompleteFlag == false && DataManager.instance.m_nLastPlayWave > 10)
        {
            DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.ReviewPopup, DefineEnum.PopupAddType.Overlap);
            DataManager.instance.bReviewPopupCompleteFlag = true;
        }
    }
}
