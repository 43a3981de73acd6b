/*
 * Loads the wave list through the XML import singleton and indexes it by ID in static fields. Once
 * Initialize has run, GetWave works without an instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class Waves : EL_XMLImportSingleton<Waves> {
  
  public  Wave[]                        List;
  private static Wave[] sWaves = null;
  private static Dictionary<int, Wave>  sWaveMap;
  /// <summary>
  /// Returns null for an unknown ID, or before Initialize has built the map.
  /// </summary>
  public  static Wave    GetWave( int iID )        { return sWaveMap != null && sWaveMap.ContainsKey( iID ) ? sWaveMap[ iID ] : null; }
  
  protected override void Initialize()
  {
    sWaves   = List;
    sWaveMap = new Dictionary<int, Wave>();
    foreach( Wave lWave in sWaves )
    {
      // Dictionary.Add throws on a repeated ID, so wave IDs must be unique.
      sWaveMap.Add( lWave.ID, lWave );
    }
  }
}
