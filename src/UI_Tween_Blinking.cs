/*
 * Makes the object blink by tweening a value from 0 to 1 in 0.7 seconds and back, looping without
 * end; each step goes to OnUpdateAlpha, which sets the UI_Color alpha, so one fade out and in
 * takes 1.4 seconds.
 */
using UnityEngine;

// @summary ティンクル
public class UI_Tween_Blinking : MonoBehaviour
{
  // @summary 実行
  public void Execute()
  {
    var lTweenArgs  = iTween.Hash
      (
        "from", 0.0f,
        "to", 1.0f,
        "time", 0.7f,
        "looptype", "pingPong",
        "easetype", iTween.EaseType.easeInOutCubic,
        "onupdate", "OnUpdateAlpha"
      );
    
    iTween.ValueTo( gameObject, lTweenArgs );
  }

  /// <summary>
  /// iTween calls this by the name given in onupdate.
  /// </summary>
  private void OnUpdateAlpha( float iAlpha )
  {
    // @summary 色変更
    var lColor        = GetComponent<UI_Color>();
    lColor.SetAlpha( iAlpha );
  }
}
