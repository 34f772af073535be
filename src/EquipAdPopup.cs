/*
 * 광고로 장비 재료를 받는 안내. 확인과 닫기는 닫는다 (MessagePopup).
 */
public class EquipAdPopup : MessagePopup {
}
