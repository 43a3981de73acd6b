// SKELETON of the maker's in-house library (EL_*, ELEZ_*, ELTween_*, GARRILIX_*); being written for real, one file a class.
global using GARRILIX_Menu = ELEZ_Menu;                 // section 3: one type under two names
global using GARRILIX_Dialog = ELEZ_Dialog;
global using GARRILIX_ButtonAction = ELEZ_ButtonAction;
global using GARRILIX_ButtonGroup = ELEZ_ButtonGroup;
global using GARRILIX_Button = ELEZ_Button;

using UnityEngine;
using System.Collections;

// ======================= EL_ (in-house) =======================
public class EL_Singleton<T> : MonoBehaviour where T : EL_Singleton<T> {
  static T sInstance;
  public static T GetInstance() { return sInstance; }        // null when no instance exists; never auto-creates
  protected virtual void Initialize() {}                      // called once, from Awake, for the registered instance
}
public class EL_XMLImportSingleton<T> : EL_Singleton<T> where T : EL_XMLImportSingleton<T> {
  // must fill the subclass's public `List` array before Initialize() runs
}
public class EL_FSM<S, O> {
  public void Initialize(O iOwner) {}
  public void AddState(S iID, EL_FSMState<S, O> iState) {}
  public void ChangeState(S iID) {}
  public void ChangeState(S iID, bool iFlag) {}               // only SceneManager.cs:130 passes true
  public S GetCurrentState() { return default(S); }
  public S GetPreviousState() { return default(S); }
  public S GetRequestState() { return default(S); }
  public int Interrupt(int iParameter) { return 0; }          // forwards to current state; 0 when none
  public void Update() {}
  public void Terminate() {}
}
namespace EL_FSM { }                                          // `using EL_FSM;` in AnimalState_Support_006.cs:3, AnimalState_View.cs:3
public class EL_FSMState<S, O> {                              // needs a public parameterless ctor (new() constraint, AnimalController.cs:648)
  public O GetThis() { return default(O); }
  public S GetID() { return default(S); }
  public virtual void Enter() {}
  public virtual void Update() {}
  public virtual void Exit() {}
  public virtual void Terminate() {}
  public virtual int Interrupt(int iParameter) { return 0; }
  protected static Object Instantiate(Object iOriginal, Vector3 iPosition, Quaternion iRotation) { return null; }
  protected static void Destroy(Object iObject, float iDelay) {}
}
public interface EL_IDMapValue<K> { K GetID(); }
public class EL_IDMap<K, V> where V : EL_IDMapValue<K> {
  public EL_IDMap(V[] iValues) {}
  public EL_IDMap(V[] iValues, K iInvalidID) {}
  public bool ContainsKey(K iID) { return false; }
  public V this[K iID] { get { return default(V); } }
}
public class EL_InputManager : MonoBehaviour {
  public struct Touch { public Vector2 position; public TouchPhase phase; }
  public static bool GetTouch(out Touch oTouch) { oTouch = new Touch(); return false; }
  // C# forbids overloads that differ only by ref/out (CS0663); the extra optional parameter is what
  // lets the 7 `ref` call sites and the 7 `out` call sites both compile.
  public static bool GetTouch(ref Touch ioTouch, int iIndex = 0) { return false; }
}
public class EL_ScreenFade : MonoBehaviour {
  public static void Fade(bool iIsFadeIn) {}
  public static void Fade(bool iIsFadeIn, GameObject iCallbackObject, string iCallbackMessage) {}
  public static bool IsFading() { return false; }
}
public static class EL_JNISignature {
  public static string Class(string iClassName) { return "L" + iClassName + ";"; }
  public static string Function(string iReturn, params string[] iArguments) { return "(" + string.Concat(iArguments) + ")" + iReturn; }
}
public class EL_FlickRotation : MonoBehaviour { public bool Enable = true; }

// ======================= ELTween_ / ELEZ_ / GARRILIX_ =======================
public class ELTween_Action : MonoBehaviour { public string ID; public void Execute(GameObject iTarget) {} }

public class ELEZ_Menu : MonoBehaviour {
  public virtual void Boot(GameObject iResumeObject) {}       // iResumeObject may be null
  protected virtual void BringIn(GameObject iResumeObject) {}
  public void BootChild(ELEZ_Menu iChild) {}
  public virtual void Terminate() {}
  public bool IsBoot() { return false; }
  public bool IsEnable() { return false; }
  public bool IsBlindAnimation() { return false; }
  public virtual void OnButtonPressed(ELEZ_ButtonAction iButton) {}
  protected virtual void OnBootFinish() {}
  protected virtual void OnTerminateFinish() {}
  protected virtual void OnDismissFinish(ELEZ_Menu iMenu) {}
  protected virtual void SetBlind(bool iIsActive, bool iIsTween) {}
  protected virtual void Awake() {}
  protected virtual void Start() {}
  protected static string GetValueFromPrefix(string iName, string iPrefix) { return null; }
}
public class ELEZ_Dialog : ELEZ_Menu {
  public bool Setup(string iMessage, params int[] iButtons) { return true; }
  public int GetResult() { return 0; }
}
public class ELEZ_ButtonAction : MonoBehaviour {
  public void SetParameter<T>(T iParameter) {}
  public T GetParameter<T>() where T : class { return null; }
  protected virtual void Awake() {}
}
public class ELEZ_ButtonGroup : ELEZ_ButtonAction {
  public void Setup() {}
  public ELEZ_ButtonAction GetCaller() { return null; }
}
public class ELEZ_Button : ELEZ_ButtonAction {                // inheritance from ELEZ_ButtonAction is not required by any call site
  public void Setup() {}
  public void SetHide(bool iIsHide) {}
  public void SetControl(bool iIsEnable) {}
}
public class ELEZ_Gauge : MonoBehaviour {
  public void SetValue(float iValue) {}
  public Vector3 GetStart() { return Vector3.zero; }
  public Vector3 GetEnd() { return Vector3.zero; }
  public float GetLength() { return 0f; }
}
public class ELEZ_ColorUpdater : MonoBehaviour {}
public class GARRILIX_Tween_Blind : MonoBehaviour {}
public static class GARRILIX_DialogResult {                   // int constants, not an enum (CS0019 otherwise)
  public const int CANCEL = 0;                                // = UI_Manager.DIALOG_CANCEL
  public const int OK = 2;                                    // = UI_Manager.DIALOG_YES: every .OK test follows a Yes/No dialog
  public const int NO = 3;                                    // = UI_Manager.DIALOG_NO
  public const int RESTORE = 4;                               // = UI_Manager.DIALOG_RESTORE
}
