/*
 * Holds the animal catalogue and battle slot state in static fields, filled by Initialize from the
 * imported List. Lookups go through an ID map, and unknown IDs return null. Battle slots are an
 * array of BATTLE_SLOT_MAX (8) entries that can be replaced, cleared or set per index. The static
 * getters depend on Initialize having run.
 */
using UnityEngine;
using System.Collections.Generic;

public class Animals : EL_XMLImportSingleton<Animals> {

	public	Animal[]	List;

	private	static Animal[]			sAnimals;
	private static Dictionary<int, Animal>	sAnimalMap;
	private static Animal[]			sBattleSlots;
	private static int				sUnlockedSlotCount = 5;

	public const int BATTLE_SLOT_MAX = 8;
	/// <summary>
	/// Evaluates to 3.
	/// </summary>
	public const int BATTLE_SLOT_EXTENSION = BATTLE_SLOT_MAX - 5;

	public static Dictionary<int, Animal>	GetAnimalMap(){
		return sAnimalMap;
	}

	public static Animal[]	GetAnimals(){
		return sAnimals;
	}

	public static Animal	GetAnimal(int iID){
		if (sAnimalMap.ContainsKey(iID)){
			return sAnimalMap[iID];
		}
		return null;
	}

	public static void	SetUnlockedSlotCount(int iCount){
		sUnlockedSlotCount = iCount;
	}
	public static int	GetUnlockedSlotCount(){
		return sUnlockedSlotCount;
	}
	/// <summary>
	/// Adds slots up to BATTLE_SLOT_EXTENSION and returns how many were actually added. Example:
	/// from 1, adding 5 sets 3 and returns 2.
	/// </summary>
	public static int	AddUnlockedSlotCount(int iCount){

		if (sUnlockedSlotCount >= BATTLE_SLOT_EXTENSION) {
			return 0;
		}

		int before = sUnlockedSlotCount;
		sUnlockedSlotCount = Mathf.Min( sUnlockedSlotCount + iCount, BATTLE_SLOT_EXTENSION );
		return sUnlockedSlotCount - before;
	}

	public static Animal[] GetBattleSlots(){
		return sBattleSlots;
	}

	public static void SetBattleSlots( Animal[] iAnimals ){
		sBattleSlots = iAnimals;
	}

	public static void SetBattleSlot( int iIndex,Animal iAnimal ){
		// Out-of-range indexes are ignored.
		if( 0 <= iIndex && iIndex < sBattleSlots.Length ){
			sBattleSlots[ iIndex ] = iAnimal;
		}
	}

	public static void ClearBattleSlots(){
		sBattleSlots = new Animal[ BATTLE_SLOT_MAX ];
	}

	/// <summary>
	/// Only the NORMAL difficulty releases an animal, and the first animal whose ReleaseStage
	/// matches the stage wins.
	/// </summary>
	public static Animal GetReleaseAnimal( int iStageID,int iDifficulty ){

		if( iDifficulty != Stages.NORMAL ){
			return null;
		}

		foreach( Animal animal in sAnimals ){
			if( animal.ReleaseStage == iStageID ){
				return animal;
			}
		}
		return null;
	}

	protected override void Initialize(){
		sAnimals	= List;
		sAnimalMap	= new Dictionary<int, Animal>();
		foreach (Animal anm in List){
			// Dictionary.Add throws if two entries share an ID.
			sAnimalMap.Add(anm.GetID(), anm);
		}

		sBattleSlots	= new Animal[ BATTLE_SLOT_MAX ];
	}
}
