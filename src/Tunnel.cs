using UnityEngine;

/**
 * トンネルギミックのイベントです
 */
public class Tunnel : MonoBehaviour
{
	void OnTriggerEnter(Collider iCollider)
	{
		GameObject aTargetObject = iCollider.gameObject;
		// Only layer 14 objects are notified. SendMessage requires a receiver by default, so each
		// such object needs the matching tunnel handler.
		if(aTargetObject.layer == 14)
		{
			aTargetObject.SendMessage("OnTunnelEnter");
		}
	}
	
	void OnTriggerStay(Collider iCollider)
	{
		GameObject aTargetObject = iCollider.gameObject;
		if(aTargetObject.layer == 14)
		{
			aTargetObject.SendMessage ("OnTunnelStay");
		}
	}
	
	void OnTriggerExit(Collider iCollider)
	{
		GameObject aTargetObject = iCollider.gameObject;
		if(aTargetObject.layer == 14)
		{
			aTargetObject.SendMessage ("OnTunnelExit");
		}
	}
}
