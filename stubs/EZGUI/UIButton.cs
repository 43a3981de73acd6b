// Stand-in for EZ GUI (third-party Unity asset): UIButton, IUIObject and the drag-and-drop types.
using UnityEngine;

public interface IUIObject
{
	GameObject DropTarget { get; set; }
	bool DropHandled { get; set; }
	void CancelDrag();
	Transform transform { get; }
	GameObject gameObject { get; }
}

public delegate void EZValueChangedDelegate( IUIObject iObject );

public enum EZDragDropEvent { Grab, Move, DragContinue, DragStop, Drop, StartDrag, DragStickyMove }

public struct EZDragDropParams
{
	public EZDragDropEvent evt;
	public IUIObject dragObj;
}

// A sprite button: tapped and dragged by UIManager.Press / UIManager.Drag.
public class UIButton : MonoBehaviour, IUIObject
{
	public enum CONTROL_STATE { NORMAL, ACTIVE, DISABLED }

	public float width;
	public float height;
	public string text = "";
	public Color color = Color.white;
	// layers a drop target may be on; an object on another layer is no target
	public int dropMask = -1;

	public bool IsDraggable { get; set; }
	public GameObject DropTarget { get; set; }
	public bool DropHandled { get; set; }

	private EZValueChangedDelegate mValueChanged;
	private bool mHidden;
	private bool mPressed;
	private Vector3 mDragStart;

	public CONTROL_STATE controlState
	{
		get
		{
			if ( !enabled ) return CONTROL_STATE.DISABLED;
			return mPressed ? CONTROL_STATE.ACTIVE : CONTROL_STATE.NORMAL;
		}
	}

	public void AddValueChangedDelegate( EZValueChangedDelegate iDelegate ) { mValueChanged += iDelegate; }

	public void Hide( bool iHide )
	{
		mHidden = iHide;
		if ( renderer != null ) renderer.enabled = !iHide;
		foreach ( SpriteText lText in GetComponentsInChildren<SpriteText>() ) lText.Hide( iHide );
	}

	public bool IsHidden() { return mHidden; }

	public void SetColor( Color iColor ) { color = iColor; }

	public void SetSize( float iWidth, float iHeight ) { width = iWidth; height = iHeight; }

	// back to where the drag started
	public void CancelDrag()
	{
		transform.position = mDragStart;
		DropTarget = null;
	}

	// the pressed state lasts one frame after a tap
	void LateUpdate() { mPressed = false; }

	internal bool IsTappable() { return !mHidden && enabled; }

	internal void Tap()
	{
		mPressed = true;
		if ( mValueChanged != null ) mValueChanged( this );
	}

	internal void DragOnto( GameObject iTarget )
	{
		if ( iTarget != null && ( dropMask & ( 1 << iTarget.layer ) ) == 0 ) iTarget = null;
		mDragStart = transform.position;
		DropTarget = null;
		DropHandled = false;
		// no StartDrag: the scripts free the held slot on it, and a drop onto a filled slot swaps only while the dragged object still knows its slot
		Send( gameObject, EZDragDropEvent.Grab );
		if ( iTarget != null ) {
			Vector3 lPosition = iTarget.transform.position;
			lPosition.z = transform.position.z;
			transform.position = lPosition;
		}
		foreach ( EZDragDropEvent lEvent in new[] { EZDragDropEvent.Move, EZDragDropEvent.DragContinue } ) {
			Send( gameObject, lEvent );
			if ( iTarget != null && iTarget != gameObject ) Send( iTarget, lEvent );
		}
		// released: the target hears the drop first, then the dragged object
		DropTarget = iTarget;
		if ( iTarget != null && iTarget != gameObject ) Send( iTarget, EZDragDropEvent.Drop );
		Send( gameObject, EZDragDropEvent.Drop );
		if ( !DropHandled ) CancelDrag();
	}

	void Send( GameObject iTo, EZDragDropEvent iEvent )
	{
		EZDragDropParams lParams = new EZDragDropParams();
		lParams.evt = iEvent;
		lParams.dragObj = this;
		iTo.SendMessage( "OnEZDragDrop", lParams, SendMessageOptions.DontRequireReceiver );
	}
}
