/*
 * 부활 권유: 영웅이 쓰러지고 페어리 부활이 없을 때 HeroObject 가 연다. 떠 있는 동안 패배는 기다린다.
 * 광고, 보석, 무료 버튼은 GameMain 의 부활을 부르고, 되살아나면 (광고는 보러 가면) 닫는다.
 * 확인과 닫기는 부활 없이 닫는다 (MessagePopup).
 */
public class ContinuePopup : MessagePopup {

	public void AdRevivalClick()
	{
		DataManager.instance.GM.RevivalToAdWatchButtonClick();
		ClosePopup();
	}

	public void MagicStoneRevivalClick()
	{
		DataManager.instance.GM.RevivalToMagicStoneButtonClick();
		CloseIfRevived();
	}

	public void FreeRevivalClick()
	{
		DataManager.instance.GM.FreeRevival();
		CloseIfRevived();
	}

	void CloseIfRevived()
	{
		if (DataManager.instance.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DIE)
		{
			ClosePopup();
		}
	}
}
