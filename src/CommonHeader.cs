/*
 * Game constants: stage layout, drone costs, creation timers, growth per level, buff times and
 * the display formats. The static members are fixed; the instance members (GetInstance) are
 * balance values, some of which the game changes at run time (AdBuffTime, AiSystemFlag).
 */
public class CommonHeader
{
	private static CommonHeader pInstance;

	public static CommonHeader GetInstance()
	{
		if (pInstance == null)
		{
			pInstance = new CommonHeader();
		}
		return pInstance;
	}

	// 랭킹 서버.
	public static string rURL = "https://studio.example/ranking/";

	public static string GoldFormat = "{0:#,##0}";

	// 월드 하나 = 50 웨이브 (월드맵 한 칸 10 웨이브, 5칸), 열린 스테이지는 10 월드까지.
	public static int WorldGap = 50;
	public static int OpenLimitStage = 500;
	public static string[] WorldmapBackColor = { "8FC3E8", "A8D68B", "E8D08F", "E8A98F", "B89FE0", "8FE0D6", "E08FB8", "C8C8C8", "9FB0E0", "E0C08F" };

	// 상점 골드 상품: 50 웨이브마다 이 값씩 늘어난다.
	public static int StoreDefaultBuyGold = 10000;
	public static int StoreAdDefaultBuyGold = 5000;

	// 재료 획득 스킬이 장비를 올리는 재료 수.
	public static int WeaponMaterialCondition = 10;
	public static int ArmorMaterialCondition = 10;
	public static int ShieldMaterialCondition = 10;
	public static int HelmetMaterialCondition = 10;

	// 장비 재료 광고 (EquipAdPopup) 한 번에 받는 그 슬롯의 재료 수.
	public static int EquipAdMaterialCount = 5;

	// 생성 주기 (초).
	public static float EquipWeaponCreateTime = 60f;
	public static float EquipArmorCreateTime = 90f;
	public static float EquipShieldCreateTime = 120f;
	public static float EquipHelmetCreateTime = 150f;
	public static float MineCreateTime = 10f;
	public static float Mine2CreateTime = 15f;
	public static float Mine3CreateTime = 20f;
	public static float ShieldCreateTime = 20f;
	public static float VaccineCreateTime = 15f;
	public static float TreasureCreateTime = 120f;
	public static float BossTicketCreateTime = 600f;

	public static float RunSpeedMaxForBackground = 30f;
	public static float RunSpeedMaxForMonster = 12f;

	// 드론 0..9.
	public static float[] DroneAttackTime = { 3f, 3f, 3f, 2.5f, 2.5f, 2.5f, 2f, 2f, 2f, 1.5f };
	public static int[] DroneOpenCost = { 1000, 5000, 20000, 50000, 100000, 200000, 400000, 800000, 1500000, 3000000 };
	public static int[] DroneCostIncreaseValue = { 100, 300, 800, 1500, 3000, 6000, 10000, 20000, 40000, 80000 };
	public static float[] DroneLevelIncreaseValue = { 10f, 20f, 40f, 70f, 110f, 160f, 220f, 300f, 400f, 520f };
	public static int[] MiniDroneUnlockNeedLevel = { 0, 10, 10, 15, 15, 20, 20, 25, 25, 30 };
	// 드론 플러스 10..19 ([종류 - 10]).
	public static int[] MiniDronePlusCostValue = { 50, 50, 80, 80, 100, 100, 150, 150, 200, 200 };
	public static int[] MiniDronePlusAttIncreaseValue = { 10, 10, 10, 10, 10, 10, 10, 10, 10, 10 };

	public string GameVersion = "1.0.0";
	public string TimeFormat = "{0:d2}:{1:d2}";
	public string HourTimeFormat = "{0:d2}:{1:d2}:{2:d2}";

	// [2] 장비/스킬사용 튜토리얼, [3] 스킬·업적, [4] 드론, [5] 미션, [6] 보스.
	public int[] WaveLockLimit = { 1, 3, 5, 7, 10, 12, 20, 30, 40, 50, 60 };
	// 버프 연장 시간 (초), StoreBuffType 순.
	public int[] AddBuffTime = { 600, 600, 600, 600 };
	public int AdBuffTime = 180;

	public int StoryGap = 10;
	public int MonsterPoolMaxCount = 30;
	public int AutoSkillAllDamageMonsterCount = 5;
	public int RevivalMagicStoneCost = 20;
	public int TreasureActiveMonsterNumber = 5;
	public int TreasureMakePercent = 30;

	// 요정.
	public int FairyAttackAccDamageCount = 10;
	public float FairyattackAccDamagePercent = 0.1f;
	public int FairyHealAccCount = 10;
	public float FairyHealAccPercent = 0.1f;
	public int FairyCriticalAttackChancePercent = 10;
	public float FairyCriticalAttackAddPercent = 2f;

	// 레벨당 능력치 증가.
	public int HeroStatAttackAcc = 5;
	public int HeroStatSwordAttackAcc = 10;
	public int HeroStatHPAcc = 20;
	public int HeroStatDefAcc = 2;
	public int HeroStatCriticalPowerAcc = 1;
	public int HeroStatHealAcc = 5;
	// 레벨당 업그레이드 비용 증가.
	public int HeroUpgradeAttackAcc = 50;
	public int HeroUpgradeSwordAttackAcc = 50;
	public int HeroUpgradeHpAcc = 50;
	public int HeroUpgradeDefAcc = 50;
	public int HeroUpgradeHealAcc = 50;

	public int MonsterGoldMinAcc = 2;
	public int MonsterGoldMaxAcc = 5;
	public float MonsterAttackRepeatValue1 = 0.1f;
	public float MonsterAttackRepeatValue6_11 = 0.05f;
	public float MonsterAttackRepeatValue16_17 = 0.1f;
	public float MonsterAttackRepeatValueOther = 0.02f;

	// Good/Better/Best.
	public float[] BossMonsterAttackAcc = { 1.5f, 2f, 3f };
	public float[] BossMonsterHpAcc = { 3f, 5f, 10f };
	public float[] BossMonstserScaleAcc = { 1.2f, 1.4f, 1.6f };

	public float TouchAttackPossibleTickTime = 0.2f;
	public float TouchHealPossibleTickTime = 0.2f;
	public float StoryExclamationIconActiveTime = 5f;
	public float HeroPoisonHpPercent = 0.05f;
	public float HeroStunTime = 1.5f;
	public float RevivalCoolTime = 3f;

	// 자동 진행 (AI).
	public bool AiSystemFlag = false;
	public bool AIBonusMissileFlag = false;
	public float AIAttackMaxPercent = 0.7f;
	public float AIHealMinPercent = 0.3f;
	public float AIAutoAchievementTime = 5f;
	public float AIAutoBonusMissileTime = 3f;
	public float AIAutoEquipmenetUpgradeTime = 5f;
	public float AIAutoStatUpgradeTime = 5f;

	public bool HeroInvincibility = false;
}
