/*
 * One achievement row (one AchievementConditionType): the current achievement of that chain, its
 * progress and reward, and a reward button once the count reaches the goal. Every row joins the
 * AchievementRefresh list of ListManager, which sets m_bRefreshFlag when the tab opens, and the
 * AchievementSolo list (rows in condition order), which flags a row when its count or claim
 * changes; the row redraws on its next LateUpdate.
 */
using UnityEngine;
using System.Collections.Generic;
using HDSound;
using HDTextLanguage;

public class AchievementCellObject : MonoBehaviour
{
	public DefineEnum.AchievementConditionType eConditionType;
	public bool m_bRefreshFlag = true;

	public UILabel NameLabel;
	public UILabel CountLabel;
	public UILabel RewardLabel;
	public UISprite RewardSprite;
	public GameObject RewardButton;
	public GameObject CompleteObject;

	private static List<AchievementCellObject> m_vCellList = new List<AchievementCellObject>();

	void Awake()
	{
		TextManager.instance.SetFont(NameLabel);
		TextManager.instance.SetFont(CountLabel);
		TextManager.instance.SetFont(RewardLabel);
	}

	void Start()
	{
		m_vCellList.Add(this);
		ListManager.GetInstance().addList(DefineEnum.ListViewType.AchievementRefresh, m_vCellList);
		ListManager.GetInstance().addList(DefineEnum.ListViewType.AchievementSolo, m_vCellList);
	}

	void OnDestroy()
	{
		m_vCellList.Remove(this);
	}

	void LateUpdate()
	{
		if (m_bRefreshFlag)
		{
			m_bRefreshFlag = false;
			CellUpdate();
		}
	}

	void CellUpdate()
	{
		DefineStruct.AchievementInfo info = DataManager.instance.m_vAchievementData[eConditionType];
		long nowCount = DataManager.instance.GetAchievementNowCount(eConditionType);
		if (nowCount > info.nRewardConditionCountMax)
		{
			nowCount = info.nRewardConditionCountMax;
		}

		NameLabel.text = TextManager.instance.GetText(info.strName);
		CountLabel.text = nowCount + "/" + info.nRewardConditionCountMax;
		RewardLabel.text = string.Format(CommonHeader.GoldFormat, info.nRewardCount);
		RewardSprite.spriteName = (info.eRewardType == DefineEnum.AchievementRewardType.MAGICSTONE) ? "ui_14" : "ui_12";

		RewardButton.SetActive(!info.bCompleteFlag && nowCount >= info.nRewardConditionCountMax);
		CompleteObject.SetActive(info.bCompleteFlag);
	}

	public void RewardButtonClick()
	{
		DefineStruct.AchievementInfo info = DataManager.instance.m_vAchievementData[eConditionType];
		if (info.bCompleteFlag || DataManager.instance.GetAchievementNowCount(eConditionType) < info.nRewardConditionCountMax)
		{
			return;
		}

		SoundManager.instance.SoundPlay(eSound.StageMissionGet);
		// 보석 보상은 GetAchievementReward 가 지급한다.
		if (info.eRewardType != DefineEnum.AchievementRewardType.MAGICSTONE)
		{
			DataManager.instance.StoreAndAchievAddGold(info.nRewardCount);
		}
		DataManager.instance.GetAchievementReward(eConditionType);
		CellUpdate();
	}
}
