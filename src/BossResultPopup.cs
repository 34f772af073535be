/*
 * 보스 스테이지 결과 (GameMain 보스 Result). 점수를 보여 주고, 닫히면 보통 게임으로 돌아간다.
 */
using HDTextLanguage;

public class BossResultPopup : MessagePopup {

	protected override void InitializePopup(){
		base.InitializePopup();
		DataManager DM = DataManager.instance;
		TextLabel.text = string.Format(TextManager.instance.GetText(DM.BossClearFlag ? "BossResultClearText" : "BossResultFailText"), string.Format(CommonHeader.GoldFormat, DM.BossStageScore));
		DeleteDelegate = new CloseDelegate(DeleteMethod);
	}

	public void DeleteMethod()
	{
		DataManager.instance.StartGameMode(DefineEnum.GameMode.Single);
	}
}
