/*
 * One enemy entry from the table, with its stats and helpers that build per-level resource paths
 * for its model and material.
 */
using UnityEngine;
using System;

[Serializable]
public class Enemy : EL_IDMapValue<int>
{
	public int ID;		// id
	public float	HP;					// 体力
	public float	Speed;				// 速度
	public float StealCount;            // 盗める数値
    public float Cost;                  // コスト

	public int GetID()
	{
		return ID;
	}

	/// <summary>
	/// Loads EnemyModels/EnemyModel_ followed by the three-digit level ID; level 2 of ID 5 gives
	/// EnemyModel_105.
	/// </summary>
	public Transform GetModel( int iLevel )
	{
		int lEnemyLevelID = GetLevelID( iLevel );
		string lName = string.Format("EnemyModels/EnemyModel_{0:000}", lEnemyLevelID);
		return Resources.Load( lName, typeof(Transform) ) as Transform;
	}
	
	public Material GetSharedMaterial( int iLevel )
	{
		string lName = string.Empty;
		// IDs 1 to 3 share one material at every level; other IDs load a per-level material
		// holder.
		if(1 <= ID && ID <= 3)
		{
			lName = "Enemies/MaterialHolder/Material_Enemy_Nomal";
		}
		else
		{
			int lEnemyLevelID = GetLevelID( iLevel );
			lName = string.Format("Enemies/MaterialHolder/Material_Enemy_{0:000}", lEnemyLevelID);
		}
		
		EnemyMaterial lMaterial = Resources.Load( lName, typeof(EnemyMaterial) ) as EnemyMaterial;
		
		return lMaterial.GetSharedMaterial();
	}

	public bool IsAirCraft()
	{
		return ID == 4;
	}

	public int GetLevelID( int iLevel )
	{
		// Level 1 keeps the raw ID and each further level adds 100; level 3 of ID 4 gives 204.
		return (iLevel - 1) * 100 + ID;
	}
}
