/*
 * Signs the app in with the server. Request sends the app name, OS, version, id, push token and a
 * country code, and Receive acts on the numeric result. Result 1 stores a market URL and opens an
 * update popup. Result 0 saves any changed server uuid and may set the purchase flag. bSignFlag is
 * set on every path except result 1, including the -1 failure.
 */
using UnityEngine;
using System;
using DormeBex;

public class Web_RegistPushToken : NetworkBase
{
	LanviRex.NetworkCallBack callback;
	public int nScore = 0;
	public Web_RegistPushToken(LanviRex.NetworkCallBack del)
	{
		callback = del;
	}
	
	public override string GetURL()
	{
		// Reading DefaultURL through the instance creates a NetworkManager if none exists yet.
		return LanviRex.NetworkManager.instance.DefaultURL + "sign/sign";
	}
	
	public override string Request()
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		LitJson.JsonWriter writer = new LitJson.JsonWriter(stringBuilder);
		
		writer.WriteObjectStart();
		
		writer.WritePropertyName("app");
		writer.Write("zombieshooter");
		
		writer.WritePropertyName("os");
		writer.Write("and");
		
		writer.WritePropertyName("AppVersion");	
		writer.Write(CommonHeader.GetInstance().GameVersion);
		
		if(!String.IsNullOrEmpty(DataManager.instance.UniqueID))
		{	
			writer.WritePropertyName("uuid");
			writer.Write(Util.instance.GetUniqueID());
		}
		
		writer.WritePropertyName("token");
		// The token key is always present and holds an empty string when no token is stored.
		if(string.IsNullOrEmpty(DataManager.instance.m_strToken))
			writer.Write(string.Empty);
		else
			writer.Write(DataManager.instance.m_strToken);

		// An explicit country code takes precedence. Otherwise the enum is mapped, and any enum
		// value without a case leaves the country key out.
		if(!string.IsNullOrEmpty(DataManager.instance.mCountryCode))
		{
			writer.WritePropertyName("country");
			writer.Write(DataManager.instance.mCountryCode);
		}
		else
		{
			switch(DataManager.instance.m_eCountryCode)
			{
			// KR is sent as "ko", while the other cases send their own letters in lowercase.
			case DefineEnum.HDCountryCode.KR:
				writer.WritePropertyName("country");
				writer.Write("ko");
				break;
			case DefineEnum.HDCountryCode.CN:
				writer.WritePropertyName("country");
				writer.Write("cn");
				break;
			case DefineEnum.HDCountryCode.ES:
				writer.WritePropertyName("country");
				writer.Write("es");
				break;
			case DefineEnum.HDCountryCode.FR:
				writer.WritePropertyName("country");
				writer.Write("fr");
				break;
			case DefineEnum.HDCountryCode.JP:
				writer.WritePropertyName("country");
				writer.Write("jp");
				break;
			case DefineEnum.HDCountryCode.TW:
				writer.WritePropertyName("country");
				writer.Write("tw");
				break;
			case DefineEnum.HDCountryCode.US:
				writer.WritePropertyName("country");
				writer.Write("us");
				break;
			}
		}
			
		
		writer.WriteObjectEnd();
		
		return stringBuilder.ToString();
		
	}
	
	public override void Receive(int nResultCode, string strResult, string strError)
	{
		if (nResultCode == -1) 
		{
			DataManager.instance.bSignFlag = true;
			return;
		}
		
		LitJson.JsonData responseDatas = LitJson.JsonMapper.ToObject(strResult);
		
		int nResult = int.Parse(responseDatas["result"].ToString());
		
		if(nResult == 1)
		{
			// 최신버전이 아니므로 업데이트 유도 // 팝업으로
			DataManager.instance.marketURL = responseDatas["marketURL"].ToString();
			DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.AppUpdatePopup, DefineEnum.PopupAddType.Overlap);
		}
		else if(nResult == 0)
		{
			DataManager.instance.bSignFlag = true;
			
			if(responseDatas.Keys.Contains("uuid"))
			{
				// The local id is replaced when it is empty or differs from the server's. Setting
				// the key and calling Save persists the new value immediately.
				if(string.IsNullOrEmpty(DataManager.instance.UniqueID) || DataManager.instance.UniqueID.Equals(responseDatas["uuid"].ToString()) == false)
				{
					DataManager.instance.UniqueID = responseDatas["uuid"].ToString();
					
					PlayerPrefs.DeleteKey("UUID");
					PlayerPrefs.SetString("UUID", DataManager.instance.UniqueID);
					PlayerPrefs.Save();
				}
			}
			
			// 게임 아이템 구매 정보 갱신
			if(responseDatas.Keys.Contains("purchased"))
			{
				// Only a value of 1 sets PurchaseFlag, and no path here clears it.
				if(int.Parse(responseDatas["purchased"].ToString()) == 1)
				{
					DataManager.instance.PurchaseFlag = true;
				}
			}

		}
		else
		{
			DataManager.instance.bSignFlag = true;
		}
		
	}
}
