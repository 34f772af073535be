/*
 * Start tests: the boot to the lobby and the first-run story.
 */
using System.Linq;
using DefineEnum;
using UnityEngine;
using Xunit;

/// <summary>
/// Boots a fresh TestGame and checks the lobby it reaches, then walks the first story popup to its
/// end. The first test reads both DataManager state and the text dump from the screen command, and
/// the second clicks NextStory in a bounded loop until no StoryPopup is left.
/// </summary>
public class StartTests
{
	[Fact]
	public void BootReachesTheLobbyWithTheStartingGold()
	{
		using (TestGame game = new TestGame())
		{
			string screen = game.Do("screen");

			Assert.Equal(GameState.WAIT, DataManager.instance.m_eGameState);
			Assert.True(Object.FindObjectOfType<GameMain>().PlayStartButton.activeInHierarchy);
			Assert.Contains("m_GoldCountLabel: 10,000", screen);
			Assert.Contains("m_MagicStoneCountLabel: 0", screen);
			Assert.Contains("m_WaveCountLabel: 1WAVE", screen);
			Assert.Contains("popup StoryPopup", screen);
			Assert.Contains("TabSkillLockLabel: Opens at wave 7", screen);
			Assert.DoesNotContain("ComebackButtonLabel", screen);
			Assert.DoesNotContain("StageMissionCompleteLabel", screen);
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void StoryZeroReadsToItsEndAndStartsTheTutorial()
	{
		using (TestGame game = new TestGame())
		{
			// Six rounds limit the loop, so a story that never closes fails the Null check below
			// instead of running on.
			for (int i = 0; i < 6 && Object.FindObjectOfType<StoryPopup>() != null; i++)
			{
				game.Do("wait 3.5");
				game.Do("call StoryPopup.NextStory");
				game.Do("wait 0.5");
			}

			Assert.Null(Object.FindObjectOfType<StoryPopup>());
			Assert.False(DataManager.instance.StoryPopupFlag);
			Assert.True(TutorialManager.instance.TutorialFlag);
			Assert.Empty(Engine.Errors);
		}
	}
}
