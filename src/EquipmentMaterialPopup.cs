/*
 * Result of the store's equipment material draw: GambleMaterial picks one of the four materials
 * (weapon, armor, shield, helmet) and a count from min to max, credits it and shows it; the OK
 * button closes the popup.
 */
using UnityEngine;

public class EquipmentMaterialPopup : DormeBex.PopupBase
{
	public UILabel TextLabel;
	public UILabel OkLabel;
	public UISprite MaterialSprite;

	// 재료 인덱스(무기, 갑옷, 방패, 투구)의 스프라이트 번호.
	private int[] MaterialSpriteNumber = { 7, 8, 10, 9 };

	protected override void InitializePopup()
	{
		m_MeObject = gameObject;

		SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);

		HDTextLanguage.TextManager.instance.SetFont(TextLabel);
		HDTextLanguage.TextManager.instance.SetFont(OkLabel);
		OkLabel.text = HDTextLanguage.TextManager.instance.GetText("Common_Okay");
	}

	public void GambleMaterial(int min, int max)
	{
		int index = Random.Range(0, 4);
		int count = Random.Range(min, max + 1);

		DataManager.instance.AddDropItem(index, count);

		MaterialSprite.spriteName = "ui_itemupgrade_" + MaterialSpriteNumber[index];
		TextLabel.text = count + " " + HDTextLanguage.TextManager.instance.GetText("MissionRewardGetText");
	}
}
