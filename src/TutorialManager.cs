/*
 * 튜토리얼 단계 진행. startTutorial 이 단계를 시작해 안내 문구("Tutorial_Step<단계>")를 띄우고, 그 단계의
 * 행동(플레이 시작, 응급 탈출, 탭 누르기)에서 GameMain 이 endTutorial 을 부른다. DataManager.m_nTutorialProgress 는
 * 마친 단계의 다음 번호라서, 다시 켰을 때 GameMain 이 그 번호로 이어서 시작한다 (16 이상이면 끝).
 * 7, 8, 14 단계는 업그레이드를 해 보라고 골드를 주므로, 이어서 시작할 때 GameMain 이 그만큼 먼저 뺀다.
 */
using UnityEngine;
using System.Collections;
using DormeBex;

public class TutorialManager : MonoBehaviour
{
	private static TutorialManager _instance;
	public static TutorialManager instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<TutorialManager>();
				if (_instance == null)
				{
					GameObject go = new GameObject("TutorialManager");
					DontDestroyOnLoad(go);
					_instance = go.AddComponent<TutorialManager>();
				}
			}
			return _instance;
		}
	}

	public bool TutorialFlag = false;		// 단계 진행 중.
	private int m_nStep = 0;

	public void startTutorial(int index)
	{
		m_nStep = index;
		TutorialFlag = true;
		switch (index)
		{
		case 7:		DataManager.instance.StoreAndAchievAddGold(5000); break;
		case 8:		DataManager.instance.StoreAndAchievAddGold(2000); break;
		case 14:	DataManager.instance.StoreAndAchievAddGold(10000); break;
		}
		PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("Tutorial_Step" + index));
	}

	public void endTutorial()
	{
		if (!TutorialFlag)
		{
			return;
		}
		TutorialFlag = false;
		if (DataManager.instance.m_nTutorialProgress <= m_nStep)
		{
			DataManager.instance.m_nTutorialProgress = m_nStep + 1;
		}
		// 3 단계(체력 경고)는 게임을 멈춘 채 응급 탈출을 기다린다.
		if (m_nStep == 3)
		{
			DataManager.instance.GamePause(false);
		}
	}

	public void WaitNextStartTutorial(float delay, int index)
	{
		StartCoroutine(WaitNextStartProcess(delay, index));
	}

	IEnumerator WaitNextStartProcess(float delay, int index)
	{
		yield return new WaitForSeconds(delay);
		startTutorial(index);
	}

	// 캐릭터 탭의 업그레이드 안내.
	public void MoveCharacter()
	{
		startTutorial(8);
	}

	// 장비 탭의 업그레이드 안내.
	public void MoveEquipment()
	{
		startTutorial(14);
	}
}
