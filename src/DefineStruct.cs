/*
 * Rows of the Data/ tables and the runtime records built from them. Rows that are copied and then
 * changed (MonsterStat, WaveData) are structs; the others are classes shared by reference.
 */
using System.Collections.Generic;
using UnityEngine;
using DefineEnum;

namespace DefineStruct
{
	/// <summary>
	/// Unlike System.Tuple, it is a class with public writable fields, so every holder of the same
	/// instance sees a change made through any of them.
	/// </summary>
	public class Tuple<T1, T2>
	{
		public T1 first;
		public T2 second;

		public Tuple(T1 first, T2 second)
		{
			this.first = first;
			this.second = second;
		}
	}

	public class AchievementInfo
	{
		public int nIndex;
		public int nOrder;
		public string strName;
		public AchievementRewardType eRewardType;
		public int nRewardCount;
		/// <summary>
		/// Progress counts are long, so they hold totals above int's 2,147,483,647.
		/// </summary>
		public long nRewardConditionCount;
		public long nRewardConditionCountMax;
		public bool bCompleteFlag;
	}

	public class AchievementTitleInfo
	{
		public int nIndex;
		public int nNeedAchievementCount;
		public string strText;
	}

	/// <summary>
	/// One upgrade cost per stat, in the order of HeroStatType 0..5.
	/// </summary>
	public class CharacterUpgradeGold
	{
		public int nAttValue;
		public int nSwordValue;
		public int nHpValue;
		public int nDefValue;
		public int nCtPowerValue;
		public int nHealValue;
	}

	public class DronelInfo
	{
		/// <summary>
		/// eDroneType is a MiniDroneType, 0..19; the ability value is a float despite its prefix.
		/// </summary>
		public MiniDroneType eDroneType;
		public int nDroneLevel;
		public bool bDroneUnlockFlag;
		public float nDroneAbilityValue;
	}

	public class DropItemInfo
	{
		public int nIndex;
		public string strItemName;
		public string strItemText;
		public int nItemCount;
	}

	public class EquipmentData
	{
		/// <summary>
		/// nTypeIndex is zero-based: EquipmentCellObject shows it as "LV." + (nTypeIndex + 1), so 0
		/// reads LV.1.
		/// </summary>
		public int nType;
		public int nTypeIndex;
		public int nGrade;
		/// <summary>
		/// A string despite its prefix; EquipmentCellObject assigns it directly as the sprite name.
		/// </summary>
		public string nImageIndex;
		public float nAbilityValue;
		/// <summary>
		/// EquipmentCellObject compares this with the held material count and deducts exactly this
		/// many on upgrade.
		/// </summary>
		public int nMaterialNeedCount;
	}

	public class EquipmentOffsetData
	{
		/// <summary>
		/// Covers all EquipmentType values, including Legs, Head and Arm (4..6), which are not
		/// equip slots.
		/// </summary>
		public EquipmentType nType;
		public string strEquipIamgeName;
		/// <summary>
		/// Offset becomes the spine attachment's x and y and fSize both of its scales in
		/// EquipmentManager.EquipmentChangeEx, through DataManager.GetEquipmentOffset and
		/// GetEquipmentSize.
		/// </summary>
		public Vector2 Offset;
		public float fSize;
	}

	public class FairyInfo
	{
		public int nIndex;
		public FairyType nFairyType;
		public int nFairyIndex;
		public int nFairySkillType;
		public string strName;
		public string strSkillComment;
		public int nFairyPrice;
		/// <summary>
		/// Defaults to Purchase, value 0, until set.
		/// </summary>
		public FairyState ePurchaseState;
	}

	public class FairyLevelData
	{
		public FairyType nFairyType;
		public int nFairySkillType;
		public int nFairyLevel;
		public int nFairyPrice;
		public int nFairyAbility;
	}

	public class FairyLevelInfo
	{
		public FairyType nFiaryType;
		public int nFiarySkillType;
		public int nFairyNowLevel;
	}

	public class FairyTip
	{
	}

	public class GPAchievementInfo
	{
		public string strCode;
		public int nRewardCondition;
		public bool bCompleteFlag;
	}

	// 스킬별 현재 상태 (m_vHeroSkillData).
	public class HeroSkillData
	{
		public int nIndex;
		public int nSkillLevel;
		public int nSkillUpCost;
		public float fSkillAbility;
		public float nSkillCoolTime;
		public int nUnlockCount;
		public int nSkillUnlockType;
		public bool bSkillUseFlag;
		public bool bSkillUnlockStateFlag;
	}

	public class HeroSkillInfo
	{
		public int nSkillIndex;
		public int nType;
		public string strSkillName;
		public string strSkillText;
		public string strSkillNextText;
		public string strSkillUnlockText;
		public int nSkillUnlockType;
		public int nSkillUnlockCondition;
	}

	public class HeroSkillUpgradeInfo
	{
		public int nIndex;
		public int nSkillIndex;
		public int nSkillLevel;
		public int nSkillUpCost;
		public float nSkillAbility;
		public float nSkillCoolTime;
	}

	/// <summary>
	/// The field order differs from HeroStatType (Heal comes before CtPower), so fields cannot be
	/// matched to that enum by position.
	/// </summary>
	public class HeroStat
	{
		public long nAtt;
		public long nSwordEnergyAtt;
		public long nHp;
		public long nDef;
		public long nHeal;
		public long nCtPower;
		public long nCtPercent;
		public long nDex;
		public float fAttSpeed;
		public float fCoolTime;
	}

	// 웨이브 보상 한 줄 (nWaveIndex 웨이브의 보상).
	public class HudleRewardInfo
	{
		public int nWaveIndex;
		public PlayRewardType eRewardType;
		public int nRewardCount;
	}

	public class HudleRewardData
	{
		public int nWaveIndex;
		public bool bCompleteFlag;
		/// <summary>
		/// The list is created with the object, so RewardInfo is never null on a new instance.
		/// </summary>
		public List<HudleRewardInfo> RewardInfo = new List<HudleRewardInfo>();
	}

	public class MonsterPoolObject
	{
		public GameObject mObject;
		public bool bUseFlag;
	}

	/// <summary>
	/// Being a struct, a MonsterStat read from a List is a copy; changing its fields leaves the
	/// list entry unchanged until the copy is stored back.
	/// </summary>
	public struct MonsterStat
	{
		public int nIndex;
		public MonsterType eType;
		public long nAtt;
		public long nHp;
		public int nDef;
		public int nCtp;
		public int nCt;
		public int nDex;
		public float fAttSpeed;
		public float fCoolTime;
		public float nMove;
		public float nMoveAniSpeed;
		public int nDropItemIndex;
		public int nDropItemCount;
		public int nDropItemPercent;
		public int nGoldMin;
		public int nGoldMax;
		public int nCreateMonsterCount;
		public float fMonsterScale;
		public float AttRevisionValue;
		public float HpRevisionValue;
		public float GoldRevisionValue;
		public string strPrefabName;
		public string strPrefabSkinName;
		public string strMissilePrefabName;
	}

	public class PackageProductInfo
	{
		public string strComment;
		public PackageProductType eProductType;
		public int eProductValue;
	}

	public class PackageProductData
	{
		public int nPackageIndex;
		public string strPackageTitle;
		public int nPrice;
		public string fUSPrice;
		public List<PackageProductInfo> PackageProductInfo = new List<PackageProductInfo>();
	}

	public class PlayRewardData
	{
		public int nIndex;
		public int nPlayTime;
		public PlayRewardType eRewardType;
		public int nRewardCount;
		public bool bRewardCompleteFlag;
	}

	public class RuneData
	{
		public int nCost;
		public float fAbillity;
	}

	// 룬 종류별 레벨과 보유 개수.
	public class RuneInfo
	{
		public int nRuneLevel;
		public int nRuneCount;
	}

	public class SpecialMissionInfo
	{
		public SpecialMissionType eMissionType;
		public int nMissionCompleteValue;
		public SpecialMissionRewardType eMissionRewardType;
		public int nMissionRewardValue;
	}

	// 스테이지별 보상 3개와 진행 기록.
	public class StageInfo
	{
		/// <summary>
		/// The four arrays are parallel, fixed at three entries: index i of each describes reward i
		/// of the stage.
		/// </summary>
		public StageRewardType[] StageRewardType = new StageRewardType[3];
		public int[] StageRewardValue = new int[3];
		public int[] StageRewardCondition = new int[3];
		public bool[] StageRewardFlag = new bool[3];
		public int nRewardSprite;
		public int nStageClearCount;
		public int nStageFailedCount;
	}

	/// <summary>
	/// One per StoreBuffType index.
	/// </summary>
	public class StoreBuffData
	{
		public bool bUseFlag;
		public float fTime;
	}

	public class StoreInfo
	{
		public int nIndex;
		public int nNumber;
		public int nPrice;
		public string fUSPrice;
		public StoreMenuType eStoreMenuType;
		public StorePriceType eStorePriceType;
		public PackageProductType ePackageProductType;
		public int nRewardValue;
		public string strTitle;
		public string strComment;
	}

	public class StoryInfo
	{
		public int nIndex;
		public int nWorldIndex;
		public int nScenarioIndex;
		public int nPortrait;
		public int nBonusGold;
		public int nWantedMaxCount;
		public int nWantedNowCount;
		/// <summary>
		/// Unlike the arrays of StageInfo, this one is not allocated and stays null until assigned.
		/// </summary>
		public int[] nWantedIndex;
		public string strTitleText;
		public string strText;
		public string strQuestText;
		public string strProgression;
		public bool bCompleteFlag;
		public bool bStoryScenePlayFlag;
	}

	// 스토리 컷 한 장 (nStoryIndex 번 스토리).
	public class StoryStepData
	{
		public int nStoryIndex;
		public string strImageName;
		public int nPositionY;
	}

	/// <summary>
	/// Copied like MonsterStat; eStrongType defaults to Normal (0).
	/// </summary>
	public struct WaveData
	{
		public int nWave;
		public int nMonsterIndex;
		public int nMonsterLevel;
		public float fCreateTime;
		public MonsterStrongType eStrongType;
	}

	/// <summary>
	/// A struct, so a range is never null; an unset range is 0..0.
	/// </summary>
	public struct MinMaxRange
	{
		public int Min;
		public int Max;
	}

	public class WorldBossMonsterInfo
	{
		public int nIndex;
		public MonsterType eType;
		/// <summary>
		/// nAtt and nHp are int here, while MonsterStat holds them as long.
		/// </summary>
		public int nAtt;
		public float fAttSpeed;
		public float fCoolTime;
		public int nHp;
		public int nDef;
		public int nCtp;
		public int nCt;
		public int nDex;
		public float nMove;
		public float nMoveAniSpeed;
		public int nDropItemIndex;
		public int nDropItemCount;
		public int nDropItemPercent;
		public int nGoldMin;
		public int nGoldMax;
		public int nShowMin;
		public int nShowMax;
		public float fMonsterScale;
		public string strMonsterName;
		public string strPrefabName;
		public string strPrefabSkinName;
		public string strMissilePrefabName;
		public string strComment;
		public string strMonsterMent;
		public string strHeroMent;
		public float AttRevisionValue;
		public float HpRevisionValue;
		public float GoldRevisionValue;
		public int nNeedTicketValue;
		/// <summary>
		/// These range fields exist as 0..0 on a new instance and need no allocation.
		/// </summary>
		public MinMaxRange WeaponMaterial;
		public MinMaxRange ArmorMaterial;
		public MinMaxRange ShieldMaterial;
		public MinMaxRange HelmetMaterial;
		public MinMaxRange SRune;
		public MinMaxRange CRune;
		public MinMaxRange ERune;
		public MinMaxRange ARune;
		public MinMaxRange HRune;
		public MinMaxRange Gold;
		public MinMaxRange MagicStone;
	}

	public class WorldBossStageData
	{
		public int nAccScore;
		public bool bStageClearFlag;
	}

	public class couponObject
	{
	}
}
