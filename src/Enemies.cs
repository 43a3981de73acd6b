/*
 * Loads the enemy table into List, and Initialize publishes it as a static array and an ID-keyed
 * map for lookups. Initialize must run before the static getters are used, and a repeated ID makes
 * Dictionary.Add throw.
 */
using UnityEngine;
using System.Collections.Generic;

public class Enemies : EL_XMLImportSingleton<Enemies>
{
	public Enemy[] List;

	// key : 敵ID
	private static Dictionary<int, Enemy> sEnemyMap	= null;

	private static Enemy[] sEnemyList			= null;

	public static Dictionary<int, Enemy> GetEnemies()
	{
		return sEnemyMap;
	}

	public static Enemy[] GetEnemyList()
	{
		return sEnemyList;
	}
	
	// 引数としてIDを受け取り、敵情報を返す
	// 照合キーがない場合はNull
	public static Enemy GetEnemy( int iID )
	{
		if(sEnemyMap.ContainsKey( iID ))
		{
			return sEnemyMap[iID];
		}
		
		return null;
		
	}

	protected override void Initialize()
	{
		sEnemyList			= List;

		sEnemyMap			= new Dictionary<int, Enemy>();

		foreach(Enemy lEnemy in List)
		{
			sEnemyMap.Add( lEnemy.GetID(), lEnemy );
		}
	}
}
