// Base of the battle tests: a battle started as unit select starts it, with the route objects a route scene would hold.
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public abstract class BattleTest : GameTest
{
	protected GameObject mGrid;
	protected GameObject[] mGrids;
	protected Transform mGoal;
	protected CrystalHolder mHolder;
	// the grids of a battle that StartBattle starts: how many, how far apart
	protected int mGridCount = 1;
	protected float mGridSpacing = 4f;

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
		mGrids = BuildRoute(mGridCount);
		// and its opening camera move is over (the field takes no touch before)
		RunUntil(() => BattleManager.IsBattle() && !SceneManager.IsChangeScene() && GameObject.FindWithTag("CameraController").GetComponent<iTween>() == null);
		mHolder = Object.FindObjectsOfType(typeof(CrystalHolder)).Cast<CrystalHolder>().Single();
		mGoal = GameObject.FindWithTag("Goal_Ground").transform.GetChild(0);
	}

	protected static GameObject Make(string iName, Transform iParent, Vector3 iPosition, int iLayer = 0)
	{
		GameObject aObject = new GameObject(iName);
		aObject.transform.parent = iParent;
		aObject.transform.position = iPosition;
		aObject.layer = iLayer;
		return aObject;
	}

	// Start, three halfway points, crystal holder and goal along x, the ground, and grids mGridSpacing apart about x 0, iSide beside the path.
	protected GameObject[] BuildRoute(int iGridCount = 1, float iSide = 1f)
	{
		Transform aRoute = Make("Route", null, Vector3.zero).transform;
		aRoute.gameObject.tag = "RouteData";
		Make("StartPoint_Ground", aRoute, new Vector3(-20, 0, 0));
		Make("HalfwayPoint_Ground_001", aRoute, new Vector3(-10, 0, 0));
		Make("HalfwayPoint_Ground_002", aRoute, new Vector3(0, 0, 0));
		Make("HalfwayPoint_Ground_003", aRoute, new Vector3(10, 0, 0));
		Make("Crystal_Holder", aRoute, new Vector3(15, 0, 0));
		Make("GoalPoint_Ground", aRoute, new Vector3(20, 0, 0));
		Make("Ground", aRoute, new Vector3(0, -0.5f, 0), (int)Game.Layer.GROUND).AddComponent<BoxCollider>().size = new Vector3(100, 1, 100);
		GameObject[] aGrids = new GameObject[iGridCount];
		for (int i = 0; i < iGridCount; i++) {
			aGrids[i] = Make("Grid", aRoute, new Vector3(mGridSpacing * (i - (iGridCount - 1) / 2f), 0, iSide), 10);
			aGrids[i].tag = "Grid";
			aGrids[i].AddComponent<BoxCollider>();
		}
		mGrid = aGrids[0];
		return aGrids;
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

	// The slot dragged onto the grid (a finger held 80 px under it): the operation menu opens to deploy.
	protected static void DragSlotToGrid(int iSlot, GameObject iGrid)
	{
		Touch(OnScreen(UIManager.instance.rayCamera, GameObject.Find("Slot_" + iSlot).transform.position), OnScreen(Camera.main, iGrid.transform.position, 80f));
		RunUntil(() => IsOpen("Menu_BattleOperation"));
	}

	// A tap on a placed animal: the operation menu opens to upgrade or sell.
	protected static void TapAnimal(AnimalController iAnimal)
	{
		Tap(OnScreen(Camera.main, iAnimal.transform.position));
		RunUntil(() => IsOpen("Menu_BattleOperation"));
	}

	protected static AnimalController Animal()
	{
		return Object.FindObjectsOfType(typeof(AnimalController)).Cast<AnimalController>().SingleOrDefault();
	}
}
