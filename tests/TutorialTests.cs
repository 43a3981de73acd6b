// Issue 15: the guided first play (stage select, unit select, the scripted battle on stage 999, the closing messages).
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class TutorialTests : BattleTest
{
	int mMessage = 0;

	// The next message in order is shown; a tap closes it.
	void Message(int iCount = 1)
	{
		for (int i = 0; i < iCount; i++) {
			RunUntil(() => IsOpen("Dialog_Tutorial"));
			Assert.Equal(GameStrings.GetString(string.Format("TutorialMessage_{0:000}", mMessage++)), Text("Message"));
			EngineHost.Run(1f);
			Tap(new Vector2(400, 240));
			RunUntil(() => !IsOpen("Dialog_Tutorial"));
		}
	}

	// Two fingers moving from iFrom apart to iTo apart about the screen centre.
	static void Pinch(float iFrom, float iTo)
	{
		for (int i = 0; i <= 10; i++) {
			float aHalf = (iFrom + (iTo - iFrom) * i / 10f) * 0.5f;
			Input.InjectTouch(new Vector2(400 - aHalf, 240), new Vector2(400 + aHalf, 240), i == 0 ? TouchPhase.Began : TouchPhase.Moved);
			EngineHost.Step();
		}
	}

	static void AwaitFinger(string iLocator)
	{
		RunUntil(() => GameObject.FindWithTag(iLocator) != null && GameObject.FindWithTag(iLocator).transform.Find("UI_TutorialFinger") != null);
	}

	static void AwaitAndTap(string iImage)
	{
		RunUntil(() => GameObject.Find(iImage) != null);
		EngineHost.Run(1f);
		Tap(new Vector2(400, 240));
	}

	// Stage select and unit select as the player goes through them, up to Start. The first swipe either
	// leaves page 1 (the tutorial asks to swipe back) or turns back to it before the finger lifts.
	void ThroughMenus(bool iIsLeavingPage)
	{
		Boot(10f);
		Press("OK");
		// Yes to the question reaches Menu_Title.OnDialogFinish(GARRILIX_Dialog): the tutorial starts
		Press("Yes");
		Message(2);
		AwaitFinger("TutorialLocator_001");
		if (iIsLeavingPage) {
			Touch(new Vector2(600, 240), new Vector2(200, 240));
			Message();
			AwaitFinger("TutorialLocator_001");
			Touch(new Vector2(200, 240), new Vector2(600, 240));
		} else {
			Touch(new Vector2(600, 240), new Vector2(200, 240), new Vector2(600, 240));
			mMessage++;
		}
		Message();
		AwaitFinger("TutorialLocator_002");
		Press("UI_CategorySelectBG_WOODS");
		Message(4);
		AwaitFinger("TutorialLocator_003");
		Press("Easy", 3f);
		Assert.Equal(Game.Scene.UNIT_SELECT, SceneManager.GetCurrentScene());
		Message(2);
		AwaitFinger("TutorialLocator_004");
		// the menu's other buttons are locked once it has booted
		Assert.False(UIManager.Press("Back"));
		Assert.True(UIManager.Drag("UI_UnitSelect", "Slot_1"));
		Message();
		AwaitFinger("TutorialLocator_005");
		Press("Start", 0f);
	}

	[Fact]
	public void YesLeadsThroughStageSelectAndUnitSelectIntoTheBattleOnStage999()
	{
		ThroughMenus(true);
		RunUntil(() => SceneManager.GetCurrentScene() == Game.Scene.BATTLE);
		Assert.Equal(999, Stages.GetCurrentID());
		Assert.NotNull(Animals.GetBattleSlots()[0]);
		AssertNoExceptions();
	}

	// Where the finger shows: the animal dragged from the slot onto the grid, then Deploy.
	static void Deploy(string iLocator, int iSlot, GameObject iGrid)
	{
		AwaitFinger(iLocator);
		DragSlotToGrid(iSlot, iGrid);
		Press("Deploy");
	}

	// Every enemy is defeated once placed, until the next message.
	static void DefeatUntilMessage()
	{
		RunUntil(() => {
			foreach (EnemyController aEnemy in Enemies()) {
				aEnemy.Damage(10000f, 1f, false);
			}
			return IsOpen("Dialog_Tutorial");
		}, 60f);
	}

	[Fact]
	public void TheTutorialBattleRunsToItsEndThenTheTutorialIsFinishedWithFiveGemsSaved()
	{
		ThroughMenus(false);
		RunUntil(() => BattleManager.GetMapManager() != null);
		// the grids 3 beside the path: the first enemy only passes the edge of the first animal's range
		GameObject[] aGrids = BuildRoute(3, 3f);
		Message(8);
		RunUntil(() => GameObject.Find("UI_PinchOut") != null);
		Pinch(100f, 300f);
		RunUntil(() => GameObject.Find("UI_PinchIn") != null);
		Pinch(300f, 100f);
		Message(6);
		AwaitAndTap("UI_TutorialImage_001");
		Deploy("TutorialLocator_006", 1, aGrids[0]);
		Message();

		// the first enemy comes into the animal's range and walks out of it again; once it is defeated
		// (cost paid) the tutorial adds the cost of a second animal
		Message(2);
		EngineHost.Run(1f);
		DefeatUntilMessage();
		Message();
		Deploy("TutorialLocator_006", 1, aGrids[1]);
		Message(2);
		Deploy("TutorialLocator_007", 2, aGrids[2]);
		DefeatUntilMessage();
		Message(2);
		AwaitAndTap("UI_TutorialImage_002");

		// the first animal: a tap on it, then Upgrade
		AnimalController aAnimal = Object.FindObjectsOfType(typeof(AnimalController)).Cast<AnimalController>().Single(zAnimal => zAnimal.GetUnitBase() == aGrids[0].GetComponent<Grid>().GetUnitBase());
		TapAnimal(aAnimal);
		Press("Upgrade");
		Assert.Equal(2, aAnimal.GetLevel());
		Message();
		DefeatUntilMessage();

		// back in stage select: the closing messages, then the flag and the gems, saved
		Assert.Equal(Game.Scene.STAGE_SELECT, SceneManager.GetCurrentScene());
		Message(4);
		EngineHost.Run(0.5f);
		AssertNoExceptions();
		EngineHost.Reset();
		Boot();
		Assert.True(TutorialManager.IsFinish());
		Assert.Equal(5, Gem.GetCount());
		AssertNoExceptions();
	}
}
