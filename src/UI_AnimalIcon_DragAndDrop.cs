/*
 * Handles EZ GUI drag events for one animal icon and remembers the slot it last landed in
 * (mPreDropTarget), which UI_AnimalSlot_DragAndDrop reads and sets through the accessors. A drop
 * with no target sends the icon back to its parent, and every drop asks ancestors to run
 * OnUpdateSlotStatus.
 */
using UnityEngine;

public class UI_AnimalIcon_DragAndDrop : MonoBehaviour
{
	private GameObject mHome;
	private Vector3 mHomePosition;
	private UI_AnimalSlot_DragAndDrop mPreDropTarget;

	public UI_AnimalSlot_DragAndDrop GetPreDropTarget()
	{
		return mPreDropTarget;
	}
	public void SetPreDropTarget(UI_AnimalSlot_DragAndDrop iPreDropTarget)
	{
		mPreDropTarget = iPreDropTarget;
	}
	
	void OnEZDragDrop(EZDragDropParams parms)
	{
		switch (parms.evt) {
		case EZDragDropEvent.Grab:
			break;
		case EZDragDropEvent.Move:
			Vector3 pos = transform.localPosition;
			// While moving, the icon sits 10 units below its home z and is scaled to 1.1.
			pos.z = mHomePosition.z - 10.0f;
			transform.localPosition = pos;
			transform.localScale = Vector3.one*1.1f;
			break;
		case EZDragDropEvent.DragContinue:
			if (mPreDropTarget != null) {
				mPreDropTarget.SetCurrentAnimal( null );
			}
			
			break;
		case EZDragDropEvent.DragStop:
			if (mPreDropTarget != null) {
				mPreDropTarget.SetCurrentAnimal (null);
			}
			
			break;
		case EZDragDropEvent.Drop:
			transform.localScale = Vector3.one;
			// With no target, the slot the icon came from is told that it left, and the icon is
			// placed at its parent's position shifted 2 units along -z.
			if (parms.dragObj.DropTarget == null) {
				if (mPreDropTarget != null) {
					mPreDropTarget.OnDropOut (GetComponent<UIButton>());
					mPreDropTarget = null;
					SoundManager.Play (SE.SLOT_OUT);
				}
				parms.dragObj.DropTarget = mHome;
				parms.dragObj.DropHandled = true;
				parms.dragObj.transform.position = mHome.transform.position + Vector3.back*2.0f;
				mPreDropTarget = null;
			}
			else {
				mPreDropTarget = parms.dragObj.DropTarget.GetComponent<UI_AnimalSlot_DragAndDrop>();
			}
			
			SendMessageUpwards ("OnUpdateSlotStatus");
			break;
		case EZDragDropEvent.StartDrag:
			Vector3 pos2 = transform.localPosition;
			pos2.z = mHomePosition.z - 10.0f;
			transform.localPosition = pos2;
			transform.localScale = Vector3.one;
			if( mPreDropTarget != null ) {
				mPreDropTarget.OnDropOut (GetComponent<UIButton>());
				mPreDropTarget = null;
			}
			SoundManager.Play (SE.SLOT_OUT);
			break;
		case EZDragDropEvent.DragStickyMove:
			break;
		}
	}

	void Start () 
	{
		// The parent is the home that a drop outside any slot returns the icon to.
		mHome = transform.parent.gameObject;
		mHomePosition = transform.localPosition;
	}
}
