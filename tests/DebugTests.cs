// Issue 16: the debug menu, booted by a debug caller through GameDebug.BootDebugMenu.
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class DebugTests : GameTest
{
	public override void Dispose()
	{
		GameDebug.SetUnlockAll(false);
		base.Dispose();
	}

	[Fact]
	public void TheDebugMenuUnlocksAllAddsGemsAndResetsTheGame()
	{
		BootToTitle();
		Assert.True(GameDebug.BootDebugMenu(null));
		EngineHost.Run(1f);
		Press("UnlockAll");
		Assert.Equal("True", Text("UnlockAll"));
		Press("Gem/Add");
		Assert.Equal(1, Gem.GetCount());
		Assert.Equal("1", Text("GemCount"));
		GameDebug.TerminateDebugMenu();
		EngineHost.Run(1f);

		// every area of the stage select is open
		Press("Start", 4f);
		UI_SelectCategory[] aAreas = Object.FindObjectsOfType(typeof(UI_SelectCategory)).Cast<UI_SelectCategory>().ToArray();
		Assert.Equal(4, aAreas.Length);
		Assert.All(aAreas, zArea => Assert.True(zArea.Lock.IsHidden()));

		GameDebug.BootDebugMenu(null);
		EngineHost.Run(1f);
		Press("ResetGame");
		Assert.True(EngineHost.QuitRequested);
		Assert.Equal(0, PlayerPrefs.GetInt("GemCount", -1));
		Assert.Equal(0, PlayerPrefs.GetInt("IsTutorialFinish", 0));
		AssertNoExceptions();
	}

	// A save past the last stage (stage 31 cleared: the furthest ID is 32, which has no stage).
	[Fact]
	public void TheStageButtonHoldsPastTheLastStage()
	{
		PlayerPrefs.SetInt("LatestStageID", 32);
		BootToTitle();
		GameDebug.BootDebugMenu(null);
		EngineHost.Run(1f);
		Press("Stage/Add");
		Assert.Equal("32", Text("StageNum"));
		AssertNoExceptions();
	}
}
