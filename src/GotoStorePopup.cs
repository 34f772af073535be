/*
 * 흑요석이 모자랄 때 (스킬, 드론, 페어리, 부활). 확인은 닫고 상점을 연다.
 */
public class GotoStorePopup : MessagePopup {

	public override void OkClick()
	{
		base.OkClick();
		DataManager.instance.GM.ClickStoreButton();
	}
}
