/*
 * Claims today's connect reward for this uuid (GameMain.ClickConnetReward). The server answers
 * the magic stones it grants once a day; they are credited with a toast, and the busy indicator
 * that the click turned on goes off.
 */
using UnityEngine;
using System.Linq;

// 보내는 내용(uuid)은 보상 확인과 같다.
public class Web_GetAutoReward : Web_AutoReward
{
	public override string GetURL()
	{
		return LanviRex.NetworkManager.instance.DefaultURL + "reward/get";
	}

	public override void Receive(int nResultCode, string strResult, string strError)
	{
		Indicator.instance.SetIndicator(false);
		if (nResultCode == -1) return;

		LitJson.JsonData responseDatas = LitJson.JsonMapper.ToObject(strResult);
		if (!responseDatas.Keys.Contains("result") || int.Parse(responseDatas["result"].ToString()) != 0)
		{
			return;
		}

		int reward = int.Parse(responseDatas["magicstone"].ToString());
		DataManager.instance.AddMagicStone(reward, false);
		DataManager.instance.SaveDataFile();
		DormeBex.PopupManager.instance.CreateToast(reward + " " + HDTextLanguage.TextManager.instance.GetText("MissionRewardGetText"));
	}
}
