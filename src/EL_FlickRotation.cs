/*
 * Spins this object about Y in response to horizontal drags of the first touch. While touching,
 * the per-frame angle is the finger's x movement times DEGREES_PER_PIXEL. After release, the angle
 * shrinks by DECAY each frame.
 */
using UnityEngine;

/*=========================================================================================
  ライブラリ：横ドラッグで Y 軸回転、離すと惰性で回って止まる
=========================================================================================*/
public class EL_FlickRotation : MonoBehaviour
{
	private const float DEGREES_PER_PIXEL = 0.5f;		// ドラッグ 1 ピクセルの回転角
	private const float DECAY = 0.9f;					// 惰性の減衰（1 フレーム）

	private bool mIsEnable = true;
	private float mLastX;
	private float mSpeed = 0f;							// 1 フレームの回転角

	// false で回転を止めて惰性も消す
	public bool Enable
	{
		set { mIsEnable = value; mSpeed = 0f; }
	}

	void Update()
	{
		if (!mIsEnable) return;

		EL_InputManager.Touch zTouch;
		if (EL_InputManager.GetTouch(out zTouch))
		{
			// Example: a move from x 200 to x 210 gives 10 * 0.5 = 5 degrees this frame. The Began
			// frame gives 0, because mLastX still holds an old touch.
			if (zTouch.phase != TouchPhase.Began) mSpeed = (zTouch.position.x - mLastX) * DEGREES_PER_PIXEL;
			else mSpeed = 0f;
			mLastX = zTouch.position.x;
		}
		else
		{
			// Example: a speed of 5 falls to about 0.17 after 32 frames, and repeated
			// multiplication alone never brings it exactly to 0.
			mSpeed *= DECAY;
		}

		Vector3 zAngles = transform.localRotation.eulerAngles;
		zAngles.y -= mSpeed;
		transform.localRotation = Quaternion.Euler(zAngles);
	}
}
