/*
 * 페어리 바꾸기 안내. 확인과 닫기는 닫는다 (MessagePopup).
 */
public class FairyChangePopup : MessagePopup {
}
