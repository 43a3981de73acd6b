/*
 * A menu that shows a message and a chosen subset of named buttons, and records which one was
 * pressed. Setup fills in the text and hides the unlisted buttons, and OnButtonPressed maps the
 * pressed button's name to a result and closes the dialog. The inherited close sequence then calls
 * SendFinishMessage, which sends OnDialogFinish after the base OnDismissFinish.
 */
using UnityEngine;

/*=========================================================================================
  ライブラリ：ダイアログ
  メッセージは子の "Message" の SpriteText、ボタンはオブジェクト名で結果に対応する
  （OK, Yes, No, Cancel, Restore → UI_Manager.DIALOG_*）
  ボタンが押されると結果を覚えて閉じ、閉じ終わると復帰オブジェクトへ
  OnDismissFinish、OnDialogFinish の順に送る
=========================================================================================*/
public class ELEZ_Dialog : ELEZ_Menu
{
	/// <summary>
	/// Starts at cancel and is reset to it on every Setup, so a dialog closed without a mapped
	/// button reports cancel.
	/// </summary>
	private int mResult = UI_Manager.DIALOG_CANCEL;

	// メッセージと出すボタン（結果の値）の設定、開いている間は断る
	public bool Setup(string iMessage, params int[] iButtons)
	{
		if (IsBoot()) return false;

		mResult = UI_Manager.DIALOG_CANCEL;
		// Calls the static overload, which walks the whole subtree under the dialog.
		Setup(transform, iMessage, iButtons);
		return true;
	}

	// 押されたボタンの結果、閉じたあとも残る
	public int GetResult()
	{
		return mResult;
	}

	public override void OnButtonPressed(ELEZ_ButtonAction iButton)
	{
		int zResult = GetButtonResult(iButton.name);
		// Names outside the five map to -1 and fall back to the menu rule, which closes the dialog
		// only when the button has TerminateMenu set.
		if (zResult < 0)
		{
			base.OnButtonPressed(iButton);
			return;
		}

		mResult = zResult;
		Terminate();
	}

	protected override void SendFinishMessage(GameObject iResumeObject)
	{
		base.SendFinishMessage(iResumeObject);
		iResumeObject.SendMessage("OnDialogFinish", this, SendMessageOptions.DontRequireReceiver);
	}

	// 子をたどって（非アクティブも）メッセージとボタンを設定
	private static void Setup(Transform iParent, string iMessage, int[] iButtons)
	{
		foreach (Transform zChild in iParent)
		{
			if (zChild.name == "Message")
			{
				SpriteText zText = zChild.GetComponent<SpriteText>();
				if (zText != null) zText.Text = iMessage;
			}

			int zResult = GetButtonResult(zChild.name);
			UIButton zButton = zChild.GetComponent<UIButton>();
			if (zResult >= 0 && zButton != null)
			{
				// Example: with iButtons holding DIALOG_YES and DIALOG_NO, the Yes and No buttons
				// are shown and OK, Cancel and Restore are hidden.
				zButton.Hide(System.Array.IndexOf(iButtons, zResult) < 0);
			}

			// Recursing into every child finds a Message or button at any depth, and every object
			// with a matching name is handled.
			Setup(zChild, iMessage, iButtons);
		}
	}

	// ボタン名から結果、対応しない名前は -1
	private static int GetButtonResult(string iName)
	{
		switch (iName)
		{
		case "OK":			return UI_Manager.DIALOG_OK;
		case "Yes":			return UI_Manager.DIALOG_YES;
		case "No":			return UI_Manager.DIALOG_NO;
		case "Cancel":		return UI_Manager.DIALOG_CANCEL;
		case "Restore":		return UI_Manager.DIALOG_RESTORE;
		}
		return -1;
	}
}
