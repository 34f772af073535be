/*
 * Asks the game server at start whether today's connect reward is still to be had for this uuid;
 * if so, sets DataManager.mTodayRewardFlag and shows GameMain's connect reward button.
 */
using UnityEngine;
using System.Linq;

public class Web_AutoReward : NetworkBase
{
	public override string GetURL()
	{
		return LanviRex.NetworkManager.instance.DefaultURL + "reward/check";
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
		if (nResultCode == -1) return;

		LitJson.JsonData responseDatas = LitJson.JsonMapper.ToObject(strResult);
		if (!responseDatas.Keys.Contains("result"))
		{
			return;
		}

		// result 0: 오늘 보상을 받을 수 있음
		if (int.Parse(responseDatas["result"].ToString()) == 0)
		{
			DataManager.instance.mTodayRewardFlag = true;
			DataManager.instance.GM.ConnectButtonObject.SetActive(true);
		}
	}
}
