/*
 * 웨이브 중에 나타나는 보물상자 (Prefab/Object/Treasure). 누르면 보물상자 팝업을 열고 사라진다.
 */
using UnityEngine;
using HDSound;

public class TreasureObject : MonoBehaviour
{
	public void OnClick()
	{
		SoundManager.instance.SoundPlay(eSound.ButtonClick);
		DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.TreasurePopup, DefineEnum.PopupAddType.Overlap);
		Destroy(gameObject);
	}
}
