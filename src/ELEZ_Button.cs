/*
 * Wraps ELEZ_ButtonAction with a way to hide the button and a switch that mutes presses. Presses
 * still arrive through the inherited hook, and OnPressed drops them while control is off.
 */
using UnityEngine;

/*=========================================================================================
  ライブラリ：ボタン（表示と操作の切り替えができる）
=========================================================================================*/
public class ELEZ_Button : ELEZ_ButtonAction
{
	private bool mIsControl = true;

	// 押下の登録（階層が変わったあとに呼ぶ）
	public void Setup()
	{
		Hook();
	}

	// 隠す
	public void SetHide(bool iIsHide)
	{
		UIButton zButton = GetComponent<UIButton>();
		if (zButton != null) zButton.Hide(iIsHide);
	}

	// false の間は押されても知らせない
	public void SetControl(bool iIsEnable)
	{
		mIsControl = iIsEnable;
	}

	protected override void OnPressed()
	{
		// Returning before base.OnPressed skips Report, so no group or menu above ever learns of
		// the press.
		if (!mIsControl) return;
		base.OnPressed();
	}
}
