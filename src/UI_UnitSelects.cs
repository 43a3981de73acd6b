/*
 * Gives the slots in UIUnitSelects one animal each, in the order the map yields its values; there
 * must be at least as many slots as animals.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_UnitSelects : MonoBehaviour {
  public  UI_UnitSelect[] UIUnitSelects;
  
  public void UpdateStatus()
  {
    Dictionary<int, Animal> lAnimalMap = Animals.GetAnimalMap();
    int lSetIndex = 0;
    foreach ( Animal lAnimal in lAnimalMap.Values )
    {
      UIUnitSelects[ lSetIndex ].SetUp( lAnimal );
      lSetIndex++;
    }
  }
}
