/*
 * One equipment slot of the equipment tab (lists EquipmentAll and EquipmentItemRefresh): the item
 * worn in that slot, its bonus, and the materials of the slot against what the next item needs.
 * The upgrade button spends the materials and moves to the next item, as
 * DataManager.EquipmentAutoUpgrade does; short of materials it offers EquipAdPopup.
 */
using UnityEngine;
using HDSound;
using HDTextLanguage;

public class EquipmentCellObject : CellBase
{
	public DefineEnum.EquipmentType eEquipType;

	public UILabel NameLabel;
	public UILabel LevelLabel;
	public UILabel AbilityLabel;
	public UILabel MaterialCountLabel;
	public UISprite EquipSprite;
	public GameObject UpgradeButton;
	public GameObject LevelUpCompleteSprite;

	private DataManager DM;

	void Start()
	{
		DM = DataManager.instance;
		TextManager.instance.SetFont(NameLabel);
		TextManager.instance.SetFont(MaterialCountLabel);
		NameLabel.text = TextManager.instance.GetText("ItemName" + ((int)eEquipType + 1));
		CellUpdate();
	}

	public override void UpdateData(int refreshType)
	{
		CellUpdate();
	}

	void CellUpdate()
	{
		int index = (int)eEquipType;
		DefineStruct.EquipmentData data = DM.GetEquipToIndex(index);
		bool possible = DM.isEquipUpgradePossible(eEquipType, 0);

		EquipSprite.spriteName = data.nImageIndex;
		LevelLabel.text = "LV." + (data.nTypeIndex + 1);
		AbilityLabel.text = string.Format("+{0}%", DM.GetEquipAbility(index) * 100f);
		MaterialCountLabel.text = possible ? DM.GetDroptItemCount(index) + "/" + data.nMaterialNeedCount : TextManager.instance.GetText("SkillUpgradeMaxText");

		UpgradeButton.SetActive(possible);
		LevelUpCompleteSprite.SetActive(!possible);
	}

	public void UpgradeButtonClick()
	{
		int index = (int)eEquipType;
		if (!DM.isEquipUpgradePossible(eEquipType, 0))
		{
			return;
		}

		int need = DM.GetEquipToIndex(index).nMaterialNeedCount;
		if (DM.GetDroptItemCount(index) >= need)
		{
			SoundManager.instance.SoundPlay(eSound.Sound_EquipLevelUp);
			DM.UseItem(index, need);
			DM.UpgradeEquip(eEquipType, 0);
			DM.UpAddAchievementCount(DefineEnum.AchievementConditionType.BuyEquipment);
			DM.GameHeroDataInit();
			ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.EquipmentAll);
		}
		else
		{
			GameObject popup = DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.EquipAdPopup, DefineEnum.PopupAddType.Overlap);
			popup.GetComponent<EquipAdPopup>().eEquipType = eEquipType;
		}
	}
}
