/*
 * 쿠폰 입력 (쿠폰 표는 암호화되어 있어 여기서는 열고 닫기만 한다). 확인과 닫기는 닫는다 (MessagePopup).
 */
public class CouponPopup : MessagePopup {
}
