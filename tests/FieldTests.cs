// Issue 12: the battle field: deploying, upgrading and selling animals by touch, attacks on enemies, crystals.
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class FieldTests : BattleTest
{
	[Fact]
	public void DeployUpgradeAndSellPayTheirCostsAndAreRefusedWithoutEnough()
	{
		StartBattle(1, Stages.EASY, 4, 2);

		// the elephant (90 of 100) is placed on the grid
		DragSlotToGrid(1, mGrid);
		Menu_BattleOperation aMenu = Menu<Menu_BattleOperation>("Menu_BattleOperation");
		Assert.True(IsOpen("Menu_BattleOperation"));
		Assert.Equal("90", Shown(aMenu.DeployCost));
		Assert.True(aMenu.Upgrade.IsHidden());
		Press("Deploy", 0.5f);
		AnimalController aElephant = Animal();
		Assert.Equal(10f, BattleManager.GetCost());
		Assert.Equal(1, aElephant.GetLevel());
		Assert.False(IsOpen("Menu_BattleOperation"));

		// upgrade costs 130: refused with 10; selling gives half of 90 back
		TapAnimal(aElephant);
		Assert.Equal("130", Shown(aMenu.UpgradeCost));
		Assert.Equal("45", Shown(aMenu.SellCost));
		Assert.True(aMenu.Deploy.IsHidden());
		Press("Upgrade", 0.5f);
		Assert.Equal(1, aElephant.GetLevel());
		Assert.Equal(10f, BattleManager.GetCost());
		Press("Sell", 0.5f);
		Assert.Equal(55f, BattleManager.GetCost());
		Assert.Null(Animal());
		Assert.False(mGrid.GetComponent<Grid>().GetUnitBase().IsDeployed());

		// with 55 the elephant is refused; the gorilla (50) goes, and with more cost is upgraded for 80
		DragSlotToGrid(1, mGrid);
		Press("Deploy", 0.5f);
		Assert.Null(Animal());
		Assert.Equal(55f, BattleManager.GetCost());
		Assert.True(IsOpen("Menu_BattleOperation"));
		Tap(OnScreen(Camera.main, mGrid.transform.position + Vector3.forward * 5));
		EngineHost.Run(0.5f);
		Assert.False(IsOpen("Menu_BattleOperation"));
		DragSlotToGrid(2, mGrid);
		Press("Deploy", 0.5f);
		AnimalController aGorilla = Animal();
		Assert.Equal(2, aGorilla.GetAnimal().ID);
		Assert.Equal(5f, BattleManager.GetCost());
		BattleManager.AddCost(100);
		TapAnimal(aGorilla);
		Press("Upgrade", 0.5f);
		Assert.Equal(2, aGorilla.GetLevel());
		Assert.Equal(25f, BattleManager.GetCost());
		AssertNoExceptions();
	}

	[Fact]
	public void EnemiesInAnAnimalsRangeAreHitSlowedAndDefeatedForTheirCost()
	{
		StartBattle(1, Stages.EASY, 4, 10);
		DragSlotToGrid(1, mGrid);
		Press("Deploy", 0.5f);

		// the first enemy walks into the elephant's range: its shot takes 15 of 24 and halves the speed for 2 s
		EnemyController aEnemy = NextEnemy();
		RunUntil(() => aEnemy.GetHP() < 24f);
		Assert.Equal(9f, aEnemy.GetHP(), 3);
		EngineHost.Step();
		Assert.Equal(1f, aEnemy.GetNavMeshAgent().speed, 3);
		EngineHost.Run(2f);
		Assert.Equal(2f, aEnemy.GetNavMeshAgent().speed, 3);

		// the elephant sold (45 back) for the lion (50): an enemy in its range, numbed, loses HP every
		// frame while the roar lasts, and falls, paying its cost (10)
		TapAnimal(Animal());
		Press("Sell", 0.5f);
		DragSlotToGrid(2, mGrid);
		Press("Deploy", 0f);
		Assert.Equal(5f, BattleManager.GetCost());
		RunUntil(() => (aEnemy = Enemies().FirstOrDefault(zEnemy => zEnemy.transform.Find("Enemy_Hit_Numbness(Clone)") != null)) != null, 40f);
		float aHP = aEnemy.GetHP();
		EngineHost.Step();
		Assert.True(aEnemy.GetHP() < aHP);
		RunUntil(() => aEnemy.IsDead());
		Assert.True(BattleManager.GetCost() >= 15f);
		AssertNoExceptions();
	}

	[Fact]
	public void AGazellesSpeedUpOfItsNeighboursAttacksLastsWhileItStands()
	{
		mGridCount = 3;
		mGridSpacing = 1.5f;
		StartBattle(1, Stages.EASY, 2, 6);
		BattleManager.AddCost(1000);
		foreach (int i in new[] { 1, 0, 2 }) {
			DragSlotToGrid(i == 1 ? 1 : 2, mGrids[i]);
			Press("Deploy", 0.5f);
		}
		AnimalController[] aAnimals = mGrids.Select(zGrid => Object.FindObjectsOfType(typeof(AnimalController)).Cast<AnimalController>().Single(zAnimal => zAnimal.GetUnitBase() == zGrid.GetComponent<Grid>().GetUnitBase())).ToArray();

		// the gorilla attacks every 2 s; the gazelles beside it (0.8, and 0.7 at level 2) take the best rate
		TapAnimal(aAnimals[2]);
		Press("Upgrade");
		Assert.Equal(2f * 0.7f, aAnimals[1].GetInterval(), 3);
		Assert.NotNull(aAnimals[1].transform.Find("Animal_SpeedUp(Clone)"));

		// the level 2 gazelle sold: the other's rate; both sold: none, and the speed-up effect is gone
		Press("Sell");
		Assert.Equal(2f * 0.8f, aAnimals[1].GetInterval(), 3);
		TapAnimal(aAnimals[0]);
		Press("Sell");
		Assert.Equal(2f, aAnimals[1].GetInterval(), 3);
		Assert.Null(aAnimals[1].transform.Find("Animal_SpeedUp(Clone)"));
		AssertNoExceptions();
	}

	[Fact]
	public void ACrystalDroppedByADefeatedThiefAndTakenAgainCountsOnce()
	{
		StartBattle(1, Stages.EASY);

		// a thief falls in the holder's area beside another enemy with room, which takes its crystal up
		Crystal aCrystal = null;
		RunUntil(() => (aCrystal = Crystals().FirstOrDefault(zCrystal => zCrystal.IsStole() && Enemies().Any(zEnemy => zEnemy != zCrystal.GetThief() && zEnemy.IsCrystalArea() && !zEnemy.IsFullSteal()))) != null, 60f);
		aCrystal.GetThief().Damage(1000f, 1f, false);
		RunUntil(() => aCrystal.IsStole());
		Assert.Equal(Crystals().Count(zCrystal => zCrystal.IsStole()), BattleManager.GetStoleEnergy());
		AssertNoExceptions();
	}

	[Fact]
	public void AQuakeOfNoSecondsLeavesTheCameraInPlace()
	{
		StartBattle(1, Stages.EASY);

		// an effect's quake left at 0 seconds shakes nothing
		CameraQuake aQuake = new GameObject("Quake").AddComponent<CameraQuake>();
		aQuake.Amplitude = new Vector2(1f, 1f);
		EngineHost.Step(2);
		Assert.Equal(Vector3.zero, CameraController.GetInstance().MainCamera.localPosition);
		AssertNoExceptions();
	}

	static Crystal[] Crystals()
	{
		return Object.FindObjectsOfType(typeof(Crystal)).Cast<Crystal>().ToArray();
	}
}
