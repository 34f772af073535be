/*
 * Claims today's connect reward for this uuid (GameMain.ClickConnetReward). The server answers
 * the magic stones it grants once a day; they are credited with a toast, and the busy indicator
 * that the click turned on goes off.
 */
using UnityEngine;
using System.Linq;

public class Web_GetAutoReward : NetworkBase
{
	public override string GetURL()
	{
		return LanviRex.NetworkManager.instance.DefaultURL + "reward/get";
	}

	public override string Request()
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		LitJson.JsonWriter writer = new LitJson.JsonWriter(sb);
		writer.WriteObjectStart();
		writer.WritePropertyName("uuid");
		writer.Write(DataManager.instance.UniqueID);
		writer.WriteObjectEnd();
		return sb.ToString();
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
