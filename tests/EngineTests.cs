// The engine, EZ GUI and iTween stand-ins under the game's own menus and tweens, from the boot prefab through the frame loop.
using UnityEngine;
using Xunit;

public class EngineTests : GameTest
{
	// A tap reaches Menu_Title.OnButtonPressed: Option opens over the title and the panels slide out by iTween to their targets.
	[Fact]
	public void TitleTapOpensOptionAndSlidesPanelsOut()
	{
		BootToTitle();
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

	// UI_DailyBonus pulses the payable bonus's crystal: an iTween ScaleTo to 1.2 looping pingPong, the others stay still.
	[Fact]
	public void PayableBonusCrystalPulses()
	{
		PlayerPrefs.SetString("DailyBonus_LastDate", System.DateTime.Now.Date.AddDays(-1).ToString());
		BootToTitle();
		Menu_DailyBonus aMenu = Menu<Menu_DailyBonus>("Menu_DailyBonus");
		Transform aPayable = aMenu.Bonuses[0].GetComponent<UI_DailyCrystal>().Crystal.transform;
		float aMin = float.MaxValue, aMax = float.MinValue, aStep = 0f, aLast = aPayable.localScale.x;
		for (int i = 0; i < 120; i++) {
			EngineHost.Step();
			float aScale = aPayable.localScale.x;
			aMin = Mathf.Min(aMin, aScale);
			aMax = Mathf.Max(aMax, aScale);
			aStep = Mathf.Max(aStep, Mathf.Abs(aScale - aLast));
			aLast = aScale;
		}
		Assert.Equal(1f, aMin, 2);
		Assert.Equal(1.2f, aMax, 2);
		// back and forth, never a jump back to the start
		Assert.True(aStep < 0.05f, "step " + aStep);
		Assert.Equal(Vector3.one, aMenu.Bonuses[1].GetComponent<UI_DailyCrystal>().Crystal.transform.localScale);
		AssertNoExceptions();
	}
}
