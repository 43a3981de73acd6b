/*
 * Forwards each trigger-enter collider to CallbackObject's OnTriggerEnter through SendMessage.
 */
using UnityEngine;

public class CrystalTrigger : MonoBehaviour
{
	public GameObject CallbackObject = null;

	void OnTriggerEnter( Collider iCollider )
	{
		CallbackObject.SendMessage( "OnTriggerEnter", iCollider );
	}
}
