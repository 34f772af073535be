/*
 * Result of the store's rune draw: GambleMaterial picks one of the five runes and a count in the
 * current world boss's range for that rune (at least one), credits it and shows it; the OK
 * button closes the popup. Bought with powder (bPowder) the count is the range itself; bought
 * with magic stone it is ten times it, as the store's material draws are (1~5 for powder, 10~50
 * for magic stone).
 */
using UnityEngine;

public class RuneBuyPopup : DormeBex.PopupBase
{
	public UILabel TextLabel;
	public UILabel OkLabel;
	public UISprite RuneSprite;

	// RuneType(Speed, Critical, Escape, Attack, Heal)의 스프라이트 번호.
	private int[] RuneSpriteNumber = { 1, 5, 2, 3, 4 };

	protected override void InitializePopup()
	{
		m_MeObject = gameObject;

		SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);

		HDTextLanguage.TextManager.instance.SetFont(TextLabel);
		HDTextLanguage.TextManager.instance.SetFont(OkLabel);
		OkLabel.text = HDTextLanguage.TextManager.instance.GetText("Common_Okay");
	}

	public void GambleMaterial(bool bPowder)
	{
		DefineStruct.WorldBossMonsterInfo info = DataManager.instance.vWorldBossMonsterInfo[Mathf.CeilToInt(DataManager.instance.m_nLastPlayWave / 100f) - 1];
		DefineEnum.RuneType eType = (DefineEnum.RuneType)Random.Range(0, 5);

		DefineStruct.MinMaxRange range = info.SRune;
		switch (eType)
		{
			case DefineEnum.RuneType.Critical:	range = info.CRune;	break;
			case DefineEnum.RuneType.Escape:	range = info.ERune;	break;
			case DefineEnum.RuneType.Attack:	range = info.ARune;	break;
			case DefineEnum.RuneType.Heal:		range = info.HRune;	break;
		}

		// 값을 치른 뽑기라 표의 범위가 0 부터여도 적어도 하나는 준다.
		int count = Random.Range(Mathf.Max(range.Min, 1), range.Max + 1) * (bPowder ? 1 : 10);
		DataManager.instance.AddRune(eType, count);

		RuneSprite.spriteName = "ui_runic_" + RuneSpriteNumber[(int)eType];
		TextLabel.text = count + " " + HDTextLanguage.TextManager.instance.GetText("MissionRewardGetText");
	}
}
