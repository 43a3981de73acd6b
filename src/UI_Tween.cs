/*
 * Runs every ELTween_Action whose ID equals the given one on this GameObject; all matches run, and
 * an unknown ID runs none.
 */
using UnityEngine;

public class UI_Tween : MonoBehaviour
{
  // @summary トゥイーンアクション
  public ELTween_Action[] Tween_Actions;
  
  // @summary 実行
  // @param iActionID アクションID
  public void Execute( string iActionID )
  {
    foreach (var lTween_Action in Tween_Actions)
    {
      if (iActionID == lTween_Action.ID)
      {
        lTween_Action.Execute(this.gameObject);
      }
    }
  }
}
