/*
 * Builds a JSON log of the player's progress from DataManager. It covers app and version, ids,
 * last wave, hero stat levels, equipment, skill levels, play counts, play time, total purchases
 * and drone levels. Request resets the two play counters right after writing them, so each built
 * request reports only the counts gathered since the previous build. Receive parses the result
 * field only when the code is not -1.
 */
using UnityEngine;
using System;

public class Web_Log : NetworkBase
{
	LanviRex.NetworkCallBack callback;
	public int nScore = 0;

	public Web_Log(LanviRex.NetworkCallBack del)
	{
		callback = del;
	}

	public override string GetURL()
	{
		return "https://log.studio.example/prod/log";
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

		// The uuid key is written only when DataManager.UniqueID is non-empty, but its value comes
		// from Util.GetUniqueID.
		if(!String.IsNullOrEmpty(DataManager.instance.UniqueID))
		{	
			writer.WritePropertyName("uuid");
			writer.Write(Util.instance.GetUniqueID());
		}

		writer.WritePropertyName("CloudID");
		writer.Write(EvriRen.CloudSaveManager.GetAccessId());

		writer.WritePropertyName("ClearWave");
		writer.Write(DataManager.instance.m_nLastPlayWave);
		
		writer.WritePropertyName("CharStat");
		// These arrays are positional, so reordering the writes changes what each slot means.
		writer.WriteArrayStart();
		writer.Write(DataManager.instance.m_nHeroAttLevel);
		writer.Write(DataManager.instance.m_nHeroDefLevel);
		writer.Write(DataManager.instance.m_nHeroCriticalLevel);
		writer.Write(DataManager.instance.m_nHeroSwordLevel);
		writer.Write(DataManager.instance.m_nHeroHpLevel);
		writer.Write(DataManager.instance.m_nHeroRecoveryLevel);
		writer.WriteArrayEnd();

		writer.WritePropertyName("EquipStat");
		writer.WriteArrayStart();
		writer.Write(DataManager.instance.m_vEquipStorage[DefineEnum.EquipmentType.Weapon]);
		writer.Write(DataManager.instance.m_vEquipStorage[DefineEnum.EquipmentType.Armor]);
		writer.Write(DataManager.instance.m_vEquipStorage[DefineEnum.EquipmentType.Shield]);
		writer.Write(DataManager.instance.m_vEquipStorage[DefineEnum.EquipmentType.Helmet]);
		writer.WriteArrayEnd();

		writer.WritePropertyName("SkillStat");
		writer.WriteArrayStart();
		writer.Write(DataManager.instance.m_vHeroSkillData[0].nSkillLevel);
		writer.Write(DataManager.instance.m_vHeroSkillData[1].nSkillLevel);
		writer.Write(DataManager.instance.m_vHeroSkillData[2].nSkillLevel);
		writer.Write(DataManager.instance.m_vHeroSkillData[3].nSkillLevel);
		writer.WriteArrayEnd();

		writer.WritePropertyName("StageTotalPlayCount");
		writer.Write(DataManager.instance.nStageClearBeforePlayCount);
		// Because of this reset, building Request twice for one send would report 0 the second
		// time.
		DataManager.instance.nStageClearBeforePlayCount = 0;

		writer.WritePropertyName("BossStagePlayCount");
		writer.Write(DataManager.instance.BossStagePlayCount);
		DataManager.instance.BossStagePlayCount = 0;

		writer.WritePropertyName("StageFailedCount");
		// Reads the stage two below the last wave, so a last wave of 5 reads stage info 3.
		writer.Write(DataManager.instance.GetWorldMapStageInfo(DataManager.instance.m_nLastPlayWave - 2).nStageFailedCount);

		writer.WritePropertyName("TotalPlayTime");
		// The long cast drops any fractional part.
		writer.Write((long)DataManager.instance.TotalPlayTime);

		writer.WritePropertyName("TotalBuyMoney");
		writer.Write(DataManager.instance.GetTotalBuyPrice());
		
		writer.WritePropertyName("DroneStat");
		writer.WriteArrayStart();
		// Drone entries are looked up by casting 0 to Count-1 to MiniDroneType, so the keys must
		// run consecutively from 0.
		for(int i=0; i< DataManager.instance.m_vDroneInfoList.Count; ++i)
		{
			writer.Write(DataManager.instance.m_vDroneInfoList[(DefineEnum.MiniDroneType)i].nDroneLevel);
		}
		writer.WriteArrayEnd();

		writer.WriteObjectEnd();

		return stringBuilder.ToString();
	}

	public override void Receive(int nResultCode, string strResult, string strError)
	{
		if (nResultCode != -1)
		{
			LitJson.JsonData responseDatas = LitJson.JsonMapper.ToObject(strResult);
			int nResult = int.Parse(responseDatas["result"].ToString());
		}
	}
}
