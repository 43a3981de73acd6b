/*
 * Sends a Goal message to colliders entering the trigger, except that ground-tagged goals skip
 * air-layer enemies and air-tagged goals skip ground-layer ones.
 */
using UnityEngine;

// ゴール.
public class Goal : MonoBehaviour {

	// 空中.
	private bool mIsAir;

	// トリガに入った.
	private void OnTriggerEnter (Collider iCollider) {
		if (gameObject.tag == "Goal_Ground" && iCollider.gameObject.layer == (int)Game.Layer.ENEMY_AIR) {
			return;
		}
		if (gameObject.tag == "Goal_Air" && iCollider.gameObject.layer == (int)Game.Layer.ENEMY_GROUND) {
			return;
		}

		iCollider.SendMessage("Goal");
	}
}
