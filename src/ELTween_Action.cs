/*
 * A base for effects that are looked up by the ID string. Execute does nothing here, so calling it
 * on this class has no effect.
 */
using UnityEngine;

/*=========================================================================================
  ライブラリ：ID 付きの演出アクション（UI_Tween から ID で実行される）
  演出の中身は派生クラスで書く、このゲームには派生が無い
=========================================================================================*/
public class ELTween_Action : MonoBehaviour
{
	public string ID;

	// iTarget に演出を行う
	public virtual void Execute(GameObject iTarget)
	{
	}
}
