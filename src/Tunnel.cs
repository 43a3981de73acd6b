using UnityEngine;

/**
 * トンネルギミックのイベントです
 */
public class Tunnel : MonoBehaviour
{
	void OnTriggerEnter(Collider iCollider)
	{
		GameObject aTargetObject = iCollider.gameObject;
		// Only ground enemies are notified. SendMessage requires a receiver by default, so each
		// such object needs the matching tunnel handler.
		if(aTargetObject.layer == (int)Game.Layer.ENEMY_GROUND)
		{
			aTargetObject.SendMessage("OnTunnelEnter");
		}
	}
	
	void OnTriggerStay(Collider iCollider)
	{
		GameObject aTargetObject = iCollider.gameObject;
		if(aTargetObject.layer == (int)Game.Layer.ENEMY_GROUND)
		{
			aTargetObject.SendMessage ("OnTunnelStay");
		}
	}
	
	void OnTriggerExit(Collider iCollider)
	{
		GameObject aTargetObject = iCollider.gameObject;
		if(aTargetObject.layer == (int)Game.Layer.ENEMY_GROUND)
		{
			aTargetObject.SendMessage ("OnTunnelExit");
		}
	}
}
