// Stand-in for iTween (third-party Unity asset). SKELETON.
using UnityEngine;
using System.Collections;
// ======================= iTween (third party) =======================
public class iTween : MonoBehaviour {                         // a Component: GetComponent<iTween>() marks "tween running"
  public enum EaseType { linear, easeInOutCubic, easeInOutSine, easeInQuad, easeInSine, easeOutQuad }
  public enum LoopType { none, loop, pingPong }
  public static Hashtable Hash(params object[] iArgs) { return new Hashtable(); }
  public static void MoveTo(GameObject iTarget, Hashtable iArgs) {}
  public static void MoveFrom(GameObject iTarget, Hashtable iArgs) {}
  public static void MoveAdd(GameObject iTarget, Hashtable iArgs) {}
  public static void RotateTo(GameObject iTarget, Hashtable iArgs) {}
  public static void ScaleTo(GameObject iTarget, Hashtable iArgs) {}
  public static void FadeTo(GameObject iTarget, Hashtable iArgs) {}
  public static void ValueTo(GameObject iTarget, Hashtable iArgs) {}
  public static void Stop(GameObject iTarget) {}
}
