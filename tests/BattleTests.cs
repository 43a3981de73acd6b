// Issue 11: the battle scene's menus (counters, speed, pause), its result and the way back to stage select.
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests : BattleTest
{
	[Fact]
	public void BattleOpensWithCountersAndItsSpeedAndPauseButtonsWork()
	{
		StartBattle(1, Stages.EASY, 2, 6);
		Menu_Battle aMenu = Menu<Menu_Battle>("Menu_Battle");
		Assert.True(aMenu.IsBoot());
		Assert.Equal("100", Shown(aMenu.Cost));
		Assert.Equal("5", Shown(aMenu.Energy));
		Assert.Equal("0_2", Shown(aMenu.Wave));
		Assert.Equal("50", Shown(aMenu.AnimalSlots.transform.Find("Slot_1/Cost").GetComponent<UI_String>()));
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
		Assert.Equal(0f, BattleManager.GetStageController().GetSeconds(), 1);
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
}
