/*
 * 보물상자 (TreasureObject.OnClick). 열면 마지막 웨이브의 골드만큼 보물 코인이 쏟아진다.
 */
public class TreasurePopup : MessagePopup {

	private int m_nGold;

	protected override void InitializePopup(){
		base.InitializePopup();
		// Read once at open and reused by OkClick, so the coins spawned match the amount shown.
		m_nGold = DataManager.instance.GetLastWaveTotalGold();
		// The label's current text serves as the format string, with the formatted gold filling
		// its {0}.
		TextLabel.text = string.Format(TextLabel.text, string.Format(CommonHeader.GoldFormat, m_nGold));
	}

	public override void OkClick()
	{
		DataManager DM = DataManager.instance;
		DM.TreasureCreateCoin(DM.HeroManager[0].transform.localPosition, m_nGold, 0);
		DM.UpAddAchievementCount(DefineEnum.AchievementConditionType.GetTreasureBox);
		base.OkClick();
	}
}
