/*
 * 플레이 시간 보상 (GameMain.PlayRewardButtonClick). 다음 보상을 보여 주고, 시간이 다 찼으면 확인이
 * 보상을 받는다 (DataManager.GetPlayReward: 지급, 저장, 다음 보상의 시계). 아니면 남은 시간만 보여 준다.
 */
using System;
using DormeBex;
using HDTextLanguage;

public class PlayRewardPopup : MessagePopup {

	public UISprite RewardSprite;
	public UILabel RewardLabel;

	// PlayRewardType 순서의 보상 스프라이트.
	private string[] RewardSpriteNames = { "ui_12", "ui_14", "ui_itemupgrade_7", "ui_itemupgrade_8", "ui_itemupgrade_10", "ui_itemupgrade_9", "ui_buffSprite4", "ui_buffSprite3", "ui_buffSprite2", "ui_buffSprite1" };

	protected override void InitializePopup(){
		base.InitializePopup();
		DataManager DM = DataManager.instance;
		DefineStruct.PlayRewardData data = DM.NowPlayRewardData(0);
		TextManager.instance.SetFont(RewardLabel);
		TextLabel.text = TextManager.instance.GetText("Popup_PlayReward_Text");
		RewardSprite.spriteName = RewardSpriteNames[(int)data.eRewardType];
		RewardLabel.text = string.Format(CommonHeader.GoldFormat, data.nRewardCount);
		if (DM.PlayRewardTime < data.nPlayTime)
		{
			TimeSpan time = TimeSpan.FromSeconds(data.nPlayTime - DM.PlayRewardTime);
			OkLabel.text = string.Format("{0:d2}:{1:d2}", time.Minutes, time.Seconds);
		}
		else
		{
			OkLabel.text = TextManager.instance.GetText("PlayRewardGetText");
		}
	}

	public override void OkClick()
	{
		DataManager DM = DataManager.instance;
		if (DM.PlayRewardTime >= DM.NowPlayRewardData(0).nPlayTime)
		{
			DM.GetPlayReward();
			PopupManager.instance.CreateToast(TextManager.instance.GetText("PlayRewardText"));
		}
		base.OkClick();
	}
}
