// Base of the battle tests: a battle started as unit select starts it, with the route objects a route scene would hold.
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public abstract class BattleTest : GameTest
{
	protected GameObject mGrid;
	protected Transform mGoal;
	protected CrystalHolder mHolder;

	// From the title's save, the stage and line-up unit select would set, then the battle scene.
	protected void StartBattle(int iStage, int iDifficulty, params int[] iAnimals)
	{
		BootToTitle();
		Stages.SetCurrentID(iStage);
		Stages.SetCurrentDifficulty(iDifficulty);
		Animals.ClearBattleSlots();
		for (int i = 0; i < iAnimals.Length; i++) {
			Animals.SetBattleSlot(i, Animals.GetAnimal(iAnimals[i]));
		}
		SceneManager.RequestScene(Game.Scene.BATTLE, false);
		AwaitBattle();
	}

	// The battle scene (re)loads: the route is built in the frame its map manager appears, as the route scene's load would be.
	protected void AwaitBattle()
	{
		RunUntil(() => BattleManager.GetMapManager() == null);
		RunUntil(() => BattleManager.GetMapManager() != null);
		BuildRoute();
		// and its opening camera move is over (the field takes no touch before)
		RunUntil(() => BattleManager.IsBattle() && !SceneManager.IsChangeScene() && GameObject.FindWithTag("CameraController").GetComponent<iTween>() == null);
		mHolder = Object.FindObjectsOfType(typeof(CrystalHolder)).Cast<CrystalHolder>().Single();
		mGoal = GameObject.FindWithTag("Goal_Ground").transform.GetChild(0);
	}

	protected static void RunUntil(Func<bool> iCondition, float iSeconds = 30f)
	{
		for (int i = 0; i < iSeconds * 60 && !iCondition(); i++) {
			EngineHost.Step();
		}
		Assert.True(iCondition(), "timed out");
	}

	protected static GameObject Make(string iName, Transform iParent, Vector3 iPosition, int iLayer = 0)
	{
		GameObject aObject = new GameObject(iName);
		aObject.transform.parent = iParent;
		aObject.transform.position = iPosition;
		aObject.layer = iLayer;
		return aObject;
	}

	// Start, three halfway points, crystal holder and goal along x, one grid and the ground under it.
	void BuildRoute()
	{
		GameObject aRoute = Make("Route", null, Vector3.zero);
		aRoute.tag = "RouteData";
		Transform aParent = aRoute.transform;
		Make("StartPoint_Ground", aParent, new Vector3(-20, 0, 0));
		Make("HalfwayPoint_Ground_001", aParent, new Vector3(-10, 0, 0));
		Make("HalfwayPoint_Ground_002", aParent, new Vector3(0, 0, 0));
		Make("HalfwayPoint_Ground_003", aParent, new Vector3(10, 0, 0));
		Make("Crystal_Holder", aParent, new Vector3(15, 0, 5));
		Make("GoalPoint_Ground", aParent, new Vector3(20, 0, 0));
		Make("Ground", aParent, new Vector3(0, -0.5f, 0), (int)Game.Layer.GROUND).AddComponent<BoxCollider>().size = new Vector3(100, 1, 100);
		mGrid = Make("Grid", aParent, new Vector3(0, 0, 3), 10);
		mGrid.tag = "Grid";
		mGrid.AddComponent<BoxCollider>();
	}

	protected static EnemyController[] Enemies()
	{
		return Object.FindObjectsOfType(typeof(EnemyController)).Cast<EnemyController>().Where(zEnemy => zEnemy.IsPlaced() && !zEnemy.IsDead()).ToArray();
	}

	protected static EnemyController NextEnemy()
	{
		RunUntil(() => Enemies().Length > 0);
		return Enemies()[0];
	}

	// What a UI_String shows: its glyphs' texts, left to right.
	protected static string Shown(UI_String iString)
	{
		return string.Concat(iString.Locators.Reverse().Select(zLocator => zLocator.childCount > 0 ? zLocator.GetChild(0).GetComponent<UIButton>().text : ""));
	}

	protected static void Touch(Vector3 iScreenPoint, TouchPhase iPhase)
	{
		Input.InjectTouch(new Vector2(iScreenPoint.x, iScreenPoint.y), iPhase);
		EngineHost.Step();
	}

	// The slot's icon dragged onto the grid (a finger held 80 px under it): the operation menu opens to deploy.
	protected void DragSlotToGrid(int iSlot)
	{
		Touch(UIManager.instance.rayCamera.WorldToScreenPoint(GameObject.Find("Slot_" + iSlot).transform.Find("UI_UnitIconBG_001").position), TouchPhase.Began);
		Vector3 aGrid = Camera.main.WorldToScreenPoint(mGrid.transform.position) + Vector3.down * 80;
		Touch(aGrid, TouchPhase.Moved);
		Touch(aGrid, TouchPhase.Ended);
		EngineHost.Run(0.5f);
	}

	// A touch on a placed animal: the operation menu opens to upgrade or sell.
	protected static void TouchAnimal(AnimalController iAnimal)
	{
		Touch(Camera.main.WorldToScreenPoint(iAnimal.transform.position), TouchPhase.Began);
		EngineHost.Run(0.5f);
	}

	protected static AnimalController Animal()
	{
		return Object.FindObjectsOfType(typeof(AnimalController)).Cast<AnimalController>().SingleOrDefault();
	}
}
