/*
 * Serializable data for one enemy entry and one timed wave of a stage placement.
 */
using System;
using UnityEngine;

[Serializable]
public class PlacementEnemy {
	public int EnemyID;
	public float GenerateInterval;
}

[Serializable]
public class PlacementWave {
	public float Seconds;
	public int WaveID;
	public float EnemyRate;

	// 倒すとじゅ～じゅ～出来る力の大きさボーナス
	public int PushBonus;
}
