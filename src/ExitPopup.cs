/*
 * 나가기 확인 (게임 중 뒤로 가기, 팝업이 없을 때). 확인은 게임을 끝내고, 닫으면 멈춘 게임을 다시 움직인다.
 */
using UnityEngine;

public class ExitPopup : MessagePopup {

	protected override void InitializePopup(){
		base.InitializePopup();
		DeleteDelegate = new CloseDelegate(DeleteMethod);
	}

	public void DeleteMethod()
	{
		DataManager.instance.GamePause(false);
	}

	public override void OkClick()
	{
		Application.Quit();
	}
}
