/*
 * Keys of the analytics events and values that HDLogger reports.
 */
public enum LogEventCategory
{
	ERROR_REPORT,
	NO_ADS,
	DEAD,
	GEM,
}

public enum LogEventItem
{
	NONE,
	DEAD_WAVE,
	REVIVE,
	PURCHASE_POTION,
}

public enum LogEventDetail
{
	NONE,
}

public enum LogValues
{
	GEM,
	CHARACTER_UPGRADE_ATTACK,
	CHARACTER_UPGRADE_DEFENCE,
	CHARACTER_UPGRADE_HP,
	CHARACTER_UPGRADE_HEAL,
	CHARACTER_UPGRADE_CRITICAL,
	CHARACTER_UPGRADE_BREATH,
}
