/*
 * 부활 안내 (여는 곳은 코드에 없다; 부활은 GameMain.RevivalToAdWatchButtonClick, RevivalToMagicStoneButtonClick). 확인과 닫기는 닫는다 (MessagePopup).
 */
public class ContinuePopup : MessagePopup {
}
