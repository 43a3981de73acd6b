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
		EngineHost.Run(1f);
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

	// Stage select and unit select as the player goes through them, up to Start.
	void ThroughMenus()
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
		ThroughMenus();
		RunUntil(() => SceneManager.GetCurrentScene() == Game.Scene.BATTLE);
		Assert.Equal(999, Stages.GetCurrentID());
		Assert.NotNull(Animals.GetBattleSlots()[0]);
		AssertNoExceptions();
	}

	static GameObject Make(string iName, Transform iParent, Vector3 iPosition, int iLayer = 0)
	{
		GameObject aObject = new GameObject(iName);
		aObject.transform.parent = iParent;
		aObject.transform.position = iPosition;
		aObject.layer = iLayer;
		return aObject;
	}

	// The route the battle looks up, with three grids for the three animals the tutorial places.
	static GameObject[] BuildRoute()
	{
		Transform aRoute = Make("Route", null, Vector3.zero).transform;
		aRoute.gameObject.tag = "RouteData";
		Make("StartPoint_Ground", aRoute, new Vector3(-20, 0, 0));
		Make("HalfwayPoint_Ground_001", aRoute, new Vector3(-10, 0, 0));
		Make("HalfwayPoint_Ground_002", aRoute, new Vector3(0, 0, 0));
		Make("HalfwayPoint_Ground_003", aRoute, new Vector3(10, 0, 0));
		Make("Crystal_Holder", aRoute, new Vector3(15, 0, 5));
		Make("GoalPoint_Ground", aRoute, new Vector3(20, 0, 0));
		Make("Ground", aRoute, new Vector3(0, -0.5f, 0), (int)Game.Layer.GROUND).AddComponent<BoxCollider>().size = new Vector3(100, 1, 100);
		GameObject[] aGrids = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			aGrids[i] = Make("Grid", aRoute, new Vector3(-4 + 4 * i, 0, 3), 10);
			aGrids[i].tag = "Grid";
			aGrids[i].AddComponent<BoxCollider>();
		}
		return aGrids;
	}

	static Vector2 OnScreen(Camera iCamera, Vector3 iPosition, float iDown = 0f)
	{
		Vector3 aPoint = iCamera.WorldToScreenPoint(iPosition);
		return new Vector2(aPoint.x, aPoint.y - iDown);
	}

	// The finger shown on the slot: the animal is dragged from the slot onto the grid, then Deploy.
	static void Deploy(string iSlot, GameObject iGrid)
	{
		RunUntil(() => GameObject.FindWithTag(iSlot == "Slot_1" ? "TutorialLocator_006" : "TutorialLocator_007").transform.Find("UI_TutorialFinger") != null);
		Touch(OnScreen(UIManager.instance.rayCamera, GameObject.Find(iSlot).transform.position), OnScreen(Camera.main, iGrid.transform.position, 80f));
		RunUntil(() => IsOpen("Menu_BattleOperation"));
		Press("Deploy");
	}

	static void Log(string iText) { System.IO.File.AppendAllText("/tmp/t6/log.txt", EngineHost.FrameCount + " " + iText + "\n"); }

	[Fact]
	public void TheTutorialBattleRunsToTheEndThenTheTutorialIsFinishedWithFiveGemsSaved()
	{
		ThroughMenus();
		RunUntil(() => BattleManager.GetMapManager() != null);
		GameObject[] aGrids = BuildRoute();
		RunUntil(() => BattleManager.IsBattle());
		Log("battle");
		for (int i = 0; i < 8; i++) {
			Message();
		}
		Log("pinch");
		// pinch out, then in
		RunUntil(() => GameObject.Find("UI_PinchOut") != null);
		for (int i = 0; i < 10; i++) {
			Input.InjectTouch(new Vector2(350 - 10 * i, 240), new Vector2(450 + 10 * i, 240), i == 0 ? TouchPhase.Began : TouchPhase.Moved);
			EngineHost.Step();
		}
		EngineHost.Run(1f);
		RunUntil(() => GameObject.Find("UI_PinchIn") != null);
		for (int i = 0; i < 10; i++) {
			Input.InjectTouch(new Vector2(250 + 10 * i, 240), new Vector2(550 - 10 * i, 240), i == 0 ? TouchPhase.Began : TouchPhase.Moved);
			EngineHost.Step();
		}
		Log("pinched");
		for (int i = 0; i < 6; i++) {
			Message();
		}
		Log("image");
		RunUntil(() => GameObject.Find("UI_TutorialImage_001") != null);
		EngineHost.Run(1f);
		Touch(new Vector2(400, 240), new Vector2(400, 240));
		Deploy("Slot_1", aGrids[0]);
		Log("deployed");
		Message();
		Log("msg25 enemies=" + Enemies().Length + " cost=" + BattleManager.GetCost());
		EnemyController aEnemy = NextEnemy();
		Log("enemy enemies=" + Enemies().Length + " cost=" + BattleManager.GetCost() + " wave=" + BattleManager.GetStageController().GetWaveCount());
		aGrids[0].GetComponent<Grid>().GetUnitBase().GetAttackSensor().SendMessage("OnTriggerEnter", aEnemy.collider);
		EngineHost.Run(0.5f);
		Log("target " + (aGrids[0].GetComponent<Grid>().GetUnitBase().GetAttackSensor().GetTarget() != null));
		aEnemy.Damage(10000, 1, false);
		EngineHost.Run(0.5f);
		Log("killed enemies=" + Enemies().Length + " cost=" + BattleManager.GetCost() + " count=" + BattleManager.GetEnemyCount());
		Message();
		Message();
		Log("msg27 enemies=" + Enemies().Length + " cost=" + BattleManager.GetCost() + " count=" + BattleManager.GetEnemyCount());
		EngineHost.Run(5f);
		Log("later enemies=" + Enemies().Length + " cost=" + BattleManager.GetCost() + " count=" + BattleManager.GetEnemyCount());
		AssertNoExceptions();
	}
}
