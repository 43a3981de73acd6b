// Stand-in for EZ GUI (third-party Unity asset). SKELETON.
using UnityEngine;
// ======================= EZ GUI (third party) =======================
public interface IUIObject {
  GameObject DropTarget { get; set; }
  bool DropHandled { get; set; }
  void CancelDrag();
  Transform transform { get; }
  GameObject gameObject { get; }
}
public enum EZDragDropEvent { Grab, Move, DragContinue, DragStop, Drop, StartDrag, DragStickyMove }
public struct EZDragDropParams { public EZDragDropEvent evt; public IUIObject dragObj; }
public class UIButton : MonoBehaviour {                       // also an IUIObject in EZ GUI
  public enum CONTROL_STATE { NORMAL, OVER, ACTIVE, DISABLED }
  public CONTROL_STATE controlState { get { return CONTROL_STATE.NORMAL; } }
  public bool DropHandled { get; set; }
  public bool IsDraggable { get; set; }
  public float width, height;
  public Color color;
  public void Hide(bool iHide) {}
  public bool IsHidden() { return false; }
  public void SetColor(Color iColor) {}
  public void SetSize(float iWidth, float iHeight) {}
}
public class SpriteText : MonoBehaviour {
  public string Text { get; set; }
  public Color color;
  public Vector3 TopLeft, BottomRight;
  public void SetColor(Color iColor) {}
  public void Hide(bool iHide) {}
}
public class EZCameraSettings { public Camera camera; }
public class UIManager : MonoBehaviour {
  public static UIManager instance;
  public Camera rayCamera;
  public EZCameraSettings[] uiCameras;
  public float dragThreshold;
}
public class EZAnimator : MonoBehaviour { public static void StopAnimationPump() {} }
