/*
 * Fills the manager's lists and keyed collections from packed binary tables loaded with
 * Resources.Load, and sets the save folders once the Android plugin reports internal storage.
 * Every table has the same layout: a 32-bit row count, then rows of little-endian 32-bit integers
 * and strings stored as a 16-bit byte count followed by that many UTF-8 bytes. Each reader must
 * consume every field of a row in file order, even ones it discards, or all later rows shift and
 * decode as garbage. Reading past the end of a table throws EndOfStreamException.
 */
using UnityEngine;
using System.IO;
using System.Text;
using LitJson;

public partial class DataManager : MonoBehaviour
{
	
	public void ReadAchievementTitleData()
	{
		TextAsset file;
		file = ( TextAsset )Resources.Load( "Data/Title" );
		// The reader wraps the asset's byte array in memory, so parsing touches no file system. A
		// missing asset leaves file null, and file.bytes then throws before anything is read.
		BinaryReader br = new BinaryReader( new MemoryStream( file.bytes ) );
		int nDataCount = br.ReadInt32();
	
		var encoding = new System.Text.UTF8Encoding( true );
		// A count of zero or less skips the loop and leaves the list unchanged. Rows are appended,
		// so calling a reader twice duplicates its entries.
		for ( int i = 0; i < nDataCount; ++i ) {
			DefineStruct.AchievementTitleInfo Data;
			Data = new DefineStruct.AchievementTitleInfo();
			Data.nIndex = br.ReadInt32();									
			Data.nNeedAchievementCount = br.ReadInt32();									
			
			// The byte count is signed. A negative value makes ReadBytes throw
			// ArgumentOutOfRangeException, and zero yields an empty string.
			short nTextSize = br.ReadInt16();
			Data.strText = encoding.GetString( br.ReadBytes( nTextSize ) );
			
			vAchievementTitleInfo.Add( Data );												
		}

		br.Close();
	}
	
	public void ReadStoryData()
	{
		TextAsset file = (TextAsset)Resources.Load("Data/Map_Change");
		BinaryReader br = new BinaryReader(new MemoryStream(file.bytes) );
		int nDataCount = br.ReadInt32();
		
		var encoding = new System.Text.UTF8Encoding(true);
		for ( int i = 0; i < nDataCount; ++i ) 
		{
			DefineStruct.StoryInfo Data = new DefineStruct.StoryInfo();
			Data.nIndex = br.ReadInt32();				
			// The file always holds exactly five wanted indices per chapter, so the array size and
			// the five reads must change together.
			Data.nWantedIndex = new int[5];
			Data.nWantedIndex[0] = br.ReadInt32();				
			Data.nWantedIndex[1] = br.ReadInt32();	
			Data.nWantedIndex[2] = br.ReadInt32();	
			Data.nWantedIndex[3] = br.ReadInt32();	
			Data.nWantedIndex[4] = br.ReadInt32();	
			Data.nWantedMaxCount = br.ReadInt32();	
			Data.nBonusGold = br.ReadInt32();	
			Data.nScenarioIndex = br.ReadInt32();	
			// Completion is runtime progress, so it starts false here.
			Data.bCompleteFlag = false; 
			
			// The four texts are stored back to back in this order: title, talk, quest,
			// progression. The portrait integer follows them.
			short nTitleSize = br.ReadInt16();
			Data.strTitleText = encoding.GetString( br.ReadBytes( nTitleSize ) );
			
			short nTalkSize = br.ReadInt16();
			Data.strText = encoding.GetString( br.ReadBytes( nTalkSize ) );
			
			short nTextSize = br.ReadInt16();
			Data.strQuestText = encoding.GetString( br.ReadBytes( nTextSize ) );
			
			short nProgressionSize = br.ReadInt16();
			Data.strProgression = encoding.GetString( br.ReadBytes( nProgressionSize ) );
			
			Data.nPortrait = br.ReadInt32();	
			
			vStoryInfo.Add( Data );												
		}
		br.Close();
	}
	
	public void ReadSkillData()
	{
		TextAsset file;
		file = (TextAsset)Resources.Load("Data/Skill_Des");
		BinaryReader br = new BinaryReader(new MemoryStream(file.bytes) );
		int nDataCount = br.ReadInt32();
		
		var encoding = new System.Text.UTF8Encoding(true);
		for ( int i = 0; i < nDataCount; ++i ) {
			DefineStruct.HeroSkillInfo Data;
			Data = new DefineStruct.HeroSkillInfo();
			// A skill row holds an index and a type, then four strings in the order name,
			// description, next-level text and unlock text, then the unlock type and unlock
			// condition.
			Data.nSkillIndex = br.ReadInt32();	
			Data.nType = br.ReadInt32();
			short nTitleSize = br.ReadInt16();
			Data.strSkillName = encoding.GetString(br.ReadBytes(nTitleSize));
			
			short nTalkSize = br.ReadInt16();
			Data.strSkillText = encoding.GetString(br.ReadBytes(nTalkSize));

			short nTextSize = br.ReadInt16();
			Data.strSkillNextText = encoding.GetString(br.ReadBytes( nTextSize ));

			short nProgressionSize = br.ReadInt16();
			Data.strSkillUnlockText = encoding.GetString(br.ReadBytes( nProgressionSize ));
			
			Data.nSkillUnlockType = br.ReadInt32();
			Data.nSkillUnlockCondition = br.ReadInt32();
			
			vHeroSkillInfo.Add( Data );
			
			// Each skill gets a matching runtime entry in m_vHeroSkillData that carries only the
			// index. Both lists therefore grow in step and share positions.
			DefineStruct.HeroSkillData data = new DefineStruct.HeroSkillData();
			data.nIndex = Data.nSkillIndex;
			m_vHeroSkillData.Add(data);
		}
		
		br.Close();
	}

	public void ReadSkillUpgradeData()
	{
		TextAsset file;	
		file = (TextAsset)Resources.Load("Data/Skill_Upgrade");
		BinaryReader br = new BinaryReader(new MemoryStream(file.bytes) );	
		int nDataCount = br.ReadInt32();
		
		for(int i=0;i<nDataCount;i++){
			DefineStruct.HeroSkillUpgradeInfo Data;
			Data	= new DefineStruct.HeroSkillUpgradeInfo();		
			Data.nIndex			= br.ReadInt32();
			Data.nSkillIndex	= br.ReadInt32();	
			Data.nSkillLevel	= br.ReadInt32();	
			Data.nSkillUpCost		= br.ReadInt32();
			// Fractional values are stored as integers in thousandths. A stored 1500 becomes 1.5f
			// and 250 becomes 0.25f, and the same scaling applies everywhere below.
			Data.nSkillAbility = br.ReadInt32() * 0.001f;
			
			// A later row for the same skill overwrites an earlier one, so this holds the level of
			// the last row read for that skill. It equals the highest level only if the table
			// lists each skill's levels in ascending order.
			SkillUpgradeMax[Data.nSkillIndex] = Data.nSkillLevel;

			vHeroSkillUpgradeInfo.Add(Data);
		} 
		br.Close();		
	}

	public void ReadDropItemData()
	{
		TextAsset file;
		file = (TextAsset)Resources.Load("Data/Item");
		BinaryReader br = new BinaryReader(new MemoryStream(file.bytes) );
		int nDataCount = br.ReadInt32();
		
		var encoding = new System.Text.UTF8Encoding(true);	
		for ( int i = 0; i < nDataCount; ++i ) {
			DefineStruct.DropItemInfo Data = new DefineStruct.DropItemInfo();
			Data.nIndex = br.ReadInt32();				
			
			short nTitleSize = br.ReadInt16();
			Data.strItemName = encoding.GetString( br.ReadBytes( nTitleSize ) );

			short nTextSize = br.ReadInt16();
			Data.strItemText = encoding.GetString( br.ReadBytes( nTextSize ) );
			
			// The same object goes into both lists, so a change made through one list is visible
			// through the other.
			vDropItemInfo.Add( Data );
			m_vHeroItemData.Add(Data);
		}
		
		br.Close();	
	}

	public void ReadFairyData()
	{
		TextAsset file;
		file = (TextAsset)Resources.Load("Data/Fairy");
		BinaryReader br = new BinaryReader(new MemoryStream (file.bytes ) );
		int nDataCount = br.ReadInt32();

		var encoding = new System.Text.UTF8Encoding(true);
		for ( int i = 0; i < nDataCount; ++i ) {
			DefineStruct.FairyInfo Data = new DefineStruct.FairyInfo();
			Data.nIndex = br.ReadInt32();		
			// The raw integer is cast without a range check. A value outside FairyType is kept as
			// is.
			Data.nFairyType = (DefineEnum.FairyType)br.ReadInt32();		
			Data.nFairyIndex = br.ReadInt32();		
			Data.nFairySkillType= br.ReadInt32();		
			
			short nTitleSize = br.ReadInt16();
			Data.strName = encoding.GetString( br.ReadBytes( nTitleSize ) );
			
			short nTextSize = br.ReadInt16();
			Data.strSkillComment = encoding.GetString(br.ReadBytes(nTextSize));
			
			Data.nFairyPrice = br.ReadInt32();		
			
			// A fairy whose nFairyIndex is 0 starts in the Use state. Every other fairy keeps the
			// default value of ePurchaseState.
			if(Data.nFairyIndex == 0){
				Data.ePurchaseState = DefineEnum.FairyState.Use;
			}

			// The split is binary. Any type other than Attaker, including unknown values, goes to
			// the healer list.
			if(Data.nFairyType == DefineEnum.FairyType.Attaker){
				vAttackerFairyInfo.Add( Data );
			}else{
				vHealerFairyInfo.Add( Data );
			}												
		}
		br.Close();	
	}

	public void ReadPlayRewardData()
	{
		TextAsset file;
		file = (TextAsset)Resources.Load("Data/PlayReward");
		BinaryReader br = new BinaryReader(new MemoryStream (file.bytes ) );
		int nDataCount = br.ReadInt32();
		
		for ( int i = 0; i < nDataCount; ++i ) {
			DefineStruct.PlayRewardData Data = new DefineStruct.PlayRewardData();
			Data.nIndex = br.ReadInt32();
			Data.nPlayTime = br.ReadInt32();
			Data.eRewardType = (DefineEnum.PlayRewardType)br.ReadInt32();
			Data.nRewardCount = br.ReadInt32();
			// Reward claims are runtime state and start unclaimed.
			Data.bRewardCompleteFlag = false;
			m_vPlayRewardData.Add(Data);
		}
		
		br.Close();	
	}
	
	public void ReadTextData()
	{
		// Reset is called before the first AddText, and LoadText only after the last row. The text
		// manager therefore receives one full pass of keys on each call.
		HDTextLanguage.TextManager.instance.Reset();
		
		TextAsset file;
		file = (TextAsset)Resources.Load("Data/Text");
		BinaryReader br = new BinaryReader(new MemoryStream (file.bytes ) );
		int nDataCount = br.ReadInt32();
		
		var encoding = new System.Text.UTF8Encoding(true);
		for ( int i = 0; i < nDataCount; ++i ) 
		{
			// The leading integer of each row is read only to advance past it. Rows are identified
			// by the key string that follows.
			br.ReadInt32();
			short nLanguageKeyStrSize = br.ReadInt16();
			string langKeyString = encoding.GetString( br.ReadBytes( nLanguageKeyStrSize ) );
			
			// Every row carries all seven languages in the fixed order KR, US, ES, JP, FR, CN, TW.
			// A row with one language missing would misalign every row after it.
			short nLanguageKRStrSize = br.ReadInt16();
			HDTextLanguage.TextManager.instance.AddText(DefineEnum.HDCountryCode.KR, langKeyString, encoding.GetString( br.ReadBytes( nLanguageKRStrSize ) ));
			
			short nLanguageUSStrSize = br.ReadInt16();
			HDTextLanguage.TextManager.instance.AddText(DefineEnum.HDCountryCode.US, langKeyString, encoding.GetString( br.ReadBytes( nLanguageUSStrSize ) ));
			
			short nLanguageESStrSize = br.ReadInt16();
			HDTextLanguage.TextManager.instance.AddText(DefineEnum.HDCountryCode.ES, langKeyString, encoding.GetString( br.ReadBytes( nLanguageESStrSize ) ));
			
			short nLanguageJPStrSize = br.ReadInt16();
			HDTextLanguage.TextManager.instance.AddText(DefineEnum.HDCountryCode.JP, langKeyString, encoding.GetString( br.ReadBytes( nLanguageJPStrSize ) ));

			short nLanguageFRStrSize = br.ReadInt16();
			HDTextLanguage.TextManager.instance.AddText(DefineEnum.HDCountryCode.FR, langKeyString, encoding.GetString( br.ReadBytes( nLanguageFRStrSize ) ));
		
			short nLanguageCNStrSize = br.ReadInt16();
			HDTextLanguage.TextManager.instance.AddText(DefineEnum.HDCountryCode.CN, langKeyString, encoding.GetString( br.ReadBytes( nLanguageCNStrSize ) ));
			
			short nLanguageTWStrSize = br.ReadInt16();
			HDTextLanguage.TextManager.instance.AddText(DefineEnum.HDCountryCode.TW, langKeyString, encoding.GetString( br.ReadBytes( nLanguageTWStrSize ) ));

			
		}
		
		br.Close();	
		
		HDTextLanguage.TextManager.instance.LoadText();
	}

	public void ReadRuneData()
	{
		TextAsset file;
		file = (TextAsset)Resources.Load("Data/Rune");
		BinaryReader br = new BinaryReader(new MemoryStream (file.bytes ) );
		int count = br.ReadInt32();
		
		var encoding = new System.Text.UTF8Encoding(true);
		for ( int i = 0; i < count; ++i ) 
		{
			// The first column is skipped. The type picks the target collection and the file's
			// index picks the key.
			br.ReadInt32();
			int type = br.ReadInt32();
			// File indices start at 1 and collection keys at 0, so a stored 3 becomes key 2.
			int index = br.ReadInt32() - 1;
			DefineStruct.RuneData data = new DefineStruct.RuneData();
			data.nCost = br.ReadInt32();
			data.fAbillity = br.ReadInt32() * 0.001f;
			
			// A type not listed here still has all its fields read, so the stream stays aligned,
			// but the row is dropped.
			switch((DefineEnum.RuneType)type){
				case DefineEnum.RuneType.Speed:		m_vRuneSpeedDataList.Add(	index, 	data);	break;	
				case DefineEnum.RuneType.Critical:	m_vRuneCriticalDataList.Add(index, data);	break;	
				case DefineEnum.RuneType.Escape:	m_vRuneEscapeDataList.Add(	index, 	data);	break;	
				case DefineEnum.RuneType.Attack:	m_vRuneAttackDataList.Add(	index, 	data);	break;	
				case DefineEnum.RuneType.Heal:		m_vRuneHealDataList.Add(	index, 	data);	break;	
			}
		}
		br.Close();	
	}

	public void ReadSpecialMissionData()
	{
		TextAsset file;
		file = (TextAsset)Resources.Load("Data/SpecialMission");
		BinaryReader br = new BinaryReader(new MemoryStream (file.bytes ) );
		int count = br.ReadInt32();
		
		var encoding = new UTF8Encoding(true);
		for ( int i = 0; i < count; ++i ) 
		{
			// The row id in the file is discarded. Missions are keyed by their position i, so
			// reordering the table changes their keys.
			br.ReadInt32();
			DefineStruct.SpecialMissionInfo data;
			data = new DefineStruct.SpecialMissionInfo();
			// A mission row holds a type, a completion value, a reward type and a reward value, in
			// that order.
			data.eMissionType = (DefineEnum.SpecialMissionType)br.ReadInt32();
			data.nMissionCompleteValue = br.ReadInt32();
			data.eMissionRewardType = (DefineEnum.SpecialMissionRewardType)br.ReadInt32();
			data.nMissionRewardValue = br.ReadInt32();
			
			m_vSpecialMissionList.Add(i, data);
		}
		br.Close();	
	}
	
	public void ReadStageInfoData()
	{
		TextAsset file;
		file = (TextAsset)Resources.Load("Data/StageInfo");
		BinaryReader br = new BinaryReader(new MemoryStream (file.bytes ) );
		int count = br.ReadInt32();
		
		var encoding = new System.Text.UTF8Encoding(true);
		for ( int i = 0; i < count; ++i ) 
		{
			br.ReadInt32();
			DefineStruct.StageInfo data;
			data = new DefineStruct.StageInfo();
			
			// Each stage stores three reward slots back to back. Each slot holds a type, a value
			// and a condition, and the reward sprite comes after all three.
			for(int j=0;j<3;j++)
			{
				data.StageRewardType[j] = (DefineEnum.StageRewardType)br.ReadInt32();
				data.StageRewardValue[j] = br.ReadInt32();
				data.StageRewardCondition[j] = br.ReadInt32();
				// Reward flags and clear or fail counters are runtime progress, so they start at
				// false and zero.
				data.StageRewardFlag[j] = false;
				
				data.nStageClearCount = 0;
				data.nStageFailedCount = 0;
			}
			data.nRewardSprite = br.ReadInt32();
			
			// Stages are keyed by row position, as special missions are.
			m_vStageInfoList.Add(i, data);
		}
		br.Close();	
	}
	
	public void ReadEquipmentOffetData()
	{
		TextAsset file;	
		file = (TextAsset)Resources.Load("Data/Equipment_offset");
		BinaryReader br = new BinaryReader(new MemoryStream(file.bytes) );	
		int nDataCount = br.ReadInt32();

		var encoding = new System.Text.UTF8Encoding(true);
		for(int i=0;i<nDataCount;i++){
			DefineStruct.EquipmentOffsetData Data;
			Data	=	new DefineStruct.EquipmentOffsetData();					
			// The first column is skipped. The pet_index value below is also read only to keep the
			// stream position right.
			br.ReadInt32();
			int nType = br.ReadInt32();
			Data.nType = (DefineEnum.EquipmentType)nType;
			
			int pet_index = br.ReadInt32();

			short nTitleSize = br.ReadInt16();
			Data.strEquipIamgeName = encoding.GetString( br.ReadBytes( nTitleSize ) );
			
			// A stored pair of 500 and -250 becomes an offset of (0.5, -0.25). Size uses the same
			// thousandths scaling.
			float fOffsetX = br.ReadInt32() * 0.001f;
			float fOffsetY = br.ReadInt32() * 0.001f;
			Data.Offset = new Vector2(fOffsetX, fOffsetY);				
			Data.fSize = br.ReadInt32() * 0.001f;
			
			// The switch uses the raw integer, not the enum. Types 0 to 6 map to the seven part
			// lists, and any other value is parsed and then discarded.
			switch(nType){
			case 0:
				vEquipOffsetWeaponData.Add( Data ); break;
			case 1:
				vEquipOffsetArmorData.Add( Data ); break;
			case 2:
				vEquipOffsetShieldData.Add( Data ); break;
			case 3:
				vEquipOffsetHelmetData.Add( Data ); break;
			case 4:
				vEquipOffsetLegData.Add( Data ); break;
			case 5:
				vEquipOffsetHeadData.Add( Data ); break;
			case 6:
				vEquipOffsetArmData.Add( Data ); break;
			default:
				break;
			}	
		} 
			
		br.Close();		
	}
	
	public void ReadBossMonsterData()
	{
		TextAsset file;
		file = (TextAsset)Resources.Load("Data/WorldBossMonster");
		BinaryReader br = new BinaryReader (new MemoryStream (file.bytes ) );
		int nDataCount = br.ReadInt32();
		
		var encoding = new System.Text.UTF8Encoding(true);
		for ( int i = 0; i < nDataCount; ++i ) 
		{
			DefineStruct.WorldBossMonsterInfo Data;
			Data = new DefineStruct.WorldBossMonsterInfo();
			
			Data.nIndex = br.ReadInt32();				
			Data.eType= ( DefineEnum.MonsterType ) br.ReadInt32() ;
			
			//--------------------------------------------------
			// 전투
			//--------------------------------------------------
			Data.nAtt = br.ReadInt32();					
			
			Data.fAttSpeed = br.ReadInt32() * 0.001f;					
			Data.fCoolTime = br.ReadInt32() * 0.001f;					
			
			Data.nHp = br.ReadInt32();					
			Data.nDef = br.ReadInt32();					
			
			//--------------------------------------------------
			// Stat
			//--------------------------------------------------
			Data.nCtp = br.ReadInt32();					
			Data.nCt = br.ReadInt32();					
			Data.nDex = br.ReadInt32();					
			
			//--------------------------------------------------
			// Move
			//--------------------------------------------------
			Data.nMove = br.ReadInt32() * 0.001f;					
			Data.nMoveAniSpeed = br.ReadInt32() * 0.001f;					
			
			//--------------------------------------------------
			// Reward
			//--------------------------------------------------
			Data.nDropItemIndex = br.ReadInt32();					
			Data.nDropItemCount = br.ReadInt32();					
			Data.nDropItemPercent = br.ReadInt32();					
			Data.nGoldMin = br.ReadInt32();					
			Data.nGoldMax = br.ReadInt32();					
			
			Data.nShowMin = br.ReadInt32();					
			Data.nShowMax = br.ReadInt32();					
			Data.fMonsterScale = br.ReadInt32() * 0.001f;					
			
			// Seven strings follow in order: name, prefab, skin, missile prefab, comment, monster
			// line and hero line. All of them reuse one size variable.
			short nTitleSize = br.ReadInt16();
			Data.strMonsterName = encoding.GetString( br.ReadBytes( nTitleSize ) );

			nTitleSize = br.ReadInt16();
			Data.strPrefabName = encoding.GetString( br.ReadBytes( nTitleSize ) );

			nTitleSize = br.ReadInt16();
			Data.strPrefabSkinName = encoding.GetString( br.ReadBytes( nTitleSize ) );

			nTitleSize = br.ReadInt16();
			Data.strMissilePrefabName = encoding.GetString( br.ReadBytes( nTitleSize ) );

			nTitleSize = br.ReadInt16();
			Data.strComment = encoding.GetString( br.ReadBytes( nTitleSize ) );		
			
			nTitleSize = br.ReadInt16();
			Data.strMonsterMent = encoding.GetString( br.ReadBytes( nTitleSize ) );	
			
			nTitleSize = br.ReadInt16();
			Data.strHeroMent = encoding.GetString( br.ReadBytes( nTitleSize ) );					
			
			// Attack, HP and gold revision factors use the thousandths scaling, so 1200 becomes
			// 1.2f.
			Data.AttRevisionValue = br.ReadInt32() * 0.001f;					
			Data.HpRevisionValue = br.ReadInt32() * 0.001f;					
			Data.GoldRevisionValue = br.ReadInt32() * 0.001f;					
			
			Data.nNeedTicketValue = br.ReadInt32();					
			
			// Drop ranges come as Min then Max pairs. The order is four equipment materials, then
			// five runes, then gold and magic stone. The values are stored as read, and nothing
			// checks that Min is no greater than Max.
			Data.WeaponMaterial.Min = br.ReadInt32();						
			Data.WeaponMaterial.Max = br.ReadInt32();					
			Data.ArmorMaterial.Min = br.ReadInt32();					
			Data.ArmorMaterial.Max = br.ReadInt32();					
			Data.ShieldMaterial.Min = br.ReadInt32();					
			Data.ShieldMaterial.Max = br.ReadInt32();					
			Data.HelmetMaterial.Min = br.ReadInt32();					
			Data.HelmetMaterial.Max = br.ReadInt32();					
		
			Data.SRune.Min = br.ReadInt32();					
			Data.SRune.Max = br.ReadInt32();					
			Data.CRune.Min = br.ReadInt32();					
			Data.CRune.Max = br.ReadInt32();					
			Data.ERune.Min = br.ReadInt32();					
			Data.ERune.Max = br.ReadInt32();					
			Data.ARune.Min = br.ReadInt32();					
			Data.ARune.Max = br.ReadInt32();					
			Data.HRune.Min = br.ReadInt32();					
			Data.HRune.Max = br.ReadInt32();					
		
			Data.Gold.Min = br.ReadInt32();					
			Data.Gold.Max = br.ReadInt32();					
			Data.MagicStone.Min = br.ReadInt32();					
			Data.MagicStone.Max = br.ReadInt32();					
			
			vWorldBossMonsterInfo.Add( Data );			
			
			// Each boss gets a fresh stage record keyed by its row position i, with zero
			// accumulated score and the stage not cleared.
			DefineStruct.WorldBossStageData bossData = new DefineStruct.WorldBossStageData();
			bossData.nAccScore = 0;
			bossData.bStageClearFlag = false;
			vWorldBossStageData.Add(i, bossData);
		}
		
		br.Close();
	}
	
	public void InternalStoragePathLoad()
	{
		// The handler is subscribed before the request is made, so a callback that fires right
		// away is still caught.
		AndroidNativeUtility.InternalStoragePathLoaded += InternalStoragePathLoaded;
		SA.Common.Pattern.Singleton<AndroidNativeUtility>.Instance.GetInternalStoragePath();
	}
	
	/// <summary>
	/// The plugin reports the result through this handler. It sets both save locations from the
	/// reported folder and then removes itself.
	/// </summary>
	private void InternalStoragePathLoaded(string path)
	{
		Debug.Log("Examplegames : " + path);
		
		// A null or empty path leaves DataPath and SaveDataBackupPath unchanged. For a path P, the
		// backup file becomes P + "/SuperSaveData.Back".
		if(!string.IsNullOrEmpty(path)){
			DataPath = path;
			SaveDataBackupPath = path + "/SuperSaveData.Back";
		}
		
		// The handler removes itself after running, so each request is handled once, and repeated
		// loads do not stack handlers.
		AndroidNativeUtility.InternalStoragePathLoaded -= InternalStoragePathLoaded;
	}	
	
}
