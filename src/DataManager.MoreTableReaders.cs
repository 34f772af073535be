/*
 * The table readers that LocalDataRead calls besides those of DataManager.TableReaders.cs: hero
 * and monster stats, waves, tips, upgrade costs, equipment, wave rewards, story cuts, achievements,
 * store products, packages and fairy levels. Same table layout as DataManager.TableReaders.cs: a
 * 32-bit row count, then rows of little-endian 32-bit integers and strings stored as a 16-bit byte
 * count followed by UTF-8 bytes; fractions are stored in thousandths.
 */
using UnityEngine;
using System.IO;
using System.Text;

public partial class DataManager : MonoBehaviour
{
	/// <summary>
	/// Loads a table from a Resources path given without an extension and wraps its bytes in a
	/// memory stream, so every reader below parses from memory and closes the reader when done. If
	/// nothing is found at the path, file is null and the .bytes access throws before any row is
	/// read.
	/// </summary>
	BinaryReader OpenDataTable(string path)
	{
		TextAsset file = (TextAsset)Resources.Load(path);
		return new BinaryReader(new MemoryStream(file.bytes));
	}

	/// <summary>
	/// Reads a little-endian 16-bit byte count, then exactly that many bytes decoded as UTF-8; for
	/// example, the bytes 03 00 41 42 43 give "ABC". The count is in bytes, not characters, so a
	/// character that takes three UTF-8 bytes adds three to it. Each string uses two plus the count
	/// bytes, so a wrong count shifts every later column of the row.
	/// </summary>
	string ReadDataString(BinaryReader br)
	{
		short nSize = br.ReadInt16();
		return new UTF8Encoding(true).GetString(br.ReadBytes(nSize));
	}

	/// <summary>
	/// Rows are appended in file order, so a stat's position in vHeroStat is its row number. Times
	/// are divided by 1000, so a stored attack speed of 1500 becomes 1.5f.
	/// </summary>
	public void ReadHeroData()
	{
		BinaryReader br = OpenDataTable("Data/Hero");
		int nDataCount = br.ReadInt32();
		for ( int i = 0; i < nDataCount; ++i ) {
			DefineStruct.HeroStat Data = new DefineStruct.HeroStat();
			// The row's first column is read only to move past it and is not stored.
			br.ReadInt32();
			Data.nAtt = br.ReadInt32();
			Data.nSwordEnergyAtt = br.ReadInt32();
			Data.fAttSpeed = br.ReadInt32() * 0.001f;
			Data.fCoolTime = br.ReadInt32() * 0.001f;
			Data.nHp = br.ReadInt32();
			Data.nDef = br.ReadInt32();
			Data.nCtPower = br.ReadInt32();
			Data.nCtPercent = br.ReadInt32();
			Data.nHeal = br.ReadInt32();
			Data.nDex = br.ReadInt32();
			vHeroStat.Add(Data);
		}
		br.Close();
	}

	/// <summary>
	/// Each row also adds a zero kill count keyed by nIndex. HeroDieMonsterCreate picks a stat by
	/// list position using a wave's nMonsterIndex, so that index addresses rows in the order they
	/// appear here.
	/// </summary>
	public void ReadMonsterData()
	{
		BinaryReader br = OpenDataTable("Data/Monster");
		int nDataCount = br.ReadInt32();
		for ( int i = 0; i < nDataCount; ++i ) {
			DefineStruct.MonsterStat Data = new DefineStruct.MonsterStat();
			Data.nIndex = br.ReadInt32();
			Data.eType = (DefineEnum.MonsterType)br.ReadInt32();
			Data.nAtt = br.ReadInt32();
			Data.nHp = br.ReadInt32();
			Data.nDef = br.ReadInt32();
			Data.nCtp = br.ReadInt32();
			Data.nCt = br.ReadInt32();
			Data.nDex = br.ReadInt32();
			Data.fAttSpeed = br.ReadInt32() * 0.001f;
			Data.fCoolTime = br.ReadInt32() * 0.001f;
			Data.nMove = br.ReadInt32() * 0.001f;
			Data.nMoveAniSpeed = br.ReadInt32() * 0.001f;
			Data.nDropItemIndex = br.ReadInt32();
			Data.nDropItemCount = br.ReadInt32();
			Data.nDropItemPercent = br.ReadInt32();
			Data.nGoldMin = br.ReadInt32();
			Data.nGoldMax = br.ReadInt32();
			// Stored in thousandths, so 1000 gives 1.0. HeroDieMonsterCreate applies this one
			// value to both x and y of the zombies it spawns.
			Data.fMonsterScale = br.ReadInt32() * 0.001f;
			// 레벨당 증가 퍼센트.
			Data.AttRevisionValue = br.ReadInt32() * 0.001f;
			Data.HpRevisionValue = br.ReadInt32() * 0.001f;
			Data.GoldRevisionValue = br.ReadInt32() * 0.001f;
			// The three names are read back to back in this order; each is a length-prefixed
			// string, not a fixed-width field.
			Data.strPrefabName = ReadDataString(br);
			Data.strPrefabSkinName = ReadDataString(br);
			Data.strMissilePrefabName = ReadDataString(br);
			Data.nCreateMonsterCount = br.ReadInt32();
			vMonsterStat.Add(Data);
			// AddMonsterKill counts into an existing key per monster index.
			m_vMonsterDeathCountData.Add(Data.nIndex, 0);
		}
		br.Close();
	}

	/// <summary>
	/// Rows are appended to one flat vWaveData list in file order; nothing here groups them by
	/// nWave.
	/// </summary>
	public void ReadWaveData()
	{
		BinaryReader br = OpenDataTable("Data/Wave");
		int nDataCount = br.ReadInt32();
		// Rows of one wave are listed by ascending create time.
		for ( int i = 0; i < nDataCount; ++i ) {
			DefineStruct.WaveData Data = new DefineStruct.WaveData();
			Data.nWave = br.ReadInt32();
			Data.nMonsterIndex = br.ReadInt32();
			Data.nMonsterLevel = br.ReadInt32();
			// Stored in thousandths, so 2500 becomes 2.5f.
			Data.fCreateTime = br.ReadInt32() * 0.001f;
			// The integer is cast without a range check, so a number outside MonsterStrongType is
			// kept as an unnamed enum value.
			Data.eStrongType = (DefineEnum.MonsterStrongType)br.ReadInt32();
			vWaveData.Add(Data);
		}
		br.Close();
	}

	public void ReadTipData()
	{
		BinaryReader br = OpenDataTable("Data/Tip");
		int nDataCount = br.ReadInt32();
		// One tip per FairyTipType; a row holds only its index.
		for ( int i = 0; i < nDataCount; ++i ) {
			// The column is skipped and a default FairyTip is added for each row, so vFairyTipInfo
			// gets exactly as many entries as the table has rows.
			br.ReadInt32();
			vFairyTipInfo.Add(new DefineStruct.FairyTip());
		}
		br.Close();
	}

	public void ReadCharacterUpgradeData()
	{
		BinaryReader br = OpenDataTable("Data/CharacterUpgrade");
		int nDataCount = br.ReadInt32();
		for ( int i = 0; i < nDataCount; ++i ) {
			DefineStruct.CharacterUpgradeGold Data = new DefineStruct.CharacterUpgradeGold();
			// As in the hero table, the leading column is skipped and the list position stands for
			// the row.
			br.ReadInt32();
			Data.nAttValue = br.ReadInt32();
			Data.nSwordValue = br.ReadInt32();
			Data.nHpValue = br.ReadInt32();
			Data.nDefValue = br.ReadInt32();
			Data.nCtPowerValue = br.ReadInt32();
			Data.nHealValue = br.ReadInt32();
			vCharacterUpgradeData.Add(Data);
		}
		br.Close();
	}

	public void ReadEquipmentData()
	{
		BinaryReader br = OpenDataTable("Data/Equipment");
		int nDataCount = br.ReadInt32();
		for ( int i = 0; i < nDataCount; ++i ) {
			DefineStruct.EquipmentData Data = new DefineStruct.EquipmentData();
			br.ReadInt32();
			Data.nType = br.ReadInt32();
			Data.nTypeIndex = br.ReadInt32();
			Data.nAbilityValue = br.ReadInt32();
			Data.nGrade = br.ReadInt32();
			// The image column is a length-prefixed string, although it sits among integer
			// columns.
			Data.nImageIndex = ReadDataString(br);
			Data.nMaterialNeedCount = br.ReadInt32();
			vEquipmentData.Add(Data);
		}
		br.Close();
	}

	public void ReadHudleData()
	{
		BinaryReader br = OpenDataTable("Data/Hudle");
		int nDataCount = br.ReadInt32();
		// Rows of the same wave make one reward; the file lists them together.
		for ( int i = 0; i < nDataCount; ++i ) {
			DefineStruct.HudleRewardInfo Data = new DefineStruct.HudleRewardInfo();
			Data.nWaveIndex = br.ReadInt32();
			Data.eRewardType = (DefineEnum.PlayRewardType)br.ReadInt32();
			Data.nRewardCount = br.ReadInt32();
			vHudleRewardInfo.Add(Data);

			// A new reward opens whenever this row's wave differs from the last reward's. For
			// example, rows for waves 5, 5, 7 give two rewards: wave 5 holds two infos and wave 7
			// holds one. Rows for waves 5, 7, 5 would give three rewards, two of them for wave 5.
			// Each reward starts with bCompleteFlag false.
			if (vHudleRewardData.Count == 0 || vHudleRewardData[vHudleRewardData.Count - 1].nWaveIndex != Data.nWaveIndex) {
				DefineStruct.HudleRewardData reward = new DefineStruct.HudleRewardData();
				reward.nWaveIndex = Data.nWaveIndex;
				reward.bCompleteFlag = false;
				vHudleRewardData.Add(reward);
			}
			// The row is added to the last reward, whether that reward was just opened or
			// continues from the previous row.
			vHudleRewardData[vHudleRewardData.Count - 1].RewardInfo.Add(Data);
		}
		br.Close();
	}

	/// <summary>
	/// GetStorySetpData filters this list by nStoryIndex and keeps its order, so the row order here
	/// is the order in which a story's cuts are returned.
	/// </summary>
	public void ReadStoryStepData()
	{
		BinaryReader br = OpenDataTable("Data/StoryStep");
		int nDataCount = br.ReadInt32();
		for ( int i = 0; i < nDataCount; ++i ) {
			DefineStruct.StoryStepData Data = new DefineStruct.StoryStepData();
			Data.nStoryIndex = br.ReadInt32();
			Data.strImageName = ReadDataString(br);
			Data.nPositionY = br.ReadInt32();
			m_vStoryStepList.Add(Data);
		}
		br.Close();
	}

	public void ReadGPAchievementData()
	{
		BinaryReader br = OpenDataTable("Data/GPAchievement");
		int nDataCount = br.ReadInt32();
		// Rows 0-9 are kill counts, 10-19 cleared waves and 20-29 equipment upgrades.
		for ( int i = 0; i < nDataCount; ++i ) {
			DefineStruct.GPAchievementInfo Data = new DefineStruct.GPAchievementInfo();
			// The leading column is skipped, and every achievement starts as not complete.
			br.ReadInt32();
			Data.strCode = ReadDataString(br);
			Data.nRewardCondition = br.ReadInt32();
			Data.bCompleteFlag = false;
			vGPAchievementInfo.Add(Data);
		}
		br.Close();
	}

	public void ReadAchievementData()
	{
		BinaryReader br = OpenDataTable("Data/Achievement");
		int nDataCount = br.ReadInt32();
		// nIndex is the AchievementConditionType of the chain and nOrder the step in it. The first
		// step of each chain is the current achievement of that type.
		for ( int i = 0; i < nDataCount; ++i ) {
			DefineStruct.AchievementInfo Data = new DefineStruct.AchievementInfo();
			Data.nIndex = br.ReadInt32();
			Data.nOrder = br.ReadInt32();
			Data.strName = ReadDataString(br);
			Data.eRewardType = (DefineEnum.AchievementRewardType)br.ReadInt32();
			Data.nRewardCount = br.ReadInt32();
			Data.nRewardConditionCountMax = br.ReadInt32();
			// Progress starts at 0 on every load; the table supplies only the maximum.
			Data.nRewardConditionCount = 0;
			Data.bCompleteFlag = false;
			vAchievementInfo.Add(Data);

			// Only the first row met for each condition type is kept here. Later rows of the same
			// chain are still kept in vAchievementInfo.
			if (!m_vAchievementData.ContainsKey((DefineEnum.AchievementConditionType)Data.nIndex))
				m_vAchievementData.Add((DefineEnum.AchievementConditionType)Data.nIndex, Data);
		}
		br.Close();
	}

	public void ReadStoreData()
	{
		BinaryReader br = OpenDataTable("Data/Store");
		int nDataCount = br.ReadInt32();
		for ( int i = 0; i < nDataCount; ++i ) {
			DefineStruct.StoreInfo Data = new DefineStruct.StoreInfo();
			Data.nIndex = br.ReadInt32();
			Data.nNumber = br.ReadInt32();
			Data.nPrice = br.ReadInt32();
			Data.fUSPrice = ReadDataString(br);
			Data.eStorePriceType = (DefineEnum.StorePriceType)br.ReadInt32();
			Data.eStoreMenuType = (DefineEnum.StoreMenuType)br.ReadInt32();
			Data.ePackageProductType = (DefineEnum.PackageProductType)br.ReadInt32();
			Data.nRewardValue = br.ReadInt32();
			Data.strTitle = ReadDataString(br);
			Data.strComment = ReadDataString(br);

			// Cash and Powder rows get their own lists; every other menu type, including a value
			// outside the enum, goes to the package list. GetTotalBuyPrice searches only
			// vStoreCashInfo, adding the nPrice of Money-priced rows whose nNumber equals a bought
			// product's value.
			switch (Data.eStoreMenuType) {
			case DefineEnum.StoreMenuType.Cash:		vStoreCashInfo.Add(Data);		break;
			case DefineEnum.StoreMenuType.Powder:	vStorePowderInfo.Add(Data);		break;
			default:								vStorePackageInfo.Add(Data);	break;
			}
		}
		br.Close();
	}

	public void ReadPackageData()
	{
		BinaryReader br = OpenDataTable("Data/Package");
		int nDataCount = br.ReadInt32();
		// One row per item of a package; rows of the same package are listed together and the
		// package's title and prices are taken from its first row.
		for ( int i = 0; i < nDataCount; ++i ) {
			// The title and prices are read on every row to stay aligned with the columns, but
			// only the first row of a package stores them.
			int nPackageIndex = br.ReadInt32();
			string strPackageTitle = ReadDataString(br);
			int nPrice = br.ReadInt32();
			string fUSPrice = ReadDataString(br);
			DefineStruct.PackageProductInfo Data = new DefineStruct.PackageProductInfo();
			Data.eProductType = (DefineEnum.PackageProductType)br.ReadInt32();
			Data.eProductValue = br.ReadInt32();
			Data.strComment = ReadDataString(br);
			vPackageProductInfo.Add(Data);

			// This uses the same grouping as the wave rewards: a package opens when nPackageIndex
			// differs from the last one's. Its nPrice is what GetTotalBuyPrice adds for a bought
			// product whose value equals 6 + nPackageIndex; for example, nPackageIndex 2 matches
			// value 8.
			if (vPackageProductData.Count == 0 || vPackageProductData[vPackageProductData.Count - 1].nPackageIndex != nPackageIndex) {
				DefineStruct.PackageProductData package = new DefineStruct.PackageProductData();
				package.nPackageIndex = nPackageIndex;
				package.strPackageTitle = strPackageTitle;
				package.nPrice = nPrice;
				package.fUSPrice = fUSPrice;
				vPackageProductData.Add(package);
			}
			vPackageProductData[vPackageProductData.Count - 1].PackageProductInfo.Add(Data);
		}
		br.Close();
	}

	public void ReadFairyLevelData()
	{
		BinaryReader br = OpenDataTable("Data/FairyLevel");
		int nDataCount = br.ReadInt32();
		// nFairySkillType is the fairy's nFairyIndex. Every fairy starts at its level 1 row.
		for ( int i = 0; i < nDataCount; ++i ) {
			DefineStruct.FairyLevelData Data = new DefineStruct.FairyLevelData();
			br.ReadInt32();
			Data.nFairyType = (DefineEnum.FairyType)br.ReadInt32();
			Data.nFairySkillType = br.ReadInt32();
			Data.nFairyLevel = br.ReadInt32();
			Data.nFairyAbility = br.ReadInt32();
			Data.nFairyPrice = br.ReadInt32();
			vFairyLevelData.Add(Data);

			// Only a level 1 row creates an entry in vFairyLevelInfo, so that list has one entry
			// per level 1 row, in file order. A fairy type with no level 1 row gets no entry,
			// while every row still goes to vFairyLevelData.
			if (Data.nFairyLevel == 1) {
				DefineStruct.FairyLevelInfo info = new DefineStruct.FairyLevelInfo();
				info.nFiaryType = Data.nFairyType;
				info.nFiarySkillType = Data.nFairySkillType;
				info.nFairyNowLevel = 1;
				vFairyLevelInfo.Add(info);
			}
		}
		br.Close();
	}
}
