/*
 * Sends OnHalfwayPoint to each collider entering the trigger, except those on the ENEMY_AIR layer.
 */
using UnityEngine;

// 中間ポイント.
public class HalfwayPoint : MonoBehaviour {

	// トリガに入った.
	private void OnTriggerEnter (Collider iCollider) {
		if (iCollider.gameObject.layer == (int)Game.Layer.ENEMY_AIR) {
			return;
		}
		iCollider.SendMessage("OnHalfwayPoint");
	}
}
