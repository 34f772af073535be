/*
 * Combat stats and state of a hero or a monster (HeroObject.Stat, MonsterObject.Stat).
 */
public class Status
{
	public DefineEnum.CharacterState CharacterState;

	public long Att;
	public long SwordEnergyAtt;
	public float BasicAtt;
	public long HP;
	public long HPMax;
	public long Recovery;
	public float Def;
	public float Dex;
	public float Critical;
	public float CriticalPercent;
	public float AttSpeed;
	public float CoolTime;
	public float NowCoolTime;
}
