/*
 * 구글 플레이 게임 연동: 리더보드 점수와 클라우드 저장. m_bLoginFlag 는 구글 플레이 게임에 로그인 되어 있을 때만
 * 켜지고, 그 전에는 점수도 스냅샷도 올리지 않는다.
 */
using UnityEngine;
using System.IO;
using DormeBex;

namespace HDSocial
{
	public class SocialManager
	{
		static SocialManager pInstance = null;
		public static SocialManager instance
		{
			get
			{
				if (pInstance == null)
				{
					pInstance = new SocialManager();
				}
				return pInstance;
			}
		}

		public bool m_bLoginFlag { get { return GooglePlayManager.Instance.player != null; } }

		public void SetLeaderBoardScore(string leaderboardId, int score)
		{
			if (m_bLoginFlag)
			{
				GooglePlayManager.Instance.SubmitScoreById(leaderboardId, score);
			}
		}

		// 지금 게임을 저장하고, 로그인 되어 있으면 저장 파일을 새 스냅샷으로 올린 뒤 저장 팝업을 닫는다.
		public void ActionNewGameSaveRequest()
		{
			DataManager.instance.SaveDataFile();
			if (m_bLoginFlag)
			{
				byte[] data = File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "SaveData.Data"));
				GooglePlaySavedGamesManager.Instance.CreateNewSnapshot("SaveData", CommonHeader.GetInstance().GameVersion, null, data, (long)DataManager.instance.TotalPlayTime);
			}
			PopupManager.instance.DeleteSelectPopup(DefineEnum.PopupType.SaveDataPopup);
		}
	}
}
