/*
 * A store row for one item bought with the magic powder currency: it shows the item and, on a buy
 * click, deducts the price and grants the item. Awake sets fonts on the labels and the fixed
 * powder caption. Init stores the StoreInfo and fills the title, price, icon and description. For
 * three ad-style package types, the description is formatted with amounts derived from the last
 * played wave. GiveProduct recomputes those same amounts when the purchase happens, so the granted
 * amount matches the one shown if the wave has not changed since Init.
 */
using System.Text;

using UnityEngine;

public class StorePowderCellObject : UIReuseScrollViewCell
{
    /// <summary>
    /// Set by Init and read by BuyButtonClick and GiveProduct; price type, package type, price and
    /// reward value all come from here, so Init must run before the buy button is used.
    /// </summary>
    public DefineStruct.StoreInfo m_StoreData;   //Cell 데이터

    public UILabel	PriceLabel;					//가격라벨
	public UILabel	TextLabel;					//상품정보텍스트
	public UILabel	ProductLabel;				//상품정보라벨
	public UISprite	ProductSprite;				//상품아이콘
	public UISprite	BackgroundSprite;			//배경스프라이트
	public UISprite	ProductBackgroundSprite;    //상품 배경 스프라이트
	public UISprite	BonusSprite;                //보석라벨배경스프라이트
	public UILabel  BonusPercentLabel;          //보너스 퍼센트라벨
	public UILabel  PowderLabel;			    //보석라벨

	private int LastWaveRefresh = 0;            //마지막지역 리프레쉬용도
	/// <summary>
	/// Holds the gold figure computed in Init for GoldGamble rows; GiveProduct computes its own
	/// local value instead of reading this.
	/// </summary>
	private int Gold;                           //광고금화양
	private StringBuilder sb;

	private string Korean = "₩1,000";
	void Awake()
	{
		sb = new StringBuilder();

		HDTextLanguage.TextManager.instance.SetFont( PriceLabel );
		HDTextLanguage.TextManager.instance.SetFont( TextLabel );
		HDTextLanguage.TextManager.instance.SetFont( ProductLabel );
		HDTextLanguage.TextManager.instance.SetFont( BonusPercentLabel );
		HDTextLanguage.TextManager.instance.SetFont( PowderLabel );

		// Uses the same text key as the second store tab's label.
		PowderLabel.text = HDTextLanguage.TextManager.instance.GetText( "MenuName06" );
	}

	/// <summary>
	/// Fills every visible field from info; calling it again on the same cell overwrites the
	/// previous data.
	/// </summary>
	public void Init( DefineStruct.StoreInfo info )
	{
		m_StoreData = info;   //캐시정보
		ProductLabel.text = HDTextLanguage.TextManager.instance.GetText( m_StoreData.strTitle );
		// Shown as the integer's default string, e.g. 1500 shows as 1500, with no currency sign.
		PriceLabel.text = m_StoreData.nPrice.ToString( );

		//보석 UI 설정
		switch( info.eStoreMenuType )
		{
			// Only the Powder menu type sets the icon, e.g. nNumber 2 gives "ui_cash_9"; other
			// types keep the prefab's sprite.
			case DefineEnum.StoreMenuType.Powder:
				//보석상품스프라이트
				this.ProductSprite.spriteName = "ui_cash_" + (info.nNumber + 7);
				break;
		}

		//패키지상품 가격세팅
		switch(m_StoreData.ePackageProductType)
		{
			case DefineEnum.PackageProductType.EquipmentMaterialGamble: //재료광고
				// The float casts keep the division from truncating before the ceiling, e.g. wave
				// 250 with a WorldGap of 100 gives ceil(2.5) = 3, so the text gets 3 and 15.
				int equipmentGambleCount = Mathf.CeilToInt(((float)DataManager.instance.m_nLastPlayWave / (float)CommonHeader.WorldGap));
				TextLabel.text = string.Format( HDTextLanguage.TextManager.instance.GetText( m_StoreData.strComment ), 1 * equipmentGambleCount, 5 * equipmentGambleCount );
				break;
			case DefineEnum.PackageProductType.BossTicket: //보스티켓광고
				// For example, wave 150 gives ceil(1.5) + 1 = 3, so index 1 is read and the count
				// is 20% of its ticket need, truncated. This needs m_nLastPlayWave of at least 1,
				// or the index becomes negative.
				int worldCount = Mathf.CeilToInt(DataManager.instance.m_nLastPlayWave / 100f) + 1;
				int TicketCount = (int)(DataManager.instance.vWorldBossMonsterInfo[worldCount - 2].nNeedTicketValue * 0.2f);
				TextLabel.text = string.Format( HDTextLanguage.TextManager.instance.GetText( m_StoreData.strComment ), TicketCount );
				break;
			case DefineEnum.PackageProductType.GoldGamble:		//골드광고
				// Same formula GiveProduct uses for the GoldGamble grant, e.g. 3 worlds times
				// StoreAdDefaultBuyGold.
				Gold = Mathf.CeilToInt(((float)DataManager.instance.m_nLastPlayWave / (float)CommonHeader.WorldGap)) * CommonHeader.StoreAdDefaultBuyGold;
				TextLabel.text = string.Format( HDTextLanguage.TextManager.instance.GetText( m_StoreData.strComment ), Gold );
				break;
			// Other types show the comment text without format arguments.
			default:
				TextLabel.text = HDTextLanguage.TextManager.instance.GetText( m_StoreData.strComment );
				break;
		}
	}

	void LateUpdate()
	{
	}

    public override void UpdateData(IReuseCellData CellData) 
    {

    }

	public void PurchaseDelegator( Purchaser.IAPProduct product, bool succeed )
	{
	}

    //스토어구매버튼 클릭
	public void BuyButtonClick()
	{
		// The click sound plays even when nothing is bought.
		HDSound.SoundManager.instance.SoundPlay( HDSound.eSound.ButtonClick );
		// Only the Powder price type is handled; any other price type does nothing after the
		// sound.
		switch( m_StoreData.eStorePriceType )
		{
			case DefineEnum.StorePriceType.Powder:
				// Uses >=, so a balance exactly equal to the price is enough.
				if( DataManager.instance.m_nMagicPowder >= m_StoreData.nPrice ) //가격보다 보유가 더 많으면
				{
					HDSound.SoundManager.instance.SoundPlay( HDSound.eSound.StageMissionGet );
					// The price is deducted before the product is granted.
					DataManager.instance.UseMagicPowder( m_StoreData.nPrice );
					GiveProduct();
				}
				else
				{
					// Nothing is deducted on this path.
					DormeBex.PopupManager.instance.CreateTextPopup( HDTextLanguage.TextManager.instance.GetText( "Popup_StorePurchasingUnavailableText" ), DefineEnum.PopupAddType.Overlap );
				}
				break;
		}
	}
	//구매시 컨텐츠 지급
	void GiveProduct()
	{
		// Most cases show the shared success popup and then grant nRewardValue. BossTicket shows
		// its own count popup, and the gamble types open a popup instead. A package type with no
		// case here grants nothing after the price is already taken.
		switch(m_StoreData.ePackageProductType)
		{
			case DefineEnum.PackageProductType.Gold://보유골드 직접지급
				DormeBex.PopupManager.instance.CreateTextPopup( HDTextLanguage.TextManager.instance.GetText("Common_BuySuccess"), DefineEnum.PopupAddType.Overlap );
				DataManager.instance.StoreAndAchievAddGold(m_StoreData.nRewardValue);
				break;
			case DefineEnum.PackageProductType.MagicStone: //흑요석 지급
				DormeBex.PopupManager.instance.CreateTextPopup( HDTextLanguage.TextManager.instance.GetText("Common_BuySuccess"), DefineEnum.PopupAddType.Overlap );
				DataManager.instance.AddMagicStone(m_StoreData.nRewardValue,true);
				break;
			case DefineEnum.PackageProductType.EquipWeapon:		//타격 장비 픽업
				DormeBex.PopupManager.instance.CreateTextPopup( HDTextLanguage.TextManager.instance.GetText("Common_BuySuccess"), DefineEnum.PopupAddType.Overlap );
				// The first AddDropItem argument runs 0 to 3 across the EquipWeapon, EquipArmor,
				// EquipShield and EquipHelmet cases.
				DataManager.instance.AddDropItem(0,m_StoreData.nRewardValue);
				break;
			case DefineEnum.PackageProductType.EquipArmor:		//방어 장비 픽업
				DormeBex.PopupManager.instance.CreateTextPopup( HDTextLanguage.TextManager.instance.GetText("Common_BuySuccess"), DefineEnum.PopupAddType.Overlap );
				DataManager.instance.AddDropItem(1,m_StoreData.nRewardValue);
				break;
			case DefineEnum.PackageProductType.EquipShield:		//치명타 장비 픽업
				DormeBex.PopupManager.instance.CreateTextPopup( HDTextLanguage.TextManager.instance.GetText("Common_BuySuccess"), DefineEnum.PopupAddType.Overlap );
				DataManager.instance.AddDropItem(2,m_StoreData.nRewardValue);
				break;
			case DefineEnum.PackageProductType.EquipHelmet://체력 장비 픽업
				DormeBex.PopupManager.instance.CreateTextPopup( HDTextLanguage.TextManager.instance.GetText("Common_BuySuccess"), DefineEnum.PopupAddType.Overlap );
				DataManager.instance.AddDropItem(3,m_StoreData.nRewardValue); 
				break;
			case DefineEnum.PackageProductType.GameSpeedBuff:	//게임 속도 버프 지급
				DormeBex.PopupManager.instance.CreateTextPopup( HDTextLanguage.TextManager.instance.GetText("Common_BuySuccess"), DefineEnum.PopupAddType.Overlap );
				// The three buff cases differ only in the StoreBuffType passed; each passes
				// nRewardValue and false.
				DataManager.instance.UseBuffItem(DefineEnum.StoreBuffType.GameSpeed,m_StoreData.nRewardValue,false); 
				break;
			case DefineEnum.PackageProductType.GoldBuff://골드 버프 지급
				DormeBex.PopupManager.instance.CreateTextPopup( HDTextLanguage.TextManager.instance.GetText("Common_BuySuccess"), DefineEnum.PopupAddType.Overlap );
				DataManager.instance.UseBuffItem(DefineEnum.StoreBuffType.Gold,m_StoreData.nRewardValue,false); 
				break;
			case DefineEnum.PackageProductType.AutoFairyAttackBuff://페어리 타격 버프 지급
				DormeBex.PopupManager.instance.CreateTextPopup( HDTextLanguage.TextManager.instance.GetText("Common_BuySuccess"), DefineEnum.PopupAddType.Overlap );
				DataManager.instance.UseBuffItem(DefineEnum.StoreBuffType.AutoSword,m_StoreData.nRewardValue,false); 
				break;
			case DefineEnum.PackageProductType.AutoFairyHealBuff://페어리 회복 버프 지급
				DormeBex.PopupManager.instance.CreateTextPopup( HDTextLanguage.TextManager.instance.GetText("Common_BuySuccess"), DefineEnum.PopupAddType.Overlap );
				DataManager.instance.UseBuffItem(DefineEnum.StoreBuffType.AutoHeal,m_StoreData.nRewardValue,false); 
				break;
			case DefineEnum.PackageProductType.AttackFairy://전투 페어리 지급
				DormeBex.PopupManager.instance.CreateTextPopup( HDTextLanguage.TextManager.instance.GetText("Common_BuySuccess"), DefineEnum.PopupAddType.Overlap );
				// The two fairy cases differ only in FairyType.
				DataManager.instance.FairyBuy(DefineEnum.FairyType.Attaker,m_StoreData.nRewardValue); 
				break;
			case DefineEnum.PackageProductType.HealFairy://회복 페어리 지급
				DormeBex.PopupManager.instance.CreateTextPopup( HDTextLanguage.TextManager.instance.GetText("Common_BuySuccess"), DefineEnum.PopupAddType.Overlap );
				DataManager.instance.FairyBuy(DefineEnum.FairyType.Healer,m_StoreData.nRewardValue); 
				break;
			case DefineEnum.PackageProductType.BossTicket:		//보스 입장권 지급
				// Same formula as Init's description, so the popup and the granted ticket count
				// match what the row displayed.
				int worldCount = Mathf.CeilToInt(DataManager.instance.m_nLastPlayWave / 100f) + 1;
				int TicketCount = (int)(DataManager.instance.vWorldBossMonsterInfo[worldCount - 2].nNeedTicketValue * 0.2f);
				DormeBex.PopupManager.instance.CreateTextPopup( string.Format( HDTextLanguage.TextManager.instance.GetText( "BuyTicketText" ), TicketCount ), DefineEnum.PopupAddType.Overlap );
				DataManager.instance.AddTicket(TicketCount,true);
				break;
			case DefineEnum.PackageProductType.EmergencyEscapeTicket:	//긴급 탈출권 지급
				DormeBex.PopupManager.instance.CreateTextPopup( HDTextLanguage.TextManager.instance.GetText("Common_BuySuccess"), DefineEnum.PopupAddType.Overlap );
				// Always grants one ticket regardless of nRewardValue, then calls the refresh.
				DataManager.instance.AddEmergencyEscapeTicket(1);
				DataManager.instance.EmergencyEscapeRefesh();
				break;
			case DefineEnum.PackageProductType.RuneGamble://룬조각 뽑기
				// The rune draw is handed to the popup rather than granted here.
				GameObject runePopupObj = DormeBex.PopupManager.instance.CreatePopup( DefineEnum.PopupType.RuneBuyPopup, DefineEnum.PopupAddType.Overlap );
				runePopupObj.GetComponent<RuneBuyPopup>().GambleMaterial( true );
				break;
			case DefineEnum.PackageProductType.EquipmentMaterialGamble://재료 뽑기
				GameObject materialPopupObj = DormeBex.PopupManager.instance.CreatePopup( DefineEnum.PopupType.EquipmentMaterialPopup, DefineEnum.PopupAddType.Overlap );
				//팝업에 표시되는 재료의개수
				int equipmentGambleCount = Mathf.CeilToInt(((float)DataManager.instance.m_nLastPlayWave / (float)CommonHeader.WorldGap));
				materialPopupObj.GetComponent<EquipmentMaterialPopup>().GambleMaterial(1 * equipmentGambleCount, 5 * equipmentGambleCount );
				break;
			case DefineEnum.PackageProductType.GoldGamble://골드 뽑기
				// Recomputed into locals rather than read from the Gold field set in Init.
				int Worldcount = Mathf.CeilToInt(((float)DataManager.instance.m_nLastPlayWave / (float)CommonHeader.WorldGap));
				int GoldCount = Worldcount * CommonHeader.StoreAdDefaultBuyGold;
				GameObject goldPopupObj = DormeBex.PopupManager.instance.CreatePopup( DefineEnum.PopupType.GoldBuyPopup, DefineEnum.PopupAddType.Overlap );
				//팝업에 표시될 골드
				goldPopupObj.GetComponent<GoldBuyPopup>().GambleSetting(GoldCount );
				break;
		}
	}
}
