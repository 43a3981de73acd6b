// Issue 15: the guided first play (stage select, unit select, the scripted battle on stage 999).
using System;
using UnityEngine;
using Xunit;

public class TutorialTests : BattleTest
{
	int mMessage = 0;

	// The next message is shown (its number in order), then a tap closes it.
	void Message()
	{
		RunUntil(() => IsOpen("Dialog_Tutorial"));
		Assert.Equal(GameStrings.GetString(string.Format("TutorialMessage_{0:000}", mMessage++)), Text("Message"));
		EngineHost.Run(0.6f);
		Touch(new Vector2(400, 240), new Vector2(400, 240));
		RunUntil(() => !IsOpen("Dialog_Tutorial"));
	}

	static void Touch(Vector2 iFrom, Vector2 iTo)
	{
		Input.InjectTouch(iFrom, TouchPhase.Began);
		EngineHost.Step();
		for (int i = 1; i <= 10; i++) {
			Input.InjectTouch(iFrom + (iTo - iFrom) * (i / 10f), TouchPhase.Moved);
			EngineHost.Step();
		}
		Input.InjectTouch(iTo, TouchPhase.Ended);
		EngineHost.Step();
	}

	static void AwaitFinger(string iLocator)
	{
		RunUntil(() => GameObject.FindWithTag(iLocator) != null && GameObject.FindWithTag(iLocator).transform.Find("UI_TutorialFinger") != null);
	}

	[Fact]
	public void YesLeadsThroughStageSelectAndUnitSelectIntoTheBattleOnStage999()
	{
		Boot(10f);
		Press("OK");
		Press("Yes");
		Message();
		Message();
		AwaitFinger("TutorialLocator_001");
		Touch(new Vector2(600, 240), new Vector2(200, 240));
		Message();
		AwaitFinger("TutorialLocator_001");
		Touch(new Vector2(200, 240), new Vector2(600, 240));
		Message();
		AwaitFinger("TutorialLocator_002");
		Press("UI_CategorySelectBG_WOODS");
		Message();
		Message();
		Message();
		Message();
		AwaitFinger("TutorialLocator_003");
		Press("Easy", 3f);
		Assert.Equal(Game.Scene.UNIT_SELECT, SceneManager.GetCurrentScene());
		Message();
		Message();
		AwaitFinger("TutorialLocator_004");
		Assert.True(UIManager.Drag("UI_UnitSelect", "Slot_1"));
		Message();
		AwaitFinger("TutorialLocator_005");
		Press("Start");
		RunUntil(() => SceneManager.GetCurrentScene() == Game.Scene.BATTLE);
		Assert.Equal(999, Stages.GetCurrentID());
		Assert.NotNull(Animals.GetBattleSlots()[0]);
		AssertNoExceptions();
	}
}
