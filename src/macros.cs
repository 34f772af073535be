/*
 * Compile-time sizes.
 */
public static class macros
{
	// 몬스터 풀 초기 크기 (CommonHeader.MonsterPoolMaxCount 로 다시 만든다).
	public const int MAX_MONSTER_COUNT = 30;
}
