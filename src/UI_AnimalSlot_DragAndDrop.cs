/*
 * Receives EZ GUI drag events for one drop slot and tracks which UI_UnitSelect it holds. OnDropIn
 * snaps an icon onto the slot and links the icon back to it; OnDropOut unlinks both. A drop onto
 * an occupied slot swaps the two icons when the dragged one came from another slot, and is
 * cancelled otherwise.
 */
using UnityEngine;

public class UI_AnimalSlot_DragAndDrop : MonoBehaviour
{
	public int 	SlotIndex;
	
	private UI_UnitSelect mCurrentAnimal;

	public UI_UnitSelect GetCurrentAnimal()
	{
		return mCurrentAnimal;
	}

	public void SetCurrentAnimal( UI_UnitSelect iAnimal )
	{
		mCurrentAnimal = iAnimal;
	}
	
	public void OnDropIn( UIButton iDragObj )
	{
		iDragObj.DropHandled = true;
		// The icon is placed at the slot's position shifted 2 units along -z.
		iDragObj.transform.position = transform.position + Vector3.back*2.0f;
		mCurrentAnimal = iDragObj.gameObject.GetComponent<UI_UnitSelect>();

		iDragObj.transform.GetComponent<UI_AnimalIcon_DragAndDrop> ().SetPreDropTarget (this);
	}
	
	public void OnDropOut( UIButton iDragObj )
	{
		mCurrentAnimal = null;

		iDragObj.transform.GetComponent<UI_AnimalIcon_DragAndDrop> ().SetPreDropTarget (null);
	}

	void OnEZDragDrop(EZDragDropParams parms)
	{
		switch (parms.evt) {
		case EZDragDropEvent.Move:
			return;
		case EZDragDropEvent.DragContinue:
			break;
		case EZDragDropEvent.DragStop:
			// When a drag stops, only this slot's own animal is released; other icons passing over
			// leave the slot alone.
			if( mCurrentAnimal != null && mCurrentAnimal == parms.dragObj.gameObject.GetComponent<UI_UnitSelect>() ) {
				mCurrentAnimal = null;
			}
			
			break;
		case EZDragDropEvent.Drop:
			if (mCurrentAnimal != null) {
				UI_AnimalIcon_DragAndDrop otherItem = parms.dragObj.gameObject.GetComponent<UI_AnimalIcon_DragAndDrop>();
				if (otherItem != null && otherItem.GetPreDropTarget() != null) {
					// The occupant moves to the dragged icon's former slot, then the dragged icon
					// takes this one.
					UI_AnimalSlot_DragAndDrop targetSlot = otherItem.GetPreDropTarget();
					targetSlot.OnDropIn (mCurrentAnimal.GetComponent<UIButton>());
					
					OnDropIn (parms.dragObj.gameObject.GetComponent<UIButton>());
					SoundManager.Play (SE.SLOT_IN);
				}
				else {
					parms.dragObj.CancelDrag();
					SoundManager.Play (SE.SLOT_OUT);
				}
			}
			else if( mCurrentAnimal == null && parms.dragObj.DropTarget == gameObject )
			{
				OnDropIn (parms.dragObj.gameObject.GetComponent<UIButton>());
				SoundManager.Play (SE.SLOT_IN);
			}
			else {
				parms.dragObj.CancelDrag();
				SoundManager.Play (SE.SLOT_OUT);
			}
			break;
		default:
			return;
		}

		return;
	}
}
