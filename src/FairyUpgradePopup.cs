/*
 * 페어리 강화 안내. 확인과 닫기는 닫는다 (MessagePopup).
 */
public class FairyUpgradePopup : MessagePopup {
}
