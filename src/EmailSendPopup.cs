/*
 * 개발자에게 메일 보내기 안내. 확인과 닫기는 닫는다 (MessagePopup).
 */
public class EmailSendPopup : MessagePopup {
}
