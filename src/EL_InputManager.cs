/*
 * Reduces Unity touch input to the first touch, copying only its screen position and phase.
 */
using UnityEngine;

/*=========================================================================================
  ライブラリ：入力、一本のタッチだけを扱う
=========================================================================================*/
public static class EL_InputManager
{
	public struct Touch
	{
		public Vector2 position;		// スクリーン座標（ピクセル）
		public TouchPhase phase;
	}

	// タッチの取得、触れているフレーム（離したフレームも）は true
	public static bool GetTouch(out Touch oTouch)
	{
		// When there is no touch, the out value is a zeroed Touch, so callers must check the
		// return value before using it.
		oTouch = new Touch();
		if (Input.touchCount <= 0) return false;

		// Index 0 is the first finger Unity reports, and any other fingers are ignored.
		UnityEngine.Touch zTouch = Input.GetTouch(0);
		oTouch.position = zTouch.position;
		oTouch.phase = zTouch.phase;
		return true;
	}
}
