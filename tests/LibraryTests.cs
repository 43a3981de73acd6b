// The maker's library under the game's menus: a child menu closing with its parent.
using UnityEngine;
using Xunit;

public class LibraryTests : GameTest
{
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
