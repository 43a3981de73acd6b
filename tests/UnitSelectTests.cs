// Issue 10: unit select (animal info, battle slots by drag and drop, buying a slot or an animal with gems, into battle).
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Reaches unit select on WOODS stage 1 Normal and tests it through the UI: slot drag and drop,
/// what Start needs, buying slots and animals with gems, and what is saved to PlayerPrefs on
/// leaving. Cards and slots are named by position, so the card-to-animal mapping in the helper's
/// comment is what turns the asserted slot arrays into card moves.
/// </summary>
public class UnitSelectTests : GameTest
{
	// cards Unit_1..Unit_8 hold the animals 2, 3, 4, 6, 7, 8, 10, 13 (3 and 6 open by stage, 4 for 30 gems)
	static Menu_UnitSelect ToUnitSelect()
	{
		BootToTitle();
		Press("Start", 4f);
		Press("UI_CategorySelectBG_WOODS", 2.5f);
		Press("UI_StageSelect/Nomal", 4f);
		return Menu<Menu_UnitSelect>("Menu_UnitSelect");
	}

	static void Drag(string iCard, string iSlot)
	{
		Assert.True(UIManager.Drag(iCard, iSlot), "no draggable " + iCard);
		EngineHost.Run(0.5f);
	}

	// animal IDs in the slots, 0 for an empty one
	static int[] Slots(Menu_UnitSelect iMenu)
	{
		// One entry per slot in order, read from the parameter on the slotted icon's button group.
		return iMenu.AnimalSlots.Select(z => z.GetCurrentAnimal() == null ? 0 : z.GetCurrentAnimal().GetComponent<ELEZ_ButtonGroup>().GetParameter<Animal>().ID).ToArray();
	}

	static string Message(string iDialog)
	{
		// The text of the dialog's first SpriteText named Message.
		return Menu<ELEZ_Menu>(iDialog).GetComponentsInChildren<SpriteText>().First(z => z.name == "Message").Text;
	}

	[Fact]
	public void SlottedAnimalsGoIntoBattleAndAreSaved()
	{
		Menu_UnitSelect aMenu = ToUnitSelect();
		Assert.Same(Stages.GetStage(1, Stages.NORMAL), Stages.GetCurrentStage());
		Press("UI_AnimalIcon_S_008");
		Assert.Equal(Animals.GetAnimal(8).Description.Get(), Text("UnitDescription"));
		// Start cannot be pressed while no slot holds an animal.
		Assert.False(UIManager.Press("Start"));
		Drag("Unit_6/UI_UnitSelect", "Slot_2");
		Drag("Unit_8/UI_UnitSelect", "Slot_4");
		// Unit_6 holds animal 8 and Unit_8 animal 13, so Slot_2 and Slot_4 are indexes 1 and 3.
		Assert.Equal(new[] { 0, 8, 0, 13, 0, 0, 0, 0 }, Slots(aMenu));

		Press("Start", 4f);
		Assert.Equal(Game.Scene.BATTLE, SceneManager.GetCurrentScene());
		// The battle line-up drops the empty slots, so 13 moves up to index 1 and is saved under
		// the second key.
		Assert.Equal(new[] { 8, 13 }, Animals.GetBattleSlots().Where(z => z != null).Select(z => z.ID));
		Assert.Same(Animals.GetAnimal(13), Animals.GetBattleSlots()[1]);
		Assert.Equal(8, PlayerPrefs.GetInt("BattleSlot_000_ID", -1));
		Assert.Equal(13, PlayerPrefs.GetInt("BattleSlot_001_ID", -1));
		AssertNoExceptions();
	}

	// UI_AnimalSlot_DragAndDrop / UI_AnimalIcon_DragAndDrop: the saved line-up back in place, swap, refusal, move, emptying, locked cards.
	[Fact]
	public void DropsFillSwapOrEmptySlotsAndStartNeedsOneAnimal()
	{
		PlayerPrefs.SetInt("BattleSlot_000_ID", 2);
		PlayerPrefs.SetInt("BattleSlot_002_ID", 13);
		Menu_UnitSelect aMenu = ToUnitSelect();
		// The saved IDs come back in their slots: 2 in Slot_1 and 13 in Slot_3.
		Assert.Equal(new[] { 2, 0, 13, 0, 0, 0, 0, 0 }, Slots(aMenu));
		// Start is enabled with an animal slotted; the description below is that of animal 3
		// (Unit_2), whose release text names stage 5.
		Assert.True(aMenu.Start.enabled);
		// the first animal not slotted is the one shown
		Assert.Equal(GameStrings.GetString("UnitSelect_UnitReleaseInfo_Stage", 5), Text("UnitDescription"));

		Drag("Unit_1/UI_UnitSelect", "Slot_3");
		// Animal 2 dropped from Slot_1 onto Slot_3 swaps places with 13.
		Assert.Equal(new[] { 13, 0, 2, 0, 0, 0, 0, 0 }, Slots(aMenu));
		Drag("Unit_7/UI_UnitSelect", "Slot_1");
		// Animal 10 dropped on the occupied Slot_1 is refused and nothing changes.
		Assert.Equal(new[] { 13, 0, 2, 0, 0, 0, 0, 0 }, Slots(aMenu));
		// Unit_3 holds animal 4, still locked behind gems, so it cannot be dragged.
		Assert.False(UIManager.Drag("Unit_3/UI_UnitSelect", "Slot_2"));
		Drag("Unit_8/UI_UnitSelect", "Slot_2");
		// 13 dragged from Slot_1 to the empty Slot_2 moves there, leaving Slot_1 empty.
		Assert.Equal(new[] { 0, 13, 2, 0, 0, 0, 0, 0 }, Slots(aMenu));
		Drag("Unit_8/UI_UnitSelect", "Units");
		Drag("Unit_1/UI_UnitSelect", "Units");
		// Dropping on Units takes an animal out; with all eight slots empty, Start is disabled.
		Assert.Equal(new int[8], Slots(aMenu));
		Assert.False(aMenu.Start.enabled);

		Press("Back", 4f);
		Assert.Equal(Game.Scene.STAGE_SELECT, SceneManager.GetCurrentScene());
		AssertNoExceptions();
	}

	// Dialog_PurchaseSlotQuestion: the next slot's price 10/20/30, too few gems keep it shut, at most three slots.
	[Fact]
	public void SlotsAreBoughtOneByOneWhileTheGemsLast()
	{
		PlayerPrefs.SetInt("GemCount", 15);
		Menu_UnitSelect aMenu = ToUnitSelect();
		Press("SlotLock");
		// With 15 gems the first slot at 10 succeeds, leaving 5; the second at 20 is refused.
		Assert.Equal("x10", Shown(Menu<Dialog_PurchaseSlotQuestion>("Dialog_PurchaseSlotQuestion").AppleCount));
		Press("Yes", 2f);
		Assert.Equal(GameStrings.GetString("SlotExtension_Succeeded"), Message("Dialog_Common"));
		Press("OK");
		Assert.Equal(5, Gem.GetCount());
		Assert.Equal(1, Animals.GetUnlockedSlotCount());

		Press("SlotLock");
		Assert.Equal("x20", Shown(Menu<Dialog_PurchaseSlotQuestion>("Dialog_PurchaseSlotQuestion").AppleCount));
		Press("Yes");
		Assert.Equal(GameStrings.GetString("Purchase_PossessionShortOfGem"), Message("Dialog_Common"));
		Press("OK");
		Assert.True(IsOpen("Dialog_PurchaseSlotQuestion"));
		Press("No");
		Assert.False(IsOpen("Dialog_PurchaseSlotQuestion"));
		Assert.Equal(5, Gem.GetCount());
		Assert.Equal(1, Animals.GetUnlockedSlotCount());

		// a locked slot takes no card; bought, it does
		Drag("Unit_1/UI_UnitSelect", "Slot_8");
		Assert.Equal(0, Slots(aMenu)[7]);
		// 5 + 50 = 55 gems pay 20 and 30 for slots two and three, leaving 5.
		Gem.AddCount(50);
		for (int i = 0; i < 2; ++i) {
			Press("SlotLock");
			Press("Yes", 2f);
			Press("OK");
		}
		Assert.Equal(5, Gem.GetCount());
		Assert.Equal(3, Animals.GetUnlockedSlotCount());
		// After three bought slots no SlotLock is left to press.
		Assert.False(UIManager.Press("SlotLock"));
		Drag("Unit_1/UI_UnitSelect", "Slot_8");
		Assert.Equal(2, Slots(aMenu)[7]);

		Press("Back", 4f);
		Assert.Equal(3, PlayerPrefs.GetInt("UnlockedSlotCount", -1));
		Assert.Equal(5, PlayerPrefs.GetInt("GemCount", -1));
		AssertNoExceptions();
	}

	// Dialog_PurchaseUnitQuestion: a stage-locked animal only tells its stage; a gem-priced one is bought once the gems suffice.
	[Fact]
	public void ALockedAnimalIsBoughtWithEnoughGems()
	{
		PlayerPrefs.SetInt("GemCount", 20);
		Menu_UnitSelect aMenu = ToUnitSelect();
		// Animal 3 opens by stage, so its card opens no purchase dialog.
		Press("UI_AnimalIcon_S_003");
		Assert.False(IsOpen("Dialog_PurchaseUnitQuestion"));

		Press("UI_AnimalIcon_S_004");
		Assert.Equal(GameStrings.GetString("UnitSelect_UnitReleaseInfo_Gem", 30), Text("UnitDescription"));
		Assert.Equal("x30", Shown(Menu<Dialog_PurchaseUnitQuestion>("Dialog_PurchaseUnitQuestion").GemCount));
		Press("Yes");
		Assert.Equal(GameStrings.GetString("Purchase_PossessionShortOfGem"), Message("Dialog_Common"));
		Press("OK");
		Press("No");
		Assert.False(IsOpen("Dialog_PurchaseUnitQuestion"));
		Assert.False(Animals.GetAnimal(4).IsUnlocked());

		// 20 + 20 = 40 gems pay the 30, leaving 10.
		Gem.AddCount(20);
		Press("UI_AnimalIcon_S_004");
		Press("Yes", 5f);
		Assert.Equal(GameStrings.GetString("PurchaseUnit_PurchaseFinish", Animals.GetAnimal(4).Name), Message("Dialog_Common"));
		Press("OK");
		Assert.Equal(10, Gem.GetCount());
		Assert.True(Animals.GetAnimal(4).IsUnlocked());
		Assert.False(Animals.GetAnimal(4).IsNew());
		// The bought animal's card can now be dragged into Slot_1.
		Drag("Unit_3/UI_UnitSelect", "Slot_1");
		Assert.Equal(4, Slots(aMenu)[0]);

		Press("Back", 4f);
		Assert.Equal(1, PlayerPrefs.GetInt("ANIMAL_004_Unlocked", -1));
		AssertNoExceptions();
	}
}
