/*
 * A menu with a timed open and close life cycle and a cover count that disables the menus beneath
 * it. Boot activates the object, blinds the resume menu and raises its count, then runs
 * BootProcess, which calls BringIn a frame later and OnBootFinish once BOOT_SECONDS have passed.
 * Terminate closes the child menus and runs TerminateProcess, which deactivates the object, calls
 * OnTerminateFinish and messages the resume object, whose OnDismissFinish lowers the count again.
 * Subclasses hook in through the virtual callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/*=========================================================================================
  ライブラリ：メニュー
  Boot で開き（すぐ IsBoot）、出現が終わると OnBootFinish。
  Terminate で閉じ、数フレーム後に非アクティブになって OnTerminateFinish、
  復帰オブジェクトへ OnDismissFinish を送る。
  復帰オブジェクトのメニューは、上にメニューが開いている間ブラインドがかかり無効になる。
  時間は実時間（ポーズで timeScale が 0 でも進む）
=========================================================================================*/
public class ELEZ_Menu : MonoBehaviour
{
	private const float BOOT_SECONDS = 0.3f;			// 出現
	private const float TERMINATE_SECONDS = 0.1f;		// 消去（バトル終了の DestroyMenus までに閉じ終わる）
	private const float BLIND_SECONDS = 0.2f;			// ブラインドの演出

	/// <summary>
	/// True from Boot until TerminateProcess ends. It stops Boot from reopening an open menu and
	/// Terminate from acting on a closed one.
	/// </summary>
	private bool mIsBoot = false;
	/// <summary>
	/// True only between Terminate and the end of TerminateProcess. BootProcess checks it so that a
	/// menu closed early skips BringIn or OnBootFinish.
	/// </summary>
	private bool mIsTerminate = false;
	private GameObject mResumeObject = null;
	private List<ELEZ_Menu> mChildren = null;
	private int mCoverCount = 0;						// 上に開いているメニューの数
	private bool mIsBlind = false;
	/// <summary>
	/// Either 0 or a real-time deadline, which IsBlindAnimation compares against.
	/// </summary>
	private float mBlindEndTime = 0f;

	// 開く、開いている（閉じている途中も）ときは何もしない、iResumeObject は null でもよい
	public virtual void Boot(GameObject iResumeObject)
	{
		if (mIsBoot) return;

		mIsBoot = true;
		mIsTerminate = false;
		mResumeObject = iResumeObject;
		// Reset so that a count left over from an earlier opening cannot start the menu disabled.
		mCoverCount = 0;
		gameObject.SetActiveRecursively(true);

		// 復帰先のメニューにブラインド
		ELEZ_Menu zResume = GetResumeMenu();
		if (zResume != null)
		{
			// Each menu opened on top adds one. Its dismiss message removes one, so nested dialogs
			// keep the menu below blinded until the last of them closes.
			zResume.mCoverCount++;
			zResume.SetBlind(true, true);
		}

		StartCoroutine(BootProcess(iResumeObject));
	}

	// 表示のたびの準備
	protected virtual void BringIn(GameObject iResumeObject)
	{
	}

	// 子メニューとして開く、このメニューを閉じると一緒に閉じる
	public void BootChild(ELEZ_Menu iChild)
	{
		iChild.Boot(gameObject);
		// The child's resume object is this menu, so opening the child also blinds this menu, and
		// listing it lets Terminate close the child together with this menu.
		mChildren.Add(iChild);
	}

	// 閉じる、開いていないか閉じている途中なら何もしない
	public virtual void Terminate()
	{
		if (!mIsBoot || mIsTerminate) return;

		mIsTerminate = true;
		// Children are closed first, and destroyed ones compare equal to null in Unity, so they
		// are skipped.
		foreach (ELEZ_Menu zChild in mChildren)
		{
			if (zChild != null) zChild.Terminate();
		}
		mChildren.Clear();
		StartCoroutine(TerminateProcess());
	}

	// 開いているか（閉じ終わるまで true）
	public bool IsBoot()
	{
		return mIsBoot;
	}

	// 操作できるか（開いていて、閉じている途中でなく、上にメニューが無い）
	public bool IsEnable()
	{
		// Example: with one dialog open over it, mCoverCount is 1, so IsEnable is false and Report
		// drops this menu's button presses until the dialog's dismiss brings the count back to 0.
		return mIsBoot && !mIsTerminate && mCoverCount == 0;
	}

	// ブラインドの演出中か
	public bool IsBlindAnimation()
	{
		return Time.realtimeSinceStartup < mBlindEndTime;
	}

	// ボタン押下、TerminateMenu のボタンならメニューを閉じる
	public virtual void OnButtonPressed(ELEZ_ButtonAction iButton)
	{
		if (iButton.TerminateMenu) Terminate();
	}

	// 出現の終了
	protected virtual void OnBootFinish()
	{
	}

	// 消去の終了
	protected virtual void OnTerminateFinish()
	{
	}

	// 上に開いていたメニューが閉じた、全部閉じたらブラインドを外す
	protected virtual void OnDismissFinish(ELEZ_Menu iMenu)
	{
		// The guard keeps the count at zero or above even if dismisses outnumber boots. When the
		// count reaches zero, the blind comes off with its tween.
		if (mCoverCount > 0) mCoverCount--;
		if (mCoverCount == 0) SetBlind(false, true);
	}

	// ブラインドの切り替え、iIsTween なら演出する
	protected virtual void SetBlind(bool iIsActive, bool iIsTween)
	{
		// A call with the state already set does nothing, and the running tween deadline is left
		// as it is.
		if (mIsBlind == iIsActive) return;

		mIsBlind = iIsActive;
		// Example: at real time 10.0 with a tween, mBlindEndTime becomes 10.2 and IsBlindAnimation
		// stays true until then. Without a tween the deadline is 0, so IsBlindAnimation is false
		// at once.
		mBlindEndTime = iIsTween ? Time.realtimeSinceStartup + BLIND_SECONDS : 0f;
	}

	protected virtual void Awake()
	{
		mChildren = new List<ELEZ_Menu>();
	}

	// 開くまで非アクティブ（生成と同時に子の Awake が済むよう、最初の Start で）
	protected virtual void Start()
	{
		// A menu booted before its first Start is left active.
		if (!mIsBoot) gameObject.SetActiveRecursively(false);
	}

	// iName が iPrefix で始まればその後ろ、違えば null
	protected static string GetValueFromPrefix(string iName, string iPrefix)
	{
		// A null argument throws, and an empty prefix returns the whole name. Example: ("Item_3",
		// "Item_") gives "3".
		if (!iName.StartsWith(iPrefix)) return null;
		return iName.Substring(iPrefix.Length);
	}

	// 閉じ終わったことを復帰オブジェクトへ送る
	protected virtual void SendFinishMessage(GameObject iResumeObject)
	{
		// DontRequireReceiver lets the resume object be any GameObject, whether or not it is a
		// menu.
		iResumeObject.SendMessage("OnDismissFinish", this, SendMessageOptions.DontRequireReceiver);
	}

	private ELEZ_Menu GetResumeMenu()
	{
		if (mResumeObject == null) return null;
		return mResumeObject.GetComponent<ELEZ_Menu>();
	}

	// 出現、BringIn はサブクラスの Boot が終わった次のフレーム
	private IEnumerator BootProcess(GameObject iResumeObject)
	{
		yield return null;
		// If Terminate came during the first frame, both BringIn and OnBootFinish are skipped.
		if (mIsTerminate) yield break;
		BringIn(iResumeObject);

		float zStartTime = Time.realtimeSinceStartup;
		// Example: with BOOT_SECONDS at 0.3, OnBootFinish runs on the first frame at which at
		// least 0.3 s of real time has passed since BringIn.
		while (Time.realtimeSinceStartup - zStartTime < BOOT_SECONDS)
		{
			yield return null;
		}
		if (mIsTerminate) yield break;

		OnBootFinish();
	}

	// 消去
	private IEnumerator TerminateProcess()
	{
		float zStartTime = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup - zStartTime < TERMINATE_SECONDS)
		{
			yield return null;
		}

		// The flags are cleared before the callbacks run, so OnTerminateFinish or a dismiss
		// handler may call Boot again.
		mIsBoot = false;
		mIsTerminate = false;
		gameObject.SetActiveRecursively(false);
		OnTerminateFinish();

		// mResumeObject is cleared before the message is sent, so a Boot called from inside the
		// handler keeps its new resume object.
		GameObject zResumeObject = mResumeObject;
		mResumeObject = null;
		if (zResumeObject != null) SendFinishMessage(zResumeObject);
	}
}
