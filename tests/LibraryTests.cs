// The maker's library under the game's menus: dialogs, child menus, data tables.
using UnityEngine;
using Xunit;

public class LibraryTests : GameTest
{
	// Menu_Title.OnDialogFinish(GARRILIX_Dialog): yes to the first-run question starts the tutorial (no: TitleTests).
	[Fact]
	public void TutorialQuestionYesStartsTutorial()
	{
		PlayerPrefs.SetInt("Language", (int)Localize.Language.JAPANESE);
		Boot(10f);
		Press("OK", 2.5f);
		Assert.Equal("チュートリアルをプレイしますか？", Text("Message"));
		Assert.False(UIManager.Press("OK"));

		Press("Yes", 2f);
		Assert.False(TutorialManager.IsFinish());
		Assert.True(TutorialManager.IsOperationDisabled());
		Assert.True(Menu<Menu_Title>("Menu_Title").StartButton.IsHidden());
		Assert.Equal(Game.Scene.STAGE_SELECT, SceneManager.GetRequestScene());
		AssertNoExceptions();
	}

	// Scene_Title closes the title on leaving; an open child goes with it.
	[Fact]
	public void ChildMenuClosesWithParent()
	{
		BootToTitle();
		Press("Help");
		Assert.True(IsOpen("Menu_Help"));

		Menu<Menu_Title>("Menu_Title").Terminate();
		EngineHost.Run(1f);
		Assert.False(IsOpen("Menu_Title"));
		Assert.False(IsOpen("Menu_Help"));
		AssertNoExceptions();
	}
}
