/*
 * 효과음과 배경음 목록. 이름이 곧 Resources/Sound/ 아래의 클립 이름이다.
 */
namespace HDSound
{
	public enum eSound
	{
		ButtonClick,
		BombExplode,
		Count,				// 자동 시작 카운트다운 소리.
		GamePlayBGM,
		GarageDoor,
		GunShoot,
		HeliShoot,
		LobbyBGM,
		Sound_BossDoor,
		Sound_Clear,
		Sound_Dead,
		Sound_Electronic,
		Sound_EquipLevelUp,
		Sound_GameOver,
		Sound_GoldCreate,
		Sound_GoldGet,
		Sound_HeadShot,
		Sound_ItemGet,
		Sound_LevelUp,
		Sound_SkillUse,
		StageMissionGet,
	}
}
