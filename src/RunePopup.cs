/*
 * 룬 안내와 다섯 룬(RuneType 순서)의 레벨, 능력치, 모은 수/다음 레벨 비용. 모은 룬이 비용 이상이면
 * LevelUpClick(룬) 이 그만큼 써서 레벨을 올린다. 확인과 닫기는 닫는다 (MessagePopup).
 */
using UnityEngine;

public class RunePopup : MessagePopup {

	public UILabel[] RuneLevelLabels;
	public UILabel[] RuneCountLabels;
	public GameObject[] LevelUpButtons;

	protected override void InitializePopup()
	{
		base.InitializePopup();
		RuneUpdate();
	}

	/// <summary>
	/// Index i is cast to RuneType and also used for RuneCountLabels and LevelUpButtons, so all
	/// three arrays must follow the enum order and be at least as long as RuneLevelLabels.
	/// </summary>
	void RuneUpdate()
	{
		DataManager DM = DataManager.instance;
		for (int i = 0; i < RuneLevelLabels.Length; i++)
		{
			DefineEnum.RuneType eType = (DefineEnum.RuneType)i;
			DefineStruct.RuneInfo info = DM.m_vRuneInfoList[eType];
			DefineStruct.RuneData next;
			// The entry at the current level holds the cost of the next level; no entry means the
			// top level, shown with the max text.
			bool nextLevel = DM.GetRuneDataList(eType).TryGetValue(info.nRuneLevel, out next);

			RuneLevelLabels[i].text = "LV." + info.nRuneLevel + " +" + DM.GetRuneAbillityValue(eType, 0) + "%";
			RuneCountLabels[i].text = nextLevel ? info.nRuneCount + "/" + next.nCost : HDTextLanguage.TextManager.instance.GetText("SkillUpgradeMaxText");
			LevelUpButtons[i].SetActive(DM.isPossibleRuneLevelup(eType));
		}
	}

	public void LevelUpClick(DefineEnum.RuneType eType)
	{
		DataManager DM = DataManager.instance;
		if (DM.isPossibleRuneLevelup(eType))
		{
			DefineStruct.RuneInfo info = DM.m_vRuneInfoList[eType];
			// The cost is read before the level rises; raising the level first would charge the
			// next level's cost.
			info.nRuneCount -= DM.GetRuneDataList(eType)[info.nRuneLevel].nCost;
			info.nRuneLevel++;
			HDSound.SoundManager.instance.SoundPlay(HDSound.eSound.Sound_EquipLevelUp);
			DM.SaveDataFile();
		}
		// Runs even when the level-up is refused, so the panel is redrawn either way.
		RuneUpdate();
	}
}
