/*
 * Manages the row of UI_AnimalSlot entries, each holding an Animal as its ELEZ_ButtonGroup
 * parameter. SetUp fills slots by index from Animals.GetBattleSlots. AddAnimal(Animal) rejects an
 * animal whose ID is already present and otherwise takes the first empty slot. Remove clears
 * matching slots, and UpdateStatus passes the cost to each slot.
 */
using UnityEngine;

public class UI_AnimalSlots : MonoBehaviour
{
	public UI_AnimalSlot[] UISlots;
	
	public int GetAnimalCount()
	{
		int count = 0;
		for (int index = 0; index < UISlots.Length; index++) {
			ELEZ_ButtonGroup Button = UISlots[index].GetComponent<ELEZ_ButtonGroup>();
			Animal iAnimal = Button.GetParameter<Animal>();
			if( iAnimal != null ) {
				count++;
			}
		}

		return count;
	}

	public void SetUp()
	{
		Animal[] slotAnimals = Animals.GetBattleSlots();
		// Index i of the battle slots goes to UISlots[i], so that array must be no longer than
		// UISlots.
		for (int index = 0; index < slotAnimals.Length; index++) {
			AddAnimal( index, slotAnimals[index] );
		}
	}

	public bool AddAnimal( Animal iAnimal )
	{
		for (int index = 0; index < UISlots.Length; index++) {
			ELEZ_ButtonGroup Button = UISlots[index].GetComponent<ELEZ_ButtonGroup>();
			Animal i = Button.GetParameter<Animal>();
			if( i != null && i.ID == iAnimal.ID ) {
				return false;
			}
		}

		for (int index = 0; index < UISlots.Length; index++) {
			ELEZ_ButtonGroup Button = UISlots[index].GetComponent<ELEZ_ButtonGroup>();
			Animal i = Button.GetParameter<Animal>();
			if( i == null ) {
				AddAnimal( index, iAnimal );
				return true;
			}
		}

		// Every slot is full and nothing was added.
		return false;
	}

	public void AddAnimal( int iIndex, Animal aAnimal )
	{
		ELEZ_ButtonGroup Button = UISlots[iIndex].GetComponent<ELEZ_ButtonGroup>();
		// The parameter is set before SetUp because SetUp reads it back to build the icon.
		Button.SetParameter<Animal>(aAnimal);
		
		UISlots[iIndex].SetUp();
	}

	public void Remove(Animal iAnimal)
	{
		for (int index = 0; index < UISlots.Length; index++) {
			ELEZ_ButtonGroup Button = UISlots[index].GetComponent<ELEZ_ButtonGroup>();
			Animal i = Button.GetParameter<Animal>();
			if(i != null && i.ID == iAnimal.ID) {
				UISlots[index].Clear();
			}
		}
	}
	
	public void UpdateStatus( int iCost )
	{
		for (int index = 0; index < UISlots.Length; index++) {
			UISlots[index].UpdateStatus( iCost );
		}
	}
}
