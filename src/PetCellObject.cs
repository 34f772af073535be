/*
 * Upgrade part of a fairy (pet) cell: shows the fairy's level and the gold price of its next
 * level. UpgradeButtonClick, from a tap or repeated by PetStatupButtonAnim while the button is
 * held, buys that level when the fairy is owned, below its top level and the gold suffices, and
 * says so with FairyUpgradePopup.
 */
using UnityEngine;
using HDSound;

public class PetCellObject : MonoBehaviour
{
	public UILabel LevelLabel;
	public UILabel UpgradePriceLabel;
	public GameObject UpgradeButton;

	protected DefineEnum.FairyType m_eFairyType;
	protected DefineStruct.FairyInfo m_FairyInfo;

	public void UpgradeButtonClick()
	{
		DataManager DM = DataManager.instance;
		if (m_FairyInfo == null || m_FairyInfo.ePurchaseState == DefineEnum.FairyState.Purchase || !DM.GetFairyPossibleUpgrade(m_eFairyType, m_FairyInfo.nFairyIndex))
		{
			return;
		}

		int price = DM.GetFairyUpgradePrice(m_eFairyType, m_FairyInfo.nFairyIndex);
		if (DM.m_nGold >= price)
		{
			DM.UseGold(price);
			DM.LevelupFairy(m_eFairyType, m_FairyInfo.nFairyIndex);
			SoundManager.instance.SoundPlay(eSound.Sound_EquipLevelUp);
			// 누르고 있으면 되풀이되므로 강화 안내는 하나만 띄운다.
			if (!DormeBex.PopupManager.instance.IsActivePopup(DefineEnum.PopupType.FairyUpgradePopup))
			{
				DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.FairyUpgradePopup, DefineEnum.PopupAddType.Overlap);
			}
		}
		PetUpdate();
	}

	protected void PetUpdate()
	{
		DataManager DM = DataManager.instance;
		LevelLabel.text = "LV." + DM.GetFairyNowLevel(m_eFairyType, m_FairyInfo.nFairyIndex);

		if (m_FairyInfo.ePurchaseState != DefineEnum.FairyState.Purchase && DM.GetFairyPossibleUpgrade(m_eFairyType, m_FairyInfo.nFairyIndex))
		{
			UpgradeButton.SetActive(true);
			UpgradePriceLabel.text = string.Format(CommonHeader.GoldFormat, DM.GetFairyUpgradePrice(m_eFairyType, m_FairyInfo.nFairyIndex));
		}
		else
		{
			UpgradeButton.SetActive(false);
		}
	}
}
