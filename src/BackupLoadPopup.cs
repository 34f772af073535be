/*
 * 백업 불러오기 (PreferencesPopup2.BackupClick). 확인은 다음 읽기가 백업 파일을 읽게 하고
 * (DataManager.m_bBackupFileLoadFlag) 언어 바꾸기처럼 게임을 다시 시작한다.
 */
using UnityEngine.SceneManagement;

public class BackupLoadPopup : MessagePopup {

	public override void OkClick()
	{
		DataManager.instance.m_bBackupFileLoadFlag = true;
		SceneManager.LoadScene("Logo");
	}
}
