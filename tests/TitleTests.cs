// Issue 6: boot from the boot prefab to the title, first start (language, tutorial question) and later starts, quit dialog.
using UnityEngine;
using Xunit;

public class TitleTests : GameTest
{
	[Fact]
	public void FirstStartAsksLanguageAndTutorialThenLaterStartsGoStraightToTheButtons()
	{
		Boot(10f);
		Menu_Language aLanguage = Menu<Menu_Language>("Menu_Language");
		Assert.True(aLanguage.IsBoot());
		Assert.True(Menu<Menu_Title>("Menu_Title").StartButton.IsHidden());
		Back();
		Assert.False(IsOpen("Dialog_Quit"));
		Press("Language_EN");
		Assert.False(aLanguage.CheckLocalize_EN.IsHidden());
		Assert.True(aLanguage.CheckLocalize_JP.IsHidden());
		Press("Language_JP");
		Assert.False(aLanguage.CheckLocalize_JP.IsHidden());
		Assert.True(aLanguage.CheckLocalize_EN.IsHidden());
		Press("OK", 2.5f);
		Assert.False(aLanguage.IsBoot());
		Assert.True(IsOpen("Dialog_Common"));
		Assert.Equal(GameStrings.GetString("Tutorial_Question"), Text("Message"));
		Press("No", 2f);
		Assert.True(TutorialManager.IsFinish());
		Assert.False(Menu<Menu_Title>("Menu_Title").StartButton.IsHidden());

		// back: the quit dialog, below the ad banner; No keeps the game, Yes quits (and saves)
		Back();
		Assert.True(IsOpen("Dialog_Quit"));
		Assert.Equal(-UI_Manager.AD_VIEW_SIZE.y * 0.6666667f, Menu<Dialog_Quit>("Dialog_Quit").CenterLocator.localPosition.y);
		Press("No");
		Assert.False(IsOpen("Dialog_Quit"));
		Assert.False(EngineHost.QuitRequested);
		Back();
		Press("Yes");
		Assert.True(EngineHost.QuitRequested);

		Restart(9f);
		Assert.False(IsOpen("Menu_Language"));
		Assert.False(IsOpen("Dialog_Common"));
		Assert.False(Menu<Menu_Title>("Menu_Title").StartButton.IsHidden());
		Assert.Equal(Localize.Language.JAPANESE, Localize.GetLanguage());
		AssertNoExceptions();
	}

	// The intro's white-out stays while it fades back from white into the game camera, then goes.
	[Fact]
	public void TheWhiteOutFadesIntoTheGameCameraBeforeItGoes()
	{
		PlayerPrefs.SetInt("IsTutorialFinish", 1);
		Boot(0f);
		GameObject aWhiteOut = null;
		RunUntil(() => (aWhiteOut = GameObject.Find("UI_WhiteOut")) != null, 20f);
		EngineHost.Run(0.6f);
		Assert.False(aWhiteOut == null);
		Assert.True(aWhiteOut.GetComponent<Animation>().isPlaying);
		Assert.Equal(-1f, aWhiteOut.GetComponent<Animation>()["UI_WhiteOut"].speed);
		EngineHost.Run(0.5f);
		Assert.True(aWhiteOut == null);
		AssertNoExceptions();
	}
}
