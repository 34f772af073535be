/*
 * 환경 설정: 배경음, 효과음, 푸시 알림 켜고 끄기. 바뀐 값은 저장한다.
 */
using HDTextLanguage;
using HDSound;

public class PreferencesPopup : MessagePopup {

	public UILabel BGMLabel;
	public UILabel SoundLabel;
	public UILabel PushLabel;

	protected override void InitializePopup(){
		base.InitializePopup();
		TextManager.instance.SetFont(BGMLabel);
		TextManager.instance.SetFont(SoundLabel);
		TextManager.instance.SetFont(PushLabel);
		SwitchLabelSetting();
	}

	/// <summary>
	/// Rebuilds all three labels from the DataManager flags, each as the setting name, a space,
	/// then the On or Off text, so every click handler calls it right after flipping its flag to
	/// keep the text in step.
	/// </summary>
	private void SwitchLabelSetting()
	{
		DataManager DM = DataManager.instance;
		BGMLabel.text = TextManager.instance.GetText("Preferences_BGM") + " " + TextManager.instance.GetText(DM.m_bBGMFlag ? "Preferences_On" : "Preferences_Off");
		SoundLabel.text = TextManager.instance.GetText("Preferences_Sound") + " " + TextManager.instance.GetText(DM.m_bSoundFlag ? "Preferences_On" : "Preferences_Off");
		PushLabel.text = TextManager.instance.GetText("Preferences_Push") + " " + TextManager.instance.GetText(DM.m_bPushNotificationFlag ? "Preferences_On" : "Preferences_Off");
	}

	public void BGMClick()
	{
		DataManager DM = DataManager.instance;
		DM.m_bBGMFlag = !DM.m_bBGMFlag;
		// Turning music off stops the current track; turning it on picks the track by game state,
		// GamePlayBGM at 0.9 during PLAY and LobbyBGM at 0.5 in any other state.
		if (!DM.m_bBGMFlag)
		{
			SoundManager.instance.StopBGM();
		}
		else if (DM.m_eGameState == DefineEnum.GameState.PLAY)
		{
			SoundManager.instance.PlayBGM(eSound.GamePlayBGM, 0.9f);
		}
		else
		{
			SoundManager.instance.PlayBGM(eSound.LobbyBGM, 0.5f);
		}
		SwitchLabelSetting();
		// Saves after the label update so the flipped flag persists.
		DataManager.instance.SaveDataFile();
	}

	public void SoundClick()
	{
		DataManager.instance.m_bSoundFlag = !DataManager.instance.m_bSoundFlag;
		SoundManager.instance.SoundPlay(eSound.ButtonClick);
		SwitchLabelSetting();
		DataManager.instance.SaveDataFile();
	}

	public void PushClick()
	{
		// Only the stored flag changes here; this popup does not schedule or cancel any
		// notification itself.
		DataManager.instance.m_bPushNotificationFlag = !DataManager.instance.m_bPushNotificationFlag;
		SwitchLabelSetting();
		DataManager.instance.SaveDataFile();
	}
}
