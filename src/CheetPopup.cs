/*
 * 치트 버튼 묶음: 버튼들은 GameMain 의 디버그 버튼(GameMoney1000Button ...)을 부른다. 확인과 닫기는 닫는다 (MessagePopup).
 */
public class CheetPopup : MessagePopup {
}
