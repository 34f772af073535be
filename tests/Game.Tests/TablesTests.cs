/*
 * Tables test: loads every shipped table through LocalDataRead (which also reads Data/Text) as
 * the game does at start-up, and checks the rows the code indexes: counts, order, keys, and that
 * every text key the code and the tables ask for resolves in Korean and English.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using DefineEnum;
using UnityEngine;
using Xunit;

public class TablesTests : IDisposable
{
	public void Dispose()
	{
		Engine.Shutdown();
	}

	[Fact]
	public void EveryTableLoadsWithTheRowsTheCodeIndexes()
	{
		DataManager dm = DataManager.instance;
		dm.LocalDataRead();
		int open = CommonHeader.OpenLimitStage, gap = CommonHeader.WorldGap;

		Assert.NotEmpty(dm.vHeroStat);
		Assert.NotEmpty(dm.vCharacterUpgradeData);

		// One skill row per SkillType, in order, each with a level 1 upgrade row and a cost.
		int skills = Enum.GetValues(typeof(SkillType)).Cast<int>().Max() + 1;
		Assert.Equal(skills, dm.vHeroSkillInfo.Count);
		for (int i = 0; i < skills; i++)
		{
			Assert.Equal(i, dm.vHeroSkillInfo[i].nSkillIndex);
			Assert.Contains(dm.vHeroSkillUpgradeInfo, u => u.nSkillIndex == i && u.nSkillLevel == 1 && u.nSkillUpCost > 0);
		}

		Assert.True(dm.vDropItemInfo.Count >= 4);
		Assert.True(dm.vAttackerFairyInfo.Count >= 5 && dm.vHealerFairyInfo.Count >= dm.vAttackerFairyInfo.Count);
		foreach (DefineStruct.FairyInfo fairy in dm.vAttackerFairyInfo.Concat(dm.vHealerFairyInfo))
			Assert.Contains(dm.vFairyLevelInfo, f => f.nFiaryType == fairy.nFairyType && f.nFiarySkillType == fairy.nFairyIndex);

		// 13 achievement chains keyed 0..12, each starting at order 1 with later orders in step.
		for (int i = 0; i < 13; i++)
		{
			Assert.Equal(1, dm.m_vAchievementData[(AchievementConditionType)i].nOrder);
			int steps = dm.vAchievementInfo.Count(a => a.nIndex == i);
			for (int o = 1; o <= steps; o++)
				Assert.Contains(dm.vAchievementInfo, a => a.nIndex == i && a.nOrder == o);
		}
		Assert.True(dm.vGPAchievementInfo.Count >= 30);
		Assert.NotEmpty(dm.m_vSpecialMissionList);
		Assert.All(dm.m_vSpecialMissionList.Values, m => Assert.True(m.nMissionCompleteValue > 0));

		// Every playable wave has rows in create-time order naming existing monsters; boss waves end
		// with a strong monster; stages 0..OpenLimitStage exist.
		Assert.True(dm.vMonsterStat.Count >= 10);
		for (int wave = 1; wave <= open; wave++)
		{
			List<DefineStruct.WaveData> rows = dm.vWaveData.Where(w => w.nWave == wave).ToList();
			Assert.NotEmpty(rows);
			Assert.Equal(rows.OrderBy(w => w.fCreateTime).Select(w => w.fCreateTime), rows.Select(w => w.fCreateTime));
			Assert.All(rows, w => Assert.True(w.nMonsterIndex < dm.vMonsterStat.Count && dm.m_vMonsterDeathCountData.ContainsKey(dm.vMonsterStat[w.nMonsterIndex].nIndex)));
			if (wave % 10 == 0)
				Assert.Contains(rows, w => w.eStrongType != MonsterStrongType.Normal);
		}
		for (int stage = 0; stage <= open; stage++)
			Assert.NotNull(dm.GetWorldMapStageInfo(stage));
		Assert.True(dm.vWorldBossMonsterInfo.Count >= Math.Max(open / gap, (open + 99) / 100));

		// Equipment tiers 0..N-1 per part, enough for the +40 package; packages 0..10; money items
		// name real products.
		for (int type = 0; type < 4; type++)
		{
			List<int> tiers = dm.vEquipmentData.Where(e => e.nType == type).Select(e => e.nTypeIndex).ToList();
			Assert.Equal(Enumerable.Range(0, tiers.Count), tiers);
			Assert.True(tiers.Count >= 42);
		}
		Assert.Equal(Enumerable.Range(0, 11), dm.vPackageProductData.Select(p => p.nPackageIndex));
		Assert.All(dm.vStoreCashInfo.Where(s => s.eStorePriceType == StorePriceType.Money), s => Assert.True(s.nNumber < (int)Purchaser.IAPProduct.NUMBER_OF_PRODUCTS));
		Assert.NotEmpty(dm.vStorePowderInfo);

		// Story chapters for every wave, and story cuts for every scene the game can show.
		Assert.True(dm.vStoryInfo.Count >= (open + CommonHeader.GetInstance().StoryGap) / CommonHeader.GetInstance().StoryGap);
		for (int story = 0; story <= 10; story++)
			Assert.NotEmpty(dm.GetStorySetpData(story));

		// Every text key the code and the tables ask for.
		List<string> keys = CodeTextKeys();
		for (int i = 1; i <= 10; i++)
			keys.AddRange(new[] { "MiniDroneTitle" + i, "MiniDroneComment" + i, "MiniDronePlusTitle" + i, "MiniDronePlusComment" + i });
		for (int i = 0; i <= 16; i++)
			keys.Add("Tutorial_Step" + i);
		keys.AddRange(dm.vHeroSkillInfo.SelectMany(s => new[] { s.strSkillName, s.strSkillText, s.strSkillNextText }));
		keys.AddRange(dm.vStoryInfo.SelectMany(s => new[] { s.strTitleText, s.strText }));
		keys.AddRange(dm.vAchievementInfo.Select(a => a.strName));
		keys.AddRange(dm.vStoreCashInfo.Concat(dm.vStorePowderInfo).SelectMany(s => new[] { s.strTitle, s.strComment }));
		keys.AddRange(dm.vPackageProductData.Select(p => p.strPackageTitle));
		keys.AddRange(dm.vPackageProductInfo.Select(p => p.strComment));
		keys.AddRange(dm.vAttackerFairyInfo.Concat(dm.vHealerFairyInfo).SelectMany(f => new[] { f.strName, f.strSkillComment }));
		// A missing key comes back as itself; every row carries all languages, so Korean shows presence.
		dm.m_eCountryCode = HDCountryCode.KR;
		Assert.All(keys, key => Assert.NotEqual(key, HDTextLanguage.TextManager.instance.GetText(key)));
		dm.m_eCountryCode = HDCountryCode.US;
		Assert.All(keys, key => Assert.NotEmpty(HDTextLanguage.TextManager.instance.GetText(key)));
		Assert.Equal("Opens at wave {0}", HDTextLanguage.TextManager.instance.GetText("Common_WaveOpen"));
	}

	// The literal keys of every GetText call in src/ (found from this file's place in the repo).
	static List<string> CodeTextKeys([CallerFilePath] string self = "")
	{
		string src = Path.Combine(Path.GetDirectoryName(self), "..", "..", "src");
		return Directory.GetFiles(src, "*.cs", SearchOption.AllDirectories)
			.SelectMany(f => Regex.Matches(File.ReadAllText(f), "GetText\\s*\\(\\s*\"([^\"]+)\"\\s*\\)").Select(m => m.Groups[1].Value))
			.Distinct().ToList();
	}
}
