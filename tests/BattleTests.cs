// Issue 11: the battle scene's menus (counters, speed, pause), its result and the way back to stage select.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests : BattleTest
{
	[Fact]
	public void BattleOpensWithCountersAndItsSpeedAndPauseButtonsWork()
	{
		// the gorilla and the hedgehog
		StartBattle(1, Stages.EASY, 2, 8);
		Menu_Battle aMenu = Menu<Menu_Battle>("Menu_Battle");
		Assert.True(aMenu.IsBoot());
		Assert.Equal("100", Shown(aMenu.Cost));
		Assert.Equal("5", Shown(aMenu.Energy));
		Assert.Equal("0_2", Shown(aMenu.Wave));
		Assert.Equal("50", Shown(aMenu.AnimalSlots.transform.Find("Slot_1/Cost").GetComponent<UI_String>()));
		Assert.Equal("30", Shown(aMenu.AnimalSlots.transform.Find("Slot_2/Cost").GetComponent<UI_String>()));
		Assert.Equal(1.2f, Time.timeScale);
		EngineHost.Run(5f);
		Assert.Equal("1_2", Shown(aMenu.Wave));

		// FastForward: 1.2 -> 2 -> 4 -> 1.2, the icon of the speed shown
		foreach (float aScale in new[] { 2f, 4f, 1.2f }) {
			Press("FastForward", 0.2f);
			Assert.Equal(aScale, Time.timeScale);
			Assert.Equal(aScale != 2f, aMenu.DoubleIcon.IsHidden());
			Assert.Equal(aScale != 4f, aMenu.QuadrupleIcon.IsHidden());
		}

		// Pause stops the game; Resume gives the chosen speed back
		Press("FastForward", 0.2f);
		Press("Pause");
		Assert.True(IsOpen("Menu_Pause"));
		Assert.True(BattleManager.IsPause());
		float aSeconds = BattleManager.GetStageController().GetSeconds();
		EngineHost.Run(2f);
		Assert.Equal(aSeconds, BattleManager.GetStageController().GetSeconds());
		Press("Resume");
		Assert.False(BattleManager.IsPause());
		Assert.Equal(2f, Time.timeScale);

		// the back key pauses too, and again resumes
		Back();
		Assert.True(IsOpen("Menu_Pause"));
		Assert.True(BattleManager.IsPause());
		Back();
		Assert.False(IsOpen("Menu_Pause"));
		Assert.False(BattleManager.IsPause());

		// Retry asks; No keeps the pause, Yes starts the battle again
		Press("Pause");
		Press("Retry");
		Assert.Equal(GameStrings.GetString("Pause_RestartQuestion"), Text("Message"));
		Press("No");
		Assert.True(BattleManager.IsPause());
		Assert.True(IsOpen("Menu_Pause"));
		Press("Retry");
		Press("Yes", 0f);
		AwaitBattle();
		Assert.Equal("0_2", Shown(Menu<Menu_Battle>("Menu_Battle").Wave));

		// ToMenu asks, Yes goes back to stage select
		Press("Pause");
		Press("ToMenu");
		Assert.Equal(GameStrings.GetString("Pause_ExitQuestion"), Text("Message"));
		Press("Yes", 8f);
		Assert.Equal(Game.Scene.STAGE_SELECT, SceneManager.GetCurrentScene());
		Assert.Null(BattleManager.GetInstance());
		Assert.Equal(1f, Time.timeScale);
		AssertNoExceptions();
	}

	[Fact]
	public void AWinShowsTheResultAppliesItsRewardAndUnlocksAndSavesThem()
	{
		StartBattle(3, Stages.NORMAL, 2);
		Stages.SetLatestID(3);
		Stages.GetStage(3, Stages.EASY).SetClear(true);
		for (int i = 0; i < 120 && BattleManager.IsBattle(); i++) {
			foreach (EnemyController aEnemy in Enemies()) {
				aEnemy.Damage(1000f, 1f, false);
			}
			EngineHost.Run(0.5f);
		}

		// the result: cleared with all 5 energy (gold), 8 kills of 10 on 100 cost, the first-clear reward
		EngineHost.Run(1.5f);
		Assert.Equal(BGM.RESULT_WIN, SoundManager.GetCurrentBGM());
		Menu_Result aResult = Menu<Menu_Result>("Menu_Result");
		Assert.True(aResult.IsBoot());
		Assert.Equal(new[] { true, true, false }, aResult.Medals.Select(zMedal => zMedal.IsHidden()));
		Assert.Equal("90,000", Shown(aResult.Score));
		Assert.Equal("x2", Shown(aResult.AppleCount));
		Assert.Equal("3", Shown(aResult.StageNumber));
		Assert.True(aResult.Retry.IsHidden());
		Assert.Equal(aResult.ButtonLocator1, aResult.Continue.parent);

		// Continue: the freed gazelle until a tap, the new stage and hard mode notices, then stage select
		Press("Continue", 2f);
		Assert.True(IsOpen("Menu_ReleaseAnimal"));
		Assert.Equal(BGM.NEW_ANIMAL, SoundManager.GetCurrentBGM());
		Tap(new Vector2(400, 240));
		EngineHost.Run(1.5f);
		Assert.False(IsOpen("Menu_ReleaseAnimal"));
		Assert.Equal(GameStrings.GetString("Unlocked_NewStage"), Text("Message"));
		Press("OK");
		Assert.Equal(GameStrings.GetString("Unlocked_HardMode"), Text("Message"));
		Press("OK", 6f);
		Assert.Equal(Game.Scene.STAGE_SELECT, SceneManager.GetCurrentScene());

		// saved: read back from the save after a fresh start
		EngineHost.Reset();
		Boot();
		Assert.True(Stages.GetStage(3, Stages.NORMAL).IsClear());
		Assert.Equal(3, Stages.GetStage(3, Stages.NORMAL).GetClearRank());
		Assert.Equal(4, Stages.GetLatestID());
		Assert.True(Animals.GetAnimal(6).IsUnlocked());
		Assert.Equal(2, Gem.GetCount());
		AssertNoExceptions();
	}

	[Fact]
	public void ALossByCrystalsCarriedToTheGoalSavesNothingAndRetryStartsAgain()
	{
		StartBattle(1, Stages.EASY, 2);
		string aSave = File.ReadAllText(Path.Combine(mSaveFolder, "PlayerPrefs.xml"));

		// the enemies walk the route, take the crystals at the holder and carry them to the goal, one energy each
		RunUntil(() => BattleManager.GetEnergy() < 5, 60f);
		Assert.Equal(4, BattleManager.GetEnergy());
		RunUntil(() => !BattleManager.IsBattle(), 60f);
		Assert.Equal(0, BattleManager.GetEnergy());

		// the result: failed, no score, no medal; Retry and Continue offered
		EngineHost.Run(1.5f);
		Assert.Equal(BGM.RESULT_LOSE, SoundManager.GetCurrentBGM());
		Menu_Result aResult = Menu<Menu_Result>("Menu_Result");
		Assert.True(aResult.IsBoot());
		Assert.Equal("0", Shown(aResult.Score));
		Assert.All(aResult.Medals, zMedal => Assert.True(zMedal.IsHidden()));
		Assert.False(aResult.Retry.IsHidden());
		Assert.Equal(aResult.ButtonLocator2, aResult.Continue.parent);
		Assert.False(Stages.GetStage(1, Stages.EASY).IsClear());
		Assert.Equal(aSave, File.ReadAllText(Path.Combine(mSaveFolder, "PlayerPrefs.xml")));

		// Retry: a new battle, the result menu closed with the battle menu, its parent
		Press("Retry", 0f);
		AwaitBattle();
		Assert.Equal(5, BattleManager.GetEnergy());
		Assert.False(IsOpen("Menu_Result"));
		AssertNoExceptions();
	}
}
