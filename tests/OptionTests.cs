// Issue 7: the title's Option, Help and Credit menus.
using UnityEngine;
using Xunit;

public class OptionTests : GameTest
{
	// A tap reaches Menu_Title.OnButtonPressed: Option opens over the title, its panels slid out by iTween to their targets.
	[Fact]
	public void OptionSwitchesAreSavedAndHeldOnTheNextStart()
	{
		BootToTitle();
		Transform aLeft = GameObject.Find("Left").transform;
		Vector3 aHome = aLeft.position;
		Press("Option");
		Assert.Equal(aHome + Vector3.left * 200f, aLeft.position);
		// the covered title hears no tap
		Press("Start");
		Assert.False(SceneManager.IsChangeScene());
		Menu_Option aOption = Menu<Menu_Option>("Menu_Option");
		Assert.True(aOption.Off_BGM.IsHidden());
		Press("BGM/ON");
		Press("SE/ON");
		Press("Language_JP");
		Assert.False(SoundManager.IsBGM());
		Assert.False(SoundManager.IsSE());
		Assert.False(aOption.Off_BGM.IsHidden());
		Assert.False(aOption.Off_SE.IsHidden());
		Assert.False(aOption.CheckLocalize_JP.IsHidden());
		Assert.True(aOption.CheckLocalize_EN.IsHidden());
		Press("SE/OFF");
		Assert.True(SoundManager.IsSE());
		Press("Back");
		Assert.False(IsOpen("Menu_Option"));
		Assert.Equal(aHome, aLeft.position);

		Application.Quit();
		EngineHost.Step();
		Restart(9f);
		Assert.False(SoundManager.IsBGM());
		Assert.True(SoundManager.IsSE());
		Assert.Equal(Localize.Language.JAPANESE, Localize.GetLanguage());
		Press("Option");
		Assert.False(Menu<Menu_Option>("Menu_Option").Off_BGM.IsHidden());
		AssertNoExceptions();
	}

	[Fact]
	public void HelpPagesPageWithASwipe()
	{
		BootToTitle();
		Press("Help");
		Menu_Help aHelp = Menu<Menu_Help>("Menu_Help");
		Assert.Equal(GameStrings.GetString("Help_Description_001"), aHelp.HelpPages.Pages[1].Description.Text);
		Assert.Equal(GameStrings.GetString("Help_Text_001_02"), aHelp.HelpPages.Pages[1].Texts[2].Text);
		Swipe(-200f);
		Assert.Equal(1, aHelp.PageList.GetCurrentPage());
		Assert.False(aHelp.Switches[1].SwitchOn.IsHidden());
		Assert.True(aHelp.Switches[0].SwitchOn.IsHidden());
		// a slow drag stays on its page; a swipe back goes back one page, and never before the first
		Swipe(-20f);
		Assert.Equal(1, aHelp.PageList.GetCurrentPage());
		Swipe(200f);
		Swipe(200f);
		Assert.Equal(0, aHelp.PageList.GetCurrentPage());
		Press("Back");
		Assert.False(IsOpen("Menu_Help"));
		AssertNoExceptions();
	}

	[Fact]
	public void CreditsScrollAndLoop()
	{
		BootToTitle();
		Press("Credit", 1f / 60f);
		Menu_Credits aCredits = Menu<Menu_Credits>("Menu_Credits");
		Assert.Equal(GameStrings.GetString("Credits_Text_000"), aCredits.Texts[0].Text);
		float aStart = aCredits.Scroll.localPosition.y;
		EngineHost.Run(1f);
		Assert.Equal(aStart + aCredits.ScrollSpeed, aCredits.Scroll.localPosition.y, 1);
		// past the top it starts again from the screen's bottom edge
		float aLoopSeconds = (UI_Manager.BASED_RESOLUTION.y * 0.5f + aCredits.Scroll.GetComponent<UI_Area>().Size.y - aStart) / aCredits.ScrollSpeed;
		EngineHost.Run(aLoopSeconds - 0.5f);
		Assert.True(aCredits.Scroll.localPosition.y < aStart + aCredits.ScrollSpeed);
		Press("Back");
		Assert.False(IsOpen("Menu_Credits"));
		AssertNoExceptions();
	}

	// A touch dragged sideways across the screen's middle, then let go.
	static void Swipe(float iDistance)
	{
		Vector2 aCentre = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
		Touch(aCentre, aCentre + Vector2.right * iDistance);
		EngineHost.Run(1f);
	}
}
