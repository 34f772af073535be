/*
 * One fairy of the skill tab's fairy list (SkillTabScript tab 2): its name and skill, a buy
 * button priced in magic stone while it is not owned, a use button while it is owned and not in
 * use (which says so with FairyChangePopup), an in-use mark, and the level upgrade of
 * PetCellObject. ListManager calls CellUpdate whenever fairies or money change.
 */
using UnityEngine;
using HDSound;
using HDTextLanguage;

public class FairyCellObject : PetCellObject
{
	public UILabel NameLabel;
	public UILabel TextLabel;
	public UILabel PriceLabel;
	public GameObject BuyButton;
	public GameObject UseButton;
	public GameObject UseSprite;

	private int m_nIndex;

	void Awake()
	{
		TextManager.instance.SetFont(NameLabel);
		TextManager.instance.SetFont(TextLabel);
		TextManager.instance.SetFont(PriceLabel);
		TextManager.instance.SetFont(LevelLabel);
		TextManager.instance.SetFont(UpgradePriceLabel);
	}

	public void DataSetting(DefineEnum.FairyType type, int index)
	{
		m_eFairyType = type;
		m_nIndex = index;
		m_FairyInfo = (type == DefineEnum.FairyType.Attaker) ? DataManager.instance.vAttackerFairyInfo[index] : DataManager.instance.vHealerFairyInfo[index];

		NameLabel.text = TextManager.instance.GetText(m_FairyInfo.strName);
		TextLabel.text = TextManager.instance.GetText(m_FairyInfo.strSkillComment);
		PriceLabel.text = string.Format(CommonHeader.GoldFormat, m_FairyInfo.nFairyPrice);

		CellUpdate();
	}

	public void CellUpdate()
	{
		BuyButton.SetActive(m_FairyInfo.ePurchaseState == DefineEnum.FairyState.Purchase);
		UseButton.SetActive(m_FairyInfo.ePurchaseState == DefineEnum.FairyState.Open);
		UseSprite.SetActive(m_FairyInfo.ePurchaseState == DefineEnum.FairyState.Use);
		PetUpdate();
	}

	public void BuyButtonClick()
	{
		SoundManager.instance.SoundPlay(eSound.ButtonClick);
		if (DataManager.instance.m_nMagicStone >= m_FairyInfo.nFairyPrice)
		{
			DataManager.instance.UseMagicStone(m_FairyInfo.nFairyPrice);
			DataManager.instance.FairyBuy(m_eFairyType, m_nIndex);
		}
		else
		{
			DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.GotoStorePopup, DefineEnum.PopupAddType.Overlap);
		}
	}

	public void UseButtonClick()
	{
		SoundManager.instance.SoundPlay(eSound.ButtonClick);
		DataManager.instance.FairyChange(m_eFairyType, m_nIndex);
		DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.FairyChangePopup, DefineEnum.PopupAddType.Overlap);
	}
}
