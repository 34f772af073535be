/*
 * 인앱 결제 결과를 받아 산 상품을 지급한다. 상점 셀은 결제 전에 SetPurchaseDelegate 로 Purchaser 의 결과를
 * 이곳에 연결하고 m_bNowBuyFlag 를 켠다. 캐쉬 상점 상품(Data/Store)은 StoreCellObject, 패키지(Data/Package)는
 * StorePackageCellObject 가 정한 상품 번호로 찾는다.
 */
using UnityEngine;
using DefineEnum;
using DormeBex;

namespace HDStore
{
	public class StoreManager
	{
		static StoreManager pInstance = null;
		public static StoreManager instance
		{
			get
			{
				if (pInstance == null)
				{
					pInstance = new StoreManager();
				}
				return pInstance;
			}
		}

		/// <summary>
		/// Set by store cells before payment; every result, success or not, clears it.
		/// </summary>
		public bool m_bNowBuyFlag = false;		// 결제창이 떠 있는 중.

		/// <summary>
		/// Replaces any earlier handler on Purchaser, so from then on results come only here.
		/// </summary>
		public void SetPurchaseDelegate()
		{
			Purchaser.Instance.PurchaseResult = new Purchaser.PurchaseResultDelegator(PurchaseDelegator);
		}

		public void PurchaseDelegator(Purchaser.IAPProduct product, bool succeed)
		{
			// The flag and indicator are reset before the success check, so a failed or cancelled
			// payment also releases the buy state.
			m_bNowBuyFlag = false;
			Indicator.instance.SetIndicator(false);
			if (!succeed)
			{
				return;
			}

			DataManager DM = DataManager.instance;
			// bGiven ends both searches at the first match. One purchase is credited once, and the
			// package table is skipped when a cash row matched.
			bool bGiven = false;
			// 캐쉬 상점: 6, 7 번 상품은 버프 패키지, 나머지는 nNumber 가 상품 번호.
			for (int i = 0; i < DM.vStoreCashInfo.Count && !bGiven; ++i)
			{
				DefineStruct.StoreInfo info = DM.vStoreCashInfo[i];
				// Only rows priced in real money can match a purchase.
				if (info.eStorePriceType != StorePriceType.Money)
				{
					continue;
				}
				// Indices 6 and 7 match fixed buff package products. Every other row compares
				// nNumber with the product's enum value, e.g. nNumber 3 matches the product whose
				// value is 3.
				if ((info.nIndex == 6 && product == Purchaser.IAPProduct.PACKAGE_BUFF01)
					|| (info.nIndex == 7 && product == Purchaser.IAPProduct.PACKAGE_BUFF02)
					|| (info.nIndex != 6 && info.nIndex != 7 && info.nNumber == (int)product))
				{
					GiveProduct(info.ePackageProductType, info.nRewardValue);
					bGiven = true;
				}
			}
			// 패키지: 상품 번호 = 6 + nPackageIndex.
			for (int i = 0; i < DM.vPackageProductData.Count && !bGiven; ++i)
			{
				// A package with nPackageIndex 2 matches product value 8, and every item inside it
				// is credited.
				if (DM.vPackageProductData[i].nPackageIndex + 6 == (int)product)
				{
					for (int j = 0; j < DM.vPackageProductData[i].PackageProductInfo.Count; ++j)
					{
						GiveProduct(DM.vPackageProductData[i].PackageProductInfo[j].eProductType, DM.vPackageProductData[i].PackageProductInfo[j].eProductValue);
					}
					bGiven = true;
				}
			}

			// The popup and save run after both searches, whatever they found.
			PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("Common_BuySuccess"));
			DM.SaveDataFile();
		}

		/// <summary>
		/// Maps a product type to the DataManager call that credits it. Equip types pass slots 0–3
		/// (weapon, armor, shield, helmet) to AddDropItem, fairy types use value as the fairy
		/// index, and an unlisted type credits nothing.
		/// </summary>
		void GiveProduct(PackageProductType type, int value)
		{
			DataManager DM = DataManager.instance;
			switch (type)
			{
			case PackageProductType.Gold:					DM.StoreAndAchievAddGold(value); break;
			case PackageProductType.MagicStone:				DM.AddMagicStone(value, true); break;
			case PackageProductType.EquipWeapon:			DM.AddDropItem(0, value); break;
			case PackageProductType.EquipArmor:				DM.AddDropItem(1, value); break;
			case PackageProductType.EquipShield:			DM.AddDropItem(2, value); break;
			case PackageProductType.EquipHelmet:			DM.AddDropItem(3, value); break;
			case PackageProductType.GameSpeedBuff:			DM.UseBuffItem(StoreBuffType.GameSpeed, value); break;
			case PackageProductType.GoldBuff:				DM.UseBuffItem(StoreBuffType.Gold, value); break;
			case PackageProductType.AutoFairyAttackBuff:	DM.UseBuffItem(StoreBuffType.AutoSword, value); break;
			case PackageProductType.AutoFairyHealBuff:		DM.UseBuffItem(StoreBuffType.AutoHeal, value); break;
			case PackageProductType.AttackFairy:			DM.FairyBuy(FairyType.Attaker, value); break;
			case PackageProductType.HealFairy:				DM.FairyBuy(FairyType.Healer, value); break;
			case PackageProductType.BossTicket:				DM.AddTicket(value); break;
			case PackageProductType.EmergencyEscapeTicket:
				DM.AddEmergencyEscapeTicket(value);
				DM.EmergencyEscapeRefesh();
				break;
			}
		}
	}
}
