/*
 * Turns a press on this object's UIButton into a report to whatever owns the button. Awake, or a
 * later Hook, registers OnValueChanged once, which calls the overridable OnPressed, which calls
 * Report to walk up the parents. The nearest ELEZ_ButtonGroup or ELEZ_Menu takes the report, and a
 * disabled menu swallows the press instead of letting it climb further.
 */
using UnityEngine;

/*=========================================================================================
  ライブラリ：ボタンの押下をメニューへ伝える
  同じオブジェクトの UIButton が押されると、親をたどって最初のボタングループか
  メニューへ知らせる（メニューが有効なときだけ OnButtonPressed が呼ばれる）
=========================================================================================*/
public class ELEZ_ButtonAction : MonoBehaviour
{
	public bool TerminateMenu = false;		// メニューの基本処理でメニューを閉じる

	private object mParameter = null;
	private UIButton mHookButton = null;

	// 付随するデータ
	public void SetParameter<T>(T iParameter)
	{
		// Stored as object, so GetParameter must ask for the same type or a base of it to get the
		// value back.
		mParameter = iParameter;
	}

	// 無ければ null
	public T GetParameter<T>() where T : class
	{
		// Only class types can be requested, and a value of another type gives null.
		return mParameter as T;
	}

	protected virtual void Awake()
	{
		Hook();
	}

	// UIButton へ押下の登録（二度目以降は何もしない）
	internal void Hook()
	{
		UIButton zButton = GetComponent<UIButton>();
		// Comparing with mHookButton makes repeated calls, such as Awake followed by Setup, add
		// the delegate only once for the same UIButton.
		if (zButton == null || zButton == mHookButton) return;

		mHookButton = zButton;
		zButton.AddValueChangedDelegate(OnValueChanged);
	}

	private void OnValueChanged(IUIObject iObject)
	{
		OnPressed();
	}

	// 押された
	protected virtual void OnPressed()
	{
		Report(this);
	}

	// 親をたどって持ち主へ知らせる
	protected void Report(ELEZ_ButtonAction iButton)
	{
		// The walk starts at the parent, so a group or menu on the button's own object is never
		// reached. On any one parent a group is checked before a menu, and if neither is found up
		// to the root, the press is dropped.
		for (Transform zParent = transform.parent; zParent != null; zParent = zParent.parent)
		{
			ELEZ_ButtonGroup zGroup = zParent.GetComponent<ELEZ_ButtonGroup>();
			if (zGroup != null)
			{
				zGroup.OnChildPressed(iButton);
				return;
			}

			ELEZ_Menu zMenu = zParent.GetComponent<ELEZ_Menu>();
			if (zMenu != null)
			{
				if (zMenu.IsEnable()) zMenu.OnButtonPressed(iButton);
				return;
			}
		}
	}
}
