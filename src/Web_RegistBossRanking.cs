/*
 * Sends the player's id and boss stage score to the boss ranking endpoint. When the reply has both
 * result and worldranking, it logs the rank and calls the callback with true. A -1 code or a reply
 * without result returns without calling the callback.
 */
using System;
using UnityEngine;
using System.Linq;

public class Web_RegistBossRanking : NetworkBase
{
	LanviRex.NetworkCallBack callback;
	public int nScore = 0;
	public String mNickName;

	public Web_RegistBossRanking(LanviRex.NetworkCallBack del)
	{
		callback = del;
	}
	
	public override string GetURL()
	{
		return CommonHeader.rURL + "boss";
	}
	
	public override string Request()
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		LitJson.JsonWriter writer = new LitJson.JsonWriter(sb);
		
		writer.WriteObjectStart();
		writer.WritePropertyName("uuid");
		writer.Write(DataManager.instance.UniqueID);
		writer.WritePropertyName("score");
		writer.Write(DataManager.instance.BossStageScore);
		writer.WriteObjectEnd();
		
		return sb.ToString();
	}
	
	public override void Receive(int nResultCode, string strResult, string strError)
	{
		Debug.Log("strResult : " + strResult);

		if (nResultCode == -1) return;

		LitJson.JsonData responseDatas = LitJson.JsonMapper.ToObject(strResult);

		if ((!responseDatas.Keys.Contains("result"))) {
			return;
		}
		int nResult = int.Parse (responseDatas ["result"].ToString ());

		if ((responseDatas.Keys.Contains("worldranking"))) {
			// The logged rank is worldranking plus one, so a value of 0 logs 1.
			Debug.Log ("d : " + (int.Parse(responseDatas["worldranking"].ToString()) + 1));
			if (callback != null) {
				callback (true);
			}
		}
	}
}
