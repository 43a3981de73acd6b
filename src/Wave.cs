/*
 * A serialized wave record. IsExistAirCraft returns true as soon as any placed enemy resolves to
 * an aircraft, and skips enemy IDs that have no entry.
 */
using System;
using UnityEngine;

[Serializable]
public class Wave {
  public int ID;
  public PlacementEnemy[] PlacementEnemys;
  public bool IsExistAirCraft()
  {
    foreach( PlacementEnemy lPlacementEnemy in PlacementEnemys )
    {
      Enemy lEnemy = Enemies.GetEnemy( lPlacementEnemy.EnemyID );
      if( lEnemy != null && lEnemy.IsAirCraft() )
      {
        return true;
      }
    }
    return false;
  }
}
