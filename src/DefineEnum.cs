/*
 * Every enum of the game. Values that the tables under Data/ or array sizes, loops and casts
 * depend on are written out; the others follow the order of their names.
 */
namespace DefineEnum
{
	// 업적 조건: m_vAchievementData 키, 0..12 루프.
	public enum AchievementConditionType
	{
		/// <summary>
		/// Values run 0 through 12 with no gaps, so a loop over 0..12 reaches each condition
		/// exactly once; a condition added as 13 stays outside that loop until its bound is raised.
		/// </summary>
		MonsterKill = 0,
		WaveClear = 1,
		CharacterUpgrade = 2,
		SkillUpgrade = 3,
		SkillUse = 4,
		TouchHeal = 5,
		GetItem = 6,
		GetRune = 7,
		GetTreasureBox = 8,
		BuyEquipment = 9,
		BuyMagicStone = 10,
		WatchAD = 11,
		AchievementClear = 12,
	}

	/// <summary>
	/// MAGICSTONE is the only named reward type, so every achievement reward is expressed in magic
	/// stones.
	/// </summary>
	public enum AchievementRewardType
	{
		MAGICSTONE = 0,
	}

	// 하단 탭.
	public enum ActiveTabType
	{
		/// <summary>
		/// Only Character is pinned to 0; Skill through Store take 1 to 5 from their place, so
		/// reordering the names renumbers the tabs.
		/// </summary>
		Character = 0,
		Skill,
		Equipment,
		Story,
		Achievement,
		Store,
	}

	public enum CharacterState
	{
		/// <summary>
		/// NONE is 0, the default of any unassigned field of this type, so a new character starts
		/// in NONE.
		/// </summary>
		NONE = 0,
		MOVE,
		ATTACK,
		ATTACKING,
		STUN,
		DYING,
		DIE,
	}

	public enum CoinGetType
	{
		None = 0,
		TreasureBox,
		Achievement,
		Store,
		MagicStone,
	}

	public enum EffectType
	{
		/// <summary>
		/// EffectManager turns these names into sprite and object names with ToString(), so
		/// renaming a member changes which sprite is shown; GunMissileEffect and DroneMissileEffect
		/// also get a stage number appended.
		/// </summary>
		RunDust = 0,
		HeroDamageText,
		HeroMissEffect,
		HeroRevival,
		HealEffect,
		Poison,
		KeyPress,
		LevelUpEffect,
		CharacterUpgradeEffect,
		SkillUpEffect,
		SkillUseButtonEffect,
		SkillAreaOfEffectAttack,
		SkillAreaOfEffectFreeze,
		SkillAttackSpeed,
		SkillCriticalUp,
		SkillDefenceUp,
		HeadShotEffect,
		MonsterCriticalEffect,
		GunMissileEffect,
		DroneMissileEffect,
		MineEffect,
		ShieldAttackEffect,
		VaccineEffect,
		PotionButtonEffect,
		PotionHeroEffect,
	}

	public enum EquipmentBuyPaymentType
	{
		None = 0,
	}

	// 장비 부위: 0..3 이 장착 슬롯(MAX = 4), 4..6 은 Equipment_offset 의 다리/머리/팔.
	public enum EquipmentType
	{
		/// <summary>
		/// Weapon to Helmet (0..3) index four-entry tables such as EquipmentManager.m_vSlotName and
		/// EffectManager.m_vItemSpriteIndex, and EquipAdPopup passes the cast value as the material
		/// index to AddDropItem.
		/// </summary>
		Weapon = 0,
		Armor = 1,
		Shield = 2,
		Helmet = 3,
		Legs = 4,
		Head = 5,
		Arm = 6,
		/// <summary>
		/// MAX shares the value 4 with Legs, so the two compare equal and one switch cannot have
		/// case labels for both.
		/// </summary>
		MAX = 4,
	}

	// 요정 능력: 슬롯 0 은 능력 없음, 배열 4칸.
	public enum FairyAbilityType
	{
		AddHeal10Percent = 1,
		Revival = 2,
		AutoHeal = 3,
		/// <summary>
		/// MAX is one past AutoHeal (3), the length of an array indexed directly by the ability
		/// value.
		/// </summary>
		MAX = 4,
	}

	public enum FairyAnimationType
	{
		Wait = 0,
		Running,
	}

	public enum FairyState
	{
		/// <summary>
		/// FairyInfo.ePurchaseState holds this; a new FairyInfo starts at Purchase because Purchase
		/// is 0.
		/// </summary>
		Purchase = 0,
		Open,
		Use,
	}

	public enum FairyTipType
	{
		AttackLevelUp = 0,
		DefLevelUp,
		HpLevelUp,
		DexLevelUp,
		SkillLevelUp,
		SkillUse,
		Equipment,
		Achievement,
		TreasureOpen,
		FairyAttackerLevelUp,
		FairyHealerLevelUp,
	}

	// Data/Fairy 의 nFairyType.
	public enum FairyType
	{
		/// <summary>
		/// Same numbers as ListViewType.FairyAttacker and FairyHealer, which are also 0 and 1.
		/// </summary>
		Attaker = 0,
		Healer = 1,
	}

	public enum GameDepth
	{
		TouchObject = 50,
	}

	// 0 = 일반 웨이브.
	public enum GameMode
	{
		/// <summary>
		/// Normal is an alias of Single, so both names are 0 and compare equal; Boss is 1.
		/// </summary>
		Single = 0,
		Boss,
		Normal = Single,	// 스킬 버튼의 시간은 일반 웨이브에서 흐른다.
	}

	public enum GameNewButtonUIType
	{
		EQUIPMENT = 0,
		DRONE,
		MISSION,
	}

	public enum GameResultType
	{
		NONE = 0,
		WIN,
		LOSE,
		TELEPORT,
	}

	public enum GameState
	{
		/// <summary>
		/// Members after NONE are numbered by position, INIT = 1 through SingleLoadingFadeIn = 14.
		/// </summary>
		NONE = 0,
		INIT,
		WAIT,
		PLAY,
		WINCEREMONY,
		WINCEREMONING,
		LOSECEREMONY,
		LOSEEREMONING,
		Result,
		RESTART,
		END,
		LoadingFadeIn,
		LoadingFadeOut,
		SingleLoading,
		SingleLoadingFadeIn,
	}

	public enum GameTouchState
	{
		/// <summary>
		/// Zero, not None, is the default value 0; None is 1, so an unset field reads as Zero.
		/// </summary>
		Zero = 0,
		None,
		Attack,
		Heal,
	}

	public enum GameTouchType
	{
		Normal = 0,
		Push,
		/// <summary>
		/// Max is 2, the count of the touch types before it.
		/// </summary>
		Max,
	}

	// 언어: Data/Text 의 열 순서.
	public enum HDCountryCode
	{
		/// <summary>
		/// Seven languages numbered 0 to 6; a new one must be added after TW so the existing codes
		/// keep their numbers.
		/// </summary>
		KR = 0,
		US,
		ES,
		JP,
		FR,
		CN,
		TW,
	}

	public enum HeroAttackMethodType
	{
		All = 0,
		Gun,
		DoubleAttack,
		DroneAttack,
		MiniDroneAttack,
		Mine,
		Mine2,
		Mine3,
		ShieldAttack,
		Vaccine,
	}

	// 0..5 업그레이드 능력치 (GetUpgradePossibleLowCostStat).
	public enum HeroStatType
	{
		/// <summary>
		/// The first six follow the field order of CharacterUpgradeGold: Att, Sword, Hp, Def,
		/// CtPower, Heal.
		/// </summary>
		Att = 0,
		SwordAtt = 1,
		Hp = 2,
		Def = 3,
		CtPower = 4,
		Heal = 5,
		CtPercent = 6,
		Dex = 7,
		AttSpeed = 8,
		AttCoolTime = 9,
		/// <summary>
		/// HeroStatTypeEnd is the count of stats, one past AttCoolTime.
		/// </summary>
		HeroStatTypeEnd = 10,
	}

	public enum ListViewType
	{
		/// <summary>
		/// Members after FairyHealer are numbered by position, so EquipmentAll, which
		/// EquipmentCellObject refreshes, is 9.
		/// </summary>
		FairyAttacker = 0,
		FairyHealer = 1,
		CharacterStatTab,
		CharacterStatTabGoldCheck,
		SkillGoldCheck,
		SkillUnlockCheck,
		SKillItemCheck,
		NormalItemGoldCheck,
		DroneRefresh,
		EquipmentAll,
		EquipmentItemRefresh,
		AchievementRefresh,
		AchievementSolo,
	}

	// 0..9 드론, 10..19 는 같은 순서의 플러스 강화.
	public enum MiniDroneType
	{
		/// <summary>
		/// The twenty values 0..19 match the 20-entry m_vMiniDroneEffectIndex array of
		/// EffectManager.
		/// </summary>
		Drone0 = 0,
		Drone1,
		Drone2,
		Drone3,
		Drone4,
		Drone5,
		Drone6,
		Drone7,
		Drone8,
		Drone9,
		/// <summary>
		/// DronePlusN is DroneN + 10; for example DronePlus3 is 13.
		/// </summary>
		DronePlus0 = 10,
		DronePlus1,
		DronePlus2,
		DronePlus3,
		DronePlus4,
		DronePlus5,
		DronePlus6,
		DronePlus7,
		DronePlus8,
		DronePlus9,
	}

	// Good/Better/Best 는 CommonHeader.BossMonster*Acc[0..2].
	public enum MonsterStrongType
	{
		/// <summary>
		/// The accumulator index is the value minus one: Better (2) reads [1], Best (3) reads [2];
		/// Normal (0) has no entry.
		/// </summary>
		Normal = 0,
		Good,
		Better,
		Best,
	}

	/// <summary>
	/// Has no members, so a field of this type, such as MonsterStat.eType, holds the default 0 or a
	/// cast number.
	/// </summary>
	public enum MonsterType
	{
	}

	public enum NextEnum
	{
		NONE = 0,
	}

	public enum PackagePopupType
	{
		AttackPackage1 = 0,
		AttackPackage2,
		AttackPackage3,
		DefPackage1,
		DefPackage2,
		DefPackage3,
		GrowPackage1,
		GrowPackage2,
		GrowPackage3,
		DronePackage1,
		DronePackage2,
		/// <summary>
		/// Max is 11, the count of package popups before it.
		/// </summary>
		Max,
	}

	// 상점/패키지 상품 종류 (StoreInfo, PackageProductInfo).
	public enum PackageProductType
	{
		/// <summary>
		/// EquipWeapon to EquipHelmet (8..11) follow the Weapon, Armor, Shield, Helmet order of
		/// EquipmentType, 8 higher.
		/// </summary>
		Gold = 0,
		MagicStone = 1,
		GoldBuff = 2,
		GameSpeedBuff = 3,
		AutoFairyAttackBuff = 4,
		AutoFairyHealBuff = 5,
		BossTicket = 6,
		EmergencyEscapeTicket = 7,
		EquipWeapon = 8,
		EquipArmor = 9,
		EquipShield = 10,
		EquipHelmet = 11,
		EquipGacha = 12,
		EquipmentMaterialGamble = 13,
		GoldGamble = 14,
		RuneGamble = 15,
		AttackFairy = 16,
		HealFairy = 17,
	}

	// Data/PlayReward 의 보상 종류.
	public enum PlayRewardType
	{
		/// <summary>
		/// EquipWeaponMaterial to EquipHelmet (2..5) follow the EquipmentType order, 2 higher.
		/// </summary>
		Gold = 0,
		MagicStone = 1,
		EquipWeaponMaterial = 2,
		EquipArmorMaterial = 3,
		EquipShieldMaterial = 4,
		EquipHelmet = 5,
		BuffAutoHeal = 6,
		BuffAutoSword = 7,
		BuffGameGold = 8,
		BuffGameSpeed = 9,
	}

	public enum PopupAddType
	{
		Overlap = 0,
		PrevDelete,
		Push,
	}

	public enum PopupAnimationType
	{
		/// <summary>
		/// PopupBase.PopupAnimationTypeSetting reads this: Scale2 sets a 0.2 second scale and alpha
		/// tween, while Toast sets the time to 0, so its close plays no reverse tween and waits no
		/// time.
		/// </summary>
		Scale2 = 0,
		Toast,
	}

	public enum PopupStyle
	{
	}

	public enum PopupType
	{
		/// <summary>
		/// Numbered by position; PopupBase.ePopupType holds one, and EquipAdPopup, opened by
		/// EquipmentCellObject, is 23.
		/// </summary>
		ExitPopup = 0,
		StorePopup,
		StoryPopup,
		SaveDataPopup,
		BackupLoadPopup,
		PreferencesPopup,
		PreferencesPopup2,
		LanguagePopup,
		CouponPopup,
		CouponTextPopup,
		EmailSendPopup,
		VocPopup,
		ReviewPopup,
		AppUpdatePopup,
		BannerPopup,
		PackagePopup,
		MissionPopup,
		PlayRewardPopup,
		HudleRewardPopup,
		TreasurePopup,
		ContinuePopup,
		ComebackMoneyPopup,
		BuffAdPopup,
		EquipAdPopup,
		GotoStorePopup,
		GoldBuyPopup,
		EquipmentMaterialPopup,
		RuneBuyPopup,
		RunePopup,
		FairyChangePopup,
		FairyUpgradePopup,
		BossStagePopup,
		BossResultPopup,
		CheetPopup,
	}

	// Data/Rune 의 type (S, C, E, A, H).
	public enum RuneType
	{
		/// <summary>
		/// EffectManager indexes its five-entry m_vRuneSpriteIndex with the cast value, so a new
		/// rune type needs a new entry there.
		/// </summary>
		Speed = 0,
		Critical = 1,
		Escape = 2,
		Attack = 3,
		Heal = 4,
	}

	public enum SkillCollTimeType
	{
		None = 0,
		SkillUsing,
		SkillWaiting,
		SkillAllWays,
		/// <summary>
		/// End is 4, one past the last state.
		/// </summary>
		End,
	}

	// 스킬 인덱스 = Data/Skill_Des 의 행 (SkillUpgradeMax 28칸). 0..3 스킬 버튼, 4..7 그 사용 횟수 증가,
	// 23..26 장비 재료 획득. Super/Boost 는 0/1 번 스킬의 사용 상태를 가리킨다.
	public enum SkillType
	{
		/// <summary>
		/// The members are written out of order, but 0 through 26 each appear once: Mine is 15 and
		/// GoldUp is 8, so a member's place in the list says nothing about its value.
		/// </summary>
		SuperAttack = 0,
		AttackSpeedUp = 1,
		AreaOfEffectAttack = 2,
		AreaOfEffectFreeze = 3,
		/// <summary>
		/// Each CountUp is its button skill plus 4; SuperAttack (0) pairs with SuperAttackCountUp
		/// (4).
		/// </summary>
		SuperAttackCountUp = 4,
		AttackSpeedUpCountUp = 5,
		AreaOfEffectAttackCountUp = 6,
		AreaOfEffectFreezeCountUp = 7,
		Mine = 15,
		Mine2 = 9,
		Mine3 = 10,
		Vaccine = 11,
		ShieldArea = 12,
		SafetyArea = 13,
		DoubleAttack = 14,
		GoldUp = 8,
		ZombieLvDecrease = 16,
		BigZombieLvDecrease = 17,
		WorldBossZombieAttDecrease = 18,
		EmergencyNormal = 19,
		AutoEmergency = 20,
		OfflineReward2X = 21,
		ClearMaterialGet = 22,
		/// <summary>
		/// Weapon to Helmet materials (23..26) are EquipmentType plus 23.
		/// </summary>
		WeaponMaterialGet = 23,
		ArmorMaterialGet = 24,
		ShieldMaterialGet = 25,
		HelmetMaterialGet = 26,
		Super = SuperAttack,
		Boost = AttackSpeedUp,
	}

	public enum SkillUnlockType
	{
		DefaultUnlock = 0,
	}

	// Data/SpecialMission 의 미션 종류.
	public enum SpecialMissionType
	{
		TouchAttack = 0,
		TouchHeal = 1,
		WaveClear = 2,
		CharUpgrade = 3,
		Rune = 4,
		EquipMaterial = 5,
		MonsterHunt = 6,
		HeroAttack = 7,
		HeroDamage = 8,
		BossHunt = 9,
		SkillUse = 10,
	}

	// Data/SpecialMission 의 보상 종류.
	public enum SpecialMissionRewardType
	{
		Gold = 0,
		MagicStone = 1,
		EquipWeaponMaterial = 2,
		EquipArmorMaterial = 3,
		EquipShieldMaterial = 4,
		EquipHelmetMaterial = 5,
		/// <summary>
		/// RuneS to RuneH (6..10) follow the RuneType order, 6 higher; materials 2..5 follow
		/// EquipmentType, 2 higher.
		/// </summary>
		RuneS = 6,
		RuneC = 7,
		RuneE = 8,
		RuneA = 9,
		RuneH = 10,
		BuffAutoHeal = 11,
		BuffAutoSkill = 12,
		BuffAutoSwordAttack = 13,
		BuffGameSpeed2X = 14,
		BuffGold2X = 15,
	}

	public enum SpotPointState
	{
		None = 0,
		Start,
		Ing,
		End,
	}

	// Data/StageInfo 의 보상 종류.
	public enum StageRewardType
	{
		Gold = 0,
		MagicStone = 1,
	}

	// m_vStoreBuffData[4] 의 인덱스.
	public enum StoreBuffType
	{
		/// <summary>
		/// Each index addresses one StoreBuffData, which holds its use flag and time.
		/// </summary>
		GameSpeed = 0,
		Gold = 1,
		AutoSword = 2,
		AutoHeal = 3,
	}

	public enum StoreMenuType
	{
		Cash = 0,
		/// <summary>
		/// Powder is 1 here but 2 in StorePriceType, so the two enums cannot be cast into each
		/// other.
		/// </summary>
		Powder = 1,
		Package = 2,
	}

	public enum StorePriceType
	{
		Cash = 0,
		Money = 1,
		Powder = 2,
	}

	public enum StoreType
	{
	}
}
