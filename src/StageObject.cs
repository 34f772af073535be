/*
 * One stage button of a world-map page (StageCell.StageObjects). StageInit gives it its stage
 * number; it shows the stage as cleared, current or locked, a select mark on the stage chosen for
 * the next play, and a reward mark while one of its stage missions can be claimed. A tap on an
 * open stage chooses it and shows its missions.
 */
using UnityEngine;
using HDSound;

public class StageObject : MonoBehaviour
{
	public int mStageIndex;

	public UILabel StageLabel;
	public GameObject ClearSprite;
	public GameObject NormalSprite;
	public GameObject LockSprite;
	public GameObject SelectClearSprite;
	public GameObject SelectNormalSprite;
	public GameObject RewardObject;

	public void StageInit(int index)
	{
		mStageIndex = index;
		StageLabel.text = index.ToString();
		StageRefresh(false);
	}

	// rewardFlag 가 true 이면 보상 표시만 갱신한다.
	public void StageRefresh(bool rewardFlag)
	{
		DataManager DM = DataManager.instance;
		bool bOpen = IsOpen();

		if (!rewardFlag)
		{
			ClearSprite.SetActive(bOpen && mStageIndex < DM.m_nLastPlayWave);
			NormalSprite.SetActive(bOpen && mStageIndex >= DM.m_nLastPlayWave);
			LockSprite.SetActive(!bOpen);
			SelectClearSprite.SetActive(DM.m_nSelectWave == mStageIndex && mStageIndex < DM.m_nLastPlayWave);
			SelectNormalSprite.SetActive(DM.m_nSelectWave == mStageIndex && mStageIndex >= DM.m_nLastPlayWave);
		}

		RewardObject.SetActive(bOpen && DM.GetPossibleRewardWaveFromIndex(mStageIndex));
	}

	public void StageClick()
	{
		DataManager DM = DataManager.instance;
		if (!IsOpen())
		{
			return;
		}

		SoundManager.instance.SoundPlay(eSound.ButtonClick);
		DM.m_nSelectWave = mStageIndex;
		DM.WorldMapStageRefresh(false);

		DM.GM.m_WaveCountLabel.text = DM.m_nSelectWave + "WAVE";
		DM.GM.WaveLabel.text = DM.GM.m_WaveCountLabel.text;
		DM.WorldMapStageMissionRefresh(mStageIndex);
	}

	bool IsOpen()
	{
		return mStageIndex <= DataManager.instance.m_nLastPlayWave && DataManager.instance.GetWorldMapStageInfo(mStageIndex - 1) != null;
	}
}
