/*
 * Fills the hero stat panel. Each stat gets a base value line and a bonus line, and the panel adds
 * a story-completion percentage. Start loads the localized format strings and then paints, and
 * UpdateData with 0 repaints with current DataManager values.
 */
using UnityEngine;

public class EquiplCharacterStat : CellBase {

	/// <summary>
	/// Needs at least 12 labels. Even slots hold a base stat and the odd slot after it holds that
	/// stat's bonus.
	/// </summary>
	public UILabel [] StatLabelList;
	DataManager DM;
	public UILabel StoryCompleteAccPercentLabel;
	public UILabel NameLabel;
	public UILabel StoryCompleteRewardTextLabel;
	public UILabel AttackTextLabel;
    public UILabel DefTextLabel;
    private string att;
    private string swordatt;
    private string cri;
    private string hp;
    private string def;
    private string heal;

    private string equipmentString;

    private string criString;
    private string accString;

    /// <summary>
    /// Groups thousands and appends a percent sign. For example, 12345 becomes "12,345%".
    /// </summary>
    private string StoryCompleteString = "{0:#,##0}%";

    // Use this for initialization
    void Start () {
        DM = DataManager.instance;
        att = HDTextLanguage.TextManager.instance.GetText("CharacterInfo_AttackAbility");
        swordatt = HDTextLanguage.TextManager.instance.GetText("CharacterInfo_BlessAbility");
        cri = HDTextLanguage.TextManager.instance.GetText("CharacterInfo_CriticalAbility");
        hp = HDTextLanguage.TextManager.instance.GetText("CharacterInfo_HpAbility");
        def = HDTextLanguage.TextManager.instance.GetText("CharacterInfo_DefAbility");
        heal = HDTextLanguage.TextManager.instance.GetText("CharacterInfo_RecoveryAbility");

        equipmentString = HDTextLanguage.TextManager.instance.GetText("CharacterInfo_Equip");

        criString = HDTextLanguage.TextManager.instance.GetText("CharacterInfo_CriticalEquip");
        accString = HDTextLanguage.TextManager.instance.GetText("CharacterInfo_Acc");

        // Runs after all format strings are loaded, because CellUpdate formats with them.
        CellUpdate();
        NameLabel.text = HDTextLanguage.TextManager.instance.GetText("CharacterInfo_Name");
        StoryCompleteRewardTextLabel.text = HDTextLanguage.TextManager.instance.GetText("CharacterInfo_MapRewardMent");
        AttackTextLabel.text = HDTextLanguage.TextManager.instance.GetText("CharacterInfo_AttackText");
        DefTextLabel.text = HDTextLanguage.TextManager.instance.GetText("CharacterInfo_DefText");


        HDTextLanguage.TextManager.instance.SetFont(StoryCompleteAccPercentLabel);
        HDTextLanguage.TextManager.instance.SetFont(NameLabel);

        HDTextLanguage.TextManager.instance.SetFont(StoryCompleteRewardTextLabel);
        HDTextLanguage.TextManager.instance.SetFont(AttackTextLabel);
        HDTextLanguage.TextManager.instance.SetFont(DefTextLabel);

        for (int i = 0; i < StatLabelList.Length; ++i)
        {
            HDTextLanguage.TextManager.instance.SetFont(StatLabelList[i]);
        }
	}

	/// <summary>
	/// Only 0 repaints the stats. 1 and other values leave the panel unchanged.
	/// </summary>
	public override void UpdateData(int refreshType)
	{
        switch (refreshType)
        {
            case 0:
                CellUpdate();
                break;
            case 1:

                break;
        }
    }

	public void CellUpdate ()
	{
		// Fetches DataManager here too, because UpdateData can call this before Start has set DM.
		if( DM == null )
		{
			DM = DataManager.instance;
        }
        StatLabelList[0].text = string.Format(att, DM.GetHeroStatToLevel(DefineEnum.HeroStatType.Att));
        // Equipment bonus is the base stat times GetEquipAbility(0), truncated to a whole number.
        // For example, 1000 × 0.15 gives 150.
        StatLabelList[1].text = string.Format(equipmentString, (long)(DM.GetHeroStatToLevel(DefineEnum.HeroStatType.Att) * DM.GetEquipAbility(0)));


        StatLabelList[2].text = string.Format(swordatt, DM.GetHeroStatToLevel(DefineEnum.HeroStatType.SwordAtt));
        // This bonus multiplies by the value of the Attaker fairy, while the heal bonus below uses
        // the Healer fairy. Both read FairyAbilityType.AddHeal10Percent.
        StatLabelList[3].text = string.Format(accString, DM.GetHeroStatToLevel(DefineEnum.HeroStatType.SwordAtt) * DM.GetFairyAbility(DefineEnum.FairyType.Attaker,DefineEnum.FairyAbilityType.AddHeal10Percent));

        // Critical uses the overload with no stat type. Its bonus line shows GetEquipAbility(3)
        // directly, not multiplied by the stat.
        StatLabelList[4].text = string.Format(cri, DM.GetHeroStatToLevel() );
        StatLabelList[5].text = string.Format(criString, DM.GetEquipAbility(3) );

        StatLabelList[6].text = string.Format(hp, DM.GetHeroStatToLevel(DefineEnum.HeroStatType.Hp) );
        StatLabelList[7].text = string.Format(equipmentString, (long)(DM.GetHeroStatToLevel(DefineEnum.HeroStatType.Hp) * DM.GetEquipAbility(1)) );


        StatLabelList[8].text = string.Format(def, DM.GetHeroStatToLevel(DefineEnum.HeroStatType.Def) );
        StatLabelList[9].text = string.Format(equipmentString, (long)(DM.GetHeroStatToLevel(DefineEnum.HeroStatType.Def) * DM.GetEquipAbility(2)) );


        StatLabelList[10].text = string.Format(heal, DM.GetHeroStatToLevel(DefineEnum.HeroStatType.Heal) );
        StatLabelList[11].text = string.Format(accString, DM.GetHeroStatToLevel(DefineEnum.HeroStatType.Heal)* DM.GetFairyAbility(DefineEnum.FairyType.Healer, DefineEnum.FairyAbilityType.AddHeal10Percent) );


        // Reads DataManager.instance directly, not the cached DM.
        StoryCompleteAccPercentLabel.text = string.Format(StoryCompleteString, DataManager.instance.StoryGoldBonus());

	}
}
