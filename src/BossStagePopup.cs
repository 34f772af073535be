/*
 * 보스 스테이지 (GameMain.ClickBossStageButton). 확인은 보스 티켓 한 장을 써서 보스 웨이브로 간다.
 * 티켓이 없으면 알리기만 한다.
 */
using DormeBex;
using HDTextLanguage;

public class BossStagePopup : MessagePopup {

	protected override void InitializePopup(){
		base.InitializePopup();
		TextLabel.text = string.Format(TextLabel.text, DataManager.instance.BossTicket);
	}

	public override void OkClick()
	{
		DataManager DM = DataManager.instance;
		if (DM.BossTicket <= 0)
		{
			PopupManager.instance.CreateToast(TextManager.instance.GetText("BossTicketLackText"));
			return;
		}
		base.OkClick();
		DM.UseTicket(1);
		DM.GoBossWave(DM.m_nLastPlayWave);
	}
}
