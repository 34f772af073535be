/*
 * 보스 스테이지 결과 (GameMain 보스 Result). 점수를 보여 주고, 닫히면 보통 게임으로 돌아간다.
 */
using HDTextLanguage;

public class BossResultPopup : MessagePopup {

	protected override void InitializePopup(){
		base.InitializePopup();
		DataManager DM = DataManager.instance;
		// Picks the clear or fail text by BossClearFlag and fills it with the score in thousands
		// format, so 12345 shows as 12,345.
		TextLabel.text = string.Format(TextManager.instance.GetText(DM.BossClearFlag ? "BossResultClearText" : "BossResultFailText"), string.Format(CommonHeader.GoldFormat, DM.BossStageScore));
		// Registers DeleteMethod as the popup's delete callback, which returns the game to single
		// mode.
		DeleteDelegate = new CloseDelegate(DeleteMethod);

		// 스테이지 기록: 점수를 쌓고, 이기면 클리어 표시와 보스 표의 보상 범위에서 뽑은 보상.
		DefineStruct.WorldBossStageData stage = DM.vWorldBossStageData[DM.BossStageIndex - 1];
		// BossStageIndex counts from 1, so stage 1 is element 0. The score is cast to int before
		// it is added to the running total.
		stage.nAccScore += (int)DM.BossStageScore;
		if (DM.BossClearFlag)
		{
			stage.bStageClearFlag = true;
			DefineStruct.WorldBossMonsterInfo boss = DM.GetBossMonsterStat();
			DM.StoreAndAchievAddGold(Pick(boss.Gold));
			DM.AddMagicStone(Pick(boss.MagicStone));
			DM.AddDropItem(0, Pick(boss.WeaponMaterial));
			DM.AddDropItem(1, Pick(boss.ArmorMaterial));
			DM.AddDropItem(2, Pick(boss.ShieldMaterial));
			DM.AddDropItem(3, Pick(boss.HelmetMaterial));
			DM.AddRune(DefineEnum.RuneType.Speed, Pick(boss.SRune));
			DM.AddRune(DefineEnum.RuneType.Critical, Pick(boss.CRune));
			DM.AddRune(DefineEnum.RuneType.Escape, Pick(boss.ERune));
			DM.AddRune(DefineEnum.RuneType.Attack, Pick(boss.ARune));
			DM.AddRune(DefineEnum.RuneType.Heal, Pick(boss.HRune));
			DM.BossMaxTicketRefesh();
		}
		// Saves once after the score and any rewards are recorded, whether the boss was beaten or
		// not.
		DM.SaveDataFile();
	}

	/// <summary>
	/// Random.Range with int arguments excludes the upper bound, so Max + 1 lets Max itself be
	/// drawn: Min 2 and Max 5 give 2, 3, 4 or 5.
	/// </summary>
	int Pick(DefineStruct.MinMaxRange range)
	{
		return UnityEngine.Random.Range(range.Min, range.Max + 1);
	}

	public void DeleteMethod()
	{
		DataManager.instance.StartGameMode(DefineEnum.GameMode.Single);
	}
}
