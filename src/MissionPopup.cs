/*
 * 특별 미션 (GameMain.ClickMissionPopup). 지금 미션과 진행, 보상을 보여 주고, 다 채웠으면 확인이 보상을
 * 받고 다음 미션으로 넘어간다 (보상 토스트 MissionRewardPopup).
 */
using DormeBex;
using HDTextLanguage;

/// <summary>
/// Stays current while open by listening to DataManager.SpecialMissionCallback.
/// </summary>
public class MissionPopup : MessagePopup {

	public UILabel ProgressLabel;
	public UILabel RewardLabel;

	protected override void InitializePopup(){
		base.InitializePopup();
		TextManager.instance.SetFont(ProgressLabel);
		TextManager.instance.SetFont(RewardLabel);
		// Any progress change redraws the popup while it is open. DeleteMethod removes the handler
		// on deletion so DataManager stops calling into a closed popup.
		DataManager.instance.SpecialMissionCallback += MissionRefresh;
		DeleteDelegate = new CloseDelegate(DeleteMethod);
		// Draws the current state at once instead of waiting for the first callback.
		MissionRefresh();
	}

	/// <summary>
	/// Runs through DeleteDelegate. The -= pairs with the += in InitializePopup, so opening the
	/// popup again does not stack handlers.
	/// </summary>
	public void DeleteMethod()
	{
		DataManager.instance.SpecialMissionCallback -= MissionRefresh;
	}

	private void MissionRefresh()
	{
		DataManager DM = DataManager.instance;
		// With no mission available, SpecialMissionTitle2 takes the title, the progress and reward
		// lines are blanked, and OkLabel keeps its earlier text.
		if (!DM.GetPossibleSpecialMission())
		{
			TextLabel.text = TextManager.instance.GetText("SpecialMissionTitle2");
			ProgressLabel.text = "";
			RewardLabel.text = "";
			return;
		}
		DefineStruct.SpecialMissionInfo SMI = DM.GetNowSpecialMissionData();
		// The key is built from the mission type's enum name. A type without a
		// "SpecialMissionText_<name>" entry shows that key itself, since GetText returns missing
		// keys.
		TextLabel.text = TextManager.instance.GetText("SpecialMissionText_" + SMI.eMissionType);
		// Shows progress against the target, e.g. "7 / 10".
		ProgressLabel.text = DM.nNowMissionCompleteValue + " / " + SMI.nMissionCompleteValue;
		RewardLabel.text = TextManager.instance.GetText("SpecialMissionRewardTitle") + " " + SMI.nMissionRewardValue;
		// Once progress reaches the target (10 / 10) the button reads as a claim button; below it,
		// plain OK.
		OkLabel.text = TextManager.instance.GetText(DM.nNowMissionCompleteValue >= SMI.nMissionCompleteValue ? "MissionRewardGetText" : "Common_Okay");
	}

	public override void OkClick()
	{
		DataManager DM = DataManager.instance;
		// Same test as MissionRefresh, checked again at click time, so a reward is paid only for a
		// mission that is available and complete.
		if (DM.GetPossibleSpecialMission() && DM.nNowMissionCompleteValue >= DM.GetNowSpecialMissionData().nMissionCompleteValue)
		{
			// Read before nNowMissionIndex advances, so the reward and toast belong to the
			// finished mission, not the next one.
			DefineStruct.SpecialMissionInfo SMI = DM.GetNowSpecialMissionData();
			int count = SMI.nMissionRewardValue;
			// A reward type not listed gives nothing, but the mission still advances.
			switch (SMI.eMissionRewardType)
			{
				case DefineEnum.SpecialMissionRewardType.Gold:					DM.StoreAndAchievAddGold(count);	break;
				case DefineEnum.SpecialMissionRewardType.MagicStone:			DM.AddMagicStone(count, false);	break;
				case DefineEnum.SpecialMissionRewardType.EquipWeaponMaterial:	DM.AddDropItem(0, count);	break;
				case DefineEnum.SpecialMissionRewardType.EquipArmorMaterial:	DM.AddDropItem(1, count);	break;
				case DefineEnum.SpecialMissionRewardType.EquipShieldMaterial:	DM.AddDropItem(2, count);	break;
				case DefineEnum.SpecialMissionRewardType.EquipHelmetMaterial:	DM.AddDropItem(3, count);	break;
				case DefineEnum.SpecialMissionRewardType.RuneS:					DM.AddRune(DefineEnum.RuneType.Speed, count);	break;
				case DefineEnum.SpecialMissionRewardType.RuneC:					DM.AddRune(DefineEnum.RuneType.Critical, count);	break;
				case DefineEnum.SpecialMissionRewardType.RuneE:					DM.AddRune(DefineEnum.RuneType.Escape, count);	break;
				case DefineEnum.SpecialMissionRewardType.RuneA:					DM.AddRune(DefineEnum.RuneType.Attack, count);	break;
				case DefineEnum.SpecialMissionRewardType.RuneH:					DM.AddRune(DefineEnum.RuneType.Heal, count);	break;
				case DefineEnum.SpecialMissionRewardType.BuffAutoHeal:			DM.UseBuffItem(DefineEnum.StoreBuffType.AutoHeal, count, false);	break;
				case DefineEnum.SpecialMissionRewardType.BuffAutoSwordAttack:	DM.UseBuffItem(DefineEnum.StoreBuffType.AutoSword, count, false);	break;
				case DefineEnum.SpecialMissionRewardType.BuffGameSpeed2X:		DM.UseBuffItem(DefineEnum.StoreBuffType.GameSpeed, count, false);	break;
				case DefineEnum.SpecialMissionRewardType.BuffGold2X:			DM.UseBuffItem(DefineEnum.StoreBuffType.Gold, count, false);	break;
			}
			PopupManager.instance.CreateMissionRewardToast(SMI);
			// Moving the index and zeroing progress starts the next mission; its two completion
			// flags and the mission new-mark are cleared too.
			DM.nNowMissionIndex++;
			DM.nNowMissionCompleteValue = 0;
			DM.CompleteMessageFlag = false;
			DM.CompleteSpecialMission50Flag = false;
			DM.SetNewButtonActive(DefineEnum.GameNewButtonUIType.MISSION, false);
			// Saved at once so the advanced index and the reward persist.
			DM.SaveDataFile();
		}
		// Always closes and plays the click sound, whether or not a reward was claimed.
		base.OkClick();
	}
}
