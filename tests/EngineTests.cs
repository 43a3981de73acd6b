// The engine, EZ GUI and iTween stand-ins under the game's own menus and tweens, from the boot prefab through the frame loop.
using UnityEngine;
using Xunit;

public class EngineTests : GameTest
{
	// A tap reaches Menu_Title.OnButtonPressed: Option opens over the title and the panels slide out by iTween to their targets.
	[Fact]
	public void TitleTapOpensOptionAndSlidesPanelsOut()
	{
		PlayerPrefs.SetInt("IsTutorialFinish", 1);
		Boot(12f);
		Transform aLeft = GameObject.Find("Left").transform;
		Assert.Equal(Vector3.zero, aLeft.localPosition);
		Vector3 aHome = aLeft.position;

		Press("Option");
		Assert.True(IsOpen("Menu_Option"));
		Assert.Equal(aHome + Vector3.left * 200f, aLeft.position);
		Assert.Null(aLeft.GetComponent<iTween>());

		// the covered title hears no tap
		Press("Start");
		Assert.False(SceneManager.IsChangeScene());
		AssertNoExceptions();
	}
}
