/*
 * Gathers child buttons under one reporter. A child's Report stops at this group, which records
 * the child as caller and then reports itself further up, so the menu receives the group and reads
 * GetCaller to learn which child was pressed.
 */
using UnityEngine;

/*=========================================================================================
  ライブラリ：ボタングループ
  子のボタンが押されるとグループ自身として持ち主へ知らせ、押された子は GetCaller で取れる
=========================================================================================*/
public class ELEZ_ButtonGroup : ELEZ_ButtonAction
{
	private ELEZ_ButtonAction mCaller = null;

	// 子のボタンを走査して登録し直す（階層が変わったあとに呼ぶ）
	public void Setup()
	{
		foreach (ELEZ_ButtonAction zButton in GetComponentsInChildren<ELEZ_ButtonAction>())
		{
			zButton.Hook();
		}
	}

	// 最後に押された子
	public ELEZ_ButtonAction GetCaller()
	{
		return mCaller;
	}

	// 子から
	public void OnChildPressed(ELEZ_ButtonAction iButton)
	{
		mCaller = iButton;
		Report(this);
	}

	// グループ自身の UIButton
	protected override void OnPressed()
	{
		// Pressing the group's own UIButton makes the group its own caller.
		OnChildPressed(this);
	}
}
