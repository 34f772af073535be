/*
 * One of the three missions of the chosen world-map stage (GameMain.StageMissionObjects): clear
 * the stage a number of times for a reward. StageMissionInit(slot, stage key of
 * m_vStageInfoList) shows the clear count against the goal; the reward button pays the reward
 * once the goal is reached, and only once.
 */
using UnityEngine;
using HDSound;

public class StageMissionObject : MonoBehaviour
{
	public UISprite MissionBackgroundSprite;
	public UILabel CountLabel;
	public UILabel RewardLabel;
	public UISprite RewardSprite;
	public GameObject RewardButton;
	public GameObject CompleteObject;

	private int m_nSlot;
	private int m_nStage;
	private DefineStruct.StageInfo m_StageInfo;

	public void StageMissionInit(int slot, int stage)
	{
		m_nSlot = slot;
		m_nStage = stage;
		m_StageInfo = DataManager.instance.GetWorldMapStageInfo(stage);

		int clearCount = Mathf.Min(m_StageInfo.nStageClearCount, m_StageInfo.StageRewardCondition[slot]);
		CountLabel.text = clearCount + "/" + m_StageInfo.StageRewardCondition[slot];
		RewardLabel.text = string.Format(CommonHeader.GoldFormat, m_StageInfo.StageRewardValue[slot]);
		RewardSprite.spriteName = (m_StageInfo.StageRewardType[slot] == DefineEnum.StageRewardType.MagicStone) ? "ui_14" : "ui_12";

		RewardButton.SetActive(!m_StageInfo.StageRewardFlag[slot] && m_StageInfo.nStageClearCount >= m_StageInfo.StageRewardCondition[slot]);
		CompleteObject.SetActive(m_StageInfo.StageRewardFlag[slot]);
	}

	public void RewardButtonClick()
	{
		if (m_StageInfo.StageRewardFlag[m_nSlot] || m_StageInfo.nStageClearCount < m_StageInfo.StageRewardCondition[m_nSlot])
		{
			return;
		}

		m_StageInfo.StageRewardFlag[m_nSlot] = true;
		switch (m_StageInfo.StageRewardType[m_nSlot])
		{
			case DefineEnum.StageRewardType.Gold:
				DataManager.instance.StoreAndAchievAddGold(m_StageInfo.StageRewardValue[m_nSlot]);
				break;
			case DefineEnum.StageRewardType.MagicStone:
				DataManager.instance.AddMagicStone(m_StageInfo.StageRewardValue[m_nSlot], false);
				break;
		}
		SoundManager.instance.SoundPlay(eSound.StageMissionGet);

		DataManager.instance.WorldMapStageRefresh(true);
		DataManager.instance.SaveDataFile();
		StageMissionInit(m_nSlot, m_nStage);
	}
}
