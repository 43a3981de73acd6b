/*
 * Draws a horizontal bar. SetValue clamps the value and resizes the UIButton on the same object,
 * and GetStart and GetEnd give the two ends of the bar in the parent's space.
 */
using UnityEngine;

/*=========================================================================================
  ライブラリ：ゲージ、値 0～1 で始点から右へ伸びるバー
  始点はこのオブジェクトの位置（親の座標系）、同じオブジェクトの UIButton の幅を変える
=========================================================================================*/
public class ELEZ_Gauge : MonoBehaviour
{
	public float Length = 100f;			// 値 1 のときの長さ

	private float mValue = 0f;

	public void SetValue(float iValue)
	{
		// Example: with Length 100, SetValue(1.5) stores 1 and sets width 100, while
		// SetValue(0.25) sets width 25 and GetEnd gives start + (25, 0, 0).
		mValue = Mathf.Clamp(iValue, 0f, 1f);

		UIButton zBar = GetComponent<UIButton>();
		if (zBar != null) zBar.SetSize(Length * mValue, zBar.height);
	}

	// 始点
	public Vector3 GetStart()
	{
		return transform.localPosition;
	}

	// 今の値の終点
	public Vector3 GetEnd()
	{
		return GetStart() + Vector3.right * (Length * mValue);
	}

	public float GetLength()
	{
		return Length;
	}
}
