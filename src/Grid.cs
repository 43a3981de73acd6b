/*
 * Stores a UnitBase reference and can drop this object onto the ground layer beneath it.
 */
using UnityEngine;

// グリッド.
public class Grid : MonoBehaviour {

	// ユニットベース.
	private UnitBase mUnitBase;

	// ユニットベースを設定する.
	public void SetUnitBase(UnitBase iUnitBase) {
		mUnitBase = iUnitBase;
	}

	// ユニットベースを取得する.
	public UnitBase GetUnitBase() {
		return mUnitBase;
	}

	// 位置を最適化する.
	public void OptimizePosition() {
		// レイを作る.
		RaycastHit hit;
		// Casting from 100 units up also finds ground slightly above the object; with no hit the
		// position is kept, and 0.1 lifts the object just off the surface.
		Vector3 offset = Vector3.up * 100.0f;
		Vector3 position = transform.position + offset;
		if (Physics.Raycast (position, Vector3.down, out hit, Mathf.Infinity, Game.GetLayerMask(Game.Layer.GROUND))) {
			transform.position = hit.point + Vector3.up * 0.1f;
		}
	}
}
