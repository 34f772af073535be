/*
 * 부활 안내: 버튼들은 GameMain.RevivalToAdWatchButtonClick / RevivalToMagicStoneButtonClick 을 부른다. 확인과 닫기는 닫는다 (MessagePopup).
 */
public class ContinuePopup : MessagePopup {
}
