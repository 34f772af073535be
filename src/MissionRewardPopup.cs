/*
 * Shows a toast-style popup for a special mission reward. RewardSetting picks the reward icon and
 * fills in the localized title and amount text, and StartPopup resizes the icon to fit its frame.
 * Each UpdatePopup call moves the popup upward and sets the label and icon alpha from the
 * background alpha. After one second of accumulated time the background fades out over 0.3 more,
 * and then the object destroys itself.
 */
using UnityEngine;

public class MissionRewardPopup : DormeBex.PopupBase
{
    public UILabel TextLabel;
    public UILabel TitleLabel;
    public UIWidget RewardSpriteRectObject;
    public UISprite RewardSprite;

    /// <summary>
    /// Seconds accumulated by UpdatePopup. Below 1 is the hold phase; from 1 to 1.3 is the fade
    /// phase.
    /// </summary>
    private float DeleteTime;

	/// <summary>
	/// Caches the tween components and panel for the base class's appear animation, finds the child
	/// named BackgroundPanel, and applies the localized font to both labels before any text is set.
	/// </summary>
	protected override void InitializePopup()
    {
        m_MeObject = gameObject;
        m_TweenPosition = GetComponentInChildren<TweenPosition>();
        m_TweenRotation = GetComponentInChildren<TweenRotation>();
        m_TweenScale = GetComponentInChildren<TweenScale>();
        m_TweenAlpha = GetComponentInChildren<TweenAlpha>();
        m_Panel = GetComponent<UIPanel>();
        BackgroundObject = transform.FindChild("BackgroundPanel").gameObject;

        SetAppearAnimationType(DefineEnum.PopupAnimationType.Toast);

        HDTextLanguage.TextManager.instance.SetFont(TextLabel);
        HDTextLanguage.TextManager.instance.SetFont(TitleLabel);
    }

    /// <summary>
    /// Maps the reward type to an icon sprite; a type with no case leaves the sprite name as it
    /// was. A reward value of 500 gives an amount label of "500", a space, and the localized reward
    /// text.
    /// </summary>
    public void RewardSetting(DefineStruct.SpecialMissionInfo vSMI)
    {
        switch (vSMI.eMissionRewardType)
        {
            case DefineEnum.SpecialMissionRewardType.Gold:
                RewardSprite.spriteName = "ui_12";
                break;
            case DefineEnum.SpecialMissionRewardType.MagicStone:
                RewardSprite.spriteName = "ui_14";
                break;
            case DefineEnum.SpecialMissionRewardType.EquipWeaponMaterial:
                RewardSprite.spriteName = "ui_itemupgrade_7";
                break;
            case DefineEnum.SpecialMissionRewardType.EquipArmorMaterial:
                RewardSprite.spriteName = "ui_itemupgrade_8";
                break;
            case DefineEnum.SpecialMissionRewardType.EquipHelmetMaterial:
                RewardSprite.spriteName = "ui_itemupgrade_9";
                break;
            case DefineEnum.SpecialMissionRewardType.EquipShieldMaterial:
                RewardSprite.spriteName = "ui_itemupgrade_10";
                break;
            case DefineEnum.SpecialMissionRewardType.BuffAutoSwordAttack:
                RewardSprite.spriteName = "ui_buffSprite3";
                break;
            case DefineEnum.SpecialMissionRewardType.BuffAutoSkill:
                RewardSprite.spriteName = "ui_store_3";
                // Only this icon is resized here, right after its sprite is swapped; StartPopup
                // resizes again for whatever sprite is set then.
                RewardSpriteSizeSetting();
                break;
            case DefineEnum.SpecialMissionRewardType.BuffAutoHeal:
                RewardSprite.spriteName = "ui_buffSprite4";
                break;
            case DefineEnum.SpecialMissionRewardType.BuffGameSpeed2X:
                RewardSprite.spriteName = "ui_buffSprite1";
                break;
            case DefineEnum.SpecialMissionRewardType.BuffGold2X:
                RewardSprite.spriteName = "ui_buffSprite2";
                break;
            case DefineEnum.SpecialMissionRewardType.RuneA:
                RewardSprite.spriteName = "ui_runic_3";
                break;
            case DefineEnum.SpecialMissionRewardType.RuneC:
                RewardSprite.spriteName = "ui_runic_5";
                break;
            case DefineEnum.SpecialMissionRewardType.RuneE:
                RewardSprite.spriteName = "ui_runic_2";
                break;
            case DefineEnum.SpecialMissionRewardType.RuneH:
                RewardSprite.spriteName = "ui_runic_4";
                break;
            case DefineEnum.SpecialMissionRewardType.RuneS:
                RewardSprite.spriteName = "ui_runic_1";
                break;
        }

        TextLabel.text = vSMI.nMissionRewardValue.ToString() + " " + HDTextLanguage.TextManager.instance.GetText("MissionRewardGetText");
        TitleLabel.text = HDTextLanguage.TextManager.instance.GetText("SpecialMissionTitle") + " " + HDTextLanguage.TextManager.instance.GetText("SpecialMissionRewardTitle");
    }

    protected override void StartPopup()
    {
        RewardSpriteSizeSetting();
    }

    protected override void EnablePopup()
    {
    }

    protected override void DisablePopup()
    {
    }

    protected override void UpdatePopup()
    {
        // Time advances by the fixed step on each call, not by the real frame time, so both phases
        // are measured in calls times the fixed step.
        DeleteTime += Time.fixedDeltaTime;
        // Moves upward at 40 units per accumulated second.
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 40f * Time.fixedDeltaTime, transform.localPosition.z);

        // Dividing by 0.733 maps the background's full alpha of 0.733 to 1 for the labels and
        // icon, so they fade in step with the background. They read the value set on the previous
        // call, so they trail it by one call.
        TextLabel.alpha = BackgroudnSprite.alpha / 0.733f;
        RewardSprite.alpha = BackgroudnSprite.alpha / 0.733f;
        TitleLabel.alpha = TextLabel.alpha;

        // After one second of hold, fades over 0.3 seconds. At DeleteTime 1.15, NowTime is 0.5 and
        // the background alpha becomes 0.3665, which gives the labels 0.5 on the next call.
        if (DeleteTime >= 1f)
        {
            float NowTime = (DeleteTime - 1f) / 0.3f;
            BackgroudnSprite.alpha = 0.733f - (0.733f * NowTime);

            // Once the fade completes, zeroes every alpha and destroys the popup's object.
            if (NowTime >= 1f)
            {
                BackgroudnSprite.alpha = 0f;
                TextLabel.alpha = 0f;
                TitleLabel.alpha = TextLabel.alpha;
                RewardSprite.alpha = 0f;
                Destroy(gameObject);
            }
        }
    }

    protected override void LateUpdatePopup()
    {
    }

    /// <summary>
    /// Resets the icon to its native pixel size, then scales both sides by one factor so its width
    /// becomes 60% of the frame width, keeping the aspect ratio. For example, a 40x30 sprite in a
    /// 100-wide frame scales by 1.5 to 60x45. Results are truncated to whole pixels.
    /// </summary>
    void RewardSpriteSizeSetting()
    {
        RewardSprite.MakePixelPerfect();
        float NowScale = (RewardSpriteRectObject.width * 0.6f) / RewardSprite.width;

        RewardSprite.width = (int)(RewardSprite.width * NowScale);
        RewardSprite.height = (int)(RewardSprite.height * NowScale);
    }
}
